/*
 * Runs the end-of-wave screen as a state machine. The sequence is a dish-finish animation with a
 * voice line, the examiner judgement, a win or lose animation, and the result panel. After that
 * come an optional ascension piece reward, the win or lose exit animation and optional tutorial
 * pages. InitializeExecution hides the battle HUD, stops fever and releases per-wave input data.
 * It also applies wave-result skills, judges the piece drop and saves a resume point at this
 * section. Execution advances one state per call; animation callbacks and the effect-skip shortcut
 * also move m_state, and End requests the ProcessEnd section.
 */
using UnityEngine;

/// <summary>
/// WAVE終了画面
/// </summary>
public class AppBattleSectionWaveResult : AppBattleSectionBase
{
    /// <summary> ステータス </summary>
    private eState m_state;
    /// <summary>
    /// Handle of the dish-finish voice; -1 means no voice is held, so the skip path only stops a
    /// voice that Play returned.
    /// </summary>
    private long m_handle_id;

    /// <summary>
    /// 初期化処理
    /// セクション遷移前の最後のセクションの Execution 内で初期化される。
    /// </summary>
    public override void InitializeExecution()
    {
        base.InitializeExecution();
        // Reset for each wave, so a handle left from an earlier wave is not stopped.
        m_handle_id = -1;

        {
            m_state = eState.CreateDishFinish;

            aeSoundManager.GetBGM().ChangePlay(AppBattleResource.GetSoundData(aeSoundFileName.eList.BGMVsEnd.ToString()), 0.1f);
            AppBattleObject.GetUnitController().OnBeginWaveResult();
            AppBattleObject.GetEnemyUnitController().OnBeginWaveResult();

            // ユニット設定
            AppBattleObject.SetUnitFrameActive(false);

            // メニューボタン オフ
            aeGameObject.SetActive(AppBattleObject.GetMenuButtonObject(), false);

            // 味方ユニット停止
            AppBattleObject.GetUnitController().GetMainUnit().SetActive(false);

            // テンションゲージ停止
            aeGameObject.SetActive(AppBattleObject.GetPlayerTensionObject(), false);

            // 上部フィーバーゲージ停止
            AppBattleObject.SetDeactivePlayerFeverGauge();

            // プレイヤー画像停止
            AppBattleObject.GetUnitComponent().SetPlayerImageActive(false);
            AppBattleObject.GetEnemyUnitComponent().SetImageActive(false);

            // フィーバーエフェクトオフ
            AppBattleObject.GetUnitController().GetMainUnit().SetOffFeverEffect(true);
            AppBattleObject.GetRackPhraseController().StopFever();

            // グットチャンス停止
            AppBattleObject.GetGoodChain().SetActive(false);

            // エクセレントチャンス停止
            AppBattleObject.GetExcellentChain().SetActive(false);

            // ウエーブ情報を非表示
            AppBattleObject.GetWaveInfo().SetActive(false);

            AppBattleObject.ReleaseCFComponent();

            // 敵入力情報を解放
            AppBattleData.RelaseEnemyInputInfo();

            // テンションゲージ停止
            aeGameObject.SetActive(AppBattleObject.GetPlayerTensionObject(), false);

            // Wave-result skills and the drop judgement run before the resume point is saved. The
            // drop id judged here is what ChkAscension reads later.
            AppBattleRule.AffectSkillAtWaveResult();

            // チップドロップの判定
            AppBattleData.JudgePieceDrop();

            // ウェーブの終わりのレジュームは、ここから再開する
            AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.WaveResult);

            // Resets the wave result object's scale to one; PlayEndAscension does the same after
            // hiding the ascension panel.
            aeGameObject.SetLocalScale(AppBattleObject.GetWaveResultComponent().gameObject, Vector3.one);
        }
    }

    /// <summary>
    /// アセンジョンするかを確認する
    /// </summary>
    private bool ChkAscension()
    {
        // Stays false unless a piece is granted. The return value sends WaveResultEnd either to
        // Ascension or straight to the exit animation.
        bool def_flg = false;

        // All three must hold: the wave was won, a drop piece id was judged (not -1), and the
        // current wave's examiner master data has the perfect-effect flag set to 1.
        bool main_flg = AppBattleObject.GetWaveResultComponent().IsWin() && AppBattleData.GetDropPieceId() != -1
            && AppBattleData.GetExaminerMasterDataOfCurrentWave().GetPerfectEffectFlg() == 1;

        if (main_flg)
        {
            int piece_id = -1;
            int drop_piece_id = AppBattleData.GetDropPieceId();
            // The piece counts only if the current wave is marked as dropping and its master data
            // exists. For example, drop id 5 with master data gives piece_id 5, while a missing
            // entry leaves -1 and the method returns false.
            if (AppBattleData.IsPieceDrop(AppBattleData.GetWaveIndex()) && drop_piece_id != -1)
            {
                AppPieceMasterData piece_data = AppBattleData.GetPieceMasterData(drop_piece_id);
                if (piece_data != null)
                {
                    piece_id = drop_piece_id;
                }
            }

            if (piece_id != -1)
            {
                // While the result is flagged as a resume after an HTTP error, the piece is not
                // added to the acquired items. The flag is cleared either way, so it affects one
                // check only.
                if(AppBattleObject.GetWaveResultComponent().IsResumueOfHttpError() == false)
                {
                    AppBattleData.AddAcquiredItem(new stWaveDropItem.stDropItem(stWaveDropItem.eItemType.Piece, piece_id));
                }
                AppBattleObject.GetWaveResultComponent().SetResumueOfHttpError(false);
                def_flg = true;
            }

            if (def_flg)
            {
                // Shows the ascension object, then starts the piece-get animation; Execution
                // detects its end through IsPlaying.
                aeGameObject.SetActive(AppBattleObject.GetAscensionComponent().GetGameObject(), true);
                AppPieceMasterData piece_data = AppBattleData.GetPieceMasterData(piece_id);
                AppBattleObject.GetAscensionComponent().PlayAscensionPieceGet(piece_data);
            }
        }

        return def_flg;
    }

    /// <summary>
    /// DishFinish再生終了
    /// </summary>
    private void DishFinishPlayEnd()
    {
        // Runs as the PlayDishFinish end callback, and is also called directly by the effect-skip
        // path.
        m_state = eState.CreateExaminerJudge;
    }

    /// <summary>
    /// ExaminerJudge再生終了
    /// </summary>
    private void ExaminerJudgehPlayEnd()
    {
        m_state = eState.CreateWinLose;
    }

    /// <summary>
    /// WinLoseIn再生終了
    /// </summary>
    private void WinLoseInPlayEnd()
    {
        // Sets EndWinLose so that the next Execution opens the result panel.
        m_state = eState.EndWinLose;
    }

    /// <summary>
    /// WaveResult再生
    /// </summary>
    private void PlayWaveResult()
    {
        // The state is set first, so WinLoseSkip can see that the panel is already open and does
        // not replay it.
        m_state = eState.WaveResult;
        if (AppBattleObject.GetPanelSSComponent() != null)
        {
            // Switches the win or lose animation to its idling loop behind the result panel.
            AppBattleObject.GetPanelSSComponent().PlayWinLose(AppBattleObject.GetWaveResultComponent().IsWin() ? AppBattleSSViewComponent.eWinLoseType.WinIdling : AppBattleSSViewComponent.eWinLoseType.LoseIdling);
        }

        aeGameObject.SetActive(AppBattleObject.GetWaveResultComponent().GetGameObject(), true);

        AppBattleObject.GetWaveResultComponent().Initialize();
    }

    /// <summary>
    /// WinLoseOut再生終了
    /// </summary>
    private void WinLoseOutPlayEnd()
    {
        // End is the default; the Tutorial state is entered only when tutorial image array 8
        // exists and is not empty.
        m_state = eState.End;

        // チュートリアルの必要がある場合は、次の処理へ
        if (AppBattleData.IsTutorial())
        {
            var data = AppBattleObject.GetTutorialImageDataArray(8);
            if (data != null)
            {
                if (data.Length > 0)
                {
                    m_state = eState.Tutorial;
                }
            }
        }
    }

    /// <summary>
    /// ゲームオーバー/リザルト演出のスキップ時はWaveResult画面を描画するように切り替える
    /// </summary>
    private void WinLoseSkip()
    {
        // The win or lose animation is created only when the skip comes from an earlier state;
        // from PlayWinLose onward it already exists.
        switch (m_state)
        {
            case eState.PlayWinLose:
            case eState.PlayingWinLose:
            case eState.EndWinLose:
            case eState.WaveResult:
                break;
            default:
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().CreateWinLose();
                }
                break;
        }

        // Opens the result panel unless it is already open, then skips its animator so the panel
        // shows its final state.
        if (m_state != eState.WaveResult)
        {
            PlayWaveResult();
        }

        AppBattleObject.GetWaveResultComponent().SkipResultAnimator();
    }

    /// <summary>
    /// 実行
    /// </summary>
    public override void Execution()
    {
        base.Execution();

        // ポーズメニューを処理中は、処理を止める
        if(ChkPauseMenu())
        {
            return;
        }

        // バトルエフェクト飛ばしを実施
        if (AppBattleObject.IsEffectSkip() == true)
        {
            // Each skip branch jumps straight to the result panel. For example, from
            // PlayingDishFinish the state passes through CreateExaminerJudge to CreateWinLose and
            // the voice is stopped. WinLoseSkip then creates the win or lose animation and calls
            // PlayWaveResult, so the switch below runs the WaveResult case in this same call.
            switch (m_state)
            {
                case eState.CreateDishFinish:
                case eState.PlayDishFinish:
                case eState.PlayingDishFinish:
                    DishFinishPlayEnd();
                    // The -1L check avoids stopping a voice that was never started.
                    if(m_handle_id != -1L)
                    {
                        aeSoundManager.GetVoice().Stop(m_handle_id);
                        m_handle_id = -1L;
                    }
                    if (AppBattleObject.GetPanelSSComponent() != null)
                    {
                        AppBattleObject.GetPanelSSComponent().ReleaseDishFinish();
                    }
                    ExaminerJudgehPlayEnd();
                    WinLoseSkip();
                    break;
                case eState.CreateExaminerJudge:
                case eState.PlayExaminerJudge:
                case eState.PlayingExaminerJudge:
                    AppBattleObject.GetPanelSSComponent().ReleaseDishFinish();
                    if (AppBattleObject.GetPanelSSComponent() != null)
                    {
                        AppBattleObject.GetPanelSSComponent().ReleaseExaminerJudge();
                    }
                    ExaminerJudgehPlayEnd();
                    WinLoseSkip();
                    break;
                case eState.CreateWinLose:
                case eState.PlayWinLose:
                case eState.PlayingWinLose:
                case eState.EndWinLose:
                case eState.WaveResult:
                    if (AppBattleObject.GetPanelSSComponent() != null)
                    {
                        AppBattleObject.GetPanelSSComponent().ReleaseExaminerJudge();
                    }
                    WinLoseSkip();
                    break;
                case eState.Ascension:
                    // Tells the ascension component to skip, then ends ascension at once instead
                    // of waiting for IsPlaying to turn false.
                    AppBattleObject.GetAscensionComponent().OnSkipButton();
                    PlayEndAscension();
                    break;
                case eState.WaveResultOutWait:
                    // Ends the wait for the exit animation without waiting for its callback.
                    WinLoseOutPlayEnd();
                    break;
            }
        }

        // Create* and Play* states take one call each. Playing* states wait for an animation
        // callback, and WaveResult and NextWait wait for the panel and then a tap.
        switch (m_state)
        {
            case eState.CreateDishFinish:
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    // ボイス再生
                    aeSound.aeSoundData data = AppBattleObject.GetVoiceData(AppAssetBundleManager.eVoiceType.WaveEnd,
                                                                            AppBattleObject.GetUnitController().GetMainUnit().GetUnitUserData().GetMasterData());
                    // The voice is looked up from the main unit's master data; when none is found,
                    // no voice plays and m_handle_id stays -1.
                    if (data != null)
                    {
                        m_handle_id = aeSoundManager.GetVoice().Play(data);
                    }
                    AppBattleObject.GetPanelSSComponent().CreateDishFinish();
                }
                m_state = eState.PlayDishFinish;
                break;
            case eState.PlayDishFinish:
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().PlayDishFinish(DishFinishPlayEnd);
                }
                m_state = eState.PlayingDishFinish;
                break;
            case eState.PlayingDishFinish:
                break;
            case eState.CreateExaminerJudge:
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().CreateExaminerJudge();
                }
                m_state = eState.PlayExaminerJudge;
                break;
            case eState.PlayExaminerJudge:
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().PlayExaminerJudge(ExaminerJudgehPlayEnd);
                    // The dish finish is released once the judgement animation has started over
                    // it.
                    AppBattleObject.GetPanelSSComponent().ReleaseDishFinish();
                }
                m_state = eState.PlayingExaminerJudge;
                break;
            case eState.CreateWinLose:
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().CreateWinLose();
                }
                m_state = eState.PlayWinLose;
                break;
            case eState.PlayWinLose:
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    // Plays WinIn or LoseIn according to IsWin; the end callback then sets
                    // EndWinLose.
                    AppBattleObject.GetPanelSSComponent().PlayWinLose(AppBattleObject.GetWaveResultComponent().IsWin() ? AppBattleSSViewComponent.eWinLoseType.WinIn : AppBattleSSViewComponent.eWinLoseType.LoseIn, WinLoseInPlayEnd);
                    AppBattleObject.GetPanelSSComponent().ReleaseExaminerJudge();
                }
                m_state = eState.PlayingWinLose;
                break;
            case eState.PlayingWinLose:
                break;
            case eState.EndWinLose:
                PlayWaveResult();
                break;
            case eState.WaveResult:
                // The result component decides when the panel is fully shown; after that idling
                // starts and a tap is awaited.
                if (AppBattleObject.GetWaveResultComponent().IsEnd())
                {
                    AppBattleObject.GetWaveResultComponent().OnPlayIdling();
                    m_state = eState.NextWait;
                }
                break;
            case eState.NextWait:
                {
                    // Idling is driven on every call while waiting for the tap.
                    AppBattleObject.GetWaveResultComponent().PlayIdling();

                    //入力で進む
                    if (AppInputHelper.IsTapUp())
                    {
                        aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);
                        m_state = eState.WaveResultEnd;
                    }
                }
                break;
            // Reached once per pass; when ChkAscension returns true it has already added the piece
            // and started the ascension animation.
            case eState.WaveResultEnd:
                //アセンジョンチェック
                if (!ChkAscension())
                {
                    m_state = eState.WaveResultOutPlay;
                }
                else
                {
                    m_state = eState.Ascension;
                }
                break;
            case eState.Ascension:
                if (!AppBattleObject.GetAscensionComponent().IsPlaying())
                {
                    PlayEndAscension();
                }
                break;
            case eState.WaveResultOutPlay:
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    // Plays WinOut or LoseOut, after which WinLoseOutPlayEnd picks Tutorial or
                    // End. Without a panel, both the exit animation and the tutorial check are
                    // skipped.
                    AppBattleObject.GetPanelSSComponent().PlayWinLose(AppBattleObject.GetWaveResultComponent().IsWin() ? AppBattleSSViewComponent.eWinLoseType.WinOut : AppBattleSSViewComponent.eWinLoseType.LoseOut, WinLoseOutPlayEnd);
                    m_state = eState.WaveResultOutWait;
                }
                else
                {
                    m_state = eState.End;
                }
                break;
            case eState.WaveResultOutWait:
                break;
            case eState.Tutorial:
                {
                    // End is set first; only a non-empty tutorial image array 12 replaces it with
                    // PieceTutorial, which waits until ShowEndCallback sets End.
                    m_state = eState.End;
                    if (AppBattleData.IsTutorial())
                    {
                        var data = AppBattleObject.GetTutorialImageDataArray(12);
                        if (data != null)
                        {
                            if (data.Length > 0)
                            {
                                m_state = eState.PieceTutorial;
                                StartShowPage(data);
                            }
                        }
                    }
                }
                break;
            case eState.PieceTutorial:
                break;
            case eState.End:
                // Hides the result, records tutorial progress and releases the win or lose
                // animation before leaving for ProcessEnd.
                AppBattleObject.GetWaveResultComponent().ActiveOff();
                SendTutorialProgress();

                // システム終了
                if (AppBattleObject.GetPanelSSComponent() != null)
                {
                    AppBattleObject.GetPanelSSComponent().ReleaseWinLose();
                }

                base.RequestChangeSection((int)AppBattleSectionController.eSection.ProcessEnd);
                break;
        }
    }

    private int GetModPlayerId()
    {
        int num = 0;
        string player_id = AppApplicationManager.GetUserDataInstance().GetPlayerId();

        for (int i = 0; i < player_id.Length; ++i)
        {
            num += int.Parse(player_id.Substring(i, 1));
        }

        return num % 3;
    }

    private void PlayEndAscension()
    {
        aeGameObject.SetActive(AppBattleObject.GetAscensionComponent().GetGameObject(), false);
        if (AppBattleObject.GetPanelSSComponent() != null)
        {
            AppBattleObject.GetPanelSSComponent().SetFadeActive(false);
        }
        aeGameObject.SetLocalScale(AppBattleObject.GetWaveResultComponent().gameObject, Vector3.one);
        m_state = eState.WaveResultOutPlay;
    }
    
    /// <summary>
    /// Sends progress only in tutorials. Wave index 0, 1 and 2 send progress 3, 4 and 5 under the
    /// same key; any other index sends nothing.
    /// </summary>
    private void SendTutorialProgress()
    {
        if (AppBattleData.IsTutorial())
        {
            int wave_index = AppBattleData.GetWaveIndex();

            switch (wave_index)
            {
                case 0:
                    AppModuleTutorialHelper.SetProgress("tutorial.renewal_st.Ig", 3);
                    break;
                case 1:
                    AppModuleTutorialHelper.SetProgress("tutorial.renewal_st.Ig", 4);
                    break;
                case 2:
                    AppModuleTutorialHelper.SetProgress("tutorial.renewal_st.Ig", 5);
                    break;
            }
        }
    }

    /// <summary>
    /// 画像の配列を使用して表示を開始
    /// </summary>
    /// <param name="image_array"></param>
    /// <param name="animator_name"></param>
    /// <param name="use_filter"></param>
    private void StartShowPage(AppModuleTutorialAtlasLocation.Data[] image_array, string animator_name = "ScaleStart", bool use_filter = true)
    {
        // Builds a page-type tutorial view; by default it uses the "ScaleStart" animator with the
        // filter on.
        AppModuleTutorial.stTutorialState state = new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, animator_name, use_filter);
        AppModuleTutorial.Show(image_array, state, ShowEndCallback);
    }

    /// <summary>
    /// 表示処理終了時に呼ばれる
    /// </summary>
    private void ShowEndCallback()
    {
        // Ends the section once the tutorial pages close.
        m_state = eState.End;
    }

    /// <summary>
    /// ステータス
    /// </summary>
    private enum eState
    {
        /// <summary>
        /// Values are declared in the order the screen plays through them.
        /// </summary>
        CreateDishFinish,
        PlayDishFinish,
        PlayingDishFinish,
        CreateExaminerJudge,
        PlayExaminerJudge,
        PlayingExaminerJudge,
        CreateWinLose,
        PlayWinLose,
        PlayingWinLose,
        EndWinLose,
        WaveResult,
        Ascension,
        NextWait,
        WaveResultEnd,
        AscensionNextWait,
        WaveResultOutPlay,
        WaveResultOutWait,
        Tutorial,
        PieceTutorial,
        End
    }
}
