/*
 * Runs the room for the miscellaneous menu. It loads the menu object, sends AppMenuEtcComponent
 * its start settings and callbacks through request messages, and lets the fade-in finish only
 * after the component reports it is initialized. During the fade-in the status moves from Invalid
 * to WaitStanby in InitFirst, then to WaitInitialize when the standby callback calls Initialize.
 * The back and end callbacks both send the global menu to the my page room. Fading out releases
 * everything at once, and the fade-out ends once the menu object is gone.
 */
using UnityEngine;
using System.Collections.Generic;

//###########################################################################################################################
//
//	「その他」.
//
//###########################################################################################################################
public class AppRoomEtc : AppRoomBaseExtend {
	//###########################################################################################################################
	//	メンバ変数.
	//###########################################################################################################################

	public const string REQUEST_NAME		= "AppRoomEtc";	//!< リクエスト名

	public enum eRequestID : int {
		/// <summary>
		/// A SetFirstMenu request picks the menu the component opens with; without one, the list
		/// menu is used.
		/// </summary>
		SetFirstMenu = 0,	//!< 自身の最初に実行されるメニューを指定する.設定したメニューに遷移します.
	}

	private enum eStatusID : int {
		Invalid = 0,	//!<	無効なIDです.

		WaitStanby,		//!<	スタンバイ待ち.

		WaitInitialize,	//!<	初期化待ち.

		Action,			//!<	実行中.

		EndMenu,		//!<	メニュー全終了.
	}
	/// <summary>
	/// Mirrors the component's IsInitialized while fading in and gates IsFadeInEnd.
	/// </summary>
	bool				m_initialized;	/*!< 初期化フラグ */
	GameObject			m_object;		/*!< メインオブジェクト格納領域 */
	AppMenuEtcComponent	m_component;	/*!< メインコンポーネント格納領域 */

	//###########################################################################################################################
	//	パブリック関数.
	//###########################################################################################################################
	public AppRoomEtc() {
		this.m_initialized = false;

		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMListScene, 0.33f );
	}

	//==============================================
	/*!
		ルーム終了処理.
	*/
	//==============================================
	public override void Dispose()
	{
		// Release also runs at the start of the fade-out; on a second pass the null checks skip
		// the object work, leaving only the data save and the flag reset.
		this.Release();
	
		base.Dispose();
	}

	public override void Execution()
	{
		base.Execution();

		//	■初期化完了待ち
		if(this.m_initialized == false) {
			return;
		}
	}

	//===============================================
	/*!
		終了処理.
	*/
	//===============================================
	private void Release()
	{
		// Local data is saved each time Release runs, before the menu is torn down.
		AppLocalDataContainer.GetInstance().SaveData();
	
		if(this.m_component != null) {
			this.m_component.Release();
			this.m_component = null;
		}
		if(this.m_object != null) {
			// The menu object is handed back to AppShareCacheObject, which supplied it in
			// InitFirst.
			AppShareCacheObject.Instance().DeleteObject(this.m_object);
			this.m_object = null;
		}

		this.m_component = null;
		this.m_initialized = false;
	}


	//===============================================
	//	プライベート関数.
	//===============================================

	//===============================================
	/*!
		初回初期化処理.
	*/
	//===============================================
	private void InitFirst() {
		// Runs only from the Invalid status. If the object or the component is missing, the status
		// stays Invalid, nothing is requested and IsFadeInEnd keeps returning false.
		if(this.m_rno0 != (int)eStatusID.Invalid) {
			return;
		}

		//	BGMの再生、取込
		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMListScene, 0.33f );


		//	リソースの取得
		this.m_object = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Etc/Etc");
		
		if( this.m_object == null ) {
			return;
		}

		this.m_object.SetActive(true);

		//	メインコンポーネントの取得
		this.m_component = aeGameObject.GetComponent<AppMenuEtcComponent>( this.m_object );
		if(this.m_component == null) {
			return;
		}

		//	グローバルメニュー初期化.
		this.InitGlobalMenu();

		//	■リクエストの取り出し.
		AppMenuEtcComponent.eMenuID first_menu			= AppMenuEtcComponent.eMenuID.List;
		List<AppRequestInfoFactory.stRequestInfo> list	= AppRequestInfo.Instance().Peek( REQUEST_NAME, (uint)eRequestID.SetFirstMenu );
		// Only the last queued SetFirstMenu request counts, so with two entries list[1] wins; its
		// data must be a boxed int for the unboxing cast to eMenuID.
		if( (list != null) && (list.Count >= 1) ) {
			AppRequestInfoFactory.stRequestInfo data	= list[ list.Count-1 ];
			first_menu									= (AppMenuEtcComponent.eMenuID)(int)data.detail.data;
		}
		// All requests under this room's name are removed, so an old first-menu choice does not
		// carry over to the next visit.
		AppRequestInfo.Instance().Delete( REQUEST_NAME );

		//	■設定構造体を作る.
		AppMenuEtcComponent.stSettingInfo sInfo		= new AppMenuEtcComponent.stSettingInfo();
		sInfo.first_menu	= first_menu;
		sInfo.standby_prg	= this.OnStandbyFunction;			//	スタンバイ処理.
		sInfo.back_end_prg	= this.OnSelBackEndFunction;		//	規定の駆動時間が無い場合のバック終了処理.
		sInfo.end_prg		= this.OnSelEndFunction;			//	終了したときの処理.
		sInfo.startMenu		= AppMenuEtcComponent.eMenuID.Invalid;

		//	■リクエスト.
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuEtcComponent", (int)AppMenuEtcComponent.eRequestID.InitFirst, sInfo );

		// Because the status is set only now, OnStandbyFunction acts only after this request has
		// been queued.
		this.SetRno( (int)eStatusID.WaitStanby );
	}

	//===============================================
	/*!
		初期化処理.
	*/
	//==============================================
	private void Initialize() {
		// Sends the callbacks again with the Initialize request, then waits in WaitInitialize.
		if(this.m_initialized == true) {
			return;
		}

		//	■各種コールバック設定.
		AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo info = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		info.onStandby		= this.OnStandbyFunction;			//	スタンバイ処理.
		info.onSelBackEnd	= this.OnSelBackEndFunction;		//	規定の駆動時間が無い場合のバック終了処理.
		info.onSelEnd		= this.OnSelEndFunction;			//	終了したときの処理.
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuEtcComponent", (int)AppMenuEtcComponent.eRequestID.Initialize, info );

		this.SetRno( (int)eStatusID.WaitInitialize );
	}

	//===============================================
	/*!
		グローバルメニュー初期化.
	*/
	//==============================================
	private void InitGlobalMenu() {
		GlobalMenu.AppGlobalMenu.Instance().Show();

		//	■フィルター設定.
		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilterAll( false, true );
		// The filter for all sub buttons is set first and the Etc button's filter second;
		// OnFadeOutStart resets the Etc entry when the room is left.
		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter( GlobalMenu.eButtonTypeID.Etc, true, true );

		GlobalMenu.AppGlobalMenu.Instance().SetRootActive( true );
	}

	//===============================================
	/*!
		スタンバイ.
	*/
	//==============================================
	private void OnStandbyFunction(object obj) {
		// Standby calls outside WaitStanby are ignored, so repeated standby signals start
		// Initialize once.
		if(this.m_rno0 != (int)eStatusID.WaitStanby) {
			return;
		}

		if(this.m_initialized == false) {
			this.Initialize();
		}
	}

	//===============================================
	/*!
		規定の駆動時間が無い場合のバック終了処理.
	*/
	//==============================================
	private void OnSelBackEndFunction(object obj) {
		// Back and end both leave for the my page room.
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
	}

	//===============================================
	/*!
		終了したときの処理.
	*/
	//==============================================
	private void OnSelEndFunction(object obj) {
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
	}

	//====================================================================================
	//	フェード処理.
	//====================================================================================

	//==============================================
	/*!
		フェードIN開始処理.
	*/
	//==============================================
	public override void OnFadeInStart(aeRoomConnector con, bool reverse)
	{
		if(this.m_initialized == false) {
	    	this.InitFirst();
		}
	}

	//==============================================
	/*!
		フェードIN実行処理.
	*/
	//==============================================
	public override void OnFadeInExec(aeRoomConnector con, bool reverse)
	{
		if(this.m_component == null) {
			return;
		}

		// Polled on each fade-in frame until the component reports it is ready.
		this.m_initialized = this.m_component.IsInitialized();
	}

	//==============================================
	/*!
		FadeIN 終了問い合わせ関数.
		
		@return		bool型	フェードイン完了か否か.
	*/
	//==============================================
	public override bool IsFadeInEnd(){
		return this.m_initialized;
	}

	//==============================================
	/*!
		フェードOUT開始処理.
		
		先頭でメインを削除。
		全てここで削除しているので他では一切削除していません（関数終了/終了フラグ）
	*/
	//==============================================
	public override void OnFadeOutStart(aeRoomConnector con, bool reverse)
	{
		// Release runs here first, so the menu object is already null by the time IsFadeOutEnd is
		// asked.
		this.Release();

		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter( GlobalMenu.eButtonTypeID.Etc, false, true );

		base.OnFadeOutStart( con, reverse );
	}

	public override void OnFadeOutExec(aeRoomConnector con, bool reverse) {
		base.OnFadeOutExec( con, reverse );
	}

	//==============================================
	/*!
		FadeOUT 終了問い合わせ関数
		
		@return		bool型	フェードアウト完了か否か
	*/
	//==============================================
	public override bool IsFadeOutEnd(){
		return this.m_object == null;
	}
}

// End of file
