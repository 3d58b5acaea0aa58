/*
 * Keeps the list of a user's tutorial records and posts progress and end status changes to the
 * server. PostProgress and PostEndStatus find or create a record by exact identifier, send a
 * request only when the value differs or was never posted, and then mark the record as posted.
 * GetProgress matches identifiers exactly, while GetEndStatus uses the closest dot-separated
 * prefix match from SearchMostSimilarRecord. The whole list is serialized to and read from a JSON
 * array of record objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using aeJson;

////////////////////////////////////////////////////////////////////////////////////////////
//
// AppTutorialContainerUserData.cs
//
// Tutorial compilation Applicaiton-Level Data Container
//
// @history 2014/06/09 Created this file
//

////////////////////
// User data object
//
// Tutorial compilation
//
public class AppTutorialContainerUserData : AppUserDataBase
{
	////////
	// Variable
	//
	private List<AppTutorialUserData> m_tutorial_list;
	
	//////////
	// Public

	public AppTutorialContainerUserData() : base()
	{
		// The list is created once here and kept for the object's lifetime; InnerClear empties it
		// rather than replacing it.
		m_tutorial_list = new List<AppTutorialUserData>();

		InnerClear();
	}

	public override void Dispose()
	{

		InnerClear();
		m_tutorial_list = null;
		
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
		AppDataUtil.SafeDeepClearData(m_tutorial_list);
		
		InnerClearCacheData();
	}

	public override void ClearCacheData()
	{
		base.ClearCacheData();

		InnerClearCacheData();
	}
	
	private void InnerClearCacheData()
	{
	}
	
	/// <summary>
	/// Builds a new AppTutorialUserData copy for each source record, so the two containers do not
	/// share record objects afterward.
	/// </summary>
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);

		Type type = src.GetType();
		
		if(type.Equals(typeof(AppTutorialContainerUserData)) || type.IsSubclassOf(typeof(AppTutorialContainerUserData)))
		{
			AppTutorialContainerUserData src_cast = (AppTutorialContainerUserData)src;
		
			m_tutorial_list.Clear();
			foreach(AppTutorialUserData item in src_cast.GetTutorialList())
			{	
				AppTutorialUserData tutorial_user = new AppTutorialUserData();
				tutorial_user.CopyFrom(item);
				m_tutorial_list.Add(tutorial_user);
			}
		}
	}
	
	/// <summary>
	/// Returns a JSON array of the records and does not call base.SerializeToJson, so no base
	/// fields are written.
	/// </summary>
	public override aeJsonData SerializeToJson()
	{
		aeJsonData def_data = aeJsonData.NewArrayJsonData();
		
		foreach(AppTutorialUserData item in m_tutorial_list)
		{
			def_data.Add(item.SerializeToJson());
		}
		
		return def_data;
	}
	
	/// <summary>
	/// Accepts only an aeJsonData, read as an array of record objects, and does not call
	/// base.UnserializeFrom. Any other dictionary type leaves the list untouched, unless
	/// must_exists is True, in which case the list is emptied.
	/// </summary>
	public override void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		Type type = src_data.GetType();
		
		if(type.Equals(typeof(aeJsonData)))
		{
			aeJsonData json = (aeJsonData)src_data;

			m_tutorial_list.Clear();
			for(int i = 0; i < AppDataUtil.GetSafeCount(json); i++)
			{
				AppTutorialUserData tutorial_user = new AppTutorialUserData();
				tutorial_user.UnserializeFrom((System.Collections.IDictionary)json[i], must_exists);
				m_tutorial_list.Add(tutorial_user);
			}
		}
		else
		{
			if(must_exists == AppDataConst.eMustExists.True)
			{
				m_tutorial_list.Clear();
			}
		}
	}

	public List<AppTutorialUserData> GetTutorialList()
	{
		return m_tutorial_list;
	}

	/// <summary>
	/// Exact identifier match; an unknown identifier gives 0.
	/// </summary>
	public int GetProgress(string identifier)
	{
		AppTutorialUserData tutorial_user = SearchRecord(identifier);

		if(tutorial_user != null) return tutorial_user.GetProgress();
		return 0;
	}

	/// <summary>
	/// Uses the closest prefix match, so a nested identifier gets the end status of its nearest
	/// recorded parent. Returns 0 when nothing matches.
	/// </summary>
	public int GetEndStatus(string identifier)
	{
		AppTutorialUserData tutorial_user = SearchMostSimilarRecord(identifier);

		if(tutorial_user != null) return tutorial_user.GetEndStatus();
		return 0;
	}

	public int PostProgress(string identifier, int progress)
	{
		AppTutorialUserData tutorial_user = SearchRecord(identifier);
		
		if(tutorial_user == null)
		{	// Create if you do not exist
			tutorial_user = new AppTutorialUserData();
			tutorial_user.SetIdentifier(identifier);
			m_tutorial_list.Add(tutorial_user);
		}

		if(tutorial_user.GetProgressPosted() == false || tutorial_user.GetProgress() != progress)
		{	// Once posted does not post again
			
			AppTutorialUpdateProgressRequest request = new AppTutorialUpdateProgressRequest();
			
			request.SetIdentifier(identifier);
			request.SetStatus(progress);
			
			// The request is started without waiting for its result, and the record is marked as
			// posted straight away.
			AppHttpSequencer.GetInstance().RequestStart(null, request, AppHttpSequencer.eSequenceType.NoWait);

			// SetProgress comes first because it clears the posted flag when the value changes;
			// setting the flag afterward marks the new value as posted. In the reverse order the
			// new value would look unposted and be sent again on the next call.
			tutorial_user.SetProgress(progress);
			tutorial_user.SetProgressPosted(true);
		}
		
		return 0;
	}
	
	public int PostEndStatus(string identifier, int end_status)
	{
		AppTutorialUserData tutorial_user = SearchRecord(identifier);
		
		if(tutorial_user == null)
		{	// Create if you do not exist
			tutorial_user = new AppTutorialUserData();
			tutorial_user.SetIdentifier(identifier);
			m_tutorial_list.Add(tutorial_user);
		}
		
		if(tutorial_user.GetEndStatusPosted() == false || tutorial_user.GetEndStatus() != end_status)
		{	// Once posted does not post again
			
			AppTutorialDoneProgressRequest request = new AppTutorialDoneProgressRequest();
			
			request.SetIdentifier(identifier);
			// end_status is cast to AppDataConst.eTutorialDoneType for the request but stored in
			// the record as an int.
			request.SetStatus((AppDataConst.eTutorialDoneType)end_status);
			
			AppHttpSequencer.GetInstance().RequestStart(null, request, AppHttpSequencer.eSequenceType.NoWait);

			tutorial_user.SetEndStatus(end_status);
			tutorial_user.SetEndStatusPosted(true);
		}
		
		return 0;
	}

	//////////////
	// non Override

	public AppTutorialUserData SearchRecord(string identifier)
	{
		AppTutorialUserData user_tutorial = null;
		
		foreach(AppTutorialUserData item in m_tutorial_list)
		{
			string target_identifier = item.GetIdentifier();
			
			if(identifier.Equals(target_identifier))
			{	
				user_tutorial = item;
				break;
			}
		}

		return user_tutorial;
	}

	/// <summary>
	/// Returns the record whose identifier equals identifier, or is a prefix of it that ends just
	/// before a dot, preferring the longest. Example: for a.b.c with records a, a.b and a.bc, both
	/// a and a.b match, and a.bc is skipped because the character after it is c, so a.b is
	/// returned.
	/// </summary>
	public AppTutorialUserData SearchMostSimilarRecord(string identifier)
	{
		AppTutorialUserData user_tutorial = null;

		int longest = 0;
		string cmp_str;

		foreach(AppTutorialUserData item in m_tutorial_list)
		{
			string target_identifier = item.GetIdentifier();

			// Skips entries shorter than the best match; an equal length can still replace it, so
			// with duplicates the last one wins.
			if(longest > target_identifier.Length) continue;
			
			if(target_identifier.Length > identifier.Length)
			{	// It can not be a substring
				continue;
			}

			if(target_identifier.Length < identifier.Length)
			{
				// The character right after the candidate must be a dot, so a.b matches a.b.c but
				// not a.bc.
				if(identifier.Substring(target_identifier.Length, 1).Equals(".") == false)
				{
					continue;
				}
				
				cmp_str = identifier.Substring(0, target_identifier.Length);
			}
			else
			{
				cmp_str = identifier;
			}

			if(cmp_str.Equals(target_identifier))
			{	
				longest = cmp_str.Length;
				
				user_tutorial = item;
			}
		}

		return user_tutorial;
	}
}
