/*
 * Runs a menu screen made of a root list component and an ability-detail component, taking
 * requests that AppRequestInfo queues under REQUEST_NAME and draining them every frame from
 * Update. The owning room sends InitFirst with an sSettingInfo of callbacks. This class then
 * queues InitFirst for the root component and calls InitFirst directly on the detail component,
 * and both children report back through OnStandbyMenu, OnInitializedMenu, OnSelBackMenu and
 * OnSelEndMenu. The state kept in m_rno0 gates each step: Invalid, WaitStanby, Stanby,
 * WaitInitialized, Action, and ActionAbilityDetail while the detail view is shown.
 */
using System;
using UnityEngine;

public class AppMenuAbilityListDetailComponent : AppMonoBehaviourBaseMenuExtend
{
    /// <summary>
    /// Serves both as the key this component reads its own requests under and as the sender name it
    /// puts on the requests it posts to its children.
    /// </summary>
    public const string REQUEST_NAME = "AppMenuAbilityListDetailComponent";

    // パラメータ設定用構造体
    public struct sSettingInfo
    {
		//	コールバック関数
		public OnStandbyFunc			stanby_prg;
        public OnInitializeEndFunc		initialized_prg;
		public OnSelectBackEndFunc		back_end_prg;
		public OnSelectEndFunc			end_prg;
		
        //------  ------  ------  ------  ------  ------

        //	sSettingInfo型で渡してもらったデータを設定する
        public void Set( sSettingInfo info )
        {
			stanby_prg = info.stanby_prg;
            initialized_prg = info.initialized_prg;
            back_end_prg = info.back_end_prg;
            end_prg = info.end_prg;
        }

        //------  ------  ------  ------  ------  ------

        //	データクリア
        public void Clear()
        {
			stanby_prg = null;
            initialized_prg = null;
            back_end_prg = null;
            end_prg = null;
        }
    }

    //	メニューID
    public enum eMenuID
    {
        RootMenu = 0,		//	ルート
		
		AbilityDetailMenu,	//	技リスト詳細表示
		
        MaxMenu,
    }
	
	//	リクエストID
	public enum eRequestID
	{
		/// <summary>
		/// Sent as req_id. The InitFirst request must carry a boxed sSettingInfo and
		/// TransAbilityDetail must carry a boxed AppMenuAbilityDetailComponent.sAbilityInfo,
		/// because UpdateRequest and InitFirst unbox them directly.
		/// </summary>
		InitFirst = 0,				//	初回初期化
		Initialize,					//	初期化
		
		TransAbilityDetail,			//	技詳細遷移
		BackAbilityDetail,			//	技詳細遷移から帰還した
		
		BackMenu,					//	メニューを戻る
	}
	
	//	RNO
	public enum eStatusID
	{
		/// <summary>
		/// Stored in m_rno0 through SetRno, and checked by Initialize, OnSelBackButton,
		/// OnStandbyMenu, OnInitializedMenu and OnSelBackMenu to accept or ignore calls.
		/// </summary>
		Invalid = 0,				//	無効
		
		WaitStanby,					//	スタンバイまち
		Stanby,						//	スタンバイ完了
		
		WaitInitialized,			//	初期化を待っている
		Action,						//	アクション中
		
		ActionAbilityDetail,		//	技詳細アクション中
		
		MenuEnd,		//	前に戻る
	}

    //------   ------  ------  ------  ------  ------

    public delegate void OnStandbyFunc();			//	スタンバイ関数
    public delegate void OnInitializeEndFunc();		//	初期化終了関数
    public delegate void OnSelectBackEndFunc();		//	戻る決定関数
    public delegate void OnSelectEndFunc();			//	終了決定関数

    //------   ------  ------  ------  ------  ------

    private sSettingInfo m_setting_info;				//	セットアップ情報
        
    //------   ------  ------  ------  ------  ------

    private AppMenuAbilityListDetailRootComponet	m_root_component;		//	ルートコンポーネント

    /// <summary>
    /// Handed to the root component as sortRootObj and returned to the shared cache in Release.
    /// </summary>
    private	GameObject								m_sort_menu_obj;		//	ソートメニュー

	private GameObject								m_ability_detail_obj;	//	技リスト詳細オブジェクト
	private AppMenuAbilityDetailComponent			m_ability_detail_com;	//	技リスト詳細コンポーネント
	
    /// <summary>
    /// Bit flags: 0x01 is set when the root component reports standby and 0x02 when the detail
    /// component does. Standby completes only at 0x03.
    /// </summary>
    private int m_first_init;				//	初回初期化

    //------   ------  ------  ------  ------  ------   
	
    [SerializeField]
    private Camera CAMERA_OBJ;

    /// <summary>
    /// Used as the parent of the root component; InitFirstRoomMenu fails when it is null.
    /// </summary>
    [SerializeField]
    private GameObject ROOT_OBJ;				//	ルートオブジェクト

    [SerializeField]
    private GameObject ROOT_MENU_PANEL_OBJ;		//	ルートメニュー
    
    //------   ------  ------  ------  ------  ------
	
	//========	========	========	========	========	========
	/*!
	 * MonoBehaviourが持つStart関数
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
    void Start()
    {
    }

	//========	========	========	========	========	========
	/*!
	 * MonoBehaviourが持つUpdate関数
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
    void Update()
    {
        // Each frame drains every pending request before anything else happens in this component.
        UpdateRequest();
    }
    
	//========	========	========	========	========	========
	/*!
	 * MonoBehaviourが持つOnDestroy関数
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
    public override void OnDestroy()
    {
		//	----	----	----	----	----
		
        base.OnDestroy();
    }
        
    //------   ------  ------  ------  ------  ------

	//========	========	========	========	========	========
	/*!
	 * 解放
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
    public void Release()
    {
		//	----	----	----	----	----
		
		//	初期化終了フラグクリア
		m_isInitialized = false;
		
		//	初回初期化フラグクリア
		m_first_init = 0;
		
		//	RNO移行
		SetRno((int)eStatusID.Invalid,0,0);
		
		//	状態遷移
		SetMenuStatusID( eMenuStatusID.Invalid );
		
		//	----	----	----	----	----
		
		//	ルートコンポーネント解放
		if( m_root_component != null )
		{
			// TransAbilityDetailMenu may have left the root inactive, so it is made active again
			// before its Release is called.
			m_root_component.SetActive( true );
			m_root_component.Release();
		}
		
		//	ソートメニューの削除
		if( m_sort_menu_obj != null )
		{
			// Objects taken from the shared cache go back through DeleteObject, and the field is
			// nulled so a second Release skips this step.
			AppShareCacheObject.Instance().DeleteObject( m_sort_menu_obj );
			m_sort_menu_obj = null;
		}
		
		//	技リスト詳細解放
		if( m_ability_detail_com != null )
		{
			//	リリースを呼ぶ
			m_ability_detail_com.Release();
				
			//	コンポーネントの削除
			m_ability_detail_com = null;
		}
		
		//	オブジェクトの削除
		if( m_ability_detail_obj != null )
		{
			//	オブジェクトの削除
			AppShareCacheObject.Instance().DeleteObject( m_ability_detail_obj );
			// Nulling the field, like nulling m_ability_detail_com just above, lets
			// InitFirstAbilityDetailMenu build a fresh detail object on the next InitFirst.
			m_ability_detail_obj = null;
		}
		
		//	----	----	----	----	----
		
		//	外部設定データをクリア
		m_setting_info.Clear();
		
		//	----	----	----	----	----
		
		//	ボタンイベント
        DeleteButtonEventGroup();

		//	----	----	----	----	----
		
        GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent( new GlobalMenu.AppGlobalMenu.OnSelBackButton( OnSelBackButton ) );
    }
        
    //------   ------  ------  ------  ------  ------
    
	//	---	---	---	---	---	---	---	---	---	---	---	---
	
	//========	========	========	========	========	========
	/*!
	 * リクエストアップデート
	 */
	//========	========	========	========	========	========
    private void	UpdateRequest()
    {
		//	リクエスト受け取り
		AppRequestInfoFactory.stRequestInfo	req;		req=new AppRequestInfoFactory.stRequestInfo();
		
        // The same req instance is refilled by ref, and the loop runs until Get returns false, so
        // several requests queued in one frame are all handled in arrival order.
        while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref req ) == true )
        {
			//	リクエストID
            eRequestID id = (eRequestID)req.detail.req_id;
			
            // An id outside eRequestID matches no case and is dropped.
            switch( id )
            {
			case eRequestID.InitFirst:		//	初回初期化
				InitFirst( req.detail.data );
				break;
				
            case eRequestID.Initialize:		//	初期化
				Initialize();
                break;
			
			case eRequestID.TransAbilityDetail:		//	技リスト詳細遷移
			{
				// The detail view is always opened in Normal mode. The unboxing cast throws
				// InvalidCastException if the request data is not an sAbilityInfo.
				AppMenuAbilityDetailComponent.sDetailInfo info = new AppMenuAbilityDetailComponent.sDetailInfo();
				info.mode = AppMenuAbilityDetailComponent.eMode.Normal;
				info.abilityInfo = (AppMenuAbilityDetailComponent.sAbilityInfo)req.detail.data;
				TransAbilityDetailMenu( info );
			}
				break;
				
			case eRequestID.BackAbilityDetail:		//	技リスト詳細遷移から帰還
				BackAbilityDetailMenu();
				break;
				
			// BackMenu is accepted and leaves the menu through ReqBackMenu.
			case eRequestID.BackMenu:		//	メニューバック
				ReqBackMenu();
				break;
            }
        }
    }

	//	---	---	---	---	---	---	---	---	---	---	---	---
	
	//========	========	========	========	========	========
	/*!
	 * 初回初期化
	 * @param	data	パラメータデータ
	 * @retval	なし
	 */
	//========	========	========	========	========	========
    public override void InitFirst(object data)
    {
		//	初期化されているなら無視
		if( m_isInitialized )		return;

		//	0限定
		if( m_rno0 != (int)eStatusID.Invalid )		    return;
		
		//	----	----	----	----	----
		
		//	画面左のメニューを初期化
		GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent( new GlobalMenu.AppGlobalMenu.OnSelBackButton( OnSelBackButton ) );
        // Any button events left in this component's group are cleared before the menu is built
        // again.
        DeleteButtonEventGroup();

		// With no camera assigned it returns while still Invalid, so a later InitFirst can try
		// again. The back button handler stays registered.
		if( CAMERA_OBJ == null )
		{
			return;
		}
		
		//	----	----	----	----	----
		
		//	外部設定データをクリア
		m_setting_info.Clear();
		
		//	外部設定データをコピー
		m_setting_info.Set( (sSettingInfo)data );
		
		//	----	----	----	----	----
		
		//	初回初期化フラグのクリア
		m_first_init = 0;
		
		//	RNO
		{
			//	RNOを設定
			SetRno((int)eStatusID.WaitStanby,0,0);
		}
		
		//	状態遷移
		SetMenuStatusID( eMenuStatusID.Standby );

		//	----	----	----	----	----
		
		//	ソートメニューを生成
		if( !CreateSortMenu() )		return;

		//	ルートメニューの初期化
		if( !InitFirstRoomMenu() )	return;

		//	スキル詳細初期化
		if( !InitFirstAbilityDetailMenu() ) return;
    }
	
	//========	========	========	========	========	========
	/*!
	 * ルートメニューの初回初期化
	 * @param	なし
	 * @retval	無効
	 */
	//========	========	========	========	========	========
	private bool InitFirstRoomMenu()
	{
		//	----	----	----	----	----
		
		//	ルートオブジェクト
		if(ROOT_OBJ==null)
		{
			// Failing here stops InitFirst before the detail component is set up.
			return	false;
		}
		
		
		//	ルートメニューのパラメータ設定
		AppMenuAbilityListDetailRootComponet.sSettingInfo set;
		{
			// The root gets the same four callbacks as the detail component. Its InitFirst is
			// queued rather than called, so its standby reply arrives in a later UpdateRequest
			// pass and is identified by being anything other than the detail component.
			set = new AppMenuAbilityListDetailRootComponet.sSettingInfo();
			set.cam					= CAMERA_OBJ;
			set.parent				= ROOT_OBJ;
			set.standbyPrg			= this.OnStandbyMenu;
			set.initializedPrg		= this.OnInitializedMenu;
			set.backEndPrg			= this.OnSelBackMenu;
			set.endPrg				= this.OnSelEndMenu;
			set.sortRootObj			= m_sort_menu_obj;
		}
		
		//	パラメータと共に、INITをリクエスト
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuAbilityListDetailRootComponet", (int)(AppMenuAbilityListDetailRootComponet.eRequestID.InitFirst), set );
		
		//	----	----	----	----	----
		
		return	true;
	}
	
	//========	========	========	========	========	========
	/*!
	 * 技リスト詳細初期化
	 * @param	なし
	 * @retval	無効
	 */
	//========	========	========	========	========	========
	private bool InitFirstAbilityDetailMenu()
	{
		//	技リスト詳細初期化なら
		if(m_ability_detail_com==null)
		{
			//	生成
			m_ability_detail_obj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/AbilityList/AbilityListDetail/AbilityDetail" );
			// If the prefab cannot be fetched, the field stays null, and OnStandbyMenu then
			// ignores every reply, so standby is never reached.
			if(m_ability_detail_obj==null)
			{
				return	false;
			}
			
			//	コンポーネントの獲得
			m_ability_detail_com = m_ability_detail_obj.GetComponent<AppMenuAbilityDetailComponent>();
			if(m_ability_detail_com==null)
			{
				return	false;
			}
			
			// The detail view starts hidden and is shown only by TransAbilityDetailMenu.
			m_ability_detail_com.SetActive(false);

			//	初期化情報生成
			AppMenuAbilityDetailComponent.sSettingInfo set;
			{
				// Unlike the root, the detail component's InitFirst is called directly with these
				// callbacks. Its standby reply is matched by Equals and sets bit 0x02.
				set = new AppMenuAbilityDetailComponent.sSettingInfo();
				set.stanby_prg		=OnStandbyMenu;
				set.initialized_prg	=OnInitializedMenu;
				set.back_end_prg	=OnSelBackMenu;
				set.end_prg			=OnSelEndMenu;
			}
			
			//	初回初期化呼び出し
			m_ability_detail_com.InitFirst( set );
		}

		
		
		//	----	----	----	----	----
		
		return	true;
	}
	
	//========	========	========	========	========	========
	/*!
	 * ソートメニューを生成
	 * @param	なし
	 * @retval	無効
	 */
	//========	========	========	========	========	========
	private bool CreateSortMenu()
	{
		//	ソートメニューの生成
		AppSortMenu sort_menu = AppSortMenu.Instance();
		
		// Returns true in every case, so the InitFirst chain never stops at this step.
		return	true;
	}
	
	//========	========	========	========	========	========
	/*!
	 * 初期化
	 * @param	data		サブＲＮＯ指定
	 * @param	callback	コールバック情報
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	public override void Initialize( object data=null, cCallbackInfo callback=null )
	{
		// Accepts a first open from Stanby as well as a reopen from ActionAbilityDetail or
		// MenuEnd. For example, a second Initialize arriving while WaitInitialized is ignored.
		switch( (eStatusID)m_rno0 )
		{
		case eStatusID.Stanby:
		case eStatusID.ActionAbilityDetail:
		case eStatusID.MenuEnd:
			break;
			
		default:
			// When the call is accepted, it hides the detail view, queues Initialize for the root,
			// and waits in WaitInitialized until OnInitializedMenu hears back from the root.
			return;
		}
		
		//	----	----	----	----	----
		
		//	技リスト詳細非アクティブ化
		m_ability_detail_com.SetActive( false );
		
		//	----	----	----	----	----
		
		//	ルートメニュー本体に初期化リクエスト
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuAbilityListDetailRootComponet", (int)(AppMenuAbilityListDetailRootComponet.eRequestID.Initialize) );
		
		//	----	----	----	----	----
		
		//	RNO更新
		SetRno((int)eStatusID.WaitInitialized,0,0);
		
		//	状態遷移
		SetMenuStatusID( eMenuStatusID.Active );
	}
	
	//========	========	========	========	========	========
	/*!
	 * 技リスト詳細へ遷移
	 * @param	info	情報
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void TransAbilityDetailMenu( AppMenuAbilityDetailComponent.sDetailInfo data )
	{
		//	ルートのメニュー状態クリア
		if( m_root_component != null )
		{
			//	ルートメニューは非アクティブ
			m_root_component.SetActive(false);
			
			//	ルートのウィンドウを非アクティブに
			m_root_component.SetWindowActive( false );	
		}
		
		//	カメラを切る
		CAMERA_OBJ.enabled = false;
		
		//	アクティブ化
		m_ability_detail_com.SetActive(true);
		
		//	共有のルート指定
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuAbilityDetailComponent", (int)AppMenuAbilityDetailComponent.eRequestID.Initialize, data );
		
		//	データのウィンドウ設定
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent( new GlobalMenu.AppGlobalMenu.OnSelBackButton( this.OnSelBackButton ) );

		// After unregistering the back button handler and hiding the global menu parts, the state
		// becomes ActionAbilityDetail. OnSelBackMenu then turns the detail's back selection into a
		// BackAbilityDetail request.
		GlobalMenu.AppGlobalMenu.Instance().HideAllNotSubjectBackBtn();
		
		//	RNО更新
        SetRno((int)eStatusID.ActionAbilityDetail, 0, 0);
	}
	
	//========	========	========	========	========	========
	/*!
	 * 技リスト詳細から戻る
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void BackAbilityDetailMenu()
	{
		//	表示はMainMenu
        GlobalMenu.AppGlobalMenu.Instance().Show();
		
       	//	下メニュー
        GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(new GlobalMenu.AppGlobalMenu.OnSelBackButton(OnSelBackButton));

		//	HELP
        GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 401 ) );
		
       	//	情報バー
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		//	左上
        GlobalMenu.AppGlobalMenu.Instance().SetActiveNowMainButtonAnim();
				
		//	技リスト詳細を非アクティブに
		m_ability_detail_com.SetActive(false);
		
		//	カメラを戻す
		CAMERA_OBJ.enabled = true;
		
		//	----	----	----	----	----

		//	Rootを起動
		if( m_root_component != null )
		{
			// Undoes TransAbilityDetailMenu: the root is shown again, put back into its action
			// state and has its selection icon reset. The following move to Action lets
			// OnSelBackButton forward presses again.
			m_root_component.SetActive(true);
			m_root_component.SetStateAction();
			m_root_component.InitSelIcon();
		}
		
		//	アクションへ戻す
		SetRno( (int)eStatusID.Action,0,0 );
    }
    
	//	---	---	---	---	---	---	---	---	---	---	---	---
	
    // グループ内のボタンイベントを削除
    private void DeleteButtonEventGroup()
	{
			// Called both in InitFirst and in Release, so events registered under the
			// AbilityListDetail priority do not outlive one open of the menu.
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.AbilityListDetail );
	}

	//	---	---	---	---	---	---	---	---	---	---	---	---

	//========	========	========	========	========	========
	/*!
	 * メニューを戻る
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void ReqBackMenu()
	{
		// Ignored until OnInitializedMenu has set m_isInitialized.
		if( !m_isInitialized )		return;
		
		//	RNO移行
		SetRno((int)eStatusID.Stanby,0,0);
		
		//	----	----	----	----	----
		
		//	戻る終了を呼ぶ
		if( m_setting_info.back_end_prg != null )
		{
			// The state is already Stanby before this callback runs, so a later Initialize request
			// from the owner is accepted.
			m_setting_info.back_end_prg();
		}
	}
	
	//========	========	========	========	========	========
	/*!
	 * デフォルトメニュー
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	public bool	SetDefault()
	{
		//	ルートメニューパネル
		if( ROOT_MENU_PANEL_OBJ == null )	return false;
		// Returns false only when the panel is not assigned; otherwise the root menu panel is
		// hidden.
		ROOT_MENU_PANEL_OBJ.SetActive(false);
		
		return	true;
	}
	
	//	---	---	---	---	---	---	---	---	---	---	---	---
	
	//========	========	========	========	========	========
	/*!
	 * Androidの戻るボタンが押された
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
    private void OnSelBackButton()
    {
		// The press is forwarded to the root only in Action. While the detail view is open the
		// handler is also unregistered, so it is not reached.
		switch( (eStatusID)m_rno0 )
		{
		case eStatusID.Action:
			//	ルートメニューに戻るボタッリクエスト送信
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuAbilityListDetailRootComponet", (int)AppMenuAbilityListDetailRootComponet.eRequestID.BackMenu );
			break;
			
		default:
			break;
		}
    }
        
	//	---	---	---	---	---	---	---	---	---	---	---	---
	
	//========	========	========	========	========	========
	/*!
	 * スタンバイ関数
	 * @param	obj	コールバックを続けるオブジェクト
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void OnStandbyMenu( object obj=null )
	{
        //  objで受け取ったコンポーネントがルートコンポーネ　ント
        //  詳細コンポーネントで判別し、それぞれの初期化終了フラグをONにする
        //  両方のフラグのたったらスタンバイ終了
		if( obj==null )		return;
		
		//	インスペクター参照外れてるなら無視
		if( m_ability_detail_com==null )		 return;
		
		// Replies outside WaitStanby, such as a repeated standby from a child, are ignored and
		// cannot set flags.
		if( m_rno0 != (int)eStatusID.WaitStanby )		return;
		
		// Anything that is not the detail component is taken to be the root and cast to it. The
		// cast throws if obj has another type.
		if( m_ability_detail_com.Equals(obj) )
		{
			m_first_init |= 0x02;
		}
		else
		{
			m_root_component = (AppMenuAbilityListDetailRootComponet)obj;
			
			m_first_init |= 0x01;
		}

        //----

        int i;
        // Counts the set bits from bit 0 upward and stops at the first clear one. For example,
        // 0x02 breaks at once with chk_num 0, and 0x03 gives 2. Only when both flags are set does
        // execution get past the check below.
        uint chk = 1;
        int chk_num = 0;	//	初期化フラグ
        for (i = 0; i < 2; i++)
        {
            if ((m_first_init & chk) == 0)
            {
                break;
            }

            chk_num++;
            chk <<= 1;
        }
        if (chk_num != 2)		return;		//	ルート二つが初回初期化が終わるまでとめる
		
		//	RNO移行
		SetRno((int)eStatusID.Stanby,0,0);

		//	スタンバイ終了を外部設定に伝える
		if( m_setting_info.stanby_prg != null )
		{
			// By this point the state is Stanby, which is what Initialize requires.
			m_setting_info.stanby_prg();
		}
	}

	//========	========	========	========	========	========
	/*!
	 * 初期化終了
	 * @param	obj	コールバックを続けるオブジェクト
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void OnInitializedMenu( object obj=null )
	{
        //  ルートコンポーネントならルートの初期化を終了
		
		if( obj==null)			return;
		
		// The root reference is learned in OnStandbyMenu, so a reply that arrives before standby
		// has finished is ignored.
		if(m_root_component==null)		return;		//	インスペクター参照外れてるなら無視
		
		if( m_root_component.Equals(obj) )
		{
			// Only the first reply while WaitInitialized counts. It moves the state to Action and
			// marks the menu initialized, which ReqBackMenu requires.
			if( m_rno0 != (int)eStatusID.WaitInitialized )		return;
			
			//	RNO移行
			SetRno((int)eStatusID.Action,0,0);
			
			//	初期化フラグ設定
			m_isInitialized = true;
			
			//	初期化終了を外部設定の設定
			if( m_setting_info.initialized_prg != null )
			{
				// The owner moves to its own Action state on this call.
				m_setting_info.initialized_prg();
			}
		}
		else if( m_ability_detail_com != null && m_ability_detail_com.Equals( obj ) )
		{
			//	詳細コンポーネントからの初期化終了は無視
			return;
		}
	}
	
	//========	========	========	========	========	========
	/*!
	 * 戻るが選択され終了
	 * @param	obj	コールバックを続けるオブジェクト
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void OnSelBackMenu( object obj=null )
	{
		// In other states the child's back selection does nothing here.
		switch( (eStatusID)m_rno0 )
		{
		case eStatusID.ActionAbilityDetail:		//	技リスト詳細中
			// The request is posted to this component itself, so BackAbilityDetailMenu runs when
			// UpdateRequest next drains the queue rather than inside the child's callback.
			AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)eRequestID.BackAbilityDetail );		//	詳細から帰還リクエスト
			break;
		}
	}
	
	//========	========	========	========	========	========
	/*!
	 * 終わりが選択され終了
	 * @param	obj	コールバックを続けるオブジェクト
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void OnSelEndMenu( object obj=null )
	{
		//	外部設定
		if( m_setting_info.end_prg != null )
		{
			// Whichever child reports end, the owner's end callback is invoked, with no state
			// check.
			m_setting_info.end_prg();
		}
	}
}
