/*
 * Acts as the data source for the sell list's table view: it supplies the row count, the row size
 * and row objects built from the character list item prefab. Row i is set up from unitList[i],
 * with its selection order and its lock and team state. Initialize stores the settings and
 * measures the row size once. Reset clears both, so the next Initialize measures again. Each row
 * object is registered with the button manager under btnGpPri and btnPri + index when it is
 * created or reused from the cache, and is removed when the row is deleted.
 */
using UnityEngine;

public class AppMenuCharacterListSellInterface : aeTableViewDataInterface
{
	public struct sSettingInfo
	{
		public int btnGpPri;

		public int btnPri;

		public AppMenuCharacterListSellComponent.sUnitInfo[] unitList;

		public System.Collections.Generic.List<long> selectItemId;

		public AppMenuUnitFaceIcon.eIconType iconType;

		public void Set(sSettingInfo info)
		{
			btnGpPri = info.btnGpPri;
			btnPri = info.btnPri;
			unitList = info.unitList;
			selectItemId = info.selectItemId;
			iconType = info.iconType;
		}

		/// <summary>
		/// int.MaxValue marks the button priorities as unset.
		/// </summary>
		public void Clear()
		{
			btnGpPri = int.MaxValue;
			btnPri = int.MaxValue;
			unitList = null;
			selectItemId = null;
			iconType = AppMenuUnitFaceIcon.eIconType.All;
		}
	}

	private const string PREFAB_PATH = "Prefabs/Menu/Common/CharacterListItem";

	private sSettingInfo m_settingInfo;

	/// <summary>
	/// Zero means the row size has not been measured yet.
	/// </summary>
	private Vector2 m_panelSize = Vector2.zero;

	/// <summary>
	/// The row's button id is btnPri + index; for example, btnPri 100 and row 3 give 103. If the
	/// row cannot be set up, the object is destroyed and null is returned.
	/// </summary>
	public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
		if (m_settingInfo.unitList == null || m_settingInfo.unitList.Length <= 0)
		{
			return null;
		}
		GameObject gameObject = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIList, "Prefabs/Menu/Common/CharacterListItem");
		if (gameObject == null)
		{
			return null;
		}
		if (!InitItem(index, gameObject))
		{
			UnityEngine.Object.Destroy(gameObject);
			return null;
		}
		AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.btnPri + index, gameObject);
		return gameObject;
	}

	public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
	{
		return m_panelSize;
	}

	public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
	{
		return new Vector2(1f, 1f);
	}

	public int GetTableItemCount(aeUITableViewComponent table_view)
	{
		if (m_settingInfo.unitList == null || m_settingInfo.unitList.Length <= 0)
		{
			return 0;
		}
		return m_settingInfo.unitList.Length;
	}

	public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
	{
		return (int)aeGameObjectCache.eTag.Max;
	}

	public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
	{
		return "SellCharacterListItem";
	}

	/// <summary>
	/// A cached object is set up again for its new index and registered again, because its row may
	/// have changed.
	/// </summary>
	public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		InitItem(index, obj);
		AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.btnPri + index, obj);
	}

	public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		AppButtonEventManager.Instance().DeleteButton(m_settingInfo.btnGpPri, obj);
	}

	/// <summary>
	/// Fails when the index is past the unit list or the object has no face icon. selectItemId must
	/// be non-null whenever the unit has data.
	/// </summary>
	private bool InitItem(int index, GameObject obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (m_settingInfo.unitList.Length <= index)
		{
			return false;
		}
		AppMenuUnitFaceIcon component = obj.GetComponent<AppMenuUnitFaceIcon>();
		if (component == null)
		{
			return false;
		}
		int num = 0;
		AppUnitUserData unitData = m_settingInfo.unitList[index].unitInfo.unitData;
		if (unitData != null)
		{
			// Gives the unit's position in the selection order, or -1 when it is not selected.
			num = m_settingInfo.selectItemId.IndexOf(unitData.GetUserUnitId());
		}
		bool flag = IsUseDeck(m_settingInfo.unitList[index].unitInfo.unitData);
		bool isLock = unitData != null && unitData.IsFavorite();
		component.m_iconType = m_settingInfo.iconType;
		AppMenuUnitFaceIcon.sSettingInfo info = default(AppMenuUnitFaceIcon.sSettingInfo);
		info.unitInfo = m_settingInfo.unitList[index].unitInfo;
		info.iconObj = (m_settingInfo.unitList[index].assetInfo.data as GameObject);
		// Characters that belong to a team get the UseDeck filter and are locked. Favourite
		// characters are locked but keep the Lock filter.
		info.filterType = (int)((!flag) ? AppMenuUnitFaceIcon.eFilterType.Lock : AppMenuUnitFaceIcon.eFilterType.UseDeck);
		info.isLock = (isLock || flag);
		component.InitItem(info);
		// The marker shows position + 1, so the first selected unit shows 1. Before that tutorial
		// ends, the filter and the marker are left as component.InitItem set them.
		if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
		{
			if (num != -1)
			{
				component.ShowFilter();
				component.ShowMarker(num + 1);
			}
			else
			{
				component.HideFilter();
				component.HideMarker();
			}
		}
		return true;
	}

	/// <summary>
	/// The settings are stored even when measuring fails and false is returned. The prefab is
	/// loaded only to read its icon size, then destroyed.
	/// </summary>
	public bool Initialize(sSettingInfo info)
	{
		m_settingInfo.Set(info);
		if (m_panelSize == Vector2.zero)
		{
			GameObject gameObject = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIList, "Prefabs/Menu/Common/CharacterListItem");
			if (gameObject == null)
			{
				return false;
			}
			AppMenuUnitFaceIcon component = gameObject.GetComponent<AppMenuUnitFaceIcon>();
			if (component == null)
			{
				return false;
			}
			m_panelSize = component.GetIconSize();
			UnityEngine.Object.Destroy(gameObject);
		}
		return true;
	}

	public void Reset()
	{
		m_settingInfo.Clear();
		m_panelSize = Vector2.zero;
	}

	public bool IsUseDeck(AppUnitUserData data)
	{
		if (data == null)
		{
			return false;
		}
		return data.GetIsAttachedDeck();
	}

	/// <summary>
	/// Sets up the row again without touching its button registration.
	/// </summary>
	public bool UpdateItemInfo(int index, GameObject obj)
	{
		return InitItem(index, obj);
	}

	public void ClearSelectList()
	{
		if (m_settingInfo.selectItemId != null)
		{
			m_settingInfo.selectItemId.Clear();
		}
	}
}
