/*
 * Holds one row of the asset-category master: an id, an integer category and a path string.
 * InnerClear is shared by the constructor, Clear and Dispose, and it leaves zero ints and an empty
 * path. UnserializeFrom and SerializeToJson use the same three keys, so serialized output reads
 * back into an equal object. CopyFrom copies the three fields from an instance of this type or a
 * subclass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// マスタデータ
/// アセットカテゴリマスター
/// </summary>
public class AppAssetCategoryMasterData : aeBase, AppIMasterData
{
	#region Member variables
	/// <summary>
	/// アセットカテゴリマスターID.
	/// </summary>
	private int m_id;
	/// <summary>
	/// カテゴリ.
	/// </summary>
	private int m_category;
	/// <summary>
	/// 配置パス.
	/// </summary>
	private string m_path;
	#endregion Member variables
	#region Functions

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppAssetCategoryMasterData()
	{
		InnerClear();
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public override void Dispose()
	{
		InnerClear();

		base.Dispose();
	}

	/// <summary>
	/// 自身のクラス名を返します.
	/// </summary>
	public string GetClassName()
	{
		return "AssetCategory";
	}

	/// <summary>
	/// キャッシュ用のインデンティファイアを返します.
	/// </summary>
	public string GetCacheIdentifier()
	{
		// An id of 4 gives AssetCategory_4; the value tracks the current id, so take it after the
		// id is set.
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
		m_category = 0;
		m_path = string.Empty;
	}

	/// <summary>
	/// コピーから生成.
	/// </summary>
	public void CopyFrom(object src)
	{
		// A null src throws here; a src of an unrelated type fails the check below and changes
		// nothing.
		Type src_type = src.GetType();

		if(src_type.Equals(typeof(AppAssetCategoryMasterData)) || src_type.IsSubclassOf(typeof(AppAssetCategoryMasterData)))
		{
			AppAssetCategoryMasterData data = (AppAssetCategoryMasterData)src;
			m_id = data.GetId();
			m_category = data.GetCategory();
			m_path = data.GetPath();
		}
	}

	/// <summary>
	/// JSONデータにシリアライズします.
	/// </summary>
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetIntValue(json_data, "category", m_category);
		AppDataUtil.SetStringValue(json_data, "path", m_path);
		return json_data;
	}

	/// <summary>
	/// JSONデータ(Dictionary)からアンシリアライズします.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// All three keys use the caller's must_exists setting.
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_category = AppDataUtil.GetIntValue(src_data, "category", must_exists);
		m_path = AppDataUtil.GetStringValue(src_data, "path", must_exists);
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

	public int GetCategory()
	{
		return m_category;
	}

	public void SetCategory(int category)
	{
		m_category = category;
	}

	public string GetPath()
	{
		return m_path;
	}

	public void SetPath(string path)
	{
		m_path = path;
	}
	#endregion Accessors
}
