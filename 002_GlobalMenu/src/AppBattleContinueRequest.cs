/// <summary>
/// バトル継続リクエスト.
/// </summary>
public class AppBattleContinueRequest : AppHttpRequestBase
{
    /// <summary>
    /// Not set in the constructor, so it defaults to 0 until SetUserQuestId is called.
    /// </summary>
    private long m_user_quest_id; // ユーザークエストID.

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public AppBattleContinueRequest() : base()
    {
    }

    /// <summary>
    /// ユーザークエストIDをセット.
    /// </summary>
    /// <param name="user_quest_id">ユーザークエストID.</param>
    public void SetUserQuestId(long user_quest_id)
    {
        m_user_quest_id = user_quest_id;
    }

    /// <summary>
    /// リクエスト作成.
    /// </summary>
    /// <param name="response">レスポンス.</param>
    /// <param name="without_run">実行しないかどうか.</param>
    public override void Create(AppHttpResponseBase response, bool without_run = false)
    {
        var request_container = new System.Collections.Generic.Dictionary<string, object>();
        // Added before the common parameters, so the common set must not contain this key or Add
        // throws.
        request_container.Add("user_quest_id", m_user_quest_id.ToString());

        // 共通情報の設定.
        SetupRequestCommonParams(request_container);

        Create(response, "/quest/battle_continue", request_container, without_run);
    }
}
