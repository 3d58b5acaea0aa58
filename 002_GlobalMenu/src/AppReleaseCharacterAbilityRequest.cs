/*
 * Releases an ability from a unit. Both ids, 0 by default, are sent as text to
 * /character/release_character_ability. The reply is passed straight to the base handler and
 * nothing is stored from it.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @~japanese
 * アビリティ解除のリクエストクラス.
 */
public class AppReleaseCharacterAbilityRequest : AppHttpRequestBase
{
	// 引数.
	private long	m_user_ability_id;
	private long	m_user_unit_id;

	public AppReleaseCharacterAbilityRequest() {
		m_user_ability_id  = 0;
		m_user_unit_id     = 0;
	}
	public void SetUserAbilityId(long user_ability_id) {
		m_user_ability_id = user_ability_id;
	}
	public void SetUserUnitId(long user_unit_id) {
		m_user_unit_id = user_unit_id;
	}

	/**
	 * @~japanese
	 * 通信処理.
	 * @param response
	 */
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string,object> rqs_param = new Dictionary<string, object>();

		SetupRequestCommonParams(rqs_param);

		rqs_param.Add("user_ability_id", m_user_ability_id.ToString());
		rqs_param.Add("user_unit_id"   , m_user_unit_id.ToString());

		Create(response,"/character/release_character_ability",rqs_param,without_run);
	}

	// レスポンスを受けて通信が無時終了した時に呼ばれます.
	protected override void DoneHandle(object data) {
		base.DoneHandle(data);
	}
}
