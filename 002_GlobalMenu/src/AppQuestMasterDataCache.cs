/*
 * Caches quest master records keyed by the quest id in param[0]. Each QuestMasterInfo entry pairs
 * that id with its record, and the entry list belongs to the caller. Entries are built either by
 * querying AppDataUtil or by wrapping a record the caller already has. They are found by linear
 * scan on the id or on the record. Clearing an entry disposes its record, which is why
 * ClearCacheData clears each entry before emptying the list.
 */
using System.Collections.Generic;

/// <summary>
/// クエストのマスタデータキャッシュ
/// </summary>
public class AppQuestMasterDataCache : AppMasterDataCacheBase
{
	/// <summary>
	/// Filled by Initialize, emptied by Release.
	/// </summary>
	private AppMasterDataCache.sCallbackInfo m_callback_info;

	public AppQuestMasterDataCache()
	{
	}

	public void Release()
	{
		this.m_callback_info.Clear();
		this.m_is_initialized = false;
	}

	/// <summary>
	/// Returns true unconditionally.
	/// </summary>
	public override bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data)
	{
		this.m_callback_info.Set(callback_info);
		this.m_is_initialized = true;
		return true;
	}

	/// <summary>
	/// A null list is a no-op; otherwise each entry disposes its record before the list itself is
	/// emptied.
	/// </summary>
	public override void ClearCacheData(ref List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppQuestMasterDataCache.QuestMasterInfo questMasterInfo = (AppQuestMasterDataCache.QuestMasterInfo)list[i];
			questMasterInfo.Clear();
		}
		list.Clear();
	}

	/// <summary>
	/// Disposes one entry's record in place; the caller still holds the entry.
	/// </summary>
	public override void ClearCacheInfo(ref AppMasterInfoBase data)
	{
		if (data == null)
		{
			return;
		}
		AppQuestMasterDataCache.QuestMasterInfo questMasterInfo = (AppQuestMasterDataCache.QuestMasterInfo)data;
		questMasterInfo.Clear();
	}

	/// <summary>
	/// Example: param[0] = 301 gives quest_id 301, counter 1 and QueryQuestMasterData(301) as its
	/// record.
	/// </summary>
	public override AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info)
	{
		AppQuestMasterDataCache.QuestMasterInfo questMasterInfo = new AppQuestMasterDataCache.QuestMasterInfo();
		questMasterInfo.counter = 1;
		questMasterInfo.quest_id = (int)param_info.param[0];
		questMasterInfo.master = AppDataUtil.QueryQuestMasterData(questMasterInfo.quest_id);
		return questMasterInfo;
	}

	/// <summary>
	/// Returns the first index with a matching quest_id, or -1 for a null list or no match.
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
			AppQuestMasterDataCache.QuestMasterInfo questMasterInfo = (AppQuestMasterDataCache.QuestMasterInfo)list[i];
			if (questMasterInfo.quest_id == num)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Record-identity lookup by Equals; entries holding no record are passed over.
	/// </summary>
	public override int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return -1;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppQuestMasterDataCache.QuestMasterInfo questMasterInfo = (AppQuestMasterDataCache.QuestMasterInfo)list[i];
			if (!(questMasterInfo.master == null))
			{
				if (questMasterInfo.master.Equals(master))
				{
					return i;
				}
			}
		}
		return -1;
	}

	public override object GetMasterData(AppMasterInfoBase master_info)
	{
		AppQuestMasterDataCache.QuestMasterInfo questMasterInfo = (AppQuestMasterDataCache.QuestMasterInfo)master_info;
		return questMasterInfo.master;
	}

	/// <summary>
	/// Wraps the caller's record; any object that is not an AppQuestMasterData (and not null)
	/// throws on the cast, and the entry's Clear will later dispose it.
	/// </summary>
	public override AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master)
	{
		AppQuestMasterDataCache.QuestMasterInfo questMasterInfo = new AppQuestMasterDataCache.QuestMasterInfo();
		questMasterInfo.counter = 1;
		questMasterInfo.quest_id = (int)param_info.param[0];
		questMasterInfo.master = (AppQuestMasterData)master;
		return questMasterInfo;
	}

	private class QuestMasterInfo : AppMasterInfoBase
	{
		public int quest_id;

		public AppQuestMasterData master;

		public QuestMasterInfo()
		{
		}

		/// <summary>
		/// Shallow copy that leaves both entries pointing at the same record.
		/// </summary>
		public void Set(AppQuestMasterDataCache.QuestMasterInfo info)
		{
			base.Set(info);
			this.quest_id = info.quest_id;
			this.master = info.master;
		}

		public override void Clear()
		{
			base.Clear();
			// The id is reset to int.MinValue, then the record, if any, is disposed and released.
			this.quest_id = -2147483648;
			if (this.master != null)
			{
				AppDataUtil.DisposeData(this.master);
				this.master = null;
			}
		}
	}
}
