/*
 * Empty subclass that aeCamera3D adds to its object; all its behaviour is inherited.
 */
using UnityEngine;


public class aeCamera3DComponent : aeCameraComponentBase
{}
