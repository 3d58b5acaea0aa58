/*
 * Hosts the maintenance menu as a room. Fade-in start loads the MaintenanceRoot prefab from the
 * shared cache and resets back keys, asset bundles and the global menu. It then starts the menu's
 * two-phase start: standby triggers Initialize, and the initialized notice sets m_initialized,
 * which IsFadeInEnd reports. Fade-out start releases the component and returns the object to the
 * cache; IsFadeOutEnd is true once the component reference is cleared.
 */
using System;

using UnityEngine;
using GlobalMenu;

//============================================================================
/** @brief	メンテナンス用ルーム
 */
//============================================================================
public class AppRoomMaintenance : AppRoomBaseExtend
{
	//! ステータス
	private enum eStatus
	{
		Invalid	= 0,
		WaitStandby,				//! メニュー待機待ち
		WaitInitialize,				//! メニュー初期化待ち
		Action,						//! メニュー動作中
		EndMenu,					//! メニュー終了
	};

	//! リクエスト名
	public const string REQUEST_NAME = "AppRoomMaintenance";

	//! メニュー初期化完了したか
	private bool m_initialized;

	//! メニュー関連
	private GameObject m_mainteObj;						// メインテナンスルートゲームオブジェクト
	/// <summary>
	/// Component on m_mainteObj; set by InitFirst and cleared by Release.
	/// </summary>
	private AppMaintenanceComponent m_mainteCom;		

	//==================================================================
	//	Initialize
	//==================================================================
	//------------------------------------------------------------------
	/** @brief	コンストラクタ
	*/
	//------------------------------------------------------------------
	public AppRoomMaintenance()
	{
		// Stays false until OnInitializedFunction, so fade-in does not end before then.
		m_initialized = false;
	}

	//------------------------------------------------------------------
	/** @brief	デストラクタ
	 */
	//------------------------------------------------------------------
	public override void Dispose()
	{
		base.Dispose();
	}
	
	//==================================================================
	//	動作関係
	//==================================================================
	//------------------------------------------------------------------
	/**	@brief	更新処理
	*/
	//------------------------------------------------------------------
	public override void Execution()
	{
		base.Execution();
	}

	//------------------------------------------------------------------
	//! 開放
	//------------------------------------------------------------------
	private void Release()
	{
		m_initialized = false;

		// Invalid makes OnStandbyFunction ignore any late standby notice.
		SetRno( (int)eStatus.Invalid );

		//メニュー関連の解放
		if( m_mainteCom != null ){
			m_mainteCom.Release();
			m_mainteCom = null;
		}

		if( m_mainteObj != null ){
			// The object goes back to the shared cache rather than being destroyed here.
			AppShareCacheObject.Instance().DeleteObject( m_mainteObj );
			m_mainteObj = null;
		}
	}

	//------------------------------------------------------------------
	/** @brief	初回静的初期化
	*/
	//------------------------------------------------------------------
	private void InitFirst()
	{
		// Repeated fade-ins after a finished start do nothing.
		if( m_initialized ){ return; }

		aeSoundManager.GetBGM().Stop();

		m_mainteObj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/Maintenance/MaintenanceRoot" );	//メモリ管理用にアプリ側で把握する
		// A missing prefab or component returns early and leaves m_initialized false, so
		// IsFadeInEnd stays false.
		if( m_mainteObj == null ){
			return;
		}
		m_mainteObj.SetActive( true );

		m_mainteCom = m_mainteObj.GetComponent<AppMaintenanceComponent>();
		if( m_mainteCom == null ){
			return;
		}

		// Old back key handlers are cleared before the root menu registers its own.
		AppApplicationManager.ResetBackKeyCallback();

		AppMenuAssetBundleRequest.Instance().Clear();
		AppAssetBundleManager.GetInstance().Reset();

		InitGlobalMenu();

		AppMaintenanceComponent.sSettingInfo settingInfo;
		settingInfo = new AppMaintenanceComponent.sSettingInfo();
		// A fresh callback object is required, because sSettingInfo.Set copies from info.callback.
		settingInfo.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		settingInfo.callback.onStandby = OnStandbyFunction;
		settingInfo.callback.onInitialized = OnInitializedFunction;
		settingInfo.callback.onSelEnd = OnSelEndFunction;

		// Set before InitFirst, because standby is reported during that call and OnStandbyFunction
		// ignores it in any other status.
		SetRno( (int)eStatus.WaitStandby );
		m_mainteCom.InitFirst( settingInfo );
	}

	//------------------------------------------------------------------
	/** @brief	初期設定
	*/
	//------------------------------------------------------------------
	private void Initialize()
	{
		if( m_mainteCom == null ){
			return;
		}

		SetRno( (int)eStatus.WaitInitialize );

		AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;
		callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		callback.onStandby = OnStandbyFunction;
		callback.onInitialized = OnInitializedFunction;
		callback.onSelEnd = OnSelEndFunction;
		// The callback is merged into the one stored at InitFirst.
		m_mainteCom.Initialize( null, callback );
	}

	//------------------------------------------------------------------
	/** @brief	グローバルメニューの初期化
	*/
	//------------------------------------------------------------------
	private void InitGlobalMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideAllForceImmediate();
		GlobalMenu.AppGlobalMenu.Instance().HideFilterAll();
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEventAll();
	}

	//メニュー待機完了コールバック
	private void OnStandbyFunction( object obj )
	{
		// Only the first standby notice after InitFirst starts Initialize.
		if( (int)eStatus.WaitStandby != m_rno0 ){ return; }

		Initialize();
	}

	//メニュー初期化完了コールバック
	private void OnInitializedFunction( object obj )
	{
		// Lets IsFadeInEnd report true and marks the room as started.
		m_initialized = true;
		SetRno( (int)eStatus.Action );
	}

	//選択で画面終了コールバック
	private void OnSelEndFunction( object obj )
	{
	}
	
	//==================================================================
	// Fade インタフェース
	//==================================================================
	//------------------------------------------------------------------
	/** @brief	フェードインの開始
	*/
	//------------------------------------------------------------------
	public override void OnFadeInStart( aeRoomConnector con, bool reverse )
	{
		// All setup starts when the fade-in begins.
		InitFirst();
	}

	//------------------------------------------------------------------
	/** @brief	フェードインの更新
	*/
	//------------------------------------------------------------------
	public override void OnFadeInExec( aeRoomConnector con, bool reverse )
	{
	}

	//------------------------------------------------------------------
	/** @brief	フェードインの終了
	*/
	//------------------------------------------------------------------
	public override void OnFadeInEnd( aeRoomConnector con, bool reverse )
	{
	}

	//------------------------------------------------------------------
	/** @brief	フェードインの終了確認
	 *	@retval	true	フェードインが終了した
	 *	@retval	false	フェードイン中
	 */
	//------------------------------------------------------------------
	public override bool IsFadeInEnd()
	{
		return( m_initialized );
	}

	//------------------------------------------------------------------
	/** @brief	フェードアウトの開始
	*/
	//------------------------------------------------------------------
	public override void OnFadeOutStart( aeRoomConnector con, bool reverse )
	{
		// Release sets Invalid first, then the status is set to EndMenu.
		Release();

		SetRno( (int)eStatus.EndMenu );
		base.OnFadeOutStart( con, reverse );
	}

	//------------------------------------------------------------------
	/** @brief	フェードアウトの更新
	*/
	//------------------------------------------------------------------
	public override void OnFadeOutExec( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutExec( con, reverse );
	}

	//------------------------------------------------------------------
	/** @brief	フェードアウトの終了
	*/
	//------------------------------------------------------------------
	public override void OnFadeOutEnd( aeRoomConnector con, bool reverse )
	{
	}

	//------------------------------------------------------------------
	/** @brief	フェードアウトの終了確認
	*		@retval	true	フェードアウトが終了した
	*		@retval	false	フェードアウト中
	*/
	//------------------------------------------------------------------
	public override bool IsFadeOutEnd()
	{
		// Becomes true once Release has cleared m_mainteCom, so fade-out waits only for that.
		return( m_mainteCom == null );
	}
}
