/*
 * Acts as the base for item master records, adding a name, a description, two dlr id strings and
 * an optional override cache identifier to the id and item kind of AppItemIdentifier. Subclasses
 * call CopyFrom, SerializeToJson and UnserializeFrom here first and then add their own fields.
 * Several steps branch on the exact runtime type, so the item kind is written or set only for the
 * classes named here.
 */
using UnityEngine;
using System.Collections;
using aeJson;

public class AppAbstractItemMasterData : AppItemIdentifier {
	private string m_name = string.Empty;
	private string m_description = string.Empty;
	private string m_dlr_idstr = string.Empty;
	private string m_dlr_idstr2 = string.Empty;
	/// <summary>
	/// When non-null, subclasses such as AppAbilityMasterData return it from GetCacheIdentifier in
	/// place of class name plus id; Clear and Dispose reset it to null, and CopyFrom does not copy
	/// it.
	/// </summary>
	protected string m_ow_cache_identifier = null;

	// -----------------

	public AppAbstractItemMasterData () {
		this.InnerClear ();
	}
	
	public void SetOwCacheIdentifier ( string ow_cache_identifier ) {
		m_ow_cache_identifier = ow_cache_identifier;
	}
	
	public override void Dispose() {
		this.InnerClear();
		base.Dispose();
	}
	
	public override void Clear() {
		base.Clear();
		this.InnerClear ();
	}
	
	private void InnerClear() {
		this.m_name = string.Empty;
		this.m_description = string.Empty;
		this.m_dlr_idstr = string.Empty;
		this.m_dlr_idstr2 = string.Empty;
		this.m_ow_cache_identifier = null;
	}
	
	public override void CopyFrom(object src) {
		base.CopyFrom(src);

		System.Type src_type = src.GetType();
		// A source outside this hierarchy leaves these four fields unchanged.
		if(src_type.Equals(typeof(AppAbstractItemMasterData)) || src_type.IsSubclassOf(typeof(AppAbstractItemMasterData))) {
			AppAbstractItemMasterData src_ds = (AppAbstractItemMasterData)src;
			this.m_name = src_ds.GetName();
			this.m_description = src_ds.GetDescription();
			this.m_dlr_idstr = src_ds.GetDlrIdstr();
			this.m_dlr_idstr2 = src_ds.GetDlrIdstr2();
		}
	}
	
	public virtual aeJsonData SerializeToJson() {
		System.Type my_type = this.GetType();
		aeJsonData jdata = aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(jdata, "id", GetId());
		// Equals tests the exact type, so a subclass of AppItemMasterData does not write
		// item_kind.
		if(my_type.Equals(typeof(AppItemMasterData))) {
			AppDataUtil.SetIntValue(jdata, "item_kind", GetItemKind());
		}
		AppDataUtil.SetStringValue(jdata, "name", this.m_name);
		AppDataUtil.SetStringValue(jdata, "description", this.m_description);
		AppDataUtil.SetStringValue(jdata, "dlr_idstr", this.m_dlr_idstr);
		AppDataUtil.SetStringValue(jdata, "dlr_idstr2", this.m_dlr_idstr2);
		return jdata;
	}

	public virtual void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists) {
		System.Type my_type = this.GetType();
		this.SetId(AppDataUtil.GetIntValue(src_data, "id", must_exists));
		// Exact-type checks: AppItemMasterData reads item_kind from the data, and the four named
		// subclasses get the fixed value paired with each (an AppFoodMasterData gets 21). Any
		// other type, including their subclasses, keeps its current item kind.
		if(my_type.Equals(typeof(AppItemMasterData))) {
			this.SetItemKind(AppDataUtil.GetIntValue(src_data, "item_kind", must_exists));
		}else if(my_type.Equals(typeof(AppFoodMasterData))) {
			this.SetItemKind(21);
		}else if(my_type.Equals(typeof(AppUnitMasterData))) {
			this.SetItemKind(31);
		}else if(my_type.Equals(typeof(AppAbilityMasterData))) {
			this.SetItemKind(32);
		}else if(my_type.Equals(typeof(AppPieceMasterData))) {
			this.SetItemKind(41);
		}
		// Name, description and dlr_idstr2 are always optional; only id, item_kind and dlr_idstr
		// follow the caller's must_exists flag.
		this.m_name = AppDataUtil.GetStringValue(src_data, "name", AppDataConst.eMustExists.False);
		this.m_description = AppDataUtil.GetStringValue(src_data, "description", AppDataConst.eMustExists.False);
		this.m_dlr_idstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		this.m_dlr_idstr2 = AppDataUtil.GetStringValue(src_data, "dlr_idstr2", AppDataConst.eMustExists.False);
	}

	
	// ------------
	
	public string GetName() {
		return m_name;
	}
	public void SetName(string name) {
		this.m_name = name;
	}
	
	public string GetDescription() {
		return m_description;
	}
	public void SetDescription(string description) {
		this.m_description = description;
	}
	
	public string GetDlrIdstr() {
		return m_dlr_idstr;
	}
	public void SetDlrIdstr(string dlr_idstr) {
		this.m_dlr_idstr = dlr_idstr;
	}
	
	public string GetDlrIdstr2() {
		return m_dlr_idstr2;
	}
	public void SetDlrIdstr2(string dlr_idstr2) {
		this.m_dlr_idstr2 = dlr_idstr2;
	}
	
	// ------------
}
