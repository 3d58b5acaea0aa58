/*
 * Holds one shop master record: an id, display strings, a product key, integer price, count,
 * sequence, tier, enable flag and device type, start and end dates as unparsed strings, and a
 * memo. All fifteen fields are ints or strings, so CopyFrom produces an independent copy by plain
 * assignment. UnserializeFrom and SerializeToJson map each field one to one onto a snake_case key.
 * Nothing here checks or interprets a value; the flag and the device type are kept as raw ints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppShopMasterData : aeBase, AppIMasterData
{
	private int mId;

	private string mName;

	private string mDescription;

	private string mDlrIdstr;

	private string mBonusTitle;

	private string mProductKey;

	private int mPrice;

	private int mCount;

	private int mSeq;

	private int mTier;

	/// <summary>
	/// Stored as an int, not a bool, and written under "enable_flg" exactly as held, so any value,
	/// not just 0 or 1, passes through unchanged.
	/// </summary>
	private int mEnableFlg;

	/// <summary>
	/// The dates stay as strings: no format is checked, and InnerClear leaves them empty.
	/// </summary>
	private string mStartDate;

	private string mEndDate;

	private int mDeviceType;

	private string mMemo;

	public AppShopMasterData()
	{
		InnerClear();
	}

	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
	}

	public string GetClassName()
	{
		return "Shop";
	}

	public string GetCacheIdentifier()
	{
		// For example, id 3 gives "Shop_3".
		return GetClassName() + "_" + GetId();
	}

	public void Clear()
	{
		InnerClear();
	}

	/// <summary>
	/// Every field goes back to zero or an empty string, the same state a new instance starts in,
	/// so id 0 marks a record that holds no loaded data.
	/// </summary>
	private void InnerClear()
	{
		mId = 0;
		mName = string.Empty;
		mDescription = string.Empty;
		mDlrIdstr = string.Empty;
		mBonusTitle = string.Empty;
		mProductKey = string.Empty;
		mPrice = 0;
		mCount = 0;
		mSeq = 0;
		mTier = 0;
		mEnableFlg = 0;
		mStartDate = string.Empty;
		mEndDate = string.Empty;
		mDeviceType = 0;
		mMemo = string.Empty;
	}

	/// <summary>
	/// Virtual so a subclass can copy more fields. The type test also accepts a subclass instance
	/// as the source, but only the fields declared here are copied.
	/// </summary>
	public virtual void CopyFrom(object src)
	{
		Type type = src.GetType();
		if (type.Equals(typeof(AppShopMasterData)) || type.IsSubclassOf(typeof(AppShopMasterData)))
		{
			AppShopMasterData appShopMasterData = (AppShopMasterData)src;
			mId = appShopMasterData.GetId();
			mName = appShopMasterData.GetName();
			mDescription = appShopMasterData.GetDescription();
			mDlrIdstr = appShopMasterData.GetDlrIdstr();
			mBonusTitle = appShopMasterData.GetBonusTitle();
			mProductKey = appShopMasterData.GetProductKey();
			mPrice = appShopMasterData.GetPrice();
			mCount = appShopMasterData.GetCount();
			mSeq = appShopMasterData.GetSeq();
			mTier = appShopMasterData.GetTier();
			mEnableFlg = appShopMasterData.GetEnableFlg();
			mStartDate = appShopMasterData.GetStartDate();
			mEndDate = appShopMasterData.GetEndDate();
			mDeviceType = appShopMasterData.GetDeviceType();
			mMemo = appShopMasterData.GetMemo();
		}
	}

	public aeJson.aeJsonData SerializeToJson()
	{
		// The keys written here must match the ones read in UnserializeFrom, or a value is lost on
		// a write-then-read round trip.
		aeJson.aeJsonData aeJsonData = aeJson.aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(aeJsonData, "id", mId);
		AppDataUtil.SetStringValue(aeJsonData, "name", mName);
		AppDataUtil.SetStringValue(aeJsonData, "description", mDescription);
		AppDataUtil.SetStringValue(aeJsonData, "dlr_idstr", mDlrIdstr);
		AppDataUtil.SetStringValue(aeJsonData, "bonus_title", mBonusTitle);
		AppDataUtil.SetStringValue(aeJsonData, "product_key", mProductKey);
		AppDataUtil.SetIntValue(aeJsonData, "price", mPrice);
		AppDataUtil.SetIntValue(aeJsonData, "count", mCount);
		AppDataUtil.SetIntValue(aeJsonData, "seq", mSeq);
		AppDataUtil.SetIntValue(aeJsonData, "tier", mTier);
		AppDataUtil.SetIntValue(aeJsonData, "enable_flg", mEnableFlg);
		AppDataUtil.SetStringValue(aeJsonData, "start_date", mStartDate);
		AppDataUtil.SetStringValue(aeJsonData, "end_date", mEndDate);
		AppDataUtil.SetIntValue(aeJsonData, "device_type", mDeviceType);
		AppDataUtil.SetStringValue(aeJsonData, "memo", mMemo);
		return aeJsonData;
	}

	/// <summary>
	/// Fields are assigned in the same key order as SerializeToJson. The same must_exists mode is
	/// passed to every read, so one policy covers all fifteen keys.
	/// </summary>
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		mId = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		mName = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		mDescription = AppDataUtil.GetStringValue(src_data, "description", must_exists);
		mDlrIdstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		mBonusTitle = AppDataUtil.GetStringValue(src_data, "bonus_title", must_exists);
		mProductKey = AppDataUtil.GetStringValue(src_data, "product_key", must_exists);
		mPrice = AppDataUtil.GetIntValue(src_data, "price", must_exists);
		mCount = AppDataUtil.GetIntValue(src_data, "count", must_exists);
		mSeq = AppDataUtil.GetIntValue(src_data, "seq", must_exists);
		mTier = AppDataUtil.GetIntValue(src_data, "tier", must_exists);
		mEnableFlg = AppDataUtil.GetIntValue(src_data, "enable_flg", must_exists);
		mStartDate = AppDataUtil.GetStringValue(src_data, "start_date", must_exists);
		mEndDate = AppDataUtil.GetStringValue(src_data, "end_date", must_exists);
		mDeviceType = AppDataUtil.GetIntValue(src_data, "device_type", must_exists);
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

	public string GetProductKey()
	{
		return mProductKey;
	}

	public string GetDlrIdstr()
	{
		return mDlrIdstr;
	}

	public void SetDlrIdstr(string dlr_idstr)
	{
		mDlrIdstr = dlr_idstr;
	}

	public string GetBonusTitle()
	{
		return mBonusTitle;
	}

	public void SetBonusTitle(string bonus_title)
	{
		mBonusTitle = bonus_title;
	}

	public void SetProductKey(string product_key)
	{
		mProductKey = product_key;
	}

	public int GetPrice()
	{
		return mPrice;
	}

	public void SetPrice(int price)
	{
		mPrice = price;
	}

	public int GetCount()
	{
		return mCount;
	}

	public void SetCount(int count)
	{
		mCount = count;
	}

	public int GetTier()
	{
		return mTier;
	}

	public void SetTier(int tier)
	{
		mTier = tier;
	}

	public int GetEnableFlg()
	{
		return mEnableFlg;
	}

	public void SetEnableFlg(int enable_flg)
	{
		mEnableFlg = enable_flg;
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

	public int GetSeq()
	{
		return mSeq;
	}

	public void SetSeq(int seq)
	{
		mSeq = seq;
	}

	public int GetDeviceType()
	{
		return mDeviceType;
	}

	public void SetDeviceType(int device_type)
	{
		mDeviceType = device_type;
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
