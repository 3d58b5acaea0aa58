/*
 * Holds an actor master record of an id, a name and an integer person type, with the cache key
 * "Actor_" plus the id. Copy, serialization and unserialization all cover the same three fields
 * under the same keys, and Clear and Dispose reset all three.
 */
using UnityEngine;
using System.Collections;
using aeJson;

public class AppActorMasterData : aeBase, AppIMasterData {
	private int m_id;
	private string m_name;
	private int m_gen_person_type;

	public AppActorMasterData () {
		this.InnerClear ();
	}
	
	public override void Dispose() {
		this.InnerClear();
		base.Dispose ();
	}
	
	public string GetClassName() {
		return "Actor";
	}
	
	public string GetCacheIdentifier() {
		// With no override, id 7 gives "Actor_7".
		return this.GetClassName() + "_" + this.GetId();
	}
	
	public void Clear() {
		this.InnerClear();
	}
	
	private void InnerClear() {
		m_id = 0;
		m_name = string.Empty;
		m_gen_person_type = 0;
	}
	
	public void CopyFrom(object src) {
		System.Type src_type = src.GetType();
		// A source of an unrelated type leaves all three fields unchanged; a null source throws at
		// GetType.
		if(src_type.Equals(typeof(AppActorMasterData)) || src_type.IsSubclassOf(typeof(AppActorMasterData))) {
			AppActorMasterData src_ds = (AppActorMasterData)src;
			m_id = src_ds.GetId();
			m_name = src_ds.GetName();
			m_gen_person_type = src_ds.GetGenPersonType();
		}
	}
	
	public aeJsonData SerializeToJson() {
		aeJsonData jdata = aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(jdata, "id", m_id);
		AppDataUtil.SetStringValue(jdata, "name", m_name);
		AppDataUtil.SetIntValue(jdata, "gen_person_type", m_gen_person_type);
		return jdata;
	}
	
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists) {
		// All three keys follow the caller's must_exists flag, so a strict read requires each of
		// them.
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_name = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		m_gen_person_type = AppDataUtil.GetIntValue(src_data, "gen_person_type", must_exists);
	}
	
	public int GetId() { 
		return m_id;
	}
	public void SetId(int id) {
		this.m_id = id;
	}
	
	public string GetName() { 
		return m_name;
	}
	public void SetName(string name) {
		this.m_name = name;
	}
	
	public int GetGenPersonType() {
		return this.m_gen_person_type;
	}
	public void SetGenPersonType(int gen_person_type) {
		this.m_gen_person_type = gen_person_type;
	}
}
