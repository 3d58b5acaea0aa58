/*
 * Drives the in-battle pause menu: a menu button opens it, and a state machine switches between
 * the list, the sound settings, a retire confirmation and an acquired-reward popup. The
 * constructor registers the object as a task, fills the quest labels and creates three button
 * groups; MenuOn pauses tasks, enters the List state and shows the menu. SetPauseFunc maps each
 * state to a handler that receives Initialize, Execution and Terminate messages, and the handlers
 * enable the button group of the panel they show. m_rno0 counts popup steps and m_rno1 holds the
 * retire answer, which other code reads through IsRetire.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppBattleMenu : aeObjectTaskExtend
{
	/// <summary>
	/// 更新メソッドデリゲート定義.
	/// </summary>
	public delegate void OnMenu();
	public delegate void OffMenu();

	/// <summary>
	/// リクエスト名.
	/// </summary>
	public const string REQUEST_NAME = "AppBattleMenu";

	/// <summary>
	/// Panel states; the value is also the int passed to SetPauseState.
	/// </summary>
	enum eState
	{
		List = 0,	// リスト.
		Setting,	// 設定.
		Retire,		// リタイア.
		Reward,		// リワード獲得.
	};

	/// <summary>
	/// The order matches the index of the list button objects, which ListButtonEvent compares
	/// against.
	/// </summary>
	enum eButtonList
	{
		Setting = 0,
		Return,
		Retire,
		Reward,
	};

	/// <summary>
	/// Answer of the retire popup, stored in m_rno1; it stays None until a button is pressed.
	/// </summary>
	enum eRetire
	{
		None = 0,
		Yes,
		No,
	};

	/// <summary>
	/// The order matches the index of the setting button objects in SettingButtonEvent.
	/// </summary>
	enum eSetting
	{
		BGMON = 0,
		BGMOFF,
		SEON,
		SEOFF,
		VoiceON,
		VoiceOFF,
		Return,
	};

    private OnMenu m_on_menu = null;	//!< 更新メソッドデリゲート.
    private OffMenu m_off_menu = null;
    
    /// <summary>
    /// Collider of the menu button; it is disabled while the menu is open so the button cannot
    /// reopen it, and re-enabled when the pause ends.
    /// </summary>
    private BoxCollider2D		m_box = null;

    private AppBattleMenuComponent m_menu;	// コンポーネント保存用.

    /// <summary>
    /// Current panel, set in SetPauseFunc and read by OnBackButton.
    /// </summary>
    private eState m_state;		// ステート.

	/// <summary>
	/// Step counter of the Retire and Reward popups, reset in ParamPauseInitialize.
	/// </summary>
	private int m_rno0;			// レトロー用カウンタ.
	/// <summary>
	/// Holds an eRetire value.
	/// </summary>
	private int m_rno1;			// リタイアフラグ.

	public AppBattleMenu()
	{
		// Registers with the task manager before the labels and button groups are set up.
		aeObjectTaskManager.GetInstance().RegistTask( this, 1100, false,"menu" );

		this.SetQuestInfo();
		this.RegistButtonEvent();
	}

	public void UnRegist()
	{
		aeObjectTaskManager.GetInstance().UnRegist( this.GetTaskId() );
	}

	public override void Dispose()
	{  
		base.Dispose(); 
		
        if ( m_box != null )
        {
            m_box = null;
        }
        
        if ( m_on_menu != null )
        {
			m_on_menu = null;
        }
        
        if ( m_off_menu != null )
        {
			m_off_menu = null;
        }

		// Removes all three button groups created in RegistButtonEvent.
		AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.BattleMenuButton );
		AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.BattleMenuList );
		AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.BattleMenuSetting );
    }
    
    public void SetOnMenu( OnMenu func )
    {
		m_on_menu = func;
    }
    
    public void SetOffMenu( OffMenu func )
    {
		m_off_menu = func;
    }

	private void SetQuestInfo()
    {
		// Labels and icons are filled only when the menu component and its list exist, and each
		// part is skipped if its widget is missing.
		if( AppBattleObject.GetMenuComponent() != null &&
			AppBattleObject.GetMenuComponent().GetList() != null )
        {
			// 現在のメニューからクエストチャプター名を表示.
			if( AppBattleObject.GetMenuComponent().GetList().GetChName() != null )
			{
				((UILabel)AppBattleObject.GetMenuComponent().GetList().GetChName()).text = AppBattleData.GetQuestChMasterData().GetName();
				AppBattleObject.GetMenuComponent().GetList().GetChName().SetDimensions();
			}

			// セクション名を表示.
			if( AppBattleObject.GetMenuComponent().GetList().GetSqName() != null )
			{
				((UILabel)AppBattleObject.GetMenuComponent().GetList().GetSqName()).text = AppBattleData.GetQuestMasterData().GetName();
				AppBattleObject.GetMenuComponent().GetList().GetSqName().SetDimensions();
			}

			// アイコンを表示.
			if( AppBattleObject.GetMenuComponent().GetList().GetCond() != null )
			{
				// アイコンの情報を作るために必要な情報.
				AppUserData ud = AppApplicationManager.GetUserDataInstance();
				List<AppQuestUserData> quests = ud.GetQuestList();
				AppMenuQuestSectionComponent.stQuestSectionUserInfo info;

				info = new AppMenuQuestSectionComponent.stQuestSectionUserInfo();
				info.quest_section_master	= AppBattleData.GetQuestMasterData();
				// add_cond starts empty so the icons can still be built when the current quest is
				// not in the user's quest list.
				info.add_cond				= new List<int>();

				for ( int i = 0; i < quests.Count; ++i)
				{
					// Takes the completed-condition stats of the first user quest whose id matches
					// the current quest.
					if( quests[i].GetQuestId() == AppBattleData.GetQuestMasterData().GetId() )
					{
						info.add_cond = quests[i].GetAddcondCompStats();


						break;
					}
				}
				// アイコンを生成.
				AppBattleObject.GetMenuComponent().GetList().GetCond().InitItem( info );
			}
        }
    }
    

	/// <summary>
	/// ボタンのイベントを登録.
	/// </summary>
	private void RegistButtonEvent()
	{
		// The menu button group stays enabled, while the list and setting groups start disabled
		// and are turned on by the state handlers.
		AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.BattleMenuButton, this.MenuButtonEvent, null, 0.6f );
        AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.BattleMenuButton, 0, AppBattleObject.GetMenuButtonObject() );

        AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.BattleMenuList, this.ListButtonEvent, null, 0.6f );
        AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.BattleMenuList, false );
		bool bTutorial = AppBattleData.IsTutorial();
        // The loop index doubles as the button id. In a tutorial only the Return button is
        // registered, so the other list buttons cannot fire.
        for( int i = 0; i < AppBattleObject.GetMenuComponent().GetList().GetButtonObjects().Length; ++i ) 
        {
			//チュートリアルでは[戻る]のみ登録
			if( i != (int)eButtonList.Return && bTutorial != false )
			{
				continue;
			}

            AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.BattleMenuList, i, AppBattleObject.GetMenuComponent().GetList().GetButtonObjects()[i] );
        }

		AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.BattleMenuSetting, this.SettingButtonEvent, null, 0.6f );
		AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.BattleMenuSetting, false );
		for( int i = 0; i < AppBattleObject.GetMenuComponent().GetSetting().GetButtonObjects().Length; ++i ) 
		{
			AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.BattleMenuSetting, i, AppBattleObject.GetMenuComponent().GetSetting().GetButtonObjects()[i] );
		}

		//チュートリアルならMenuButtonを全部押せなくする
		AppBattleObject.GetMenuComponent().GetList().SetEnableButtonColor( (int)eButtonList.Setting, !bTutorial );
		AppBattleObject.GetMenuComponent().GetList().SetEnableButtonColor( (int)eButtonList.Reward, !bTutorial );
		AppBattleObject.GetMenuComponent().GetList().SetEnableButtonColor( (int)eButtonList.Retire, !bTutorial );
	}
	
	/// <summary>
	/// リストの状態変更.
	/// </summary>
	private void MenuButtonEvent( GameObject obj )
	{
		this.MenuOn();
	}

	public void MenuOn()
	{
		if ( m_box == null && AppBattleObject.GetMenuButtonObject() != null)
		{
			// The collider is taken from sprite 0 of the button style component and cached for
			// later opens.
			m_box = aeGameObject.GetComponent<BoxCollider2D> ( aeGameObject.GetComponent<AppButtonStyleComponent>( AppBattleObject.GetMenuButtonObject() ).GetSprite( 0 ).gameObject );
		}
		m_box.enabled = false;

        // Pauses the task manager and enters List, whose Initialize shows the list and enables its
        // buttons.
        aeObjectTaskManager.GetInstance().SetPause( 2 );
        this.SetPauseState( (int)eState.List );

		aeGameObject.SetActive( AppBattleObject.GetMenuObject(), true );

		if ( m_on_menu != null )
        {
			m_on_menu(  );
		}
    }

	/// <summary>
	/// バックボタン.
	/// </summary>
	public void OnBackButton()
	{
		// Back depends on the panel. From List it makes the same call as the Return button. From
		// Setting it goes back to List and saves, like the setting Return button. It is ignored
		// while the reward popup is up, and in Retire it answers no.
		switch( m_state )
		{
		case eState.List:
			aeObjectTaskManager.GetInstance().SetPause(0);
			break;

		case eState.Setting:
			this.SetPauseState( (int)eState.List );
			AppLocalDataContainer.GetInstance().SaveData();
			break;

		case eState.Reward:
			break;

		case eState.Retire:	// リタイアしない.
			this.RetireNo();
			break;
		}
	}

	/// <summary>
	/// リストの状態変更.
	/// </summary>
	private void ListButtonEvent( GameObject obj )
	{
		// Finds the index of the pressed object among the list buttons and maps it through
		// eButtonList; an object not in the list does nothing.
		for( int i = 0; i < AppBattleObject.GetMenuComponent().GetList().GetButtonObjects().Length; ++i )
		{
			if( AppBattleObject.GetMenuComponent().GetList().GetButtonObjects()[i] == obj )
			{
				int button_no = i;
				switch( button_no )
				{
				// 設定ボタン.
				case (int)eButtonList.Setting:
					this.SetPauseState((int)eState.Setting);
					break;

				// 戻る.
				case (int)eButtonList.Return:
					aeObjectTaskManager.GetInstance().SetPause(0);
					break;

				// リタイア.
				case (int)eButtonList.Retire:
					this.SetPauseState((int)eState.Retire);
					break;

				// リワード獲得.
				case (int)eButtonList.Reward:
					this.SetPauseState((int)eState.Reward);
					break;
				}
			}
		}
	}

	/// <summary>
	/// 設定のボタンイベント.
	/// </summary>
	private void SettingButtonEvent( GameObject obj )
	{
		// Each sound button sets both the live group volume and the stored volume to 1 or 0.
		// SaveData runs only when leaving the settings, by Return or Back.
		for( int i = 0; i < AppBattleObject.GetMenuComponent().GetSetting().GetButtonObjects().Length; ++i )
		{
			if( AppBattleObject.GetMenuComponent().GetSetting().GetButtonObjects()[i] == obj )
			{
				int button_no = i;
				switch( button_no )
				{
				case (int)eSetting.BGMON:		// BGM ON.
					aeSoundManager.GetBGM().SetGroupVolumeRate( 1.0f );
					AppLocalDataContainer.GetInstance().SetBGMVolume( 1.0f );
					break;

				case (int)eSetting.BGMOFF:		// BGM OFF.
					aeSoundManager.GetBGM().SetGroupVolumeRate( 0.0f );
					AppLocalDataContainer.GetInstance().SetBGMVolume( 0.0f );
					break;

				case (int)eSetting.SEON:		// SE ON.
					aeSoundManager.GetSE().SetGroupVolumeRate( 1.0f );
					AppLocalDataContainer.GetInstance().SetSEVolume( 1.0f );
					break;

				case (int)eSetting.SEOFF:		// SE OFF.
					aeSoundManager.GetSE().SetGroupVolumeRate( 0.0f );
					AppLocalDataContainer.GetInstance().SetSEVolume( 0.0f );
					break;

				case (int)eSetting.VoiceON:		// Voice ON.
					aeSoundManager.GetVoice().SetGroupVolumeRate( 1.0f );
					AppLocalDataContainer.GetInstance().SetVoiceVolume( 1.0f );
					break;

				case (int)eSetting.VoiceOFF:	// Voice OFF.
					aeSoundManager.GetVoice().SetGroupVolumeRate( 0.0f );
					AppLocalDataContainer.GetInstance().SetVoiceVolume( 0.0f );
					break;

				case (int)eSetting.Return:	// 戻る.
					this.SetPauseState( (int)eState.List );
					AppLocalDataContainer.GetInstance().SaveData();
					break;
				}
			}
		}
	}


	/// <summary>
	/// 更新処理.
	/// </summary>
	public override void Execution()
    {
		base.Execution();
    }


	/// <summary>
	/// メニュー実行中の更新処理.
	/// </summary>
	public override void PauseExecution()
    {
		base.PauseExecution();
    }


	/// <summary>
	/// メニューが閉じた時の処理.
	/// </summary>
    public override void PauseTerminateProcess()
    {
		// Hides the list and the whole menu, then makes the menu button pressable again.
		aeGameObject.SetActive( AppBattleObject.GetMenuComponent().GetListObject(), false );
		aeGameObject.SetActive( AppBattleObject.GetMenuObject(), false );

		//メニューボタンを押せるようにする
		if( m_box == null )
		{
			// If MenuOn never cached a collider, it is looked up on the menu button object itself
			// rather than on its sprite.
			m_box = aeGameObject.GetComponent<BoxCollider2D>( AppBattleObject.GetMenuButtonObject() );
		}
		m_box.enabled = true;

		//メニュー閉じた時のコールバックを呼ぶ
		if ( m_off_menu != null )
        {
			m_off_menu(  );
		}
    }


	/// <summary>
	/// ポーズ実行中のパラメータ初期化関数
	/// </summary>
	protected override void ParamPauseInitialize()
	{
		// Resetting here lets Retire and Reward start at step 0 with no answer.
		base.ParamPauseInitialize();

		m_rno0 = 0;		// レトロー用カウンタ初期化.
		m_rno1 = (int)eRetire.None;		// リタイア用フラグ初期化.
	}


	/// <summary>
	/// ポーズ実行中のステート初期化関数
	/// </summary>
	protected override void StatePauseInitialize()
	{
		base.StatePauseInitialize();
	}


	/// <summary>
	/// ポーズ実行中のステートセット関数.
	/// </summary>
	/// <param name="state"> ステート </param>
	protected override void SetPauseFunc( int state )
	{
		StatePauseFunc func = null;

		// m_state is stored before the handler is picked so OnBackButton sees the new panel; a
		// value outside eState leaves m_pause_func null.
		m_state = (eState)state;

		switch( (int)m_state )
		{
		// リスト.
		case (int)eState.List:
			func = this.StateList;
			break;

		// 設定.
		case (int)eState.Setting:
			func = this.StateSetting;
			break;

		// リタイア.
		case (int)eState.Retire:
			func = this.StateRetire;
			break;

		// リワード獲得.
		case (int)eState.Reward:
			func = this.StateReward;
			break;
		}

		m_pause_func = func;
	}

	/// <summary>
	/// リスト.
	/// </summary>
	/// <param name="msg"> ステートメッセージ. </param>
	protected virtual void StateList( eStateMsg msg )
	{
		switch( msg )
		{
		case eStateMsg.Initialize:											// ポーズ開始.
			// Shows the list panel and enables its button group. Terminate disables the group but
			// leaves the panel visible; Setting hides the panel itself.
			aeGameObject.SetActive( AppBattleObject.GetMenuComponent().GetListObject(), true );
			AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.BattleMenuList, true );
			break;

		case eStateMsg.Execution:										// ポーズ中.
			break;

		case eStateMsg.Terminate:											// ポーズ終了.
			AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.BattleMenuList, false );
			break;
		}
	}

	/// <summary>
	/// 設定.
	/// </summary>
	/// <param name="msg"> ステートメッセージ. </param>
	protected virtual void StateSetting( eStateMsg msg )
	{
		switch( msg )
		{
		// ポーズ開始.
		case eStateMsg.Initialize:
			// The settings panel replaces the list on screen. Terminate hides it again but does
			// not reshow the list, which the List state's Initialize does.
			aeGameObject.SetActive( AppBattleObject.GetMenuComponent().GetSettingObject(), true );
			aeGameObject.SetActive( AppBattleObject.GetMenuComponent().GetListObject(), false );
			AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.BattleMenuSetting, true );
			break;

		// ポーズ中.
		case eStateMsg.Execution:
			break;

		// ポーズ終了.
		case eStateMsg.Terminate:
			aeGameObject.SetActive( AppBattleObject.GetMenuComponent().GetSettingObject(), false );
			AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.BattleMenuSetting, false );
			break;
		};
	}

	/// <summary>
	/// リタイア状態.
	/// </summary>
	/// <param name="msg"> ステートメッセージ. </param>
	protected virtual void StateRetire( eStateMsg msg  )
	{
		switch( msg )
		{
		case eStateMsg.Execution:			// ポーズ中.
			{
				// Step 0 only advances, so the popup opens on the next Execution; step 1 opens it
				// once, and from step 2 on nothing more happens here.
				switch( m_rno0 )
				{
				case 0:		// リタイアするか問い合わせ.
					m_rno0++;
					break;

				case 1:		// リタイアのポップアップ.
					// RetireYes and RetireNo are the button callbacks, and the acquired items are
					// shown in the popup as well.
					AppMessageBox.ShowConfirm( AppLocalize.GetInstance().GetMsg( 106 ), AppLocalize.GetInstance().GetMsg( 107 ),  AppLocalize.GetInstance().GetMsg( 108 ),
						new AppMessageBox.stButton( this.RetireYes, AppMessageBox.stButton.eType.Yes ),
						new AppMessageBox.stButton( this.RetireNo, AppMessageBox.stButton.eType.No ),
						new AppMessageBox.stBoxState( "ScaleStart" ), GetAcquiredItemObjects() );

					// ウィンドウのOFFはポップアップが行う.
					aeGameObject.SetActive( AppBattleObject.GetMenuComponent().GetListObject(), false );
					m_rno0++;
					break;
				}

				// The answer is checked every frame: No returns to List, while Yes stays here and
				// other code polls IsRetire.
				switch( m_rno1 )
				{
				case (int)eRetire.Yes:			// リタイアする.
					break;

				case (int)eRetire.No:			// リタイアしない.
					this.SetPauseState( (int)eState.List );
					break;
				}

			}
			break;

		case eStateMsg.Initialize:				// ポーズ開始.
			break;
		case eStateMsg.Terminate:				// ポーズ終了.
			break;
		};
	}

	/// <summary>
	/// リワード獲得状態.
	/// </summary>
	/// <param name="msg"> ステートメッセージ. </param>
	protected virtual void StateReward( eStateMsg msg  )
	{
		switch( msg )
		{
		case eStateMsg.Execution:			// ポーズ中.
			// Step 0 advances, step 1 opens the OK popup, step 2 waits until RewardOK moves the
			// counter to 3, and step 3 returns to List.
			switch( m_rno0 )
			{
			case 0:		// 獲得リワードを表示.
				m_rno0++;
				break;

			case 1:		// 獲得リワードのポップアップ.
				AppMessageBox.ShowOK( AppLocalize.GetInstance().GetMsg( 105 ), string.Empty,
					new AppMessageBox.stButton( this.RewardOK, AppMessageBox.stButton.eType.OK ),
					new AppMessageBox.stBoxState( "ScaleStart" ), GetAcquiredItemObjects() );
				// ウィンドウのOFFはポップアップが行う.
				aeGameObject.SetActive( AppBattleObject.GetMenuComponent().GetListObject(), false );
				m_rno0++;
				break;

			case 2:		// ボタン送り待ち.
				break;

			case 3:		// メニュー閉じる.
				this.SetPauseState( (int)eState.List );
				break;
			}
			break;

		case eStateMsg.Initialize:				// ポーズ開始.
			break;
		case eStateMsg.Terminate:				// ポーズ終了.	
			break;
		};
	}


	/// <summary>
	/// 獲得アイテムのオブジェクトを取得します
	/// 終了処理での破棄(aeGameObject.Delete)は不要です
	/// </summary>
	public static GameObject[] GetAcquiredItemObjects()
	{
		// アイテム.
		Dictionary<int, aeList<stWaveDropItem.stDropItem>> item_data = AppBattleData.GetAcquiredItems();
		// Items from every entry of the acquired dictionary are flattened into one list; a null or
		// empty dictionary gives an empty array.
		aeList<stWaveDropItem.stDropItem> drop_items = new aeList<stWaveDropItem.stDropItem>(32);

		if( item_data != null )
		{
			foreach( KeyValuePair<int, aeList<stWaveDropItem.stDropItem>> data in item_data )
			{
				for( int i = 0; i < data.Value.GetCount(); ++i )
				{
					drop_items.Add( data.Value[i] );
				}
			}
		}

		GameObject [] eye_catch_objs = new GameObject[ drop_items == null ? 0 : drop_items.GetCount() ];
		
		// Each item object borrows the atlas of the drop item popup sprite and gets its own sprite
		// name, a 130 by 130 size and depth 100.
		aeNGUISpriteExtend	eye_catch_sp_base = aeGameObject.GetComponent<aeNGUISpriteExtend>( aeGameObject.GetComponent<AppBattleDropItemComponent>( AppBattleObject.GetDropItemObject() ).GetPopupComponent().gameObject );
		for( int i = 0; i < eye_catch_objs.Length; ++i )
		{
			eye_catch_objs[i] = aeGameObject.Create( "item" );
			aeNGUISpriteExtend	item_sp = aeGameObject.AddComponent<aeNGUISpriteExtend>( eye_catch_objs[i] );
			item_sp.atlas = eye_catch_sp_base.atlas;
			item_sp.spriteName = stWaveDropItem.stDropItem.GetSpriteName( drop_items[i] );
			item_sp.SetDimensions( 130, 130 );
			item_sp.depth = 100;
		}

		return eye_catch_objs;
	}

	/// <summary>
	/// 終了判定に使用します
	/// </summary>
	public bool IsRetire() { return m_rno1 == (int)eRetire.Yes; }

	/// <summary>
	/// リタイア実行.
	/// </summary>
	private void RetireYes()
	{
		// Hides the whole menu; the flag set here is what IsRetire reports.
		m_rno1 = (int)eRetire.Yes;
		aeGameObject.SetActive( AppBattleObject.GetMenuObject(), false );
	}

	/// <summary>
	/// リタイアしない.
	/// </summary>
	private void RetireNo()
	{
		// Shows the list again after the popup hid it; StateRetire sees No on its next Execution
		// and switches to List.
		m_rno1 = (int)eRetire.No;
		aeGameObject.SetActive( AppBattleObject.GetMenuComponent().GetListObject(), true );
	}

	/// <summary>
	/// ドロップアイテムを確認をしたら呼ばれる.
	/// </summary>
	private void RewardOK()
	{
		// Moves StateReward from waiting at step 2 to closing at step 3.
		m_rno0++;
	}
}
