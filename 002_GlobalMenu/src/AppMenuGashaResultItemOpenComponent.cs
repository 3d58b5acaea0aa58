/*
 * Plays the card-opening animation for one gacha result item. A caller first fills the card with
 * SetUnit or SetAbility. These set up the matching icon and pick the cover sprite from the card's
 * rarity. The caller then starts the PlayUnit, PlayAbility or PlayWillOpen sequence on the
 * attached 2D animator. Update advances that animator each frame, and IsAnimationEnd reports when
 * the current sequence is over.
 */
using UnityEngine;
using aeAnimationEngine;

/// <summary>
/// ^0 ^1 : OPENシーケンス
/// </summary>
public class AppMenuGashaResultItemOpenComponent : aeMonoBehaviourBase
{
    [SerializeField]
    private aeNGUISpriteExtend HIDE_OBJECT;

    [SerializeField]
    private AppMenuUnitFaceIcon UNIT;
    [SerializeField]
    private AppMenuAbilityIcon ABILITY;

    private aeAnimationEngine.ae2DAnimatorComponent m_animator;

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The animator is torn down only if it was set, then cleared so a second call does
        // nothing.
        if (m_animator != null)
        {
            m_animator.OnDestroy();
            m_animator = null;
        }
    }

    public void SetUnit(AppUnitUserData item, bool is_new, AppMenuAssets.sAssetsLoadInfo assetInfo)
    {
        AppMenuUnitFaceIcon.sSettingInfo info = new AppMenuUnitFaceIcon.sSettingInfo();
        AppStateInfo.stUnitInfo unitInfo = new AppStateInfo.stUnitInfo();
        {
            // The unit goes in with the current user's data, because the face icon's setting holds
            // both the player and the unit.
            unitInfo.playerData = AppApplicationManager.GetUserDataInstance();
            unitInfo.unitData = item;

            info.unitInfo = unitInfo;
        }
        info.iconObj = assetInfo.data as GameObject;
        // is_new is passed on as the icon's isLock flag.
        info.isLock = is_new;
        UNIT.InitItem(info);
        // Rarity picks a "uic_gtc" cover sprite, from 1 for N up to 4 for SSR, so an SR unit gets
        // "uic_gtc3"; any other rarity leaves the sprite unchanged.
        switch((AppDataConst.eRarity)unitInfo.unitData.GetMasterData().GetRarity())
        {
        case AppDataConst.eRarity.N:    HIDE_OBJECT.spriteName = "uic_gtc1";    break;
        case AppDataConst.eRarity.R:    HIDE_OBJECT.spriteName = "uic_gtc2";    break;
        case AppDataConst.eRarity.SR:   HIDE_OBJECT.spriteName = "uic_gtc3";    break;
        case AppDataConst.eRarity.SSR:  HIDE_OBJECT.spriteName = "uic_gtc4";    break;
        }
    }

    public void SetAbility(AppAbilityUserData item, bool is_new, AppMenuAssets.sAssetsLoadInfo assetInfo)
    {
        AppMenuAbilityIcon.sSettingInfo info = new AppMenuAbilityIcon.sSettingInfo();
        info.iconObj = assetInfo.data as GameObject;
        info.abilityData = item;
        info.isLock = is_new;
        ABILITY.InitItem(info);
        // This uses the same mapping as units but with the "uic_gta" sprites, so ability covers
        // differ from unit covers.
        switch((AppDataConst.eRarity)info.abilityData.GetMasterData().GetRarity())
        {
        case AppDataConst.eRarity.N:    HIDE_OBJECT.spriteName = "uic_gta1";    break;
        case AppDataConst.eRarity.R:    HIDE_OBJECT.spriteName = "uic_gta2";    break;
        case AppDataConst.eRarity.SR:   HIDE_OBJECT.spriteName = "uic_gta3";    break;
        case AppDataConst.eRarity.SSR:  HIDE_OBJECT.spriteName = "uic_gta4";    break;
        }
    }

    /// <summary>
    /// スキップ
    /// </summary>
    public void Skip()
    {
        this.GetComponentObject<ae2DAnimatorComponent>().Skip();
    }

    /// <summary>
    /// ユニットカード開封演出再生
    /// </summary>
    public void PlayUnit()
    {
        // RePlay without looping is followed by sampling at time zero, so the card shows the first
        // pose of the sequence right away.
        this.GetComponentObject<ae2DAnimatorComponent>().RePlay("UnitItemOpen", false);
        this.GetComponentObject<ae2DAnimatorComponent>().Sampling(0.0f);
    }

    /// <summary>
    /// アビリティカード開封演出再生
    /// </summary>
    public void PlayAbility()
    {
        this.GetComponentObject<ae2DAnimatorComponent>().RePlay("AbilityItemOpen", false);
        this.GetComponentObject<ae2DAnimatorComponent>().Sampling(0.0f);
    }

    /// <summary>
    /// 開けるよ!
    /// </summary>
    public void PlayWillOpen()
    {
        this.GetComponentObject<ae2DAnimatorComponent>().RePlay("WillOpen", false);
        this.GetComponentObject<ae2DAnimatorComponent>().Sampling(0.0f);
    }

    /// <summary>
    /// アニメーション名リストを取得
    /// </summary>
    /// <returns>アニメーション名リスト</returns>
    public string[] GetAnimatorNames()
    {
        return this.GetComponentObject<ae2DAnimatorComponent>().GetAnimatorNames();
    }


    ///----共通処理----///

    private void Update()
    {
        // The animator only advances here, so the sequences progress only while this component is
        // active.
        this.GetComponentObject<ae2DAnimatorComponent>().Execution();
    }

    public bool IsAnimationEnd()
    {
        // Poll this after a Play call to learn when the sequence has finished.
        return this.GetComponentObject<ae2DAnimatorComponent>().IsPlayEnd();
    }
}
