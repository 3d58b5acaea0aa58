/*
 * Drives a scrolling table of the player's items through a status machine kept in m_rno0, fed by
 * requests queued under REQUEST_NAME. The first request boxes an sSettingInfo and runs InitFirst,
 * which moves to Standby. An Initialize request carrying a List<AppItemUserData> rebuilds the
 * per-item array and runs the asset counter, whose group end runs OnEndAssets and moves to
 * WaitSetList. Update then hands the array to AppMenuItemListInterface, binds it to the table view
 * and reaches Action. Release or SetDefault must run before the component can go through that path
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GlobalMenu;

public class AppMenuItemListComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public struct sSettingInfo
	{
		public Camera cam;

		public GameObject parent;

		public int panelDepth;

		public int btnGpPri;

		public int btnPri;

		public List<AppItemUserData> itemList;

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
			itemList = info.itemList;
			iconPath = info.iconPath;
			standbyPrg = info.standbyPrg;
			initializedPrg = info.initializedPrg;
			backEndPrg = info.backEndPrg;
			endPrg = info.endPrg;
		}
	}

	/// <summary>
	/// Set copies itemData and the asset info but leaves playerData as it was.
	/// </summary>
	public struct sItemInfo
	{
		public AppUserData playerData;

		public AppItemUserData itemData;

		public AppMenuAssets.sAssetsLoadInfo assetInfo;

		public void Set(sItemInfo info)
		{
			itemData = info.itemData;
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
		WaitSetList,
		Action,
		EndMenu
	}

	/// <summary>
	/// Also used as the counter group name, so requests and counter calls share this one key.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuItemListComponent";

	[SerializeField]
	private GameObject m_rootPanelObj;

	[SerializeField]
	private GameObject m_listObj;

	private sSettingInfo m_settingInfo;

	private aeUITableViewComponent m_tableViewCom;

	/// <summary>
	/// Supplies the table view's rows; it is created once in InitFirst and reset on each Initialize
	/// so the old rows are dropped.
	/// </summary>
	private AppMenuItemListInterface m_interface;

	private sItemInfo[] m_itemList;

	private void Start()
	{
	}

	private void Update()
	{
		UpdateRequest();
		// Only WaitSetList does work here; the other states wait for requests or callbacks to move
		// m_rno0.
		switch ((eStatusID)m_rno0)
		{
		case eStatusID.WaitAssetsLoad:
			break;
		case eStatusID.WaitSetList:
			InitializeAssetsComp();
			break;
		case eStatusID.Action:
			break;
		case eStatusID.Invalid:
			break;
		case eStatusID.Standby:
			break;
		case eStatusID.EndMenu:
			break;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Returns to Invalid and deletes the counter group if one exists, so a later InitFirst can
	/// create the group again rather than find one already there.
	/// </summary>
	public void Release()
	{
		m_isInitialized = false;
		SetRno((int)eStatusID.Invalid, 0, 0);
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
		if (AppCounterReport.Instance().IsExistGroup("AppMenuItemListComponent"))
		{
			AppCounterReport.Instance().DeleteGroup("AppMenuItemListComponent");
		}
	}

	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo info = default(AppRequestInfoFactory.stRequestInfo);
		// Drains every queued request each frame. Before initialization, any request in Invalid
		// runs InitFirst whatever its id, and only Initialize is accepted in Standby. In any other
		// state the request is dropped; that includes Action after SetDefault has cleared the
		// flag.
		while (AppRequestInfo.Instance().Get("AppMenuItemListComponent", ref info))
		{
			eRequestID reqID = (eRequestID)info.detail.req_id;
			if (!m_isInitialized)
			{
				switch ((eStatusID)m_rno0)
				{
				case eStatusID.Invalid:
					InitFirst(info.detail.data);
					break;
				case eStatusID.Standby:
					if (reqID == eRequestID.Initialize)
					{
						Initialize(info.detail.data);
					}
					break;
				}
				continue;
			}
			if (reqID == eRequestID.Initialize)
			{
				Initialize(info.detail.data);
			}
		}
	}

	public override void InitFirst(object data = null)
	{
		// A second call after initialization, or a missing list object, does nothing. A missing
		// table view component throws, since every later step uses it.
		if (m_isInitialized || m_listObj == null)
		{
			return;
		}
		m_settingInfo.Set((sSettingInfo)data);
		m_tableViewCom = m_listObj.GetComponent<aeUITableViewComponent>();
		if (m_tableViewCom == null)
		{
			throw new ApplicationException();
		}
		if (m_interface == null)
		{
			m_interface = new AppMenuItemListInterface();
			m_interface.Reset();
		}
		// Registers OnEndAssets with the counter group, which is how WaitAssetsLoad moves on to
		// WaitSetList.
		AppCounterReport.Instance().CreateGroup("AppMenuItemListComponent", OnEndAssets, 0);
		SetRno((int)eStatusID.Standby, 0, 0);
		SetMenuStatusID(eMenuStatusID.Standby);
		if (m_settingInfo.standbyPrg != null)
		{
			m_settingInfo.standbyPrg(this);
		}
	}

	public override void Initialize(object data = null, cCallbackInfo callback = null)
	{
		if (!(m_interface == null) && !(m_listObj == null) && data != null)
		{
			// Hides the list until InitializeAssetsComp shows it again, so old rows are not seen
			// while the table is rebuilt.
			aeGameObject.SetActive(m_listObj, false);
			m_settingInfo.itemList = (List<AppItemUserData>)data;
			UIPanel component = m_listObj.GetComponent<UIPanel>();
			if (!(component == null))
			{
				component.depth = m_settingInfo.panelDepth;
				m_tableViewCom.Reset(true);
				m_interface.Reset();
				// Stops any running spring and zeroes the clip offset and position, so a rebuilt
				// list starts at its top rather than where the last one was scrolled.
				SpringPanel springPanel = aeGameObject.GetComponent<SpringPanel>(m_listObj.gameObject);
				if (springPanel != null)
				{
					((Behaviour)springPanel).enabled = false;
					springPanel.target = Vector3.zero;
				}
				aeGameObject.GetComponent<UIPanel>(m_listObj).clipOffset = new Vector2(0f, 0f);
				aeGameObject.SetLocalPosition(m_listObj, new Vector3(0f, 0f, 0f));
				if (CreateItemList())
				{
					SetMenuStatusID(eMenuStatusID.Active);
					RequestIconAssets();
				}
			}
		}
	}

	/// <summary>
	/// Makes one sItemInfo per item in the same order. Each entry points at the shared user-data
	/// instance rather than a copy. An empty list gives an empty array and still returns true.
	/// </summary>
	private bool CreateItemList()
	{
		if (m_settingInfo.itemList == null)
		{
			return false;
		}
		m_itemList = new sItemInfo[m_settingInfo.itemList.Count];
		for (int i = 0; i < m_itemList.Length; i++)
		{
			m_itemList[i].Clear();
			m_itemList[i].playerData = AppApplicationManager.GetUserDataInstance();
			m_itemList[i].itemData = m_settingInfo.itemList[i];
		}
		return true;
	}

	/// <summary>
	/// Runs each frame in WaitSetList. It leaves that state by setting Action before
	/// m_isInitialized becomes true; the interface must accept the settings, or this throws.
	/// </summary>
	private void InitializeAssetsComp()
	{
		if (!(m_settingInfo.itemList == null))
		{
			aeGameObject.SetActive(m_listObj, true);
			AppMenuItemListInterface.sSettingInfo sSetting = default(AppMenuItemListInterface.sSettingInfo);
			sSetting.btnGpPri = m_settingInfo.btnGpPri;
			sSetting.btnPri = m_settingInfo.btnPri;
			sSetting.itemList = m_itemList;
			sSetting.iconPath = m_settingInfo.iconPath;
			if (!m_interface.Initialize(sSetting))
			{
				throw new ApplicationException();
			}
			aeUITableViewComponent.stSetting tableSetting = default(aeUITableViewComponent.stSetting);
			tableSetting.target = m_interface;
			m_tableViewCom.Initialize(tableSetting, true);
			SetRno((int)eStatusID.Action, 0, 0);
			if (m_settingInfo.initializedPrg != null)
			{
				m_settingInfo.initializedPrg(this);
			}
			m_isInitialized = true;
		}
	}

	public bool SetDefault()
	{
		m_isInitialized = false;
		if (m_tableViewCom != null)
		{
			m_tableViewCom.Reset(false);
		}
		return true;
	}

	public void SetWaitInitialize()
	{
		SetMenuStatusID(eMenuStatusID.Standby);
	}

	private bool RequestIconAssets()
	{
		// With an empty array, OnEndAssets runs here and the loop below adds nothing.
		if (m_settingInfo.itemList == null || m_itemList.Length <= 0)
		{
			OnEndAssets();
		}
		AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Normal);
		// Reporting is switched off while the counter is raised and lowered, and switched back on
		// only after the status is set to WaitAssetsLoad.
		AppCounterReport.Instance().SetNotReport("AppMenuItemListComponent", true);
		for (int i = 0; i < m_itemList.Length; i++)
		{
			AppCounterReport.Instance().Add("AppMenuItemListComponent");
			// Each item adds one to the counter and at once lowers it again through a direct call
			// that reports Success with no data. With 3 items the counter goes 1, 0, 1, 0, 1, 0.
			OnIconLoadEnd<GameObject>(null, 0L, aeAssetBundleManager.eDownLoadState.Success, string.Empty);
		}
		SetRno((int)eStatusID.WaitAssetsLoad, 0, 0);
		AppCounterReport.Instance().SetNotReport("AppMenuItemListComponent", false);
		return true;
	}

	private void OnIconLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
	{
		// Only a state equal to zero lowers the counter; any other state is logged and leaves the
		// count raised.
		if (state != 0)
		{
			aeDebug.Log(error);
		}
		else
		{
			AppCounterReport.Instance().Sub("AppMenuItemListComponent");
		}
	}

	public override void OnBackMenu()
	{
	}

	public override void OnEndMenu()
	{
		SetRno((int)eStatusID.EndMenu, 0, 0);
	}

	/// <summary>
	/// Hides the filter that RequestIconAssets showed and lets Update build the list on the next
	/// frame.
	/// </summary>
	private void OnEndAssets()
	{
		AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Normal);
		SetRno((int)eStatusID.WaitSetList, 0, 0);
	}
}
