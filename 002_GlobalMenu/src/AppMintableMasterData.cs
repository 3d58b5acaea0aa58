/*
 * Pairs an int id with an AppMintableInfoMasterData and gives the cache key "Mintable_<id>". The
 * info's JSON is nested under the "info" key, and on read that block is applied only when it is
 * present.
 */
using System.Collections;
using aeJson;

//! MstMintableテーブル用
public class AppMintableMasterData : aeBase, AppIMasterData
{
	// field
	private int		m_id;
	private AppMintableInfoMasterData	m_info;
	
	// constructor,destructor
	public AppMintableMasterData()
	{
		// The info object must exist before InnerClear, because InnerClear calls m_info.Clear.
		m_info = new AppMintableInfoMasterData();
		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();
		m_info = null;
		
		base.Dispose();
	}



	// interface AppIMasterData
	public string GetClassName()
	{
		return ("Mintable");
	}
	public string GetCacheIdentifier()
	{
		// For example, id 3 gives "Mintable_3".
		return (GetClassName()+"_"+GetId());
	}

	//! クリアする
	public void Clear() 
	{
		InnerClear();
	}

	//! クリアする
	private void InnerClear() 
	{
		m_id		= 0;
		m_info.Clear();
	}




	//! コピーする
	public virtual void CopyFrom(System.Object src)
	{
		System.Type type = src.GetType();
		if( type.Equals(typeof(AppMintableMasterData)) || type.IsSubclassOf(typeof(AppMintableMasterData)) )
		{
			AppMintableMasterData masterdata = (AppMintableMasterData)src;
			m_id = masterdata.GetId();
			// This goes through the info object's CopyFrom, which builds new lists instead of
			// sharing the source's.
			m_info.CopyFrom(masterdata.GetMintableInfo());
		}
	}




	//! Jsonシリアライズ化
	public aeJsonData SerializeToJson()
	{
		aeJsonData masterdata_root = aeJsonData.NewObjectJsonData();
		
		AppDataUtil.SetIntValue(masterdata_root, "id", m_id);
		aeJsonData info_root = m_info.SerializeToJson();

		AppDataUtil.SetJsonValue(masterdata_root, "info", info_root);
		
		
		return masterdata_root;
	}
	
	//! Jsonアンシリアライズ化
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);

		// v.2.0.0でinfoが追加された.
		// 過去のAPIデータに対応するためinfoが存在しない場合はデフォルト値を設定し読み込まないようにする
		IDictionary info_src_data = AppDataUtil.GetDictionaryValue(src_data, "info", must_exists);
		if (null != info_src_data) {
			m_info.Clear();
			m_info.UnserializeFrom(info_src_data, must_exists);
		} else {
			// v.2.0.0以前はテーブル内のmintable=1のuuidを削除しないようにする
			if ( must_exists == AppDataConst.eMustExists.True ) {
				m_info.Clear();
			}
		}
	}

	//! idを取得する
	public int GetId()
	{
		return (m_id);
	}

	//! idを設定する
	public void SetId(int id)
	{
		m_id = id;
	}




	//! infoを取得する
	public AppMintableInfoMasterData GetMintableInfo()
	{
		return (m_info);
	}

	//! infoを設定する
	public void SetMintableInfo(AppMintableInfoMasterData info)
	{
		// Stores the reference itself, so Clear or Dispose here also clears the caller's instance.
		m_info = info;;
	}
}
