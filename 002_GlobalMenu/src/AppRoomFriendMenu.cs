/*
 * Hosts the friend menu room: on fade-in it loads the friend menu prefab from the shared cache,
 * sets up the global menu and starts the control component, which reports back through callbacks.
 * Status moves from Invalid to WaitStanby in InitFirst, to WaitInitialize when onStandby arrives,
 * and to Action when onInitialized arrives. Fade-in ends once the component reports itself
 * initialized; fade-out releases the component and object and ends once m_friend_com is null.
 */
using UnityEngine;

public class AppRoomFriendMenu : AppRoomBaseExtend
{
	public const string REQUEST_NAME = "AppRoomFriendMenu";

	enum eStatusID
	{
		Invalid	= 0,
		WaitStanby,
		WaitInitialize,
		Action,
		EndMenu,
	}

	// ======== データ変数 ========
	private bool				m_initialized;
	private GameObject			m_friend_obj;				// フレンドメニュー
	private AppMenuFriendControlComponent	m_friend_com;	// フレンドメニューコントロール

	public override void Dispose()
	{
		base.Dispose();
		return;
	}

	public override void Execution()
	{
		base.Execution();
	}

	private void Release()
	{
		m_initialized = false;

		if( m_friend_com != null )
		{
			m_friend_com.Release();
			m_friend_com = null;
		}

		// フレンドメニュー解放
		if( m_friend_obj != null )
		{
			AppShareCacheObject.Instance().DeleteObject( m_friend_obj );
			m_friend_obj = null;
		}
	}


	private void InitFirst()
	{
		// Runs only from Invalid, so a repeated fade-in start does nothing; if the prefab or
		// component is missing it returns with the status still Invalid and IsFadeInEnd keeps
		// returning false.
		if( m_rno0 != (int)eStatusID.Invalid ) { return; }

		// BGM変更
		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMListScene , 0.33f );

		// フレンドメニュー読み込み
		m_friend_obj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/FriendMenu/FriendMenu" );
		if( m_friend_obj == null )
		{
			return;
		}

		m_friend_com = m_friend_obj.GetComponent<AppMenuFriendControlComponent>();
		if( m_friend_com == null )
		{
			return;
		}

		m_friend_obj.SetActive( true );

		//--------------------

		{// 戻る制御
			// Removes the top back-progress entry when its connector leads to the friend menu
			// room.
			AppMenuBackProgress.stProgInfo prog_info = AppMenuBackProgress.Instance().Peek();
			if( prog_info.connector.GetToRoomId() == AppRoomManager.ROOM_ID_FRIEND_MENU )
			{
				AppMenuBackProgress.Instance().Pop();
			}
		}

		InitGlobalMenu();

		SetRno( (int)eStatusID.WaitStanby );

		m_friend_com.SetDefault();

		// 初回初期化
		AppMenuFriendControlComponent.sSettingInfo info = new AppMenuFriendControlComponent.sSettingInfo();
		info.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		info.callback.onStandby			= OnStandbyFunc;
		info.callback.onInitialized		= OnInitializedFunc;
		info.callback.onSelBackEnd		= OnBackEndFunc;
		info.callback.onSelEnd			= OnEndFunc;
		m_friend_com.InitFirst( info );
	}
	
	private void Initialize()
	{
		if( m_initialized ) { return; }

		// ルート情報更新
		SetRno( (int)eStatusID.WaitInitialize );

		m_friend_com.Initialize();
	}
	
	private void InitGlobalMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilterAll( false, true );
		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter( GlobalMenu.eButtonTypeID.Friend, true, true );
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive( true );
	}
	
	// ==================================================
	// コールバック

	// メニューコントロールのスタンバイ完了
	private void OnStandbyFunc( object obj )
	{
		// Acts only while waiting for standby; Initialize checks m_initialized again itself.
		if( m_rno0 != (int)eStatusID.WaitStanby ) { return; }

		if( !m_initialized )
		{
			Initialize();
		}
	}

	// メニューコントロールの初期化完了
	private void OnInitializedFunc( object obj )
	{
		SetRno( (int)eStatusID.Action );
	}

	// メニューコントロールからのバック先意思決定
	private void OnBackEndFunc( object obj )
	{

	}

	// メニュー終了
	private void OnEndFunc( object obj )
	{
		// Ending the menu changes room through the global menu to the my-page connector.
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
	}

	// ==================================================
	// オーバーライド

	// フェードイン開始
	public override void OnFadeInStart( aeRoomConnector con, bool reverse )
	{
		InitFirst();
		return;
	}

	//フェードインの終了
	public override bool IsFadeInEnd()
	{
		if( m_friend_com == null )
		{
			return false;
		}

		return m_friend_com.IsInitialized();
	}

	// アクティブルームのフェードアウト開始
	public override void OnFadeOutStart( aeRoomConnector con, bool reverse )
	{
		Release();

		// Turns off the Friend sub-button filter that InitGlobalMenu turned on.
		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter( GlobalMenu.eButtonTypeID.Friend, false, true );

		//念の為強制設定
		SetRno( (int)eStatusID.EndMenu );

		base.OnFadeOutStart( con, reverse );
		return;
	}
	
	// アクティブルームのフェードアウト実行
	public override void OnFadeOutExec( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutExec( con, reverse );
	}
	
	//フェードアウトの終了
	public override bool IsFadeOutEnd()
	{
		// Fade-out counts as done once Release has cleared m_friend_com.
		return ( m_friend_com == null );
	}
}
