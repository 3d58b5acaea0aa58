/*
 * Holds one tutorial record for a user: its identifier, progress and end status, each with a flag
 * that tells whether the current value has been posted. The progress and end status setters clear
 * the matching flag whenever the value actually changes, which is what lets
 * AppTutorialContainerUserData resend only changed values. The posted flags are copied by CopyFrom
 * but are neither serialized nor read from JSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using aeJson;

////////////////////////////////////////////////////////////////////////////////////////////
//
// AppTutorialUserData.cs
//
// tutorial Applicaiton-Level Data Container
//
// @history 2014/06/09 Created this file
//

////////////////////
// User data object
//
// tutorial
//
public class AppTutorialUserData : AppUserDataBase
{
	////////
	// Variable
	//
    // ユーザtutorialID
    private long m_id;
		    
	// Userid
	private long m_user_id;
		    
	// identifier info
	private string m_identifier;
		    
	// progress
	private int m_progress;

	// progress whether posted
	private bool m_progress_posted;
		    
	// End status info
	private int m_end_status;
	
	// End Status whether posted
	private bool m_end_status_posted;
	
	//////////
	// Public

	public AppTutorialUserData() : base()
	{
		
		// Starts with an empty identifier, zero values and both posted flags false.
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
		m_identifier = String.Empty;
		m_progress = 0;
		m_progress_posted = false;
		m_end_status = 0;
		m_end_status_posted = false;

		InnerClearCacheData();
	}

	public override void ClearCacheData()
	{
		base.ClearCacheData();

		InnerClearCacheData();
	}
	
	/// <summary>
	/// Holds no cache references, so there is nothing to release.
	/// </summary>
	private void InnerClearCacheData()
	{
	}
	
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);

		Type type = src.GetType();
		
		if(type.Equals(typeof(AppTutorialUserData)) || type.IsSubclassOf(typeof(AppTutorialUserData)))
		{
			AppTutorialUserData src_cast = (AppTutorialUserData)src;
			
			m_id = src_cast.GetUserTutorialId();
			m_user_id = src_cast.GetUserId();
			m_identifier = src_cast.GetIdentifier();
			m_progress = src_cast.GetProgress();
			m_progress_posted = src_cast.GetProgressPosted();
			m_end_status = src_cast.GetEndStatus();
			m_end_status_posted = src_cast.GetEndStatusPosted();
		}
	}
	
	public override aeJsonData SerializeToJson()
	{
		aeJsonData obj_data = base.SerializeToJson();
		
		AppDataUtil.SetLongValue(obj_data, "id", m_id);
		AppDataUtil.SetLongValue(obj_data, "user_id", m_user_id);
		AppDataUtil.SetStringValue(obj_data, "identifier", m_identifier);
		AppDataUtil.SetIntValue(obj_data, "progress", m_progress);
		AppDataUtil.SetIntValue(obj_data, "end_status", m_end_status);
	
		return obj_data;
	}
	
	/// <summary>
	/// Leaves both posted flags as they were, since the JSON carries no flags.
	/// </summary>
	public override void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);
		
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		m_identifier = AppDataUtil.GetStringValue(src_data, "identifier", must_exists);
		m_progress = AppDataUtil.GetIntValue(src_data, "progress", must_exists);
		m_end_status = AppDataUtil.GetIntValue(src_data, "end_status", must_exists);
	}
	
	////////////////////////////
	// Accessible State

    // id
    public long GetUserTutorialId()
    {
        return m_id;
    }
    public void SetUserTutorialId(long id)
    {
        m_id = id;
    }

	// Userid
    public long GetUserId()
    {
        return m_user_id;
    }
    public void SetUserId(long user_id)
    {
        m_user_id = user_id;
    }

	// identifier info
    public string GetIdentifier()
    {
        return m_identifier;
    }
    public void SetIdentifier(string identifier)
    {
        m_identifier = identifier;
    }

	// progress
    public int GetProgress()
    {
        return m_progress;
    }
    /// <summary>
    /// Setting the same value keeps the posted flag, while a new value clears it, so a caller must
    /// set the flag after the value and not before.
    /// </summary>
    public void SetProgress(int progress)
    {
		if(m_progress != progress)
		{
			m_progress_posted = false;
			m_progress = progress;
		}
    }

	// progress Posted Whether
    public bool GetProgressPosted()
    {
        return m_progress_posted;
    }
    public void SetProgressPosted(bool progress_posted)
    {
        m_progress_posted = progress_posted;
    }

	// End status info
    public int GetEndStatus()
    {
        return m_end_status;
    }
    /// <summary>
    /// Follows the same rule as SetProgress, for the end status and its posted flag.
    /// </summary>
    public void SetEndStatus(int end_status)
    {
		if(m_end_status != end_status)
		{
			m_end_status_posted = false;
			m_end_status = end_status;
		}
    }
	
	// End Status Posted Whether
    public bool GetEndStatusPosted()
    {
        return m_end_status_posted;
    }
    public void SetEndStatusPosted(bool end_status_posted)
    {
        m_end_status_posted = end_status_posted;
    }
}
