//==============================================================
/*!	@file	AppRoomGasha.cs
 *	@par	ガシャルーム.
 */
//==============================================================
using UnityEngine;

/// <summary>
/// Room whose fade-in builds the gasha menu and waits for it to report initialized, and whose
/// fade-out releases it. IsFadeInEnd and IsFadeOutEnd hold the room transition until each of those
/// has happened.
/// </summary>
public class AppRoomGasha : AppRoomBaseExtend
{
	public enum eRequestID
	{
		/// <summary>
		/// Id under which a request can carry the tab to open; InitFirst reads it.
		/// </summary>
		SelectTab = 0,
	};

	/// <summary>
	/// Copied from the menu component during fade-in and cleared by Release. It gates IsFadeInEnd
	/// and decides whether OnFadeInStart builds the menu.
	/// </summary>
	bool m_initialized;
	
	//実際に生成して動かすオブジェクト.
	GameObject m_object;

	//実際に生成して動かすオブジェクトのComponent.
	AppMenuGasha.AppMenuGashaComponent m_component;

	//! 仮の識別用文字列.
	public const string REQUEST_NAME = "AppRoomGasha";

	//=========================================================================
	/*!	コンストラクタ.
	*/
	//=========================================================================
	public AppRoomGasha()
	{
		// Starts false so the first fade-in runs InitFirst; constructing the room also switches
		// the background music.
		m_initialized = false;

        //BGM変更
        aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMListScene, 0.33f);
	}

	//! 破棄.
	public override void Dispose()
	{
		// Release checks each member before using it, so disposing after a fade-out release finds
		// nothing left to free.
		Release();

		base.Dispose();
	}

	//! 更新.メニュー後など.
	public override void Execution()
	{
		base.Execution();
		if( !m_initialized ){ return ; }
	}

	//! 解放。ルーム離脱前などに使用.
	void Release()
	{
		if(m_component != null)
		{
			m_component.Release();
		}

		if( m_object != null )
		{
			// The object is handed back to the shared cache through DeleteObject. Clearing
			// m_object is what makes IsFadeOutEnd return true.
			AppShareCacheObject.Instance().DeleteObject( m_object );
			m_object = null;
		}
		m_component = null;
		
		m_initialized = false;
	}

	//! 最初の初期化.
	void InitFirst()
	{
		// プレハブから、生成.
		m_object = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/Gasha/Gasha" );
		// When the prefab or component is missing, InitFirst returns before the menu is set up,
		// and IsFadeInEnd stays false because OnFadeInExec has no component to poll.
		if( m_object == null ) return;
		m_object.SetActive( true );
		
		m_component = aeGameObject.GetComponent<AppMenuGasha.AppMenuGashaComponent>( m_object );
		if( m_component == null ) return;

		// 戻ってきた場合管理を削除.
		AppMenuBackProgress.stProgInfo prog = AppMenuBackProgress.Instance().Peek();
		// When the top back-progress entry leads into this room, it is popped so arriving here
		// does not leave that entry behind.
		if( prog.connector.GetToRoomId() == AppRoomManager.ROOM_ID_GASHA )
		{
			AppMenuBackProgress.Instance().Pop();
		}

		InitGlobalMenu();

		// ガシャメニュー初期化.
		AppMenuGasha.AppMenuGashaComponent.stSettingInfo info = new AppMenuGasha.AppMenuGashaComponent.stSettingInfo();
		// 選択タブ.
		{
			// リクエスト情報か選んでいたタブ情報がある場合.
			AppRequestInfoFactory.stRequestInfo request_info;
			System.Collections.Generic.List<AppRequestInfoFactory.stRequestInfo> list;
			list = AppRequestInfo.Instance().Peek( REQUEST_NAME, (uint)eRequestID.SelectTab );
			// Only the first stored SelectTab entry is used, and its data must box an int that
			// matches an eTabMode value. With no entry, the Character tab is the default.
			if( list.Count > 0 )
			{
				// 今回使う情報.
				request_info = list[0];
				info.select_tab = (AppMenuGasha.AppMenuGashaRootComponent.eTabMode)(int)request_info.detail.data;
			}else
			{
				info.select_tab = AppMenuGasha.AppMenuGashaRootComponent.eTabMode.Character;
			}
		}

		// コールバック.
		info.standby_prg = OnStandbyFunction;
		info.back_end_prg = OnSelBackEndFunction;
		info.end_prg = OnSelEndFunction;

		// リクエスト.
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuGashaComponent", (int)AppMenuGasha.AppMenuGashaComponent.eRequestID.InitFirst, info );
		// The settings reach the gasha component as an InitFirst request; afterwards, the requests
		// filed under this room's name are deleted.
		AppRequestInfo.Instance().Delete( REQUEST_NAME );
	}

	//! 初期化.
	void Initialize()
	{
		if(m_initialized){return;}
	}

	// グローバルメニュー設定.
	private void InitGlobalMenu()
	{
		// メニュー表示.
		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive( true );
	}

	//======================================================================
	/* Inputからの受付.
	*/
	//======================================================================
	/// <summary>
	/// スタンバイ時のコールバック.
	/// </summary>
	private void OnStandbyFunction()
	{

	}

	/// <summary>
	/// 戻る.
	/// </summary>
	private void OnSelBackEndFunction()
	{
		// Both the back path and the end path return to the my page room.
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
	}

	/// <summary>
	/// Ons the select end function.
	/// </summary>
	private void OnSelEndFunction()
	{
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
	}


    /// <summary>
    /// 入場開始直後.
    /// </summary>
    /// <param name="con">Con.</param>
    /// <param name="reverse">復帰呼出判断.</param>
    public override void OnFadeInStart (aeRoomConnector con, bool reverse)
    {
        if( m_initialized == false )
        {
            InitFirst();    // 扉が開く前に最初の初期化を終わらせとく.
        }
    }

    /// <summary>
    /// 入場中繰返し.
    /// </summary>
	public override void OnFadeInExec(aeRoomConnector con, bool reverse)
	{
		// Polled on every fade-in frame; the room finishes entering once the component reports
		// that it is initialized.
		if(m_component == null)
		{
			return;
		}
		
		m_initialized = m_component.IsInitialized();
	}

    /// <summary>
    /// 入場終了.
    /// </summary>
    /// <returns></returns>
    public override bool IsFadeInEnd ()
	{
		return m_initialized;
	}


    /// <summary>
    /// 退場開始直後.
    /// </summary>
    /// <param name="con">Con.</param>
    /// <param name="reverse">復帰判断.</param>
    public override void OnFadeOutStart (aeRoomConnector con, bool reverse)
	{
        // The menu is released at the start of fade-out, so IsFadeOutEnd returns true once the
        // object reference has been cleared.
        Release();
        base.OnFadeOutStart( con, reverse );
	}

    /// <summary>
    /// 退場中繰返し.
    /// </summary>
    public override void OnFadeOutExec (aeRoomConnector con, bool reverse)
	{
		base.OnFadeOutExec(con, reverse);
	}

    /// <summary>
    /// 退場終了.
    /// </summary>
    /// <returns></returns>
    public override bool IsFadeOutEnd ()
	{
		return (m_object == null);
	}
}
