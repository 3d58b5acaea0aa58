/*
 * Tracks PvP stamina, read from the user data's spirit values, as a local count plus a countdown
 * in seconds to the next point, so the menu can show a live value between server syncs. Awake
 * seeds both through RenewUserAct. Each Update subtracts the frame's delta time and grants one
 * point when the countdown runs out below the spirit maximum. It also resyncs from user data once
 * more than RENEW_INTERVAL seconds have passed since the last sync.
 */
using UnityEngine;
using System;

//--------------------------------------------------
// Class
//--------------------------------------------------

// アプリ用グローバルメニューのスタミナコンポーネント
public class AppGlobalMenuPvpStaminaComponent : aeMonoBehaviourBase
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

        if ( m_user_stamina < AppApplicationManager.GetUserDataInstance().GetSpiritMax() && m_remain_repair_time <= 0.0f )
        {
            // Adding a whole period instead of resetting keeps any overshoot; at most one point is
            // added per frame.
            m_remain_repair_time += (float)AppModuleConstHelper.GetPvpStaminaRecoverCount() * SECOND;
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
        diffDate = AppModuleDateTimeHelper.CalcDiffDateTime(AppApplicationManager.GetUserDataInstance().GetSpiritRecoveryTime(), true);

        m_user_stamina = AppApplicationManager.GetUserDataInstance().GetSpiritCurrentNow();
        // The countdown is the period minus elapsed time modulo the period: with a recover count
        // of 5 the period is 300 s, and 730 s elapsed gives 300 - 130 = 170 s.
        m_remain_repair_time = (float)(((float)AppModuleConstHelper.GetPvpStaminaRecoverCount()) * SECOND - diffDate.TotalSeconds % ( ((float)AppModuleConstHelper.GetPvpStaminaRecoverCount()) * SECOND ));
    }

    // 現在の精霊の値を取得
    public int GetUserStamina()
    {
        return m_user_stamina;
    }

    // 精霊中央ランプ残り時間の取得
    public float GetRemainRepairTime()
    {
        return m_remain_repair_time;
    }

    // 精霊中央ランプ残り時間の取得
    public float GetOnePointRemainRepairTime()
    {
        if(m_user_stamina >= AppApplicationManager.GetUserDataInstance().GetSpiritMax()) return 0.0f;
        return m_remain_repair_time;
    }

    public float GetOnePointRepairTime()
    {
        return ((float)AppModuleConstHelper.GetPvpStaminaRecoverCount()) * SECOND;
    }
}
