/*
 * Slides an examiner icon in and out of view and plays its lines, using a state machine that runs
 * as a task at order 20. ReqSerif stores a line and wakes the machine. Appear slides the icon in
 * over 0.3 seconds, and Wait then either hands a pending line to Serif or, after DISAPPEAR_WAIT
 * seconds with nothing pending, moves to Disappear, which slides the icon out and ends in Hide.
 * Positions are offsets of MOVE_X from the local position of the transform given to the
 * constructor, and every move goes through the theme component, so nothing is placed until Setup
 * supplies it.
 */
using UnityEngine;
/**
* バトルUIのExaminerの制御を管理する
*/
public class AppBattleUIExaminer : aeObjectTaskExtend
{
    /**
     * 制御状態
     */
    protected enum eState
    {
        Hide,   /**< 非表示 */
        Appear, /**< 表示 */
        Wait,   /**< 待機中 */
        Serif,  /**< セリフ表示 */
        Disappear,  /**< 消去 */
    }

    protected eState m_state;   //!< 制御状態
    /// <summary>
    /// Shared by Appear, Wait and Disappear; the Initialize step of each state resets it with its
    /// own duration.
    /// </summary>
    private AppModuleValueInterSin m_inter_sin; //!< 補間sin波処理用
    private AppBattleUnitSerifComponent m_serif_component;  //!< Serifコンポーネント
    private AppBattleThemeComponent m_theme_component;  //!< Themeコンポーネント
    /// <summary>
    /// Null or empty means no line is pending; StateSerif clears it after starting playback.
    /// </summary>
    private string m_req_serif; //!< なにもしない時間からセリフ再生状態にした時に指定するセリフ

    private const float DISAPPEAR_WAIT = 0.4f;

    /// <summary>
    /// Hidden offset along local x: a resting x of 100 gives a hidden x of -250.
    /// </summary>
    private const float MOVE_X = -350.0f;
    private Transform m_examiner_transform; //!< Examiner表示用画像

    /**
     * コンストラクタ
     */
    public AppBattleUIExaminer( Transform img_transform )
    {
        aeObjectTaskManager.GetInstance().RegistTask( this, 20, false, "examiner" );
        m_inter_sin = new AppModuleValueInterSin();
        m_examiner_transform = img_transform;

        // The theme component is still null here, so this Hide changes nothing on screen.
        SetState( (int)eState.Hide );
    }
    /**
     * 解放
     */
    public void UnRegist()
    {
        aeObjectTaskManager.GetInstance().UnRegist( GetTaskId() );
    }

    /**
     * 破棄
     */
    public override void Dispose()
    {
        base.Dispose();

        if ( m_inter_sin != null )
        {
            m_inter_sin = null;
        }
    }

    /**
     * セットアップ
     */
    public void Setup( AppBattleThemeComponent theme_component, AppBattleUnitSerifComponent serif_component )
    {
        m_theme_component = theme_component;
        m_serif_component = serif_component;

        // Entering Hide again, now that the theme component is set, hides the icon and parks it at
        // the hidden offset.
        SetState( (int)eState.Hide );
    }

    protected override void ParamInitialize()
    {
    }
    /**
     * ステート初期化
     */
    protected override void StateInitialize()
    {
        base.StateInitialize();
    }
    /**
     * セリフ要求
     */
    public void ReqSerif( string serif )
    {
        m_req_serif = serif;

        // From Hide or Disappear the icon slides in first, and Appear always starts from the fully
        // hidden offset. In Serif the state is re-entered, so the new line starts at once. In
        // Appear or Wait the line is only stored and Wait picks it up.
        switch( m_state )
        {
        case eState.Hide:
        case eState.Disappear:
            SetState( (int)eState.Appear );
            break;
        case eState.Serif:
            SetState( (int)eState.Serif );
            break;
        }
    }

    /**
     * 演出中断
     */
    public void PlayStop()
    {
        // Jumps straight to Hide with no slide-out.
        SetState( (int)eState.Hide );

        if ( m_serif_component != null )
        {
            m_serif_component.PlayStop();
        }
    }
    /**
     * @brief ステート別処理設定
     * @param [in] new_state = 設定ステート
     */
    protected override void SetFunc( int state )
    {
        aeObjectTaskExtend.StateFunc state_func = null;

        // The chosen handler becomes m_func; each handler reacts to Initialize and Execution
        // messages.
        switch( (eState)state )
        {
        case eState.Hide:
            state_func = new aeObjectTaskExtend.StateFunc( StateHide );
            break;
        case eState.Appear:
            state_func = new aeObjectTaskExtend.StateFunc( StateAppear );
            break;
        case eState.Wait:
            state_func = new aeObjectTaskExtend.StateFunc( StateWait );
            break;
        case eState.Serif:
            state_func = new aeObjectTaskExtend.StateFunc( StateSerif );
            break;
        case eState.Disappear:
            state_func = new aeObjectTaskExtend.StateFunc( StateDisappear );
            break;
        }

        m_state = (eState)state;
        m_func = state_func;
    }

    /**
     * 非表示
     */
    private void StateHide( eStateMsg msg )
    {
        switch( msg )
        {
        case eStateMsg.Execution:
        default:
            //特に処理はない
            break;
        // Hides the icon and parks it MOVE_X away from the resting position, so the next Appear
        // slides in from there.
        case eStateMsg.Initialize:
            if ( m_theme_component != null )
            {
                m_theme_component.SetActiveExaminerIcon( false );

                Vector3 pos = m_examiner_transform.localPosition;

                pos.x += MOVE_X;
                m_theme_component.SetExaminerIconPosition( pos );
            }

            break;
        }
    }
    /**
     * 移動
     */
    private void StateAppear( eStateMsg msg )
    {
        switch( msg )
        {
        case eStateMsg.Initialize:
            if ( m_theme_component != null )
            {
                m_theme_component.SetActiveExaminerIcon( true );
            }

            // Starts a 0.3-second interpolation whose rate drives the slide below.
            m_inter_sin.Reset( 0.3f, aeSpeedRate.eType.NORMAL );
            break;
        case eStateMsg.Execution:
            m_inter_sin.Execution();

            {
                // As the rate goes from 0 to 1, the position moves from the resting position
                // shifted by MOVE_X (pos after the shift) to the resting position itself (mov).
                float rate = m_inter_sin.GetRate();
                Vector3 pos = m_examiner_transform.localPosition;
                Vector3 mov = pos;
                //移動値決定
                pos.x += MOVE_X;
                //移動方向考慮
                //貼り付け時間決定
                Vector3 paste_pos = Vector3.Lerp( pos, mov, rate );

                if ( m_theme_component != null )
                {
                    m_theme_component.SetExaminerIconPosition( paste_pos );
                }
                //終了チェック
                if ( m_inter_sin.IsComplete() )
                {
                    // Wait starts its own idle timer on entry.
                    SetState( (int)eState.Wait );
                }
            }
            break;
        }
    }
    /**
     * 待機
     */
    private void StateWait( eStateMsg msg )
    {
        switch( msg )
        {
        case eStateMsg.Initialize:
            // Idle time before the icon hides itself; it restarts on every entry into Wait.
            m_inter_sin.Reset( DISAPPEAR_WAIT, aeSpeedRate.eType.NORMAL );
            break;
        case eStateMsg.Execution:
            // A pending line is checked first, so the timeout only applies when nothing is
            // pending.
            m_inter_sin.Execution();
            //次に再生するセリフが指定されてるなら遷移
            if ( !string.IsNullOrEmpty( m_req_serif ) )
            {
                //セリフの再生条件整っているかチェック
                if ( m_serif_component != null )
                {
                    SetState( (int)eState.Serif );
                }
            }
            //一定の時間何もない時
            else if ( m_inter_sin.IsComplete() )
            {
                SetState( (int)eState.Disappear );
            }
            break;
        }
    }
    /**
     * セリフ再生
     */
    private void StateSerif( eStateMsg msg )
    {
        switch( msg )
        {
        case eStateMsg.Initialize:
            if ( ( m_serif_component != null ) && ( !string.IsNullOrEmpty( m_req_serif ) ) )
            {
                m_serif_component.PlayNormalText( m_req_serif );
                // Clearing the request keeps Wait from playing the same line again.
                m_req_serif = string.Empty;
            }

            break;
        case eStateMsg.Execution:
            {
                //セリフ再生完了を待つ
                bool bNext = true;
                // Without a serif component the state goes back to Wait on its first Execution.
                if ( m_serif_component != null )
                {
                    if ( m_serif_component.IsPlaying() == true )
                    {
                        bNext = false;
                    }
                }
                if ( bNext == true )
                {
                    // Going back to Wait restarts the idle timer, so the icon stays for
                    // DISAPPEAR_WAIT seconds after each line.
                    SetState( (int)eState.Wait );
                }
            }
            break;
        }
    }
    /**
     * 消去
     */
    private void StateDisappear( eStateMsg msg )
    {
        switch( msg )
        {
        case eStateMsg.Initialize:
            m_inter_sin.Reset( 0.3f, aeSpeedRate.eType.NORMAL );
            break;
        case eStateMsg.Execution:
            m_inter_sin.Execution();

            {
                // Mirror of Appear: the position moves from the resting position to MOVE_X away
                // from it.
                float rate = m_inter_sin.GetRate();
                Vector3 pos = m_examiner_transform.localPosition;
                Vector3 hidden_pos = pos;
                //移動値決定
                hidden_pos.x += MOVE_X;
                //移動方向考慮
                //貼り付け時間決定
                Vector3 paste_pos = Vector3.Lerp( pos, hidden_pos, rate );
                if ( m_theme_component != null )
                {
                    m_theme_component.SetExaminerIconPosition( paste_pos );
                }
                //終了チェック
                if ( m_inter_sin.IsComplete() )
                {
                    // Hide's Initialize then hides the icon and snaps it to the hidden offset.
                    SetState( (int)eState.Hide );
                }
            }
            break;
        }
    }
}
