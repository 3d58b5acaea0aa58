/*
 * Declares an empty animation subclass that inherits all behaviour from its base class and adds no
 * members.
 */
using UnityEngine;

public class AppBattleResultAnimationComponent : AppStampAnimationBase
{
}
