/*
 * Keeps the quest stamina shown by the global menu as a locally ticking count plus a countdown in
 * seconds to the next point, so displays stay live between server syncs. Awake seeds both with
 * RenewUserAct from the user data's current stamina and recovery time. Update subtracts the
 * frame's delta time and adds one point when the countdown reaches zero while under the stamina
 * maximum. It resyncs from user data after RENEW_INTERVAL seconds.
 */
using UnityEngine;
using System;

//--------------------------------------------------
// Class
//--------------------------------------------------

// アプリ用グローバルメニューのスタミナコンポーネント
public class AppGlobalMenuStaminaComponent : aeMonoBehaviourBase
{
    private const float RENEW_INTERVAL = 10.0f; //!< スタミナを更新する間隔(秒単位)

    private const float SECOND = 60.0f;     //!< 1分＝60秒

    private float m_remain_repair_time = 0.0f;                      //!< 消耗している精霊を回復するまでの時間
    private int m_user_stamina = 0;                                 //!< 精霊の現在値

    private float m_latest_repair_time = -1.0f; //!< 最終更新時間

    void Awake()
    {
        this.RenewUserAct();
    }

    void Update()
    {
        m_remain_repair_time -= aeUnityEngine.aeTime.GetDeltaTime(); //今回Updateからかかった時間をDeltaTimeでもらいます。

        if ( m_user_stamina < AppApplicationManager.GetUserDataInstance().GetStaminaMax() && m_remain_repair_time <= 0.0f )
        {
            // Adding a full period keeps the overshoot of this frame; at most one point is granted
            // per frame.
            m_remain_repair_time += (float)AppModuleConstHelper.GetStaminaRecoverCount() * SECOND;
            m_user_stamina++;
        }

        // 残り時間を再計算
        if (AppApplicationManager.GetSinceStartUpTime() - m_latest_repair_time > RENEW_INTERVAL)
        {
            RenewUserAct();
        }
    }

    public void RenewUserAct() {
        m_latest_repair_time = AppApplicationManager.GetSinceStartUpTime(); // 最終更新時間の格納

        TimeSpan diffDate;
        diffDate = AppModuleDateTimeHelper.CalcDiffDateTime(AppApplicationManager.GetUserDataInstance().GetStaminaRecoveryTime(), true);

        m_user_stamina = AppApplicationManager.GetUserDataInstance().GetStaminaCurrentNow();
        // Countdown = period - (elapsed % period), where the period is the recover count times 60:
        // a count of 3 gives 180 s, so 400 s elapsed leaves 180 - 40 = 140 s.
        m_remain_repair_time = (float)(((float)AppModuleConstHelper.GetStaminaRecoverCount()) * SECOND - diffDate.TotalSeconds % ( ((float)AppModuleConstHelper.GetStaminaRecoverCount()) * SECOND ));
    }

    // 現在のスタミナの値を取得
    public int GetUserStamina()
    {
        return m_user_stamina;
    }

    // スタミナ中央ランプ残り時間の取得
    public float GetRemainRepairTime()
    {
        return m_remain_repair_time;
    }

    // スタミナ中央ランプ残り時間の取得
    public float GetOnePointRemainRepairTime()
    {
        // Returns zero at or above the maximum, which the gauges treat as the signal to hide their
        // timer.
        if(m_user_stamina >= AppApplicationManager.GetUserDataInstance().GetStaminaMax()) return 0.0f;
        return m_remain_repair_time;
    }

    public float GetOnePointRepairTime()
    {
        return ((float)AppModuleConstHelper.GetStaminaRecoverCount()) * SECOND;
    }
}
