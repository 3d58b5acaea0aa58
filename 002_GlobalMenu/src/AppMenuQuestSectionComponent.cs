/*
 * Shows the section list for one quest chapter and handles its buttons. SetQuestData fills the
 * themed header and the bargain banner, and SetQuestList hands the section entries to a table view
 * through a section item interface. Update advances a shared timer that animates the listed items
 * and applies the current view type. Clicks on the view-change button toggle between the default
 * and condition views, and clicks on section items reach the callback given in Initialize only
 * when the section is unlocked. The static helpers build per-section progress and lock data from
 * master data and user progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//===============================
// クエストセクションコンポーネント
//===============================
public class AppMenuQuestSectionComponent : aeMonoBehaviourBase 
{
	// 構造体
	public struct stSettingInfo
	{
		/// <summary>
		/// Callback for a click on an unlocked section item; OnButtonEvent invokes it.
		/// </summary>
		public OnListClick func_list;
		public void Set( stSettingInfo info ) { this.func_list = info.func_list; }
		public void Clear() { this.func_list = null; }
	}

	public delegate void OnListClick( GameObject obj );

	public enum eLockType
	{
		Free = 0,
		DateLock,
		ClearLock,
		SecretLock
	}

	public struct stQuestSectionUserInfo
	{
		public enum eProgress
		{
			New = 0,
			Clear,
			Complete,
			Etc
		}

		public AppQuestMasterData quest_section_master;
		public eProgress progress;
		public int clear_rank;
		public List<int> add_cond;
		public eLockType lock_type;
		public List<AppWaveMasterData> wave_master;

		/// <summary>
		/// Wave data is released first because it is looked up by the quest master's id, which is
		/// gone once the master is cleared. GetQuestSectionProgressList put both entries into the
		/// cache.
		/// </summary>
		public void Clear()
		{
			if( wave_master != null )
			{
				AppMasterDataCache.Instance().DeleteWaveMasterDataList(
						-1, this.quest_section_master.GetId() );
				wave_master = null;
			}

			if( quest_section_master != null )
			{
				AppMasterDataCache.Instance().DeleteQuestMasterData(
						this.quest_section_master.GetId() );
				quest_section_master = null;
			}

			progress = eProgress.New;
			clear_rank = 0;
			add_cond = null;
			lock_type = eLockType.Free;
		}
	}
	/// <summary>
	/// Priorities inside the section button group: ChangeView for the view-change button, and Item
	/// as the offset passed for section items.
	/// </summary>
	enum eButtonPrio
	{
		ChangeView = 0,
		Item = 1,
	}

	[SerializeField] aeNGUISpriteExtend		THEME_LEFT_SPRITE;			// 装飾Spite
	[SerializeField] aeNGUISpriteExtend		THEME_LINE_SPRITE;			// 装飾Spite
	[SerializeField] aeNGUISpriteExtend		THEME_RIGHT_SPRITE;			// 装飾Spite
	[SerializeField] aeNGUILabelExtend		THEME_LABEL;				// 装飾Label
	[SerializeField] GameObject				LIST_PANEL;					// リストパネル
	[SerializeField] GameObject				SCROLL_BAR;					// スクロールバー
	[SerializeField] GameObject				LIST;						// クエスト一覧UITableView
	[SerializeField] GameObject				CHANGE_VIEW_BUTTON;			// クエスト表示切替ボタン
	[SerializeField] AppQuestBargainComponent	BARGAIN;				// バーゲンUI

	private AppMenuQuestSectionItemInterface	m_interface;			// ListInterface
	private AppQuestChMasterData				m_quest_chapter_data;	// パネに表示するデータ
	private AppMenuQuestSectionComponent.stSettingInfo 					// 設定情報
												m_setting_info;
	private AppMenuQuestSectionItemComponent.eViewType					// 表示の形式
												m_type;					
	/// <summary>
	/// Elapsed time fed to item animations; it restarts while the list is empty.
	/// </summary>
	private float								m_timer;				// タイマー

	//========================
	// Public Method
	//========================
	// 解放
	public override void OnDestroy()
	{
		base.OnDestroy();

		if( m_interface != null ) { m_interface.Dispose(); m_interface = null; }
		m_quest_chapter_data = null;
		m_setting_info.Clear();
	}

	// クエスト更新
	public void Release()
	{
		if( LIST != null )
		{
			aeUITableViewComponent table = LIST.GetComponent<aeUITableViewComponent>();
			if( table != null )
			{
				// Always passes true for the flag that ResetList leaves to its caller.
				table.Reset( true );
			}
		}
	}
	
	public void Initialize( AppMenuQuestSectionComponent.stSettingInfo info ) { m_setting_info.Set( info ); }

	/**
	 * ボタンのイベントの初期化
	 */
	public void InitializeButtonEvent()
	{
		// OnButtonEvent is the group's handler. The view-change button is registered only if it is
		// assigned.
		AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.QuestSelSection, OnButtonEvent, null, 0.6f );
		if( CHANGE_VIEW_BUTTON != null ) { AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.QuestSelSection,
			(int)eButtonPrio.ChangeView, CHANGE_VIEW_BUTTON ); }
	}

	/**
	 * ボタンイベントの削除
	 */
	public void DeleteButtonEvent()
	{
		AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.QuestSelSection );
	}

	/**
	 * ボタンのイベント
	 */
	private void OnButtonEvent( GameObject obj )
	{
		// Toggles between Default and Condition. Update applies the new type to the items on its
		// next run.
		if( obj.Equals( CHANGE_VIEW_BUTTON ) )
		{
			switch( m_type )
			{
			case AppMenuQuestSectionItemComponent.eViewType.Default:
				{
					m_type = AppMenuQuestSectionItemComponent.eViewType.Condition;
				}break;
			case AppMenuQuestSectionItemComponent.eViewType.Condition:
				{
					m_type = AppMenuQuestSectionItemComponent.eViewType.Default;
				}break;
			}
		}

		// Section items are matched by name rather than by reference, so any clicked object whose
		// name contains SectionList and that has an item component is handled here.
		if( obj.name.Contains( "SectionList" ) )
		{
			AppMenuQuestSectionItemComponent itemComponent = obj.GetComponent<AppMenuQuestSectionItemComponent>();
			if( itemComponent != null )
			{
				AppMenuQuestComponent.stSectionInfo information = itemComponent.GetSectionInfo();

				if( information.userInfo.lock_type == AppMenuQuestSectionComponent.eLockType.Free )
				{
					// func_list must have been set through Initialize before a free section is
					// clicked.
					m_setting_info.func_list( obj );
				}
				else
				{
					// Any lock type other than Free shows an OK message box instead of opening the
					// section.
					AppMessageBox.ShowOK( string.Empty, "ロックされています",
						new AppMessageBox.stButton( OnEndPopupLockSection, AppMessageBox.stButton.eType.OK, false ),
						new AppMessageBox.stBoxState( "ScaleStart", true ) );
				}
			}
		}
	}

	/**
	 * オブジェクトを存在させるかのセット
	 */
	public void SetActiveObect( bool active )
	{
		base.SetActive( active );
		// The button group is enabled only while the object is active.
		AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.QuestSelSection, active );
	}

	/**
	 * 表示形式切り替えボタンを非表示にする
	 */
	public void HideChangeViewButton() { CHANGE_VIEW_BUTTON.SetActive( false ); }

	/**
	 * バーゲンタイムを非表示にする
	 */
	public void HideBargain() { BARGAIN.SetActive( false ); }

	/**
	 * セクションクエストの進行情報を取得
	 */
	public static aeList<stQuestSectionUserInfo> GetQuestSectionProgressList( int quest_type, int chapter_id )
	{
		AppUserData userData = AppApplicationManager.GetUserDataInstance();
		aeList<stQuestSectionUserInfo> list = new aeList<stQuestSectionUserInfo>( 32 );

		// 対象のクエスト情報を取り出す
		List<AppQuestMasterData> q_list = AppDataUtil.QueryQuestMasterDataList(
				-1, quest_type, chapter_id );
		List<AppQuestUserData> q_progress = userData.GetQuestList();

		DateTime date_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();

		// 後ろから見ていく
		q_list.Reverse();
		// The master list was reversed just above, so the result holds sections in the reverse of
		// the query order.
		for( int i = 0;i < q_list.Count;i++ )
		{
			AppMenuQuestSectionComponent.eLockType lock_type = IsSectionLock( q_list[i], q_progress, date_time );
			// Locked sections are left out, and their master data is disposed at once.
			if( lock_type == eLockType.Free )
			{
				stQuestSectionUserInfo info = new stQuestSectionUserInfo();
				info.quest_section_master = q_list[i];
				info.progress = stQuestSectionUserInfo.eProgress.New;
				info.lock_type = lock_type;

				for( int j = 0;j < q_progress.Count;j++ )
				{
					// For a matching record, a non-zero new mark gives New. Otherwise, a non-zero
					// clear rank gives Complete when every additional-condition flag is non-zero
					// (or there are none) and Clear when any flag is 0, and a zero clear rank
					// gives Etc. With no matching record the section stays New, with rank 0 and no
					// conditions.
					if( q_progress[j].GetQuestId() == q_list[i].GetId() )
					{
						if( q_progress[j].GetNewMark() == 0 )
						{
							if( q_progress[j].GetClearRank() != 0 )
							{
								bool is_complete = true;
								for( int k = 0;k < q_progress[j].GetAddcondCompStats().Count;k++ )
								{
									if( q_progress[j].GetAddcondCompStats()[k] == 0 )
									{
										is_complete = false;
										break;
									}
								}
								info.progress = is_complete ? stQuestSectionUserInfo.eProgress.Complete : stQuestSectionUserInfo.eProgress.Clear;
							}
							else
							{
								info.progress = stQuestSectionUserInfo.eProgress.Etc;
							}
						}
						else
						{
							info.progress = stQuestSectionUserInfo.eProgress.New;
						}

						info.add_cond = q_progress[j].GetAddcondCompStats();

						// クエストランク
						info.clear_rank = q_progress[j].GetClearRank();
						break;
					}
				}

				//ウェーブ数取得
				AppMasterDataCache.Instance().SetQuestMasterData( info.quest_section_master );
				info.wave_master = AppMasterDataCache.Instance().GetWaveMasterDataList(
						-1, info.quest_section_master.GetId() );
				list.Add( info );
			}
			else
			{
				AppDataUtil.DisposeData( q_list[i] );
			}
		}

		return list;
	}

	/**
	 * クエストのオープン、クローズ期間外なら待機しているかの判定
	 */
	public static eLockType IsSectionLock( AppQuestMasterData quest_master,
		List<AppQuestUserData> progress, DateTime date_time )
	{
		// 公開日を超えているか
		if( quest_master.GetPublishType() == (int)AppDataConst.ePublishType.UseExpiration )
		{
			// Only UseExpiration quests are date-checked, and an empty date skips that bound. A
			// quest is DateLock before its publish date or after its close date, compared with the
			// presumed server time passed in.
			if( quest_master.GetPublishDate() != string.Empty )
			{
				DateTime publish_date = AppModuleDateTimeHelper.GetDateTime( quest_master.GetPublishDate() );
				if( publish_date > date_time ) { return eLockType.DateLock; }
			}
			if( quest_master.GetCloseDate() != string.Empty )
			{
				DateTime close = AppModuleDateTimeHelper.GetDateTime( quest_master.GetCloseDate() );
				if( close < date_time ) { return eLockType.DateLock; }
			}
		}

		// クリア条件クエストがクリアされているか
		List<int> clear_condition = quest_master.GetOpenCondQuestIds();
		for( int i = 0;i < clear_condition.Count;i++ )
		{
			// A condition id of 0 is ignored.
			if( clear_condition[i] == 0 ) { continue; }
			int index = -1;
			for( int j = 0;j < progress.Count;j++ )
			{
				// Only a progress record with a non-zero clear rank counts as clearing the
				// required quest; if none is found, the section is ClearLock.
				if( clear_condition[i] == progress[j].GetQuestId() &&
					progress[j].GetClearRank() != 0 )
				{
					index = j;
					break;
				}
			}
			if( index == -1 ) { return eLockType.ClearLock; }
			if( quest_master.GetSecretQuestType() == (int)AppDataConst.eSecretQuestFlg.None &&
				progress[index].GetClearRank() == 0 )
			{
				return eLockType.ClearLock;
			}
			// A secret quest stays SecretLock while the required quest has been cleared only at
			// rank C.
			if( quest_master.GetSecretQuestType() == (int)AppDataConst.eSecretQuestFlg.Secret &&
				progress[index].GetClearRank() == (int)AppDataConst.eClearRank.C )
			{
				return eLockType.SecretLock;
			}
		}

		// The result is Free only when every date check and open-condition check passes.
		return eLockType.Free;
	}
	
	//------------------
	// ゲッター
	//------------------
	public AppQuestChMasterData GetQuestChMasterData() { return m_quest_chapter_data; }
	public GameObject GetListObject() { return LIST; }


	//------------------
	// セッター
	//------------------
	/**
	 * リストのリセット
	 */
	public void ResetList( bool isCacheClear )
	{
		// LIST must be assigned, and the table view component is fetched on each call.
		aeUITableViewComponent table = LIST.GetComponent<aeUITableViewComponent>();
		if( table == null ) { return; }

		table.Reset( isCacheClear );
	}

	/**
	 * データのセット
	 */
	public void SetQuestData( AppQuestChMasterData quest )
	{
		m_quest_chapter_data = quest;
		THEME_LABEL.text = quest.GetName();

		// 装飾品の色のセット
		switch( quest.GetQuestType() )
		{
		// Theme sprites are chosen by quest type, and any other type keeps the sprites already
		// set.
		case (int)AppDataConst.eQuestType.Event:
			{
				THEME_LEFT_SPRITE.spriteName = "uhe_chs1";
				THEME_LINE_SPRITE.spriteName = "uhe_chs2";
				THEME_RIGHT_SPRITE.spriteName = "uhe_chs1";
			} break;
		case (int)AppDataConst.eQuestType.Special:
			{
				THEME_LEFT_SPRITE.spriteName = "uhe_chi1";
				THEME_LINE_SPRITE.spriteName = "uhe_chi2";
				THEME_RIGHT_SPRITE.spriteName = "uhe_chi1";
			} break;
		case (int)AppDataConst.eQuestType.Story:
			{
				THEME_LEFT_SPRITE.spriteName = "uhe_chp1";
				THEME_LINE_SPRITE.spriteName = "uhe_chp2";
				THEME_RIGHT_SPRITE.spriteName = "uhe_chp1";
			} break;
		}
		THEME_LABEL.text = quest.GetName();
		// The view-change button is shown again, and the bargain banner and list position are
		// refreshed for this chapter.
		CHANGE_VIEW_BUTTON.SetActive( true );
		InitBargain();
	}

	//===============
	// Unity
	//===============
	/**
	 * 更新
	 */
	private void Update()
	{
		// Nothing runs until SetQuestList has created the interface.
		if( LIST == null || m_interface == null ){ return; }

		// 中身が無ければする必要なし
		if( m_interface == null ) { return; }
		// While the table is empty, the timer restarts every frame, so it only ever holds the last
		// frame's delta.
		if( m_interface.GetTableItemCount(
			aeGameObject.GetComponent<aeUITableViewComponent>( LIST ) ) <= 0 )
		{
			m_timer = 0.0f;
		}

		m_timer += aeUnityEngine.aeTime.GetDeltaTime();
		AppMenuQuestListItemStateComponent[] states =
			aeGameObject.GetComponents<AppMenuQuestListItemStateComponent>( LIST );
		if( states != null )
		{
			for( int i = 0;i < states.Length;i++ )
			{
				// Every item state component and every section item gets the same timer, which
				// keeps their animations in step; section items also receive the current view
				// type.
				states[i].Execution( m_timer );
			}
		}
		AppMenuQuestSectionItemComponent[] items =
			aeGameObject.GetComponents<AppMenuQuestSectionItemComponent>( LIST );
		if( items != null )
		{
			for( int i = 0;i< items.Length;i++ )
			{
				items[i].Execution( m_type );
				items[i].UpdateDiamondAnimation( m_timer );
			}
		}
	}

	// クエストセクションデータ一次update
	public bool SetQuestList( aeList<AppMenuQuestComponent.stSectionInfo> sections, aeUITableViewTween.OnTweenEnd tween_func )
	{
		// Returns false and changes nothing for a null or empty list.
		if( ( sections == null ) || ( sections.GetCount() <= 0 ) ) { return false; }
		// The interface is created on the first call and reused on later calls.
		if( m_interface == null ) { m_interface = new AppMenuQuestSectionItemInterface(); }
		AppUIHelper.InitReuseTableViewParam( aeGameObject.GetComponent<aeUITableViewComponent>(LIST) );
		// Each new list starts in the default view.
		m_type = AppMenuQuestSectionItemComponent.eViewType.Default;
		// Item is passed as the priority offset for section buttons, which keeps them apart from
		// ChangeView.
		m_interface.SetSectionInfo( (int)eButtonPrio.Item, sections );

		aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
		setting.target = m_interface;
		setting.on_tween_end = tween_func;
		aeGameObject.GetComponent<aeUITableViewComponent>( LIST ).Initialize( setting, true );
		// The vertical scroll bar starts fully transparent.
		aeGameObject.GetComponent<aeUITableViewComponent>( LIST ).verticalScrollBar.alpha = 0.0f;
		return true;
	}

	private void OnEndPopupLockSection()
	{
	}

	/**
	 * バーゲン情報の初期化
	 */
	private void InitBargain()
	{
		AppQuestChMasterBargainData barginData = null;
		// Checks up to five bargain slots and takes the first non-null slot for which
		// CheckPlayDate is false on its start date and true on its end date.
		for( int i = 0;i < 5;i++ )
		{
			if( m_quest_chapter_data.GetQuestChMasterBargainData( i ) == null ) { continue; }
			if( !CheckPlayDate( m_quest_chapter_data.GetQuestChMasterBargainData( i ).GetBargainDateStart() ) &&
				CheckPlayDate( m_quest_chapter_data.GetQuestChMasterBargainData( i ).GetBargainDateEnd() ) )
			{
				barginData = m_quest_chapter_data.GetQuestChMasterBargainData( i );
				break;
			}
		}
		
		// With a bargain, the list panel and scroll bar sit 40 units lower (-190 and -170) than
		// without one (-150 and -130). The scroll bar keeps its x position in both cases.
		if( barginData != null )
		{
			aeGameObject.SetLocalPosition( LIST_PANEL, new Vector3( 0, -190, 0 ) );
			aeGameObject.SetLocalPosition( SCROLL_BAR, new Vector3( aeGameObject.GetLocalPosition(SCROLL_BAR).x, -170, 0 ) );
		}
		else
		{
			aeGameObject.SetLocalPosition( LIST_PANEL, new Vector3( 0, -150, 0 ) );
			aeGameObject.SetLocalPosition( SCROLL_BAR, new Vector3( aeGameObject.GetLocalPosition(SCROLL_BAR).x, -130, 0 ) );
		}
		// Receives null when no slot matched.
		BARGAIN.InitBargainData( barginData );
	}

	/**
	 * アプリケーション一時停止からの復帰処理
	 */
	private void OnApplicationPause( bool state )
	{
		if( !state )
		{
		}
	}

	/**
	 * 日付の確認
	 */
	private bool CheckPlayDate( string date )
	{
		// True only when the millisecond difference from CalcDiffDateTime is strictly positive; a
		// difference of zero gives false.
		if( AppModuleDateTimeHelper.CalcDiffDateTime( date, false ).TotalMilliseconds > 0 ){ return true; }
		return false;
	}
}
