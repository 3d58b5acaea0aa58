/*
 * Runs the character upgrade room and manages its menu object across the room's fade-in and
 * fade-out. On fade-in start it takes the menu prefab from the shared cache and sets up the global
 * menu. It then posts an InitFirst request, with its callbacks, to the upgrade component. During
 * fade-in it copies the component's initialized status, and fade-in ends once that is true.
 * Fade-out releases the component and returns the object, which ends the fade-out at once. Both
 * the back and end callbacks move to the my-page connector.
 */
using UnityEngine;

public class AppRoomCharacterUpgrade : AppRoomBaseExtend
{
	public const string					REQUEST_NAME					= "AppRoomCharacterUpgrade";

	private bool						m_initialized					= false; ///< 初期化済みか

	private GameObject							m_object						= null;
	private AppMenuCharacterUpgrade.AppMenuCharacterUpgradeComponent		m_component						= null;

	public AppRoomCharacterUpgrade()
	{
		m_initialized					= false;
		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMListScene, 0.33f );
	}

	//! デストラクタ
	public override void Dispose()
	{
		// Release runs before the base disposal so the component and cached object are dropped
		// first.
		Release();
		base.Dispose();
	}

	//! 処理
	public override void Execution()
	{
		base.Execution();

		if( m_initialized == false )
		{
			return;
		}
	}

	//! 解放
	private void Release()
	{
		// Releases the component, hands the object back to the shared cache and clears both
		// references, so IsFadeOutEnd becomes true.
		if( m_component != null )
		{
			m_component.Release();
		}

		AppShareCacheObject.Instance().DeleteObject( m_object );

		m_object			= null;
		m_component			= null;
		m_initialized				= false;		
	}

	//! 最初期化
	private void InitFirst()
	{
		m_object = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/CharacterUpgrade/CharacterUpgradeRoot" );
		// On a missing prefab or component, InitFirst stops early. m_component then stays null,
		// OnFadeInExec never sets m_initialized, and the fade-in does not end.
		if( m_object == null )
		{
			return;
		}
		m_object.SetActive( true );
		
		AppMenuCharacterUpgrade.AppMenuCharacterUpgradeComponent	com = aeGameObject.GetComponent<AppMenuCharacterUpgrade.AppMenuCharacterUpgradeComponent>( m_object );
		if( com == null )
		{
			return;
		}
		m_component		= com;
	
		AppMenuBackProgress.stProgInfo	prog_info = AppMenuBackProgress.Instance().Peek();
		// Removes the top back-progress entry only when it leads into this room.
		if(prog_info.connector.GetToRoomId() == AppRoomManager.ROOM_ID_CHARACTER_UPGRADE) {
			AppMenuBackProgress.Instance().Pop();
		}
		
		InitGlobalMenu();

		// コンポーネントの初期化
		m_component.SetDefault();

		AppMenuCharacterUpgrade.AppMenuCharacterUpgradeComponent.sSettingInfo setting_info = new AppMenuCharacterUpgrade.AppMenuCharacterUpgradeComponent.sSettingInfo();
		setting_info.standbyPrg			= OnStandbyFunction;
		setting_info.backEndPrg			= OnSelBackEndFunction;
		setting_info.endPrg				= OnSelEndFunction;
		// The target name equals the component's REQUEST_NAME, so the component picks up this
		// request in its next update.
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterUpgradeComponent", (int)AppMenuCharacterUpgrade.AppMenuCharacterUpgradeComponent.eRequestID.InitFirst, setting_info );
	}
	
	//! 初期化
	private void Initialize()
	{
		if( m_initialized == true )
		{
			return;
		}
	}
	
	//! グローバルメニュー初期化
	private void InitGlobalMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 501 ));//!< レベル画面
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive( true );
		
		// While both tutorial checks are unfinished, the back filter and back button are hidden.
		if((AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false) &&
		   (AppMenuTutorialStateHelper.IsUpgradeTutorialPhaseEnd() == false)) {
			GlobalMenu.AppGlobalMenu.Instance().HideBackFilter(GlobalMenu.eBackFilterFlgID.Normal);
			GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
		}
	}

	//! コンポーネントの初期化完了処理
	private void OnStandbyFunction()
	{
	}
	
	//! メニュー閉じる
	private void OnSelBackEndFunction()
	{
		//戻る
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
	}
		
	//! 決定で閉じる
	private void OnSelEndFunction()
	{
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
	}
		

	/*******************************************
	 フェードイン処理
	********************************************/
	public override void OnFadeInStart( aeRoomConnector con, bool reverse )
	{
		// 初期化
		if( m_initialized == false )
		{
			InitFirst();
		}
	}

	//! トランジションが何かしてる間処理
	public override void OnFadeInExec( aeRoomConnector con, bool reverse )
	{
		if( m_component == null )
		{
			return;
		}
		// Polled each fade-in step; IsFadeInEnd returns this copy.
		m_initialized		= m_component.IsInitialized();
	}
	
	//! フェードインが終わっているか
	public override bool IsFadeInEnd()
	{
		return	m_initialized;
	}
	
	/*******************************************
	 フェードアウト処理
	********************************************/
	public override void OnFadeOutStart( aeRoomConnector con, bool reverse )
	{
		// Releasing first nulls m_object, so IsFadeOutEnd is already true when the base fade-out
		// starts.
		Release();

		base.OnFadeOutStart( con, reverse );
	}
	
	public override void OnFadeOutExec( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutExec( con, reverse );
	}
	
	public override bool IsFadeOutEnd()
	{
		return	m_object	== null;
	}
}
