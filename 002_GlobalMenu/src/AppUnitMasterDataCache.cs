using System.Collections.Generic;

/// <summary>
/// ユニットのマスタデータキャッシュ
/// </summary>
public class AppUnitMasterDataCache : AppMasterDataCacheBase
{
	private AppMasterDataCache.sCallbackInfo m_callback_info;

	public AppUnitMasterDataCache()
	{
	}

	/// <summary>
	/// Drops the callback info and clears the initialized flag; list entries are kept.
	/// </summary>
	public void Release()
	{
		this.m_callback_info.Clear();
		this.m_is_initialized = false;
	}

	public override bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data)
	{
		// The data argument is not used by this cache.
		this.m_callback_info.Set(callback_info);
		this.m_is_initialized = true;
		return true;
	}

	/// <summary>
	/// Each entry must be a UnitMasterInfo, otherwise the cast throws.
	/// </summary>
	public override void ClearCacheData(ref List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return;
		}
		// Disposes each entry's master, then empties the list.
		for (int i = 0; i < list.Count; i++)
		{
			AppUnitMasterDataCache.UnitMasterInfo unitMasterInfo = (AppUnitMasterDataCache.UnitMasterInfo)list[i];
			unitMasterInfo.Clear();
		}
		list.Clear();
	}

	/// <summary>
	/// Disposes the master of one entry; the entry stays in its list.
	/// </summary>
	public override void ClearCacheInfo(ref AppMasterInfoBase data)
	{
		if (data == null)
		{
			return;
		}
		AppUnitMasterDataCache.UnitMasterInfo unitMasterInfo = (AppUnitMasterDataCache.UnitMasterInfo)data;
		unitMasterInfo.Clear();
	}

	public override AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info)
	{
		AppUnitMasterDataCache.UnitMasterInfo unitMasterInfo = new AppUnitMasterDataCache.UnitMasterInfo();
		unitMasterInfo.counter = 1;
		// param[0] is the unit id, boxed as an int.
		unitMasterInfo.unit_id = (int)param_info.param[0];
		unitMasterInfo.master = AppDataUtil.QueryUnitMasterData(unitMasterInfo.unit_id);
		return unitMasterInfo;
	}

	public override int GetMasterDataCacheIndex(AppMasterDataCache.sParameterInfo param_info, List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return -1;
		}
		// Returns the first entry with this unit id.
		int num = (int)param_info.param[0];
		for (int i = 0; i < list.Count; i++)
		{
			AppUnitMasterDataCache.UnitMasterInfo unitMasterInfo = (AppUnitMasterDataCache.UnitMasterInfo)list[i];
			if (num == unitMasterInfo.unit_id)
			{
				return i;
			}
		}
		return -1;
	}

	public override int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return -1;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppUnitMasterDataCache.UnitMasterInfo unitMasterInfo = (AppUnitMasterDataCache.UnitMasterInfo)list[i];
			// Entries with a null master never match.
			if (!(unitMasterInfo.master == null))
			{
				if (unitMasterInfo.master.Equals(master))
				{
					return i;
				}
			}
		}
		return -1;
	}

	public override object GetMasterData(AppMasterInfoBase master_info)
	{
		AppUnitMasterDataCache.UnitMasterInfo unitMasterInfo = (AppUnitMasterDataCache.UnitMasterInfo)master_info;
		return unitMasterInfo.master;
	}

	/// <summary>
	/// The master must be an AppUnitMasterData or null.
	/// </summary>
	public override AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master)
	{
		AppUnitMasterDataCache.UnitMasterInfo unitMasterInfo = new AppUnitMasterDataCache.UnitMasterInfo();
		unitMasterInfo.counter = 1;
		unitMasterInfo.unit_id = (int)param_info.param[0];
		unitMasterInfo.master = (AppUnitMasterData)master;
		return unitMasterInfo;
	}

	private class UnitMasterInfo : AppMasterInfoBase
	{
		public int unit_id;

		public AppUnitMasterData master;

		public UnitMasterInfo()
		{
		}

		/// <summary>
		/// Shares the master reference with info.
		/// </summary>
		public void Set(AppUnitMasterDataCache.UnitMasterInfo info)
		{
			base.Set(info);
			this.unit_id = info.unit_id;
			this.master = info.master;
		}

		public override void Clear()
		{
			base.Clear();
			// Sets the id to int.MinValue after clearing.
			this.unit_id = -2147483648;
			if (this.master != null)
			{
				// The cache disposes the master it holds.
				AppDataUtil.DisposeData(this.master);
				this.master = null;
			}
		}
	}
}
