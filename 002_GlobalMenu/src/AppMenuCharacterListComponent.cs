/*
 * Drives a scrolling list of unit face icons through a status machine stored in m_rno0. Each
 * Update first drains the requests queued under REQUEST_NAME. InitFirst copies the setting struct,
 * finds the table view and creates the counter group. Initialize takes the sort data, rebuilds
 * m_unitList and requests any icons not yet loaded. Once the group reports arrival through
 * OnEndAssets, the next two frames lead to InitializeAssetsComp, which builds the table and calls
 * initializedPrg. Initialize returns at once unless InitFirst has succeeded first, and Release
 * undoes both steps.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクターリスト.
/// </summary>
public class AppMenuCharacterListComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// リクエスト名.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuCharacterListComponent";

	/// <summary>
	/// リクエスト識別ID.
	/// </summary>
	public enum eRequestID : int
	{
		/// <summary>
		/// These values are the req_id integers that UpdateRequest dispatches on; any other id
		/// matches no case and is dropped.
		/// </summary>
		InitFirst = 0,
		Initialize,
	};

	/// <summary>
	/// ステータスID.
	/// </summary>
	public new enum eStatusID : int
	{
		Invalid = 0,
		Standby,
		/// <summary>
		/// Set by RequestIconAssets after the loads are queued and left only when OnEndAssets sets
		/// WaitUpdateList.
		/// </summary>
		WaitAssetsLoad,
		WaitUpdateList,		// リストアップデート待ち.
		WaitUpdateListExec,	// リストアップデート実行.
		Action,
		EndMenu,
	};

	/// <summary>
	/// ソート情報.
	/// </summary>
	public struct sSortInfo
	{
		/// <summary>
		/// Payload for Initialize, which reads only unitList and sortType.
		/// </summary>
		public List<AppUnitUserData> unitList;	// ユニット情報.
		public AppSort.eUnitSort sortType;		// ソートタイプ.
		public bool is_force_download;			// 強制ダウンロードフラグ
	};

	/// <summary>
	/// 設定情報.
	/// </summary>
	public struct sSettingInfo
	{
		/// <summary>
		/// Payload for InitFirst, which casts its object argument straight to this struct, so the
		/// argument must be a boxed sSettingInfo and not null.
		/// </summary>
		public Camera cam;						// カメラ.
		public GameObject parent;				// 親.
		public int panelDepth;					// パネル深度.
		public int btnGpPri;					// コライダブルプライオリティ.
		public int btnPri;						// コライダブルユニットプライオリティ.
		public List<AppUnitUserData> unitList;	// ユニット情報.
		public AppSort.eUnitSort sortType;		// ソートタイプ.
		public AppMenuUnitFaceIcon.eIconType iconType;	// アイコンタイプ.
		public bool isNotParentDetach;				// 親子関係を破棄しない.
		public OnStandby standbyPrg;				// 待機中処理.
		public OnInitialized initializedPrg;		// 初期化後処理.
		public OnSelectBackEnd backEndPrg;			// 選択後処理（戻る）.
		public OnSelectEnd endPrg;					// 選択後処理.

		/// <summary>
		/// 設定.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			// Copies every field; unitList and the callbacks are references, so the caller's list
			// and delegates are shared, not duplicated.
			this.cam				= info.cam;
			this.parent				= info.parent;
			this.panelDepth			= info.panelDepth;
			this.btnGpPri			= info.btnGpPri;
			this.btnPri				= info.btnPri;
			this.unitList			= info.unitList;
			this.sortType			= info.sortType;
			this.iconType			= info.iconType;
			this.isNotParentDetach	= info.isNotParentDetach;
			this.standbyPrg			= info.standbyPrg;
			this.initializedPrg		= info.initializedPrg;
			this.backEndPrg			= info.backEndPrg;
			this.endPrg				= info.endPrg;
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear()
		{
			this.cam				= null;
			this.parent				= null;
			this.panelDepth			= 0;
			this.btnGpPri			= 0;
			this.btnPri				= 0;
			this.unitList			= null;
			// A cleared setting sorts by Atk and shows All icon types, not the enum's zero value
			// unless these happen to be zero.
			this.sortType			= AppSort.eUnitSort.Atk;
			this.iconType			= AppMenuUnitFaceIcon.eIconType.All;
			this.isNotParentDetach	= false;
			this.standbyPrg			= null;
			this.initializedPrg		= null;
			this.backEndPrg			= null;
			this.endPrg				= null;
		}
	};

	/// <summary>
	/// アセット情報.
	/// </summary>
	public struct sUnitInfo
	{
		/// <summary>
		/// Pairs a unit with its icon asset; a non-null assetInfo.data marks the icon as loaded,
		/// which RequestIconAssets uses to skip it.
		/// </summary>
		public AppStateInfo.stUnitInfo unitInfo;			// ユニット情報.
		public AppMenuAssets.sAssetsLoadInfo assetInfo;		// アセット情報.

		/// <summary>
		/// 設定.
		/// </summary>
		public void Set(sUnitInfo info)
		{
			this.unitInfo = info.unitInfo;
			this.assetInfo.Set(info.assetInfo);
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear()
		{
			this.unitInfo.Clear();
			this.assetInfo.Clear();
		}
	};

	// Start is called before the first frame update
	void Start()
	{
		// イベントなし.
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	// Update is called once per frame
	void Update()
	{
		// リクエスト更新.
		this.UpdateRequest();

		// UpdateRequest has already run, so a request handled this frame can change the status
		// before this switch reads it.
		switch ((eStatusID)m_rno0)
		{
			case eStatusID.Invalid:
			{
				// 処理なし.
			}
			break;

			case eStatusID.WaitAssetsLoad:
			{
				// アセット取得待ち.
			}
			break;

			case eStatusID.WaitUpdateList:
			{
				// Passing through this state delays the table build by one Update after
				// OnEndAssets.
				SetRno((int)eStatusID.WaitUpdateListExec);
			}
			break;

			case eStatusID.WaitUpdateListExec:
			{
				// On success this moves to Action, and on failure Release moves to Invalid; if
				// unitList is null the status is left alone and the call repeats every frame.
				InitializeAssetsComp();
			}
			break;

			case eStatusID.Action:
			{
				// アクション中.
			}
			break;

			case eStatusID.EndMenu:
			{
				// なし.
			}
			break;

			default:
			{
				// なし.
			}
			break;
		}

		// アイコン実行処理.
		IconExecution();
	}

	/// <summary>
	/// アイコン実行処理.
	/// </summary>
	private void IconExecution()
	{
		// Runs every frame in any status, but only once the table view and interface exist.
		if (m_tableViewCom == null)
		{
			return;
		}

		if (m_interface == null)
		{
			return;
		}

		if (m_interface.GetTableItemCount(m_tableViewCom) <= 0)
		{
			// An empty table resets the timer, so icons start at phase 0 when items appear.
			m_time = 0.0f;
		}

		// 600 is exactly 100 loops of 6 seconds, so wrapping here barely shifts the phase while
		// keeping the float small; for example 13.5 gives phase 1.5.
		const float MAX_TIME = 6.0f * 100.0f;
		if (m_time >= MAX_TIME)
		{
			m_time = 0.0f;
		}

		m_time += Time.deltaTime;
		const float LOOP_TIME = 6.0f;

		// Every face icon under the table gets the same phase and sort type, so all icons cycle in
		// step.
		var iconComs = aeGameObject.GetComponents<AppMenuUnitFaceIcon>(m_tableViewCom.gameObject);
		foreach (var com in iconComs)
		{
			com.Execution((m_time % LOOP_TIME), m_settingInfo.sortType);
		}
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public void Release()
	{
		m_isInitialized = false;

		this.SetRno((int)eStatusID.Invalid);
		this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);

		// 時間.
		m_time = 0.0f;

		// Must stay before m_settingInfo.Clear at the end, which would reset this flag to false.
		if (!m_settingInfo.isNotParentDetach)
		{
			this.gameObject.transform.parent = null;
		}

		if (m_interface != null)
		{
			m_interface.Reset();
			m_interface = null;
		}

		if (m_tableViewCom != null)
		{
			if (m_tableViewCom.verticalScrollBar != null)
			{
				// Hides the scroll bar before the table is reset and dropped.
				m_tableViewCom.verticalScrollBar.alpha = 0.0f;
			}
			m_tableViewCom.Reset(true);
			m_tableViewCom = null;
		}

		// 要求グループの削除.
		if (AppCounterReport.Instance().IsExistGroup(REQUEST_NAME))
		{
			// Removing the group lets the next InitFirst create it again with CreateGroup.
			AppCounterReport.Instance().DeleteGroup(REQUEST_NAME);
		}

		// ユニット情報クリア.
		if (m_unitList != null)
		{
			for (int i = 0; i < m_unitList.Length; ++i)
			{
				m_unitList[i].Clear();
			}
			m_unitList = null;
		}

		// 設定クリア.
		m_settingInfo.Clear();
	}

	/// <summary>
	/// リクエスト更新.
	/// </summary>
	private void UpdateRequest()
	{
		// リクエスト取得.
		AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
		// Loops until Get returns false, so every queued request is handled in one frame, in the
		// order Get returns them.
		while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref info))
		{
			eRequestID reqID = (eRequestID)info.detail.req_id;

			switch (reqID)
			{
				case eRequestID.InitFirst:			this.InitFirst(info.detail.data);										break;
				case eRequestID.Initialize:			this.Initialize(info.detail.data);										break;
			}
		}
	}

	/// <summary>
	/// アイテム更新.
	/// </summary>
	public bool UpdateItem(GameObject obj, AppUnitUserData unitData)
	{
		// Returns false if any dependency is missing or no row holds obj.
		if (obj == null)
		{
			return false;
		}

		if (m_tableViewCom == null)
		{
			return false;
		}

		if (m_interface == null)
		{
			return false;
		}

		if (m_unitList == null)
		{
			return false;
		}

		// Assumes table item index i shows m_unitList[i], as set up by InitializeAssetsComp.
		for (int i = 0; i < m_unitList.Length; ++i)
		{
			var item_obj = m_tableViewCom.GetItemObject(i);
			if (item_obj == null)
			{
				continue;
			}

			if (!item_obj.Equals(obj))
			{
				continue;
			}

			// ユニットデータ設定.
			m_unitList[i].unitInfo.unitData = unitData;

			return m_interface.UpdateItemInfo(i, item_obj, m_unitList[i]);
		}

		return false;
	}

	/// <summary>
	/// 初期化(初回).
	/// </summary>
	public override void InitFirst(object data = null)
	{
		// メモ： data を入れる構造体の定義を変更した場合は、対象部分を全てチェックしてください（プログレスからのコールも対象になるため）.

		if (m_listObj == null)
		{
			// The ERROR path calls Release, which returns the component to Invalid.
			goto ERROR;
		}

		// 既にスタンバイ状態なら状態を転送して終了.
		if (IsAlreadyStandby())
		{
			// When already in standby the new settings are not applied; only the new data's
			// standbyPrg is called.
			if (((sSettingInfo)data).standbyPrg != null)
			{
				((sSettingInfo)data).standbyPrg(this);
			}
			return;
		}

		// 設定情報反映.
		m_settingInfo.Set((sSettingInfo)data);

		// テーブルビュー取得.
		m_tableViewCom = m_listObj.GetComponent<aeUITableViewComponent>();
		if (m_tableViewCom == null)
		{
			goto ERROR;
		}

		if (m_interface == null)
		{
			// Release nulls this field, so a fresh interface is made after each Release.
			m_interface = new AppMenuCharacterListInterface();
			m_interface.Reset();
		}

		// 要求グループの作成.
		AppCounterReport.Instance().CreateGroup
		(
			REQUEST_NAME,
			new AppCounterReport.OnArrive(this.OnEndAssets)
		);

		// ステータス設定.
		SetRno((int)eStatusID.Standby);
		SetMenuStatusID(eMenuStatusID.Standby);

		if (m_settingInfo.standbyPrg != null)
		{
			m_settingInfo.standbyPrg(this);
		}

		return;
	ERROR:;
		// 本スクリプトを非活性に戻す.
		Release();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		if (m_interface == null)
		{
			return;
		}

		if (m_listObj == null)
		{
			return;
		}

		if (data == null)
		{
			return;
		}

		// ユニット情報.
		m_settingInfo.unitList = ((sSortInfo)data).unitList;

		// ソートタイプ.
		m_settingInfo.sortType = ((sSortInfo)data).sortType;

		// 初期化の前に深度等を初期化.
		var panel = m_listObj.GetComponent<UIPanel>();
		if (panel == null)
		{
			return;
		}
		panel.depth = m_settingInfo.panelDepth;

		// リストオブジェクトの表示フラグを無効にしておく（クリッピングエリアが無効化されて NG に見える為）.
		aeGameObject.SetActive(m_listObj, false);

		// 初期化とリセットを行っておく.
		m_tableViewCom.Reset(true);
		// Both resets happen before CreateUnitList, so the old rows are gone when the new list is
		// built.
		m_interface.Reset();

		var springPanel = aeGameObject.GetComponent<SpringPanel>(m_listObj.gameObject);

		// スプリングパネルの移動位置の終点を破棄しておく.
		if (springPanel != null)
		{
			springPanel.enabled = false;
			springPanel.target = Vector3.zero;
		}

		// This is the same UIPanel checked above, so it is not null here.
		var componentCol = aeGameObject.GetComponent<UIPanel>(m_listObj);

		// 位置初期化.
		componentCol.clipOffset = Vector2.zero;
		aeGameObject.SetLocalPosition(m_listObj, new Vector3(0.0f, 0.0f, 0.0f));

		// 状態設定.
		SetMenuStatusID(eMenuStatusID.Active);

		// アイテム情報作成.
		if (!this.CreateUnitList())
		{
			return;
		}

		// 初期化完了.
		m_isInitialized = true;

		// アイコン取得.
		RequestIconAssets();

		// ※フレームワークでは、ここで必ずアセットの取得要求を出して、画面を表示するタイミングはエフェクト等でアセット読込を誤魔化すようにする.
	}

	/// <summary>
	/// ユニットリスト作成.
	/// </summary>
	bool CreateUnitList()
	{
		// Example: old list [A,B], new list [B,C]: slot 0 takes old B with its loaded icon, old A
		// is cleared, slot 1 starts empty, and only C's icon is requested later.
		if (m_settingInfo.unitList == null)
		{
			return false;
		}

		sUnitInfo[] newInfo = new sUnitInfo[m_settingInfo.unitList.Count];
		for (int i = 0; i < newInfo.Length; ++i)
		{
			newInfo[i].Clear();
		}

		if (m_unitList != null)
		{
			for (int i = 0; i < m_unitList.Length; ++i)
			{
				int newIndex = -1;

				// アイテムの設定されたユニットIDを探す.
				for (int j = 0; j < m_settingInfo.unitList.Count; ++j)
				{
					// Takes the first matching index j, so for duplicate ids in the new list only
					// the first copy inherits the entry.
					if (m_unitList[i].unitInfo.unitData.GetUnitId() == m_settingInfo.unitList[j].GetUnitId())
					{
						newIndex = j;
						break;
					}
				}
				if (newIndex >= 0)
				{
					// 要素が見つかった.
					newInfo[newIndex] = m_unitList[i];
				}
				else
				{
					// 要素が見つからなかったのでクリア.
					m_unitList[i].Clear();
				}
			}
		}

		// 見つからなかったデータを補完する.
		for (int i = 0; i < m_settingInfo.unitList.Count; ++i)
		{
			// Runs for every slot, carried-over ones too, so all unit data comes from the new
			// list.
			newInfo[i].unitInfo.playerData	= AppApplicationManager.GetUserDataInstance();
			newInfo[i].unitInfo.unitData	= m_settingInfo.unitList[i];
		}

		// 新しいリストへ.
		m_unitList = newInfo;
		return true;
	}

	/// <summary>
	/// ユニットリスト作成（ソート変更時専用）.
	/// </summary>
	bool ReCreateUnitList()
	{
		// Reorders existing entries to match the new list without clearing or loading anything; on
		// false m_unitList is unchanged.
		if (m_settingInfo.unitList == null)
		{
			return false;
		}
		if (m_unitList == null)
		{
			return false;
		}

		sUnitInfo[] newInfo = new sUnitInfo[m_settingInfo.unitList.Count];

		for (int i = 0; i < m_settingInfo.unitList.Count; ++i)
		{
			for (int j = 0; j < m_unitList.Length; ++j)
			{
				if (m_unitList[j].unitInfo.unitData.GetUnitId() != m_settingInfo.unitList[i].GetUnitId())
				{
					continue;
				}

				newInfo[i] = m_unitList[j];
				break;
			}
			// A slot that matched nothing stays default, with null unitData, so any unit not
			// already present fails the whole call.
			if (newInfo[i].unitInfo.unitData == null)
			{
				// リストに存在しないユニットがある.
				return false;
			}
		}
		m_unitList = newInfo;
		return true;
	}
	/// <summary>
	/// アセットロード完了時の初期化.
	/// </summary>
	void InitializeAssetsComp()
	{
		if (m_settingInfo.unitList == null)
		{
			return;
		}

		// Shows the list hidden in Initialize now that the icons are ready.
		aeGameObject.SetActive(m_listObj, true);

		// 初期化.
		AppMenuCharacterListInterface.sSettingInfo info = new AppMenuCharacterListInterface.sSettingInfo();
		info.btnGpPri		= m_settingInfo.btnGpPri;
		info.btnPri			= m_settingInfo.btnPri;
		// The interface receives the array itself, with the loaded icon assets in it.
		info.unitList		= m_unitList;
		info.iconType		= m_settingInfo.iconType;

		if (!m_interface.Initialize(info))
		{
			goto ERROR;
		}

		// テーブル設定.
		aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
		setting.target				= m_interface;
		// The table gets its rows from the interface.
		m_tableViewCom.Initialize(setting, true);

		SetRno((int)eStatusID.Action);	// ※プロセッサをリセットします.

		// 時間.
		m_time = 0.0f;

		// コールバックをコール.
		if (m_settingInfo.initializedPrg != null)
		{
			m_settingInfo.initializedPrg(this);
		}

		return;

	ERROR:;
		// 本スクリプトを非活性に戻す.
		this.Release();
	}

	/// <summary>
	/// デフォルト設定.
	/// </summary>
	public bool SetDefault()
	{
		if (m_tableViewCom != null)
		{
			m_tableViewCom.Reset(false);
		}
		// Always returns true, whether or not a table view exists.
		return true;
	}

	/// <summary>
	/// 初期化からの待機状態へ設定.
	/// </summary>
	public void SetWaitInitialize()
	{
		// Changes only the menu status; the list status in m_rno0 is left as it is.
		SetMenuStatusID(eMenuStatusID.Standby);
	}

	/// <summary>
	/// アイコンアセットを要求.
	/// </summary>
	bool RequestIconAssets()
	{
		if (m_settingInfo.unitList == null)
		{
			return false;
		}

		// Reporting stays off while the loop below adds counts and is switched back on only after
		// all requests are issued.
		AppCounterReport.Instance().SetNotReport(REQUEST_NAME, true);

		// フロントフィルター表示.
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

		int cnt = 0;
		// Indexes both m_unitList and m_settingInfo.unitList with i; CreateUnitList gives them the
		// same length and order.
		for (int i = 0; i < m_unitList.Length; ++i)
		{
			// 既にアセットが取得済み.
			if (m_unitList[i].assetInfo.data != null)
			{
				continue;
			}
			cnt++;

			// Each Add here is balanced by exactly one Sub in OnIconLoadEnd, on success or on
			// failure.
			AppCounterReport.Instance().Add(REQUEST_NAME);

			// Cアイコン画像のURL切り替え判断.
			bool _isChange = AppModuleConstHelper.IsChangeDownLoadCIconUrl();
			if (_isChange == true)
			{
				// Cアイコン画像DL引数を変更.
				m_unitList[i].assetInfo.handle = AppAssetBundleManager.RequestUnitIcon<GameObject>(m_settingInfo.unitList[i].GetMasterData(), OnIconLoadEnd, false, false);
			}
			else
			{
				// 元のユニット画像DL引数.
				m_unitList[i].assetInfo.handle = AppAssetBundleManager.RequestUnit<GameObject>(m_settingInfo.unitList[i].GetMasterData(), this.OnIconLoadEnd, false, false);
			}
		}

		SetRno((int)eStatusID.WaitAssetsLoad);

		// ローカルキャッシュ実行.
		AppAssetBundleManager.GetInstance().RunningLocalCache();

		AppCounterReport.Instance().SetNotReport(REQUEST_NAME, false);

		return true;
	}

	/// <summary>
	/// アイコンアセットロード終了時呼び出し.
	/// </summary>
	/// <param name="data"></param>
	/// <param name="handle_id"></param>
	/// <param name="state"></param>
	/// <param name="error"></param>
	private void OnIconLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
	{
		// A failed download still calls Sub, so the counter reaches zero and the list leaves the
		// asset wait state.
		if (state != aeAssetBundleManager.eDownLoadState.Success)
		{
			aeDebug.Log(error);
			AppCounterReport.Instance().Sub(REQUEST_NAME);
			return;
		}

		// If no entry has this handle, the data is discarded but the counter is still decremented.
		for (int i = 0; i < m_unitList.Length; ++i)
		{
			if (m_unitList[i].assetInfo.handle != handle_id)
			{
				continue;
			}

			// The as cast yields null when T is not a GameObject, which leaves the entry looking
			// unloaded.
			m_unitList[i].assetInfo.data = (data as GameObject);
			break;
		}

		AppCounterReport.Instance().Sub(REQUEST_NAME);
	}

	/// <summary>
	/// 戻る.
	/// ※モードセレクトなど誰も機能のないメニューを表示している場合に呼ばれるコールバック.
	/// </summary>
	public override void OnBackMenu()
	{
		// 戻る時の特別処理はなし.
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public override void OnEndMenu()
	{
		// 戻る.
		this.SetRno((int)eStatusID.EndMenu);
	}

	/// <summary>
	/// アセット読込完了.
	/// </summary>
	private void OnEndAssets()
	{
		// フロントフィルター非表示.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

		// アセットロード完了.
		SetRno((int)eStatusID.WaitUpdateList);
	}

	/// <summary>
	/// データを取得（1基）.
	/// </summary>
	public GameObject GetTableItem(int index)
	{
		// Returns null until the table view exists.
		if (m_tableViewCom == null)
		{
			return null;
		}
		return m_tableViewCom.GetItemObject(index);
	}

	/// <summary>
	/// インデックスを取得（ユニットIDを指定）.
	/// </summary>
	public int GetItemIndexByUnitId(int unit_id)
	{
		if (m_tableViewCom == null)
		{
			return -1;
		}

		// The index follows the order of the icon components under the table, not m_unitList, and
		// is -1 when no icon has the unit id.
		var list = aeGameObject.GetComponents<AppMenuUnitFaceIcon>(m_tableViewCom.gameObject);
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].GetUnitInfo().unitData.GetUnitId() == unit_id)
			{
				return i;
			}
		}
		return -1;
	}

	// フィールド.
	[SerializeField]
	private GameObject m_rootPanelObj;
	/// <summary>
	/// Must carry aeUITableViewComponent and UIPanel; without it InitFirst releases at once and
	/// Initialize returns.
	/// </summary>
	[SerializeField]
	private GameObject m_listObj;

	// 設定情報.
	private sSettingInfo m_settingInfo;

	// テーブルビューコンポーネント.
	private aeUITableViewComponent m_tableViewCom = null;

	// クラスインターフェイス.
	private AppMenuCharacterListInterface m_interface = null;

	// キャラクター情報.
	sUnitInfo[] m_unitList = null;

	// 時間.
	private float m_time = 0.0f;
};
