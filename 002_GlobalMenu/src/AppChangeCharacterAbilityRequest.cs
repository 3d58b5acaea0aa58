/// <summary>
/// キャラクターのスキルを変更するリクエスト.
/// </summary>
public class AppChangeCharacterAbilityRequest : AppHttpRequestBase
{
    /// <summary>
    /// Skill currently on the character; sent under the shortened key user_ability_id_bf.
    /// </summary>
    private long m_user_ability_id_before;    // 変更前のユーザースキルID.
    /// <summary>
    /// Skill that replaces it; sent under the key user_ability_id_af.
    /// </summary>
    private long m_user_ability_id_after;     // 変更後のユーザースキルID.
    /// <summary>
    /// Character whose skill is changed. All three fields start at 0 and are sent as "0" if their
    /// setters are never called.
    /// </summary>
    private long m_user_unit_id;              // ユーザキャラクターID.

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public AppChangeCharacterAbilityRequest() : base()
    {
        m_user_ability_id_before = 0;
        m_user_ability_id_after = 0;
        m_user_unit_id = 0;
    }

    /// <summary>
    /// 変更前のユーザースキルIDを設定する.
    /// </summary>
    /// <param name="user_ability_id_before">変更前のユーザースキルID.</param>
    public void SetUserAbilityIdBefore(long user_ability_id_before)
    {
        m_user_ability_id_before = user_ability_id_before;
    }

    /// <summary>
    /// 変更後のユーザースキルIDを設定する.
    /// </summary>
    /// <param name="user_ability_id_after">変更後のユーザースキルID.</param>
    public void SetUserAbilityIdAfter(long user_ability_id_after)
    {
        m_user_ability_id_after = user_ability_id_after;
    }

    /// <summary>
    /// ユーザーキャラIDを設定する.
    /// </summary>
    /// <param name="user_unit_id">ユーザーキャラID.</param>
    public void SetUserUnitId(long user_unit_id)
    {
        m_user_unit_id = user_unit_id;
    }

    /// <summary>
    /// リクエスト作成.
    /// </summary>
    /// <param name="response">レスポンス.</param>
    /// <param name="without_run">実行しないかどうか.</param>
    public override void Create(AppHttpResponseBase response, bool without_run = false)
    {
        var request_container = new System.Collections.Generic.Dictionary<string, object>();

        // 共通情報の設定.
        SetupRequestCommonParams(request_container);

        // Field names differ from the request keys (_before and _after become _bf and _af), so a
        // rename on either side must keep this mapping.
        request_container.Add("user_ability_id_bf", m_user_ability_id_before.ToString());
        request_container.Add("user_ability_id_af", m_user_ability_id_after.ToString());
        request_container.Add("user_unit_id", m_user_unit_id.ToString());
        // Common parameters are already in the container, so these keys must not clash with them
        // or Dictionary.Add throws ArgumentException.
        Create(response, "/character/change_character_ability", request_container, without_run);
    }
}
