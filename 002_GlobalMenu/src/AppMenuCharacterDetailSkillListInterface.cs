/*
 * Acts as the data source for a table view, supplying one skill panel for each entry of a settings
 * array. Initialize must run first. It stores the settings and, while the cached size is still
 * zero, loads the panel prefab once to read its collider size, which then serves as the size of
 * every row. InitItem fills rows, both freshly loaded objects and cached objects the table hands
 * back, and each filled row registers its two buttons in the shared group. OnDeleteTableItemObject
 * removes those buttons again.
 */
using System;
using UnityEngine;

public class AppMenuCharacterDetailSkillListInterface : aeTableViewDataInterface
{
	public struct sSettingInfo
	{
		public int gpPri;

		public int pri;

		public AppMenuCharacterDetailSkillPanelComponent.sSettingInfo[] skillPanelList;

		public string iconPath;

		public void Set(AppMenuCharacterDetailSkillListInterface.sSettingInfo info)
		{
			this.gpPri = info.gpPri;
			this.pri = info.pri;
			this.skillPanelList = info.skillPanelList;
			this.iconPath = info.iconPath;
		}

		public void Clear()
		{
			this.skillPanelList = null;
			this.iconPath = null;
		}
	}

	/// <summary>
	/// Holds the settings copied by Initialize; Set copies the array reference, so the array itself
	/// is shared with the caller.
	/// </summary>
	private AppMenuCharacterDetailSkillListInterface.sSettingInfo m_settingInfo;

	/// <summary>
	/// Zero means the panel has not been measured yet; every row reports this one size.
	/// </summary>
	private Vector2 m_panelSize = Vector2.zero;

	public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
		if (this.m_settingInfo.skillPanelList == null || this.m_settingInfo.skillPanelList.Length <= 0)
		{
			return null;
		}
		// A failed load yields null. A row that InitItem rejects is destroyed and also yields
		// null, so the table never receives a half-filled object.
		GameObject gameObject = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIList, this.m_settingInfo.iconPath, true);
		if (gameObject == null)
		{
			return null;
		}
		if (!this.InitItem(index, gameObject))
		{
			UnityEngine.Object.Destroy(gameObject);
			return null;
		}
		return gameObject;
	}

	public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
	{
		return this.m_panelSize;
	}

	public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
	{
		return new Vector2(1f, 1f);
	}

	public int GetTableItemCount(aeUITableViewComponent table_view)
	{
		if (this.m_settingInfo.skillPanelList == null || this.m_settingInfo.skillPanelList.Length <= 0)
		{
			return 0;
		}
		return this.m_settingInfo.skillPanelList.Length;
	}

	public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
	{
		return (int)aeGameObjectCache.eTag.Max;
	}

	public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
	{
		return "CharacterDetailSkillItem";
	}

	public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		this.InitItem(index, obj);
	}

	public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		AppMenuCharacterDetailSkillPanelComponent component = obj.GetComponent<AppMenuCharacterDetailSkillPanelComponent>();
		if (component == null)
		{
			return;
		}
		component.DeleteButtonEvent(this.m_settingInfo.gpPri);
	}

	private bool InitItem(int index, GameObject obj)
	{
		if (obj == null)
		{
			return false;
		}
		// An index at or past the end of the array fails here instead of throwing.
		if (this.m_settingInfo.skillPanelList.Length <= index)
		{
			return false;
		}
		AppMenuCharacterDetailSkillPanelComponent component = obj.GetComponent<AppMenuCharacterDetailSkillPanelComponent>();
		if (component == null)
		{
			return false;
		}
		component.enabled = true;
		AppMenuCharacterDetailSkillPanelComponent.sSettingInfo info = default(AppMenuCharacterDetailSkillPanelComponent.sSettingInfo);
		info.Set(this.m_settingInfo.skillPanelList[index]);
		component.InitItem(info);
		// Each row takes two priorities, pri + index * 2 for the icon and the next for the panel,
		// so rows never share one. With pri 10, row 3 takes 16 and 17.
		component.RegistButtonEvent(this.m_settingInfo.gpPri, this.m_settingInfo.pri + index * 2);
		return true;
	}

	public bool Initialize(AppMenuCharacterDetailSkillListInterface.sSettingInfo info)
	{
		this.m_settingInfo.Set(info);
		// If GetSize returned zero because the base panel or its collider was missing, the
		// measurement is tried again on the next Initialize.
		if (this.m_panelSize == Vector2.zero)
		{
			GameObject gameObject = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIList, this.m_settingInfo.iconPath, true);
			if (gameObject == null)
			{
				return false;
			}
			AppMenuCharacterDetailSkillPanelComponent component = gameObject.GetComponent<AppMenuCharacterDetailSkillPanelComponent>();
			if (component == null)
			{
				return false;
			}
			this.m_panelSize = component.GetSize();
			UnityEngine.Object.Destroy(gameObject);
		}
		return true;
	}
}
