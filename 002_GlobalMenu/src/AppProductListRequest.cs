/*
 * Requests the shop's product list, sending the birth date set through SetBirthDate. On success it
 * replaces the application's product data with an array built from result.product_list.
 */
using System.Collections.Generic;
using aeJson;

/// <summary>
/// 商品リストリクエスト.
/// </summary>
public class AppProductListRequest : AppHttpRequestBase
{
	//	メンバ変数
	private string m_birth_date;


	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppProductListRequest() : base()
	{
		// The birth date is sent as birth_date even when SetBirthDate was never called, in which
		// case it is an empty string.
		m_birth_date = string.Empty;
	}
	
	public void SetBirthDate(string birth_date)
	{
		m_birth_date = birth_date;
	}

	//**
	//****************************************************************
	/// <summary>
	/// リクエストを作成1
	/// 他のハンドラで追加のパラメータとか設定したいとき用
	/// </summary>
	/// <param name="response">結果を受信するインスタンス.</param>
	/// <param name="without_run">すぐ実行するかどうか.</param>
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string, object> param_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(param_dict);
		
		// パラメータの設定.
		param_dict.Add("birth_date", m_birth_date);
		
		//	HTTPリクエスト作成
		Create(response, "/shop/get_shop_list", param_dict, without_run);
	}

	/// <summary>
	/// 受信ハンドル
	/// </summary>
	/// <param name="data">Data.</param>
	override protected void DoneHandle(object data)
	{
		//	正常終了の場合のみ
		if(true
			&& (true == ((aeHttpResult.eCode)aeHttpResult.eCode.S0000).ToString().Equals(m_error))
			&& (null != data))
		{
			//	インスタンス生成
			List<AppProductData> product_data_list = new List<AppProductData>();
			
			//	取得
			aeJsonData response = data as aeJsonData;
			// Each product_list entry is parsed with eMustExists.True. The whole array replaces
			// the stored one only after all entries are parsed, keeping the order of the response.
			aeJsonData result = response["result"]["product_list"];
			foreach(aeJsonData tmp_result in result)
			{
				AppProductData tmp_product = new AppProductData();
				tmp_product.UnserializeFromResponseData(tmp_result, AppDataConst.eMustExists.True);
				product_data_list.Add(tmp_product);
			}
			
			//	生成したものをセット
			AppApplicationManager.SetProductDataListInstance(product_data_list.ToArray());
		}
		
		//	継承先にコールバックを返す
		base.DoneHandle(data);
	}
}
