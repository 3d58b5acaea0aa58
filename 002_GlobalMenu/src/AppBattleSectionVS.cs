/*
 * Drives the pre-battle VS screen in three stages: an enemy-appear animation, then the VS
 * animation, then a match-up animation. Each stage builds its animation, plays it with an end
 * callback, and waits until that callback moves m_state on. InitializeExecution prepares the enemy
 * input points, switches the BGM and picks the starting stage. Each Execution call then advances
 * one step, unless the retire curtain or the pause menu is active. When the panel component is
 * missing, each stage's end handler is called directly, so the flow does not wait on an animation.
 * Reaching End requests the ProcessStart section.
 */
using UnityEngine;

/// <summary>
/// VS画面
/// </summary>
public class AppBattleSectionVS : AppBattleSectionBase
{
    /// <summary> リクエスト名 バトル開始でシーンから呼ばれる </summary>
    public const string REQUEST_NAME = "AppBattleSectionVS";

    /// <summary> ステータス </summary>
    private eState m_state;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void InitializeExecution()
    {
        base.InitializeExecution();

        // 敵画面移動の座標を作成
        AppBattleData.CreateEnemyInputPoints();

        aeSoundManager.GetBGM().ChangePlay(AppBattleResource.GetSoundData(aeSoundFileName.eList.BGMThemeShow.ToString()), 0.1f);

        // Enemy appear is the default first stage; a pending request checked below can replace it.
        m_state = eState.CreateEnemyAppear;

        // 敵出現のスキップ
        {
            AppRequestInfoFactory.stRequestInfo data = new AppRequestInfoFactory.stRequestInfo();
            // The loop drains every pending request stored under REQUEST_NAME. If at least one was
            // queued, the enemy-appear stage is skipped and play starts at CreateVS; otherwise the
            // body never runs and the default stage stays.
            while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref data) == true)
            {
                m_state = eState.CreateVS;
            }
        }

        // In tutorials the menu button is left as it already is.
        if (AppBattleData.IsTutorial() == false)
        {
            //メニューボタンオン
            aeGameObject.SetActive(AppBattleObject.GetMenuButtonObject(), true);
            AppBattleObject.SetMenuButtonBoxColliderEnable(true);
        }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public override void Terminate()
    {
        base.Terminate();
    }

    /// <summary>
    /// 後片付け
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>
    /// スキップバトル
    /// </summary>
    public override bool OnSkipBattle()
    {
        // 入力対応があったら弾く
        AppBattleRackPhraseController.SkipBattle(false, true);

        // Always reports the skip as handled, after handing the work to the rack phrase
        // controller.
        return true;
    }

    /// <summary>
    /// 実行
    /// </summary>
    public override void Execution()
    {
        base.Execution();

        // 撤退選択カーテンが動いている時は処理を止める
        if(ChkRetireSelect())
        {
            return;
        }

        // ポーズメニューを処理中は、処理を止める
        if(ChkPauseMenu())
        {
            return;
        }

        // バトルエフェクト飛ばしを実施
        if (AppBattleObject.IsEffectSkip() == true && AppBattleObject.IsMenuButtonBoxColliderEnable() == true)
        {
            // The skip only applies while the menu button collider is enabled and the enemy-appear
            // stage has not finished. It jumps to CreateVS, so the switch below builds the VS
            // animation in this same call.
            if(m_state == eState.CreateEnemyAppear || m_state == eState.SetEnemyAppear || m_state == eState.EnemyAppear)
            {
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().ReleaseEnemyAppear();
                }
                EnemyAppearEnd();
            }
        }

        // Each stage follows one pattern. Create* builds the animation, Set* starts it with its
        // end handler and moves to a wait state, and the wait state (EnemyAppear, VS, MatchUp)
        // does nothing until that handler changes m_state.
        switch (m_state)
        {
            case eState.CreateEnemyAppear:
                if(AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().CreateEnemyAppear();

                    m_state = eState.SetEnemyAppear;
                }
                else
                {
                    EnemyAppearEnd();
                }
                break;
            case eState.SetEnemyAppear:
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().PlayEnemyAppear(EnemyAppearEnd);

                    m_state = eState.EnemyAppear;
                }
                else
                {
                    EnemyAppearEnd();
                }
                break;
            case eState.EnemyAppear:
                break;
            case eState.CreateVS:
                if(AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().CreateVs();

                    m_state = eState.SetVS;
                }
                else
                {
                    // SetVS is bypassed when there is no panel, so the VS-start BGM is switched
                    // here to keep it playing before VsEnd.
                    aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMVsStart, 0.1f);
                    VsEnd();
                }
                break;
            case eState.SetVS:
                // The BGM switches to the VS-start track as the VS animation starts, whether or
                // not the panel exists.
                aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMVsStart, 0.1f);
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().PlayVs(VsEnd);

                    m_state = eState.VS;
                }
                else
                {
                    VsEnd();
                }
                break;
            case eState.VS:
                break;
            case eState.CreateMatchUp:
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().CreateMatchUp();

                    m_state = eState.SetMatchUp;
                }
                else
                {
                    MatchUpEnd();
                }
                break;
            case eState.SetMatchUp:
                AppBattleObject.GetPanelSSComponent().SetFadeActive(false);
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().PlayMatchUp(MatchUpEnd);

                    m_state = eState.MatchUp;
                }
                else
                {
                    MatchUpEnd();
                }
                break;
            case eState.MatchUp:
                break;
            case eState.End:
                base.RequestChangeSection((int)AppBattleSectionController.eSection.ProcessStart);
                break;
        }
    }

    /// <summary>
    /// 敵出現終了
    /// </summary>
    private void EnemyAppearEnd()
    {
        // Releases both the cook theme view and the enemy-appear animation before the VS stage is
        // built.
        if (AppBattleObject.GetPanelSSComponent() != null)
        {
            AppBattleObject.GetPanelSSComponent().ReleaseCookThemeView();
            AppBattleObject.GetPanelSSComponent().ReleaseEnemyAppear();
        }

        // 次の処理へ
        m_state = eState.CreateVS;
    }

    /// <summary>
    /// VS再生終了
    /// </summary>
    private void VsEnd()
    {
        // VsEnd prepares the battle field before the match-up stage. It hides the skip button,
        // shows both sides' images and the enemy unit, starts the post-wave sequence and shows the
        // tension gauge.
        if(AppBattleObject.GetSkipButtonComponent() != null)
        {
            AppBattleObject.GetSkipButtonComponent().HideSkipButton();
        }

        AppBattleObject.SetPlayerImage();

        if (AppBattleObject.GetEnemyUnitComponent() != null)
        {
            AppBattleObject.GetEnemyUnitComponent().SetImage();
            AppBattleObject.GetEnemyUnitComponent().SetActiveUnit(true);
        }
        
        //移動無しパターン
        AppBattleObject.PlayPostWaveStart();
        aeGameObject.SetActive(AppBattleObject.GetPlayerTensionObject(), true);

        AppBattleObject.SkipUnitAnimator();

        // The first process is started on both unit controllers only when the process index is
        // zero.
        if (AppBattleData.GetProcessIndex() == 0)
        {
            AppBattleObject.GetUnitController().StartFirstProcess();
            AppBattleObject.GetEnemyUnitController().StartFirstProcess();
        }

        if (AppBattleObject.GetUnitComponent() != null)
        {
            AppBattleObject.SetPlayerImageDiactive(true);
        }

        if (AppBattleObject.GetEnemyUnitComponent() != null)
        {
            AppBattleObject.GetEnemyUnitComponent().SetActive(true);
        }

        //ウエーブ情報設定
        if (AppBattleObject.GetWaveInfo() != null)
        {
            AppBattleObject.GetWaveInfo().Setup();
        }

        if (AppBattleObject.GetPanelSSComponent() != null)
        {
            // The VS animation is released only after the units are set up; the match-up stage
            // follows.
            AppBattleObject.GetPanelSSComponent().ReleaseVs();
        }

        m_state = eState.CreateMatchUp;
    }

    /// <summary>
    /// MatchUp終了
    /// </summary>
    private void MatchUpEnd()
    {
        if(AppBattleObject.GetPanelSSComponent() != null)
        {
            AppBattleObject.GetPanelSSComponent().ReleaseMatchUp();
        }

        // End is handled by the next Execution call, which requests the section change.
        m_state = eState.End;
    }

    /// <summary>
    /// ステータス
    /// </summary>
    private enum eState
    {
        /// <summary>
        /// Values are declared in play order. Execution's switch moves through them one at a time,
        /// and the end handlers jump ahead to the next stage.
        /// </summary>
        CreateEnemyAppear,
        SetEnemyAppear,
        EnemyAppear,
        CreateVS,
        SetVS,
        VS,
        CreateMatchUp,
        SetMatchUp,
        MatchUp,
        End
    }
}
