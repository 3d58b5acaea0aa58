/*
 * Runs the battle scene. StartExecution prepares global state and creates the section controller.
 * Execution steps that controller each frame and changes scene when it reaches an exit section.
 * EndExecution releases battle data and restores the global settings changed at start. Pause
 * events and the back key both go through OpenPauseMenu, which can open the in-battle menu in five
 * listed sections.
 */
using UnityEngine;

/**
 * バトルシーンクラス.
 */
public class AppBattleScene : aeSceneBase
{
	//============================================================================
	// public class.
	//============================================================================
	//! @name public class.
	//! @{

	/**
	 * タスクポーズ.
	 */
	public enum eTaskPause
	{
		Default         = 0,        //!< デフォルト.
		BeginFever,					//!< フィーバーに入る.
		Menu,						//!< メニュー中.
	};
	//! @}


	//============================================================================
	// public method.
	//============================================================================
	//! @name public method.
	//! @{

	/**
	 * 開始.
	 */
	public override void StartExecution()
	{
		base.StartExecution();

		// 自分のパーソナリティ情報を取ってくる(サーバープレイアブル対応).
		AppApplicationManager.LoadPvpUserDataInstance();

		// アセットバンドル側の断片化対応.
		aeResource.SetAutoUnloadFlag( false );

		// タップエフェクトの設定.
		AppApplicationManager.VisibleTapEffect( false );

		// BGの非表示.
		AppBGComponent.Hide();

		// ローディングを表示(OBにしている).
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading( GlobalMenu.eFilterType.Board, AppGlobalMenuLoadingComponent.eAnimID.Loading );

		// オートモード固定.
		AppBattleObject.GetAutoButtonComponent().SetAutoMode();

		// セクションコントローラーを生成.
		m_section = new AppBattleSectionController();
		// m_section must exist before Execution runs, since Execution reads its section index
		// before any null check.
		m_section.Initialize();

		// バックキー登録.
		RegistBackKeyCallback();
	}

	/**
	 * 実行.
	 */
	public override void Execution()
	{
		base.Execution();

		switch( m_section.GetCurrentSectionIndex() ) {
			// Exit changes to the menu only once the section reports IsExit; the error,
			// maintenance and disk-full exits below change scene right after one step.
			case ( int )AppBattleSectionController.eSection.Exit:
				m_section.Execution();

				// イベント終了判定.
				if( m_section.IsExit() ) {
					// メニューに戻る.
					aeSceneManager.GetInstance().ChangeScene( AppApplicationManager.eRoom.Menu.ToString(), false );
				}
				break;
			case ( int )AppBattleSectionController.eSection.ExitError:
				m_section.Execution();

				// キャーションに戻る.
				aeSceneManager.GetInstance().ChangeScene( AppApplicationManager.eRoom.Caution.ToString(), false );
				break;
			case ( int )AppBattleSectionController.eSection.ExitMaintenance:
				m_section.Execution();

				// メンテに戻る.
				aeSceneManager.GetInstance().ChangeScene( AppApplicationManager.eRoom.Maintenance.ToString(), false );
				break;
			case ( int )AppBattleSectionController.eSection.ExitDiskFull:
				// 初期化設定.
				AppMenuScene.sSettingInfo info = new AppMenuScene.sSettingInfo();
				info.connectorType = AppMenuScene.eConnectorType.DiskFull;
				// The DiskFull setting info for AppMenuScene is queued before the scene change is
				// requested.
				AppRequestInfo.Instance().Add( "", "AppMenuScene", 0, info );

				m_section.Execution();

				// メニューに戻る.
				aeSceneManager.GetInstance().ChangeScene( AppApplicationManager.eRoom.Menu.ToString(), false );
				break;
			default:
				if( m_section != null ) {
					m_section.Execution();
				}
				break;
		}
	}

	/**
	 * 終了.
	 */
	public override void EndExecution()
	{
		base.EndExecution();

		// Teardown mirrors StartExecution: the PVP user data, tap effect and auto unload flag set
		// at start are undone here. m_section is terminated and cleared, so a second call skips
		// it.
		AppApplicationManager.UnloadPvpUserDataInstance();

		// ゲーム用情報解除.
		AppBattleData.Release();

		// 端末オブジェクトの情報を破棄.
		AppBattleObject.Release();

		if( m_section != null ) {
			m_section.Terminate();
			m_section = null;
		}

		// バックキー解除.
		ReleaseBackKeyCallback();

		// ビルド番号の非表示.
		AppWindowIndicatorComponent component = AppMessageBox.GetIndicatorWindow();
		if( component != null ) {
			component.SwitchBuildText( false );
		}

		// タップエフェクトの設定.
		AppApplicationManager.VisibleTapEffect( true );

		// アセットバンドル側の断片化対応.
		aeResource.SetAutoUnloadFlag( true );
	}

	/**
	 * 一時停止.
	 */
	public override void OnPaused()
	{
		base.OnPaused();

		// ポーズメニューを出す.
		OpenPauseMenu( false );
	}

	/**
	 * ポーズメニューを出す.
	 */
	private void OpenPauseMenu( bool bBackButton )
	{
		if( m_section != null ) {
			// Menu requests in any other section are ignored.
			switch( m_section.GetCurrentSectionIndex() ) {
				case ( int )AppBattleSectionController.eSection.VS:
				case ( int )AppBattleSectionController.eSection.ProcessStart:
				case ( int )AppBattleSectionController.eSection.Skill:
				case ( int )AppBattleSectionController.eSection.OperationStart:
				case ( int )AppBattleSectionController.eSection.Operation:

					// 一時停止中はメニュー操作無効.
					switch( aeObjectTaskManager.GetInstance().GetPause() ) {
						// In the default pause state, a shown tutorial blocks the menu. Outside
						// tutorials the menu opens only while the menu button is active with its
						// collider enabled; in a tutorial it opens unless the character detail is
						// shown.
						case ( int )eTaskPause.Default:
							if( AppModuleTutorial.IsShow() ) {
								return;
							}
							bool b = AppBattleData.IsTutorial();
							if( !b ) {
								if( aeGameObject.IsActive( AppBattleObject.GetMenuButtonObject() ) && AppBattleObject.IsMenuButtonBoxColliderEnable() ) {
									b = true;
								}
							} else {
								// チュートリアル時はキャラ詳細が開いている間はメニューが出ないようにしとく.
								if( AppBattleObject.IsShowCharacterDetail() ) {
									b = false;
								}
							}
							if( b ) {
								AppBattleObject.GetMenuController().MenuOn();
							}
							break;
						// With the menu already open, a back key is passed on to the menu
						// controller, while an OS pause does nothing. The BeginFever state does
						// nothing in either case.
						case ( int )eTaskPause.Menu:
							// OnBackButtonの戻り.
							if( bBackButton ) {
								AppBattleObject.GetMenuController().OnBackButton();
							}
							break;
					}
					break;
			}
		}
	}

	/**
	 * 復帰.
	 */
	public override void OnResumed()
	{
		base.OnResumed();
	}

	/**
	 * バトルスキップ.
	 */
	private void SkipBattle()
	{
		m_section.SkipBattle();
	}
	
	/**
	 * ウェーブ中にウェーブをスキップ.
	 */
	private void SkipWave()
	{
		m_section.SkipWave();
	}

	/**
	 * バックキーの登録.
	 */
	public void RegistBackKeyCallback()
	{
		// OnBackKey is registered under the Battle priority id; ReleaseBackKeyCallback removes it
		// by the same id during EndExecution.
		AppApplicationManager.RegistBackKeyCallback( AppBackKey.eProcessPriId.Battle, OnBackKey );
	}

	/**
	 * バックキーの解除.
	 */
	public void ReleaseBackKeyCallback()
	{
		AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.Battle );
	}

	/**
	 * バックキーが呼び出された.
	 */
	private void OnBackKey()
	{
		OpenPauseMenu( true );
	}
	//! @}

	//============================================================================
	// member variable.
	//============================================================================
	//! @name member varible.
	//! @{
	private AppBattleSectionController m_section = null;						///< セクションコントローラー.
	//! @}
};
