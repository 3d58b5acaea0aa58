/*
 * Holds the fade sprite that AppModuleSSController reads from its shared parent prefab.
 */
using UnityEngine;

public class AppModuleSSControllerComponent : aeMonoBehaviourBase
{
    [SerializeField]
    private aeNGUISpriteExtend FADE_SPRITE;

    public aeNGUISpriteExtend GetFadeSprite()
    {
        return FADE_SPRITE;
    }
}
