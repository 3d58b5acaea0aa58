/*
 * Sends a store purchase to the server with the product key, purchase info, signature, currency
 * code, price and the device's country code. On success it totals the purchased prices per device
 * type. The setters must be called before Create, since Create reads the fields at that moment and
 * any unset field goes out as an empty string. DoneHandle sets one tag per device type with its
 * total, then hands the data to the base DoneHandle.
 */
using System.Collections.Generic;
using aeJson;

/// <summary>
/// 購入リクエスト.
/// </summary>
public class AppProductBuyRequest : AppHttpRequestBase
{
	private string m_product_key;
    private string m_purchase_info;
    private string m_signature;
	
	private string m_currency_code;
	private string m_price;

    public AppProductBuyRequest()
        : base()
    {
		m_product_key = string.Empty;
        m_purchase_info = string.Empty;
        m_signature = string.Empty;

		m_currency_code = string.Empty;
		m_price = string.Empty;
	}

	public void SetProductKey(string product_key)
	{
		m_product_key = product_key;
	}

    public void SetPurchaseInfo(string purchase_info)
    {
        m_purchase_info = purchase_info;
    }
    public void SetSignature(string signature)
    {
        m_signature = signature;
    }
	
	public void SetCurrencyCode(string currency_code)
	{
		m_currency_code = currency_code;
	}
	
	public void SetPrice(string price)
	{
		m_price = price;
	}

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

		// These keys are added with Add, so SetupRequestCommonParams must not already have put any
		// of them in the dictionary, or Add throws ArgumentException.
		param_dict.Add("product_key", m_product_key);
        param_dict.Add("purchase_info", m_purchase_info);
        param_dict.Add("signature", m_signature);

		// 国コードをハードウェアから取得する
		aeLocale loc = new aeLocale();
		param_dict.Add("currency_code", m_currency_code);
		param_dict.Add("country_code", loc.GetCountryCode());
		param_dict.Add("price", m_price);
		
        // HTTPリクエスト作成
        Create(response, "/shop/buy", param_dict, without_run);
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
			AppDataConst.eMustExists tmp_must = AppDataConst.eMustExists.True;
			
			//	取得
			aeJsonData response = data as aeJsonData;
			
			//	購入結果に使用ダイヤが記録されている場合はGrowthPushのカスタムタグに記録
			if((null != response) && response.IsExistProperty("result"))
			{
				aeJsonData result = response["result"];

				// 購入した分のダイヤを加算していく
				if (result.IsExistProperty("user_purchase_diamond_history"))
				{
					aeJsonData user_purchase_diamond_history = result["user_purchase_diamond_history"];
					Dictionary<int, int> device_diamond_sum = new Dictionary<int, int>();
					Dictionary<int, AppShopMasterData> shop_data_dict = new Dictionary<int, AppShopMasterData>();
					// Only records with a positive price and a non-zero shop_id count. Shop
					// masters are looked up once per shop_id and cached, though a shop_id with no
					// master is queried again on each of its records.
					for(int ct=0; ct<AppDataUtil.GetSafeCount(user_purchase_diamond_history); ct++)
					{
						aeJsonData purchase_diamond = user_purchase_diamond_history[ct];
						int data_price = AppDataUtil.GetIntValue(purchase_diamond, "price", tmp_must);
						if(data_price > 0){
							int shop_id = AppDataUtil.GetIntValue(purchase_diamond, "shop_id", tmp_must);
							if(0 != shop_id){
								AppShopMasterData shop_data = null;
								if(false == shop_data_dict.ContainsKey(shop_id)){
									shop_data = AppDataUtil.QueryShopMasterData(shop_id);
									if(null != shop_data){
										shop_data_dict.Add(shop_id, shop_data);
									}
								}
								else{
									shop_data = shop_data_dict[shop_id];
								}
								if(null != shop_data){
									// Prices are summed by the shop's device type. For example,
									// prices 120 and 240 from two shops of device type 1 give a
									// total of 360.
									int device_type = shop_data.GetDeviceType();
									//	キーが存在しない場合は初期化
									if(device_diamond_sum.ContainsKey(device_type) == false){
										device_diamond_sum.Add(device_type, 0);
									}
									//  デバイス毎の購入
									device_diamond_sum[device_type] = device_diamond_sum[device_type] + data_price;
								}
							}
						}
					}
					foreach(KeyValuePair<int, int> diamond_sum in device_diamond_sum){
						// The tag name is the prefix followed by the device type number, so the
						// example above gives purchased_total_device_type1 with the value 360.
						GrowthPush.GetInstance().SetTag("purchased_total_device_type" + diamond_sum.Key, diamond_sum.Value.ToString());
					}
					
					//	参照しているのでクリア
					foreach(KeyValuePair<int, AppShopMasterData> shop_data in shop_data_dict){
						AppShopMasterData tmp_shop_master_data = shop_data.Value;
						if(null != tmp_shop_master_data)
						{
							// The cached shop masters are disposed once the totals have been
							// tagged, since the dictionary holds them only for this response.
							tmp_shop_master_data.Dispose();
							tmp_shop_master_data = null;
						}
					}
				}
			}
		}

		//	継承先にコールバックを返す
		base.DoneHandle(data);
	}
}
