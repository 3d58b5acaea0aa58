/*
 * Represents a shop product as shop master data plus a list of bonus items and a purchase flag,
 * filled from one response object.
 */
using UnityEngine;
using System.Collections.Generic;
using aeJson;

public class AppProductData : AppShopMasterData {
	private List<AppProductBonusItemData> m_bonus_items;
	private bool m_buy_enable_flg;
	
	public AppProductData() {
		this.m_bonus_items = new List<AppProductBonusItemData>();
		m_buy_enable_flg = false;
		this.Clear();
	}
	
	public void UnserializeFromResponseData(aeJsonData src_data, AppDataConst.eMustExists must_exists) {
		int num_buy_enable_flg = AppDataUtil.GetIntValue(src_data, "buy_enable_flg", must_exists);

		// The mapping is inverted: 0 sets the flag true and 1 sets it false; any other value keeps
		// the current value, false after construction.
		if (num_buy_enable_flg == 0) {
			m_buy_enable_flg = true;
		}else if(num_buy_enable_flg == 1) {
			m_buy_enable_flg = false;
		}
		aeJsonData bonus_list_jdata = src_data["bonus_list"];
		
		// Bonus items are appended to the existing list, so a second call on the same object adds
		// them again.
		int num = AppDataUtil.GetSafeCount(bonus_list_jdata);
		for (int i = 0; i < num ; i++) {
			AppProductBonusItemData bonusData = new AppProductBonusItemData();
			bonusData.UnserializeFrom(bonus_list_jdata[i], must_exists);
			this.m_bonus_items.Add(bonusData);
		}
		
		// Base shop fields are read last, after the flag and bonus list.
		this.UnserializeFrom(src_data, must_exists);
	}


	// ------------------------------------
	
	
	public List<AppProductBonusItemData> GetBonusItemList() {
		return m_bonus_items;
	}
	public void SetBonusItemList(List<AppProductBonusItemData> bonus_items) {
		this.m_bonus_items = bonus_items;
	}
	
	public bool GetBuyEnableFlg() {
		return m_buy_enable_flg;
	}
	public void SetBuyEnableFlg(bool buy_enable_flg) {
		this.m_buy_enable_flg = buy_enable_flg;
	}
	
}
