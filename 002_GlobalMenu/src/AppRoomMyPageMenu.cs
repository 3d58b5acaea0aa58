using System;

using UnityEngine;
using UnityEngine.SceneManagement;

using GlobalMenu;

/// <summary>
/// @brief  マイページメニュー初期設定用Room
/// マイページを開いた際に必ず通過するルームです( タイトルrootにある、maintenanceroom.csに接続されます )
/// </summary>
public class AppRoomMyPageMenu : AppRoomBaseExtend
{
	//--------------------------------------------------------------------------------------
	//
	// Public Static members
	//
	//--------------------------------------------------------------------------------------
	// RequestInfoの名称
	public const string	REQUEST_NAME	= "AppRoomMyPageMenu" ;

	//--------------------------------------------------------------------------------------
	//
	// Private Static members
	//
	//--------------------------------------------------------------------------------------
	/// <summary>
	/// 状態ID
	/// </summary>
	private enum eStatusID
	{
		Invalid	= 0 	,	///< 無効
		WaitStandby ,		///< スタンバイ待ち
		WaitInitialize ,	///< 初期化待ち
		Action ,			///< 動作中
		EndMenu ,			///< 終了
	}
		
	//--------------------------------------------------------------------------------------
	//
	// Private data
	//
	//--------------------------------------------------------------------------------------
	/// <summary>
	/// インスタンス済みかどうか
	/// </summary>
	private bool m_is_initialized ;

	/// <summary>
	/// UI用のオブジェクト
	/// </summary>
	private GameObject m_mypage_obj ;
	private AppMenuMyPageControlComponent m_mypage_com ;

	//--------------------------------------------------------------------------------------
	//
	// Public methods
	//
	//--------------------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppRoomMyPageMenu()
	{
		m_is_initialized = false ;
	}
		
	//--------------------------------------------------------------------------------------
	//
	// override methods
	//
	//--------------------------------------------------------------------------------------
	/// <summary>
	/// 破棄
	/// </summary>
	public override void Dispose()
	{
		base.Dispose() ;
	}

	/// <summary>
	/// 実行
	/// </summary>
	public override void Execution()
	{
		base.Execution() ;
	}

	private void Release()
	{
		m_is_initialized = false ;
		// Back to Invalid, so a later fade-in can run InitFirst again.
		SetRno( (int)eStatusID.Invalid , 0 , 0 ) ;

		// UIを破棄
		if( m_mypage_com != null )
		{
			m_mypage_com.Release() ;
			m_mypage_com = null ;
		}

		// オブジェクト解放
		if( m_mypage_obj != null )
		{
			AppShareCacheObject.Instance().DeleteObject( m_mypage_obj ) ;
			m_mypage_obj = null ;
		}
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	private void InitFirst()
	{
		// Runs only from Invalid or EndMenu, so setup happens once per entry, and again on a
		// fade-in after a fade-out.
		if( m_rno0 != (int)eStatusID.Invalid && m_rno0 != (int)eStatusID.EndMenu )
		{
			return ;
		}

		// BGMの再生
		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMTitleShow , 0.33f ) ;

		// メニュー進行の初期化
		AppMenuBackProgress.Instance().Reset() ;

		// オブジェクトの作成
		m_mypage_obj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/MyPageMenu/MyPageRoot" ) ;
		if( m_mypage_obj == null )
		{
			// Unlike the other rooms, a missing prefab or component returns quietly; m_mypage_com
			// stays null, Initialize does nothing and IsFadeInEnd stays false.
			return ;
		}

		// コンポーネント取得
		m_mypage_com = m_mypage_obj.GetComponent<AppMenuMyPageControlComponent>() ;
		if( m_mypage_com == null )
		{
			return ;
		}

		// 少し後にデフォルト設定するため、一度デフォルト設定( Initializeでもするが、一応 )
		m_mypage_com.SetDefault() ;
		// Defaults are applied before the object is shown.
		m_mypage_obj.SetActive( true ) ;

		// 遷移するボタンが MyPage だったり
		// メニュー進行に MyPage がある場合は、一度pop する
		{
			// Runs after the Reset above; an entry targeting the my page room is popped so Back
			// does not come back here.
			AppMenuBackProgress.stProgInfo info = AppMenuBackProgress.Instance().Peek() ;
			if( info.connector.GetToRoomId() == AppRoomManager.ROOM_ID_MY_PAGE )
			{
				AppMenuBackProgress.Instance().Pop() ;
			}
		}
		
		// グローバルメニュー初期設定
		InitGlobalMenu() ;

		// コールバック情報設定
		AppMenuMyPageControlComponent.sSettingInfo init_info ;
		init_info = new AppMenuMyPageControlComponent.sSettingInfo() ;

		init_info.callback = new AppMenuMyPageControlComponent.cCallbackInfo() ;
		init_info.callback.onStandby		= OnStandbyFunction ;
		init_info.callback.onInitialized 	= OnInitializedFunction ;
		init_info.callback.onSelBackEnd		= OnSelBackEndFunction ;
		init_info.callback.onSelEnd 		= OnSelEndFunction ;

		// 進行切り替え
		SetRno( (int)eStatusID.WaitStandby , 0 , 0 ) ;

		m_mypage_com.InitFirst( init_info ) ;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Initialize()
	{
		if( m_mypage_com == null )
		{
			return ;
		}

		// 進行切り替え
		SetRno( (int)eStatusID.WaitInitialize , 0 , 0 ) ;

		// コールバック情報設定
		AppMenuMyPageControlComponent.cCallbackInfo callback = new AppMenuMyPageControlComponent.cCallbackInfo() ;
		callback.onStandby		= OnStandbyFunction ;
		callback.onInitialized 	= OnInitializedFunction ;
		callback.onSelBackEnd	= OnSelBackEndFunction ;
		callback.onSelEnd 		= OnSelEndFunction ;

		// This room uses the Invisible background, where the other my page room uses MyPage.
		AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.Invisible , null ) ;
		AppBGComponent.ChangeActiveBg();

		// グローバルメニューの表示
		if( AppGlobalMenu.Instance().IsExistMainButton( eButtonTypeID.MyPage ) == true )
		{
			// 有効化
			AppGlobalMenu.Instance().SetActiveNowMainButtonAnim() ;
		}
		else
		{
			// 無効化
			AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim() ;
		}

		// UIの初期設定
		m_is_initialized = true ;
		// The flag is set before this call, so the fade-in counts as finished without waiting for
		// onInitialized.
		m_mypage_com.Initialize( null , callback ) ;
		AppGlobalMenu.Instance().UpdateQuestButtonEventBatch() ;
	}

	/// <summary>
	/// グローバルメニューの初期設定
	/// </summary>
	private void InitGlobalMenu()
	{
		AppGlobalMenu.Instance().InitMainButton() ;
		// Same white filter as the other my page room, but with alpha 0.
		AppGlobalMenu.Instance().SetMainBtnFilterAll( true , new Color( 1.0f, 1.0f, 1.0f, 0.0f ) ) ;
	}

	/// <summary>
	/// メニュー終了時のグローバルメニューの操作
	/// </summary>
	private void InitMenuEndGlobalMenu()
	{
	}

	/// <summary>
	/// スタンバイ完了時に呼ばれるコールバック
	/// </summary>
	private void OnStandbyFunction( System.Object obj )
	{
		// Ignores standby signals outside WaitStandby, so Initialize runs only once.
		if( m_rno0 != (int)eStatusID.WaitStandby )
		{
			return ;
		}
		Initialize() ;
	}

	/// <summary>
	/// 初期化完了時に呼ばれるコールバック
	/// </summary>
	private void OnInitializedFunction( System.Object obj )
	{
		SetRno( (int)eStatusID.Action , 0 , 0 ) ;
	}

	private void OnSelBackEndFunction( System.Object obj )
	{
		// Unlike the other my page room, the global menu is not hidden before the move to the
		// caution room.
		aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION ) ;
	}

	/// <summary>
	/// 選択完了時に呼ばれるコールバック
	/// </summary>
	private void OnSelEndFunction( System.Object obj )
	{
	}

	/// <summary>
	/// ルーム開始に実行
	/// </summary>
	/// <param name="con"> RoomConnector </param>
	/// <param name="reverse"> reverse=true( 復帰アニメ時は true ) </param>
	public override void	OnFadeInStart( aeRoomConnector con , bool reverse )
	{
		InitFirst() ;
	}

	/// <summary>
	/// ルーム実行中に呼ばれる - 開始処理が終了してから呼ばれる
	/// </summary>
	/// <param name="con"> RoomConnector </param>
	/// <param name="reverse"> reverse=true( 復帰アニメ時は true ) </param>
	public override void	OnFadeInExec( aeRoomConnector con , bool reverse )
	{
	}

	/// <summary>
	/// ルーム開始の終了判定
	/// </summary>
	/// <returns> true=Fade終了通知 </returns>
	public override bool	IsFadeInEnd()
	{
		// Fade-in is reported finished once Initialize has run.
		return m_is_initialized ;
	}

	/// <summary>
	/// ルーム終了に実行
	/// </summary>
	/// <param name="con"> RoomConnector </param>
	/// <param name="reverse"> reverse=true( 復帰アニメ時は true ) </param>
	public override void	OnFadeOutStart( aeRoomConnector con , bool reverse )
	{
		// 解放
		Release() ;

		// グローバルメニュー終了
		InitMenuEndGlobalMenu() ;

		// 進行切り替え
		SetRno( (int)eStatusID.EndMenu , 0 , 0 ) ;

		base.OnFadeOutStart( con , reverse ) ;
	}

	/// <summary>
	/// ルーム終了中に呼ばれる - 終了処理が開始してから呼ばれる
	/// </summary>
	/// <param name="con"> RoomConnector </param>
	/// <param name="reverse"> reverse=true( 復帰アニメ時は true ) </param>
	public override void	OnFadeOutExec( aeRoomConnector con , bool reverse )
	{
		base.OnFadeOutExec( con , reverse ) ;
	}

	/// <summary>
	/// ルーム終了の終了判定
	/// </summary>
	/// <returns> true=Fade終了通知 </returns>
	public override bool	IsFadeOutEnd()
	{
		// Fade-out finishes once Release has cleared the component.
		return ( m_mypage_com == null ) ;
	}
};
