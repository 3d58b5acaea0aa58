/*
 * Drives a deck-edit character list through requests queued under REQUEST_NAME, which
 * UpdateRequest drains every frame. The first request stores the settings, finds the table view
 * and creates a counter group whose callback is OnEndAssets. An Initialize request rebuilds the
 * unit array, keeping loaded icon assets for units that are still listed, and then requests only
 * the icons that are missing. Each load callback decrements the counter, and OnEndAssets moves the
 * state to WaitUpdateList. Update then steps to WaitUpdateListExec, and on the following frame it
 * builds the table through the interface and calls initializedPrg. Every frame, the face icons get
 * a shared looping timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppMenuDeckEdit
{
	public class AppMenuDeckEditCharacterListComponent : AppMonoBehaviourBaseMenuExtend
	{
		//============================================================================================
		/*!	@brief	公開用プログラムからのリクエスト名 */
		public const string REQUEST_NAME = "AppMenuDeckEditCharacterListComponent";
		//! 公開用プログラムのリクエストID
		public enum eRequestID
		{
			InitFirst = 0,	//!< @brief	コンポーネント初期化
			Initialize,		//!< @brief	リスト初期化
		}

		//! メニュー状態ID
		public enum eStatusID
		{
			Invalid = 0,	//!< @brief	無効状態
			Standby,		//!< @brief	待機状態
			WaitAssetsLoad,	//!< @brief	アセットロード待ち
			WaitUpdateList,	//!< @brief	リスト更新待ち
			/// <summary>
			/// Entered one frame after WaitUpdateList. The table is actually built while in this
			/// state, and the state changes to Action once the build succeeds.
			/// </summary>
			WaitUpdateListExec,	//!< @brief	リスト更新待ち
			Action,			//!< @brief	実行状態
			EndMenu,		//!< @brief	終了
		}

		//============================================================================================
		/*!	@brief	リストモードの設定情報 */
		public struct sSettingInfo
		{
			//! スクリーン上でのレイキャストに使用するカメラ
			public Camera cam;
			//! （キャラクタ詳細メニューの）親オブジェクト
			public GameObject parent;
			//! (リスト) のパネル
			public int panelDepth;
			//! 戻るボタンのプライオリティ
			public int btnGpPri;
			//! ボタンのプライオリティ
			public int btnPri;
			//! メニュー待機時のコールバック
			public AppMenuDeckEditCharacterListDetailComponent.OnStandby standbyPrg;
			//! キャラリスト初期化完了時のコールバック
			public AppMenuDeckEditCharacterListDetailComponent.OnInitialized initializedPrg;
			//! キャラリストの戻るボタン押下時のコールバック
			public AppMenuDeckEditCharacterListDetailComponent.OnSelectBackEnd backEndPrg;
			//! キャラリストがメニュー終了時のコールバック
			public AppMenuDeckEditCharacterListDetailComponent.OnSelectEnd endPrg;

			/*!	@brief	構造体代入 */
			public void Set( sSettingInfo info )
			{
				cam = info.cam;
				parent = info.parent;
				panelDepth = info.panelDepth;
				btnGpPri = info.btnGpPri;
				btnPri = info.btnPri;
				standbyPrg = info.standbyPrg;
				initializedPrg = info.initializedPrg;
				backEndPrg = info.backEndPrg;
				endPrg = info.endPrg;
			}
		}

		//============================================================================================
		/*!	@brief	UnitInfo&AssetInfoを1クラスにまとめた物 */
		public struct sUnitInfo
		{
			//! キャラ情報
			public AppStateInfo.stUnitInfo unitInfo;
			//! アイコンアセット情報
			public AppMenuAssets.sAssetsLoadInfo assetInfo;
			
			/*!	@brief	構造体代入 */
			public void Set( sUnitInfo info )
			{
				this.unitInfo = info.unitInfo;
				this.assetInfo.Set( info.assetInfo );
			}

			/*!	@brief	破棄用 */
			public void Clear()
			{
				this.unitInfo.Clear();
				this.assetInfo.Clear();
			}
		}

		//============================================================================================
		/*!	@brief	キャラリストが選択しているデッキの情報 */
		public struct sSelDeckInfo
		{
			//! ユニットに使用しているidList
			public long[] SelDeckUnit;
			//! デッキ番号
			public int SelDeckIndex;
			//! デッキ内での編成位置
			public int SelDeckSeq;
			//! ユニットリスト
			public List<AppUnitUserData> unitList;
			//! ソートタイプ
			public AppSort.eUnitSort	sortType;

			/*!	@brief	構造体代入 */
			public void Set( sSelDeckInfo info )
			{
				this.SelDeckUnit = info.SelDeckUnit;
				this.SelDeckIndex = info.SelDeckIndex;
				this.SelDeckSeq = info.SelDeckSeq;
				this.unitList = info.unitList;
				this.sortType = info.sortType;
			}

			/*!	@brief	破棄用 */
			public void Clear()
			{
				// -1 marks the deck index and slot as unset. The sort type falls back to Atk,
				// which IconExecution passes to the icons.
				this.SelDeckUnit = null;
				this.SelDeckIndex = -1;
				this.SelDeckSeq = -1;
				this.unitList = null;
				this.sortType = AppSort.eUnitSort.Atk;
			}
		}

		[SerializeField]
		private GameObject m_rootPanelObj = null;			//!< @brief	子オブジェクトのルートオブジェクト
		[SerializeField]
		private GameObject m_baseObj = null;				//!< @brief	リスト部分の親オブジェクト
		[SerializeField]
		private GameObject m_listObj = null;				//!< @brief	実体のリストオブジェクト
		private sSettingInfo m_settingInfo;					//!< @brief	リストモードの設定情報
		private aeUITableViewComponent m_tableViewCom = null;	//!< @brief	キャラ選択リスト
		private AppMenuDeckEditCharacterListInterface m_interface = null;	//!< @brief	TableViewインターフェイス
		/// <summary>
		/// Parallel to m_deckInfo.unitList: slot i holds the same unit plus its icon asset and load
		/// handle. CreateUnitList rebuilds it, and table row i is matched against slot i.
		/// </summary>
		private sUnitInfo[] m_unitList;						//!< @brief	キャラリストに表示するキャラ情報
		private sSelDeckInfo m_deckInfo;					//!< @brief	現在選択しているデッキ情報
		/// <summary>
		/// Grows by deltaTime, wraps to 0 at 600 and is passed to the icons modulo 6.
		/// </summary>
		private float m_time;								//!< @brief	編成キャラアイコンアニメーション切り替え用時間

		/*!	@brief	初期化処理 */
		private void Start()
		{
		}

		/*!	@brief	更新処理 */
		private void Update()
		{
			// リクエスト更新
			UpdateRequest();

			// デッキ選択状態
			switch( (eStatusID)m_rno0 )
			{
			// 無効状態
			case eStatusID.Invalid:
				break;
			// アセットロード待ち
			case eStatusID.WaitAssetsLoad:
				break;
			// リスト更新待ち
			case eStatusID.WaitUpdateList:
				// Only advances the state, so InitializeAssetsComp runs on a later frame than
				// OnEndAssets rather than inside the load callback.
				SetRno( (int)eStatusID.WaitUpdateListExec, 0, 0 );
				break;
			// リスト更新待ち
			case eStatusID.WaitUpdateListExec:
				// InitializeAssetsComp sets Action only at its end. If m_deckInfo.unitList is null
				// it returns early, so this state retries every frame.
				InitializeAssetsComp();
				break;
			// 実行状態
			case eStatusID.Action:
				break;
			}
			// Runs in every state, because IconExecution does its own null checks.
			this.IconExecution();
		}

		/*!	@brief	編成キャラのアイコンアニメーション */
		private void IconExecution()
		{
			if( m_tableViewCom == null ){ return; }
			if( m_interface == null ){ return; }

			// While the table has no items, the timer is held at zero, so the animation starts
			// from phase 0 once items appear.
			if( m_interface.GetTableItemCount(m_tableViewCom) <= 0 ){
				m_time = 0.0f;
			}

			// 600 is a multiple of 6, so the phase m_time % 6 stays roughly continuous across the
			// wrap. For example, a timer of 13.5 gives phase 1.5.
			if( m_time >= 600f ){
				m_time = 0f;
			}
			m_time += Time.deltaTime;
			// Every AppMenuUnitFaceIcon returned for the table object gets the same phase and the
			// current sort type, which keeps all icons in step.
			foreach( var c in aeGameObject.GetComponents<AppMenuUnitFaceIcon>(m_tableViewCom.gameObject) ){
				c.Execution( m_time % 6f, m_deckInfo.sortType );
			}
		}

		/*! GameObject破棄時コールバック（UNITY）*/
		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		/*!	@brief	破棄処理 */
		public void Release()
		{
			// The state is reset first, so Update and UpdateRequest treat the component as
			// uninitialized and the next request goes back through InitFirst.
			m_isInitialized = false;
			SetRno( (int)eStatusID.Invalid, 0, 0 );
			SetMenuStatusID( eMenuStatusID.Invalid );

			if( m_interface != null ){
				m_interface.Reset();
				m_interface = null;
			}

			if( m_tableViewCom != null ){
				m_tableViewCom.Reset(true);
				m_tableViewCom = null;
			}

			// The group exists only after InitFirst, so the existence check lets Release run at
			// any time.
			if( AppCounterReport.Instance().IsExistGroup( REQUEST_NAME ) ){
				AppCounterReport.Instance().DeleteGroup( REQUEST_NAME );
			}

			// Each slot is cleared, including its asset info, before the array is dropped. The
			// next CreateUnitList therefore carries nothing over.
			if( m_unitList != null ){
				for( int i=0; i<m_unitList.Length; i++ ){
					m_unitList[i].Clear();
				}
				m_unitList = null;
			}

			// リスト情報破棄
			m_deckInfo.Clear();
			m_time = 0.0f;
		}

		/*!	@brief	公開プログラムの要求を確認し実行処理を呼び出す */
		private void UpdateRequest()
		{
			// 公開プログラムからのリクエストを取得
			AppRequestInfoFactory.stRequestInfo request = new AppRequestInfoFactory.stRequestInfo();
			// Loops until the queue for REQUEST_NAME is empty, so every pending request is handled
			// in order within one frame.
			while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref request ) ){
				eRequestID req_id_ = (eRequestID)request.detail.req_id;

				// 終了状態
				if( !m_isInitialized ){
					// While uninitialized, any request that arrives in the Invalid state runs
					// InitFirst, whatever its id. In Standby only Initialize is acted on, and
					// requests in any other state are dropped.
					switch( (eStatusID)m_rno0 ){
					// 無効状態
					case eStatusID.Invalid:
						// キャラリスト初期化
						this.InitFirst( request.detail.data );
						break;
					// オープン待機状態
					case eStatusID.Standby:
						// コンポーネント基礎処理
						switch( req_id_ ){
						case eRequestID.Initialize:
							// キャラリストを実施する
							this.Initialize( request.detail.data );
							break;
						}
						break;
					}
				}else{
					// コンポーネント基礎処理
					switch( req_id_ ){
					case eRequestID.Initialize:
						// キャラリストを実施する
						this.Initialize( request.detail.data );
						break;
					}
				}
			}
		}

		/*!	@brief	アイテム位置指定更新 */
		public bool UpdateItem( GameObject obj, AppUnitUserData unitData )
		{
			if( obj == null ){ return false; }
			if( m_tableViewCom == null ){ return false; }
			if( m_interface == null ){ return false; }
			if( m_unitList == null ){ return false; }

			// Finds the table row whose item object is obj. Row i corresponds to m_unitList[i],
			// and only the first match is updated. The method returns false when no row shows obj.
			for( int i=0; i<m_unitList.Length; i++ ){
				GameObject item = m_tableViewCom.GetItemObject( i );
				if( item == null ){ continue; }
				if( !item.Equals( obj ) ){ continue; }

				// The stored unit data is replaced before the row is refreshed, so later rebuilds
				// of the interface see the new unit.
				m_unitList[i].unitInfo.unitData = unitData;
				return m_interface.UpdateItemInfo( i, item, m_unitList[i] );
			}

			return false;
		}

		/*!	@brief	初回初期化 */
		public override void InitFirst( object data )
		{
			// Repeated calls after initialization do nothing.
			if( m_isInitialized == true ){ return; }
			if( m_listObj == null ){ return; }
		
			// data must be a boxed sSettingInfo. Any other type makes the unboxing cast throw.
			m_settingInfo.Set( (sSettingInfo)data );

			m_tableViewCom = m_listObj.GetComponent<aeUITableViewComponent>();
			if( m_tableViewCom == null ){ throw new System.ApplicationException(); }

			if( m_interface == null ){
				m_interface = new AppMenuDeckEditCharacterListInterface();
				m_interface.Reset();
			}

			// The counter group starts at 0, and OnEndAssets is its completion callback, reached
			// through the Add and Sub calls made by the icon loads.
			AppCounterReport.Instance().CreateGroup( REQUEST_NAME, OnEndAssets, 0 );
			SetRno( (int)eStatusID.Standby );
			SetMenuStatusID( eMenuStatusID.Standby );

			if( m_settingInfo.standbyPrg != null ){
				m_settingInfo.standbyPrg( this );
			}
		}

		// 初期化します
		/*!	@brief						初期化 */
		public override void Initialize( object data, cCallbackInfo callback = null )
		{
			if( m_interface == null ){ return; }
			if( m_listObj == null ){ return; }
			if( data == null ){ return; }
			
			SetMenuStatusID( eMenuStatusID.Active );

			// ベースオブジェクトを表示する
			m_baseObj.SetActive( true );
			// The list stays hidden until InitializeAssetsComp shows it after the icons have
			// loaded.
			aeGameObject.SetActive( m_listObj, false );

			m_deckInfo.Clear();
			m_deckInfo.Set( (sSelDeckInfo)data );

			m_tableViewCom.Reset(true);
			m_interface.Reset();
			// リストアイテムを再利用型に設定
			AppUIHelper.InitReuseTableViewParam( m_tableViewCom );

			// リストのDepth指定する
			UIPanel panel = m_listObj.GetComponent<UIPanel>();
			// Without a UIPanel, initialization stops here and m_isInitialized is not set.
			if( panel == null ){ return; }
			panel.depth = m_settingInfo.panelDepth;

			// インターフェース設定用リスト作成
			if( !this.CreateUnitList() ){
				return;
			}

			// Set before the icon requests go out, so later requests take the initialized branch
			// of UpdateRequest.
			m_isInitialized = true;

			// 初期制御開始
			this.RequestIconAssets();
		}

		/*!	@brief	フィルターアイコンとマーカーを非表示状態にする */
		public void AllClearMarkerAndFilter()
		{
			if( m_interface == null ){ return; }
			if( m_listObj == null ){ return; }

			// Only rows that currently have an item object and a face icon are touched.
			for( int i=0; i<m_interface.GetTableItemCount( m_tableViewCom ); i++ ){
				if( m_tableViewCom.GetItemObject( i ) != null ){
					var ins = m_tableViewCom.GetItemObject( i ).GetComponent<AppMenuUnitFaceIcon>();
					if( ins == null ){ continue; }
					ins.HideMarker();
					ins.HideFilter();
				}
			}
			// Replaces the selected-deck ids with a new three-element array and reinitializes the
			// interface with it.
			this.InitSelDeckUnit( new long[3] );
		}

		/*!	@brief	選択しているデッキのユニットを設定する */
		public void InitSelDeckUnit( long[] sel_deck_unit )
		{
			// Exactly three ids are required; any other input is ignored silently.
			if( sel_deck_unit == null || sel_deck_unit.Length != 3 ){ return; }

			m_deckInfo.SelDeckUnit = sel_deck_unit;

			var setting = new AppMenuDeckEditCharacterListInterface.sSettingInfo();
			setting.btnGpPri = m_settingInfo.btnGpPri;
			setting.btnPri = m_settingInfo.btnPri;
			setting.unitList = m_unitList;
			setting.selDeckUnit = m_deckInfo.SelDeckUnit;

			// The interface is rebuilt with the current unit array and these ids. A failure
			// throws.
			if( !m_interface.Initialize( setting ) ){
				throw new System.ApplicationException();
			}
		}

		/*!	@brief	キャラリスト表示用リストを作成 */
		private bool CreateUnitList()
		{
			if( m_deckInfo.unitList == null ){ return false; }

			// The new array has one slot per unit in the incoming list, and every slot starts
			// cleared.
			var restList = new sUnitInfo[m_deckInfo.unitList.Count];
			for( int i=0; i<restList.Length; i++ ){
				restList[i].Clear();
			}

			// 残す情報のみ設定します
			if( m_unitList != null ){
				for( int i=0; i<m_unitList.Length; i++ ){
					// 見つかった場合は退避し今回欲しいリストに入れ込みます
					int moveIndex = -1;
					for( int j=0; j<m_deckInfo.unitList.Count; j++ ){
						// Takes the first matching position only. A unit id repeated in the new
						// list gets the carried asset in just its first slot.
						if( m_unitList[i].unitInfo.unitData.GetUnitId() == m_deckInfo.unitList[j].GetUnitId() ){
							moveIndex = j;
							break;
						}
					}
					if( moveIndex >= 0 ){
						restList[moveIndex] = m_unitList[i];
					}else{
						m_unitList[i].Clear();
						//	見つからなかった場合はリリース
					}
				}
			}
		
			// Every slot then gets the current player data and the new list's unit data,
			// overwriting any carried unitData.
			for( int i=0; i<m_deckInfo.unitList.Count; i++ ){
				restList[i].unitInfo.playerData = AppApplicationManager.GetUserDataInstance();
				restList[i].unitInfo.unitData = m_deckInfo.unitList[i];
			}

			m_unitList = restList;

			return true;
		}

		/*!	@brief	初期化アセットコンポーネント */
		private void InitializeAssetsComp()
		{
			if( m_deckInfo.unitList == null ){ return; }

			// リストオブジェクトの表示
			aeGameObject.SetActive( m_listObj, true );
			m_time = 0.0f;

			// インターフェース設定設定
			var setting = new AppMenuDeckEditCharacterListInterface.sSettingInfo();
			setting.btnGpPri = m_settingInfo.btnGpPri;
			setting.btnPri = m_settingInfo.btnPri;
			setting.unitList = m_unitList;
			setting.selDeckUnit = m_deckInfo.SelDeckUnit;
			
			if( !m_interface.Initialize( setting ) ){
				throw new System.ApplicationException();
			}

			aeUITableViewComponent.stSetting Setting;
			Setting = new aeUITableViewComponent.stSetting();
			// The table view reads its rows through the interface, which was just given
			// m_unitList.
			Setting.target = m_interface;

			// リスト作成要求
			m_tableViewCom.Initialize( Setting, true );

			// リスト位置リセット
			m_tableViewCom.ResetPosition();

			//完了
			SetRno( (int)eStatusID.Action );

			// Receives this component, which is the caller's signal that the list is ready.
			if( m_settingInfo.initializedPrg != null ){
				m_settingInfo.initializedPrg( this );
			}
		}

		/*!	@brief	初期位置に表示する */
		public bool SetDefault()
		{
			if( m_baseObj == null ){ return false; }

			// Hides the list base. The table is reset with false here, while Initialize and
			// Release pass true.
			m_baseObj.SetActive( false );
			if( m_tableViewCom != null ){
				m_tableViewCom.Reset( false );
			}
			return true;
		}

		/*!	@brief	アイコンアセットリクエスト */
		private bool RequestIconAssets()
		{
			if( m_deckInfo.unitList == null ){ return false; }

			// The front filter stays up until OnEndAssets hides it.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			// Reporting for the group is turned off while the loads are issued and turned back on
			// after the loop.
			AppCounterReport.Instance().SetNotReport( REQUEST_NAME, true );

			// アイコンリクエスト
			int issueNum = 0;
			// Only slots without a loaded asset request an icon. The returned handle is stored so
			// OnIconLoadEnd can find the slot. A helper flag chooses between the unit-icon and
			// unit bundle requests.
			for( int i=0; i<m_unitList.Length; i++ ){
				if( m_unitList[i].assetInfo.data == null ){
					issueNum++;
					AppCounterReport.Instance().Add( REQUEST_NAME );
					if (AppModuleConstHelper.IsChangeDownLoadCIconUrl ()) {
						m_unitList [i].assetInfo.handle = AppAssetBundleManager.RequestUnitIcon<UnityEngine.GameObject> (m_deckInfo.unitList [i].GetMasterData (), OnIconLoadEnd, false, false);
					} else {
						m_unitList [i].assetInfo.handle = AppAssetBundleManager.RequestUnit<UnityEngine.GameObject> (m_deckInfo.unitList [i].GetMasterData (), OnIconLoadEnd, false, false);
					}
				}
			}

			// The state is set after every request has been issued. OnEndAssets later moves it on.
			SetRno( (int)eStatusID.WaitAssetsLoad );
			AppCounterReport.Instance().SetNotReport( REQUEST_NAME, false );
			AppAssetBundleManager.GetInstance().RunningLocalCache();

			return true;
		}

		/*!	@brief	アイコンロード完了 */
		private void OnIconLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
		{
			// A failed load is logged and still decrements the counter, leaving the asset empty
			// so a later request can load it again.
			if( state != aeAssetBundleManager.eDownLoadState.Success ){
				aeDebug.Log( error );
				AppCounterReport.Instance().Sub( REQUEST_NAME );
				return;
			}

			// データ格納
			for( int i=0; i<m_unitList.Length; i++ ){
				// The slot is found by load handle. The data is stored with an as-cast, so
				// anything that is not a GameObject is stored as null.
				if( m_unitList[i].assetInfo.handle != handle_id ){ continue; }
				m_unitList[i].assetInfo.data = data as UnityEngine.GameObject;
				break;
			}

			// Decrements for each successful load; the last pending load triggers OnEndAssets.
			AppCounterReport.Instance().Sub( REQUEST_NAME );
		}

		/*!	@brief	キャラリスト選択に戻る */
		public override void OnBackMenu()
		{
			// Only the state changes; m_isInitialized is kept, so UpdateRequest still accepts
			// Initialize through its initialized branch.
			SetRno( (int)eStatusID.Standby );
		}

		/*!	@brief	キャラリストメニューを終了する */
		public override void OnEndMenu()
		{
			// Update has no branch for EndMenu, so list progression stops here.
			SetRno( (int)eStatusID.EndMenu );
		}

		/*!	@brief	アセットセットアップ完了 */
		private void OnEndAssets()
		{
			// Removes the filter shown by RequestIconAssets and lets Update build the list on the
			// following frames.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			SetRno( (int)eStatusID.WaitUpdateList );
		}
	};
}
