/*
 * Caches piece master records, each keyed by one integer id taken from param[0]. Each entry is a
 * PieceMasterInfo kept in a list that the caller owns; this class only builds, searches, unwraps
 * and clears the entries. GetMasterDataInfoSubstance loads a record through AppDataUtil, while
 * CreateMasterDataInfo wraps a record the caller already holds. Clearing an entry disposes its
 * record through AppDataUtil, so emptying a list with List.Clear alone would drop records without
 * disposing them.
 */
using System.Collections.Generic;

/// <summary>
/// ピースのマスタデータキャッシュ
/// </summary>
public class AppPieceMasterDataCache : AppMasterDataCacheBase
{
	/// <summary>
	/// Filled by Initialize and emptied by Release.
	/// </summary>
	private AppMasterDataCache.sCallbackInfo m_callback_info;

	public AppPieceMasterDataCache()
	{
	}

	public void Release()
	{
		this.m_callback_info.Clear();
		this.m_is_initialized = false;
	}

	/// <summary>
	/// Returns true unconditionally after storing the callback info and marking the cache
	/// initialized.
	/// </summary>
	public override bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data)
	{
		this.m_callback_info.Set(callback_info);
		this.m_is_initialized = true;
		return true;
	}

	/// <summary>
	/// Clears each entry first so that it disposes its record, then empties the list; a null list
	/// does nothing. Every element must be a PieceMasterInfo, or the cast throws
	/// InvalidCastException.
	/// </summary>
	public override void ClearCacheData(ref List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppPieceMasterDataCache.PieceMasterInfo pieceMasterInfo = (AppPieceMasterDataCache.PieceMasterInfo)list[i];
			pieceMasterInfo.Clear();
		}
		list.Clear();
	}

	/// <summary>
	/// Disposes the entry's record in place but leaves the entry in any list that holds it; null is
	/// skipped.
	/// </summary>
	public override void ClearCacheInfo(ref AppMasterInfoBase data)
	{
		if (data == null)
		{
			return;
		}
		AppPieceMasterDataCache.PieceMasterInfo pieceMasterInfo = (AppPieceMasterDataCache.PieceMasterInfo)data;
		pieceMasterInfo.Clear();
	}

	/// <summary>
	/// Example: param[0] = 5 gives piece_id 5, counter 1 and the result of QueryPieceMasterData(5).
	/// param[0] must be castable to int.
	/// </summary>
	public override AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info)
	{
		AppPieceMasterDataCache.PieceMasterInfo pieceMasterInfo = new AppPieceMasterDataCache.PieceMasterInfo();
		pieceMasterInfo.counter = 1;
		pieceMasterInfo.piece_id = (int)param_info.param[0];
		pieceMasterInfo.master = AppDataUtil.QueryPieceMasterData(pieceMasterInfo.piece_id);
		return pieceMasterInfo;
	}

	/// <summary>
	/// Linear scan that returns the index of the first entry whose piece_id equals param[0], or -1
	/// when none matches or the list is null.
	/// </summary>
	public override int GetMasterDataCacheIndex(AppMasterDataCache.sParameterInfo param_info, List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return -1;
		}
		int num = (int)param_info.param[0];
		for (int i = 0; i < list.Count; i++)
		{
			AppPieceMasterDataCache.PieceMasterInfo pieceMasterInfo = (AppPieceMasterDataCache.PieceMasterInfo)list[i];
			if (num == pieceMasterInfo.piece_id)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Compares each stored record with master by Equals and returns the first matching index;
	/// entries whose record is null are skipped.
	/// </summary>
	public override int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return -1;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppPieceMasterDataCache.PieceMasterInfo pieceMasterInfo = (AppPieceMasterDataCache.PieceMasterInfo)list[i];
			if (!(pieceMasterInfo.master == null))
			{
				if (pieceMasterInfo.master.Equals(master))
				{
					return i;
				}
			}
		}
		return -1;
	}

	public override object GetMasterData(AppMasterInfoBase master_info)
	{
		AppPieceMasterDataCache.PieceMasterInfo pieceMasterInfo = (AppPieceMasterDataCache.PieceMasterInfo)master_info;
		return pieceMasterInfo.master;
	}

	/// <summary>
	/// Same keying as GetMasterDataInfoSubstance, but the record comes from the caller; the entry's
	/// later Clear will dispose that record.
	/// </summary>
	public override AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master)
	{
		AppPieceMasterDataCache.PieceMasterInfo pieceMasterInfo = new AppPieceMasterDataCache.PieceMasterInfo();
		pieceMasterInfo.counter = 1;
		pieceMasterInfo.piece_id = (int)param_info.param[0];
		pieceMasterInfo.master = (AppPieceMasterData)master;
		return pieceMasterInfo;
	}

	private class PieceMasterInfo : AppMasterInfoBase
	{
		public int piece_id;

		public AppPieceMasterData master;

		public PieceMasterInfo()
		{
		}

		/// <summary>
		/// Shallow copy: both entries then share one record, and Clear on either one disposes it.
		/// </summary>
		public void Set(AppPieceMasterDataCache.PieceMasterInfo info)
		{
			base.Set(info);
			this.piece_id = info.piece_id;
			this.master = info.master;
		}

		public override void Clear()
		{
			base.Clear();
			// The id is reset to int.MinValue before the record is disposed and the reference
			// dropped.
			this.piece_id = -2147483648;
			if (this.master != null)
			{
				AppDataUtil.DisposeData(this.master);
				this.master = null;
			}
		}
	}
}
