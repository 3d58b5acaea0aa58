using UnityEngine;
using System;
using System.Collections.Generic;
using aeJson;

////////////////////////////////////////////////////////////////////////////////////////////
//
// AppRanknameUserData.cs
//
// RankName Applicaiton-Level Data Container
//
// @history 2014/06/16 Created this file
//

////////////////////
// User data object
//
// RankName
//
public class AppRanknameUserData : AppUserDataBase
{
	////////
	// Variable
	//
	// id of the user-rankname-library record
	private long m_id;			
	
	// user ID
	private long m_user_id;
	
	// rankname ID
	private int m_rankname_id;
	
	// the other
	
	private string m_forquery_rankname_master;
	private AppRanknameMasterData m_rankname_master;
	
	//////////
	// Public

	public AppRanknameUserData() : base()
	{
		
		InnerClear();
	}

	public override void Dispose()
	{

		InnerClear();
		
		// ※The order in which it is erased because the elements referenced each other is important
		
		base.Dispose();
	}
	
	public override void Clear()
	{
		base.Clear();

		InnerClear();
	}
	
	private void InnerClear()
	{
		m_id = 0;
		m_user_id = 0;
		m_rankname_id = 0;

		InnerClearCacheData();
	}

	public override void ClearCacheData()
	{
		base.ClearCacheData();

		InnerClearCacheData();
	}
	
	private void InnerClearCacheData()
	{
		AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();

		// The cache key and the master reference are cleared together, so the next GetMasterData
		// call always queries again rather than returning a stale record.
		if(m_forquery_rankname_master != null)
		{
			// Drops this record's hold on the shared cache entry that GetMasterData took by
			// storing or grabbing it.
			cache_data_manager.DropObject(m_forquery_rankname_master);
			m_forquery_rankname_master = null;
			m_rankname_master = null;
		}
	}
	
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);

		Type type = src.GetType();
		
		// A source of any other type leaves these fields untouched, after the base part has been
		// copied.
		if(type.Equals(typeof(AppRanknameUserData)) || type.IsSubclassOf(typeof(AppRanknameUserData)))
		{
			AppRanknameUserData src_cast = (AppRanknameUserData)src;
			
			// Only the stored fields are copied; the cached master lookup is not, so the copy
			// fetches its own on first use.
			m_id = src_cast.GetId();
			m_user_id = src_cast.GetUserId();
			m_rankname_id = src_cast.GetRanknameId();
		}
	}
	
	public override aeJsonData SerializeToJson()
	{
		aeJsonData obj_data = base.SerializeToJson();
		
		AppDataUtil.SetLongValue(obj_data, "id", m_id);
		AppDataUtil.SetLongValue(obj_data, "user_id", m_user_id);
		AppDataUtil.SetIntValue(obj_data, "rankname_id", m_rankname_id);
	
		return obj_data;
	}
	
	public override void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);
		
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		m_rankname_id = AppDataUtil.GetIntValue(src_data, "rankname_id", must_exists);
	}
	
	public AppRanknameMasterData GetMasterData()
	{
		// The cache key, not the master reference, marks whether a lookup was done, so a null
		// result is not queried again until the cache is cleared.
		if(m_forquery_rankname_master == null)
		{	// Not an instance yet
			
			AppRanknameMasterData aug_data = new AppRanknameMasterData();
			
			aug_data.SetId(m_rankname_id);		// ID of the object to acquire
			
			// The key comes from a throwaway master object holding only the id, so every record
			// with the same rankname id shares one cache entry.
			string load_identifier = aug_data.GetCacheIdentifier();	
			
			m_forquery_rankname_master = load_identifier;
			
			AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();
			
			if(cache_data_manager.IsExists(load_identifier))
			{	// Already reading
				m_rankname_master = (AppRanknameMasterData)cache_data_manager.GrabObject(load_identifier);
			}
			else
			{	// Reading first
				
				// This may be null when the id is not in the master; the null is stored and
				// returned as is.
				m_rankname_master = AppDataUtil.QueryRanknameMasterData(m_rankname_id);
				
				// @note Because there are cases that should not have been cached to be null to return if they do not exist in the master
				
				cache_data_manager.StoreObject(load_identifier, m_rankname_master);
			}
		}
	
		return m_rankname_master;
	}
	////////////////////////////
	// Accessible State

	// id
	public long GetId()
	{
		return m_id;
	}
	public void SetId(long id)
	{
		m_id = id;
	}
	
	// ユーザID
	public long GetUserId()
	{
		return m_user_id;
	}
	public void SetUserId(long user_id)
	{
		m_user_id = user_id;
	}
	
	// rankname ID
	public int GetRanknameId()
	{
		return m_rankname_id;
	}
	public void SetRanknameId(int rankname_id)
	{
		m_rankname_id = rankname_id;
	}
}
