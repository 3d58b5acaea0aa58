/// @file AppBattlePvPResultComponent.cs
/// @brief 対人戦リザルト制御コンポーネント.

using UnityEngine;

// ============================================================================
// [Header部] ここから
// ============================================================================

//----------------------------
// [Header部] クラス定義.
//----------------------------
/// 戦闘リザルト制御コンポーネント.
public class AppBattlePvPResultComponent : aeMonoBehaviourBase
{
    /// 状態.
    private enum eState
    {
        None,
        GetPtPre,
        GetPt,
        TotalPtPre,
        TotalPt,
        DetailPt,
        End,
    }

    /// リザルト特典獲得ポイントオブジェ.
    [SerializeField]
    private GameObject GET_POINT;

    /// 累計ポイントオブジェ.
    [SerializeField]
    private GameObject TOTAL_POINT;

    /// 記録ポイントオブジェ.
    [SerializeField]
    private GameObject DETAIL_POINT;

    /// 全滅ボーナスタイトルライベル.
    [SerializeField]
    private aeNGUILabelExtend ALL_TITLEL_LBL;

    /// 基礎ポイントラベル.
    [SerializeField]
    private aeNGUILabelExtend BASE_POINT_LBL;

    /// 連続勝利ボーナスラベル.
    [SerializeField]
    private aeNGUILabelExtend CON_WIN_POINT_LBL;

    /// 全滅ボーナスラベル.
    [SerializeField]
    private aeNGUILabelExtend ALL_POINT_LBL;

    /// 連続攻撃ボーナスラベル.
    [SerializeField]
    private aeNGUILabelExtend CON_POINT_LBL;

    /// 攻撃効果ポイントラベル.
    [SerializeField]
    private aeNGUILabelExtend ATK_POINT_LBL;

    //リザルト特典獲得ポイントラベル.
    [SerializeField]
    private aeNGUILabelExtend TOTAL_POINT_LBL;

    //============================== [Header部] ここまで ==============================//

    /// スコア.
    private AppBattleScore m_get_pt_score;
    /// <summary>
    /// Both scores are created on first need and released with UnRegist in OnDestroy. Null means
    /// not created yet, so GetScorePlayStart and TotalScorePlayStart can be called more than once,
    /// from both Update and Skip, without building a second score.
    /// </summary>
    private AppBattleScore m_total_pt_score;

    /// 状態.
    private AppBattlePvPResultComponent.eState m_state;

    /// タイマー.
    private float m_timer;

    /// デストラクタ.
    public override void OnDestroy()
    {
        base.OnDestroy();

        // Each score is unregistered and nulled so that no later call can reach a released
        // instance.
        if( m_get_pt_score != null )
        {
            m_get_pt_score.UnRegist();
            m_get_pt_score = null;
        }

        if( m_total_pt_score != null )
        {
            m_total_pt_score.UnRegist();
            m_total_pt_score = null;
        }

    }

    /// 再生開始.
    public void PlayStart()
    {
        // Resetting the timer starts the 0.35 s GetPtPre pause, and Update then walks GetPtPre,
        // GetPt, TotalPtPre, TotalPt, DetailPt and End. SetDetailData must already have run,
        // because GetScorePlayStart parses TOTAL_POINT_LBL's text as an int.
        m_timer = 0;

        //特典獲得ポイント表示.
        aeGameObject.SetActive( GET_POINT, true );
        m_state = eState.GetPtPre;

    }

    /// 内訳を設定.
    public void SetDetailData( AppBattleResultComponent.stPvPDetail pt )
    {
        BASE_POINT_LBL.text     = pt.base_point.ToString();
        CON_WIN_POINT_LBL.text  = pt.con_win_point.ToString();
        // A perfect bonus takes the place of the all-defeated bonus in the same label, and the
        // title below switches with it. With perfect_point 500 and all_point 300, the label shows
        // 500 under message 5118; with perfect_point 0, it shows all_point under message 5113.
        ALL_POINT_LBL.text      = pt.perfect_point > 0 ? pt.perfect_point.ToString() : pt.all_point.ToString();
        CON_POINT_LBL.text      = pt.con_point.ToString();
        ATK_POINT_LBL.text      = pt.atk_point.ToString();
        // This label is also the value source that GetScorePlayStart counts up, so it has to hold
        // a plain integer string.
        TOTAL_POINT_LBL.text    = pt.total_point.ToString();

        // タイトル部分
        if( pt.perfect_point > 0 ) {
            ALL_TITLEL_LBL.text = AppLocalize.GetInstance().GetMsg( 5118 );    // パーフェクトボーナス  
        }
        else {
            ALL_TITLEL_LBL.text = AppLocalize.GetInstance().GetMsg( 5113 );    // 全滅ボーナス  
        }

        // SetDimensions is called only once the title text has been chosen.
        ALL_TITLEL_LBL.SetDimensions();
    }

    /// 更新.
    private void Update()
    {
        // Update only advances the sequence, and None and End do nothing. Nothing plays before
        // PlayStart, and nothing moves after the last step or after Skip.
        switch( m_state )
        {
            case eState.GetPtPre :
                // The pause runs on System-rate delta time, the same rate type the scores are
                // created with.
                m_timer += aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.System );
                if( m_timer >= 0.35f ) {
                    GetScorePlayStart();
                    m_state = eState.GetPt;
                }
                break;

            // 特典獲得ポイント
            case eState.GetPt :
                // Waits for the earned-point count-up to finish, then creates the total score and
                // restarts the timer for the next 0.35 s pause.
                if( m_get_pt_score.IsPlaying() == false ) {

                    m_timer = 0.0f;
                    TotalScorePlayStart();
                    m_state = eState.TotalPtPre;
                }
                break;

            // 累計ポイント待ち
            case eState.TotalPtPre:
                m_timer += aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.System );
                if( m_timer >= 0.35f ) {
                    GetScorePlayStart();
                    aeGameObject.SetActive( TOTAL_POINT, true );
                    m_state = eState.TotalPt;
                }
                break;

            case eState.TotalPt:
                // Moves on once the total count-up has finished playing.
                if( m_total_pt_score.IsPlaying() == false ) {
                    m_state = eState.DetailPt;
                }
                break;


            // 内訳ポイント表示待ち
            case eState.DetailPt:
                m_timer += aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.System );
                if( m_timer >= 0.05f ) {
                    aeGameObject.SetActive( DETAIL_POINT, true );
                    m_state = eState.End;
                }
                break;
        }
    }

    /// スコア再生開始.
    private void GetScorePlayStart()
    {
        // Creation happens only once. A later call, such as the one from Skip after Update has
        // already started the score, leaves the running score as it is.
        if( m_get_pt_score == null )
        {
            // The gauge objects, play time, comma flag and sprite name come from the
            // AppBattleScoreComponent on GET_POINT, so that object must carry one.
            AppBattleScoreComponent score = aeGameObject.GetComponent<AppBattleScoreComponent>( GET_POINT );

            // ゲージと数値クラスのセットアップ.
            m_get_pt_score = new AppBattleScore();
            m_get_pt_score.Create( score.GetGaugeObjects(), score.GetPlayTime(), score.IsComma(), score.GetSpriteName(), aeSpeedRate.eType.System  );  // System固定

            //スコアの設定.
            m_get_pt_score.AddScore( int.Parse( TOTAL_POINT_LBL.text ), false );
        }
    }

    /// 累計スコア再生開始.
    private void TotalScorePlayStart()
    {
        if( m_total_pt_score == null )
        {
            AppBattleScoreComponent score = aeGameObject.GetComponent<AppBattleScoreComponent>( TOTAL_POINT );

            // ゲージと数値クラスのセットアップ.
            m_total_pt_score = new AppBattleScore();
            m_total_pt_score.Create( score.GetGaugeObjects(), score.GetPlayTime(), score.IsComma(), score.GetSpriteName(), aeSpeedRate.eType.System  );  // System固定

            //スコアの設定.
            m_total_pt_score.AddScore( AppApplicationManager.GetPvpAchievementUserDataInstance().GetAchievementValue(), false );
        }
    }

    /// スキップ.
    public void Skip()
    {
        // Skip works from any state. Each score is created if it is still missing and then jumped
        // to its end, all three point objects are shown, and the state becomes End so Update stops
        // advancing.
        aeGameObject.SetActive( GET_POINT, true );
        GetScorePlayStart();
        m_get_pt_score.Skip();

        aeGameObject.SetActive( TOTAL_POINT, true );
        TotalScorePlayStart();
        m_total_pt_score.Skip();

        aeGameObject.SetActive( DETAIL_POINT, true );
        m_state = eState.End;
    }

    /// 内訳非表示.
    public void DisableDetai()
    {
        // Only hides the breakdown object; the state is not changed, so IsPlayEnd keeps its
        // result.
        aeGameObject.SetActive( DETAIL_POINT, false );
    }

    /// 再生完了したか.
    public bool IsPlayEnd()
    {
        // True once Update has reached the end of the sequence, or after Skip.
        return m_state == eState.End;
    }
}
