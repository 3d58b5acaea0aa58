/*
 * Caches quest chapter master records, each keyed by the integer in param[0]. Entries are
 * QuestChMasterInfo objects in a list that the caller passes in and owns. New entries come either
 * from a query through AppDataUtil in GetMasterDataInfoSubstance or from a record the caller
 * supplies to CreateMasterDataInfo. Lookups are linear scans by id or by record identity. Clearing
 * an entry disposes its record, so lists are emptied through ClearCacheData to release every
 * record.
 */
using System.Collections.Generic;

/// <summary>
/// クエストチャプタのマスタデータキャッシュ
/// </summary>
public class AppQuestChMasterDataCache : AppMasterDataCacheBase
{
	/// <summary>
	/// Stored by Initialize and cleared by Release.
	/// </summary>
	private AppMasterDataCache.sCallbackInfo m_callback_info;

	public AppQuestChMasterDataCache()
	{
	}

	public void Release()
	{
		this.m_callback_info.Clear();
		this.m_is_initialized = false;
	}

	/// <summary>
	/// Always returns true; only the callback info is kept.
	/// </summary>
	public override bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data)
	{
		this.m_callback_info.Set(callback_info);
		this.m_is_initialized = true;
		return true;
	}

	/// <summary>
	/// Each entry is cleared (disposing its record) before the list is emptied; null lists are
	/// skipped, and a non-QuestChMasterInfo element throws on the cast.
	/// </summary>
	public override void ClearCacheData(ref List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppQuestChMasterDataCache.QuestChMasterInfo questChMasterInfo = (AppQuestChMasterDataCache.QuestChMasterInfo)list[i];
			questChMasterInfo.Clear();
		}
		list.Clear();
	}

	/// <summary>
	/// Resets and disposes a single entry without taking it out of the list; null does nothing.
	/// </summary>
	public override void ClearCacheInfo(ref AppMasterInfoBase data)
	{
		if (data == null)
		{
			return;
		}
		AppQuestChMasterDataCache.QuestChMasterInfo questChMasterInfo = (AppQuestChMasterDataCache.QuestChMasterInfo)data;
		questChMasterInfo.Clear();
	}

	/// <summary>
	/// Example: param[0] = 12 yields quest_ch_id 12, counter 1 and the record from
	/// QueryQuestChMasterData(12).
	/// </summary>
	public override AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info)
	{
		AppQuestChMasterDataCache.QuestChMasterInfo questChMasterInfo = new AppQuestChMasterDataCache.QuestChMasterInfo();
		questChMasterInfo.counter = 1;
		questChMasterInfo.quest_ch_id = (int)param_info.param[0];
		questChMasterInfo.master = AppDataUtil.QueryQuestChMasterData(questChMasterInfo.quest_ch_id);
		return questChMasterInfo;
	}

	/// <summary>
	/// Returns the first index whose quest_ch_id equals param[0]; -1 if the list is null or nothing
	/// matches.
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
			AppQuestChMasterDataCache.QuestChMasterInfo questChMasterInfo = (AppQuestChMasterDataCache.QuestChMasterInfo)list[i];
			if (questChMasterInfo.quest_ch_id == num)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Finds the first entry whose record Equals master, skipping entries with no record; returns
	/// -1 for a null list or no match.
	/// </summary>
	public override int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return -1;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppQuestChMasterDataCache.QuestChMasterInfo questChMasterInfo = (AppQuestChMasterDataCache.QuestChMasterInfo)list[i];
			if (!(questChMasterInfo.master == null))
			{
				if (questChMasterInfo.master.Equals(master))
				{
					return i;
				}
			}
		}
		return -1;
	}

	public override object GetMasterData(AppMasterInfoBase master_info)
	{
		AppQuestChMasterDataCache.QuestChMasterInfo questChMasterInfo = (AppQuestChMasterDataCache.QuestChMasterInfo)master_info;
		return questChMasterInfo.master;
	}

	/// <summary>
	/// Wraps a record supplied by the caller under the id in param[0]; master must be an
	/// AppQuestChMasterData or null, otherwise the cast throws.
	/// </summary>
	public override AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master)
	{
		AppQuestChMasterDataCache.QuestChMasterInfo questChMasterInfo = new AppQuestChMasterDataCache.QuestChMasterInfo();
		questChMasterInfo.counter = 1;
		questChMasterInfo.quest_ch_id = (int)param_info.param[0];
		questChMasterInfo.master = (AppQuestChMasterData)master;
		return questChMasterInfo;
	}

	private class QuestChMasterInfo : AppMasterInfoBase
	{
		public int quest_ch_id;

		public AppQuestChMasterData master;

		public QuestChMasterInfo()
		{
		}

		/// <summary>
		/// Copies counter, id and the record reference, so the two entries share one record.
		/// </summary>
		public void Set(AppQuestChMasterDataCache.QuestChMasterInfo info)
		{
			base.Set(info);
			this.quest_ch_id = info.quest_ch_id;
			this.master = info.master;
		}

		public override void Clear()
		{
			base.Clear();
			// Resets the id to int.MinValue; the record is disposed only if present.
			this.quest_ch_id = -2147483648;
			if (this.master != null)
			{
				AppDataUtil.DisposeData(this.master);
				this.master = null;
			}
		}
	}
}
