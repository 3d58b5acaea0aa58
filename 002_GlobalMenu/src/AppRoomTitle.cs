using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// タイトル用Room
/// UI処理、サウンド処理を実行します。
/// </summary>
public class AppRoomTitle : AppRoomBaseExtend
{
	//--------------------------------------------------------------------------------------
	//
	// Public enum
	//
	//--------------------------------------------------------------------------------------
	// RequestInfo群
	public enum eRequestID
	{
		AutoLogin = 0 ,			///< 自動ログイン
	}

	// RequestInfoの名称
	public const string	REQUEST_NAME	= "AppRoomTitle" ;

	/// <summary>
	/// 状態ID
	/// </summary>
	private enum eStatusID
	{
		Invalid	= 0 	,	///< 無効
		WaitStandby  ,		///< スタンバイ待ち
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
	private GameObject m_titleObj ;
	private AppTitleComponent m_titleCom ;

	//--------------------------------------------------------------------------------------
	//
	// Public methods
	//
	//--------------------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppRoomTitle()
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
		m_isInitialized = false ;
		// Back to Invalid so InitFirst can run again on the next entry.
		SetRno( (int)eStatusID.Invalid , 0 , 0 ) ;

		// UIを破棄
		if( m_titleCom != null )
		{
			m_titleCom.Release() ;
			m_titleCom = null ;
		}

		// オブジェクト解放
		if( m_titleObj != null )
		{
			AppShareCacheObject.Instance().DeleteObject( m_titleObj ) ;
			m_titleObj = null ;
		}
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	private void InitFirst()
	{
		// Runs only from Invalid or EndMenu, so a repeated fade-in start does not rebuild the title,
		// while a fade-in after a fade-out builds it again.
		if( m_rno0 != (int)eStatusID.Invalid && m_rno0 != (int)eStatusID.EndMenu )
		{
			return ;
		}
		
		// BGMの再生
		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMTitleShow , 0.33f ) ;

		// オブジェクトの作成
		m_titleObj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/Title/TitleRoot" ) ;
		if( m_titleObj == null )
		{
			// A missing prefab or component throws instead of leaving the room half built.
			throw new ApplicationException() ;
		}

		// コンポーネント取得
		m_titleCom = m_titleObj.GetComponent<AppTitleComponent>() ;
		if( m_titleCom == null )
		{
			throw new ApplicationException() ;
		}

		m_titleCom.SetDefault() ;
		m_titleObj.SetActive( true ) ;
		
		// Buttonのリセット
		int[] ignore_gp_pri = 
		{
			(int)AppBtnEventGpPri.ePri.MessageBox		,
			(int)AppBtnEventGpPri.ePri.MessageBoxOverDiamond		,
			(int)AppBtnEventGpPri.ePri.MessageBoxOverGold		,
			(int)AppBtnEventGpPri.ePri.MessageBoxOverFriendPoint		,
			(int)AppBtnEventGpPri.ePri.MessageBoxOverExp		,
			(int)AppBtnEventGpPri.ePri.MessageBoxVerticalButtonWindow		,

			(int)AppBtnEventGpPri.ePri.GlobalMenu		,
			(int)AppBtnEventGpPri.ePri.GlobalMenuPopup		,
			(int)AppBtnEventGpPri.ePri.GlobalMenuPlayerInfo		,
		} ;
		// Every button event is reset except the ids listed, which keep their state through the
		// title screen.
		AppButtonEventManager.Instance().Reset( null , ignore_gp_pri ) ;

		// 戻るイベント無効化
		AppApplicationManager.ResetBackKeyCallback() ;

		// カウンターリポート
		AppCounterReport.Instance().Reset() ;
		
		// グローバルメニュー初期設定
		InitGlobalMenu() ;

		// コールバック情報設定
		AppTitleComponent.sSettingInfo init_info ;
		init_info = new AppTitleComponent.sSettingInfo() ;
		
		init_info.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo() ;
		init_info.callback.onStandby		= OnStandbyFunction ;
		init_info.callback.onInitialized	= OnInitializedFunction ;
		init_info.callback.onSelEnd			= OnSelEndFunction ;

		// 自動ログイン
		{
			// The auto-login request is read and then deleted, so it applies to one title entry
			// only.
			List<AppRequestInfoFactory.stRequestInfo> request_info = AppRequestInfo.Instance().Peek( REQUEST_NAME , (uint)eRequestID.AutoLogin ) ;
			if( request_info != null && request_info.Count > 0 )
			{
				init_info.isAutoLogin = true ;
				AppRequestInfo.Instance().Delete( REQUEST_NAME ) ;
			}
		}

		// 進行切り替え
		SetRno( (int)eStatusID.WaitStandby , 0 , 0 ) ;

		m_titleCom.InitFirst( init_info ) ;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Initialize()
	{
		if( m_titleCom == null )
		{
			return ;
		}

		// 進行切り替え
		SetRno( (int)eStatusID.WaitInitialize , 0 , 0 ) ;

		// コールバック情報設定
		AppTitleComponent.cCallbackInfo callback = new AppTitleComponent.cCallbackInfo() ;
		callback.onStandby			= OnStandbyFunction ;
		callback.onInitialized		= OnInitializedFunction ;
		callback.onSelEnd			= OnSelEndFunction ;

		m_titleCom.Initialize( null , callback ) ;
	}

	/// <summary>
	/// グローバルメニューの初期設定
	/// </summary>
	private void InitGlobalMenu()
	{
		GlobalMenu.eButtonTypeID[]	btnTypeIDs	=
		{
			GlobalMenu.eButtonTypeID.Information ,
			GlobalMenu.eButtonTypeID.Friend ,
			GlobalMenu.eButtonTypeID.Piece ,

			GlobalMenu.eButtonTypeID.Shop ,
			GlobalMenu.eButtonTypeID.Etc
		} ;
		GlobalMenu.stMenuInfo	menuInfo	;
		menuInfo		= new GlobalMenu.stMenuInfo() ;
		// stButtonInfo elements are written through the index, so each id lands in the array
		// itself.
		menuInfo.list	= new GlobalMenu.stButtonInfo[ btnTypeIDs.Length ] ;
		for( int l_i = 0 ; l_i < btnTypeIDs.Length ; l_i ++ )
		{
			menuInfo.list[ l_i ].id		= btnTypeIDs[ l_i ] ;
		}
		GlobalMenu.AppGlobalMenu.Instance().ResetSubMenu( menuInfo ) ;
		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilterAll( false , new Color( 0.0f,0.0f,0.0f,0.5f ) , true ) ;

		// The sub menu is configured first and then hidden; the root is activated again only when
		// onInitialized arrives.
		GlobalMenu.AppGlobalMenu.Instance().HideAll() ;

		// All back-button events are released so nothing from earlier screens still reacts on the
		// title.
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEventAll() ;
	}

	/// <summary>
	/// スタンバイ完了時に呼ばれるコールバック
	/// </summary>
	private void OnStandbyFunction( System.Object obj )
	{
		// Ignores standby signals outside WaitStandby, so Initialize runs once.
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
		// Unlike the my page rooms, the fade-in finishes only after the component reports
		// initialized.
		m_isInitialized = true ;
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive( true ) ;
		SetRno( (int)eStatusID.Action , 0 , 0 ) ;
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
	/// ルーム開始の終了時に実行
	/// </summary>
	/// <param name="con"> RoomConnector </param>
	/// <param name="reverse"> reverse=true( 復帰アニメ時は true ) </param>
	public override void	OnFadeInEnd( aeRoomConnector con , bool reverse )
	{
	}

	/// <summary>
	/// ルーム開始の終了判定
	/// </summary>
	/// <returns> true=Fade終了通知 </returns>
	public override bool	IsFadeInEnd()
	{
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
	/// ルーム終了時に呼ばれる - 終了処理が終了してから呼ばれる
	/// </summary>
	/// <param name="con"> RoomConnector </param>
	/// <param name="reverse"> reverse=true( 復帰アニメ時は true ) </param>
	public override void	OnFadeOutEnd( aeRoomConnector con , bool reverse )
	{
	}

	/// <summary>
	/// ルーム終了の終了判定
	/// </summary>
	/// <returns> true=Fade終了通知 </returns>
	public override bool	IsFadeOutEnd()
	{
		// Fade-out ends once Release has cleared the component.
		return ( m_titleCom == null ) ;
	}
};
