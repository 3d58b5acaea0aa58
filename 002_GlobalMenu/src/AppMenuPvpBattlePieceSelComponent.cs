/*
 * Runs a PvP menu screen where the player picks one of six piece parts. InitFirst stores the
 * settings and moves to Standby. Initialize then builds six slots from the owned parts it was
 * given, filling empty slots from master data, and starts loading their assets under a loading
 * overlay. When the load batch arrives, the six window items are filled and the status becomes
 * Action. A button press copies the chosen slot into AppStateInfo's PvP info, hides the panel and
 * queues a request for another menu, while queued ReversMenu requests, OnEvent and OnBackMenu
 * re-show or hide the screen.
 */
using System;
using System.Collections.Generic;
using GlobalMenu;
using UnityEngine;

public class AppMenuPvpBattlePieceSelComponent : AppMonoBehaviourBaseMenuExtend
{
	public const string REQUEST_NAME = "AppMenuPvpBattlePieceSelComponent";

	/// <summary>
	/// One of the six slots: an owned part carries data, a slot without an owned part carries its
	/// master record in notUsedData, and assetInfo holds the load handle and the loaded object.
	/// </summary>
	public struct sPiecePartsInfo
	{
		public int seqNum;

		public AppPieceUserData data;

		public AppPieceMasterData notUsedData;

		public AppMenuAssets.sAssetsLoadInfo assetInfo;

		public string name;

		public void Set(AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo info)
		{
			this.seqNum = info.seqNum;
			this.data = info.data;
			this.notUsedData = info.notUsedData;
			this.assetInfo.Set(info.assetInfo);
			this.name = info.name;
		}

		public void Clear()
		{
			// int.MinValue lies outside the slot indexes 0 to 5, so a cleared entry matches no
			// slot in InitPieceInfo.
			this.seqNum = int.MinValue;
			this.data = null;
			this.notUsedData = null;
			this.assetInfo.Clear();
			this.name = null;
		}
	}

	public struct sPieceInfo
	{
		public List<AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo> pieceList;

		/// <summary>
		/// Builds a new list and copies each struct entry into it; the objects those entries refer
		/// to stay shared with the source.
		/// </summary>
		public void Set(AppMenuPvpBattlePieceSelComponent.sPieceInfo info)
		{
			this.Clear();
			this.pieceList = new List<AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo>();
			if (info.pieceList != null)
			{
				for (int i = 0; i < info.pieceList.Count; i++)
				{
					this.pieceList.Add(info.pieceList[i]);
				}
			}
		}

		public void Clear()
		{
			if (this.pieceList != null)
			{
				for (int i = 0; i < this.pieceList.Count; i++)
				{
					// The indexer returns a copy of the struct, so the copy is cleared and written
					// back; clearing the copy alone would leave the list entry unchanged.
					AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo sPiecePartsInfo = this.pieceList[i];
					sPiecePartsInfo.Clear();
					this.pieceList[i] = sPiecePartsInfo;
				}
				this.pieceList.Clear();
			}
			this.pieceList = null;
		}
	}

	public struct sSettingInfo
	{
		public AppMenuPvpHomeComponent.eModeID mode;

		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;

		public AppMenuPvpBattlePieceSelComponent.sPieceInfo pieceInfo;

		public void Set(AppMenuPvpBattlePieceSelComponent.sSettingInfo info)
		{
			// The callback object is created once and then overwritten field by field on later
			// calls.
			if (this.callback == null)
			{
				this.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			}
			this.callback.Set(info.callback);
			this.mode = info.mode;
			this.pieceInfo.Set(info.pieceInfo);
		}

		public void Clear()
		{
			this.mode = AppMenuPvpHomeComponent.eModeID.Invalid;
			this.callback = null;
			this.pieceInfo.Clear();
		}
	}

	public enum eRequestID
	{
		ReversMenu
	}

	public enum eStatus
	{
		Invalid,
		WaitStandby,
		Standby,
		WaitAssets,
		Action,
		Hide,
		EndMenu
	}

	public enum eEventCallbackID
	{
		Revers,
		Hide
	}

	private enum eButtonID
	{
		PartsItemTop
	}

	[SerializeField]
	private GameObject m_menuPanel;

	[SerializeField]
	private aeUITableViewComponent m_tableCom;

	[SerializeField]
	private aeNGUILabelExtend m_titleLabelCom;

	[SerializeField]
	private AppMenuPvpPieceWindowItemComponent[] m_pieceWinItemList;

	/// <summary>
	/// Settings from the caller; its pieceInfo is the caller's list, which InitPieceInfo expands
	/// into m_pieceInfo.
	/// </summary>
	private AppMenuPvpBattlePieceSelComponent.sSettingInfo m_settingInfo;

	private AppMenuPvpBattlePieceListInterface m_interface;

	/// <summary>
	/// The six working slots in order, so pieceList[i].seqNum equals i; InitPieceWindow and the
	/// button ids rely on that order.
	/// </summary>
	private AppMenuPvpBattlePieceSelComponent.sPieceInfo m_pieceInfo;

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Returns the component to the Invalid status that InitFirst requires, then removes its button
	/// group and asset request and empties the table and settings.
	/// </summary>
	public void Release()
	{
		this.m_isInitialized = false;
		base.SetRno((int)AppMenuPvpBattlePieceSelComponent.eStatus.Invalid, 0, 0);
		base.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);
		this.DeleteButtonEvent();
		AppMenuAssetBundleRequest.Instance().DeleteRequest("AppMenuPvpBattlePieceSelComponent");
		this.m_tableCom.Reset(true);
		this.m_settingInfo.Clear();
	}

	private void Start()
	{
	}

	private void Update()
	{
		this.UpdateRequest();
	}

	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo stRequestInfo = default(AppRequestInfoFactory.stRequestInfo);
		// Drains every queued request for this component each frame; only ReversMenu is acted on,
		// and any other request is taken off the queue and dropped.
		while (AppRequestInfo.Instance().Get("AppMenuPvpBattlePieceSelComponent", ref stRequestInfo))
		{
			if ((AppMenuPvpBattlePieceSelComponent.eRequestID)stRequestInfo.detail.req_id == AppMenuPvpBattlePieceSelComponent.eRequestID.ReversMenu)
			{
				this.RequestReversMenu();
			}
		}
	}

	public override void InitFirst(object data = null)
	{
		// Settings are accepted only while the menu status is Invalid (new, or after Release) and
		// data is given; otherwise only a warning is logged.
		if (this.GetMenuStatusID() == AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid && data != null)
		{
			this.m_settingInfo.Set((AppMenuPvpBattlePieceSelComponent.sSettingInfo)data);
			this.InitButtonEvent();
			base.SetRno((int)AppMenuPvpBattlePieceSelComponent.eStatus.Standby, 0, 0);
			base.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);
			if (AppUIHelper.IsActiveDelegate(this.m_settingInfo.callback.onStandby))
			{
				this.m_settingInfo.callback.onStandby(this);
			}
		}
		else
		{
			aeDebug.Warning(new object[]
			{
				"最初の初期化失敗"
			});
		}
	}

	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		if (this.m_menuPanel == null)
		{
			aeDebug.Warning(new object[]
			{
				"初期化失敗"
			});
			return;
		}
		// Data given here replaces the whole setting set, and a separate callback then overrides
		// the one that data carried.
		if (data != null)
		{
			this.m_settingInfo.Set((AppMenuPvpBattlePieceSelComponent.sSettingInfo)data);
		}
		if (callback != null)
		{
			this.m_settingInfo.callback.Set(callback);
		}
		AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3115));
		// The panel stays hidden until ShowPiecePartsList shows it after the assets load.
		this.m_menuPanel.SetActive(false);
		if (this.InitPieceInfo())
		{
			base.SetRno((int)AppMenuPvpBattlePieceSelComponent.eStatus.WaitAssets, 0, 0);
			base.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);
			if (AppUIHelper.IsActiveDelegate(this.m_settingInfo.callback.onInitialized))
			{
				this.m_settingInfo.callback.onInitialized(this);
			}
			// Loading starts only after the slots exist, because each slot stores its own load
			// handle.
			this.RequestPieceAssets();
		}
		else
		{
			aeDebug.Warning(new object[]
			{
				"初期化失敗"
			});
		}
	}

	private void ShowPiecePartsList()
	{
		// Removes the overlay shown in RequestPieceAssets.
		AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);
		this.m_menuPanel.SetActive(true);
		if (this.InitPieceWindow())
		{
			base.SetRno((int)AppMenuPvpBattlePieceSelComponent.eStatus.Action, 0, 0);
		}
		else
		{
			aeDebug.Warning(new object[]
			{
				"ピースパーツリスト表示失敗"
			});
		}
	}

	private void InitButtonEvent()
	{
		// Deleting first rebuilds the group empty; InitFirst and InitPieceWindow both call this,
		// so the second call drops earlier registrations before the six buttons are added.
		this.DeleteButtonEvent();
		AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.PvpBattlePieceSel, new AppButtonEvent.OnSelect(this.OnSelButtonEvent), null, 0.6f);
	}

	private void DeleteButtonEvent()
	{
		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.PvpBattlePieceSel))
		{
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PvpBattlePieceSel);
		}
	}

	/// <summary>
	/// Gives a copy of the slots to a list interface with a fixed item prefab path and binds it as
	/// the table view's source; it fails only when no table is assigned.
	/// </summary>
	private bool InitPiecePartsList()
	{
		if (this.m_tableCom == null)
		{
			return false;
		}
		if (this.m_interface == null)
		{
			this.m_interface = new AppMenuPvpBattlePieceListInterface();
		}
		AppMenuPvpBattlePieceListInterface.sSettingInfo listSetting = default(AppMenuPvpBattlePieceListInterface.sSettingInfo);
		listSetting.btnGpPri = (int)AppBtnEventGpPri.ePri.PvpBattlePieceSel;
		listSetting.btnPri = 0;
		listSetting.panelPath = "Prefabs/Menu/PvpPieceList/PvpPieceListItem";
		listSetting.pieceInfo.Set(this.m_pieceInfo);
		this.m_interface.Initialize(listSetting);
		aeUITableViewComponent.stSetting tableSetting = default(aeUITableViewComponent.stSetting);
		tableSetting.target = this.m_interface;
		this.m_tableCom.Initialize(tableSetting, true);
		return true;
	}

	private bool InitPieceWindow()
	{
		if (this.m_titleLabelCom == null)
		{
			return false;
		}
		// Exactly six window items are required, one per slot.
		if (this.m_pieceWinItemList == null || this.m_pieceWinItemList.Length != 6)
		{
			return false;
		}
		this.InitButtonEvent();
		// Slot 0's name titles the window; a generated slot takes the name of the caller's first
		// entry, so that name is used either way.
		this.m_titleLabelCom.text = this.m_pieceInfo.pieceList[0].name;
		for (int i = 0; i < 6; i++)
		{
			AppMenuPvpPieceWindowItemComponent.sSettingInfo sSettingInfo = default(AppMenuPvpPieceWindowItemComponent.sSettingInfo);
			sSettingInfo.type = AppMenuPvpPieceWindowItemComponent.eType.LifeType;
			// id carries the slot index, which OnSelButtonEvent uses for slots without an owned
			// part.
			sSettingInfo.id = this.m_pieceInfo.pieceList[i].seqNum;
			sSettingInfo.data = this.m_pieceInfo.pieceList[i].data;
			sSettingInfo.assetInfo.Set(this.m_pieceInfo.pieceList[i].assetInfo);
			sSettingInfo.name = this.m_pieceInfo.pieceList[i].name;
			sSettingInfo.isFilter = false;
			this.m_pieceWinItemList[i].InitItem(sSettingInfo);
			// The button id is PartsItemTop plus the slot index, so the buttons are numbered 0 to
			// 5.
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.PvpBattlePieceSel, (int)AppMenuPvpBattlePieceSelComponent.eButtonID.PartsItemTop + i, this.m_pieceWinItemList[i].GetButtonObject());
		}
		return true;
	}

	/// <summary>
	/// Needs a caller list whose first entry has user data; that entry's master record gives the
	/// piece type and related item id used to fetch every part of the same piece.
	/// </summary>
	private bool InitPieceInfo()
	{
		this.m_pieceInfo.Clear();
		List<AppPieceMasterData> list = new List<AppPieceMasterData>();
		AppPieceMasterData masterData = this.m_settingInfo.pieceInfo.pieceList[0].data.GetMasterData();
		if (masterData == null)
		{
			return false;
		}
		if (!this.GetPiecePartsList(masterData.GetPieceType(), masterData.GetRelItemId(), ref list))
		{
			return false;
		}
		this.m_pieceInfo.pieceList = new List<AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo>();
		// For each index 0 to 5, a caller entry with that seqNum is used first, and the first one
		// wins on duplicates; otherwise the master part whose related item seq equals the index is
		// wrapped without user data. For example, caller entries with seqNum 1 and 4 leave slots
		// 0, 2, 3 and 5 to master data. If any index has neither, the build returns false.
		for (int i = 0; i < 6; i++)
		{
			bool flag = false;
			for (int j = 0; j < this.m_settingInfo.pieceInfo.pieceList.Count; j++)
			{
				if (this.m_settingInfo.pieceInfo.pieceList[j].seqNum == i)
				{
					this.m_pieceInfo.pieceList.Add(this.m_settingInfo.pieceInfo.pieceList[j]);
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				AppPieceMasterData appPieceMasterData = null;
				for (int k = 0; k < list.Count; k++)
				{
					if (list[k].GetRelItemSeq() == i)
					{
						appPieceMasterData = list[k];
						break;
					}
				}
				if (appPieceMasterData == null)
				{
					return false;
				}
				AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo item = default(AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo);
				item.seqNum = i;
				item.data = null;
				item.notUsedData = appPieceMasterData;
				item.assetInfo.Clear();
				item.name = this.m_settingInfo.pieceInfo.pieceList[0].name;
				this.m_pieceInfo.pieceList.Add(item);
			}
		}
		return true;
	}

	/// <summary>
	/// Appends to the caller's list every master record from the query with argument -1 whose piece
	/// type and related item id both match; the list is not cleared first, and false means no list
	/// was given or the query returned none.
	/// </summary>
	private bool GetPiecePartsList(int type, int relId, ref List<AppPieceMasterData> pieceList)
	{
		if (pieceList == null)
		{
			aeDebug.Warning(new object[]
			{
				"ピースリスト作成失敗"
			});
			return false;
		}
		List<AppPieceMasterData> list = AppDataUtil.QueryPieceMasterDataList(-1);
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].GetPieceType() == type)
				{
					if (list[i].GetRelItemId() == relId)
					{
						pieceList.Add(list[i]);
					}
				}
			}
			list.Clear();
			list = null;
			return true;
		}
		aeDebug.Warning(new object[]
		{
			"ピースリスト作成失敗"
		});
		return false;
	}

	/// <summary>
	/// Finds the first slot whose related item seq equals seqId, read from the owned part's master
	/// data or from notUsedData, and copies it into partsInfo; when nothing matches, partsInfo is
	/// left as it was.
	/// </summary>
	private bool GetPiecePartsInfo(int seqId, ref AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo partsInfo)
	{
		if (this.m_pieceInfo.pieceList == null)
		{
			return false;
		}
		for (int i = 0; i < this.m_pieceInfo.pieceList.Count; i++)
		{
			if (this.m_pieceInfo.pieceList[i].data != null)
			{
				if (this.m_pieceInfo.pieceList[i].data.GetMasterData().GetRelItemSeq() != seqId)
				{
					continue;
				}
			}
			else if (this.m_pieceInfo.pieceList[i].notUsedData.GetRelItemSeq() != seqId)
			{
				continue;
			}
			partsInfo.Set(this.m_pieceInfo.pieceList[i]);
			return true;
		}
		return false;
	}

	private void RequestReversMenu()
	{
		// Re-showing is ignored unless initialization reached the Active menu status.
		if (this.GetMenuStatusID() != AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active)
		{
			return;
		}
		if (this.m_menuPanel != null)
		{
			this.m_menuPanel.SetActive(true);
		}
		AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3115));
		base.SetRno((int)AppMenuPvpBattlePieceSelComponent.eStatus.Action, 0, 0);
	}

	private void Hide()
	{
		if (this.m_menuPanel != null)
		{
			this.m_menuPanel.SetActive(false);
		}
		base.SetRno((int)AppMenuPvpBattlePieceSelComponent.eStatus.Hide, 0, 0);
	}

	public void SetDefault()
	{
		if (this.m_menuPanel != null)
		{
			this.m_menuPanel.SetActive(false);
		}
	}

	private void RequestPieceAssets()
	{
		AppGlobalMenu.Instance().ShowLoading(eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);
		// OnEndPieceAssetLoad receives each loaded piece by its handle, and OnEndAssetsLoad is
		// this batch's arrival callback that shows the list.
		AppMenuAssetBundleRequest.Instance().BeginRequest("AppMenuPvpBattlePieceSelComponent", new AppCounterReport.OnArrive(this.OnEndAssetsLoad), new AppMenuAssetBundleRequest.OnEndOneAsset(this.OnEndPieceAssetLoad));
		for (int i = 0; i < this.m_pieceInfo.pieceList.Count; i++)
		{
			AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo sPiecePartsInfo = this.m_pieceInfo.pieceList[i];
			// Owned parts load from their master data and the others from notUsedData; a slot with
			// neither gets no handle.
			if (sPiecePartsInfo.data != null)
			{
				sPiecePartsInfo.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestPiece("AppMenuPvpBattlePieceSelComponent", sPiecePartsInfo.data.GetMasterData(), false);
			}
			else if (sPiecePartsInfo.notUsedData != null)
			{
				sPiecePartsInfo.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestPiece("AppMenuPvpBattlePieceSelComponent", sPiecePartsInfo.notUsedData, false);
			}
			else
			{
				aeDebug.Warning(new object[]
				{
					"ピースアセットバンドルリクエストエラー"
				});
			}
			// The slot is a struct copy, so the new handle is written back into the list.
			this.m_pieceInfo.pieceList[i] = sPiecePartsInfo;
		}
		AppMenuAssetBundleRequest.Instance().EndRequest("AppMenuPvpBattlePieceSelComponent");
	}

	public override void OnBackMenu()
	{
		// Back is handled only in Action; Hide and a selection both leave that status, so repeated
		// back presses do nothing.
		if (this.m_rno0 != (int)AppMenuPvpBattlePieceSelComponent.eStatus.Action)
		{
			return;
		}
		if (this.m_menuPanel == null)
		{
			return;
		}
		for (int i = 0; i < this.m_pieceWinItemList.Length; i++)
		{
			this.m_pieceWinItemList[i].SetNotGet();
		}
		this.Hide();
		if (this.m_tableCom != null)
		{
			this.m_tableCom.Reset(false);
		}
		if (AppUIHelper.IsActiveDelegate(this.m_settingInfo.callback.onSelBackEnd))
		{
			this.m_settingInfo.callback.onSelBackEnd(this);
		}
	}

	public override void OnEvent(object data = null)
	{
		// data must be a boxed int or eEventCallbackID value; Revers re-shows the menu, Hide hides
		// it, and any other value is ignored.
		AppMenuPvpBattlePieceSelComponent.eEventCallbackID eEventCallbackID = (AppMenuPvpBattlePieceSelComponent.eEventCallbackID)((int)data);
		if (eEventCallbackID != AppMenuPvpBattlePieceSelComponent.eEventCallbackID.Revers)
		{
			if (eEventCallbackID != AppMenuPvpBattlePieceSelComponent.eEventCallbackID.Hide)
			{
				return;
			}
			this.Hide();
		}
		else
		{
			this.RequestReversMenu();
		}
	}

	private void OnSelButtonEvent(GameObject button)
	{
		AppMenuPvpPieceWindowItemComponent parentComponent = aeGameObject.GetParentComponent<AppMenuPvpPieceWindowItemComponent>(button);
		if (parentComponent == null)
		{
			return;
		}
		AppMenuPvpPieceWindowItemComponent.sSettingInfo settingInfo = parentComponent.GetSettingInfo();
		int num = -1;
		if (settingInfo.data != null)
		{
			// An owned part whose life has reached the piece maximum cannot be chosen; a message
			// box opens and nothing is selected.
			if (settingInfo.data.GetLife() >= AppModuleConstHelper.GetPieceMax())
			{
				AppMessageBox.ShowOK(string.Empty, AppLocalize.GetInstance().GetMsg(3123), new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.OnSelEndPieceMax), AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
				return;
			}
			// Owned parts are looked up by their master data's related item seq, and the others by
			// the slot index stored in id.
			num = settingInfo.data.GetMasterData().GetRelItemSeq();
		}
		else
		{
			num = settingInfo.id;
		}
		// Cleared first, so a failed lookup leaves no earlier selection behind.
		AppStateInfo.Instance().m_pvpInfo.pieceParts.Clear();
		if (this.GetPiecePartsInfo(num, ref AppStateInfo.Instance().m_pvpInfo.pieceParts))
		{
			this.Hide();
			// The next menu is reached through the request queue rather than by a direct call.
			AppRequestInfo.Instance().Add("AppMenuPvpBattlePieceSelComponent", "AppMenuPvePieceSelComponent", (int)AppMenuPvpPieceSelComponent.eRequestID.TransEnemySelMenu, null);
		}
	}

	private void OnSelEndPieceMax()
	{
	}

	private void OnEndPieceAssetLoad(GameObject data, long handle, aeAssetBundleManager.eDownLoadState state, string error)
	{
		// Only the state whose value is zero stores the object; any other state leaves the slot's
		// data unset.
		if (state != 0)
		{
			return;
		}
		for (int i = 0; i < this.m_pieceInfo.pieceList.Count; i++)
		{
			// The handle ties the loaded object to its slot, and the first slot holding this
			// handle receives it.
			if (this.m_pieceInfo.pieceList[i].assetInfo.handle != handle)
			{
				continue;
			}
			AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo sPiecePartsInfo = this.m_pieceInfo.pieceList[i];
			sPiecePartsInfo.assetInfo.data = data;
			this.m_pieceInfo.pieceList[i] = sPiecePartsInfo;
			break;
		}
	}

	private void OnEndAssetsLoad()
	{
		this.ShowPiecePartsList();
	}
}
