/// @file AppBattleResultClearRankComponent.cs
/// @brief 戦闘クリア評価コンポーネント.

using UnityEngine;

// ============================================================================
// [Header部] ここから
// ============================================================================

//----------------------------
// [Header部] クラス定義.
//----------------------------
/// 戦闘クリア評価コンポーネント.
public class AppBattleResultClearRankComponent : aeMonoBehaviourBase
{
    /// ランク.
    public enum eRank
    {
        /// <summary>
        /// Order matters: these values are used as the ints 0 to 3, both by GetClearRank and by the
        /// sprite name that SetObject builds.
        /// </summary>
        S,
        A,
        B,
        C,
    }

    /// 状態.
    private enum eState
    {
        Appear,     //判子表示.
        Idling,     //アニメ.
    }

    /// マーク.
    [SerializeField]
    private aeNGUISpriteExtend MARK;

    /// ランクテキストオブジェ.
    [SerializeField]
    private GameObject RANK_TEXT_OBJECT;
    /// ランクフレームオブジェ.
    [SerializeField]
    private GameObject RANK_FRAME_OBJECT;


    /// 状態.
    private eState m_state;

    //============================== [Header部] ここまで ==============================//

    /// Mark再生.
    public void OnPlayMark()
    {
        // Outside PvP the mark is shown and the appear clip is picked by rank, with B and C
        // sharing BtoC. The state becomes Appear so that Update waits for that clip before
        // starting the idle one.
        if( AppBattleData.IsPVP() == false )
        {
            aeGameObject.SetActive( MARK.gameObject, true );

            // ランク評価
            switch(GetClearRank())
            {
                case (int)eRank.S:
                    GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().RePlay( "S", false );
                    break;

                case (int)eRank.A:
                    GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().RePlay( "A", false );
                    break;
                
                default:
                    GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().RePlay( "BtoC", false );
                break;
            }


            aeGameObject.SetActive( RANK_TEXT_OBJECT, true );
            aeGameObject.SetActive( RANK_FRAME_OBJECT, true );
            m_state = eState.Appear;

        }
        else
        {
            // オンラインマルチ対戦の場合は判子、アイドル演出無しにする
            aeGameObject.SetActive( MARK.gameObject, false );
            // In PvP the state goes straight to Idling, so IsPlayEnd reports true at once and
            // Update does nothing.
            m_state = eState.Idling;
        }

    }

    /// <summary>
    /// Unlike the appear clips, each rank has its own idle clip; any value other than S, A or B
    /// falls to IdlingC.
    /// </summary>
    private void PlayIdlingAnimation()
    {
        // ランク評価
        switch(GetClearRank())
        {
            case (int)eRank.S:
                GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Play( "IdlingS", false );
                break;

            case (int)eRank.A:
                GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Play( "IdlingA", false );
                break;

            case (int)eRank.B:
                GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Play( "IdlingB", false );
                break;
            default:
                GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Play( "IdlingC", false );
                break;
        }
    }

    /// オブジェクトを作る.
    public void SetObject()
    {
        ((UISprite)MARK).spriteName = "uan_br" + (GetClearRank()+1) + "0";
    }

    /// ランク毎の値取得.
    private int GetClearRank()
    {
        // Any rank from AppBattleData other than S, A or B maps to C, which is also the starting
        // value. SetObject adds 1 to the result, so S gives the sprite uan_br10 and C gives
        // uan_br40.
        int rank = (int)eRank.C;
        switch(AppBattleData.GetClearRank())
        {
            case AppDataConst.eClearRank.S: rank = (int)eRank.S; break;
            case AppDataConst.eClearRank.A: rank = (int)eRank.A; break;
            case AppDataConst.eClearRank.B: rank = (int)eRank.B; break;
            default:                        rank = (int)eRank.C; break;
        }
        return rank;
    }

    /// 更新.
    private void Update()
    {
        if( AppBattleData.IsPVP() == false )
        {
            // Outside PvP the animator is ticked by hand every frame, which drives both the appear
            // clip and the idle clip.
            GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Execution();

            switch(m_state)
            {
                case eState.Appear: //判子出現を待つ.

                    if(GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().IsPlayEnd())
                    {
                        PlayIdlingAnimation();
                        m_state = eState.Idling;
                    }
                    break;
            }
        }
    }

    /// 再生完了したか.
    public bool IsPlayEnd()
    {
        return m_state == eState.Idling;
    }

    /// スキップ.
    public void Skip()
    {
        // In PvP Skip changes nothing and leaves the state as it is. Otherwise it starts the
        // appear clip, jumps it to its end, and then starts the idle clip directly.
        if( AppBattleData.IsPVP() == false )
        {
            OnPlayMark();
            GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Skip();

            // ランク評価
            PlayIdlingAnimation();
            m_state = eState.Idling;
        }
    }
}
