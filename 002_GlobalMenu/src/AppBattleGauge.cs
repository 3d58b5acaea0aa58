/*
 * Eases one NGUI sprite's fill amount toward a target value in a task registered with the task
 * manager at order 1000. Create wraps the GameObject and sets the tween length. SetFillAmount
 * clamps the target to 0..1 and restarts the timer. Execution then moves the sprite toward the
 * target until the timer reaches m_time_max, and after that it reapplies the target every frame.
 */
using UnityEngine;
/**
* バトルUIのゲージ処理
*/
public class AppBattleGauge : aeObjectTask
{
    /**
     * コンストラクタ
     */
    public AppBattleGauge()
    {
        //最後に実行するゲージ制御
        aeObjectTaskManager.GetInstance().RegistTask( this, 1000, false, "gauge" );
    }
    /**
     * 解放
     */
    public void UnRegist()
    {
        aeObjectTaskManager.GetInstance().UnRegist( GetTaskId() );
    }
    /**
     * 作成
     */
    public void Create( GameObject obj, float time, bool clear_fill_amaout = true )
    {
        m_sprite = new aeNGUISprite();
        m_sprite.Create( obj );
        if ( clear_fill_amaout == true )
        {
            m_fill_amount = 0.0f;
        }
        else
        {
            // Keeping the sprite's current fill lets a rebuilt gauge continue from what is already
            // shown instead of starting empty.
            m_fill_amount = m_sprite.GetFillAmount();
        }
        m_time_max = time;
        m_sprite.SetFillAmount( m_fill_amount );
    }
    /**
     * 破棄
     */
    public override void Dispose()
    {
        base.Dispose();

        if( m_sprite != null )
        {
            m_sprite.Dispose();
            m_sprite = null;
        }
    }
    /**
     * 割合切り替え
     */
    public virtual void SetFillAmount( float val, bool immediate)
    {
        m_fill_amount = val;

        if ( m_fill_amount > 1.0f )
        {
            m_fill_amount = 1.0f;
        }

        if ( m_fill_amount < 0.0f )
        {
            m_fill_amount = 0.0f;
        }

        m_timer = 0.0f;

        if ( immediate == true )
        {
            m_sprite.SetFillAmount( m_fill_amount );
            // Setting the timer to the full length sends Execution into its finished branch on the
            // next frame.
            m_timer = m_time_max;
        }
    }
    /**
     * 値
     */
    public virtual float GetValue()
    {
        return m_fill_amount;
    }
    /**
     * 更新
     */
    public override void Execution()
    {
        base.Execution();
        //既に完了しているので何もしない
        if( m_timer >= m_time_max )
        {
            m_sprite.SetFillAmount( m_fill_amount );
            return;
        }

        m_timer += aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.NORMAL );

        // Each frame lerps from the sprite's current fill, not from a fixed start, so the step
        // shrinks as the bar closes in. The target is hit exactly once m_timer / m_time_max
        // reaches 1. With m_time_max of 0 the finished branch is taken at once.
        m_sprite.SetFillAmount( Mathf.Lerp( m_sprite.GetFillAmount(), m_fill_amount, m_timer / m_time_max ) );
    }

    protected aeNGUISprite m_sprite;        //!< スプライト制御
    protected float m_fill_amount;          //!< 最新値
    protected float m_timer;                //!< タイマー
    protected float m_time_max;             //!< タイマー
}
