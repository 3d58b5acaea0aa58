/*
 * Shows a character's main skill and support skills as rows in a scrolling table view, with up and
 * down arrows that track whether rows lie beyond the view. Initialize stores the skill data,
 * activates the object and calls InitSkillList, which builds one panel entry per skill and passes
 * them through a list interface to the table view. Update then refreshes the arrows every frame
 * while the object is active. ResetList and Release both reset the table, with different flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMenuCharacterDetailTabSkillComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	/// <summary>
	/// The support list must not be null, because InitSkillList reads its Count without a check;
	/// the main skill may be null.
	/// </summary>
	public struct sSettingInfo
	{
		public AppSkillUserData mainSkillData;

		public List<AppSkillUserData> supportSkillData;
	}

	[SerializeField]
	private GameObject m_listObj;

	[SerializeField]
	private GameObject m_arrowUpObj;

	[SerializeField]
	private GameObject m_arrowDwObj;

	private sSettingInfo m_settingInfo;

	private aeUITableViewComponent m_listCom;

	private AppMenuCharacterDetailSkillListInterface m_skillListInterface;

	public void Release()
	{
		if (m_listCom != null)
		{
			m_listCom.Reset(true);
		}
	}

	private void Update()
	{
		UpdateArrow();
	}

	private void UpdateArrow()
	{
		if (!(m_arrowUpObj == null) && !(m_arrowDwObj == null) && base.gameObject.activeInHierarchy)
		{
			// Relies on m_listCom having been set by InitSkillList, so the object should not be
			// active before Initialize runs.
			m_arrowUpObj.SetActive(m_listCom.IsInvisibleRowMin(0f));
			m_arrowDwObj.SetActive(m_listCom.IsInvisibleRowMax(0f));
		}
	}

	public bool Initialize(sSettingInfo info)
	{
		if (m_listObj == null || m_arrowUpObj == null || m_arrowDwObj == null)
		{
			throw new ApplicationException();
		}
		// Stored first because InitSkillList reads the field, not a parameter.
		m_settingInfo = info;
		base.gameObject.SetActive(value: true);
		if (!InitSkillList())
		{
			throw new ApplicationException();
		}
		// Arrows start hidden, and the next Update sets them from the table state.
		m_arrowUpObj.SetActive(value: false);
		m_arrowDwObj.SetActive(value: false);
		return true;
	}

	private bool InitSkillList()
	{
		if (m_listCom == null)
		{
			m_listCom = m_listObj.GetComponent<aeUITableViewComponent>();
		}
		if (m_skillListInterface == null)
		{
			m_skillListInterface = new AppMenuCharacterDetailSkillListInterface();
		}
		List<AppMenuCharacterDetailSkillPanelComponent.sSettingInfo> list = new List<AppMenuCharacterDetailSkillPanelComponent.sSettingInfo>();
		AppMenuCharacterDetailSkillPanelComponent.sSettingInfo sSkillInfo = default(AppMenuCharacterDetailSkillPanelComponent.sSettingInfo);
		// With a main skill and two support skills, the list holds three entries, main first and
		// then support in order.
		if (m_settingInfo.mainSkillData != null)
		{
			sSkillInfo.type = AppMenuCharacterDetailSkillPanelComponent.eSkillType.Main;
			sSkillInfo.data = m_settingInfo.mainSkillData;
			list.Add(sSkillInfo);
		}
		for (int i = 0; i < m_settingInfo.supportSkillData.Count; i++)
		{
			sSkillInfo.type = AppMenuCharacterDetailSkillPanelComponent.eSkillType.Support;
			sSkillInfo.data = m_settingInfo.supportSkillData[i];
			list.Add(sSkillInfo);
		}
		// With no skills, the table view is never initialized and the method still succeeds.
		if (list.Count <= 0)
		{
			return true;
		}
		AppUIHelper.InitReuseTableViewParam(m_listCom);
		AppMenuCharacterDetailSkillListInterface.sSettingInfo info = default(AppMenuCharacterDetailSkillListInterface.sSettingInfo);
		info.skillPanelList = list.ToArray();
		info.iconPath = "Prefabs/Menu/CharacterDetail/SkillDetailPanel";
		m_skillListInterface.Initialize(info);
		aeUITableViewComponent.stSetting setting = default(aeUITableViewComponent.stSetting);
		setting.target = m_skillListInterface;
		if (!m_listCom.Initialize(setting, true))
		{
			throw new ApplicationException();
		}
		return true;
	}

	public void ResetList()
	{
		if (!(m_listCom == null))
		{
			// Passes false, where Release passes true.
			m_listCom.Reset(false);
		}
	}

	public override void OnShow()
	{
		// Activating the object also restarts Update and the arrow refresh.
		base.gameObject.SetActive(value: true);
	}

	public override void OnHide()
	{
		base.gameObject.SetActive(value: false);
	}
}
