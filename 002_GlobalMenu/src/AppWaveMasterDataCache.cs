/*
 * Caches wave master data under three kinds of key, chosen by the eType value cast from param[0].
 * The kind decides which of param[1] and param[2] are read, which AppDataUtil query fills the
 * entry, and whether the record is one AppWaveMasterData or a List of them. Every WaveMasterInfo
 * entry keeps its type, so a lookup matches only entries of the same kind. Clear later relies on
 * that type to cast and dispose the record. The entry list is owned by the caller.
 */
using System.Collections.Generic;

/// <summary>
/// ウェーブのマスタデータキャッシュ
/// </summary>
public class AppWaveMasterDataCache : AppMasterDataCacheBase
{
	/// <summary>
	/// 種別
	/// </summary>
	public enum eType
	{
		/// <summary>
		/// param[1] is the wave id; Clear treats the record as a single AppWaveMasterData.
		/// </summary>
		Wave,
		/// <summary>
		/// param[1] is the wave id and param[2] the quest id; Clear treats the record as a
		/// List&lt;AppWaveMasterData&gt;.
		/// </summary>
		WaveList,
		/// <summary>
		/// param[1] is the examiner id and param[2] the cooktheme id; Clear treats the record as a
		/// single AppWaveMasterData.
		/// </summary>
		Examiner,
		/// <summary>
		/// Clear stores this value after disposing. Creation sets only counter and type when given
		/// it or any value outside the three kinds, and lookup with such a type returns -1.
		/// </summary>
		Max
	}

	/// <summary>
	/// Stored by Initialize and cleared by Release.
	/// </summary>
	private AppMasterDataCache.sCallbackInfo m_callback_info;

	public AppWaveMasterDataCache()
	{
	}

	public void Release()
	{
		this.m_callback_info.Clear();
		this.m_is_initialized = false;
	}

	/// <summary>
	/// Returns true unconditionally; only the callback info is kept.
	/// </summary>
	public override bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data)
	{
		this.m_callback_info.Set(callback_info);
		this.m_is_initialized = true;
		return true;
	}

	/// <summary>
	/// Each entry is cleared first, so its record is disposed according to its type, and then the
	/// list is emptied; a null list is skipped.
	/// </summary>
	public override void ClearCacheData(ref List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppWaveMasterDataCache.WaveMasterInfo waveMasterInfo = (AppWaveMasterDataCache.WaveMasterInfo)list[i];
			waveMasterInfo.Clear();
		}
		list.Clear();
	}

	/// <summary>
	/// Disposes one entry's record according to its type, leaving the entry in its list.
	/// </summary>
	public override void ClearCacheInfo(ref AppMasterInfoBase data)
	{
		if (data == null)
		{
			return;
		}
		AppWaveMasterDataCache.WaveMasterInfo waveMasterInfo = (AppWaveMasterDataCache.WaveMasterInfo)data;
		waveMasterInfo.Clear();
	}

	/// <summary>
	/// Examples: (Wave, 7) queries QueryWaveMasterData(7); (WaveList, 7, 3) queries
	/// QueryWaveMasterDataList(7, 3); (Examiner, 2, 5) queries QueryWaveMasterData(2, 5). Fields
	/// unused by the chosen kind keep their default of 0.
	/// </summary>
	public override AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info)
	{
		AppWaveMasterDataCache.WaveMasterInfo waveMasterInfo = new AppWaveMasterDataCache.WaveMasterInfo();
		waveMasterInfo.counter = 1;
		waveMasterInfo.type = (AppWaveMasterDataCache.eType)(int)param_info.param[0];
		AppWaveMasterDataCache.eType type = waveMasterInfo.type;
		if (type != AppWaveMasterDataCache.eType.Wave)
		{
			if (type != AppWaveMasterDataCache.eType.WaveList)
			{
				if (type == AppWaveMasterDataCache.eType.Examiner)
				{
					waveMasterInfo.examiner_id = (int)param_info.param[1];
					waveMasterInfo.cooktheme_id = (int)param_info.param[2];
					waveMasterInfo.master = AppDataUtil.QueryWaveMasterData(waveMasterInfo.examiner_id, waveMasterInfo.cooktheme_id);
				}
			}
			else
			{
				waveMasterInfo.wave_id = (int)param_info.param[1];
				waveMasterInfo.quest_id = (int)param_info.param[2];
				waveMasterInfo.master = AppDataUtil.QueryWaveMasterDataList(waveMasterInfo.wave_id, waveMasterInfo.quest_id);
			}
		}
		else
		{
			waveMasterInfo.wave_id = (int)param_info.param[1];
			waveMasterInfo.master = AppDataUtil.QueryWaveMasterData(waveMasterInfo.wave_id);
		}
		return waveMasterInfo;
	}

	/// <summary>
	/// Reads the same parameter layout as creation and compares type before the ids. A cached Wave
	/// entry with wave_id 7 therefore does not match a WaveList query whose param[1] is also 7.
	/// </summary>
	public override int GetMasterDataCacheIndex(AppMasterDataCache.sParameterInfo param_info, List<AppMasterInfoBase> list)
	{
		if (list == null)
		{
			return -1;
		}
		AppWaveMasterDataCache.eType eType = (AppWaveMasterDataCache.eType)(int)param_info.param[0];
		if (eType != AppWaveMasterDataCache.eType.Wave)
		{
			if (eType != AppWaveMasterDataCache.eType.WaveList)
			{
				if (eType == AppWaveMasterDataCache.eType.Examiner)
				{
					int examiner_id = (int)param_info.param[1];
					int cooktheme_id = (int)param_info.param[2];
					for (int i = 0; i < list.Count; i++)
					{
						AppWaveMasterDataCache.WaveMasterInfo waveMasterInfo = (AppWaveMasterDataCache.WaveMasterInfo)list[i];
						if (waveMasterInfo.type == eType)
						{
							if (waveMasterInfo.examiner_id == examiner_id)
							{
								if (waveMasterInfo.cooktheme_id == cooktheme_id)
								{
									return i;
								}
							}
						}
					}
				}
			}
			else
			{
				int wave_id = (int)param_info.param[1];
				int quest_id = (int)param_info.param[2];
				for (int j = 0; j < list.Count; j++)
				{
					AppWaveMasterDataCache.WaveMasterInfo waveMasterInfo = (AppWaveMasterDataCache.WaveMasterInfo)list[j];
					if (waveMasterInfo.type == eType)
					{
						if (waveMasterInfo.wave_id == wave_id)
						{
							if (waveMasterInfo.quest_id == quest_id)
							{
								return j;
							}
						}
					}
				}
			}
		}
		else
		{
			// Wave queries compare only wave_id; quest_id is not checked for this kind.
			int wave_id = (int)param_info.param[1];
			for (int k = 0; k < list.Count; k++)
			{
				AppWaveMasterDataCache.WaveMasterInfo waveMasterInfo = (AppWaveMasterDataCache.WaveMasterInfo)list[k];
				if (waveMasterInfo.type == eType)
				{
					if (waveMasterInfo.wave_id == wave_id)
					{
						return k;
					}
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns -1 at once for a null master. Otherwise list is indexed directly, so it must be
	/// non-null here.
	/// </summary>
	public override int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list)
	{
		if (master == null)
		{
			return -1;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AppWaveMasterDataCache.WaveMasterInfo waveMasterInfo = (AppWaveMasterDataCache.WaveMasterInfo)list[i];
			if (!(waveMasterInfo.master == null))
			{
				if (waveMasterInfo.master.Equals(master))
				{
					return i;
				}
			}
		}
		return -1;
	}

	public override object GetMasterData(AppMasterInfoBase master_info)
	{
		AppWaveMasterDataCache.WaveMasterInfo waveMasterInfo = (AppWaveMasterDataCache.WaveMasterInfo)master_info;
		return waveMasterInfo.master;
	}

	/// <summary>
	/// Uses the same parameter layout as GetMasterDataInfoSubstance but stores master without a
	/// type check. A record whose runtime type does not fit the kind makes the cast in Clear throw
	/// later.
	/// </summary>
	public override AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master)
	{
		AppWaveMasterDataCache.WaveMasterInfo waveMasterInfo = new AppWaveMasterDataCache.WaveMasterInfo();
		waveMasterInfo.counter = 1;
		waveMasterInfo.type = (AppWaveMasterDataCache.eType)(int)param_info.param[0];
		AppWaveMasterDataCache.eType type = waveMasterInfo.type;
		if (type != AppWaveMasterDataCache.eType.Wave)
		{
			if (type != AppWaveMasterDataCache.eType.WaveList)
			{
				if (type == AppWaveMasterDataCache.eType.Examiner)
				{
					waveMasterInfo.examiner_id = (int)param_info.param[1];
					waveMasterInfo.cooktheme_id = (int)param_info.param[2];
					waveMasterInfo.master = master;
				}
			}
			else
			{
				waveMasterInfo.wave_id = (int)param_info.param[1];
				waveMasterInfo.quest_id = (int)param_info.param[2];
				waveMasterInfo.master = master;
			}
		}
		else
		{
			waveMasterInfo.wave_id = (int)param_info.param[1];
			waveMasterInfo.master = master;
		}
		return waveMasterInfo;
	}

	private class WaveMasterInfo : AppMasterInfoBase
	{
		/// <summary>
		/// Selects which id fields are meaningful and how Clear casts the record.
		/// </summary>
		public AppWaveMasterDataCache.eType type;

		public int wave_id;

		public int quest_id;

		public int examiner_id;

		public int cooktheme_id;

		/// <summary>
		/// Declared as object because the record is a single AppWaveMasterData or a List of them,
		/// depending on type.
		/// </summary>
		public object master;

		public WaveMasterInfo()
		{
		}

		/// <summary>
		/// Copies the type, every id and the record reference, so the two entries share one record.
		/// </summary>
		public void Set(AppWaveMasterDataCache.WaveMasterInfo info)
		{
			base.Set(info);
			this.type = info.type;
			this.wave_id = info.wave_id;
			this.quest_id = info.quest_id;
			this.examiner_id = info.examiner_id;
			this.cooktheme_id = info.cooktheme_id;
			this.master = info.master;
		}

		public override void Clear()
		{
			base.Clear();
			// Every id is reset to int.MinValue whatever the kind.
			this.wave_id = -2147483648;
			this.quest_id = -2147483648;
			this.examiner_id = -2147483648;
			this.cooktheme_id = -2147483648;
			if (this.master != null)
			{
				// Must run before type is reset below, because the cast chosen here depends on the
				// entry's real kind; a Max or unknown type skips disposal but still drops the
				// reference.
				switch (this.type)
				{
				case AppWaveMasterDataCache.eType.Wave:
				case AppWaveMasterDataCache.eType.Examiner:
				{
					AppWaveMasterData appWaveMasterData = (AppWaveMasterData)this.master;
					AppDataUtil.DisposeData(appWaveMasterData);
					break;
				}
				case AppWaveMasterDataCache.eType.WaveList:
				{
					// The list's elements are disposed and it is emptied in place, so a caller
					// still holding this list sees it empty.
					List<AppWaveMasterData> list = (List<AppWaveMasterData>)this.master;
					for (int i = 0; i < list.Count; i++)
					{
						AppDataUtil.DisposeData(list[i]);
						list[i] = null;
					}
					list.Clear();
					break;
				}
				}
				this.master = null;
			}
			// Reset last, after the switch above has used the original type.
			this.type = AppWaveMasterDataCache.eType.Max;
		}
	}
}
