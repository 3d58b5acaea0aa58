/*
 * Holds one rank-name master record (an integer id plus name, description and dlr_idstr strings)
 * and moves it between a dictionary, an aeJson object and other instances. UnserializeFrom fills
 * the four fields from dictionary keys, SerializeToJson writes the same four keys back, and
 * CopyFrom duplicates another instance. Clear, the constructor and Dispose all reset through one
 * private routine. The key names in the two serialization methods must stay identical for a record
 * to survive a write-then-read round trip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppRanknameMasterData : aeBase, AppIMasterData
{
	private int mId;

	private string mName;

	private string mDescription;

	private string mDlrIdstr;

	public AppRanknameMasterData()
	{
		InnerClear();
	}

	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
	}

	/// <summary>
	/// Fixed name that GetCacheIdentifier uses as its prefix.
	/// </summary>
	public string GetClassName()
	{
		return "Rankname";
	}

	/// <summary>
	/// Joins the class name and the id, so id 12 yields "Rankname_12"; two records with the same id
	/// get the same key.
	/// </summary>
	public string GetCacheIdentifier()
	{
		return GetClassName() + "_" + GetId();
	}

	public void Clear()
	{
		InnerClear();
	}

	/// <summary>
	/// Resets to id 0 and empty strings rather than null, so the getters return non-null strings
	/// until a setter assigns null.
	/// </summary>
	private void InnerClear()
	{
		mId = 0;
		mName = string.Empty;
		mDescription = string.Empty;
		mDlrIdstr = string.Empty;
	}

	public void CopyFrom(object src)
	{
		Type type = src.GetType();
		// A null src throws NullReferenceException at GetType above; a src of any other type is
		// ignored, and this instance keeps its current values.
		if (type.Equals(typeof(AppRanknameMasterData)) || type.IsSubclassOf(typeof(AppRanknameMasterData)))
		{
			AppRanknameMasterData appRanknameMasterData = (AppRanknameMasterData)src;
			mId = appRanknameMasterData.GetId();
			mName = appRanknameMasterData.GetName();
			mDescription = appRanknameMasterData.GetDescription();
			mDlrIdstr = appRanknameMasterData.GetDlrIdstr();
		}
	}

	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData aeJsonData = aeJson.aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(aeJsonData, "id", mId);
		AppDataUtil.SetStringValue(aeJsonData, "name", mName);
		AppDataUtil.SetStringValue(aeJsonData, "description", mDescription);
		AppDataUtil.SetStringValue(aeJsonData, "dlr_idstr", mDlrIdstr);
		return aeJsonData;
	}

	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		mId = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		mName = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		mDescription = AppDataUtil.GetStringValue(src_data, "description", must_exists);
		mDlrIdstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
	}

	public int GetId()
	{
		return mId;
	}

	public void SetId(int id)
	{
		mId = id;
	}

	public string GetName()
	{
		return mName;
	}

	public void SetName(string name)
	{
		mName = name;
	}

	public string GetDescription()
	{
		return mDescription;
	}

	public void SetDescription(string description)
	{
		mDescription = description;
	}

	public string GetDlrIdstr()
	{
		return mDlrIdstr;
	}

	public void SetDlrIdstr(string dlr_idstr)
	{
		mDlrIdstr = dlr_idstr;
	}
}
