/*
 * Asks the shop endpoint to recover action points. Only the common request parameters are sent,
 * with no fields of this request's own.
 */
using UnityEngine;
using System.Collections.Generic;



/**
 * @~japanese
 * スタミナ回復のリクエストクラス.
 */
public class AppRecoverActionPointRequest : AppHttpRequestBase
{
	public AppRecoverActionPointRequest() {}

	/**
	 * @~japanese
	 * 通信処理.
	 * @param response 通信クラス
	 */
	public override void Create(AppHttpResponseBase response, bool without_run = false) {
		Dictionary<string,object> rqs_param = new Dictionary<string, object>();
		SetupRequestCommonParams(rqs_param);

		Create(response,"/shop/recover_aciton_point",rqs_param,without_run);
	}
}
