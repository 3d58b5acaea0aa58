/*
 * Supplies a table view with list-button rows built from one prefab path and a string array.
 * Initialize stores the settings, fills in a default for an empty path and measures one prefab
 * instance to get the row size shared by every index. New and recycled rows both go through
 * InitItem and register with the button manager at btnPri + index in group btnGpPri, and deleted
 * rows are unregistered. Reset clears the settings and the cached size, so the next Initialize
 * measures again.
 */
using System;
using System.IO;
using UnityEngine;

public class AppMenuEtcListInterface : aeTableViewDataInterface
{
	private const string PREFAB_PATH = "Prefabs/Menu/Etc/EtcListItem";

	private AppMenuEtcListInterface.sSettingInfo m_setting_info;

	private Vector2 m_panel_size = Vector2.zero;

	public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
		GameObject gameObject = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIList, this.m_setting_info.path, true);
		if (gameObject == null)
		{
			return null;
		}
		// A row that cannot be set up is destroyed rather than handed to the table.
		if (!this.InitItem(index, gameObject))
		{
			UnityEngine.Object.Destroy(gameObject);
			return null;
		}
		AppButtonEventManager.Instance().RegistButton(this.m_setting_info.btnGpPri, this.m_setting_info.btnPri + index, gameObject);
		return gameObject;
	}

	public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
	{
		return this.m_panel_size;
	}

	public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
	{
		return new Vector2(1f, 1f);
	}

	public int GetTableItemCount(aeUITableViewComponent table_view)
	{
		// The row count is the string count, so strList has to be set before the table asks.
		return this.m_setting_info.strList.Length;
	}

	public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
	{
		return (int)aeGameObjectCache.eTag.Max;
	}

	public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
	{
		// Recycled rows are cached under the prefab's file name, for example EtcListItem for the
		// default path.
		return Path.GetFileName(this.m_setting_info.path);
	}

	public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		this.InitItem(index, obj);
		// Recycled objects are re-labelled and registered again under their new index.
		AppButtonEventManager.Instance().RegistButton(this.m_setting_info.btnGpPri, this.m_setting_info.btnPri + index, obj);
	}

	public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		AppButtonEventManager.Instance().DeleteButton(this.m_setting_info.btnGpPri, obj);
	}

	private bool InitItem(int index, GameObject obj)
	{
		if (obj == null)
		{
			return false;
		}
		AppMenuEtcListBtnItem component = obj.GetComponent<AppMenuEtcListBtnItem>();
		if (component == null)
		{
			return false;
		}
		AppMenuEtcListBtnItem.sSettingInfo data = default(AppMenuEtcListBtnItem.sSettingInfo);
		int btnIndex = index;
		data.btnIndex = btnIndex;
		data.strList = this.m_setting_info.strList[index];
		component.InitItem(data);
		return true;
	}

	public bool Initialize(AppMenuEtcListInterface.sSettingInfo info)
	{
		this.m_setting_info.Set(info);
		// Only an empty path is replaced with the default, and a null path stays null.
		if (this.m_setting_info.path == string.Empty)
		{
			this.m_setting_info.path = "Prefabs/Menu/Etc/EtcListItem";
		}
		// This step is skipped while a size is cached. Reset sets the size back to zero.
		if (this.m_panel_size == Vector2.zero)
		{
			GameObject gameObject = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIList, this.m_setting_info.path, true);
			if (gameObject == null)
			{
				return false;
			}
			AppMenuEtcListBtnItem component = gameObject.GetComponent<AppMenuEtcListBtnItem>();
			if (component == null)
			{
				return false;
			}
			this.m_panel_size = component.GetSize();
			// The measuring instance is only used to read the size and is destroyed right away.
			UnityEngine.Object.Destroy(gameObject);
		}
		return true;
	}

	public void Reset()
	{
		this.m_setting_info.Clear();
		this.m_panel_size = Vector2.zero;
	}

	public struct sSettingInfo
	{
		public int btnGpPri;

		public int btnPri;

		public string[] strList;

		public int[] idList;

		public string path;

		public AppMenuEtcListBtnItem.eBtnType type;

		public void Set(AppMenuEtcListInterface.sSettingInfo info)
		{
			this.btnGpPri = info.btnGpPri;
			this.btnPri = info.btnPri;
			this.strList = info.strList;
			this.idList = info.idList;
			this.path = info.path;
			this.type = info.type;
		}

		public void Clear()
		{
			this.btnPri = 0;
			this.btnGpPri = 0;
			this.strList = null;
			this.path = string.Empty;
		}
	}
}
