/*
 * Holds one row of the cooking-theme master, including two parallel integer lists of
 * favourite-category types and ids. The lists are created once in the constructor, emptied by
 * InnerClear, refilled element by element by CopyFrom and UnserializeFrom, and dropped by Dispose.
 * UnserializeFrom asks for COOKTHEME_FAV_CAT_NUM_MAX types and keeps only the positive ones. It
 * then asks for as many ids as types were kept. The lists have no setters; callers change them
 * through the live references the getters return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// マスタデータ
/// クッキングテーママスター
/// </summary>
public class AppCookthemeMasterData : aeBase, AppIMasterData
{
	#region Constant variables
	/// <summary>
	/// Passed as the count when UnserializeFrom reads fav_cat_type.
	/// </summary>
	public const int COOKTHEME_FAV_CAT_NUM_MAX = 5;		//!< クッキングお気に入りカテゴリの数の最大値
	#endregion Constant variables

	#region Member variables
	/// <summary>
	/// クッキングテーママスターID.
	/// </summary>
	private int m_id;
	/// <summary>
	/// クッキングテーマ名.
	/// </summary>
	private string m_name;
	/// <summary>
	/// クッキングテーマ概要.
	/// </summary>
	private string m_description;
	/// <summary>
	/// DLRコード.
	/// </summary>
	private string m_dlr_idstr;
	/// <summary>
	/// お気に入りカテゴリタイプ.
	/// </summary>
	private List<int> m_fav_cat_types;
	/// <summary>
	/// お気に入りカテゴリID.
	/// </summary>
	private List<int> m_fav_cat_ids;
	/// <summary>
	/// PvP出題対象フラグ.
	/// </summary>
	private int m_pvp_target_flg;
	#endregion Member variables
	#region Functions

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppCookthemeMasterData()
	{
		// Both lists must exist before InnerClear, which passes them to SafeDeepClearData.
		m_fav_cat_types = new List<int>();
		m_fav_cat_ids = new List<int>();

		InnerClear();
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public override void Dispose()
	{
		InnerClear();
		// CopyFrom and UnserializeFrom call Clear on these lists, so neither can run after
		// Dispose.
		m_fav_cat_types = null;
		m_fav_cat_ids = null;

		base.Dispose();
	}

	/// <summary>
	/// 自身のクラス名を返します.
	/// </summary>
	public string GetClassName()
	{
		return "Cooktheme";
	}

	/// <summary>
	/// キャッシュ用のインデンティファイアを返します.
	/// </summary>
	public string GetCacheIdentifier()
	{
		return GetClassName() + "_" + GetId();
	}

	/// <summary>
	/// クリア.
	/// </summary>
	public void Clear()
	{
		InnerClear();
	}

	/// <summary>
	/// クリア
	/// </summary>
	private void InnerClear()
	{
		m_id = 0;
		m_name = string.Empty;
		m_description = string.Empty;
		m_dlr_idstr = string.Empty;
		AppDataUtil.SafeDeepClearData(m_fav_cat_types);
		AppDataUtil.SafeDeepClearData(m_fav_cat_ids);
		m_pvp_target_flg = 0;
	}

	/// <summary>
	/// コピーから生成.
	/// </summary>
	public void CopyFrom(object src)
	{
		Type src_type = src.GetType();

		if(src_type.Equals(typeof(AppCookthemeMasterData)) || src_type.IsSubclassOf(typeof(AppCookthemeMasterData)))
		{
			AppCookthemeMasterData data = (AppCookthemeMasterData)src;
			m_id = data.GetId();
			m_name = data.GetName();
			m_description = data.GetDescription();
			m_dlr_idstr = data.GetDlrIdstr();
			// The lists are cleared and refilled rather than shared, so later edits to the
			// source's lists do not reach this object.
			m_fav_cat_types.Clear();
			foreach(int val in data.GetFavCatTypes())
			{
				m_fav_cat_types.Add(val);
			}
			m_fav_cat_ids.Clear();
			foreach(int val in data.GetFavCatIds())
			{
				m_fav_cat_ids.Add(val);
			}
			m_pvp_target_flg = data.GetPvpTargetFlg();
		}
	}

	/// <summary>
	/// JSONデータにシリアライズします.
	/// </summary>
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetStringValue(json_data, "name", m_name);
		AppDataUtil.SetStringValue(json_data, "description", m_description);
		AppDataUtil.SetStringValue(json_data, "dlr_idstr", m_dlr_idstr);
		// Written under the singular keys fav_cat_type and fav_cat_id, which are the same keys
		// UnserializeFrom reads.
		AppDataUtil.SetIntValues(json_data, "fav_cat_type", m_fav_cat_types, AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetIntValues(json_data, "fav_cat_id", m_fav_cat_ids, AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetIntValue(json_data, "pvp_target_flg", m_pvp_target_flg);
		return json_data;
	}

	/// <summary>
	/// JSONデータ(Dictionary)からアンシリアライズします.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// 一時使用
		List<int> tmp_fav_cat_types = new List<int>();
		// The raw values land here first, so they can be filtered before the member lists are
		// rebuilt.
		List<int> tmp_fav_cat_ids = new List<int>();
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_name = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		m_description = AppDataUtil.GetStringValue(src_data, "description", must_exists);
		m_dlr_idstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		int need_num = COOKTHEME_FAV_CAT_NUM_MAX;
		// fav_cat_type, fav_cat_id and pvp_target_flg use eMustExists.False whatever the caller
		// passes, while id, name, description and dlr_idstr follow must_exists.
		AppDataUtil.GetIntValues(tmp_fav_cat_types, src_data, "fav_cat_type", need_num, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
		m_fav_cat_types.Clear();
		foreach(int val in tmp_fav_cat_types)
		{
			// 0は追加対象外
			if(val > 0)
			{
				// Negative values are dropped as well, since the test is greater than zero.
				m_fav_cat_types.Add(val);
			}
		}
		// The id count follows the kept type count: raw types 3, 2, 0, 0, 0 keep 3 and 2, so
		// need_num becomes 2 and two fav_cat_id values are requested; with no positive type,
		// need_num is 0.
		need_num = m_fav_cat_types.Count;
		AppDataUtil.GetIntValues(tmp_fav_cat_ids, src_data, "fav_cat_id", need_num, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
		m_fav_cat_ids.Clear();
		foreach(int val in tmp_fav_cat_ids)
		{
			m_fav_cat_ids.Add(val);
		}
		m_pvp_target_flg = AppDataUtil.GetIntValue(src_data, "pvp_target_flg", AppDataConst.eMustExists.False);
	}

	#endregion Functions

	#region Accessors
	public int GetId()
	{
		return m_id;
	}

	public void SetId(int id)
	{
		m_id = id;
	}

	public string GetName()
	{
		return m_name;
	}

	public void SetName(string name)
	{
		m_name = name;
	}

	public string GetDescription()
	{
		return m_description;
	}

	public void SetDescription(string description)
	{
		m_description = description;
	}

	public string GetDlrIdstr()
	{
		return m_dlr_idstr;
	}

	public void SetDlrIdstr(string dlr_idstr)
	{
		m_dlr_idstr = dlr_idstr;
	}

	/// <summary>
	/// Returns the live list; with no setter, this is how callers change the contents.
	/// </summary>
	public List<int> GetFavCatTypes()
	{
		return m_fav_cat_types;
	}

	public List<int> GetFavCatIds()
	{
		return m_fav_cat_ids;
	}

	public int GetPvpTargetFlg()
	{
		return m_pvp_target_flg;
	}

	public void SetPvpTargetFlg(int pvp_target_flg)
	{
		m_pvp_target_flg = pvp_target_flg;
	}
	#endregion Accessors
}
