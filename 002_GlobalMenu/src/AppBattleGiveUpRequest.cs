/// <summary>
/// バトル中断リクエスト.
/// </summary>
public class AppBattleGiveUpRequest : AppHttpRequestBase
{
    /// <summary>
    /// The constructor leaves this at the default 0, so an unset ID is sent as "0".
    /// </summary>
    private long m_user_quest_id; // ユーザクエストID.
    private long m_user_battle_management_id; // ユーザ戦闘管理ID.

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public AppBattleGiveUpRequest() : base()
    {
    }

    /// <summary>
    /// ユーザクエストIDをセット
    /// </summary>
    /// <param name="user_quest_id">ユーザクエストID</param>
    public void SetUserQuestId(long user_quest_id)
    {
        m_user_quest_id = user_quest_id;
    }

    /// <summary>
    /// ユーザ戦闘管理IDをセット
    /// </summary>
    /// <param name="user_battle_management_id">ユーザ戦闘管理ID</param>
    public void SetUserBattleManagementId(long user_battle_management_id)
    {
        m_user_battle_management_id = user_battle_management_id;
    }

    /// <summary>
    /// リクエスト作成.
    /// </summary>
    /// <param name="response">レスポンス.</param>
    /// <param name="without_run">実行しないかどうか.</param>
    public override void Create(AppHttpResponseBase response, bool without_run = false)
    {
        var request_container = new System.Collections.Generic.Dictionary<string, object>();
        // Both IDs are added before SetupRequestCommonParams, so a common key with the same name
        // would make Dictionary.Add throw ArgumentException.
        request_container.Add("user_quest_id", m_user_quest_id.ToString());
        request_container.Add("user_battle_management_id", m_user_battle_management_id.ToString());

        // 共通情報の設定.
        SetupRequestCommonParams(request_container);

        // Posts to the quest give-up path; the values travel as decimal strings produced by
        // long.ToString.
        Create(response, "/quest/battle_give_up", request_container, without_run);
    }
}
