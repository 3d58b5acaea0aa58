/*
 * Builds a queue of auto-enhancement presentations for units and abilities, then plays them one
 * after another through the shared AppModuleGimmickAutoEnhanceComponent. Prepare walks the given
 * item list and drops duplicates and items of other kinds. For each unit or ability whose add
 * count grew, it records the before state, the after state from the user's current list, and one
 * material entry per added count. One Prepare overload compares against the communication update
 * and insert lists from AppApplicationManager; the other compares against pre-battle snapshots and
 * allocates before-data copies that this object frees in Dispose. Play starts the chain: Next
 * hands the current entry to the component with itself as the end callback, and the OnEnd callback
 * fires when Next runs past the last entry.
 */
using System.Collections.Generic;

/// <summary>
/// 自動強化処理panelのラッパークラス
/// </summary>
public class AppModuleGimmickAutoEnhance : aeBase
{
	/// <summary>
	/// 自動強化情報
	/// </summary>
	private struct stInfo
	{
		/// <summary>
		/// A non-null value here is what makes Next choose the unit presentation instead of the
		/// ability one.
		/// </summary>
		public AppUnitUserData base_unit_before_data;
		public AppUnitUserData base_unit_after_data;
		/// <summary>
		/// Holds one element per added count, and every element points at the same material object
		/// built by the getter.
		/// </summary>
		public AppUnitUserData[] material_unit_data;

		/// <summary>
		/// Left null for unit entries, and the unit fields are left null for ability entries.
		/// </summary>
		public AppAbilityUserData base_ability_before_data;
		public AppAbilityUserData base_ability_after_data;
		public AppAbilityUserData[] material_ability_data;

		public UIAtlas atlas;

		/// <summary>
		/// Drops references only and disposes nothing.
		/// </summary>
		public void Clear()
		{
			base_unit_before_data = null;
			base_unit_after_data = null;
			material_unit_data = null;

			base_ability_before_data = null;
			base_ability_after_data = null;

			material_ability_data = null;

			atlas = null;
		}
	}
	/// <summary>
	/// Built by Prepare and consumed in order by Next; m_current_index is the entry that the next
	/// call to Next will play.
	/// </summary>
	private aeList<stInfo> m_list;
	private int m_current_index;

	/// <summary>
	/// 自動強化対象アイテム情報
	/// </summary>
	public struct stItemInfo
	{
		public int			item_type;
		public int			item_id;
		public UIAtlas		item_atlas;

		public void Clear()
		{
			// -1 matches neither the unit kind nor the ability kind, so Prepare skips a cleared
			// item.
			item_type = -1;
			item_id = -1;
			item_atlas = null;
		}
	}
	/// <summary>
	/// The list passed to Prepare is kept as is, and Dispose clears and disposes it, so the caller
	/// must not keep using it afterwards.
	/// </summary>
	private aeList<stItemInfo>  m_item_info;

	/// <summary>
	/// 自動強化終了時処理デリゲート型
	/// </summary>
	public delegate void OnEnd();
	private OnEnd m_callback;

	// 戦闘の強化で実体同じものを参照されて怪しくなるのでコピー
	private List<AppUnitUserData>		m_auto_enhance_unit_lsit;
	/// <summary>
	/// Only the before-data copies made by the battle-result getters are tracked here for Dispose;
	/// material objects and communication-list entries are not.
	/// </summary>
	private List<AppAbilityUserData>	m_auto_enhance_ability_lsit;

	//-----------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppModuleGimmickAutoEnhance() { }

	public override void Dispose()
	{
		base.Dispose();

		if (m_list != null)
		{
			for (int i = 0; i < m_list.GetCount(); ++i)
			{
				m_list[i].Clear();
			}
			m_list.Dispose();
			m_list = null;
		}

		if (m_item_info != null)
		{
			for (int i = 0; i < m_item_info.GetCount(); ++i)
			{
				m_item_info[i].Clear();
			}
			m_item_info.Dispose();
			m_item_info = null;
		}

		// Each tracked copy is released with AppDataUtil.DisposeData before the list itself is
		// dropped.
		if (m_auto_enhance_unit_lsit != null)
		{
			for (int i = 0; i <m_auto_enhance_unit_lsit.Count;++i)
			{
				AppDataUtil.DisposeData(m_auto_enhance_unit_lsit[i]);
				m_auto_enhance_unit_lsit[i] = null;
			}
			m_auto_enhance_unit_lsit.Clear();
			m_auto_enhance_unit_lsit = null;
		}

		if (m_auto_enhance_ability_lsit != null)
		{
			for (int i = 0; i < m_auto_enhance_ability_lsit.Count; ++i)
			{
				AppDataUtil.DisposeData(m_auto_enhance_ability_lsit[i]);
				m_auto_enhance_ability_lsit[i] = null;
			}
			m_auto_enhance_ability_lsit.Clear();
			m_auto_enhance_ability_lsit = null;
		}

		m_callback = null;
	}

	/// <summary>
	/// 準備処理
	/// </summary>
	public bool Prepare( aeList<stItemInfo> item_list ,OnEnd callback = null)
	{
		// A null list fails without changing any state; otherwise the callback, item list and
		// queue are overwritten without disposing earlier ones.
		if(item_list == null)
		{
			return false;
		}

		m_callback = callback;
		m_item_info = item_list;

		m_list = new aeList<stInfo>(32);

		m_current_index = 0;
		foreach (stItemInfo item in item_list)
		{
			if (item.item_type == (int)AppDataConst.eItemKind.Unit)
			{
				stInfo info = new stInfo();
				// IsOmit runs before the lookup so that a repeated id is dropped; for example, two
				// unit items with id 5 yield one entry.
				if(!IsOmit(item) && GetUnitInfo(item.item_id, item.item_atlas, ref info))
				{
					m_list.Add(info);
				}
			}
			else if (item.item_type == (int)AppDataConst.eItemKind.Ability)
			{
				stInfo info = new stInfo();
				if (!IsOmit(item) && GetAbilityInfo(item.item_id, item.item_atlas, ref info))
				{
					m_list.Add(info);
				}
			}
		}

		// False means nothing qualified. Play would then invoke the callback at once.
		return m_list.GetCount() > 0;
	}

	/// <summary>
	/// 準備処理
	/// </summary>
	public bool Prepare(aeList<stItemInfo> item_list, List<stBattleResultData.stPreUnit> pre_unit, List<stBattleResultData.stPreAbility> pre_ability, OnEnd callback = null)
	{
		// Same flow, but before-states come from pre-battle snapshots instead of the communication
		// lists.
		if (item_list == null)
		{
			return false;
		}

		m_callback = callback;
		m_item_info = item_list;
		m_list = new aeList<stInfo>(32);

		m_current_index = 0;
		foreach (stItemInfo item in item_list)
		{
			if (item.item_type == (int)AppDataConst.eItemKind.Unit)
			{
				stInfo info = new stInfo();
				if (!IsOmit(item) && GetUnitInfo(item.item_id, item.item_atlas, pre_unit, ref info))
				{
					m_list.Add(info);
				}
			}
			else if (item.item_type == (int)AppDataConst.eItemKind.Ability)
			{
				stInfo info = new stInfo();
				if (!IsOmit(item) && GetAbilityInfo(item.item_id, item.item_atlas, pre_ability, ref info))
				{
					m_list.Add(info);
				}
			}
		}

		return m_list.GetCount() > 0;
	}

	/// <summary>
	/// 表示省略チェック
	/// </summary>
	bool IsOmit(stItemInfo item)
	{
		// Returns true while no queue exists yet.
		if (m_list == null)
		{
			return true;
		}

		// With an empty queue the loop never runs and the result is false, so the first item of
		// each kind always passes. The default case only rejects when at least one entry exists,
		// and Prepare never passes other kinds here.
		for (int i = 0; i < m_list.GetCount(); ++i)
		{
			switch (item.item_type)
			{
				case (int)AppDataConst.eItemKind.Unit:
					// Ability entries have null unit before-data, so they never match here.
					if (m_list[i].base_unit_before_data != null)
					{
						if (m_list[i].base_unit_before_data.GetUnitId() == item.item_id)
						{
							return true;
						}
					}
					break;

				case (int)AppDataConst.eItemKind.Ability:
					if (m_list[i].base_ability_before_data != null)
					{
						if (m_list[i].base_ability_before_data.GetAbilityId() == item.item_id)
						{
							return true;
						}
					}
					break;

				default:
					return true;
			}

		}

		return false;
	}

	/// <summary>
	/// 表示情報取得
	/// </summary>
	bool GetUnitInfo(int unit_id, UIAtlas unit_atlas, ref stInfo info)
	{

		// Finds the unit in the user's current list, then checks the update list before the insert
		// list; the first matching id in either decides the result.
		List<AppUnitUserData> unit_List = AppApplicationManager.GetUserDataInstance().GetUnitList();
		List<AppUnitUserData> upd_list = AppApplicationManager.GetComUpdUnitUserDataList();
		List<AppUnitUserData> ins_list = AppApplicationManager.GetComInsUnitUserDataList();

		for (int i = 0; i < unit_List.Count; ++i)
		{
			if (unit_List[i].GetUnitId() != unit_id)
			{
				continue;
			}

			for (int j = 0; j < upd_list.Count; ++j)
			{
				if (upd_list[j].GetUnitId() == unit_List[i].GetUnitId())
				{
					// Example: a current add count of 5 against 2 in the update list gives 3
					// materials. Zero or less returns false without consulting the insert list.
					int add_material_num = unit_List[i].GetAddNum() - upd_list[j].GetAddNum();
					if (add_material_num > 0)
					{
						info.base_unit_before_data = upd_list[j];
						info.base_unit_after_data = unit_List[i];

						AppUnitUserData[] material_data = new AppUnitUserData[add_material_num];
						// This single object is shared by all material slots: level 1, add count
						// 0, with values filled from master data.
						AppUnitUserData material_base_data = new AppUnitUserData();
						material_base_data.SetUnitId(unit_List[i].GetUnitId());
						material_base_data.SetLevel(1);
						material_base_data.SetAddNum(0);
						material_base_data.ReflectFromMasterData();
						for (int k = 0; k < add_material_num; ++k)
						{
							material_data[k] = material_base_data;
						}
						info.material_unit_data = material_data;

						info.atlas = unit_atlas;

						return true;
					}

					return false;
				}
			}

			// The insert-list case treats the unit as newly obtained. The before state is a fresh
			// level-1, add-0 unit, and every counted addition becomes a material; an add count of
			// 3 gives 3 materials.
			for (int j = 0; j < ins_list.Count; ++j)
			{
				if (ins_list[j].GetUnitId() == unit_List[i].GetUnitId())
				{
					int add_material_num = unit_List[i].GetAddNum();
					if (add_material_num > 0)
					{

						AppUnitUserData base_data = new AppUnitUserData();
						base_data.SetUnitId(unit_List[i].GetUnitId());
						base_data.SetLevel(1);
						base_data.SetAddNum(0);
						base_data.ReflectFromMasterData();

						info.base_unit_before_data = base_data;
						info.base_unit_after_data = unit_List[i];

						AppUnitUserData[] material_data = new AppUnitUserData[add_material_num];
						for (int k = 0; k < add_material_num; ++k)
						{
							// The same base_data object serves as the before state and as every
							// material element.
							material_data[k] = base_data;
						}
						info.material_unit_data = material_data;

						info.atlas = unit_atlas;

						return true;
					}

					return false;
				}
			}
		}

		// Reached when the unit is missing from the user list or from both communication lists.
		return false;
	}

	/// <summary>
	/// 表示情報取得
	/// </summary>
	bool GetAbilityInfo(int ability_id, UIAtlas ability_atlas, ref stInfo info)
	{
		List<AppAbilityUserData> ability_List = AppApplicationManager.GetUserDataInstance().GetAbilityList();
		List <AppAbilityUserData> upd_list = AppApplicationManager.GetComUpdAbilityUserDataList();
		List<AppAbilityUserData> ins_list = AppApplicationManager.GetComInsAbilityUserDataList();

		for (int i = 0; i < ability_List.Count; ++i)
		{
			if (ability_List[i].GetAbilityId() != ability_id)
			{
				continue;
			}

			for (int j = 0; j < upd_list.Count; ++j)
			{
				// Abilities must also match on user ability id, which separates several owned
				// copies of one ability; units match on unit id alone.
				if (upd_list[j].GetAbilityId() == ability_List[i].GetAbilityId() && upd_list [j].GetUserAbilityId () == ability_List [i].GetUserAbilityId ())
				{
					int add_material_num = ability_List[i].GetAddNum() - upd_list[j].GetAddNum();
					if (add_material_num > 0)
					{
						info.base_ability_before_data = upd_list[j];
						info.base_ability_after_data = ability_List[i];

						AppAbilityUserData[] material_data = new AppAbilityUserData[add_material_num];
						AppAbilityUserData material_base_data = new AppAbilityUserData();
						material_base_data.SetAbilityId(ability_List[i].GetAbilityId());
						material_base_data.SetAddNum(0);
						material_base_data.ReflectFromMasterData();
						for (int k = 0; k < add_material_num; ++k)
						{
							material_data[k] = material_base_data;
						}
						info.material_ability_data = material_data;

						info.atlas = ability_atlas;

						return true;
					}

					return false;

				}
			}


			for (int j = 0; j < ins_list.Count; ++j)
			{

				if (ins_list[j].GetAbilityId() == ability_List[i].GetAbilityId() && ins_list[j].GetUserAbilityId() == ability_List[i].GetUserAbilityId())
				{
					// Newly inserted ability: all of its add count counts as materials.
					int add_material_num = ability_List[i].GetAddNum();
					if (add_material_num > 0)
					{
						AppAbilityUserData base_data = new AppAbilityUserData();
						base_data.SetAbilityId(ability_List[i].GetAbilityId());
						base_data.SetAddNum(0);
						base_data.ReflectFromMasterData();
						info.base_ability_before_data = base_data; ;
						info.base_ability_after_data = ability_List[i];

						AppAbilityUserData[] material_data = new AppAbilityUserData[add_material_num];
						for (int k = 0; k < add_material_num; ++k)
						{
							material_data[k] = base_data;
						}
						info.material_ability_data = material_data;

						info.atlas = ability_atlas;

						return true;
					}

					return false;
				}
			}
		}

		// Reached when the ability is missing from the user list or from both communication lists.
		return false;
	}

	/// <summary>
	/// 表示情報取得
	/// </summary>
	bool GetUnitInfo(int unit_id, UIAtlas unit_atlas, List<stBattleResultData.stPreUnit> pre_unit, ref stInfo info)
	{
		// The user list is fetched before the null check on pre_unit.
		List<AppUnitUserData> unit_List = AppApplicationManager.GetUserDataInstance().GetUnitList();

		if (pre_unit == null)
		{
			return false;
		}

		for (int i = 0; i < unit_List.Count; ++i)
		{
			if (unit_List[i].GetUnitId() != unit_id)
			{
				continue;
			}

			for (int j = 0; j < pre_unit.Count; ++j)
			{
				// Only the unit id is compared, and the first snapshot with that id decides the
				// result.
				if (pre_unit[j].unit_id == unit_List[i].GetUnitId())
				{
					int add_material_num = unit_List[i].GetAddNum() - pre_unit[j].add_num;
					if (add_material_num > 0)
					{

						//前のデータ
						AppUnitUserData base_data = new AppUnitUserData();
						// Copies the current unit, then restores the snapshot add count, so the
						// before-state differs from the current one only in add count and the
						// values derived from it.
						base_data.CopyFrom(unit_List[i]);
						base_data.SetAddNum(pre_unit[j].add_num);
						base_data.ReflectFromMasterData();
						if (m_auto_enhance_unit_lsit == null)
						{
							m_auto_enhance_unit_lsit = new List<AppUnitUserData>();
						}
						// Recorded so that Dispose frees this copy.
						m_auto_enhance_unit_lsit.Add(base_data);
						info.base_unit_before_data = base_data;
						info.base_unit_after_data = unit_List[i];


						AppUnitUserData[] material_data = new AppUnitUserData[add_material_num];
						AppUnitUserData material_base_data = new AppUnitUserData();
						material_base_data.SetUnitId(unit_List[i].GetUnitId());
						material_base_data.SetLevel(1);
						material_base_data.SetAddNum(0);
						material_base_data.ReflectFromMasterData();
						for (int k = 0; k < add_material_num; ++k)
						{
							material_data[k] = material_base_data;
						}
						info.material_unit_data = material_data;

						info.atlas = unit_atlas;

						return true;
					}

					return false;
				}
			}
		}

		// False when no user unit with this id has a matching snapshot.
		return false;
	}


	/// <summary>
	/// 表示情報取得
	/// </summary>
	bool GetAbilityInfo(int ability_id, UIAtlas ability_atlas, List<stBattleResultData.stPreAbility> pre_ability, ref stInfo info)
	{
		List<AppAbilityUserData> ability_List = AppApplicationManager.GetUserDataInstance().GetAbilityList();
		if (pre_ability == null)
		{
			return false;
		}

		for (int i = 0; i < ability_List.Count; ++i)
		{
			if (ability_List[i].GetAbilityId() != ability_id)
			{
				continue;
			}

			for (int j = 0; j < pre_ability.Count; ++j)
			{
				// Snapshots match on ability id only, not on user ability id.
				if (pre_ability[j].ability_id == ability_List[i].GetAbilityId())
				{
					int add_material_num = ability_List[i].GetAddNum() - pre_ability[j].add_num;
					if (add_material_num > 0)
					{
						AppAbilityUserData base_data = new AppAbilityUserData();
						// Same before-state technique as the unit path: copy the current ability,
						// restore the snapshot add count, then re-derive values from master data.
						base_data.CopyFrom(ability_List[i]);
						base_data.SetAddNum(pre_ability[j].add_num);
						base_data.ReflectFromMasterData();
						if(m_auto_enhance_ability_lsit == null)
						{
							m_auto_enhance_ability_lsit = new List<AppAbilityUserData>();
						}
						// Recorded so that Dispose frees this copy.
						m_auto_enhance_ability_lsit.Add(base_data);
						info.base_ability_before_data = base_data;
						info.base_ability_after_data = ability_List[i];

						AppAbilityUserData[] material_data = new AppAbilityUserData[add_material_num];
						AppAbilityUserData material_base_data = new AppAbilityUserData();
						material_base_data.SetAbilityId(ability_List[i].GetAbilityId());
						material_base_data.SetAddNum(0);
						material_base_data.ReflectFromMasterData();
						for (int k = 0; k < add_material_num; ++k)
						{
							material_data[k] = material_base_data;
						}
						info.material_ability_data = material_data;

						info.atlas = ability_atlas;

						return true;
					}

					return false;
				}
			}
		}

		// False when no user ability with this id has a matching snapshot.
		return false;
	}

	/// <summary>
	/// 再生
	/// </summary>
	public void	Play()
	{
		// Must follow Prepare. Without a queue, Next goes straight to the end branch and fires the
		// callback.
		Next();
	}

	/// <summary>
	/// 次の処理へ
	/// </summary>
	void	Next()
	{
		// Each call made after the last entry lands here and fires the callback again.
		if (m_list == null || m_current_index >= m_list.GetCount())
		{
			if(m_callback != null)
			{
				m_callback();
			}
			return;
		}

		AppModuleGimmickAutoEnhanceComponent cmp = AppModuleGimmickAutoEnhanceComponent.GetInstance();
		AppModuleGimmickAutoEnhanceComponent.stUnitInfo unit_info;
		AppModuleGimmickAutoEnhanceComponent.stAbilityInfo ability_info;

		if (m_list[m_current_index].base_unit_before_data != null)
		{
			unit_info = new AppModuleGimmickAutoEnhanceComponent.stUnitInfo();
			unit_info.base_before_data = m_list[m_current_index].base_unit_before_data;
			unit_info.base_after_data = m_list[m_current_index].base_unit_after_data;
			unit_info.material_data = m_list[m_current_index].material_unit_data;
			unit_info.atlas = m_list[m_current_index].atlas;
			// Passing Next as the end callback makes each finished presentation start the
			// following one.
			unit_info.func_end = Next;

			cmp.Prepare(unit_info);
		}
		else
		{
			ability_info = new AppModuleGimmickAutoEnhanceComponent.stAbilityInfo();
			ability_info.base_before_data = m_list[m_current_index].base_ability_before_data;
			ability_info.base_after_data = m_list[m_current_index].base_ability_after_data;
			ability_info.material_data = m_list[m_current_index].material_ability_data;
			ability_info.atlas = m_list[m_current_index].atlas;
			ability_info.func_end = Next;

			cmp.Prepare(ability_info);
		}

		// Advances after the hand-off, so the next call to Next picks up the following entry.
		m_current_index++;
	}

	public bool IsPlayEnd()
	{
		// A missing or empty queue counts as finished.
		if (m_list == null || m_list.GetCount() <= 0)
		{
			return true;
		}

		// Both checks are needed because the index is already past the last entry while its
		// presentation is still playing in the component.
		if (m_current_index >= m_list.GetCount() && AppModuleGimmickAutoEnhanceComponent.GetInstance().IsPlayEnd() == true)
		{
			return true;
		}

		return false;
	}
}
