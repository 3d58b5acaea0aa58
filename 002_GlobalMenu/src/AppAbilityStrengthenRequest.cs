/// <summary>
/// スキル強化リクエスト.
/// </summary>
public class AppAbilityStrengthenRequest : AppHttpRequestBase
{
    /// <summary>
    /// Zero until SetTargetUserAbilityId is called, and Create sends whatever value is held, so an
    /// unset target goes out as the string "0".
    /// </summary>
    private long m_target_user_ability_id;    // 強化対象スキルのユーザースキルID.
    /// <summary>
    /// Unset also means "0" in the request. The target and the material are separate fields, so
    /// nothing here stops both from holding the same ID.
    /// </summary>
    private long m_material_user_ability_id;  // 強化の素材となるスキルのユーザースキルID.

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public AppAbilityStrengthenRequest() : base()
    {
        m_target_user_ability_id = 0;
        m_material_user_ability_id = 0;
    }

    /// <summary>
    /// 強化対象のユーザースキルIDをセット.
    /// </summary>
    /// <param name="target_user_ability_id">強化対象のユーザースキルID.</param>
    public void SetTargetUserAbilityId(long target_user_ability_id)
    {
        m_target_user_ability_id = target_user_ability_id;
    }

    /// <summary>
    /// 素材となるユーザースキルIDをセット.
    /// </summary>
    /// <param name="material_user_ability_id">素材となるユーザースキルID.</param>
    public void SetMaterialUserAbilityId(long material_user_ability_id)
    {
        m_material_user_ability_id = material_user_ability_id;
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

        // Common parameters are added first, and Dictionary.Add throws ArgumentException on a
        // repeated key, so these two names must not match any key SetupRequestCommonParams adds.
        request_container.Add("target_user_ability_id", m_target_user_ability_id.ToString());
        request_container.Add("material_user_ability_id", m_material_user_ability_id.ToString());

        // Hands the filled container to the base overload with the strengthen path, and the IDs
        // travel as decimal strings, e.g. 1234 becomes "1234".
        Create(response, "/ability/ability_strengthen", request_container, without_run);
    }
}
