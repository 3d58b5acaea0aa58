/*
 * Holds one row of the asset-version master: id, category, file name, version, a server-side file
 * name and a float file size. The fields are reset by InnerClear from the constructor, Clear and
 * Dispose, copied by CopyFrom, and moved to and from JSON. The JSON form is not symmetric for
 * size: SerializeToJson writes two size keys, but UnserializeFrom reads back only filesize_android
 * into m_filesize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// マスタデータ
/// アセットバージョンマスター
/// </summary>
public class AppAssetVersionMasterData : aeBase, AppIMasterData
{
	#region Member variables
	/// <summary>
	/// アセットバージョンマスターID.
	/// </summary>
	private int m_id;
	/// <summary>
	/// カテゴリ.
	/// </summary>
	private int m_category;
	/// <summary>
	/// ファイル名.
	/// </summary>
	private string m_filename;
	/// <summary>
	/// バージョン.
	/// </summary>
	private int m_version;
	/// <summary>
	/// サーバー配置時のファイル名.
	/// </summary>
	private string m_rel_filename;
	/// <summary>
	/// ファイルサイズ.
	/// </summary>
	private float m_filesize;
	#endregion Member variables
	#region Functions
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppAssetVersionMasterData()
	{
		InnerClear();
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public override void Dispose()
	{
		// Resets the fields first, so the base class disposes an object that already holds
		// defaults.
		InnerClear();
		base.Dispose();
	}

	/// <summary>
	/// 自身のクラス名を返します.
	/// </summary>
	public string GetClassName()
	{
		return "AssetVersion";
	}

	/// <summary>
	/// キャッシュ用のインデンティファイアを返します.
	/// </summary>
	public string GetCacheIdentifier()
	{
		// An id of 30 gives AssetVersion_30.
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
		m_filename = string.Empty;
		m_version = 0;
		m_rel_filename = string.Empty;
		m_filesize = 0.0f;
	}

	/// <summary>
	/// コピーから生成.
	/// </summary>
	public void CopyFrom(object src)
	{
		// A null src throws here; an object of an unrelated type is skipped by the check below.
		Type src_type = src.GetType();

		if(src_type.Equals(typeof(AppAssetVersionMasterData)) || src_type.IsSubclassOf(typeof(AppAssetVersionMasterData)))
		{
			AppAssetVersionMasterData data = (AppAssetVersionMasterData)src;
			m_id = data.GetId();
			m_category = data.GetCategory();
			m_filename = data.GetFilename();
			m_version = data.GetVersion();
			m_rel_filename = data.GetRelFilename();
			m_filesize = data.GetFilesize();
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
		AppDataUtil.SetStringValue(json_data, "filename", m_filename);
		AppDataUtil.SetIntValue(json_data, "version", m_version);
		AppDataUtil.SetStringValue(json_data, "rel_filename", m_rel_filename);
		// filesize_ios is always written as 0.0f, whatever the object holds, and only
		// filesize_android carries m_filesize; for an m_filesize of 2.5 the output has
		// filesize_ios 0 and filesize_android 2.5.
		AppDataUtil.SetFloatValue(json_data, "filesize_ios", 0.0f);
		AppDataUtil.SetFloatValue(json_data, "filesize_android", m_filesize);
		return json_data;
	}

	/// <summary>
	/// JSONデータ(Dictionary)からアンシリアライズします.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_category = AppDataUtil.GetIntValue(src_data, "category", must_exists);
		m_filename = AppDataUtil.GetStringValue(src_data, "filename", must_exists);
		m_version = AppDataUtil.GetIntValue(src_data, "version", must_exists);
		// rel_filename and filesize_android are read with eMustExists.False even when the caller
		// asks for required keys, while the first four keys follow must_exists.
		m_rel_filename = AppDataUtil.GetStringValue(src_data, "rel_filename", AppDataConst.eMustExists.False);
		// Only the android key is read, so a filesize_ios value in the source is never stored.
		m_filesize = AppDataUtil.GetFloatValue(src_data, "filesize_android", AppDataConst.eMustExists.False);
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

	public string GetFilename()
	{
		return m_filename;
	}

	public void SetFilename(string filename)
	{
		m_filename = filename;
	}

	public int GetVersion()
	{
		return m_version;
	}

	public void SetVersion(int version)
	{
		m_version = version;
	}

	public string GetRelFilename()
	{
		return m_rel_filename;
	}

	public void SetRelFilename(string rel_filename)
	{
		m_rel_filename = rel_filename;
	}

	public float GetFilesize()
	{
		return m_filesize;
	}

	public void SetFilesize(float filesize)
	{
		m_filesize = filesize;
	}
	#endregion Accessors
}
