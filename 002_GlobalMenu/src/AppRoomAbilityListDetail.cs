/*
 * A room that opens the ability list detail menu. On fade-in it loads the menu prefab, changes the
 * BGM, pops a back-progress entry that leads to this room, shows the global menu and queues
 * InitFirst for AppMenuAbilityListDetailComponent with four callbacks. When the menu reports
 * standby, Initialize queues the menu's Initialize request and sets m_initialized, which ends the
 * fade-in. The initialized callback moves the room to Action, and the end callback changes room
 * through the my-page connector. On fade-out Release frees the menu, and the fade-out can then
 * end.
 */
using System;
using UnityEngine;

public class AppRoomAbilityListDetail : AppRoomBaseExtend
{
    /// <summary>
    /// Used as the sender name on the requests this room posts to the menu component.
    /// </summary>
    public const string REQUEST_NAME = "AppRoomAbilityListDetail";

    /// <summary>
    /// Set by Initialize and cleared by the constructor and Release. It is also the value
    /// IsFadeInEnd reports.
    /// </summary>
    private bool m_initialized;

    //	---	---	---	---	---	---	---	---	---	---	---	---
	
	//------	------	------	------	------	------	------

    //	スキルリスト詳細
    private GameObject m_ability_list_obj;
    private AppMenuAbilityListDetailComponent m_ability_list_com;

    //------	------	------	------	------	------	------
	
	//------	------	------	------	------	------	------
	private enum eStatusID
	{
		/// <summary>
		/// Stored in m_rno0 and separate from the menu component's own states.
		/// </summary>
		Invalid = 0,
		WaitStanby,
		WaitInitialize,
		Action,
		EndMenu,
	}
	
    //------	------	------	------	------	------	------
	
    //	---	---	---	---	---	---	---	---	---	---	---	---
	
	//========	========	========	========	========	========
	/*!
	 * クラスの初期化
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	public AppRoomAbilityListDetail()
    {
		//	初期化フラグのクリア
		m_initialized = false;
    }
	
	//========	========	========	========	========	========
	/*!
	 * 解放
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	public override void Dispose()
	{
		base.Dispose();
	}
	
	//========	========	========	========	========	========
	/*!
	 * 実行
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	public override void Execution()
	{
		base.Execution();
	}
	
	//========	========	========	========	========	========
	/*!
	 * 解放
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void Release()
	{
		//	初期化フラグのクリア
		m_initialized = false;
		
		//	------	------	------	------	------	------
		
		//	スキルリスト詳細
		if( m_ability_list_com != null )
		{
			//	パーツ
			m_ability_list_com.Release();
			// Once the component is nulled, IsFadeOutEnd returns true.
			m_ability_list_com = null;
		}
		if( m_ability_list_obj != null )
		{
			//	オブジェクト
			AppShareCacheObject.Instance().DeleteObject( m_ability_list_obj );
			// The prefab came from the shared cache, so it goes back through DeleteObject.
			m_ability_list_obj = null;
		}
	}
	
	//========	========	========	========	========	========
	/*!
	 * 初回初期化関数
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	void InitFirst()	
	{
		//	0限定
		if( m_rno0 != (int)eStatusID.Invalid )		return;
		
		//	ＢＧＭ変更
		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMListScene, 0.33f );
		
		//	------	------	------	------	------	------
		
		//	スキルリスト詳細
		{
			//	オブジェクトの生成
			m_ability_list_obj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/AbilityList/AbilityListDetail/AbilityListDetailRoot" );
			// This returns before SetRno, so the state stays Invalid and no InitFirst request is
			// sent. m_initialized stays false, and IsFadeInEnd keeps returning false.
			if( m_ability_list_obj == null )				return;
			
			//	コンポーネントの獲得
			m_ability_list_com = m_ability_list_obj.GetComponent<AppMenuAbilityListDetailComponent>();
			
			//	オブジェクトの初期化
			m_ability_list_com.SetDefault();
			// SetDefault hides the component's root menu panel before the object is activated. Its
			// bool result is not checked.
			m_ability_list_obj.SetActive(true);
		}
		
		//	------	------	------	------	------	------
		
		//	スキルタイプ状態のPOPをする
		{
			AppMenuBackProgress.stProgInfo info = AppMenuBackProgress.Instance().Peek();
			// Only an entry whose destination is this room is popped; any other entry on top is
			// left in place.
			if ( info.connector.GetToRoomId() == AppRoomManager.ROOM_ID_ABILITY_LIST_DETAIL ) {
				AppMenuBackProgress.Instance().Pop();
			}
		} 
	
		//	------	------	------	------	------	------
		
		//	グローバルメニュー初期化
		InitGlobalMenu();
		
		//	------	------	------	------	------	------
		
		//	RNO移行
		SetRno((int)eStatusID.WaitStanby,0,0);
		
		//	------	------	------	------	------	------
		
		//	初期化リクエスト
		AppMenuAbilityListDetailComponent.sSettingInfo Setting;	{
			// The standby callback calls Initialize only while WaitStanby and only once. The back
			// callback does nothing.
			Setting = new AppMenuAbilityListDetailComponent.sSettingInfo();
			Setting.stanby_prg = this.OnStandbyFunction;
			Setting.initialized_prg = this.OnInitialziedFunction;
			Setting.back_end_prg = this.OnSelBackEndFunction;
			Setting.end_prg = this.OnSelEndFunction;
		}
		// Queued under the component's request name; the component picks it up in its next Update
		// and requires the data to be this boxed sSettingInfo.
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuAbilityListDetailComponent", (int)AppMenuAbilityListDetailComponent.eRequestID.InitFirst, Setting );
	}
	
	//========	========	========	========	========	========
	/*!
	 * 初期化
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	void Initialize() 
	{
		//	初期化されているなら無視
		if( m_initialized )		return;
		
		//	初期化フラグ
		m_initialized = true;

		//	------	------	------	------	------	------
		
		//	フロントフィルター表示
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
	
		//	------	------	------	------	------	------
		
		//	スキルリスト初期化
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuAbilityListDetailComponent", (int)AppMenuAbilityListDetailComponent.eRequestID.Initialize, null );
		
		//	------	------	------	------	------	------
		
		SetRno((int)eStatusID.WaitInitialize,0,0);
	}
	
	//========	========	========	========	========	========
	/*!
	 * グローバルメニュー初期化
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void InitGlobalMenu()
	{
		//	HELP表示
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 401 ) );
		
		//	情報バー表示
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		//	グローバルメニュー表示
		GlobalMenu.AppGlobalMenu.Instance().Show();
		
		//	グローバルメニューをアクティブに
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive( true );
	}

	//========	========	========	========	========	========
	/*!
	 * スタンバイ関数
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void OnStandbyFunction()
	{
		//	0:WaitStanby以外はスルー
		if( m_rno0 != (int)eStatusID.WaitStanby )		return;
		
		//	スキルリストの遷移が終わったら表示開始
		if( !m_initialized )
		{
			//	初期化関数を呼ぶ
			Initialize();
		}
	}
	
	//========	========	========	========	========	========
	/*!
	 * 初期化終了関数
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void OnInitialziedFunction()
	{
		//	RNO更新
		SetRno( (int)eStatusID.Action,0,0 );
	}
	
	//========	========	========	========	========	========
	/*!
	 * 戻るが選択された関数
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void OnSelBackEndFunction()
	{
	}
	
	//========	========	========	========	========	========
	/*!
	 * 終わりが選択された関数
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	private void OnSelEndFunction()
	{
		//	ルーム移動
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
	}

    //------	------	------	------	------	------	------
        
    //	---	---	---	---	---	---	---	---	---	---	---	---

	//========	========	========	========	========	========
	/*!
	 * フェードインスタート
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
    public override void OnFadeInStart( aeRoomConnector con, bool reverse )
	{
		//	初回初期化関数
		InitFirst();
	}

	//========	========	========	========	========	========
	/*!
	 * フェードイン実行
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	public override void OnFadeInExec( aeRoomConnector con, bool reverse )
	{
	}

	//========	========	========	========	========	========
	/*!
	 * フェードイン終了
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
    public override bool IsFadeInEnd()
	{
		// Becomes true when Initialize runs from the standby callback, not when the menu reports
		// it has finished initializing.
		return	m_initialized;
	}

	//========	========	========	========	========	========
	/*!
	 * フェードアウトスタート
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	public override void OnFadeOutStart( aeRoomConnector con, bool reverse )
	{
		//	解放
		Release();
		// Release runs before the state changes to EndMenu, so the menu component is released
		// while the room is still in its previous state.
		SetRno((int)eStatusID.EndMenu,0,0);
		base.OnFadeOutStart( con, reverse );
	}
	
	//========	========	========	========	========	========
	/*!
	 * フェードアウト実行
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	public override void OnFadeOutExec( aeRoomConnector con, bool reverse )
	{
		// Only the base behaviour runs during the fade-out.
		base.OnFadeOutExec( con, reverse );
	}
	
	//========	========	========	========	========	========
	/*!
	 * フェードアウト終了
	 * @param	なし
	 * @retval	なし
	 */
	//========	========	========	========	========	========
	public override bool IsFadeOutEnd()
	{
		//	パーツ
		if( m_ability_list_com != null )		return	false;
		
		// Release always nulls the component, so after OnFadeOutStart this returns true.
		return	true;
	}

	
}
