/*
 * Drives a selection screen for picking a PvP opponent. The component fetches an opponent list
 * from the server, sorts it, loads one unit asset per opponent and feeds the list to a reusable
 * table view. A tap on an opponent hands the choice to AppMenuPvpHomeComponent. A long press opens
 * that unit's detail screen. Progress is held in m_rno0 as an eStatus value, and the stages talk
 * to each other through sEnemyReqInfo callbacks (onEnd, onErr, onBackAssetsEnd) and through
 * string-keyed queues in AppRequestInfo and AppMenuAssetBundleRequest. InitFirst must run before
 * Initialize, because it registers the button group that the list items and update button need.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMenuPvpEnemySelComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Same text as the literal key passed to AppRequestInfo and AppMenuAssetBundleRequest
	/// throughout the class, so queued requests and asset loads are filed under this menu's name.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuPvpEnemySelComponent";

	[SerializeField]
	private GameObject m_menuPanel;

	[SerializeField]
	private aeUITableViewComponent m_listCom;

	[SerializeField]
	private GameObject m_updateBtnObj;

	private AppMenuPvpEnemySelComponent.sSettingInfo m_settingInfo;

	/// <summary>
	/// Copy of the latest request passed to Request; the async callbacks read its flags and
	/// delegates to decide which stage runs next.
	/// </summary>
	private AppMenuPvpEnemySelComponent.sEnemyReqInfo m_enemyReqInfo;

	private AppGetOpponentListFlow m_reqEnemyFlow;

	/// <summary>
	/// Data source for the table view; created once in Setup, and later disposed by ReleaseList and
	/// re-initialized by the next Setup.
	/// </summary>
	private AppMenuPvpEnemyListInterface m_interface;

	/// <summary>
	/// Display rows built by InitNewEnemyList; Setup hands this same list object to m_interface, so
	/// the asset handles and data written into it later show up in the table.
	/// </summary>
	private List<AppStateInfo.stUnitDispInfo> m_enemyList;

	/// <summary>
	/// Records what the last opponent fetch was made for; Initialize compares pieceId with the
	/// current piece to decide whether the list is stale.
	/// </summary>
	private AppMenuPvpEnemySelComponent.sEnemyListReqParam m_enemyListReqParam;

	/// <summary>
	/// When true, outcomes with no opponents skip the message box and go straight back via
	/// OnEndMesNoEnemy; OnEvent clears it on every event, and only ReversResetAutoBack sets it.
	/// </summary>
	private bool m_isAutoBackMode;

	/// <summary>
	/// -1 means not chosen yet; InitNewEnemyList turns it into 0 (sort by attack) the first time it
	/// builds a list, and Release puts it back to -1.
	/// </summary>
	private int m_sortType = -1;

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Returns the component to the same state a fresh instance has: status Invalid, buttons
	/// unregistered, list and table cache cleared, and any pending asset request under this menu's
	/// key dropped.
	/// </summary>
	public void Release()
	{
		this.m_isInitialized = false;
		base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.Invalid, 0, 0);
		base.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);
		this.DeleteButtonEvent();
		this.ReleaseList(true);
		this.m_sortType = -1;
		this.m_isAutoBackMode = false;
		AppMenuAssetBundleRequest.Instance().DeleteRequest("AppMenuPvpEnemySelComponent");
	}

	/// <summary>
	/// isCacheClear is passed straight to the table view reset; Release passes true, while the
	/// reload and event paths pass false.
	/// </summary>
	private void ReleaseList(bool isCacheClear)
	{
		if (this.m_enemyList != null)
		{
			this.m_enemyList.Clear();
		}
		if (this.m_listCom != null)
		{
			this.m_listCom.Reset(isCacheClear);
		}
		if (this.m_interface != null)
		{
			this.m_interface.Dispose();
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Pending requests are handled before the status switch; only WaitAsset needs a per-frame
	/// poll.
	/// </summary>
	private void Update()
	{
		this.UpdateRequest();
		switch ((AppMenuPvpEnemySelComponent.eStatus)this.m_rno0)
		{
		case AppMenuPvpEnemySelComponent.eStatus.WaitAsset:
			this.UpdateWaitAsset();
			break;
		}
	}

	/// <summary>
	/// Drains every queued request for this menu in one frame; IDs other than ReversMenu are taken
	/// off the queue and ignored.
	/// </summary>
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo stRequestInfo = default(AppRequestInfoFactory.stRequestInfo);
		while (AppRequestInfo.Instance().Get("AppMenuPvpEnemySelComponent", ref stRequestInfo))
		{
			switch ((AppMenuPvpEnemySelComponent.eRequestID)stRequestInfo.detail.req_id)
			{
			case AppMenuPvpEnemySelComponent.eRequestID.ReversMenu:
				this.RequestReversMenu();
				break;
			}
		}
	}

	/// <summary>
	/// Polls until the asset request for this menu has finished, then builds the table and moves to
	/// Action.
	/// </summary>
	private void UpdateWaitAsset()
	{
		if (!AppMenuAssetBundleRequest.Instance().IsEnd("AppMenuPvpEnemySelComponent"))
		{
			return;
		}
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);
		this.Setup();
		base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.Action, 0, 0);
	}

	/// <summary>
	/// Runs only once, while the menu status is still Invalid, and only when settings data is
	/// supplied and the panel exists; otherwise it just logs a warning. On success it stores the
	/// settings, registers the button group, and reports Standby through onStandby.
	/// </summary>
	public override void InitFirst(object data = null)
	{
		if (base.GetMenuStatusID() == AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid && data != null && this.m_menuPanel != null)
		{
			this.m_settingInfo.Set((AppMenuPvpEnemySelComponent.sSettingInfo)data);
			this.InitButtonEvent();
			this.m_isAutoBackMode = false;
			base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.Standby, 0, 0);
			base.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);
			if (AppUIHelper.IsActiveDelegate(this.m_settingInfo.callback.onStandby))
			{
				this.m_settingInfo.callback.onStandby(this);
			}
			return;
		}
		aeDebug.Warning("最初の初期化失敗");
	}

	/// <summary>
	/// Shows the panel and either reuses the current list or fetches a new one. Whatever branch
	/// runs, it then sets status Action and menu status Active and calls onInitialized.
	/// </summary>
	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		if (this.m_menuPanel == null)
		{
			aeDebug.Warning("初期化失敗");
			return;
		}
		// Snapshot of the previous settings, taken before data overwrites them. Set gives the
		// snapshot its own callback object, and only its mode is read afterwards.
		AppMenuPvpEnemySelComponent.sSettingInfo sSettingInfo = default(AppMenuPvpEnemySelComponent.sSettingInfo);
		sSettingInfo.Set(this.m_settingInfo);
		if (data != null)
		{
			this.m_settingInfo.Set((AppMenuPvpEnemySelComponent.sSettingInfo)data);
		}
		if (callback != null)
		{
			this.m_settingInfo.callback.Set(callback);
		}
		this.m_isAutoBackMode = false;
		this.m_menuPanel.SetActive(true);
		// Refetch when the battle mode changed, when no list has been built yet, or, in PieceBtl
		// mode, when the piece recorded at fetch time differs from the current one (for example
		// pieceId 3 fetched while 5 is now current).
		bool flag = false;
		if (sSettingInfo.mode != this.m_settingInfo.mode)
		{
			flag = true;
		}
		else if (this.m_enemyList == null || this.m_enemyList.Count <= 0)
		{
			flag = true;
		}
		else if (this.m_settingInfo.mode == AppMenuPvpHomeComponent.eModeID.PieceBtl && this.m_enemyListReqParam.pieceId != AppStateInfo.Instance().m_pvpInfo.GetPieceId())
		{
			flag = true;
		}
		// With no refetch, the table is rebuilt from m_enemyList right away if its assets are
		// done; otherwise the loading overlay is shown while they finish.
		if (flag)
		{
			this.RequestUpdate();
		}
		else if (!AppMenuAssetBundleRequest.Instance().IsEnd("AppMenuPvpEnemySelComponent"))
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);
			base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.WaitAsset, 0, 0);
		}
		else
		{
			this.Setup();
		}
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3103));
		base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.Action, 0, 0);
		base.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);
		if (AppUIHelper.IsActiveDelegate(this.m_settingInfo.callback.onInitialized))
		{
			this.m_settingInfo.callback.onInitialized(this);
		}
	}

	/// <summary>
	/// Deletes any existing group with this priority before creating it, so calling InitFirst again
	/// does not leave two groups registered. The same group receives both tap and long-press
	/// callbacks.
	/// </summary>
	private void InitButtonEvent()
	{
		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.PvpEnemySel))
		{
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PvpEnemySel);
		}
		AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.PvpEnemySel, new AppButtonEvent.OnSelect(this.OnSelButtonEvent), new AppButtonEvent.OnLongPress(this.OnSelLongButtonEvent), 0.6f);
		if (this.m_updateBtnObj != null)
		{
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.PvpEnemySel, (int)AppMenuPvpEnemySelComponent.eButtonID.Update, this.m_updateBtnObj);
		}
	}

	private void DeleteButtonEvent()
	{
		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.PvpEnemySel))
		{
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PvpEnemySel);
		}
	}

	/// <summary>
	/// Rebuilds m_enemyList from freshly fetched user data. It returns false and leaves the old
	/// list untouched when there are no opponents. Each row is cleared before the list is emptied.
	/// </summary>
	private bool InitNewEnemyList(List<AppUserData> enemys)
	{
		if (enemys.Count <= 0)
		{
			aeDebug.Warning("対戦相手がいない");
			return false;
		}
		if (this.m_enemyList != null)
		{
			for (int i = 0; i < this.m_enemyList.Count; i++)
			{
				this.m_enemyList[i].Clear();
			}
			this.m_enemyList.Clear();
		}
		else
		{
			this.m_enemyList = new List<AppStateInfo.stUnitDispInfo>();
		}
		if (this.m_sortType == -1)
		{
			this.m_sortType = 0;
		}
		// Cases 0 to 4 follow the order of eSort; any other value keeps the server order.
		switch (this.m_sortType)
		{
		case 0:
			enemys = AppSort.User(enemys, AppSort.eUserSort.Atk);
			break;
		case 1:
			enemys = AppSort.User(enemys, AppSort.eUserSort.PersonAttr);
			break;
		case 2:
			enemys = AppSort.User(enemys, AppSort.eUserSort.Level);
			break;
		case 3:
			enemys = AppSort.User(enemys, AppSort.eUserSort.Rank);
			break;
		case 4:
			enemys = AppSort.User(enemys, AppSort.eUserSort.Rarity);
			break;
		}
		// Each row shows the opponent's first unit from the current deck's set-unit list.
		for (int j = 0; j < enemys.Count; j++)
		{
			AppStateInfo.stUnitDispInfo item = default(AppStateInfo.stUnitDispInfo);
			item.unitInfo.playerData = enemys[j];
			item.unitInfo.unitData = enemys[j].GetCurDeck().GetSetUnitList()[0].GetRefUnit();
			this.m_enemyList.Add(item);
		}
		return true;
	}

	/// <summary>
	/// Fallback when no opponents are shown: empties the list, keeps the update button visible so
	/// the player can retry, and drops the loading overlay.
	/// </summary>
	private void InitNoEnemyListActiveStatusMenu()
	{
		this.ReleaseList(false);
		this.m_updateBtnObj.SetActive(true);
		this.m_isAutoBackMode = false;
		base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.Action, 0, 0);
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);
	}

	/// <summary>
	/// Binds the current m_enemyList to the table view. List item buttons get priorities starting
	/// at EnemyListTop (100) in the same group as the update button.
	/// </summary>
	private void Setup()
	{
		if (this.m_interface == null)
		{
			this.m_interface = new AppMenuPvpEnemyListInterface();
		}
		AppMenuPvpEnemyListInterface.sSettingInfo sSettingInfo = default(AppMenuPvpEnemyListInterface.sSettingInfo);
		sSettingInfo.btnGpPri = (int)AppBtnEventGpPri.ePri.PvpEnemySel;
		sSettingInfo.btnPri = (int)AppMenuPvpEnemySelComponent.eButtonID.EnemyListTop;
		sSettingInfo.panelPath = "Prefabs/Menu/PvpEnemySel/Enemy";
		sSettingInfo.list = this.m_enemyList;
		this.m_interface.Initialize(sSettingInfo);
		AppUIHelper.InitReuseScrollViewParam(this.m_listCom);
		aeUITableViewComponent.stSetting target = default(aeUITableViewComponent.stSetting);
		target.target = this.m_interface;
		this.m_listCom.Initialize(target, true);
		this.m_updateBtnObj.SetActive(true);
	}

	/// <summary>
	/// Full reload: fetch the opponent list, then load its assets. OnEndUpdate is called when the
	/// assets are done, and OnErrUpdate when there are no opponents.
	/// </summary>
	private void RequestUpdate()
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);
		AppMenuPvpEnemySelComponent.sEnemyReqInfo sEnemyReqInfo = default(AppMenuPvpEnemySelComponent.sEnemyReqInfo);
		sEnemyReqInfo.isReqEnemy = true;
		sEnemyReqInfo.isReqAssets = true;
		sEnemyReqInfo.isAssetsBack = false;
		sEnemyReqInfo.onEnd = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(this.OnEndUpdate);
		sEnemyReqInfo.onBackAssetsEnd = null;
		sEnemyReqInfo.onErr = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(this.OnErrUpdate);
		this.Request(sEnemyReqInfo);
	}

	/// <summary>
	/// Finishing step of RequestUpdate once assets are loaded; it shows the help text only if none
	/// is currently displayed.
	/// </summary>
	private void OnEndUpdate(object obj = null)
	{
		this.m_menuPanel.SetActive(true);
		this.Setup();
		if (!GlobalMenu.AppGlobalMenu.Instance().IsShowHelp())
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3103));
		}
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);
	}

	/// <summary>
	/// Reached only when the fetch succeeded but gave no usable list. The cached opponent list is
	/// checked again: if it has entries, the screen falls back to an empty list with a retry
	/// button; if not, the player is told there is no opponent (or, in auto-back mode, sent
	/// straight back).
	/// </summary>
	private void OnErrUpdate(object obj = null)
	{
		List<AppUserData> opponentUserDataListInstance = AppApplicationManager.GetOpponentUserDataListInstance();
		if (opponentUserDataListInstance == null || opponentUserDataListInstance.Count <= 0)
		{
			if (!this.m_isAutoBackMode)
			{
				if (AppUIHelper.IsActiveDelegate(this.m_enemyReqInfo.onErr))
				{
					AppMessageBox.ShowOK(string.Empty, AppLocalize.GetInstance().GetMsg(3107), new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.OnEndMesNoEnemy), AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
				}
			}
			else
			{
				this.OnEndMesNoEnemy();
			}
		}
		else
		{
			this.InitNoEnemyListActiveStatusMenu();
		}
	}

	/// <summary>
	/// Starting point for every fetch or asset load; a load still running under this menu's key is
	/// cancelled first, so its completion cannot write into the new list. The return value is
	/// always true.
	/// </summary>
	public bool Request(AppMenuPvpEnemySelComponent.sEnemyReqInfo info)
	{
		this.m_enemyReqInfo.Set(info);
		if (!AppMenuAssetBundleRequest.Instance().IsEnd("AppMenuPvpEnemySelComponent"))
		{
			AppMenuAssetBundleRequest.Instance().CancelRequest("AppMenuPvpEnemySelComponent");
		}
		this.RequestEnemy();
		return true;
	}

	private void RequestEnemy()
	{
		// The table is cleared and the update button hidden while work is pending, so the player
		// cannot tap stale rows or start a second update.
		if (this.m_enemyReqInfo.isReqEnemy || this.m_enemyReqInfo.isReqAssets)
		{
			this.m_listCom.Reset(false);
			this.m_updateBtnObj.SetActive(false);
		}
		if (this.m_enemyReqInfo.isReqEnemy)
		{
			if (this.m_reqEnemyFlow == null)
			{
				this.m_reqEnemyFlow = new AppGetOpponentListFlow();
			}
			// pieceId goes back to -1 here and is set again only in PieceBtl mode, which keeps the
			// staleness check in Initialize accurate.
			this.m_enemyListReqParam.Clear();
			this.m_enemyListReqParam.mode = this.m_settingInfo.mode;
			AppMenuPvpHomeComponent.eModeID mode = this.m_settingInfo.mode;
			if (mode != AppMenuPvpHomeComponent.eModeID.PieceBtl)
			{
				this.m_reqEnemyFlow.Request(new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(this.OnEndReqEnemySuccess), new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(this.OnEndReqEnemyError));
			}
			else
			{
				this.m_enemyListReqParam.pieceId = AppStateInfo.Instance().m_pvpInfo.GetPieceId();
				this.m_reqEnemyFlow.Request(this.m_enemyListReqParam.pieceId, new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(this.OnEndReqEnemySuccess), new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(this.OnEndReqEnemyError));
			}
		}
		else if (this.m_enemyReqInfo.isReqAssets)
		{
			// Asset-only request: reuses the opponent list already held by AppApplicationManager
			// instead of calling the server.
			List<AppUserData> opponentUserDataListInstance = AppApplicationManager.GetOpponentUserDataListInstance();
			if (opponentUserDataListInstance == null || opponentUserDataListInstance.Count <= 0)
			{
				if (AppUIHelper.IsActiveDelegate(this.m_enemyReqInfo.onErr))
				{
					this.m_enemyReqInfo.onErr(this);
				}
			}
			else
			{
				this.RequestEnemyAssets(opponentUserDataListInstance);
			}
		}
		else if (AppUIHelper.IsActiveDelegate(this.m_enemyReqInfo.onEnd))
		{
			this.m_enemyReqInfo.onEnd(this);
		}
	}

	/// <summary>
	/// If InitNewEnemyList finds no opponents, this returns without calling any of the callbacks.
	/// </summary>
	private void RequestEnemyAssets(List<AppUserData> enemys)
	{
		if (!this.InitNewEnemyList(enemys))
		{
			return;
		}
		// The front filter is shown only for foreground loads; OnEndAssetsLoad hides it again.
		if (!this.m_enemyReqInfo.isAssetsBack)
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		}
		this.RequestEnemyAssetsNowList();
		// In background mode onEnd fires right away, without waiting for the assets;
		// onBackAssetsEnd follows when they arrive.
		if (this.m_enemyReqInfo.isAssetsBack && AppUIHelper.IsActiveDelegate(this.m_enemyReqInfo.onEnd))
		{
			this.m_enemyReqInfo.onEnd(this);
		}
	}

	/// <summary>
	/// Opens one batch under this menu's key, queues one load per opponent, then closes it;
	/// OnEndAssetsLoad is called when the batch arrives. The module setting decides whether only
	/// the unit icon or the full unit asset is loaded.
	/// </summary>
	private void RequestEnemyAssetsNowList()
	{
		AppMenuAssetBundleRequest.Instance().BeginRequest("AppMenuPvpEnemySelComponent", new AppCounterReport.OnArrive(this.OnEndAssetsLoad), null);
		for (int i = 0; i < this.m_enemyList.Count; i++)
		{
			AppStateInfo.stUnitDispInfo value = this.m_enemyList[i];
			if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
			{
				value.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnitIcon("AppMenuPvpEnemySelComponent", value.unitInfo.unitData.GetMasterData(), false, false);
			}
			else
			{
				value.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnit("AppMenuPvpEnemySelComponent", value.unitInfo.unitData.GetMasterData(), false, false);
			}
			// stUnitDispInfo is a struct, so the modified copy must be stored back or the handle
			// would be lost.
			this.m_enemyList[i] = value;
		}
		AppMenuAssetBundleRequest.Instance().EndRequest("AppMenuPvpEnemySelComponent");
	}

	/// <summary>
	/// Handled from the request queue; it only acts while the menu is Active, and it redraws the
	/// existing rows without fetching anything.
	/// </summary>
	private void RequestReversMenu()
	{
		if (base.GetMenuStatusID() != AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active)
		{
			return;
		}
		if (this.m_menuPanel != null)
		{
			this.m_menuPanel.SetActive(true);
		}
		this.RedrawTablePanel();
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3103));
		base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.Action, 0, 0);
	}

	/// <summary>
	/// Asks each row currently built by the table view to redraw itself. Indices without an item
	/// object are skipped.
	/// </summary>
	private bool RedrawTablePanel()
	{
		if (this.m_listCom == null)
		{
			aeDebug.Warning("テーブルアイテムの再描画失敗");
			return false;
		}
		for (int i = 0; i < this.m_enemyList.Count; i++)
		{
			GameObject itemObject = this.m_listCom.GetItemObject(i);
			if (!(itemObject == null))
			{
				AppMenuPvpEnemyListItemComponent component = itemObject.GetComponent<AppMenuPvpEnemyListItemComponent>();
				if (!(component == null))
				{
					component.Redraw();
				}
			}
		}
		return true;
	}

	private void Hide()
	{
		if (this.m_menuPanel != null)
		{
			this.m_menuPanel.SetActive(false);
		}
	}

	public void SetDefault()
	{
		if (this.m_menuPanel != null)
		{
			this.m_menuPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Back only works from Action status and with a panel; it hides the panel and reports through
	/// onSelBackEnd.
	/// </summary>
	public override void OnBackMenu()
	{
		if (this.m_rno0 != (int)AppMenuPvpEnemySelComponent.eStatus.Action)
		{
			return;
		}
		if (this.m_menuPanel == null)
		{
			return;
		}
		this.Hide();
		if (AppUIHelper.IsActiveDelegate(this.m_settingInfo.callback.onSelBackEnd))
		{
			this.m_settingInfo.callback.onSelBackEnd(this);
		}
	}

	/// <summary>
	/// data must be a boxed eEventCallbackID; unboxing a null or other type throws. Every event
	/// clears auto-back mode before it is handled.
	/// </summary>
	public override void OnEvent(object data = null)
	{
		// Revers restores the screen according to which transition was in progress when it left.
		AppMenuPvpEnemySelComponent.eEventCallbackID eventCallbackID = (AppMenuPvpEnemySelComponent.eEventCallbackID)data;
		this.m_isAutoBackMode = false;
		switch (eventCallbackID)
		{
		case AppMenuPvpEnemySelComponent.eEventCallbackID.Revers:
			switch ((AppMenuPvpEnemySelComponent.eStatus)this.m_rno0)
			{
			case AppMenuPvpEnemySelComponent.eStatus.TransCharDetail:
				GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
				GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3103));
				this.m_menuPanel.SetActive(true);
				base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.Action, 0, 0);
				break;
			case AppMenuPvpEnemySelComponent.eStatus.TransDeparture:
				this.m_menuPanel.SetActive(true);
				base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.Action, 0, 0);
				break;
			}
			break;
		// Reset acts only after leaving for departure. It redraws and then refetches, because the
		// old list is taken to be out of date.
		case AppMenuPvpEnemySelComponent.eEventCallbackID.Reset:
			if ((AppMenuPvpEnemySelComponent.eStatus)this.m_rno0 != AppMenuPvpEnemySelComponent.eStatus.TransDeparture)
			{
				break;
			}
			this.RequestReversMenu();
			this.RequestUpdate();
			break;
		case AppMenuPvpEnemySelComponent.eEventCallbackID.ReleaseList:
			this.ReleaseList(false);
			break;
		case AppMenuPvpEnemySelComponent.eEventCallbackID.Hide:
			this.Hide();
			break;
		// Same reload as Reset, but in auto-back mode, so finding no opponents returns the player
		// to the previous menu without a message.
		case AppMenuPvpEnemySelComponent.eEventCallbackID.ReversResetAutoBack:
			this.m_isAutoBackMode = true;
			GlobalMenu.AppGlobalMenu.Instance().HideHelp();
			this.ReleaseList(false);
			this.RequestUpdate();
			base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.Action, 0, 0);
			break;
		}
	}

	/// <summary>
	/// The update button reloads the list. Any other button is treated as part of a list row: its
	/// unit is stored as the PvP enemy, and the home menu is asked to move to departure for
	/// RankingBtl, PieceBtl and FreeBtl modes. In other modes the enemy is stored but nothing is
	/// posted.
	/// </summary>
	private void OnSelButtonEvent(GameObject button)
	{
		if (button == null)
		{
			return;
		}
		if (this.m_updateBtnObj.Equals(button))
		{
			this.m_isAutoBackMode = false;
			this.RequestUpdate();
			return;
		}
		AppMenuPvpEnemyListItemComponent parentComponent = aeGameObject.GetParentComponent<AppMenuPvpEnemyListItemComponent>(button);
		if (parentComponent == null)
		{
			return;
		}
		AppStateInfo.Instance().m_pvpInfo.enemyUnit.Set(parentComponent.GetUnitInfo());
		switch (this.m_settingInfo.mode)
		{
		case AppMenuPvpHomeComponent.eModeID.RankingBtl:
			AppRequestInfo.Instance().Add("AppMenuPvpEnemySelComponent", "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.CheckBattleTransDepartureMenu, null);
			base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.TransDeparture, 0, 0);
			break;
		case AppMenuPvpHomeComponent.eModeID.PieceBtl:
			AppRequestInfo.Instance().Add("AppMenuPvpEnemySelComponent", "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.CheckBattleTransDepartureMenu, null);
			base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.TransDeparture, 0, 0);
			break;
		case AppMenuPvpHomeComponent.eModeID.FreeBtl:
			AppRequestInfo.Instance().Add("AppMenuPvpEnemySelComponent", "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.CheckBattleTransDepartureMenu, null);
			base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.TransDeparture, 0, 0);
			break;
		}
	}

	/// <summary>
	/// Long press on a row opens the character detail screen through the home menu. The panel is
	/// hidden and status becomes TransCharDetail, and the Revers event later restores both.
	/// </summary>
	private void OnSelLongButtonEvent(GameObject button)
	{
		if (button == null)
		{
			return;
		}
		if (button.transform.parent == null)
		{
			return;
		}
		AppMenuPvpEnemyListItemComponent parentComponent = aeGameObject.GetParentComponent<AppMenuPvpEnemyListItemComponent>(button);
		if (parentComponent == null)
		{
			return;
		}
		AppMenuCharacterDetailComponent.sDetailInfo sDetailInfo = default(AppMenuCharacterDetailComponent.sDetailInfo);
		sDetailInfo.unitDetailInfo.unitInfo.Set(parentComponent.GetUnitInfo().unitInfo);
		// The ability list comes from the local user's data instance, not from the opponent's
		// data.
		sDetailInfo.unitDetailInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
		sDetailInfo.mode = AppMenuCharacterDetailComponent.eMode.OtherMenu;
		AppRequestInfo.Instance().Add("AppMenuPvpEnemySelComponent", "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransCharacterDetailMenu, sDetailInfo);
		base.SetRno((int)AppMenuPvpEnemySelComponent.eStatus.TransCharDetail, 0, 0);
		this.m_menuPanel.SetActive(false);
	}

	/// <summary>
	/// After a successful fetch, either starts the asset load from the cached opponent list or,
	/// when assets were not requested, finishes at once through onEnd.
	/// </summary>
	private void OnEndReqEnemySuccess(object obj = null)
	{
		if (this.m_enemyReqInfo.isReqAssets)
		{
			List<AppUserData> opponentUserDataListInstance = AppApplicationManager.GetOpponentUserDataListInstance();
			if (opponentUserDataListInstance == null || opponentUserDataListInstance.Count <= 0)
			{
				if (AppUIHelper.IsActiveDelegate(this.m_enemyReqInfo.onErr))
				{
					this.m_enemyReqInfo.onErr(this);
				}
			}
			else
			{
				this.RequestEnemyAssets(opponentUserDataListInstance);
			}
		}
		else if (AppUIHelper.IsActiveDelegate(this.m_enemyReqInfo.onEnd))
		{
			this.m_enemyReqInfo.onEnd(this);
		}
	}

	/// <summary>
	/// A ProcessMove error with code E1401 is treated as "no opponent available" and handled like
	/// an empty list. Any other failure shows the front filter and asks the home menu to run its
	/// error reset.
	/// </summary>
	private void OnEndReqEnemyError(object obj = null)
	{
		AppMenuReqHttpSeqFlowBase.eErrTypeID errorType = this.m_reqEnemyFlow.GetErrorType();
		if (errorType == AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove)
		{
			AppMenuReqHttpSequencer.sReqInfo requestInfo = this.m_reqEnemyFlow.GetRequestInfo();
			string errCode = requestInfo.httpInfo.httpSeq.GetErrCode();
			if (errCode.Equals(aeHttpResult.eCode.E1401.ToString()))
			{
				if (!this.m_isAutoBackMode)
				{
					AppMessageBox.ShowOK(string.Empty, AppLocalize.GetInstance().GetMsg(3107), new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.OnEndMesNoEnemy), AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
				}
				else
				{
					this.OnEndMesNoEnemy();
				}
			}
			else
			{
				aeDebug.Warning("不明なエラー");
				GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
				AppRequestInfo.Instance().Add("AppMenuPvpEnemySelComponent", "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransErrReset, null);
			}
		}
		else
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			AppRequestInfo.Instance().Add("AppMenuPvpEnemySelComponent", "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransErrReset, null);
		}
	}

	/// <summary>
	/// Matches each loaded asset to its row by handle. A matched entry is removed from the list so
	/// it cannot be given to a second row, and data that is not a GameObject is stored as null. If
	/// the loaded list cannot be read, the method returns and the request and front filter stay in
	/// place.
	/// </summary>
	private void OnEndAssetsLoad()
	{
		List<AppMenuAssets.sAssetsLoadInfo> list = new List<AppMenuAssets.sAssetsLoadInfo>();
		if (!AppMenuAssetBundleRequest.Instance().GetLoadAssetsList("AppMenuPvpEnemySelComponent", ref list))
		{
			return;
		}
		for (int i = 0; i < this.m_enemyList.Count; i++)
		{
			for (int j = 0; j < list.Count; j++)
			{
				AppStateInfo.stUnitDispInfo value = this.m_enemyList[i];
				if (value.assetInfo.handle == list[j].handle)
				{
					AppStateInfo.stUnitDispInfo loadedEnemy = this.m_enemyList[i];
					loadedEnemy.assetInfo.data = (list[j].data as GameObject);
					this.m_enemyList[i] = loadedEnemy;
					list.RemoveAt(j);
					break;
				}
			}
		}
		AppMenuAssetBundleRequest.Instance().DeleteRequest("AppMenuPvpEnemySelComponent");
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		// The final callback depends on isAssetsBack, because background requests already got
		// onEnd from RequestEnemyAssets.
		if (this.m_enemyReqInfo.isAssetsBack)
		{
			if (AppUIHelper.IsActiveDelegate(this.m_enemyReqInfo.onBackAssetsEnd))
			{
				this.m_enemyReqInfo.onBackAssetsEnd(this);
			}
		}
		else if (AppUIHelper.IsActiveDelegate(this.m_enemyReqInfo.onEnd))
		{
			this.m_enemyReqInfo.onEnd(this);
		}
	}

	/// <summary>
	/// InitNoEnemyListActiveStatusMenu sets status Action first, which OnBackMenu requires before
	/// it will hide the panel and report back.
	/// </summary>
	private void OnEndMesNoEnemy()
	{
		this.InitNoEnemyListActiveStatusMenu();
		this.OnBackMenu();
	}

	/// <summary>
	/// Menu settings: the battle mode, which selects the fetch variant and what a tap posts, plus
	/// the caller's lifecycle callbacks.
	/// </summary>
	public struct sSettingInfo
	{
		public AppMenuPvpHomeComponent.eModeID mode;

		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;

		/// <summary>
		/// The callback object is allocated when missing, so a default-initialized struct can be
		/// filled; callbacks are copied into it rather than the reference being shared.
		/// </summary>
		public void Set(AppMenuPvpEnemySelComponent.sSettingInfo info)
		{
			if (this.callback == null)
			{
				this.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			}
			this.callback.Set(info.callback);
			this.mode = info.mode;
		}
	}

	/// <summary>
	/// One request: isReqEnemy fetches from the server, isReqAssets loads unit assets, and
	/// isAssetsBack makes the load a background one. With neither request flag set, onEnd fires at
	/// once.
	/// </summary>
	public struct sEnemyReqInfo
	{
		public bool isReqEnemy;

		public bool isReqAssets;

		public bool isAssetsBack;

		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onBackAssetsEnd;

		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onEnd;

		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr;

		public void Set(AppMenuPvpEnemySelComponent.sEnemyReqInfo info)
		{
			this.isReqEnemy = info.isReqEnemy;
			this.isReqAssets = info.isReqAssets;
			this.isAssetsBack = info.isAssetsBack;
			this.onBackAssetsEnd = info.onBackAssetsEnd;
			this.onEnd = info.onEnd;
			this.onErr = info.onErr;
		}

		public void Clear()
		{
			this.isReqEnemy = false;
			this.isReqAssets = false;
			this.isAssetsBack = false;
			this.onBackAssetsEnd = null;
			this.onEnd = null;
			this.onErr = null;
		}
	}

	/// <summary>
	/// Parameters of the last opponent fetch; pieceId is -1 when the fetch was not for a piece.
	/// </summary>
	private struct sEnemyListReqParam
	{
		public AppMenuPvpHomeComponent.eModeID mode;

		public int pieceId;

		public void Clear()
		{
			this.mode = AppMenuPvpHomeComponent.eModeID.Invalid;
			this.pieceId = -1;
		}
	}

	/// <summary>
	/// Button IDs inside the PvpEnemySel group; list rows are numbered from EnemyListTop.
	/// </summary>
	private enum eButtonID
	{
		Update,
		Sort,
		EnemyListTop = 100
	}

	public enum eEventCallbackID
	{
		Revers,
		Reset,
		ReleaseList,
		Hide,
		ReversResetAutoBack
	}

	public enum eRequestID
	{
		ReversMenu
	}

	/// <summary>
	/// Sort keys in the order used by the m_sortType switch in InitNewEnemyList.
	/// </summary>
	private enum eSort
	{
		Atk,
		PersonAttr,
		Level,
		Rank,
		Rarity
	}

	/// <summary>
	/// Values stored in m_rno0 via SetRno. Action is the idle interactive state that OnBackMenu
	/// requires, and the Trans values mark which screen was opened so Revers can restore correctly.
	/// </summary>
	public enum eStatus
	{
		Invalid,
		Standby,
		WaitAsset,
		Action,
		TransCharDetail,
		TransDeparture,
		Hide,
		EndMenu
	}
}
