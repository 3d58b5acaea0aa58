/*
 * Fills the shared purchase history list from AppApplicationManager with one record per non-empty
 * entry of the response's "purchase_history_list" array. The list is cleared first and the method
 * returns nothing, so callers read results from that shared list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using aeJson;

public class AppPurchaseHistory : aeBase {
	private int m_shop_id;
	private string m_purchase_date;
	private string m_name;
	private int m_price;
	private int m_count;

	// -------------------------------------------------

	public static void UnserializeFromResponseData(aeJsonData src_data, AppDataConst.eMustExists must_exists) {
		aeJsonData purchase_history_list_jdata = src_data["purchase_history_list"];
		
		List<AppPurchaseHistory> list = AppApplicationManager.GetPurchaseHistoryListInstance();
		list.Clear();

		int num = AppDataUtil.GetSafeCount(purchase_history_list_jdata);
		for (int i = 0; i < num ; i++) {
			AppPurchaseHistory data = new AppPurchaseHistory();
			IDictionary al = purchase_history_list_jdata[i];
			// Empty entries are skipped, so the list can be shorter than the array: [{...},{}]
			// gives one record.
			if ( al.Count > 0 ) {
				// All five keys follow the caller's must_exists flag.
				data.m_shop_id = AppDataUtil.GetIntValue(al, "shop_id", must_exists);
				data.m_purchase_date = AppDataUtil.GetStringValue(al, "purchase_date", must_exists);
				data.m_name = AppDataUtil.GetStringValue(al, "name", must_exists);
				data.m_price = AppDataUtil.GetIntValue(al, "price", must_exists);
				data.m_count = AppDataUtil.GetIntValue(al, "count", must_exists);
				
				list.Add(data);
			}
		}
	}

	// ------------------------------------------
	
	public int GetShopId() {
		return m_shop_id;
	}
	/// <summary>
	/// SetSortName is the setter for the shop id that GetShopId returns.
	/// </summary>
	public void SetSortName(int shop_id) {
		this.m_shop_id = shop_id;
	}
	
	public string GetPurchaseDate() {
		return m_purchase_date;
	}
	public void SetPurchaseDate(string purchase_date) {
		this.m_purchase_date = purchase_date;
	}
	
	public string GetName() {
		return m_name;
	}
	public void SetName(string name) {
		this.m_name = name;
	}
	
	public int GetPrice() {
		return m_price;
	}
	public void SetPrice(int price) {
		this.m_price = price;
	}
	
	public int GetCount() {
		return m_count;
	}
	public void SetCount(int count) {
		this.m_count = count;
	}	
}
