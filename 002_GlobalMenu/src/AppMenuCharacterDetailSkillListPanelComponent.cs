/*
 * Shows a unit's support-skill slots as a scrolling list with up and down arrows. Initialize
 * stores the settings, activates the object and builds one panel entry per slot. It passes these
 * as an array to a reused AppMenuCharacterDetailSkillListInterface, which then drives the table
 * view. The arrows start hidden, and Update sets them every frame from the table's row visibility.
 * Release and ResetList both reset the table and differ only in the flag they pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMenuCharacterDetailSkillListPanelComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public struct sSettingInfo
	{
		public int gpPri;

		public int btnPri;

		public AppStateInfo.stUnitDetailInfo unitDetailInfo;

		public List<AppSkillUserData> supportSkillData;

		public aeList<AppStateInfo.stAbilityInfo> abilityInfoList;

		public void Set(AppMenuCharacterDetailSkillListPanelComponent.sSettingInfo info)
		{
			this.gpPri = info.gpPri;
			this.btnPri = info.btnPri;
			this.unitDetailInfo = info.unitDetailInfo;
			this.supportSkillData = info.supportSkillData;
			this.abilityInfoList = info.abilityInfoList;
		}
	}

	[SerializeField]
	private aeUITableViewComponent LIST_COM;

	[SerializeField]
	private GameObject ARROW_UP_OBJ;

	[SerializeField]
	private GameObject ARROW_DW_OBJ;

	private AppMenuCharacterDetailSkillListPanelComponent.sSettingInfo m_setting_info;

	private AppMenuCharacterDetailSkillListInterface m_skill_list_interface;

	public void Release()
	{
		if (this.LIST_COM != null)
		{
			this.LIST_COM.Reset(true);
		}
	}

	private void Update()
	{
		this.UpdateArrow();
	}

	private void UpdateArrow()
	{
		if (this.ARROW_UP_OBJ == null)
		{
			return;
		}
		if (this.ARROW_DW_OBJ == null)
		{
			return;
		}
		if (this.LIST_COM == null)
		{
			return;
		}
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		// Each arrow shows while the table reports rows hidden past its end; nothing is updated
		// while the object is inactive in the hierarchy.
		this.ARROW_UP_OBJ.SetActive(this.LIST_COM.IsInvisibleRowMin(0f));
		this.ARROW_DW_OBJ.SetActive(this.LIST_COM.IsInvisibleRowMax(0f));
	}

	public bool Initialize(AppMenuCharacterDetailSkillListPanelComponent.sSettingInfo info)
	{
		// All three serialized references must be set; otherwise nothing is stored or built.
		if (this.LIST_COM == null || this.ARROW_UP_OBJ == null || this.ARROW_DW_OBJ == null)
		{
			return false;
		}
		this.m_setting_info.Set(info);
		base.gameObject.SetActive(true);
		if (!this.InitSkillList())
		{
			return false;
		}
		this.ARROW_UP_OBJ.SetActive(false);
		this.ARROW_DW_OBJ.SetActive(false);
		return true;
	}

	private bool InitSkillList()
	{
		if (this.m_skill_list_interface == null)
		{
			this.m_skill_list_interface = new AppMenuCharacterDetailSkillListInterface();
		}
		List<AppMenuCharacterDetailSkillPanelComponent.sSettingInfo> list = new List<AppMenuCharacterDetailSkillPanelComponent.sSettingInfo>();
		AppMenuCharacterDetailSkillPanelComponent.sSettingInfo item = default(AppMenuCharacterDetailSkillPanelComponent.sSettingInfo);
		// Slots below abilityNumMax are never locked. abilityNumMaxBy is the total number of slots
		// drawn, and the slots between the two counts are drawn locked.
		int abilityNumMax = this.m_setting_info.unitDetailInfo.unitInfo.unitData.GetAbilityNumMax();
		int abilityNumMaxBy = this.m_setting_info.unitDetailInfo.unitInfo.unitData.GetAbilityNumMaxBy(int.MaxValue);
		int[] abilitySlotLimitBreakNum = AppModuleUnitHelper.GetAbilitySlotLimitBreakNum(this.m_setting_info.unitDetailInfo.unitInfo.unitData);
		int num;
		// Example with abilityNumMax 3, abilityNumMaxBy 5 and two support skills: slots 0 and 1
		// get the skills, slot 2 is an empty open slot, and slots 3 and 4 are locked.
		for (int i = 0; i < abilityNumMaxBy; i++)
		{
			// The same struct is reused; List.Add stores a copy, so Clear is needed to keep one
			// slot's fields out of the next.
			item.Clear();
			item.type = AppMenuCharacterDetailSkillPanelComponent.eSkillType.Support;
			if (i < this.m_setting_info.supportSkillData.Count)
			{
				item.data = this.m_setting_info.supportSkillData[i];
				num = this.GetAbilityIconInfoIndex(item.data);
				if (num < 0)
				{
					// A support skill with no matching ability info aborts the whole build with
					// false.
					return false;
				}
				item.abilityInfo = this.m_setting_info.abilityInfoList[num];
			}
			else if (i >= abilityNumMax)
			{
				item.isLock = true;
				// limitNum is how many more limit breaks the slot needs: with a requirement of 2
				// and a current count of 1, it is 1.
				item.limitNum = abilitySlotLimitBreakNum[i] - this.m_setting_info.unitDetailInfo.unitInfo.unitData.GetLimitBreakNum();
			}
			list.Add(item);
		}
		// With zero slots the table is never initialized and only the scroll bar is hidden.
		if (list.Count <= 0)
		{
			if (this.LIST_COM.verticalScrollBar != null)
			{
				this.LIST_COM.verticalScrollBar.alpha = 0f;
			}
			return true;
		}
		AppUIHelper.InitReuseTableViewParam(this.LIST_COM);
		AppMenuCharacterDetailSkillListInterface.sSettingInfo info = default(AppMenuCharacterDetailSkillListInterface.sSettingInfo);
		info.gpPri = this.m_setting_info.gpPri;
		// btnPri becomes the base priority from which each row derives its two button priorities.
		info.pri = this.m_setting_info.btnPri;
		info.skillPanelList = list.ToArray();
		info.iconPath = "Prefabs/Menu/CharacterDetail/SkillDetailPanel";
		this.m_skill_list_interface.Initialize(info);
		aeUITableViewComponent.stSetting tableViewSettingInfo = default(aeUITableViewComponent.stSetting);
		tableViewSettingInfo.target = this.m_skill_list_interface;
		if (!this.LIST_COM.Initialize(tableViewSettingInfo, true))
		{
			return false;
		}
		if (this.LIST_COM.verticalScrollBar != null)
		{
			this.LIST_COM.verticalScrollBar.alpha = 0f;
		}
		return true;
	}

	private int GetAbilityIconInfoIndex(AppSkillUserData skill)
	{
		if (this.m_setting_info.abilityInfoList == null)
		{
			return -1;
		}
		// This is a linear search that returns the first index whose skill id matches. Entries
		// without ability data or skill user data are skipped, and -1 means there is no list or no
		// match.
		for (int i = 0; i < this.m_setting_info.abilityInfoList.GetCount(); i++)
		{
			AppStateInfo.stAbilityInfo stAbilityInfo = this.m_setting_info.abilityInfoList[i];
			if (stAbilityInfo.abilityData != null)
			{
				AppSkillUserData skillUserData = this.m_setting_info.abilityInfoList[i].abilityData.GetSkillUserData();
				if (skillUserData != null)
				{
					if (skillUserData.GetSkillId() == skill.GetSkillId())
					{
						return i;
					}
				}
			}
		}
		return -1;
	}

	public void ResetList()
	{
		if (this.LIST_COM == null)
		{
			return;
		}
		this.LIST_COM.Reset(false);
	}

	public void SetDefault()
	{
		if (this.ARROW_UP_OBJ != null)
		{
			this.ARROW_UP_OBJ.SetActive(false);
		}
		if (this.ARROW_DW_OBJ != null)
		{
			this.ARROW_DW_OBJ.SetActive(false);
		}
	}

	public override void OnShow()
	{
		base.gameObject.SetActive(true);
	}

	public override void OnHide()
	{
		base.gameObject.SetActive(false);
	}
}
