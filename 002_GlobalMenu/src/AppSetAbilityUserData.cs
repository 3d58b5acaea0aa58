/// <summary>
/// Holds a user ability id, a shared reference to an ability record set from outside, and a
/// retained ability object owned by this instance that SetRefAbility fills with a copy of that
/// reference. Only the id and the retained copy are written to JSON. After UnserializeFrom the
/// reference is null, so GetAbilityFromRefOrRetain falls back to the retained copy. The retained
/// object is created once and reused by Clear, CopyFrom and UnserializeFrom; Dispose sets it to
/// null.
/// </summary>
public class AppSetAbilityUserData : AppUserDataBase
{
	// ユーザースキルID
	private long m_user_ability_id;
	/** 参照スキルユーザーデータ. */
	private AppAbilityUserData m_ref_ability;
	// 保持スキル
	private AppAbilityUserData m_retain_ability;
	// ==============================================
	// public関数

	// コンストラクタ
	public AppSetAbilityUserData()
	{
		// Must exist before InnerClear runs, because InnerClear calls Clear on it.
		m_retain_ability = new AppAbilityUserData();
		InnerClear();
	}

	// 開放
	public override void Dispose()
	{
		InnerClear();
		m_retain_ability = null;
		base.Dispose();
	}

	// クリア
	public override void Clear()
	{
		base.Clear();
		InnerClear();
	}

	// 内部クリア
	private void InnerClear()
	{
		m_user_ability_id = 0;
		m_ref_ability = null;
		m_retain_ability.Clear();
	}

	// コピー
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);

		// Accepts this exact type or a subclass; any other source gets only the base-class copy.
		if (src.GetType().Equals(typeof(AppSetAbilityUserData)) ||
			src.GetType().IsSubclassOf(typeof(AppSetAbilityUserData))) {
			// 指定されたクラスのインスタンスである場合

			// キャスト
			AppSetAbilityUserData src_data = (AppSetAbilityUserData)src;

			// 内部データをコピー
			m_user_ability_id = src_data.GetUserAbilityId();
			// The reference is shared with the source, while the retained ability is copied into
			// this instance's own object.
			m_ref_ability = src_data.GetRefAbility();
			m_retain_ability.CopyFrom(src_data.GetRetainAbility());
		}
	}

	// Json化
	public override aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData result = base.SerializeToJson();
		AppDataUtil.SetLongValue(result, "user_ability_id", m_user_ability_id);
		AppDataUtil.SetJsonValue(result, "retain_ability", m_retain_ability.SerializeToJson());
		return result;
	}

	// 指定されたJsonで初期化を行う
	// src_data : [I ] 復元値
	// must_exists : [I ] 未定義の場合の振る舞い
	public override void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);	// 親クラスの処理を実行しておく

		// userAbilityId
		m_user_ability_id = AppDataUtil.GetLongValue(src_data, "user_ability_id", must_exists);

		// 参照スキルデータ
		m_ref_ability = null;

		// 保持スキルデータ
		aeJson.aeJsonData retain_ability_data = AppDataUtil.GetJsonValue(src_data, "retain_ability", AppDataConst.eMustExists.False);
		// retain_ability is read as optional whatever must_exists says; when it is absent the
		// retained ability is only cleared.
		if (retain_ability_data != null) {
			m_retain_ability.Clear();
			m_retain_ability.UnserializeFrom((System.Collections.IDictionary)retain_ability_data, must_exists);
		} else {
			m_retain_ability.Clear();
		}
	}

	/** 変数値:ユーザースキルID を取得する. */
	public long GetUserAbilityId()
	{
		return m_user_ability_id;
	}
	/** 変数値:ユーザースキルID を設定する. */
	public void SetUserAbilityId(long user_ability_id)
	{
		m_user_ability_id = user_ability_id;
	}
	/** 変数値:参照スキルユーザーデータ を取得する. */
	public AppAbilityUserData GetRefAbility()
	{
		return m_ref_ability;
	}
	/** 変数値:参照スキルユーザーデータ を設定する. */
	public void SetRefAbility(AppAbilityUserData ref_ability)
	{
		m_ref_ability = ref_ability;
		// Copying here keeps the retained ability in step with the reference, so the referenced
		// content is what SerializeToJson writes.
		m_retain_ability.CopyFrom(ref_ability);
	}
	/** 変数値:保持スキル を取得する. */
	public AppAbilityUserData GetRetainAbility()
	{
		return m_retain_ability;
	}
	/** 参照スキル、なければ保持スキルを取得する. */
	public AppAbilityUserData GetAbilityFromRefOrRetain()
	{
		// With a reference set this returns it; after a load from JSON it returns the retained
		// copy.
		return (m_ref_ability == null) ? GetRetainAbility() : m_ref_ability;
	}
}
