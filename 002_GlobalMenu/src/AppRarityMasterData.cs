/*
 * Holds one rarity master record: an id, a name and a list of float coefficients expected to hold
 * COEF_NUM entries. UnserializeFrom reads the "coef" array through a temporary list into mCoefs,
 * SerializeToJson writes it back padded with zeros, and GetCoef gives bounds-checked access.
 * CopyFrom copies the coefficient values element by element, so two instances never end up sharing
 * one list through it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppRarityMasterData : aeBase, AppIMasterData
{
	/// <summary>
	/// Count that SerializeToJson pads up to and that UnserializeFrom passes to GetFloatValues.
	/// </summary>
	public const int COEF_NUM = 3;

	private int mId;

	private string mName;

	private List<float> mCoefs;

	public AppRarityMasterData()
	{
		// The list has to exist before InnerClear runs, because InnerClear clears it in place.
		mCoefs = new List<float>();
		InnerClear();
	}

	public override void Dispose()
	{
		InnerClear();
		mCoefs = null;
		base.Dispose();
	}

	public string GetClassName()
	{
		return "Rarity";
	}

	public string GetCacheIdentifier()
	{
		return GetClassName() + "_" + GetId();
	}

	public void Clear()
	{
		InnerClear();
	}

	private void InnerClear()
	{
		mId = 0;
		mName = string.Empty;
		AppDataUtil.SafeDeepClearData(mCoefs);
	}

	public virtual void CopyFrom(object src)
	{
		Type type = src.GetType();
		if (type.Equals(typeof(AppRarityMasterData)) || type.IsSubclassOf(typeof(AppRarityMasterData)))
		{
			AppRarityMasterData appRarityMasterData = (AppRarityMasterData)src;
			mId = appRarityMasterData.GetId();
			mName = appRarityMasterData.GetName();
			mCoefs.Clear();
			foreach (float current in appRarityMasterData.GetCoefs())
			{
				mCoefs.Add(current);
			}
		}
	}

	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData aeJsonData = aeJson.aeJsonData.NewObjectJsonData();
		List<float> list = new List<float>();
		AppDataUtil.SetIntValue(aeJsonData, "id", mId);
		AppDataUtil.SetStringValue(aeJsonData, "name", mName);
		list.Clear();
		int num = 0;
		using (List<float>.Enumerator enumerator = mCoefs.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				float current = enumerator.Current;
				list.Add(current);
				num++;
			}
		}
		// A list shorter than COEF_NUM is padded with zeros, so [1.5] is written as [1.5, 0, 0]; a
		// longer list is written in full, not truncated.
		while (num < COEF_NUM)
		{
			list.Add(0f);
			num++;
		}
		AppDataUtil.SetFloatValues(aeJsonData, "coef", list, AppDataConst.eRefkeyMode.Normal);
		return aeJsonData;
	}

	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		List<float> list = new List<float>();
		mId = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		mName = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		// Reading into a local list first means mCoefs is only cleared after GetFloatValues has
		// returned.
		AppDataUtil.GetFloatValues(list, src_data, "coef", COEF_NUM, must_exists, AppDataConst.eRefkeyMode.Normal);
		mCoefs.Clear();
		using (List<float>.Enumerator enumerator = list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				float current = enumerator.Current;
				mCoefs.Add(current);
			}
		}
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

	/// <summary>
	/// Returns the live list, so changes the caller makes to it alter this record.
	/// </summary>
	public List<float> GetCoefs()
	{
		return mCoefs;
	}

	public float GetCoef(int idx)
	{
		// Out-of-range indexes, and a list set to null by Dispose, give 0 instead of throwing;
		// with three coefficients, GetCoef(3) returns 0.
		if (mCoefs == null || idx < 0 || idx >= mCoefs.Count)
		{
			return 0f;
		}
		return mCoefs[idx];
	}
}
