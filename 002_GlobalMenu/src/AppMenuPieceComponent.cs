/*
 * Runs one menu page as a status machine driven by queued requests and by callbacks from its root
 * component. Each frame Update drains requests named REQUEST_NAME and dispatches InitFirst or
 * Initialize. InitFirst stores the caller's callbacks, registers the physical back button and
 * hands its own handlers to the root component. The root then calls OnStandbyMenu, which runs
 * Initialize, and OnInitializedMenu moves the status to Action. In Action a back press is queued
 * as a BackMenu request to the root, whose answer reaches OnSelBackMenu and from there the
 * caller's back_end_prg; Release undoes the setup.
 */
using UnityEngine;

public class AppMenuPieceComponent : AppMonoBehaviourBaseMenuExtend
{
	public const string REQUEST_NAME = "AppMenuPieceComponent";

	/// <summary>
	/// Stored in m_rno0 through SetRno. Startup moves WaitStanby, Standby, WaitInitialized, Action
	/// in that order; OnTransMenu sets OtherMenuAction.
	/// </summary>
	public enum eStatusID
	{
		Invalid,
		WaitStanby,
		Standby,
		WaitInitialized,
		Action,
		OtherMenuAction,
		MenuEnd
	}

    /// <summary>
    /// Read from request_info.detail.req_id; BackMenu is accepted here but does nothing.
    /// </summary>
    public enum eRequestID
	{
		InitFirst,
		Initialize,
		BackMenu
	}

	/// <summary>
	/// Passed boxed as InitFirst's data; of these, only back_end_prg and end_prg are invoked in
	/// this class.
	/// </summary>
	public struct sSettingInfo
	{
		public AppMonoBehaviourBaseMenuBaseExtend.OnStandby stanby_prg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized initialized_prg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd back_end_prg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd end_prg;

		public void Set( AppMenuPieceComponent.sSettingInfo info )
		{
			this.stanby_prg = info.stanby_prg;
			this.initialized_prg = info.initialized_prg;
			this.back_end_prg = info.back_end_prg;
			this.end_prg = info.end_prg;
		}
	}

	[SerializeField]	private Camera			CAMERA;
	[SerializeField]	private GameObject		ROOT_OBJ;

	AppMenuPieceComponent.sSettingInfo m_setting_info;

	private AppMenuPieceRootComponent	m_root_com;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		UpdateRequest();
	}

	private void UpdateRequest()
	{
		// Keeps calling Get until it returns false, so several requests queued in one frame are
		// all handled in that frame, in the order Get returns them.
		for( AppRequestInfoFactory.stRequestInfo request_info = default( AppRequestInfoFactory.stRequestInfo ); AppRequestInfo.Instance().Get( REQUEST_NAME, ref request_info ); )
		{
			switch( (AppMenuPieceComponent.eRequestID)request_info.detail.req_id )
			{
			case AppMenuPieceComponent.eRequestID.InitFirst:
				this.InitFirst( request_info.detail.data );
				break;
			case AppMenuPieceComponent.eRequestID.Initialize:
				this.Initialize( request_info.detail.data );
				break;
			case AppMenuPieceComponent.eRequestID.BackMenu:
				break;
			}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Resets the status to Invalid and clears m_isInitialized, so that a later InitFirst passes
	/// both of its guards again.
	/// </summary>
	public void Release()
	{
		if( this.m_root_com != null )
		{
			this.m_root_com.Release();
			this.m_root_com = null;
		}

		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(this.OnSelBackButton);

		this.m_isInitialized = false;

		this.SetRno( (int)AppMenuPieceComponent.eStatusID.Invalid, 0, 0 );
		this.SetMenuStatusID( AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid );
	}

	public override void InitFirst( object data = null )
	{
		//初期化
		if( this.m_isInitialized )
			return;
		if( this.m_rno0 != (int)AppMenuPieceComponent.eStatusID.Invalid )
			return;

		// Unboxing a null data or a value of another type throws here, before the back button is
		// registered.
		this.m_setting_info.Set((AppMenuPieceComponent.sSettingInfo)data);

		GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(this.OnSelBackButton);

		if( this.m_root_com == null )
			this.m_root_com = aeGameObject.GetComponent<AppMenuPieceRootComponent>( this.ROOT_OBJ );

		AppUserData user_data = AppApplicationManager.GetUserDataInstance();
		// With no user data it returns with the callbacks stored and the back button registered,
		// but the status stays Invalid.
		if(user_data == null )
			return;

		AppMenuPieceRootComponent.sSettingInfo root_info;
		root_info.cam					= this.CAMERA;
		root_info.standbyPrg			= this.OnStandbyMenu;
		root_info.initializePrg			= this.OnInitializedMenu;
		root_info.backEndPrg			= this.OnSelBackMenu;
		root_info.endPrg				= this.OnSelEndMenu;
		root_info.transPrg				= this.OnTransMenu;

		this.SetRno( (int)eStatusID.WaitStanby, 0, 0 );
		this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);
		this.m_root_com.InitFirst( root_info );
	}

	/// <summary>
	/// Ignores both arguments; reached either through an Initialize request or from OnStandbyMenu.
	/// </summary>
	public override void Initialize( object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null )
	{
		this.SetRno( (int)eStatusID.WaitInitialized, 0, 0 );
		this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);
		this.m_isInitialized = true;

		this.m_root_com.Initialize();
	}
	
	public void SetDefault()
	{
		// Looks the root component up on ROOT_OBJ again rather than using m_root_com, so it works
		// even before InitFirst has cached it.
		if( this.ROOT_OBJ != null )
		{
			AppMenuPieceRootComponent root_com = this.ROOT_OBJ.GetComponent<AppMenuPieceRootComponent>();
			if( root_com != null )
			{
				root_com.SetDefault();
			}
		}
	}

	/// <summary>
	/// TweenOn終了
	/// </summary>
	private void OnStandbyMenu( object obj=null )
	{
		this.SetRno( (int)eStatusID.Standby, 0, 0 );
		this.Initialize( null, null );
	}
	
	/// <summary>
	/// Initialize終了
	/// </summary>
	private void OnInitializedMenu( object obj=null )
	{
		this.SetRno( (int)eStatusID.Action, 0, 0 );
	}

	/// <summary>
	/// 物理バックボタン受付
	/// </summary>
	private void OnSelBackButton()
	{
		// Only Action forwards a back press, and it does so as a request to the root component
		// rather than as a direct call; every other status ignores it.
		switch( (eStatusID)this.m_rno0 )
		{
		case eStatusID.Action:
			AppRequestInfo.Instance().Add( REQUEST_NAME, typeof( AppMenuPieceRootComponent ).ToString(), (int)AppMenuPieceRootComponent.eRequestID.BackMenu, null );
			break;

		case eStatusID.OtherMenuAction:
			break;
		}
	}

	/// <summary>
	/// 物理バックボタン受付
	/// </summary>
	private void OnSelBackMenu( object obj=null )
	{
		switch( (eStatusID)this.m_rno0 )
		{
		case eStatusID.Action:
			if( this.m_setting_info.back_end_prg != null )
			{
				this.m_setting_info.back_end_prg(this);
			}
			break;

		// While another menu is active, a back only returns this page to Action instead of calling
		// back_end_prg.
		case eStatusID.OtherMenuAction:
			this.SetRno( (int)eStatusID.Action, 0, 0 );
			break;

		default:
			//なにもしない
			break;
		}
	}

	/// <summary>
	/// 終了受付
	/// </summary>
	private void OnSelEndMenu( object obj=null )
	{
		if( this.m_setting_info.end_prg != null )
		{
			this.m_setting_info.end_prg(this);
		}
	}

	/// <summary>
	/// Moving to OtherMenuAction stops OnSelBackButton from forwarding back presses.
	/// </summary>
	private void OnTransMenu()
	{
		this.SetRno( (int)AppMenuPieceComponent.eStatusID.OtherMenuAction, 0, 0 );
	}
}
