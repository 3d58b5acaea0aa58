/*
 * Holds one shop-bonus master record: ids for the bonus and its shop, display strings, a reward
 * item kept as an AppItemIdentifier with a count, start and end dates kept as unparsed strings,
 * and a memo. SerializeToJson flattens the item to item_kind and item_id keys, and UnserializeFrom
 * rebuilds it from those keys onto the existing mItem instance. CopyFrom assigns the scalar fields
 * and hands the item to mItem.CopyFrom. Clear, the constructor and Dispose all reset through
 * InnerClear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppShopBonusMasterData : aeBase, AppIMasterData
{
	private int mId;

	private int mShopId;

	private string mTitle;

	private string mName;

	private string mDlrIdstr;

	/// <summary>
	/// Item identifier held by this record; this class's serialization reads and writes only its
	/// kind and id.
	/// </summary>
	private AppItemIdentifier mItem;

	private int mCount;

	private string mStartDate;

	private string mEndDate;

	private string mMemo;

	public AppShopBonusMasterData()
	{
		// mItem must exist before InnerClear runs, because InnerClear calls mItem.Clear.
		mItem = new AppItemIdentifier();
		InnerClear();
	}

	public override void Dispose()
	{
		InnerClear();
		// Set to null only after InnerClear, so the clear still reaches the item. Clear and
		// CopyFrom both need a non-null mItem, so neither may follow Dispose.
		mItem = null;
		base.Dispose();
	}

	public string GetClassName()
	{
		return "ShopBonus";
	}

	public string GetCacheIdentifier()
	{
		// For example, id 7 gives "ShopBonus_7".
		return GetClassName() + "_" + GetId();
	}

	public void Clear()
	{
		InnerClear();
	}

	private void InnerClear()
	{
		mId = 0;
		mShopId = 0;
		mTitle = string.Empty;
		mName = string.Empty;
		mDlrIdstr = string.Empty;
		mItem.Clear();
		mCount = 0;
		mStartDate = string.Empty;
		mEndDate = string.Empty;
		mMemo = string.Empty;
	}

	public void CopyFrom(object src)
	{
		Type type = src.GetType();
		if (type.Equals(typeof(AppShopBonusMasterData)) || type.IsSubclassOf(typeof(AppShopBonusMasterData)))
		{
			AppShopBonusMasterData appShopBonusMasterData = (AppShopBonusMasterData)src;
			mId = appShopBonusMasterData.GetId();
			mShopId = appShopBonusMasterData.GetShopId();
			mTitle = appShopBonusMasterData.GetTitle();
			mName = appShopBonusMasterData.GetName();
			mDlrIdstr = appShopBonusMasterData.GetDlrIdstr();
			// Copies into this record's own mItem instead of taking the source's reference.
			mItem.CopyFrom(appShopBonusMasterData.GetItem());
			mCount = appShopBonusMasterData.GetCount();
			mStartDate = appShopBonusMasterData.GetStartDate();
			mEndDate = appShopBonusMasterData.GetEndDate();
			mMemo = appShopBonusMasterData.GetMemo();
		}
	}

	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData aeJsonData = aeJson.aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(aeJsonData, "id", mId);
		AppDataUtil.SetIntValue(aeJsonData, "shop_id", mShopId);
		AppDataUtil.SetStringValue(aeJsonData, "title", mTitle);
		AppDataUtil.SetStringValue(aeJsonData, "name", mName);
		AppDataUtil.SetStringValue(aeJsonData, "dlr_idstr", mDlrIdstr);
		AppDataUtil.SetIntValue(aeJsonData, "item_kind", mItem.GetItemKind());
		AppDataUtil.SetIntValue(aeJsonData, "item_id", mItem.GetId());
		AppDataUtil.SetIntValue(aeJsonData, "count", mCount);
		AppDataUtil.SetStringValue(aeJsonData, "start_date", mStartDate);
		AppDataUtil.SetStringValue(aeJsonData, "end_date", mEndDate);
		AppDataUtil.SetStringValue(aeJsonData, "memo", mMemo);
		return aeJsonData;
	}

	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		mId = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		mShopId = AppDataUtil.GetIntValue(src_data, "shop_id", must_exists);
		mTitle = AppDataUtil.GetStringValue(src_data, "title", must_exists);
		mName = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		mDlrIdstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		// Only the kind and id are set, on the existing mItem; the instance itself is not
		// replaced.
		mItem.SetItemKind(AppDataUtil.GetIntValue(src_data, "item_kind", must_exists));
		mItem.SetId(AppDataUtil.GetIntValue(src_data, "item_id", must_exists));
		mCount = AppDataUtil.GetIntValue(src_data, "count", must_exists);
		mStartDate = AppDataUtil.GetStringValue(src_data, "start_date", must_exists);
		mEndDate = AppDataUtil.GetStringValue(src_data, "end_date", must_exists);
		mMemo = AppDataUtil.GetStringValue(src_data, "memo", must_exists);
	}

	public int GetId()
	{
		return mId;
	}

	public void SetId(int id)
	{
		mId = id;
	}

	public int GetShopId()
	{
		return mShopId;
	}

	public void SetShopId(int shop_id)
	{
		mShopId = shop_id;
	}

	public string GetTitle()
	{
		return mTitle;
	}

	public void SetTitle(string title)
	{
		mTitle = title;
	}

	public string GetName()
	{
		return mName;
	}

	public void SetName(string name)
	{
		mName = name;
	}

	public string GetDlrIdstr()
	{
		return mDlrIdstr;
	}

	public void SetDlrIdstr(string dlr_idstr)
	{
		mDlrIdstr = dlr_idstr;
	}

	public AppItemIdentifier GetItem()
	{
		return mItem;
	}

	/// <summary>
	/// Stores the caller's instance itself, not a copy, so later Clear, CopyFrom and
	/// UnserializeFrom calls modify that shared object.
	/// </summary>
	public void SetItem(AppItemIdentifier item)
	{
		mItem = item;
	}

	public int GetCount()
	{
		return mCount;
	}

	public void SetCount(int count)
	{
		mCount = count;
	}

	public string GetStartDate()
	{
		return mStartDate;
	}

	public void SetStartDate(string start_date)
	{
		mStartDate = start_date;
	}

	public string GetEndDate()
	{
		return mEndDate;
	}

	public void SetEndDate(string end_date)
	{
		mEndDate = end_date;
	}

	public string GetMemo()
	{
		return mMemo;
	}

	public void SetMemo(string memo)
	{
		mMemo = memo;
	}
}
