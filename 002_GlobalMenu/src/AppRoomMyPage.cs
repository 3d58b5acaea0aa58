using System;

using UnityEngine;
using UnityEngine.SceneManagement;

using GlobalMenu;

/// <summary>
/// @brief  マイページメニュー初期設定用Room
/// マイページを開いた際に必ず通過するルームです( タイトルrootにある、maintenanceroom.csに接続されます )
/// </summary>
public class AppRoomMyPage : AppRoomBaseExtend
{
	// RequestInfoの名称
	public const string	REQUEST_NAME	= "AppRoomMyPage" ;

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
	private bool m_isInitialized ;

	/// <summary>
	/// UI用のオブジェクト
	/// </summary>
	private GameObject m_myPageObj ;
	private AppMenuMyPageComponent m_myPageCom ;

	//--------------------------------------------------------------------------------------
	//
	// Public methods
	//
	//--------------------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppRoomMyPage()
	{
		m_isInitialized = false ;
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

	/// <summary>
	/// Resetting the step to 0 (Invalid) lets InitFirst run again the next time this room fades in.
	/// </summary>
	private void Release()
		{
		m_isInitialized = false ;
		SetRno( (int)eStatusID.Invalid , 0 , 0 ) ;

		// UIを破棄
		if( m_myPageCom != null )
			{
			m_myPageCom.Release() ;
			m_myPageCom = null ;
			}

		// オブジェクト解放
		if( m_myPageObj != null )
		{
			AppShareCacheObject.Instance().DeleteObject( m_myPageObj ) ;
			m_myPageObj = null ;
		}
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	private void InitFirst()
	{
		// Setup runs only from the Invalid or EndMenu step, so a repeated fade-in start does not
		// build the UI twice, while a fade-in after a fade-out builds it again.
		if( m_rno0 != (int)eStatusID.Invalid && m_rno0 != (int)eStatusID.EndMenu )
		{
			return ;
		}
		// BGMの再生
		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMTitleShow , 0.33f ) ;

		// メニュー進行の初期化
		AppMenuBackProgress.Instance().Reset() ;

		// オブジェクトの作成
		m_myPageObj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/MyPage/MyPageRoot" ) ;
		// A missing prefab or component throws, stopping the room instead of leaving it half
		// built.
		if( m_myPageObj == null )
			{
			throw new ApplicationException() ;
			}
		// コンポーネント取得
		m_myPageCom = m_myPageObj.GetComponent<AppMenuMyPageComponent>() ;
		if( m_myPageCom == null )
		{
			throw new ApplicationException() ;
		}

		// 少し後にデフォルト設定するため、一度デフォルト設定( Initializeでもするが、一応 )
		m_myPageCom.SetDefault() ;
		// Defaults are applied before the object is shown, so no stale state is ever visible.
		m_myPageObj.SetActive( true ) ;

		// 遷移するボタンが MyPage だったり
		// メニュー進行に MyPage がある場合は、一度pop する
		{
			// Peek runs after the Reset above, so it sees the freshly reset progress; an entry
			// targeting this page is popped so Back does not return here.
			AppMenuBackProgress.stProgInfo info = AppMenuBackProgress.Instance().Peek() ;
			if( info.connector.GetToRoomId() == AppRoomManager.ROOM_ID_MY_PAGE )
			{
				AppMenuBackProgress.Instance().Pop() ;
			}
		}
		
		// グローバルメニュー初期設定
		InitGlobalMenu() ;

		// コールバック情報設定
		AppMenuMyPageComponent.sSettingInfo init_info ;
		init_info = new AppMenuMyPageComponent.sSettingInfo() ;
		
		init_info.callback = new AppMenuMyPageComponent.cCallbackInfo() ;
		init_info.callback.onStandby		= OnStandbyFunction ;
		init_info.callback.onInitialized 	= OnInitializedFunction ;
		init_info.callback.onSelBackEnd		= OnSelBackEndFunction ;
		init_info.callback.onSelEnd 		= OnSelEndFunction ;

		// 進行切り替え
		SetRno( (int)eStatusID.WaitStandby , 0 , 0 ) ;

		m_myPageCom.InitFirst( init_info ) ;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Initialize()
	{
		if( m_myPageCom == null )
		{
			return ;
		}

		// 進行切り替え
		SetRno( (int)eStatusID.WaitInitialize , 0 , 0 ) ;

		// コールバック情報設定
		AppMenuMyPageComponent.cCallbackInfo callback = new AppMenuMyPageComponent.cCallbackInfo() ;
		callback.onStandby		= OnStandbyFunction ;
		callback.onInitialized 	= OnInitializedFunction ;
		callback.onSelBackEnd	= OnSelBackEndFunction ;
		callback.onSelEnd 		= OnSelEndFunction ;

		// The MyPage background is passed to the background component before the global menu
		// buttons are updated.
		AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.MyPage, null ) ;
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
		m_isInitialized = true ;
		// The initialized flag is set before this call, so IsFadeInEnd turns true without waiting
		// for onInitialized.
		m_myPageCom.Initialize( null , callback ) ;
		AppGlobalMenu.Instance().UpdateQuestButtonEventBatch() ;
	}

	/// <summary>
	/// グローバルメニューの初期設定
	/// </summary>
	private void InitGlobalMenu()
	{
		AppGlobalMenu.Instance().InitMainButton() ;
		// Opaque white filter on every main button.
		AppGlobalMenu.Instance().SetMainBtnFilterAll( true , new Color( 1.0f, 1.0f, 1.0f, 1.0f ) ) ;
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
		// Drops late or repeated standby signals, so Initialize runs once per entry.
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
	//--------------------------------------------------------------------------------------
	/*  @brief  戻るコールバック終了
	 */
	//--------------------------------------------------------------------------------------
	private void OnSelBackEndFunction( System.Object obj )
	{
		// The global menu is hidden at once so it does not stay on screen during the move to the
		// caution room.
		AppGlobalMenu.Instance().HideAllForceImmediate() ;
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
		// The room manager waits here until Initialize has run.
		return m_isInitialized ;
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
		// Fade-out ends once Release has cleared the component.
		return ( m_myPageCom == null ) ;
	}
}
