/*
 * Keeps a reference-counted cache of master-data records for ten kinds of master table, held in
 * one static dictionary keyed by eType. Each entry has an active list and a small stock list of
 * released records that can be revived. Both lists carry the master timestamp they were built
 * against, and an entry whose active timestamp no longer matches the application's current one is
 * dropped and rebuilt on its next use. Public Get/Set/Delete wrappers build a parameter list as
 * the lookup key and pass it, with the matching per-type helper, to private GetMasterData,
 * SetMasterData and DeleteMasterData, which let the helper find, create, unwrap and free records.
 * Instance() creates the dictionary and helpers, and Release() frees all entries before the
 * helpers.
 */
using System;
using System.Collections.Generic;

public class AppMasterDataCache
{
	/// <summary>
	/// One list of cached records for a single type, stamped with the master timestamp it was built
	/// from.
	/// </summary>
	public struct sCacheInfo
	{
		public AppMasterDataCache.eType type;

		public long update_time;

		public List<AppMasterInfoBase> data;

		/// <summary>
		/// Copies the fields. Because List is a reference type, both structs then share the same
		/// list object.
		/// </summary>
		public void Set(AppMasterDataCache.sCacheInfo info)
		{
			this.type = info.type;
			this.update_time = info.update_time;
			this.data = info.data;
		}

		/// <summary>
		/// Hands the list to the type's helper through ClearCacheInfoForce. Nothing happens when
		/// data is null or that helper has not been created.
		/// </summary>
		public void Clear()
		{
			AppMasterDataCache.ClearCacheInfoForce(ref this);
		}

		public void Delete()
		{
			// Stamps a fixed early time instead of a live master timestamp, then lets the helper
			// clear the list and drops the reference.
			this.update_time = AppModuleDateTimeHelper.GetUnixTimeUtc(new DateTime(1960, 1, 1, 0, 0, 0, DateTimeKind.Utc));
			this.Clear();
			this.data = null;
		}
	}

	/// <summary>
	/// The dictionary value for one type: active records in cache_info, and released records kept
	/// in stock_info for reuse. It is a struct, so code that reads it from the dictionary works on
	/// a copy and must store the copy back to keep changes to fields other than the shared lists.
	/// </summary>
	public struct sCacheTypeInfo
	{
		public AppMasterDataCache.eType type;

		public AppMasterDataCache.sCacheInfo cache_info;

		public AppMasterDataCache.sCacheInfo stock_info;

		/// <summary>
		/// Copies both lists but leaves type unchanged.
		/// </summary>
		public void Set(AppMasterDataCache.sCacheTypeInfo info)
		{
			this.cache_info.Set(info.cache_info);
			this.stock_info.Set(info.stock_info);
		}

		/// <summary>
		/// Clears the active and stock lists through the helper but keeps the list references,
		/// unlike Delete.
		/// </summary>
		public void Clear()
		{
			this.cache_info.Clear();
			this.stock_info.Clear();
		}

		public void Delete()
		{
			this.cache_info.Delete();
			this.stock_info.Delete();
		}
	}

	/// <summary>
	/// Callback shapes bundled in sCallbackInfo. Initialize passes a default sCallbackInfo, whose
	/// delegates are all null, to every helper.
	/// </summary>
	public delegate bool GetStockCacheInfo(AppMasterDataCache.eType type, out AppMasterDataCache.sCacheInfo info);

	public delegate bool UpdateCache(AppMasterDataCache.eType type, AppMasterDataCache.sCacheInfo info);

	public delegate void UpdateDeleteCache(AppMasterDataCache.sCacheInfo info, int index);

	public struct sCallbackInfo
	{
		public AppMasterDataCache.UpdateCache updateCache;

		public AppMasterDataCache.UpdateDeleteCache deleteCache;

		public AppMasterDataCache.GetStockCacheInfo getStockCache;

		public void Set(AppMasterDataCache.sCallbackInfo info)
		{
			this.updateCache = info.updateCache;
			this.deleteCache = info.deleteCache;
			this.getStockCache = info.getStockCache;
		}

		public void Clear()
		{
			this.updateCache = null;
			this.deleteCache = null;
			this.getStockCache = null;
		}
	}

	/// <summary>
	/// An ordered list of boxed values that forms a lookup key. It is passed to the helper's
	/// GetMasterDataCacheIndex to find a matching record.
	/// </summary>
	public struct sParameterInfo
	{
		public List<object> param;

		/// <summary>
		/// Does nothing when param is null; otherwise it empties the list and drops it.
		/// </summary>
		public void Clear()
		{
			if (this.param != null)
			{
				this.param.Clear();
				this.param = null;
			}
		}
	}

	/// <summary>
	/// The order matters. (int)eType indexes MasterTableNameTable and MasterCacheStockLimitTable,
	/// and DeleteAll and ClearCacheInfoAll loop over values 0 to 9. Max has no table entry.
	/// </summary>
	public enum eType
	{
		Wave,
		Cooktheme,
		UnitDish,
		Dish,
		Examiner,
		Piece,
		Unit,
		Ability,
		Quest,
		QuestCh,
		Max
	}

	/// <summary>
	/// Singleton created by Instance() and reset to null by Release().
	/// </summary>
	private static AppMasterDataCache m_instance;

	/// <summary>
	/// One entry per type, added on first use by GetCacheTypeInfoValid. It is null until Initialize
	/// runs.
	/// </summary>
	private static Dictionary<AppMasterDataCache.eType, AppMasterDataCache.sCacheTypeInfo> m_dictionary;

	/// <summary>
	/// One helper per eType. Each is created once in Initialize and chosen by type in the public
	/// wrappers, ClearCacheInfoForce and ClearCacheDataRange.
	/// </summary>
	private static AppWaveMasterDataCache m_wave_master_cache;

	private static AppCookthemeMasterDataCache m_cook_theme_master_cache;

	private static AppUnitDishMasterDataCache m_unit_dish_master_cache;

	private static AppDishMasterDataCache m_dish_master_cache;

	private static AppExaminerMasterDataCache m_examiner_master_cache;

	private static AppPieceMasterDataCache m_piece_master_cache;

	private static AppUnitMasterDataCache m_unit_master_cache;

	private static AppAbilityMasterDataCache m_ability_master_cache;

	private static AppQuestMasterDataCache m_quest_master_cache;

	private static AppQuestChMasterDataCache m_quest_ch_master_cache;

	/// <summary>
	/// Master table names indexed by eType, passed to AppApplicationManager.GetMasterTimestamp to
	/// fetch the current timestamp of each type's table.
	/// </summary>
	private static string[] MasterTableNameTable = new string[]
	{
		"wave",
		"cooktheme",
		"unit_dish",
		"dish",
		"examiner",
		"piece",
		"unit",
		"ability",
		"quest",
		"quest_ch"
	};

	/// <summary>
	/// Per type, the number of released records kept in stock. For example, with 3, a fourth
	/// release makes Count 4, so DeleteMasterData clears and removes the record at index 0.
	/// </summary>
	private static int[] MasterCacheStockLimitTable = new int[]
	{
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3
	};

	/// <summary>
	/// Private, so the only instance comes from Instance().
	/// </summary>
	private AppMasterDataCache()
	{
	}

	/// <summary>
	/// Lazily creates the singleton. Initialize runs only on the first call, or on the first call
	/// after Release has nulled the instance.
	/// </summary>
	public static AppMasterDataCache Instance()
	{
		if (AppMasterDataCache.m_instance == null)
		{
			AppMasterDataCache.m_instance = new AppMasterDataCache();
			AppMasterDataCache.Initialize();
		}
		return AppMasterDataCache.m_instance;
	}

	/// <summary>
	/// DeleteAll must run before the helpers are nulled, because ClearCacheInfoForce skips clearing
	/// any type whose helper is null. The dictionary object itself survives, emptied, and the next
	/// Instance() reuses it.
	/// </summary>
	public static void Release()
	{
		AppMasterDataCache.DeleteAll();
		if (AppMasterDataCache.m_wave_master_cache != null)
		{
			AppMasterDataCache.m_wave_master_cache.Release();
			AppMasterDataCache.m_wave_master_cache = null;
		}
		if (AppMasterDataCache.m_cook_theme_master_cache != null)
		{
			AppMasterDataCache.m_cook_theme_master_cache.Release();
			AppMasterDataCache.m_cook_theme_master_cache = null;
		}
		if (AppMasterDataCache.m_unit_dish_master_cache != null)
		{
			AppMasterDataCache.m_unit_dish_master_cache.Release();
			AppMasterDataCache.m_unit_dish_master_cache = null;
		}
		if (AppMasterDataCache.m_dish_master_cache != null)
		{
			AppMasterDataCache.m_dish_master_cache.Release();
			AppMasterDataCache.m_dish_master_cache = null;
		}
		if (AppMasterDataCache.m_examiner_master_cache != null)
		{
			AppMasterDataCache.m_examiner_master_cache.Release();
			AppMasterDataCache.m_examiner_master_cache = null;
		}
		if (AppMasterDataCache.m_piece_master_cache != null)
		{
			AppMasterDataCache.m_piece_master_cache.Release();
			AppMasterDataCache.m_piece_master_cache = null;
		}
		if (AppMasterDataCache.m_unit_master_cache != null)
		{
			AppMasterDataCache.m_unit_master_cache.Release();
			AppMasterDataCache.m_unit_master_cache = null;
		}
		if (AppMasterDataCache.m_ability_master_cache != null)
		{
			AppMasterDataCache.m_ability_master_cache.Release();
			AppMasterDataCache.m_ability_master_cache = null;
		}
		if (AppMasterDataCache.m_quest_master_cache != null)
		{
			AppMasterDataCache.m_quest_master_cache.Release();
			AppMasterDataCache.m_quest_master_cache = null;
		}
		if (AppMasterDataCache.m_quest_ch_master_cache != null)
		{
			AppMasterDataCache.m_quest_ch_master_cache.Release();
			AppMasterDataCache.m_quest_ch_master_cache = null;
		}
		AppMasterDataCache.m_instance = null;
	}

	/// <summary>
	/// Reuses an existing dictionary after deleting its entries. Helpers are created only when
	/// null, so a repeated call keeps the existing ones.
	/// </summary>
	private static void Initialize()
	{
		if (AppMasterDataCache.m_dictionary == null)
		{
			AppMasterDataCache.m_dictionary = new Dictionary<AppMasterDataCache.eType, AppMasterDataCache.sCacheTypeInfo>();
		}
		else
		{
			AppMasterDataCache.DeleteAll();
		}
		// Default struct: all three callbacks are null.
		AppMasterDataCache.sCallbackInfo info = default(AppMasterDataCache.sCallbackInfo);
		if (AppMasterDataCache.m_wave_master_cache == null)
		{
			AppMasterDataCache.m_wave_master_cache = new AppWaveMasterDataCache();
			AppMasterDataCache.m_wave_master_cache.Initialize(info, null);
		}
		if (AppMasterDataCache.m_cook_theme_master_cache == null)
		{
			AppMasterDataCache.m_cook_theme_master_cache = new AppCookthemeMasterDataCache();
			AppMasterDataCache.m_cook_theme_master_cache.Initialize(info, null);
		}
		if (AppMasterDataCache.m_unit_dish_master_cache == null)
		{
			AppMasterDataCache.m_unit_dish_master_cache = new AppUnitDishMasterDataCache();
			AppMasterDataCache.m_unit_dish_master_cache.Initialize(info, null);
		}
		if (AppMasterDataCache.m_dish_master_cache == null)
		{
			AppMasterDataCache.m_dish_master_cache = new AppDishMasterDataCache();
			AppMasterDataCache.m_dish_master_cache.Initialize(info, null);
		}
		if (AppMasterDataCache.m_examiner_master_cache == null)
		{
			AppMasterDataCache.m_examiner_master_cache = new AppExaminerMasterDataCache();
			AppMasterDataCache.m_examiner_master_cache.Initialize(info, null);
		}
		if (AppMasterDataCache.m_piece_master_cache == null)
		{
			AppMasterDataCache.m_piece_master_cache = new AppPieceMasterDataCache();
			AppMasterDataCache.m_piece_master_cache.Initialize(info, null);
		}
		if (AppMasterDataCache.m_unit_master_cache == null)
		{
			AppMasterDataCache.m_unit_master_cache = new AppUnitMasterDataCache();
			AppMasterDataCache.m_unit_master_cache.Initialize(info, null);
		}
		if (AppMasterDataCache.m_ability_master_cache == null)
		{
			AppMasterDataCache.m_ability_master_cache = new AppAbilityMasterDataCache();
			AppMasterDataCache.m_ability_master_cache.Initialize(info, null);
		}
		if (AppMasterDataCache.m_quest_master_cache == null)
		{
			AppMasterDataCache.m_quest_master_cache = new AppQuestMasterDataCache();
			AppMasterDataCache.m_quest_master_cache.Initialize(info, null);
		}
		if (AppMasterDataCache.m_quest_ch_master_cache == null)
		{
			AppMasterDataCache.m_quest_ch_master_cache = new AppQuestChMasterDataCache();
			AppMasterDataCache.m_quest_ch_master_cache.Initialize(info, null);
		}
	}

	/// <summary>
	/// Frees the active list of one type through its helper and keeps the stock. The changed copy
	/// is written back because TryGetValue returns a copy. An absent type is ignored.
	/// </summary>
	public void ClearMasterData(AppMasterDataCache.eType type)
	{
		AppMasterDataCache.sCacheTypeInfo value;
		if (!AppMasterDataCache.m_dictionary.TryGetValue(type, out value))
		{
			return;
		}
		AppMasterDataCache.ClearCacheInfoForce(ref value.cache_info);
		AppMasterDataCache.m_dictionary[type] = value;
	}

	/// <summary>
	/// Looks up in this order: make sure a current entry exists (rebuilding a stale one), then the
	/// active list, then the stock, then load through the helper. counter works as a reference
	/// count; each Get should be paired with a Delete so the count can fall to zero. Every path
	/// that changes a list stores the struct back through UpdateCacheInfo.
	/// </summary>
	private AppMasterInfoBase GetMasterData(AppMasterDataCache.eType type, AppMasterDataCache.sParameterInfo param_info, AppMasterDataCacheBase master_prg)
	{
		AppMasterInfoBase result = null;
		AppMasterDataCache.sCacheTypeInfo sCacheTypeInfo;
		if (!this.GetCacheTypeInfoValid(type, out sCacheTypeInfo))
		{
			return result;
		}
		// With no active list yet, a new list is created holding the freshly loaded record as its
		// only member.
		if (sCacheTypeInfo.cache_info.data == null)
		{
			sCacheTypeInfo.cache_info.data = new List<AppMasterInfoBase>();
			result = master_prg.GetMasterDataInfoSubstance(param_info);
			sCacheTypeInfo.cache_info.data.Add(result);
			AppMasterDataCache.UpdateCacheInfo(type, sCacheTypeInfo);
			return result;
		}
		int num = master_prg.GetMasterDataCacheIndex(param_info, sCacheTypeInfo.cache_info.data);
		// Active hit: one more holder of this record, so the count goes up without reloading.
		if (num >= 0)
		{
			result = sCacheTypeInfo.cache_info.data[num];
			result.counter++;
			return result;
		}
		// Stock hit: the released record is revived with a count of 1 and moved back to the end of
		// the active list.
		if (sCacheTypeInfo.stock_info.data != null)
		{
			num = master_prg.GetMasterDataCacheIndex(param_info, sCacheTypeInfo.stock_info.data);
			if (num >= 0)
			{
				result = sCacheTypeInfo.stock_info.data[num];
				result.counter = 1;
				sCacheTypeInfo.stock_info.data.RemoveAt(num);
				sCacheTypeInfo.cache_info.data.Add(result);
				AppMasterDataCache.UpdateCacheInfo(type, sCacheTypeInfo);
				return result;
			}
		}
		// Miss everywhere: the helper builds the record and it is appended. Its starting counter
		// is whatever the helper returns.
		result = master_prg.GetMasterDataInfoSubstance(param_info);
		sCacheTypeInfo.cache_info.data.Add(result);
		AppMasterDataCache.UpdateCacheInfo(type, sCacheTypeInfo);
		return result;
	}

	/// <summary>
	/// Returns null for an empty list. Each key goes through GetMasterData on its own, so results
	/// keep the input order and a repeated key adds one reference per occurrence.
	/// </summary>
	private AppMasterInfoBase[] GetMasterDataList(AppMasterDataCache.eType type, AppMasterDataCache.sParameterInfo[] param_list, AppMasterDataCacheBase master_prg)
	{
		if (param_list.Length <= 0)
		{
			return null;
		}
		AppMasterInfoBase[] array = new AppMasterInfoBase[param_list.Length];
		for (int i = 0; i < param_list.Length; i++)
		{
			array[i] = this.GetMasterData(type, param_list[i], master_prg);
		}
		return array;
	}

	/// <summary>
	/// Wraps a record supplied by the caller through the helper's CreateMasterDataInfo and adds it
	/// only when no active record has the same key. Returns false when one exists; the stock is not
	/// consulted.
	/// </summary>
	private bool SetMasterData(AppMasterDataCache.eType type, AppMasterDataCache.sParameterInfo param_info, object master, AppMasterDataCacheBase master_prg)
	{
		AppMasterInfoBase appMasterInfoBase = null;
		AppMasterDataCache.sCacheTypeInfo sCacheTypeInfo;
		if (!this.GetCacheTypeInfoValid(type, out sCacheTypeInfo))
		{
			return false;
		}
		if (sCacheTypeInfo.cache_info.data == null)
		{
			sCacheTypeInfo.cache_info.data = new List<AppMasterInfoBase>();
			appMasterInfoBase = master_prg.CreateMasterDataInfo(param_info, master);
			sCacheTypeInfo.cache_info.data.Add(appMasterInfoBase);
			AppMasterDataCache.UpdateCacheInfo(type, sCacheTypeInfo);
		}
		int num = master_prg.GetMasterDataCacheIndex(param_info, sCacheTypeInfo.cache_info.data);
		if (num >= 0)
		{
			return false;
		}
		appMasterInfoBase = master_prg.CreateMasterDataInfo(param_info, master);
		sCacheTypeInfo.cache_info.data.Add(appMasterInfoBase);
		AppMasterDataCache.UpdateCacheInfo(type, sCacheTypeInfo);
		return true;
	}

	/// <summary>
	/// Releases one reference. Returns quietly when the type has no active list or the key is
	/// absent. The record stays active while its counter is above 0. At 0 it moves to the end of
	/// the stock, and if the stock then exceeds the limit, the oldest at index 0 is cleared by the
	/// helper and removed. Example: counter 2 becomes 1 and the record stays; 1 becomes 0 and it
	/// moves.
	/// </summary>
	private void DeleteMasterData(AppMasterDataCache.eType type, AppMasterDataCache.sParameterInfo param_info, AppMasterDataCacheBase master_prg)
	{
		AppMasterDataCache.sCacheTypeInfo sCacheTypeInfo;
		if (!this.GetCacheTypeInfoValid(type, out sCacheTypeInfo))
		{
			return;
		}
		if (sCacheTypeInfo.cache_info.data == null)
		{
			return;
		}
		int num = master_prg.GetMasterDataCacheIndex(param_info, sCacheTypeInfo.cache_info.data);
		if (num < 0)
		{
			return;
		}
		AppMasterInfoBase appMasterInfoBase = sCacheTypeInfo.cache_info.data[num];
		if ((appMasterInfoBase.counter -= 1) > 0)
		{
			return;
		}
		sCacheTypeInfo.cache_info.data.RemoveAt(num);
		if (sCacheTypeInfo.stock_info.data == null)
		{
			sCacheTypeInfo.stock_info.data = new List<AppMasterInfoBase>();
		}
		sCacheTypeInfo.stock_info.data.Add(appMasterInfoBase);
		if (sCacheTypeInfo.stock_info.data.Count > AppMasterDataCache.MasterCacheStockLimitTable[(int)sCacheTypeInfo.type])
		{
			appMasterInfoBase = sCacheTypeInfo.stock_info.data[0];
			master_prg.ClearCacheInfo(ref appMasterInfoBase);
			sCacheTypeInfo.stock_info.data.RemoveAt(0);
		}
		// Written back under the entry's own type field rather than the parameter.
		AppMasterDataCache.UpdateCacheInfo(sCacheTypeInfo.type, sCacheTypeInfo);
	}

	/// <summary>
	/// Builds an empty list stamped with the current master timestamp of the type's table. Clear on
	/// the default struct does nothing because data is still null. The flag output of
	/// GetMasterTimestamp is ignored.
	/// </summary>
	private static void InitCacheInfo(AppMasterDataCache.eType type, out AppMasterDataCache.sCacheInfo info)
	{
		AppMasterDataCache.sCacheInfo result = default(AppMasterDataCache.sCacheInfo);
		result.Clear();
		result.type = type;
		bool flag;
		result.update_time = AppApplicationManager.GetMasterTimestamp(AppMasterDataCache.MasterTableNameTable[(int)type], out flag);
		result.data = new List<AppMasterInfoBase>();
		info = result;
	}

	/// <summary>
	/// Both lists get the same current timestamp, so a new entry passes IsValidCacheType until that
	/// table's timestamp changes.
	/// </summary>
	private static void InitCacheTypeInfo(AppMasterDataCache.eType type, out AppMasterDataCache.sCacheTypeInfo info)
	{
		AppMasterDataCache.sCacheTypeInfo result = default(AppMasterDataCache.sCacheTypeInfo);
		result.type = type;
		AppMasterDataCache.InitCacheInfo(type, out result.cache_info);
		AppMasterDataCache.InitCacheInfo(type, out result.stock_info);
		info = result;
	}

	/// <summary>
	/// Raw lookup with no staleness check. It returns a copy of the struct.
	/// </summary>
	public bool GetCacheTypeInfo(AppMasterDataCache.eType type, out AppMasterDataCache.sCacheTypeInfo info)
	{
		return AppMasterDataCache.m_dictionary.TryGetValue(type, out info);
	}

	/// <summary>
	/// Makes sure a current entry exists. A missing entry, or a stale one that IsValidCacheType has
	/// already removed, is replaced by a fresh empty entry added to the dictionary. Because the
	/// stale entry is removed first, Add does not meet a duplicate key. Returns true on every path.
	/// </summary>
	private bool GetCacheTypeInfoValid(AppMasterDataCache.eType type, out AppMasterDataCache.sCacheTypeInfo info)
	{
		bool flag = false;
		if (!this.GetCacheTypeInfo(type, out info))
		{
			flag = true;
		}
		else if (!AppMasterDataCache.IsValidCacheType(info, true))
		{
			flag = true;
		}
		if (flag)
		{
			AppMasterDataCache.InitCacheTypeInfo(type, out info);
			AppMasterDataCache.m_dictionary.Add(type, info);
		}
		return true;
	}

	/// <summary>
	/// Stores a modified struct copy, adding the key if it is missing.
	/// </summary>
	private static bool UpdateCacheInfo(AppMasterDataCache.eType type, AppMasterDataCache.sCacheTypeInfo info)
	{
		if (!AppMasterDataCache.m_dictionary.ContainsKey(type))
		{
			AppMasterDataCache.m_dictionary.Add(type, info);
			return true;
		}
		AppMasterDataCache.m_dictionary[type] = info;
		return true;
	}

	/// <summary>
	/// Frees both lists of each of the ten types through their helpers, then empties the
	/// dictionary. Does nothing before Initialize.
	/// </summary>
	public static void DeleteAll()
	{
		if (AppMasterDataCache.m_dictionary == null)
		{
			return;
		}
		for (int i = 0; i < 10; i++)
		{
			AppMasterDataCache.DeleteCacheTypeInfo((AppMasterDataCache.eType)i);
		}
		AppMasterDataCache.m_dictionary.Clear();
	}

	/// <summary>
	/// Delete runs on a copy but still frees the lists, since they are shared by reference. The
	/// entry is then removed.
	/// </summary>
	public static void DeleteCacheTypeInfo(AppMasterDataCache.eType type)
	{
		AppMasterDataCache.sCacheTypeInfo sCacheTypeInfo;
		if (!AppMasterDataCache.m_dictionary.TryGetValue(type, out sCacheTypeInfo))
		{
			return;
		}
		sCacheTypeInfo.Delete();
		AppMasterDataCache.m_dictionary.Remove(type);
	}

	/// <summary>
	/// Clears only the active lists. Stock lists and dictionary entries stay.
	/// </summary>
	public static void ClearCacheInfoAll()
	{
		if (AppMasterDataCache.m_dictionary == null)
		{
			return;
		}
		for (int i = 0; i < 10; i++)
		{
			AppMasterDataCache.ClearCacheInfo((AppMasterDataCache.eType)i);
		}
	}

	/// <summary>
	/// Does nothing before Initialize or for an absent type. The copy is written back after
	/// clearing.
	/// </summary>
	public static void ClearCacheInfo(AppMasterDataCache.eType type)
	{
		if (AppMasterDataCache.m_dictionary == null)
		{
			return;
		}
		AppMasterDataCache.sCacheTypeInfo value;
		if (!AppMasterDataCache.m_dictionary.TryGetValue(type, out value))
		{
			return;
		}
		value.cache_info.Clear();
		AppMasterDataCache.m_dictionary[type] = value;
	}

	/// <summary>
	/// Like ClearCacheInfo, but only the stock list of the type is cleared.
	/// </summary>
	public static void ClearStockInfo(AppMasterDataCache.eType type)
	{
		if (AppMasterDataCache.m_dictionary == null)
		{
			return;
		}
		AppMasterDataCache.sCacheTypeInfo value;
		if (!AppMasterDataCache.m_dictionary.TryGetValue(type, out value))
		{
			return;
		}
		value.stock_info.Clear();
		AppMasterDataCache.m_dictionary[type] = value;
	}

	/// <summary>
	/// Routes the list to the helper for info.type. The list goes by reference, so the helper may
	/// change info.data. No action when data is null, the helper is null, or the type is not one of
	/// the ten (for example Max).
	/// </summary>
	public static void ClearCacheInfoForce(ref AppMasterDataCache.sCacheInfo info)
	{
		if (info.data == null)
		{
			return;
		}
		switch (info.type)
		{
		case AppMasterDataCache.eType.Wave:
			if (AppMasterDataCache.m_wave_master_cache != null)
			{
				AppMasterDataCache.m_wave_master_cache.ClearCacheData(ref info.data);
			}
			break;
		case AppMasterDataCache.eType.Cooktheme:
			if (AppMasterDataCache.m_cook_theme_master_cache != null)
			{
				AppMasterDataCache.m_cook_theme_master_cache.ClearCacheData(ref info.data);
			}
			break;
		case AppMasterDataCache.eType.UnitDish:
			if (AppMasterDataCache.m_unit_dish_master_cache != null)
			{
				AppMasterDataCache.m_unit_dish_master_cache.ClearCacheData(ref info.data);
			}
			break;
		case AppMasterDataCache.eType.Dish:
			if (AppMasterDataCache.m_dish_master_cache != null)
			{
				AppMasterDataCache.m_dish_master_cache.ClearCacheData(ref info.data);
			}
			break;
		case AppMasterDataCache.eType.Examiner:
			if (AppMasterDataCache.m_examiner_master_cache != null)
			{
				AppMasterDataCache.m_examiner_master_cache.ClearCacheData(ref info.data);
			}
			break;
		case AppMasterDataCache.eType.Piece:
			if (AppMasterDataCache.m_piece_master_cache != null)
			{
				AppMasterDataCache.m_piece_master_cache.ClearCacheData(ref info.data);
			}
			break;
		case AppMasterDataCache.eType.Unit:
			if (AppMasterDataCache.m_unit_master_cache != null)
			{
				AppMasterDataCache.m_unit_master_cache.ClearCacheData(ref info.data);
			}
			break;
		case AppMasterDataCache.eType.Ability:
			if (AppMasterDataCache.m_ability_master_cache != null)
			{
				AppMasterDataCache.m_ability_master_cache.ClearCacheData(ref info.data);
			}
			break;
		case AppMasterDataCache.eType.Quest:
			if (AppMasterDataCache.m_quest_master_cache != null)
			{
				AppMasterDataCache.m_quest_master_cache.ClearCacheData(ref info.data);
			}
			break;
		case AppMasterDataCache.eType.QuestCh:
			if (AppMasterDataCache.m_quest_ch_master_cache != null)
			{
				AppMasterDataCache.m_quest_ch_master_cache.ClearCacheData(ref info.data);
			}
			break;
		}
	}

	/// <summary>
	/// Releases one reference for each of up to count active records from index on, with the end
	/// clamped to Count. num walks the list: when a record drops to 0 it is removed at num, the
	/// next record slides into num and num stays; otherwise num advances. Example, counters [1,2,1]
	/// with index 0 and count 3: the first is removed, the second drops to 1 and num becomes 1,
	/// then the third is removed.
	/// </summary>
	private static void ClearCacheDataRange(ref AppMasterDataCache.sCacheTypeInfo info, int index, int count)
	{
		if (info.cache_info.data == null)
		{
			return;
		}
		if (info.cache_info.data.Count <= index)
		{
			return;
		}
		int num = index;
		int end_index = index + count;
		if (info.cache_info.data.Count < end_index)
		{
			end_index = info.cache_info.data.Count;
		}
		if (info.stock_info.data == null)
		{
			info.stock_info.data = new List<AppMasterInfoBase>();
		}
		for (int i = index; i < end_index; i++)
		{
			AppMasterInfoBase appMasterInfoBase = info.cache_info.data[num];
			if ((appMasterInfoBase.counter -= 1) <= 0)
			{
				appMasterInfoBase = info.cache_info.data[num];
				info.cache_info.data.RemoveAt(num);
				info.stock_info.data.Add(appMasterInfoBase);
				// Checks with >=. With a limit of 3, the stock is back to 2 records once the third
				// is added and the oldest is evicted.
				if (info.stock_info.data.Count >= AppMasterDataCache.MasterCacheStockLimitTable[(int)info.type])
				{
					appMasterInfoBase = info.stock_info.data[0];
					switch (info.type)
					{
					case AppMasterDataCache.eType.Wave:
						AppMasterDataCache.m_wave_master_cache.ClearCacheInfo(ref appMasterInfoBase);
						break;
					case AppMasterDataCache.eType.Cooktheme:
						AppMasterDataCache.m_cook_theme_master_cache.ClearCacheInfo(ref appMasterInfoBase);
						break;
					case AppMasterDataCache.eType.UnitDish:
						AppMasterDataCache.m_unit_dish_master_cache.ClearCacheInfo(ref appMasterInfoBase);
						break;
					case AppMasterDataCache.eType.Dish:
						AppMasterDataCache.m_dish_master_cache.ClearCacheInfo(ref appMasterInfoBase);
						break;
					case AppMasterDataCache.eType.Examiner:
						AppMasterDataCache.m_examiner_master_cache.ClearCacheInfo(ref appMasterInfoBase);
						break;
					case AppMasterDataCache.eType.Piece:
						AppMasterDataCache.m_piece_master_cache.ClearCacheInfo(ref appMasterInfoBase);
						break;
					case AppMasterDataCache.eType.Unit:
						AppMasterDataCache.m_unit_master_cache.ClearCacheInfo(ref appMasterInfoBase);
						break;
					case AppMasterDataCache.eType.Ability:
						AppMasterDataCache.m_ability_master_cache.ClearCacheInfo(ref appMasterInfoBase);
						break;
					case AppMasterDataCache.eType.Quest:
						AppMasterDataCache.m_quest_master_cache.ClearCacheInfo(ref appMasterInfoBase);
						break;
					case AppMasterDataCache.eType.QuestCh:
						AppMasterDataCache.m_quest_ch_master_cache.ClearCacheInfo(ref appMasterInfoBase);
						break;
					}
					info.stock_info.data.RemoveAt(0);
				}
			}
			else
			{
				// Stops once the walk passes the last remaining active record.
				if (++num >= info.cache_info.data.Count)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only the active list's timestamp is compared with the table's current one; equal means
	/// valid. When they differ and isDelete is true, the type's entry is freed and removed before
	/// false is returned.
	/// </summary>
	private static bool IsValidCacheType(AppMasterDataCache.sCacheTypeInfo info, bool isDelete)
	{
		bool flag;
		long masterTimestamp = AppApplicationManager.GetMasterTimestamp(AppMasterDataCache.MasterTableNameTable[(int)info.type], out flag);
		if (info.cache_info.update_time == masterTimestamp)
		{
			return true;
		}
		if (!isDelete)
		{
			return false;
		}
		AppMasterDataCache.DeleteCacheTypeInfo(info.type);
		return false;
	}

	/// <summary>
	/// The key is [WaveList, wave_id, quest_id]. All wave keys begin with a sub-kind from
	/// AppWaveMasterDataCache.eType, so the three wave lookups share the single Wave entry without
	/// colliding. The helper unwraps the record into a list.
	/// </summary>
	public List<AppWaveMasterData> GetWaveMasterDataList(int wave_id, int quest_id)
	{
		if (AppMasterDataCache.m_wave_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(AppWaveMasterDataCache.eType.WaveList);
		param_info.param.Add(wave_id);
		param_info.param.Add(quest_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.Wave, param_info, AppMasterDataCache.m_wave_master_cache);
		return (List<AppWaveMasterData>)AppMasterDataCache.m_wave_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// The key is [Wave, wave_id].
	/// </summary>
	public AppWaveMasterData GetWaveMasterData(int wave_id)
	{
		if (AppMasterDataCache.m_wave_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(AppWaveMasterDataCache.eType.Wave);
		param_info.param.Add(wave_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.Wave, param_info, AppMasterDataCache.m_wave_master_cache);
		return (AppWaveMasterData)AppMasterDataCache.m_wave_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// The key is [Examiner, examiner_id, cooktheme_id], where Examiner is the wave helper's
	/// sub-kind, not this class's eType.Examiner.
	/// </summary>
	public AppWaveMasterData GetWaveMasterData(int examiner_id, int cooktheme_id)
	{
		if (AppMasterDataCache.m_wave_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(AppWaveMasterDataCache.eType.Examiner);
		param_info.param.Add(examiner_id);
		param_info.param.Add(cooktheme_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.Wave, param_info, AppMasterDataCache.m_wave_master_cache);
		return (AppWaveMasterData)AppMasterDataCache.m_wave_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// Uses the same key as GetWaveMasterDataList, so a later Get with the same ids finds this
	/// list. Returns false if that key is already active.
	/// </summary>
	public bool SetWaveMasterDataList(int wave_id, int quest_id, List<AppWaveMasterData> list)
	{
		if (AppMasterDataCache.m_wave_master_cache == null)
		{
			return false;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(AppWaveMasterDataCache.eType.WaveList);
		param_info.param.Add(wave_id);
		param_info.param.Add(quest_id);
		return this.SetMasterData(AppMasterDataCache.eType.Wave, param_info, list, AppMasterDataCache.m_wave_master_cache);
	}

	/// <summary>
	/// Releases the reference that a GetWaveMasterDataList call with the same ids took.
	/// </summary>
	public void DeleteWaveMasterDataList(int wave_id, int quest_id)
	{
		if (AppMasterDataCache.m_wave_master_cache == null)
		{
			return;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(AppWaveMasterDataCache.eType.WaveList);
		param_info.param.Add(wave_id);
		param_info.param.Add(quest_id);
		this.DeleteMasterData(AppMasterDataCache.eType.Wave, param_info, AppMasterDataCache.m_wave_master_cache);
	}

	/// <summary>
	/// Releases the reference taken by GetWaveMasterData(wave_id).
	/// </summary>
	public void DeleteWaveMasterData(int wave_id)
	{
		if (AppMasterDataCache.m_wave_master_cache == null)
		{
			return;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(AppWaveMasterDataCache.eType.Wave);
		param_info.param.Add(wave_id);
		this.DeleteMasterData(AppMasterDataCache.eType.Wave, param_info, AppMasterDataCache.m_wave_master_cache);
	}

	/// <summary>
	/// Releases the reference taken by GetWaveMasterData(examiner_id, cooktheme_id).
	/// </summary>
	public void DeleteWaveMasterData(int examiner_id, int cooktheme_id)
	{
		if (AppMasterDataCache.m_wave_master_cache == null)
		{
			return;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(AppWaveMasterDataCache.eType.Examiner);
		param_info.param.Add(examiner_id);
		param_info.param.Add(cooktheme_id);
		this.DeleteMasterData(AppMasterDataCache.eType.Wave, param_info, AppMasterDataCache.m_wave_master_cache);
	}

	/// <summary>
	/// The key is the theme id alone.
	/// </summary>
	public AppCookthemeMasterData GetCookThemeMasterData(int cooktheme_id)
	{
		if (AppMasterDataCache.m_cook_theme_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(cooktheme_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.Cooktheme, param_info, AppMasterDataCache.m_cook_theme_master_cache);
		return (AppCookthemeMasterData)AppMasterDataCache.m_cook_theme_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// The key holds three ids in a fixed order: unit dish, unit and cook theme. The helper unwraps
	/// the record into a list.
	/// </summary>
	public List<AppUnitDishMasterData> GetUnitDishMasterData(int unit_dish_id, int unit_id, int cooktheme_id)
	{
		if (AppMasterDataCache.m_unit_dish_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(unit_dish_id);
		param_info.param.Add(unit_id);
		param_info.param.Add(cooktheme_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.UnitDish, param_info, AppMasterDataCache.m_unit_dish_master_cache);
		return (List<AppUnitDishMasterData>)AppMasterDataCache.m_unit_dish_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// The key is the dish id alone.
	/// </summary>
	public AppDishMasterData GetDishMasterData(int dish_id)
	{
		if (AppMasterDataCache.m_dish_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(dish_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.Dish, param_info, AppMasterDataCache.m_dish_master_cache);
		return (AppDishMasterData)AppMasterDataCache.m_dish_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// The key is the examiner id alone.
	/// </summary>
	public AppExaminerMasterData GetExaminerMasterData(int examiner_id)
	{
		if (AppMasterDataCache.m_examiner_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(examiner_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.Examiner, param_info, AppMasterDataCache.m_examiner_master_cache);
		return (AppExaminerMasterData)AppMasterDataCache.m_examiner_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// Returns null when the helper is missing or the array is empty. Otherwise there is one
	/// single-id key per element, results follow input order, and each element adds one reference.
	/// </summary>
	public List<AppPieceMasterData> GetPieceMasterData(int[] piece_id_list)
	{
		if (AppMasterDataCache.m_piece_master_cache == null)
		{
			return null;
		}
		if (piece_id_list.Length <= 0)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo[] array = new AppMasterDataCache.sParameterInfo[piece_id_list.Length];
		for (int i = 0; i < piece_id_list.Length; i++)
		{
			AppMasterDataCache.sParameterInfo sParameterInfo = default(AppMasterDataCache.sParameterInfo);
			sParameterInfo.param = new List<object>();
			sParameterInfo.param.Add(piece_id_list[i]);
			array[i] = sParameterInfo;
		}
		AppMasterInfoBase[] masterDataList = this.GetMasterDataList(AppMasterDataCache.eType.Piece, array, AppMasterDataCache.m_piece_master_cache);
		if (masterDataList == null)
		{
			return null;
		}
		List<AppPieceMasterData> list = new List<AppPieceMasterData>();
		for (int j = 0; j < masterDataList.Length; j++)
		{
			list.Add((AppPieceMasterData)AppMasterDataCache.m_piece_master_cache.GetMasterData(masterDataList[j]));
		}
		return list;
	}

	/// <summary>
	/// Same batching as GetPieceMasterData, against the Unit entry.
	/// </summary>
	public List<AppUnitMasterData> GetUnitMasterData(int[] unit_id_list)
	{
		if (AppMasterDataCache.m_unit_master_cache == null)
		{
			return null;
		}
		if (unit_id_list.Length <= 0)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo[] array = new AppMasterDataCache.sParameterInfo[unit_id_list.Length];
		for (int i = 0; i < unit_id_list.Length; i++)
		{
			AppMasterDataCache.sParameterInfo sParameterInfo = default(AppMasterDataCache.sParameterInfo);
			sParameterInfo.param = new List<object>();
			sParameterInfo.param.Add(unit_id_list[i]);
			array[i] = sParameterInfo;
		}
		AppMasterInfoBase[] masterDataList = this.GetMasterDataList(AppMasterDataCache.eType.Unit, array, AppMasterDataCache.m_unit_master_cache);
		if (masterDataList == null)
		{
			return null;
		}
		List<AppUnitMasterData> list = new List<AppUnitMasterData>();
		for (int j = 0; j < masterDataList.Length; j++)
		{
			list.Add((AppUnitMasterData)AppMasterDataCache.m_unit_master_cache.GetMasterData(masterDataList[j]));
		}
		return list;
	}

	/// <summary>
	/// Single-id form that shares keys with the batch overload, so both count against the same
	/// records.
	/// </summary>
	public AppUnitMasterData GetUnitMasterData(int unit_id)
	{
		if (AppMasterDataCache.m_unit_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(unit_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.Unit, param_info, AppMasterDataCache.m_unit_master_cache);
		return (AppUnitMasterData)AppMasterDataCache.m_unit_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// Releases one reference taken by either GetUnitMasterData overload for this id.
	/// </summary>
	public void DeleteUnitMasterData(int unit_id)
	{
		if (AppMasterDataCache.m_unit_master_cache == null)
		{
			return;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(unit_id);
		this.DeleteMasterData(AppMasterDataCache.eType.Unit, param_info, AppMasterDataCache.m_unit_master_cache);
	}

	/// <summary>
	/// Same batching as GetPieceMasterData, against the Ability entry.
	/// </summary>
	public List<AppAbilityMasterData> GetAbilityMasterData(int[] ability_id_list)
	{
		if (AppMasterDataCache.m_ability_master_cache == null)
		{
			return null;
		}
		if (ability_id_list.Length <= 0)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo[] array = new AppMasterDataCache.sParameterInfo[ability_id_list.Length];
		for (int i = 0; i < ability_id_list.Length; i++)
		{
			AppMasterDataCache.sParameterInfo sParameterInfo = default(AppMasterDataCache.sParameterInfo);
			sParameterInfo.param = new List<object>();
			sParameterInfo.param.Add(ability_id_list[i]);
			array[i] = sParameterInfo;
		}
		AppMasterInfoBase[] masterDataList = this.GetMasterDataList(AppMasterDataCache.eType.Ability, array, AppMasterDataCache.m_ability_master_cache);
		if (masterDataList == null)
		{
			return null;
		}
		List<AppAbilityMasterData> list = new List<AppAbilityMasterData>();
		for (int j = 0; j < masterDataList.Length; j++)
		{
			list.Add((AppAbilityMasterData)AppMasterDataCache.m_ability_master_cache.GetMasterData(masterDataList[j]));
		}
		return list;
	}

	/// <summary>
	/// Single-id form sharing keys with the batch overload.
	/// </summary>
	public AppAbilityMasterData GetAbilityMasterData(int ability_id)
	{
		if (AppMasterDataCache.m_ability_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(ability_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.Ability, param_info, AppMasterDataCache.m_ability_master_cache);
		return (AppAbilityMasterData)AppMasterDataCache.m_ability_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// The key is the quest id alone.
	/// </summary>
	public AppQuestMasterData GetQuestMasterData(int quest_id)
	{
		if (AppMasterDataCache.m_quest_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(quest_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.Quest, param_info, AppMasterDataCache.m_quest_master_cache);
		return (AppQuestMasterData)AppMasterDataCache.m_quest_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// The key comes from master.GetId(), matching the key GetQuestMasterData builds. Returns false
	/// for a null master or an id that is already active.
	/// </summary>
	public bool SetQuestMasterData(AppQuestMasterData master)
	{
		if (AppMasterDataCache.m_quest_master_cache == null)
		{
			return false;
		}
		if (master == null)
		{
			return false;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(master.GetId());
		return this.SetMasterData(AppMasterDataCache.eType.Quest, param_info, master, AppMasterDataCache.m_quest_master_cache);
	}

	/// <summary>
	/// Returns true whenever the helper exists, whether or not a record was released.
	/// </summary>
	public bool DeleteQuestMasterData(int quest_id)
	{
		if (AppMasterDataCache.m_quest_master_cache == null)
		{
			return false;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(quest_id);
		this.DeleteMasterData(AppMasterDataCache.eType.Quest, param_info, AppMasterDataCache.m_quest_master_cache);
		return true;
	}

	/// <summary>
	/// The key is the id alone.
	/// </summary>
	public AppQuestChMasterData GetQuestChMasterData(int quest_ch_id)
	{
		if (AppMasterDataCache.m_quest_ch_master_cache == null)
		{
			return null;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(quest_ch_id);
		AppMasterInfoBase data = this.GetMasterData(AppMasterDataCache.eType.QuestCh, param_info, AppMasterDataCache.m_quest_ch_master_cache);
		return (AppQuestChMasterData)AppMasterDataCache.m_quest_ch_master_cache.GetMasterData(data);
	}

	/// <summary>
	/// Same rules as SetQuestMasterData, against the QuestCh entry.
	/// </summary>
	public bool SetQuestChMasterData(AppQuestChMasterData master)
	{
		if (AppMasterDataCache.m_quest_ch_master_cache == null)
		{
			return false;
		}
		if (master == null)
		{
			return false;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(master.GetId());
		return this.SetMasterData(AppMasterDataCache.eType.QuestCh, param_info, master, AppMasterDataCache.m_quest_ch_master_cache);
	}

	/// <summary>
	/// Returns true whenever the helper exists, whether or not a record was found.
	/// </summary>
	public bool DeleteQuestChMasterData(int quest_ch_id)
	{
		if (AppMasterDataCache.m_quest_ch_master_cache == null)
		{
			return false;
		}
		AppMasterDataCache.sParameterInfo param_info = default(AppMasterDataCache.sParameterInfo);
		param_info.param = new List<object>();
		param_info.param.Add(quest_ch_id);
		this.DeleteMasterData(AppMasterDataCache.eType.QuestCh, param_info, AppMasterDataCache.m_quest_ch_master_cache);
		return true;
	}
}
