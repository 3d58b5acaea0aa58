/*
 * Shows a unit's support-skill area: a row of slot icons plus a support skill list panel borrowed
 * from a shared object cache. InitFirst creates the button group that list rows register into,
 * including a long-press handler. Initialize stores the settings and activates the object. It then
 * builds or refreshes the child list with that group and a base priority, and sets the icon row,
 * returning false if either step fails. A long press on an ability icon passes that icon's
 * settings to the onSelAbiTap callback. Release resets the child list, returns its object to the
 * cache and deletes the group.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuCharacterDetailSpSkillPanelComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public struct sSettingInfo
	{
		public AppStateInfo.stUnitDetailInfo unitDetailInfo;

		public List<AppSkillUserData> supportSkillData;

		public aeList<AppStateInfo.stAbilityInfo> abilityInfoList;

		public AppMenuCharacterDetailSpSkillPanelComponent.OnSelPanel onSelPanel;

		public AppMenuCharacterDetailSpSkillPanelComponent.OnSelAbiLongTap onSelAbiTap;

		public void Set(AppMenuCharacterDetailSpSkillPanelComponent.sSettingInfo info)
		{
			this.unitDetailInfo = info.unitDetailInfo;
			this.supportSkillData = info.supportSkillData;
			this.abilityInfoList = info.abilityInfoList;
			this.onSelPanel = info.onSelPanel;
			this.onSelAbiTap = info.onSelAbiTap;
		}
	}

	public delegate void OnSelAbiLongTap(AppMenuAbilityIcon.sSettingInfo settingInfo);

	public delegate void OnSelPanel();

	private enum eButtonID
	{
		/// <summary>
		/// Base priority for list rows; each row takes two consecutive priorities starting here.
		/// </summary>
		SkillPanel = 10
	}

	[SerializeField]
	private aeNGUISpriteExtend[] SKILL_ICON_LIST;

	private AppMenuCharacterDetailSpSkillPanelComponent.sSettingInfo m_setting_info;

	private GameObject m_support_skill_list_panel_obj;

	private AppMenuCharacterDetailSkillListPanelComponent m_support_skill_list_panel_com;

	public void Release()
	{
		if (this.m_support_skill_list_panel_com != null)
		{
			this.m_support_skill_list_panel_com.Release();
			this.m_support_skill_list_panel_com = null;
		}
		if (this.m_support_skill_list_panel_obj != null)
		{
			// The object is detached from this panel before going back to the shared cache. Both
			// references are cleared, so the next InitSkillList fetches the object again.
			this.m_support_skill_list_panel_obj.transform.parent = null;
			AppShareCacheObject.Instance().DeleteObject(this.m_support_skill_list_panel_obj);
			this.m_support_skill_list_panel_obj = null;
		}
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.CharacterDetailAbiTab);
	}

	private void Update()
	{
	}

	public override void InitFirst(object data = null)
	{
		this.InitButtonEvent();
	}

	public bool Initialize(AppMenuCharacterDetailSpSkillPanelComponent.sSettingInfo info)
	{
		this.m_setting_info.Set(info);
		base.gameObject.SetActive(true);
		// The && short-circuits, so the icon row is left untouched when the list fails.
		return this.InitSkillList() && this.InitSkillIconList();
	}

	private void InitButtonEvent()
	{
		// Group 136 is deleted here when IsRegistGroupPri reports it registered, before being created
		// again with a 0.6 second long-press threshold.
		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.CharacterDetailAbiTab))
		{
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.CharacterDetailAbiTab);
		}
		AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.CharacterDetailAbiTab, new AppButtonEvent.OnSelect(this.OnSelectButton), new AppButtonEvent.OnLongPress(this.OnSelectLongTapButton), 0.6f);
	}

	private bool InitSkillList()
	{
		// The object is fetched and parented only once. Later Initialize calls re-feed the same
		// child with new data.
		if (this.m_support_skill_list_panel_obj == null)
		{
			this.m_support_skill_list_panel_obj = AppShareCacheObject.Instance().GetObject("Prefabs/Menu/CharacterDetail/SupportSkillList");
			if (this.m_support_skill_list_panel_obj == null)
			{
				return false;
			}
			this.m_support_skill_list_panel_obj.SetActive(true);
			this.m_support_skill_list_panel_com = this.m_support_skill_list_panel_obj.GetComponent<AppMenuCharacterDetailSkillListPanelComponent>();
			if (this.m_support_skill_list_panel_com == null)
			{
				return false;
			}
			// The child's arrows are hidden up front. Its local position and scale are reset so it
			// sits at this panel's origin whatever transform it had in the cache.
			this.m_support_skill_list_panel_com.SetDefault();
			this.m_support_skill_list_panel_obj.transform.parent = base.gameObject.transform;
			this.m_support_skill_list_panel_obj.transform.localPosition = Vector3.zero;
			this.m_support_skill_list_panel_obj.transform.localScale = Vector3.one;
		}
		AppMenuCharacterDetailSkillListPanelComponent.sSettingInfo setting_info = default(AppMenuCharacterDetailSkillListPanelComponent.sSettingInfo);
		setting_info.gpPri = (int)AppBtnEventGpPri.ePri.CharacterDetailAbiTab;
		setting_info.btnPri = (int)eButtonID.SkillPanel;
		setting_info.unitDetailInfo = this.m_setting_info.unitDetailInfo;
		setting_info.supportSkillData = this.m_setting_info.supportSkillData;
		setting_info.abilityInfoList = this.m_setting_info.abilityInfoList;
		return this.m_support_skill_list_panel_com.Initialize(setting_info);
	}

	private bool InitSkillIconList()
	{
		List<AppSetAbilityUserData> setAbilityList = this.m_setting_info.unitDetailInfo.unitInfo.unitData.GetSetAbilityList();
		int abilityNumMax = this.m_setting_info.unitDetailInfo.unitInfo.unitData.GetAbilityNumMax();
		int i;
		// When there are no set abilities or no open slots, every icon is hidden and the call
		// counts as success.
		if (setAbilityList == null || abilityNumMax <= 0)
		{
			if (this.SKILL_ICON_LIST != null)
			{
				for (i = 0; i < this.SKILL_ICON_LIST.Length; i++)
				{
					if (!(this.SKILL_ICON_LIST[i] == null))
					{
						this.SKILL_ICON_LIST[i].gameObject.SetActive(false);
					}
				}
			}
			return true;
		}
		// num is the total number of slot icons to draw; slots below abilityNumMax are the
		// unlocked ones.
		int num = this.m_setting_info.unitDetailInfo.unitInfo.unitData.GetAbilityNumMaxBy(int.MaxValue);
		int slotIndex = 0;
		AppMenuAbilityIcon.sSettingInfo settingInfo = default(AppMenuAbilityIcon.sSettingInfo);
		settingInfo.depth = 1;
		AppSetAbilityUserData[] array = new AppSetAbilityUserData[num];
		// Each set ability goes to the index given by its unit sequence, so the order of
		// setAbilityList does not matter. A sequence out of range fails the whole call, and a
		// duplicate sequence keeps the later entry.
		for (i = 0; i < setAbilityList.Count; i++)
		{
			AppAbilityUserData abilityFromRefOrRetain = setAbilityList[i].GetAbilityFromRefOrRetain();
			int unitSeq = abilityFromRefOrRetain.GetUnitSeq();
			if (unitSeq < 0 || unitSeq >= array.Length)
			{
				return false;
			}
			array[unitSeq] = setAbilityList[i];
		}
		while (slotIndex < num)
		{
			settingInfo.Clear();
			if (array[slotIndex] != null)
			{
				settingInfo.abilityData = array[slotIndex].GetAbilityFromRefOrRetain();
			}
			else if (slotIndex >= abilityNumMax)
			{
				settingInfo.isLock = true;
			}
			// Only whether the slot holds an ability picks the sprite, so empty and locked slots
			// share one sprite.
			if (settingInfo.abilityData != null)
			{
				this.SKILL_ICON_LIST[slotIndex].spriteName = "uic_abi1";
			}
			else
			{
				this.SKILL_ICON_LIST[slotIndex].spriteName = "uic_abi0";
			}
			this.SKILL_ICON_LIST[slotIndex].gameObject.SetActive(true);
			slotIndex++;
		}
		// Icons beyond num are hidden. With num 5 and six icons, only index 5 is switched off.
		while (slotIndex < this.SKILL_ICON_LIST.Length)
		{
			if (!(this.SKILL_ICON_LIST[slotIndex] == null))
			{
				this.SKILL_ICON_LIST[slotIndex].gameObject.SetActive(false);
			}
			slotIndex++;
		}
		return true;
	}

	public void ResetList()
	{
		if (this.m_support_skill_list_panel_com == null)
		{
			return;
		}
		this.m_support_skill_list_panel_com.ResetList();
	}

	public override void OnShow()
	{
		if (this.m_support_skill_list_panel_com != null)
		{
			this.m_support_skill_list_panel_com.OnShow();
		}
		base.gameObject.SetActive(true);
	}

	public override void OnHide()
	{
		if (this.m_support_skill_list_panel_com != null)
		{
			this.m_support_skill_list_panel_com.OnHide();
		}
		base.gameObject.SetActive(false);
	}

	private void OnSelectButton(GameObject button)
	{
	}

	private void OnSelectLongTapButton(GameObject button)
	{
		// A long press is ignored when no callback is set, when the button has no
		// AppMenuAbilityIcon, or when that icon holds no ability data.
		if (this.m_setting_info.onSelAbiTap == null)
		{
			return;
		}
		AppMenuAbilityIcon component = button.GetComponent<AppMenuAbilityIcon>();
		if (component == null)
		{
			return;
		}
		AppMenuAbilityIcon.sSettingInfo settingInfo = component.GetSettingInfo();
		if (settingInfo.abilityData == null)
		{
			return;
		}
		this.m_setting_info.onSelAbiTap(settingInfo);
	}
}
