/*                     
 @file  メニューシーン - 購入メニュー
*/
/*                     インクルード
-------------------------------------------------------------------------- */
using System.Collections.Generic;
using GlobalMenu;

/* ------------------------------------------------------------ */
/* @brief　アプリゲーム - メニューシーン - AppBuyMenu
/* ------------------------------------------------------------ */
public class AppBuyMenu
	:	AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Key under which this menu reads its own queued requests in UpdateRequest, names its
	/// AppCounterReport group, and signs the requests it posts to other modules such as
	/// AppBuyMostMenu, AppBuyBusinessFlow and AppMenuModuleShop.
	/// </summary>
	public const string REQUEST_NAME = "AppBuyMenu";

//ステータスの列挙
	public enum eStatus
	{
		/// <summary>
		/// Must stay 0: InitFirst only runs while m_rno0 equals Invalid, and every terminal error
		/// path sets Invalid so Update does no further work.
		/// </summary>
		Invalid	= 0,
		Standby,
		WaitInitialize,
		Action,
		ActiveFunds,

		/// <summary>
		/// ActionBusiness and ActionAgeCheck both tick m_businessFlow from Update; OnEndBusiness
		/// checks which one is current to decide whether to re-run Initialize or request the
		/// product list.
		/// </summary>
		ActionBusiness,
		ActionBuyLimit,
		ActionPuechaseHis,
		ActionAgeCheck,
		ActionServiceEnd,

		/// <summary>
		/// These, like ActiveFunds, ActionBuyLimit, ActionPuechaseHis and WaitInitialize, have no
		/// case in Update, so nothing happens per frame; they are left only through a button,
		/// message box or request callback.
		/// </summary>
		ActionBuyDisable,
		WaitReqProductList,
		WaitReqShopOpen,

		EndMenu,
	}

//リクエストIDの列挙
	public enum eRequestID
	{
		/// <summary>
		/// Read from req_info.detail.req_id in UpdateRequest; InitFirst must be handled before
		/// Initialize, because Initialize relies on m_settingInfo.callback and m_productListFlow
		/// that InitFirst sets up.
		/// </summary>
		InitFirst	= 0,
		Initialize,
		/// <summary>
		/// Handled as a no-op in UpdateRequest.
		/// </summary>
		BackMenu
	}

//ボタンIDの列挙
	public enum eButtonID
	{
		/// <summary>
		/// Funds, BuyLimit and PuechaseHistory are registered in button group 123 and FundsWinClose
		/// in group 122; list items are matched by their parent's AppBuyListItem component, not by
		/// an id here.
		/// </summary>
		Funds = 0,
		FundsWinClose,
		BuyLimit,
		PuechaseHistory,
		MenuItem,
	}

//設定情報の構造体
	public struct sSettingInfo
	{
		public UnityEngine.Camera						cam;
		public UnityEngine.GameObject					parent;
		public UnityEngine.Vector3						popupCamPos;
		public bool										isBg;
		public AppUserData								playerData;
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;

		/// <summary>
		/// Copies the caller's settings field by field; the callback is not stored by reference but
		/// applied to this struct's own cCallbackInfo through its Set.
		/// </summary>
		public void Set( sSettingInfo info )
		{
			cam						= info.cam;
			parent					= info.parent;
			popupCamPos				= info.popupCamPos;
			isBg					= info.isBg;
			playerData				= info.playerData;
			// Creates the holder on first use so the later callback.Set has a target.
			if ( callback == null )	{ callback = new cCallbackInfo(); }
			callback.Set( info.callback );
		}
	}

//商品ボーナス情報の構造体
	public struct sBuyItemBonusInfo
	{
		int attach_item_kind;
		int	attach_item_id;
		int count;
		System.DateTime publish_date;
		System.DateTime close_date;
	}

//商品情報の構造体
	public struct sBuyItemInfo
	{
		int shop_id;
		string product_key;			//!<	商品キー
		string description;			//!<	説明文
		string dlr_idstr;
		string name;				//!<	名前
		int price;					//!<	値段
		int	count;
		System.DateTime publish_date;
		System.DateTime close_date;
		int buy_enable_flg;
		sBuyItemBonusInfo[] bonusList;
	}

	/// <summary>
	/// References wired on the prefab; the Init methods skip or fail their part when one of these
	/// is null.
	/// </summary>
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_rootPanelObj;				//<!	ルートパネルのオブジェクト
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_menuListObj;				//<! 項目リストのオブジェクト 
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_listBgObj;				//!<	リストの背景
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_menuUpArrowObj;			//<!	項目リストの上矢印のオブジェクト 
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_menuDownArrowObj;			//<!	項目リストの下矢印のオブジェクト 

	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_buyLimitBtnObj;			//!<	購入上限
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_puechaseHisBtnObj;		//!<	購入履歴
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_fundsBtnObj;				//!<	資金の説明
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_fundsWinObj;				//!<	資金の説明ウィンドウ
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_fundsWinTextScrObj;		//!<	資金の説明ウィンドウテキストスクロール
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_fundsWinCloseBtnObj;		//!<	資金の説明ウィンドウテキスト閉じるボタン
	[UnityEngine.SerializeField]private aeNGUILabelExtend					m_fundsWinText;				//!<	資金の説明テキスト

	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_businessPopupPanelObj;	//!<	購入ビジネスのポップアップパネル
	[UnityEngine.SerializeField]private UnityEngine.GameObject				m_puechaseHisPanelObj;		//!<	購入履歴のポップアップパネル

	/// <summary>
	/// Filled once by InitFirst; its callback member is also read by Initialize and InitMenu to
	/// report progress to the owner.
	/// </summary>
	private	AppBuyMenu.sSettingInfo	m_settingInfo;

	private	aeUITableViewComponent				m_menuListCom;		//<!	項目リストのコンポーネント

	private AppBuyMenuInterface						m_menuListInterface;	//<! 項目リスト用インターフェース

	/// <summary>
	/// Shared with m_menuListInterface through SetItemDataList; CreateBuyList and ClearBuyList
	/// refill this same instance.
	/// </summary>
	private List<AppProductData>					m_itemDataList;			//<! 項目リストのデータ

	private	UnityEngine.GameObject						m_fundsTextPanelObj;	//!<	資金の説明テキストパネルのオブジェクト

	private	UnityEngine.GameObject						m_puechaseHisObj;		//!<	購入履歴のオブジェクト
	private	AppShopBuyHistoryComponent					m_puechaseHisCom;		//!<	購入履歴のコンポーネント

	/// <summary>
	/// Created in InitBusinessFlow and ticked from Update in the two purchase-related states; it
	/// reports back through OnEndBusiness.
	/// </summary>
	private	AppBuyBusinessFlow						m_businessFlow;			//!<	購入ビジネスフロー
	private	UnityEngine.GameObject						m_buyMostMenuObj;		//!<	購入メニューのオブジェクト

	/// <summary>
	/// Created in InitFirst; RequestProductList and OnEndBusiness call Request on it, so it must
	/// exist before Initialize runs.
	/// </summary>
	private	AppProductListFlow						m_productListFlow;

/*===========================================================================*/
				void							Start(){}
	/// <summary>
	/// Only forwards to the base; button groups, the counter group and child objects are torn down
	/// by Release, not here.
	/// </summary>
	public override	void							OnDestroy()
	{
		base.OnDestroy();
	}

//==============
//解放処理
//==============
	public	void									Release()
	{
		// Removes both button groups created in InitButtonEvent so later InitFirst calls can
		// register them again.
		AppButtonEventManager.Instance().DeleteGroup( 123 );
		AppButtonEventManager.Instance().DeleteGroup( 122 );
		if( m_fundsTextPanelObj != null )
		{
			UnityEngine.Object.Destroy( m_fundsTextPanelObj );
			m_fundsTextPanelObj = null;
		}
		if( m_businessFlow != null )
		{
			m_businessFlow.Release();
			m_businessFlow = null;
		}
		// The most-menu gets its own Release before its object is destroyed.
		if( m_buyMostMenuObj != null )
		{
			AppBuyMostMenu	most_menu = m_buyMostMenuObj.GetComponent<AppBuyMostMenu>();
			if( most_menu != null )
			{
				most_menu.Release();
			}
			UnityEngine.Object.Destroy( m_buyMostMenuObj );
		}
		// Checked first because the group is only created at the end of InitFirst.
		if( AppCounterReport.Instance().IsExistGroup( AppBuyMenu.REQUEST_NAME ) )
		{
			 AppCounterReport.Instance().DeleteGroup( AppBuyMenu.REQUEST_NAME );
		}
		// Marks the menu Invalid for the base class after teardown.
		SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid );
	}


/*===========================================================================*/
				void							Update()
	{
		UpdateRequest();
		// Requests are drained before the status switch so a request handled this frame can change
		// the status the switch sees.
		switch( (eStatus)m_rno0 )
		{
		case eStatus.Standby:					break;
		case eStatus.Action:					UpdateAction();					break;
		case eStatus.ActiveFunds:				break;
		case eStatus.ActionBusiness:
		// Both states tick the same business flow until it calls OnEndBusiness.
		case eStatus.ActionAgeCheck:			UpdateBusinessFlow();			break;
		// UpdateServiceEnd uses m_rno1 as a sub-step so the message is only shown once.
		case eStatus.ActionServiceEnd:			UpdateServiceEnd();				break;
		case eStatus.EndMenu:					break;
		case eStatus.Invalid:					break;
		}
	}

	private	void							UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo	req_info = new AppRequestInfoFactory.stRequestInfo();
		// Loops until the queue for REQUEST_NAME is empty, so several requests queued in one frame
		// are all processed in order.
		while( AppRequestInfo.Instance().Get( AppBuyMenu.REQUEST_NAME, ref req_info ) )
		{
			switch( (eRequestID)req_info.detail.req_id )
			{
			case					eRequestID.InitFirst :					InitFirst( req_info.detail.data );			break;
			case					eRequestID.Initialize:					Initialize();								break;
			case					eRequestID.BackMenu:					break;
			}
		}
	}

//======================
//初期化処理(1回目)
//======================
	public	override void							InitFirst( object data = null )
	{
		// Guards against double setup: once the menu list is built, or once the status left
		// Invalid, repeated InitFirst requests are ignored.
		if( m_isInitialized ){ return; }
		if( m_rno0 != (int)eStatus.Invalid ){ return; }

		// data must be a boxed sSettingInfo; unboxing null or another type throws.
		m_settingInfo.Set( (sSettingInfo)data );

		// The order matters only in that InitBusinessFlow reads m_settingInfo.cam and popupCamPos,
		// which the Set above supplies.
		InitButtonEvent();
		InitFundsText();
		InitFirstPuechaseHistory();
		InitBusinessFlow();
		InitProductListFlow();
		InitBg();

		if( m_menuUpArrowObj != null )
		{
			m_menuUpArrowObj.SetActive( false );
		}
		if( m_menuDownArrowObj != null )
		{
			m_menuDownArrowObj.SetActive( false );
		}

		// OnEndAssetsLoad is the callback given to this group; InitMenu is reached through it
		// after the shop assets step.
		AppCounterReport.Instance().CreateGroup( AppBuyMenu.REQUEST_NAME, this.OnEndAssetsLoad, 0 );
		SetRno( (int)eStatus.Standby, 0, 0 );
		SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby );
		// Owner is told the menu is in Standby and ready for an Initialize request.
		if( m_settingInfo.callback.onStandby != null )	{ m_settingInfo.callback.onStandby( this ); }
	}

//==========
//初期化
//==========
	public override void							Initialize( object data = null, cCallbackInfo callback = null )
	{
		// A callback passed here replaces the one supplied by InitFirst before onInitialized is
		// fired.
		if( callback != null )	{ m_settingInfo.callback.Set( callback ); }
		if( m_settingInfo.callback.onInitialized != null )	{ m_settingInfo.callback.onInitialized( this ); }

		// Initialize is also re-entered from OnEndBusiness after a successful purchase, so this
		// block refreshes player info and restarts the shop sequence.
		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 1242 ) );

//---
		if( !AppShopInBusinessFlow.Instance().IsOpen() )
		{
			// Open returns false when it cannot start; the filter is then removed and the
			// service-end message is shown from Update.
			if( !AppShopInBusinessFlow.Instance().Open( OnEndRequestShopOpen, OnEndErrShopOpen, true ) )
			{
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
				SetRno( (int)eStatus.ActionServiceEnd, 0, 0 );
			}
			else
			{
				// Waits for OnEndRequestShopOpen or OnEndErrShopOpen.
				SetRno( (int)eStatus.WaitReqShopOpen, 0, 0 );
			}
		}
		else
		{
			// Shop already open, so the age check or product list starts immediately.
			RequestShopStart();
		}
	}

//==========================
//表示物達データの初期化処理
//==========================
//UI初期化
	private void							InitMenu()
	{
		m_rootPanelObj.SetActive( true );
		// On failure control jumps to ERROR, which resets the list component and calls Release.
		if( !InitItemList() )
		{
			goto ERROR;
		}

		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();

		// Set here rather than in InitFirst, so a later InitFirst is rejected only once the list
		// has been built.
		m_isInitialized = true;
		SetRno( (int)eStatus.Action, 0, 0 );
		SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active );
		// onInitialized can fire twice per start: once early in Initialize and once here when the
		// list is ready.
		if( m_settingInfo.callback.onInitialized != null )	{ m_settingInfo.callback.onInitialized( this ); }

		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
		return;

		ERROR:;
		// Reset(true) runs before Release, which does not touch the list component itself.
		if( m_menuListCom != null )
		{
			m_menuListCom.Reset( true );
			m_menuListCom = null;
		}
		Release();
	} // END void InitMenu()

	private void							InitButtonEvent()
	{
		// Groups are created only once; their handlers route group 123 to OnSelectButton and group
		// 122 to OnSelectMostButton.
		if( !AppButtonEventManager.Instance().IsRegistGroupPri( 123 ) )
		{
			AppButtonEventManager.Instance().CreateGroup( 123, OnSelectButton, null );
		}
		if( !AppButtonEventManager.Instance().IsRegistGroupPri( 122 ) )
		{
			AppButtonEventManager.Instance().CreateGroup( 122, OnSelectMostButton, null );
		}
//---
		if( m_fundsBtnObj != null )
		{
			// Each button is registered only if its object is wired, so a missing button simply
			// never reports.
			AppButtonEventManager.Instance().RegistButton( 123, (int)eButtonID.Funds, m_fundsBtnObj );
		}
		if( m_fundsWinCloseBtnObj != null )
		{
			AppButtonEventManager.Instance().RegistButton( 122, (int)eButtonID.FundsWinClose, m_fundsWinCloseBtnObj );
		}
		if( m_buyLimitBtnObj != null )
		{
			AppButtonEventManager.Instance().RegistButton( 123, (int)eButtonID.BuyLimit, m_buyLimitBtnObj );
		}
		if( m_puechaseHisBtnObj != null )
		{
			AppButtonEventManager.Instance().RegistButton( 123, (int)eButtonID.PuechaseHistory, m_puechaseHisBtnObj );
		}
	} // END void InitButtonEvent()

//項目リスト初期化
	private	bool							InitItemList()
	{
		if( m_menuListObj == null ){ return false; }

		if( m_menuListInterface == null )
		{
			m_menuListInterface = new AppBuyMenuInterface();
		}
		// The interface keeps the list it is given; the table view reads rows from it through
		// info.target.
		m_menuListInterface.SetItemDataList( m_itemDataList );
		m_menuListCom = m_menuListObj.GetComponent( typeof( aeUITableViewComponent ) ) as aeUITableViewComponent;
		aeUITableViewComponent.stSetting	info = new aeUITableViewComponent.stSetting();
		info.target = m_menuListInterface;
		// Re-run on every InitMenu, so the table reflects the latest contents of m_itemDataList.
		m_menuListCom.Initialize( info, false );

		return true;
	} // END void InitItemList()

	private	bool							InitBg()
	{
		if( m_listBgObj == null ){ return false; }
		
		// Background follows the isBg flag from the settings; returns false only when no
		// background object is wired.
		if( m_settingInfo.isBg )
		{
			m_listBgObj.SetActive( true );
		} else {
			m_listBgObj.SetActive( false );
		}

		return true;
	}

/* ------------------------------------------------------------ */
/*! @brief		資金の説明テキストの文字設定初期化
/* ------------------------------------------------------------ */
	private	bool							InitFundsText()
	{
		if( m_fundsWinObj == null ){ goto ERROR; }
		if( m_fundsWinTextScrObj == null ){ goto ERROR; }
		if( m_fundsWinText == null ){ goto ERROR; }
//---
		string									text = AppLocalize.GetInstance().GetMsg( 1238 );
		m_fundsWinText.text = text;

		UnityEngine.BoxCollider					box = m_fundsWinText.gameObject.GetComponent<UnityEngine.BoxCollider>();
		if( box != null )
		{
			// Resizes the text's collider to the label's width and height with zero depth so it
			// matches the text just assigned.
			box.size = new UnityEngine.Vector3( m_fundsWinText.width, m_fundsWinText.height, 0 );
		}
		return true;

		ERROR:;
		if( m_fundsTextPanelObj != null )
		{
			UnityEngine.Object.Destroy( m_fundsTextPanelObj );
			m_fundsTextPanelObj = null;
		}
		return false;
	}

//購入履歴初期化
	private	bool							InitFirstPuechaseHistory()
	{
		if( m_puechaseHisPanelObj == null ){ return false; }
		// The history object is fetched and set up only once; later calls only hide the panel
		// again.
		if( m_puechaseHisObj == null )
		{
			m_puechaseHisObj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/Shop/BuyHistory/BuyHistory" );
			if( m_puechaseHisObj == null ){ goto ERROR; }
			// Reparented under the popup panel with zero local position and unit scale so it sits
			// at the panel's origin.
			m_puechaseHisObj.transform.parent = m_puechaseHisPanelObj.transform;
			m_puechaseHisObj.transform.localPosition = UnityEngine.Vector3.zero;
			m_puechaseHisObj.transform.localScale = UnityEngine.Vector3.one;
			
			m_puechaseHisCom = m_puechaseHisObj.GetComponent( typeof( AppShopBuyHistoryComponent ) ) as AppShopBuyHistoryComponent;
			if( m_puechaseHisCom == null ){ goto ERROR; }
			m_puechaseHisCom.InitFirst( null );
		}
		// The panel stays hidden until the history button opens it.
		m_puechaseHisPanelObj.SetActive( false );

		return true;

		ERROR:;
		if( m_puechaseHisObj != null )
		{
			// Returned to the shared cache instead of destroyed, since it came from there.
			AppShareCacheObject.Instance().DeleteObject( m_puechaseHisObj );
			m_puechaseHisObj = null;
		}
		return false;
	}
	private	bool							InitializePuechaseHistory()
	{
		// Requires InitFirstPuechaseHistory to have succeeded; otherwise the button does nothing.
		if( m_puechaseHisPanelObj == null ){ return false; }
		if( m_puechaseHisObj == null ){ return false; }
		if( m_puechaseHisCom == null ){ return false; }

		// Shown as a popup above a translucent filter; every callback below detaches the same
		// panel and hides that filter.
		GlobalMenu.AppGlobalMenu.Instance().AttachPopupPanel( m_puechaseHisPanelObj, false, true, true );
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Normal, null );

		// Back returns to the list, onSelEnd leads to the request posted with id 6, and onErrEnd
		// to the one posted with id 7.
		cCallbackInfo							callback = new cCallbackInfo();
		callback.onSelBackEnd = OnSelReturnPuechaseHis;
		callback.onSelEnd = OnReturnPuechaseHisMaintenance;
		callback.onErrEnd = OnReturnPuechaseHisDiskFull;
		m_puechaseHisPanelObj.SetActive( true );
		m_puechaseHisCom.Initialize( GlobalMenu.AppGlobalMenu.Instance().GetCamera(), callback );
		SetRno( (int)eStatus.ActionPuechaseHis, 0, 0 );

		return true;
	}

//ビジネスフロー初期化
	private	bool							InitBusinessFlow()
	{
		// The result of aeResource.Load is kept in m_buyMostMenuObj, which Release and the ERROR
		// path clean up.
		m_buyMostMenuObj = aeResource.Load<UnityEngine.GameObject>( 9, "Prefabs/Menu/Shop/BuyMostMenuRoot" );
		if( m_buyMostMenuObj == null ){ goto ERROR; }

		AppBuyMostMenu.sSettingInfo		most_info = new AppBuyMostMenu.sSettingInfo();
		most_info.mainMenu = this.gameObject;
		most_info.camPos = m_settingInfo.popupCamPos;
		// Settings travel by request; AppBuyMostMenu reads them under this menu's REQUEST_NAME
		// with id 0.
		AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppBuyMostMenu", 0, most_info );

		if( m_businessFlow == null )
		{
			m_businessFlow = new AppBuyBusinessFlow();
		}

		AppBuyBusinessFlow.sSettingInfo	info = new AppBuyBusinessFlow.sSettingInfo();
		info.cam = m_settingInfo.cam;
		info.parent = m_businessPopupPanelObj;
		// OnEndBusiness is the only route by which the flow ends a purchase or age check.
		info.prg = OnEndBusiness;
		// If the flow cannot initialize, both the flow and the most-menu object are released.
		if( !m_businessFlow.Initialize( info ) ){ goto ERROR; }
		return true;

		ERROR:;
		if( m_businessFlow != null )
		{
			m_businessFlow.Release();
		}
		if( m_buyMostMenuObj != null )
		{
			AppBuyMostMenu	most_menu = m_buyMostMenuObj.GetComponent<AppBuyMostMenu>();
			if( most_menu != null )
			{
				most_menu.Release();
			}
			UnityEngine.Object.Destroy( m_buyMostMenuObj );
		}
		return false;
	}

//購入商品一覧流れ初期化
	private bool							InitProductListFlow()
	{
		// Kept across re-initialization; only created the first time.
		if( m_productListFlow == null )
		{
			m_productListFlow = new AppProductListFlow();
		}
		return true;
	}

//初期化処理用関数
	private void							ClearBuyList()
	{
		// Used when the server reports no products, leaving an empty list for InitMenu to show.
		if( m_itemDataList == null )
		{
			m_itemDataList = new List<AppProductData>();
		}
		m_itemDataList.Clear();
	}

//==============
//購入リストの作成
//==============
	private bool							CreateBuyList()
	{

		// Reads the products held by AppApplicationManager after OnEndRequestProductList; a null
		// array is treated as failure and leads to the error window.
		AppProductData[] product_list = AppApplicationManager.GetProductDataListInstance();
		if( product_list == null ){ goto ERROR; }

		if( m_itemDataList == null )
		{
			m_itemDataList = new List<AppProductData>();
		}
		// Cleared before refilling so a repeated Initialize does not duplicate entries.
		m_itemDataList.Clear();

		// Copies references in array order; an empty array yields an empty list and still
		// succeeds.
		for( int i=0; i<product_list.Length; i++ )
		{
			m_itemDataList.Add( product_list[ i ] );
		}

		return true;

		ERROR:;
		return false;
	}

//============
//更新処理用関数
//============
	private	void							UpdateAction()
	{
	}

//=========
//商品購入
//=========
	private	void							UpdateBusinessFlow()
	{
		if( m_businessFlow == null ){ return; }
		m_businessFlow.Execution();
	}

	private	void							UpdateServiceEnd()
	{
		// Step 0 shows the message and moves to 1, where nothing happens until OnEndWinServiceEnd
		// closes the menu.
		switch( m_rno1 )
		{
		case 0:
			AppShopInBusinessFlow.Instance().ShowServiceEndMes( OnEndWinServiceEnd );
			m_rno1 = 1;
			break;
		}
	}

	private	void							UpdateItemListArrow()
	{
		if( m_menuListCom == null ){ return; }
		if( m_menuUpArrowObj == null ){ return; }
		if( m_menuDownArrowObj == null ){ return; }
		// Each arrow is lit when rows lie beyond that end of the table, with no margin.
		m_menuUpArrowObj.SetActive( m_menuListCom.IsInvisibleRowMin( 0.0f ) );
		m_menuDownArrowObj.SetActive( m_menuListCom.IsInvisibleRowMax( 0.0f ) );
	}

//========================
//終了処理
//========================
	private	void							RequestEndMenu()
	{
		// EndMenu has no per-frame work, and the menu goes back to Standby so the owner can reuse
		// it.
		SetRno( (int)eStatus.EndMenu, 0, 0 );
		SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby );
		m_rootPanelObj.SetActive( false );
		AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.Menu );
		// Hands control back to AppMenuModuleShop with id 4 after the back-key handler is
		// released.
		AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 4, null );
	}

	private	void							RequestShopItemAssets()
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Normal, null );

		// WaitInitialize holds until the counter group's callback runs InitMenu.
		SetRno( (int)eStatus.WaitInitialize, 0, 0 );
		// The Add and the immediate Sub through OnShopItemAssetsLoadEnd are bracketed by
		// SetNotReport true and false; the load end is called directly with Success and null data.
		AppCounterReport.Instance().SetNotReport( AppBuyMenu.REQUEST_NAME, true );
		AppCounterReport.Instance().Add( AppBuyMenu.REQUEST_NAME );
		this.OnShopItemAssetsLoadEnd<UnityEngine.GameObject>( null, 0, aeAssetBundleManager.eDownLoadState.Success, string.Empty );
		AppCounterReport.Instance().SetNotReport( AppBuyMenu.REQUEST_NAME, false );
	}

	private void RequestShopStart()
	{
		// With a registered birthday the product list is requested directly; otherwise the
		// business flow gets request id 5 and runs first in ActionAgeCheck, and a Success from it
		// leads to the same product list request.
		if( AppLocalDataContainer.GetInstance().IsRegistBarthDay() )
		{
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
			RequestProductList();
		}
		else
		{
			AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppBuyBusinessFlow", 5, null );
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
			SetRno( (int)eStatus.ActionAgeCheck, 0, 0 );
		}
	}

	private void RequestProductList()
	{
		// Status changes before the request, so the callbacks see WaitReqProductList.
		SetRno( (int)eStatus.WaitReqProductList, 0, 0 );
		m_productListFlow.Request( OnEndRequestProductList, OnEndErrProductList );
	}

//===================
//エラーウィンドウ表示
//===================
	private	void							ShowErrGetBuyListWin()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
		// The only button leads to OnErrorGetBuyList, which closes the menu.
		AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg( 1213 ), new AppMessageBox.stButton( OnErrorGetBuyList, AppMessageBox.stButton.eType.OK ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
	}

//アセット読み込み終了
	private	void							OnShopItemAssetsLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// On any state but Success the error is logged and the counter is not decremented, so
		// OnEndAssetsLoad does not follow from this call.
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			aeDebug.Log( error );
			return;
		}
		AppCounterReport.Instance().Sub( AppBuyMenu.REQUEST_NAME );
	}

	private	void							OnSelectButton( UnityEngine.GameObject button )
	{
		// The three fixed buttons are compared first; any other button is treated as a list item.
		if( m_fundsBtnObj.Equals( button ) )
		{
			if( m_fundsWinObj != null && m_fundsWinTextScrObj != null )
			{
				// Group 123 is disabled while the funds window is open, so only the close button
				// in group 122 still responds.
				AppButtonEventManager.Instance().SetEnableGroup( 123, false );
				GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
				m_fundsWinObj.SetActive( true );
				// The back key is bound to the close button, so pressing back runs the same path
				// as OnSelectMostButton.
				AppApplicationManager.RegistBackKeyCallbackButton( AppBackKey.eProcessPriId.Menu, false, 122, m_fundsWinCloseBtnObj );
				UIScrollView					scr_com = m_fundsWinTextScrObj.GetComponent<UIScrollView>();
				// The text scroll restarts at the top each time the window opens.
				scr_com.ResetPosition();

				SetRno( (int)eStatus.ActiveFunds, 0, 0 );
			}
		}
		else if( m_buyLimitBtnObj.Equals( button ) )
		{
			AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg( 1214 ), new AppMessageBox.stButton( OnCloseBuyLimitWin, AppMessageBox.stButton.eType.OK ), new AppMessageBox.stBoxState( "ScaleStart", true, UIWidget.Pivot.TopLeft ) );
			// ActionBuyLimit holds until OnCloseBuyLimitWin returns to Action.
			SetRno( (int)eStatus.ActionBuyLimit, 0, 0 );
		}
		else if( m_puechaseHisBtnObj.Equals( button ) )
		{
			InitializePuechaseHistory();
		}
//必ずメニューリストアイテムを残すこと
		else if( button.transform.parent != null )
		{
			// List item buttons are children of an object carrying AppBuyListItem; a button
			// without that parent component is ignored.
			AppBuyListItem item = button.transform.parent.GetComponent<AppBuyListItem>();
			// Taps are only accepted in Action, so a second purchase cannot start while a flow,
			// window or popup is active.
			if( item != null && m_rno0 == (int)eStatus.Action )
			{
				if( item.IsBuyEnable() )
				{
					GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Normal, null );
					// The selected product goes to the business flow as request id 0; Update then
					// ticks the flow in ActionBusiness.
					AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppBuyBusinessFlow", 0, item.GetProductData() );
					SetRno( (int)eStatus.ActionBusiness, 0, 0 );
				}
				else
				{
					AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg( 1245 ), new AppMessageBox.stButton( OnEndBuyDisableWin, AppMessageBox.stButton.eType.OK ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
					SetRno( (int)eStatus.ActionBuyDisable, 0, 0 );
				}
			}
		}
	}

	public	override void							OnBackMenu()
	{
		// Back is only handled in Action, where it closes the menu, and ActionPuechaseHis, where
		// it closes the history popup; other states ignore it.
		switch( (eStatus)m_rno0 )
		{
		case eStatus.Action:
			RequestEndMenu();
			break;

		case eStatus.ActionPuechaseHis:
			if( m_puechaseHisCom != null )
			{
				m_puechaseHisCom.OnBackMenu();
				GlobalMenu.AppGlobalMenu.Instance().DetachPopupPanel( m_puechaseHisObj, m_puechaseHisPanelObj.transform, true );
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
			}
			break;
		}
	}

	private	void							OnSelectMostButton( UnityEngine.GameObject button )
	{
		// Undoes OnSelectButton's funds case: re-enables group 123, restores the back button and
		// releases the back key.
		if( m_fundsWinCloseBtnObj.Equals( button ) )
		{
			AppButtonEventManager.Instance().SetEnableGroup( 123, true );
			GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();
			m_fundsWinObj.SetActive( false );
			AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.Menu );

			SetRno( (int)eStatus.Action, 0, 0 );
		}
	}

//コールバック
	private	void							OnEndRequestShopOpen( object obj = null )
	{
		RequestShopStart();
	}

	private	void							OnEndErrShopOpen( object obj = null )
	{
		// Before and ProcessMove fall back to starting the shop anyway; other errors hand control
		// to AppMenuModuleShop with id 6, 7 or 5 and park this menu in Invalid.
		switch( AppShopInBusinessFlow.Instance().GetErrorType() )
		{
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Maintenance:
			AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 6, null );
			SetRno( (int)eStatus.Invalid, 0, 0 );
			break;

		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
			RequestShopStart();
			break;

		case AppMenuReqHttpSeqFlowBase.eErrTypeID.DiskFull:
			AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 7, null );
			SetRno( (int)eStatus.Invalid, 0, 0 );
			break;

		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Nothing:
		default:
			AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 5, null );
			SetRno( (int)eStatus.Invalid, 0, 0 );
			break;
		}
	}

	private	void							OnEndRequestProductList( object obj = null )
	{
		// Building the list first means RequestShopItemAssets and InitMenu always work from the
		// freshly copied products.
		if( !CreateBuyList() )
		{
			ShowErrGetBuyListWin();
		}
		else
		{
			RequestShopItemAssets();
		}
	}

	private	void							OnEndErrProductList( object obj = null )
	{
		switch( m_productListFlow.GetErrorType() )
		{
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
			AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 5, null );
			SetRno( (int)eStatus.Invalid, 0, 0 );
			break;

		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Maintenance:
			AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 6, null );
			SetRno( (int)eStatus.Invalid, 0, 0 );
			break;

		// Nothing is not an error here: the list is emptied and the menu opens with no items.
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Nothing:
			ClearBuyList();
			InitMenu();
			break;

		case AppMenuReqHttpSeqFlowBase.eErrTypeID.DiskFull:
			AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 7, null );
			SetRno( (int)eStatus.Invalid, 0, 0 );
			break;

		// Any other error type ends the menu as if back had been pressed.
		default:
			RequestEndMenu();
			break;
		}
	}

	private	void							OnEndBusiness( AppBuyBusinessFlow.eEndBusinessStatus status )
	{
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
		switch( status )
		{
		case AppBuyBusinessFlow.eEndBusinessStatus.Success:
			// After a purchase the whole Initialize sequence runs again so the product list and
			// player info are refreshed.
			if( m_rno0 == (int)eStatus.ActionBusiness )
			{
				Initialize();
			}
			else if( m_rno0 == (int)eStatus.ActionAgeCheck )
			{
				// After a successful age check the product list is requested, as
				// RequestProductList does.
				SetRno( (int)eStatus.WaitReqProductList, 0, 0 );
				m_productListFlow.Request( OnEndRequestProductList, OnEndErrProductList );
			}
			break;

		// Stay returns to the list without reloading.
		case AppBuyBusinessFlow.eEndBusinessStatus.Stay:
			SetRno( (int)eStatus.Action, 0, 0 );
			break;

		case AppBuyBusinessFlow.eEndBusinessStatus.EndShop:
			// Ends the menu normally while the service is still running, otherwise shows the
			// service-end message first.
			if( AppShopInBusinessFlow.Instance().IsService() )
			{
				RequestEndMenu();
			}
			else
			{
				SetRno( (int)eStatus.ActionServiceEnd, 0, 0 );
			}
			break;

		case AppBuyBusinessFlow.eEndBusinessStatus.TransTitle:
			// TransTitle, TransMaintenance and TransDiskFull post ids 5, 6 and 7 to
			// AppMenuModuleShop, the same ids used for the matching errors elsewhere.
			AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 5, null );
			SetRno( (int)eStatus.Invalid, 0, 0 );
			break;

		case AppBuyBusinessFlow.eEndBusinessStatus.TransMaintenance:
			AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 6, null );
			SetRno( (int)eStatus.Invalid, 0, 0 );
			break;

		case AppBuyBusinessFlow.eEndBusinessStatus.TransDiskFull:
			AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 7, null );
			SetRno( (int)eStatus.Invalid, 0, 0 );
			break;
		}
	}

	private	void							OnCloseBuyLimitWin()
	{
		SetRno( (int)eStatus.Action, 0, 0 );
	}

	/// <summary>
	/// All three history exits detach the popup, drop the filter and hide the panel; only this one
	/// returns to Action.
	/// </summary>
	private	void							OnSelReturnPuechaseHis( object obj = null )
	{
		GlobalMenu.AppGlobalMenu.Instance().DetachPopupPanel( m_puechaseHisObj, m_puechaseHisPanelObj.transform, true );
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
		m_puechaseHisPanelObj.SetActive( false );
		SetRno( (int)eStatus.Action, 0, 0 );
	}

	/// <summary>
	/// Like the back exit, but hands control to AppMenuModuleShop with id 6 and parks the menu in
	/// Invalid.
	/// </summary>
	private	void							OnReturnPuechaseHisMaintenance( object obj = null )
	{
		GlobalMenu.AppGlobalMenu.Instance().DetachPopupPanel( m_puechaseHisObj, m_puechaseHisPanelObj.transform, true );
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
		m_puechaseHisPanelObj.SetActive( false );
		AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 6, null );
		SetRno( (int)eStatus.Invalid, 0, 0 );
	}

	/// <summary>
	/// Same as the maintenance exit but with id 7.
	/// </summary>
	private	void							OnReturnPuechaseHisDiskFull( object obj = null )
	{
		GlobalMenu.AppGlobalMenu.Instance().DetachPopupPanel( m_puechaseHisObj, m_puechaseHisPanelObj.transform, true );
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
		m_puechaseHisPanelObj.SetActive( false );
		AppRequestInfo.Instance().Add( AppBuyMenu.REQUEST_NAME, "AppMenuModuleShop", 7, null );
		SetRno( (int)eStatus.Invalid, 0, 0 );
	}

//フレームワークコールバック
	private	void							OnEndAssetsLoad()
	{
		// Callback of the counter group created in InitFirst; this is the only caller of InitMenu
		// besides the empty-list case.
		InitMenu();
	}

//===============
//エラーウィンドウ
//===============
	private	void							OnErrorGetBuyList()
	{
		// Closing the error window leaves the shop through the normal end path.
		RequestEndMenu();
	}

//=================
//終了ウィンドウ表示
//=================
	private	void							OnEndWinServiceEnd()
	{
		RequestEndMenu();
	}

//================
//購入不可ウィンドウ
//================
	private	void							OnEndBuyDisableWin()
	{
		// Returns to Action so list taps are accepted again.
		SetRno( (int)eStatus.Action, 0, 0 );
	}
}
