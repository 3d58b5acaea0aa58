/*
 * Shows the player's characters in a scrollable sell list with face icons loaded from asset
 * bundles. Update drains the requests queued under REQUEST_NAME each frame. InitFirst binds the
 * table view and the data interface and creates the counter group. Initialize then rebuilds
 * m_unitList, keeping icons that were already loaded, and either requests the missing icons or
 * goes straight to WaitUpdateList. InitializeAssetsComp builds the table and moves to Action; it
 * runs either from OnEndAssets, which is registered with the counter group, or from Update while
 * the state is WaitUpdateList. Release undoes InitFirst.
 */
using UnityEngine;

public class AppMenuCharacterListSellComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Passed boxed as the data of InitFirst. Initialize may later replace the four callbacks with
	/// those from a cCallbackInfo.
	/// </summary>
	public struct sSettingInfo
	{
		public Camera cam;

		public GameObject parent;

		public int panelDepth;

		public int btnGpPri;

		public int btnPri;

		public string iconPath;

		public OnStandby standbyPrg;

		public OnInitialized initializedPrg;

		public OnSelectBackEnd backEndPrg;

		public OnSelectEnd endPrg;

		public void Set(sSettingInfo info)
		{
			cam = info.cam;
			parent = info.parent;
			panelDepth = info.panelDepth;
			btnGpPri = info.btnGpPri;
			btnPri = info.btnPri;
			iconPath = info.iconPath;
			standbyPrg = info.standbyPrg;
			initializedPrg = info.initializedPrg;
			backEndPrg = info.backEndPrg;
			endPrg = info.endPrg;
		}
	}

	/// <summary>
	/// Pairs one unit with its icon load state. Clear resets only the asset part and leaves
	/// unitInfo as it is.
	/// </summary>
	public struct sUnitInfo
	{
		public AppStateInfo.stUnitInfo unitInfo;

		public AppMenuAssets.sAssetsLoadInfo assetInfo;

		public void Set(sUnitInfo info)
		{
			unitInfo = info.unitInfo;
			assetInfo.Set(info.assetInfo);
		}

		public void Clear()
		{
			assetInfo.Clear();
		}
	}

	public enum eRequestID
	{
		InitFirst,
		Initialize
	}

	public enum eStatusID
	{
		Invalid,
		Standby,
		WaitAssetsLoad,
		WaitUpdateList,
		Action,
		EndMenu
	}

	/// <summary>
	/// Passed boxed as the data of Initialize. The order of unitList is the order of the table
	/// rows. The interface receives this same selectItemId list object, so ClearSelectList empties
	/// the caller's list too.
	/// </summary>
	public struct sTableInfo
	{
		public System.Collections.Generic.List<AppUnitUserData> unitList;

		public AppSort.eUnitSort sortType;

		public System.Collections.Generic.List<long> selectItemId;

		public OnInitialized callback;
	}

	public const string REQUEST_NAME = "AppMenuCharacterListSellComponent";

	[SerializeField]
	private GameObject m_rootPanelObj;

	[SerializeField]
	private GameObject m_listObj;

	private sSettingInfo m_settingInfo;

	private sTableInfo m_tableInfo;

	private aeUITableViewComponent m_tableViewCom;

	private AppMenuCharacterListSellInterface m_interface;

	/// <summary>
	/// After CreateUnitList this array runs parallel to m_tableInfo.unitList: entry i describes
	/// unit i.
	/// </summary>
	private sUnitInfo[] m_unitList;

	/// <summary>
	/// Seconds of icon animation time. It wraps to 0 at 600 and is reset when the table is rebuilt
	/// or empty.
	/// </summary>
	private float m_time;

	private void Start()
	{
	}

	/// <summary>
	/// Requests are handled first, so a request received this frame takes effect before the state
	/// check. While the state is WaitUpdateList, InitializeAssetsComp is retried every frame until
	/// it reaches Action.
	/// </summary>
	private void Update()
	{
		UpdateRequest();
		switch ((eStatusID)base.m_rno0)
		{
		case eStatusID.WaitUpdateList:
			InitializeAssetsComp();
			break;
		}
		IconExecution();
	}

	/// <summary>
	/// Feeds every icon a time that cycles through 6 seconds. For example, m_time 7.5 gives each
	/// icon 1.5. The sort type is passed along with it.
	/// </summary>
	private void IconExecution()
	{
		if (!(m_tableViewCom == null) && m_interface != null)
		{
			if (m_interface.GetTableItemCount(m_tableViewCom) <= 0)
			{
				m_time = 0f;
			}
			if (m_time >= 600f)
			{
				m_time = 0f;
			}
			m_time += UnityEngine.Time.deltaTime;
			AppMenuUnitFaceIcon[] components = aeGameObject.GetComponents<AppMenuUnitFaceIcon>(m_tableViewCom.gameObject);
			foreach (AppMenuUnitFaceIcon appMenuUnitFaceIcon in components)
			{
				appMenuUnitFaceIcon.Execution(m_time % 6f, m_tableInfo.sortType);
			}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Returns to Invalid, so a new InitFirst is needed before Initialize does anything. Clearing
	/// each entry drops its icon asset info.
	/// </summary>
	public void Release()
	{
		m_isInitialized = false;
		SetRno((int)eStatusID.Invalid);
		SetMenuStatusID(eMenuStatusID.Invalid);
		m_time = 0f;
		if (m_interface != null)
		{
			m_interface.Reset();
			m_interface = null;
		}
		if (m_tableViewCom != null)
		{
			m_tableViewCom.Reset(true);
			m_tableViewCom = null;
		}
		if (AppCounterReport.Instance().IsExistGroup("AppMenuCharacterListSellComponent"))
		{
			AppCounterReport.Instance().DeleteGroup("AppMenuCharacterListSellComponent");
		}
		if (m_unitList != null)
		{
			for (int i = 0; i < m_unitList.Length; i++)
			{
				m_unitList[i].Clear();
			}
			m_unitList = null;
		}
	}

	/// <summary>
	/// Handles every pending request in one frame, in queue order.
	/// </summary>
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo data = default(AppRequestInfoFactory.stRequestInfo);
		while (AppRequestInfo.Instance().Get("AppMenuCharacterListSellComponent", ref data))
		{
			switch ((eRequestID)data.detail.req_id)
			{
			case eRequestID.InitFirst:
				InitFirst(data.detail.data);
				break;
			case eRequestID.Initialize:
				Initialize(data.detail.data);
				break;
			}
		}
	}

	/// <summary>
	/// Does nothing when m_listObj is unset. The data must be a boxed sSettingInfo, otherwise the
	/// cast throws. An existing interface is reused.
	/// </summary>
	public override void InitFirst(object data = null)
	{
		if (!(m_listObj == null))
		{
			m_settingInfo.Set((sSettingInfo)data);
			m_tableViewCom = m_listObj.GetComponent<aeUITableViewComponent>();
			if (m_tableViewCom == null)
			{
				throw new System.ApplicationException();
			}
			if (m_interface == null)
			{
				m_interface = new AppMenuCharacterListSellInterface();
				m_interface.Reset();
			}
			AppCounterReport.Instance().CreateGroup("AppMenuCharacterListSellComponent", OnEndAssets);
			m_isInitialized = true;
			SetRno((int)eStatusID.Standby);
			SetMenuStatusID(eMenuStatusID.Standby);
			if (m_settingInfo.standbyPrg != null)
			{
				m_settingInfo.standbyPrg(this);
			}
		}
	}

	/// <summary>
	/// Ignored unless InitFirst has created the interface and data is non-null. The list stays
	/// hidden until InitializeAssetsComp shows it.
	/// </summary>
	public override void Initialize(object data = null, cCallbackInfo callback = null)
	{
		if (m_interface != null && !(m_listObj == null) && data != null)
		{
			aeGameObject.SetActive(m_listObj, false);
			m_tableInfo = (sTableInfo)data;
			if (callback != null)
			{
				m_settingInfo.initializedPrg = callback.onInitialized;
				m_settingInfo.standbyPrg = callback.onStandby;
				m_settingInfo.backEndPrg = callback.onSelBackEnd;
				m_settingInfo.endPrg = callback.onSelEnd;
			}
			m_tableViewCom.Reset(true);
			m_interface.Reset();
			// Stops any scroll spring, then zeroes the clip offset and puts the list back at (0,
			// 20, 0), so each rebuild starts at the top.
			SpringPanel component = aeGameObject.GetComponent<SpringPanel>(m_listObj.gameObject);
			if (component != null)
			{
				component.enabled = false;
				component.target = Vector3.zero;
			}
			aeGameObject.GetComponent<UIPanel>(m_listObj).clipOffset = Vector2.zero;
			aeGameObject.SetLocalPosition(m_listObj, new Vector3(0f, 20f, 0f));
			UIPanel listPanel = m_listObj.GetComponent<UIPanel>();
			if (!(listPanel == null))
			{
				listPanel.depth = m_settingInfo.panelDepth;
				// When unitList is null nothing further happens and the state is left unchanged.
				if (CreateUnitList())
				{
					// If every icon is already loaded, for example because the list is empty or
					// only reordered, no load is started.
					if (ShouldRequestIconAssets())
					{
						RequestIconAssets();
					}
					else
					{
						SetRno((int)eStatusID.WaitUpdateList);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds an array that follows the new list, reusing an old entry when a new unit has the same
	/// GetUnitId. Example: old [A,B,C] with icons and new [C,A,D] gives [C's entry, A's entry,
	/// fresh D]. B's icon info is cleared. Each unitData is then taken from the new list.
	/// </summary>
	private bool CreateUnitList()
	{
		if (m_tableInfo.unitList == null)
		{
			return false;
		}
		sUnitInfo[] array = new sUnitInfo[m_tableInfo.unitList.Count];
		for (int i = 0; i < m_tableInfo.unitList.Count; i++)
		{
			array[i].Clear();
		}
		if (m_unitList != null)
		{
			for (int j = 0; j < m_unitList.Length; j++)
			{
				int num = -1;
				for (int k = 0; k < m_tableInfo.unitList.Count; k++)
				{
					if (m_unitList[j].unitInfo.unitData.GetUnitId() == m_tableInfo.unitList[k].GetUnitId())
					{
						num = k;
						break;
					}
				}
				if (num >= 0)
				{
					array[num] = m_unitList[j];
				}
				else
				{
					m_unitList[j].Clear();
				}
			}
		}
		for (int l = 0; l < m_tableInfo.unitList.Count; l++)
		{
			array[l].unitInfo.unitData = m_tableInfo.unitList[l];
		}
		m_unitList = array;
		return true;
	}

	/// <summary>
	/// Reorders the existing entries to follow the new list without loading anything. It returns
	/// false, leaving m_unitList as it was, if any unit in the new list has no matching entry.
	/// </summary>
	private bool ReCreateUnitList()
	{
		if (m_tableInfo.unitList == null)
		{
			return false;
		}
		if (m_unitList == null)
		{
			return false;
		}
		sUnitInfo[] array = new sUnitInfo[m_tableInfo.unitList.Count];
		for (int i = 0; i < m_tableInfo.unitList.Count; i++)
		{
			for (int j = 0; j < m_unitList.Length; j++)
			{
				if (m_unitList[j].unitInfo.unitData.GetUnitId() == m_tableInfo.unitList[i].GetUnitId())
				{
					array[i] = m_unitList[j];
					break;
				}
			}
			if (array[i].unitInfo.unitData == null)
			{
				return false;
			}
		}
		m_unitList = array;
		return true;
	}

	/// <summary>
	/// The interface must be initialized before the table view, because the table view is given the
	/// interface as its data source. If the interface fails, the list is already shown but the
	/// state stays where it was.
	/// </summary>
	private void InitializeAssetsComp()
	{
		if (m_tableInfo.unitList != null)
		{
			aeGameObject.SetActive(m_listObj, true);
			AppMenuCharacterListSellInterface.sSettingInfo info = default(AppMenuCharacterListSellInterface.sSettingInfo);
			info.btnGpPri = m_settingInfo.btnGpPri;
			info.btnPri = m_settingInfo.btnPri;
			info.unitList = m_unitList;
			info.selectItemId = m_tableInfo.selectItemId;
			info.iconType = AppMenuUnitFaceIcon.eIconType.CharacerSell;
			if (!m_interface.Initialize(info))
			{
				return;
			}
			aeUITableViewComponent.stSetting setting = default(aeUITableViewComponent.stSetting);
			setting.target = m_interface;
			m_time = 0f;
			m_tableViewCom.Initialize(setting);
			if (m_settingInfo.initializedPrg != null)
			{
				m_settingInfo.initializedPrg(this);
			}
			// The table's own callback receives null rather than this component.
			if (m_tableInfo.callback != null)
			{
				m_tableInfo.callback(null);
			}
			SetRno((int)eStatusID.Action);
			SetMenuStatusID(eMenuStatusID.Active);
		}
	}

	/// <summary>
	/// Resets the table view with false, unlike the full Reset(true) used in Release and
	/// Initialize. It always returns true.
	/// </summary>
	public bool SetDefault()
	{
		if (m_tableViewCom != null)
		{
			m_tableViewCom.Reset(false);
		}
		return true;
	}

	public bool SetWaitInitialize()
	{
		SetMenuStatusID(eMenuStatusID.Standby);
		return true;
	}

	/// <summary>
	/// Requires m_unitList to be non-null. An empty array returns false.
	/// </summary>
	private bool ShouldRequestIconAssets()
	{
		for (int i = 0; i < m_unitList.Length; i++)
		{
			if (!m_unitList[i].assetInfo.IsHandleSet())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Requests only the icons whose handle is still unset. Each request adds one to the counter
	/// group, and OnIconLoadEnd subtracts one when it completes.
	/// </summary>
	private bool RequestIconAssets()
	{
		if (m_tableInfo.unitList == null)
		{
			return false;
		}
		// Reporting for the group is off while counters are added and is turned back on only after
		// the state is WaitAssetsLoad.
		AppCounterReport.Instance().SetNotReport("AppMenuCharacterListSellComponent", true);
		for (int i = 0; i < m_unitList.Length; i++)
		{
			if (!m_unitList[i].assetInfo.IsHandleSet())
			{
				AppCounterReport.Instance().Add("AppMenuCharacterListSellComponent");
				// A helper flag chooses between the icon-specific request and the unit request.
				// Both store the returned handle and use the same callback.
				if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
				{
					m_unitList[i].assetInfo.handle = AppAssetBundleManager.RequestUnitIcon<GameObject>(m_tableInfo.unitList[i].GetMasterData(), OnIconLoadEnd<GameObject>);
				}
				else
				{
					m_unitList[i].assetInfo.handle = AppAssetBundleManager.RequestUnit<GameObject>(m_tableInfo.unitList[i].GetMasterData(), OnIconLoadEnd<GameObject>);
				}
			}
		}
		SetRno((int)eStatusID.WaitAssetsLoad);
		AppCounterReport.Instance().SetNotReport("AppMenuCharacterListSellComponent", false);
		// Shows the front filter that OnEndAssets hides again.
		if (m_unitList.Length > 0)
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Normal);
		}
		return true;
	}

	private void OnIconLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
	{
		// A failed load clears its handle so a later Initialize requests it again, and still
		// subtracts, so the list is built without that icon.
		if (state != 0)
		{
			aeDebug.Log(error);
			for (int j = 0; j < m_unitList.Length; j++)
			{
				if (m_unitList[j].assetInfo.handle == handle_id)
				{
					m_unitList[j].assetInfo.Clear();
					break;
				}
			}
			AppCounterReport.Instance().Sub("AppMenuCharacterListSellComponent");
			return;
		}
		// A state of 0 is success. The loaded object is stored in the entry whose handle matches
		// handle_id.
		for (int i = 0; i < m_unitList.Length; i++)
		{
			if (m_unitList[i].assetInfo.handle == handle_id)
			{
				m_unitList[i].assetInfo.data = data as GameObject;
				break;
			}
		}
		AppCounterReport.Instance().Sub("AppMenuCharacterListSellComponent");
	}

	/// <summary>
	/// Changes only the state. The list and the icons are kept.
	/// </summary>
	public override void OnBackMenu()
	{
		SetRno((int)eStatusID.Standby);
	}

	public override void OnEndMenu()
	{
		SetRno((int)eStatusID.EndMenu);
	}

	/// <summary>
	/// Builds the list from the loaded icons, then hides the filter shown by RequestIconAssets.
	/// </summary>
	private void OnEndAssets()
	{
		InitializeAssetsComp();
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
	}

	public GameObject GetItemObject(int index)
	{
		if (m_tableViewCom == null)
		{
			return null;
		}
		return m_tableViewCom.GetItemObject(index);
	}

	/// <summary>
	/// Matches on the user unit id, not the unit id. Rows that have no object return null and are
	/// skipped.
	/// </summary>
	public GameObject GetItemObjectByID(long id)
	{
		if (m_tableViewCom == null)
		{
			return null;
		}
		if (m_interface == null)
		{
			return null;
		}
		for (int i = 0; i < m_interface.GetTableItemCount(null); i++)
		{
			GameObject itemObject = m_tableViewCom.GetItemObject(i);
			if (!(itemObject == null))
			{
				AppMenuUnitFaceIcon component = itemObject.GetComponent<AppMenuUnitFaceIcon>();
				if (!(component == null) && id == component.GetSettingInfo().unitInfo.unitData.GetUserUnitId())
				{
					return itemObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Requires m_unitList to be non-null. Returns null when no entry has this user unit id or its
	/// icon has not loaded.
	/// </summary>
	public GameObject GetAtlasObj(long unitID)
	{
		for (int i = 0; i < m_unitList.Length; i++)
		{
			if (m_unitList[i].unitInfo.unitData.GetUserUnitId() == unitID)
			{
				return m_unitList[i].assetInfo.data as GameObject;
			}
		}
		return null;
	}

	public AppUnitUserData GetUserData(long unitID)
	{
		for (int i = 0; i < m_unitList.Length; i++)
		{
			if (m_unitList[i].unitInfo.unitData.GetUserUnitId() == unitID)
			{
				return m_unitList[i].unitInfo.unitData;
			}
		}
		return null;
	}

	public void Show()
	{
		if (!(m_rootPanelObj == null))
		{
			m_rootPanelObj.SetActive(true);
		}
	}

	public void Hide()
	{
		if (!(m_rootPanelObj == null))
		{
			m_rootPanelObj.SetActive(false);
		}
	}

	/// <summary>
	/// Matches on GetUnitId, not the user unit id. It refreshes only the first matching row, and
	/// its button is not registered again.
	/// </summary>
	public void UpdateCard(int id)
	{
		if (!(m_tableViewCom == null) && m_interface != null && m_unitList != null)
		{
			for (int i = 0; i < m_unitList.Length; i++)
			{
				GameObject itemObject = m_tableViewCom.GetItemObject(i);
				if (!(itemObject == null))
				{
					AppMenuUnitFaceIcon component = itemObject.GetComponent<AppMenuUnitFaceIcon>();
					if (!(component == null) && component.GetSettingInfo().unitInfo.unitData.GetUnitId() == id)
					{
						m_interface.UpdateItemInfo(i, itemObject);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the position within the icons found on the table view object, or -1 if none has this
	/// unit id.
	/// </summary>
	public int GetItemIndexByUnitId(int unit_id)
	{
		if (m_tableViewCom == null)
		{
			return -1;
		}
		AppMenuUnitFaceIcon[] components = aeGameObject.GetComponents<AppMenuUnitFaceIcon>(m_tableViewCom.gameObject);
		for (int i = 0; i < components.Length; i++)
		{
			if (components[i].GetUnitInfo().unitData.GetUnitId() == unit_id)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Empties the selection list that the caller passed in through sTableInfo.
	/// </summary>
	public void ClearSelectList()
	{
		if (!(m_tableViewCom == null) && m_interface != null && m_unitList != null)
		{
			m_interface.ClearSelectList();
		}
	}
}
