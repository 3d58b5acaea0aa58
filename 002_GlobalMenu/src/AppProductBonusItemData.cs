/*
 * Represents a product's bonus item as a shop bonus master record; UnserializeFromResponseData
 * only forwards to the inherited UnserializeFrom.
 */
using UnityEngine;
using aeJson;

public class AppProductBonusItemData : AppShopBonusMasterData {
	public AppProductBonusItemData() {
		this.Clear();
	}
	
	public void UnserializeFromResponseData(aeJsonData src_data, AppDataConst.eMustExists must_exists) {
		this.UnserializeFrom(src_data, must_exists);
	}
}
