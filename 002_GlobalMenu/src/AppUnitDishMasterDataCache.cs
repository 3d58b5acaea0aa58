/*
 * Caches lists of unit dish master records, keyed by three integers: unit_dish_id in param[0],
 * unit_id in param[1] and cooktheme_id in param[2]. Each UnitDishMasterInfo entry holds the key
 * triple and a List<AppUnitDishMasterData>, in a list that the caller owns. Entries come from
 * QueryUnitDishMasterDataList or from a list the caller supplies. Lookups compare all three keys
 * or the list object. Clearing an entry disposes every element of its list and empties that list
 * object in place.
 */
using System.Collections.Generic;

/// <summary>
/// 料理ユニットのマスタデータキャッシュ
/// </summary>
public class AppUnitDishMasterDataCache : AppMasterDataCacheBase
{
	/// <summary>
	/// Assigned in Initialize and reset in Release.
	/// </summary>
	private AppMasterDataCache.sCallbackInfo m_callback_info;

	public AppUnitDishMasterDataCache()
	{
	}

	public void Release()
	{
		this.m_callback_info.Clear();
		this.m_is_initialized = false;
	}

	/// <summary>
	/// Returns true in every case after storing the callback info.
	/// </summary>
	public override bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data)
	{
		this.m_callback_info.Set(callback_info);
		this.m_is_initialized = true;
		return true;
	}

	/// <summary>
	/// Each entry disposes its whole record list before the outer list is emptied; a null list is
	/// skipped.
	/// </summary>
	public override void ClearCacheData(ref List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppUnitDishMasterDataCache.UnitDishMasterInfo unitDishMasterInfo = (AppUnitDishMasterDataCache.UnitDishMasterInfo)list[i];
			unitDishMasterInfo.Clear();
		}
		list.Clear();
	}

	/// <summary>
	/// Disposes every element of this one entry's record list; null is skipped.
	/// </summary>
	public override void ClearCacheInfo(ref AppMasterInfoBase data)
	{
		if (data == null)
		{
			return;
		}
		AppUnitDishMasterDataCache.UnitDishMasterInfo unitDishMasterInfo = (AppUnitDishMasterDataCache.UnitDishMasterInfo)data;
		unitDishMasterInfo.Clear();
	}

	/// <summary>
	/// param must hold at least three int-castable slots. Example: (4, 10, 2) stores those ids and
	/// the list from QueryUnitDishMasterDataList(4, 10, 2).
	/// </summary>
	public override AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info)
	{
		AppUnitDishMasterDataCache.UnitDishMasterInfo unitDishMasterInfo = new AppUnitDishMasterDataCache.UnitDishMasterInfo();
		unitDishMasterInfo.counter = 1;
		unitDishMasterInfo.unit_dish_id = (int)param_info.param[0];
		unitDishMasterInfo.unit_id = (int)param_info.param[1];
		unitDishMasterInfo.cooktheme_id = (int)param_info.param[2];
		unitDishMasterInfo.master = AppDataUtil.QueryUnitDishMasterDataList(unitDishMasterInfo.unit_dish_id, unitDishMasterInfo.unit_id, unitDishMasterInfo.cooktheme_id);
		return unitDishMasterInfo;
	}

	/// <summary>
	/// All three keys must match: with (4, 10, 2) cached, a query for (4, 10, 3) returns -1.
	/// </summary>
	public override int GetMasterDataCacheIndex(AppMasterDataCache.sParameterInfo param_info, List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return -1;
		}
		int unit_dish_id = (int)param_info.param[0];
		int unit_id = (int)param_info.param[1];
		int cooktheme_id = (int)param_info.param[2];
		for (int i = 0; i < list.Count; i++)
		{
			AppUnitDishMasterDataCache.UnitDishMasterInfo unitDishMasterInfo = (AppUnitDishMasterDataCache.UnitDishMasterInfo)list[i];
			if (unitDishMasterInfo.unit_dish_id == unit_dish_id && unitDishMasterInfo.unit_id == unit_id && unitDishMasterInfo.cooktheme_id == cooktheme_id)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Matches when the stored list Equals master, so it finds an entry by its list object, not by
	/// any element inside it.
	/// </summary>
	public override int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return -1;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppUnitDishMasterDataCache.UnitDishMasterInfo unitDishMasterInfo = (AppUnitDishMasterDataCache.UnitDishMasterInfo)list[i];
			if (!(unitDishMasterInfo.master == null))
			{
				if (unitDishMasterInfo.master.Equals(master))
				{
					return i;
				}
			}
		}
		return -1;
	}

	public override object GetMasterData(AppMasterInfoBase master_info)
	{
		AppUnitDishMasterDataCache.UnitDishMasterInfo unitDishMasterInfo = (AppUnitDishMasterDataCache.UnitDishMasterInfo)master_info;
		return unitDishMasterInfo.master;
	}

	/// <summary>
	/// Takes the caller's list without copying it, so a later Clear of this entry disposes that
	/// list's elements and empties the caller's own list object.
	/// </summary>
	public override AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master)
	{
		AppUnitDishMasterDataCache.UnitDishMasterInfo unitDishMasterInfo = new AppUnitDishMasterDataCache.UnitDishMasterInfo();
		unitDishMasterInfo.counter = 1;
		unitDishMasterInfo.unit_dish_id = (int)param_info.param[0];
		unitDishMasterInfo.unit_id = (int)param_info.param[1];
		unitDishMasterInfo.cooktheme_id = (int)param_info.param[2];
		unitDishMasterInfo.master = (List<AppUnitDishMasterData>)master;
		return unitDishMasterInfo;
	}

	private class UnitDishMasterInfo : AppMasterInfoBase
	{
		public int unit_dish_id;

		public int unit_id;

		public int cooktheme_id;

		public List<AppUnitDishMasterData> master;

		public UnitDishMasterInfo()
		{
		}

		/// <summary>
		/// Copies all three keys and the list reference; both entries then share and can clear the
		/// same list.
		/// </summary>
		public void Set(AppUnitDishMasterDataCache.UnitDishMasterInfo info)
		{
			base.Set(info);
			this.unit_dish_id = info.unit_dish_id;
			this.unit_id = info.unit_id;
			this.cooktheme_id = info.cooktheme_id;
			this.master = info.master;
		}

		public override void Clear()
		{
			base.Clear();
			// All three keys are reset to int.MinValue before the record list is released.
			this.unit_dish_id = -2147483648;
			this.unit_id = -2147483648;
			this.cooktheme_id = -2147483648;
			if (this.master != null)
			{
				// Each element is disposed and its slot nulled before the list is emptied and
				// dropped.
				for (int i = 0; i < this.master.Count; i++)
				{
					AppDataUtil.DisposeData(this.master[i]);
					this.master[i] = null;
				}
				this.master.Clear();
				this.master = null;
			}
		}
	}
}
