/*
 * Shows on a menu badge how many gacha 104 draws the user's friend points can pay for. Awake
 * copies the serialized component into a static field, so the static UpdateBatch can refresh the
 * badge from elsewhere while this object exists. UpdateBatch does nothing before Awake or after
 * OnDestroy.
 */
using UnityEngine;

public class AppGlobalMenuGashaBatchComponent : aeMonoBehaviourBase
{
    [SerializeField]
    private AppBatchSettingComponent BATCH;

    private static AppBatchSettingComponent m_batch = null;

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Awake()
    {
        m_batch = BATCH;
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        m_batch = null;
    }
    public static void UpdateBatch()
    {
        if (m_batch == null)
        {
            return;
        }

        // ガチャ生成検索
        const int gacha_id = 104;
        AppGashaMasterData gacha = AppDataUtil.QueryGashaMasterData(gacha_id);
        
        //保有数
        m_batch.SetCount(AppApplicationManager.GetUserDataInstance().GetFriendPoint() / gacha.GetConsumptionAmount());
        AppDataUtil.DisposeData(gacha);
    }
}
