/*
 * Empty subclass that aeCamera2D attaches to its object; all its behaviour is inherited.
 */
using UnityEngine;


public class aeCamera2DComponent : aeCameraComponentBase
{}
