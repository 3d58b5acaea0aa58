/// @file AppBattleResultInputComponent.cs
/// @brief 戦闘リザルト判定コンポーネント.

using UnityEngine;

// ============================================================================
// [Header部] ここから
// ============================================================================

//----------------------------
// [Header部] クラス定義.
//----------------------------
/// 戦闘リザルト判定コンポーネント.
public class AppBattleResultInputComponent : aeMonoBehaviourBase
{
    /// 入力の種類.
    private enum eInputType
    {
        /// <summary>
        /// The order sets both the index of each item's timer and the order in which Update brings
        /// the items in. Max is the timer count, 5.
        /// </summary>
        Excellent,
        Good,
        Miss,
        ExcellentChain,
        GoodChain,

        Max,
    }

    /// 状態.
    private enum eState
    {
        Wait,
        Playing,
        End,
    }

    /// <summary>
    /// Items start MOVE_X units to the right of their placed position and slide left by MOVE_X over
    /// ANIMATION_TIME seconds. Each next item starts once the previous item's timer reaches
    /// ANEXT_START_UP_TIME, so the fifth item starts about 0.56 s in and the whole run ends about
    /// 1.06 s in.
    /// </summary>
    private const float MOVE_X = 320;            //演出移動量.
    private const float ANIMATION_TIME = 0.5f;   //スコア演出時間.
    private const float ANEXT_START_UP_TIME = 0.14f;    //次文字表示開始時間.

    /// 入力コンポーネント.
    [SerializeField]
    protected AppBattleResultInputRateComponent[] INPUT;
    /// 連続入力.
    [SerializeField]
    protected AppBattleResultInputRateComponent[] CHAIN;

    /// オンラインマルチ対戦の場合は位置を移動させる
    [SerializeField]
    protected bool MOVE_PVP_POSITION;

    /// 参照方法.
    private eState m_state;             //状態.
    /// <summary>
    /// Holds one timer per eInputType entry, created in SetObject. Update indexes into it, so
    /// SetObject must run before this component updates.
    /// </summary>
    private aeList<float> m_timers;       //タイマ

    //============================== [Header部] ここまで ==============================//


    /// 解放.
    public override void OnDestroy()
    {
        base.OnDestroy();

        if( m_timers != null )
        {
            m_timers.Dispose();
            m_timers = null;
        }
    }

    /// 最初の初期化.
    public void SetObject()
    {
        //文字数を取得.
        AppBattleData.stInputInfo stInfo = GetInputCount();

        //割合を算出.
        int all = stInfo.excellent + stInfo.good + stInfo.miss;
        // The miss and good shares are percentages of all judged inputs, turned into whole rates
        // by AppBattleRule.MathfInputRate. Excellent takes whatever is left, so the three rates
        // always add up to 100.
        float no_reacts  = (float)stInfo.miss      / (float)all * 100.0f;
        float good_reacts = (float)stInfo.good      / (float)all * 100.0f;

        //入力率から、積み上げ比率を求める.
        int no_react_rate  = AppBattleRule.MathfInputRate( no_reacts );
        int good_react_rate = AppBattleRule.MathfInputRate( good_reacts );
        
        // 丸め誤差で100%を超える場合があるので
        // no不正 + goodの丸め誤差分をgoodから引く.
        if( (no_react_rate + good_react_rate) > 100 )
        {
            // 丸め誤差分をgoodから引く.
            good_react_rate = (100 - no_react_rate);            
        }
        
        // After the clamp, excellent is the remainder. With no 34 and good 67 the sum is 101, so
        // good is trimmed to 66 and excellent becomes 0; with no 10 and good 20, excellent becomes
        // 70.
        int excellent_react_rate = 100 - good_react_rate - no_react_rate;

        //インプットにセット.
        INPUT[0].SetValue( excellent_react_rate );
        // INPUT slots 0, 1 and 2 hold excellent, good and miss, which matches the indices Update
        // uses. CHAIN slots 0 and 1 hold the excellent and good chains.
        INPUT[1].SetValue( good_react_rate );
        INPUT[2].SetValue( no_react_rate );

        if(AppBattleData.IsPVP() && MOVE_PVP_POSITION)
        {
            // This object moves to local x 240 only in a PvP battle, and only when
            // MOVE_PVP_POSITION is set in the inspector.
            SetLocalPosition( new Vector3( 240, 0, 0 ) );
        }


        //チェインにセット.
        CHAIN[0].SetValue( AppBattleData.GetTotalChainCountInGame().excellent_chain );
        CHAIN[1].SetValue( AppBattleData.GetTotalChainCountInGame().good_chain );
        
        //参照を行う.
        m_state = eState.Playing;

        //文字非表示.
        for( int i=0; i<INPUT.Length; i++ )
        {
            //位置初期化.
            INPUT[i].InitScoreComponent( 0f, MOVE_X );
            // Each item stores a base position MOVE_X to the right of where it sits, and is then
            // hidden, so that the slide ends back at its placed position.
            INPUT[i].SetActive( false );
        }

        for( int i=0; i<CHAIN.Length; i++ )
        {
            //位置初期化.
            CHAIN[i].InitScoreComponent( 0f, MOVE_X );
            CHAIN[i].SetActive( false );
        }

        //タイマ初期化.
        m_timers = new aeList<float>( 32 );
        for( int i=0; i<(int)eInputType.Max; i++ )
        {
            // Five zero timers, one for each eInputType entry.
            m_timers.Add( 0 );
        }


        // The state ends as Wait. Update treats every state except End the same way, so the
        // animation starts on the next frame.
        m_state = eState.Wait;
    }

    //! 入力数を取得.
    protected virtual AppBattleData.stInputInfo GetInputCount()
    {
        // A subclass can override this to show a different set of counts.
        return AppBattleData.GetTotalInputCountInGame();
    }


    /// 再生完了したか.
    public bool IsPlayEnd()
    {
        return m_state == eState.End;
    }

    /// スキップ.
    public void Skip()
    {
        //終端演出.
        for( int i=0; i<INPUT.Length; i++ )
        {
            INPUT[i].SetActive( true );
            // Every item is put in its final pose: fully opaque and shifted by -MOVE_X, which is
            // back at its placed position.
            INPUT[i].SetScoreComponent( 1.0f, -MOVE_X );
        }

        for( int i=0; i<CHAIN.Length; i++ )
        {
            CHAIN[i].SetActive( true );
            CHAIN[i].SetScoreComponent( 1.0f, -MOVE_X );
        }
        m_state = eState.End;
    }

    /// 更新.
    private void Update()
    {
        //終了していなければ動作させる.
        if( m_state != eState.End )
        {
            bool is_wait = false;
            bool is_end = true;

            // Timers are walked in order, and the loop breaks at the first item whose predecessor
            // has not yet reached ANEXT_START_UP_TIME, so later items stay untouched. is_end stays
            // true only when every timer has reached ANIMATION_TIME. A break happens only while an
            // earlier timer is below 0.14, which has already set is_end to false.
            for( int i=0; i<m_timers.GetCount(); i++ )
            {
                //次表示開始時間を超えていなければ処理しない.
                is_wait = (i==0) || (m_timers[i-1] >= ANEXT_START_UP_TIME);
                if( is_wait == false )
                {
                    break;
                }

                //タイマ制御.
                m_timers[i] += aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.UI );
                if( m_timers[i] < ANIMATION_TIME )
                {
                    is_end = false;
                }


                //入力成果に応じて動作を行う.
                switch(i)
                {
                    case (int)eInputType.Excellent:
                    case (int)eInputType.Good:
                    case (int)eInputType.Miss:

                        int input_type=0;
                        switch( i )
                        {
                        case (int)eInputType.Excellent: input_type = 0; break;
                        case (int)eInputType.Good:      input_type = 1; break;
                        case (int)eInputType.Miss:      input_type = 2; break;
                        }

                        if(INPUT[input_type].IsActive()==false)
                        {
                            INPUT[input_type].SetActive( true );
                        }

                        // Clamping holds the pose at its final values once the timer passes 0.5 s.
                        // The clamped timer is still above 0.14, so the next item keeps running.
                        if( m_timers[i] > ANIMATION_TIME )
                        {
                            m_timers[i] = ANIMATION_TIME;
                        }

                        // http://unity3d.com/jp/support/documentation/ScriptReference/Mathf.Lerp.html
                        float x = AppModuleMath.EasingCubicOut( m_timers[i], 0.0f, -MOVE_X , ANIMATION_TIME );
                        // Alpha rises linearly from 0 at the start to 1 at ANIMATION_TIME, so 0.25
                        // s gives 0.5.
                        float alpha = Mathf.Lerp( 0.0f, 1.0f, m_timers[i] / ANIMATION_TIME );

                        INPUT[input_type].SetScoreComponent( alpha, x );
                        break;

                    case (int)eInputType.ExcellentChain:
                    case (int)eInputType.GoodChain:

                        int chain_type=0;
                        // The chain entries map to CHAIN slots 0 and 1 and animate the same way as
                        // the input entries.
                        if( i == (int)eInputType.ExcellentChain ) {
                            chain_type = 0;
                        }
                        else {
                            chain_type = 1;
                        }

                        if(CHAIN[chain_type].IsActive()==false)
                        {
                            CHAIN[chain_type].SetActive( true );
                        }

                        if( m_timers[i] > ANIMATION_TIME )
                        {
                            m_timers[i] = ANIMATION_TIME;
                        }
                        
                        // http://unity3d.com/jp/support/documentation/ScriptReference/Mathf.Lerp.html
                        float chain_x = AppModuleMath.EasingCubicOut( m_timers[i], 0.0f, -MOVE_X , ANIMATION_TIME );
                        float chain_alpha = Mathf.Lerp( 0.0f, 1.0f, m_timers[i] / ANIMATION_TIME );

                        CHAIN[chain_type].SetScoreComponent( chain_alpha, chain_x );
                        break;
                }
            }

            if( is_end == true )
            {
                // End stops all further updates and makes IsPlayEnd true.
                m_state  = eState.End;    //終了.
            }
        }
    }
}
