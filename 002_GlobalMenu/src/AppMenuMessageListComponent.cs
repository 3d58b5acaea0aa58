/*
 * Runs a two-tab list: the Info tab shows published news rows, and the Message tab shows the
 * user's messages plus a button that claims every unread one at once. Initialize copies the detail
 * callbacks, creates both table interfaces on first use and opens the requested tab. ChangeTab
 * shows one table, rebuilds its rows and refreshes the tab styles and new-marks through UpdateTab.
 * Presses reach OnTabEvent and OnListEvent only through the two button groups that
 * InitializeButtonEventGroup registers, and they are handed on to the callbacks in m_setting_info.
 * After a claim, ReLoadMessage writes the changed entries back into m_message_list and into any
 * row objects that exist.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * お知らせメニューの一覧（お知らせタブ・メッセージタブ）.
 */
public class AppMenuMessageListComponent : aeMonoBehaviourBase
{
	//!< タブ.
	public enum eTabMode
	{
		Info = 0,		//! お知らせ.
		Message,		//! メッセージ（プレゼント）.
		/// <summary>
		/// Max is the tab count. TAB_BUTTONS and TAB_NEW_ICONS are indexed by these values, and
		/// OnTabEvent casts an array index back to a tab, so both arrays must follow this order.
		/// </summary>
		Max
	}

	//!< 一覧のメッセージ情報.
	public struct stPresentInfo
	{
		/// <summary>
		/// LoadMessage fills only message, so atlas stays null on the entries this class builds.
		/// </summary>
		public AppMsgUserData	message;	//! メッセージ.
		public UIAtlas			atlas;		//! 添付アイテムのアトラス.

		//	開放.
		public void Clear()
		{
			this.message	= null;
			this.atlas		= null;
		}
	}

	//!< お知らせ詳細コール.
	public delegate void OnInfoDetail( int index, AppNewsMasterData data );
	//!< メッセージ詳細コール.
	public delegate void OnMessageDetail( int index, stPresentInfo data );
	//!< まとめて受け取りコール.
	public delegate void OnLumpMessageDetail( int[] index, stPresentInfo[] data );

	//!< 設定情報.
	public struct stSettingInfo
	{
		public OnInfoDetail			info_detail;
		public OnMessageDetail		message_detail;
		public OnLumpMessageDetail	lump_message_detail;

		/// <summary>
		/// Replaces all three callbacks at once; a null delegate in the source struct makes the
		/// matching press a no-op in OnListEvent.
		/// </summary>
		public void Set( stSettingInfo info )
		{
			this.info_detail			= info.info_detail;
			this.message_detail			= info.message_detail;
			this.lump_message_detail	= info.lump_message_detail;
		}

		public void Clear()
		{
			this.info_detail			= null;
			this.message_detail			= null;
			this.lump_message_detail	= null;
		}
	}

	// ボタングループ（AppBtnEventGpPri.ePri.MessageListTab / MessageList）.
	private const int BUTTON_GROUP_TAB	= (int)AppBtnEventGpPri.ePri.MessageListTab;
	/// <summary>
	/// Tabs and list rows live in separate groups, so TutorialEnd can disable each one and Release
	/// can delete each one.
	/// </summary>
	private const int BUTTON_GROUP_LIST	= (int)AppBtnEventGpPri.ePri.MessageList;
	// 一覧の行はまとめて受け取りボタンの後に登録する.
	private const int LUMP_BUTTON_PRIO	= 0;
	/// <summary>
	/// The lump button is registered under LUMP_BUTTON_PRIO in the list group, and ITEM_PRIO_OFFSET
	/// is handed to both list interfaces as their starting value, which keeps the rows off id 0.
	/// </summary>
	private const int ITEM_PRIO_OFFSET	= 1;
	// お知らせの表示件数.
	private const int NEWS_LIMIT		= 70;

	/// <summary>
	/// Set in the inspector; each tab button's array index is the tab value it switches to.
	/// </summary>
	[SerializeField]
	private GameObject[]			TAB_BUTTONS;		//! タブボタン（eTabMode順）.
	[SerializeField]
	private GameObject[]			TAB_NEW_ICONS;		//! タブの新着マーク（eTabMode順）.
	[SerializeField]
	private aeUITableViewComponent	INFO_TABLE;			//! お知らせ一覧.
	[SerializeField]
	private aeUITableViewComponent	MESSAGE_TABLE;		//! メッセージ一覧.
	[SerializeField]
	private GameObject				LUMP_BUTTON;		//! まとめて受け取り.

	/// <summary>
	/// Holds copies of the callbacks from Initialize, cleared again by Release.
	/// </summary>
	private stSettingInfo				m_setting_info;
	private eTabMode					m_tab			= eTabMode.Info;
	private AppMenuInfoListInterface	m_info_interface;
	private AppMenuMessageListInterface	m_message_interface;
	/// <summary>
	/// Null until the Message tab is first loaded; each entry's position matches its row index in
	/// MESSAGE_TABLE, which ReLoadMessage and GetUnreadIndexList rely on.
	/// </summary>
	private List<stPresentInfo>			m_message_list;
	/// <summary>
	/// Once true, both button handlers ignore every press; only Release sets it back to false.
	/// </summary>
	private bool						m_is_tutorial_end	= false;

	/// <summary>
	/// Release runs here as well, so the groups are deleted and the interfaces disposed even if no
	/// caller released them first.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		this.Release();
	}

	/**
	 * 開放.
	 */
	public void Release()
	{
		// The null checks let Release run again after a previous call without disposing an
		// interface twice.
		this.DeleteButtonEventGroup();
		this.m_setting_info.Clear();
		if( this.m_info_interface != null ){
			this.m_info_interface.Dispose();
			this.m_info_interface = null;
		}
		if( this.m_message_interface != null ){
			this.m_message_interface.Dispose();
			this.m_message_interface = null;
		}
		this.m_message_list		= null;
		this.m_is_tutorial_end	= false;
	}

	/**
	 * ボタンイベントグループの生成.
	 */
	public void InitializeButtonEventGroup()
	{
		// Tab buttons are registered with their array index as the id.
		AppButtonEventManager.Instance().CreateGroup( BUTTON_GROUP_TAB, this.OnTabEvent, null, 0.6f );
		for( int i = 0; i < TAB_BUTTONS.Length; i++ ){
			AppButtonEventManager.Instance().RegistButton( BUTTON_GROUP_TAB, i, TAB_BUTTONS[i] );
		}
		AppButtonEventManager.Instance().CreateGroup( BUTTON_GROUP_LIST, this.OnListEvent, null, 0.6f );
		AppButtonEventManager.Instance().RegistButton( BUTTON_GROUP_LIST, LUMP_BUTTON_PRIO, LUMP_BUTTON );
	}

	/**
	 * ボタンイベントグループの破棄.
	 */
	public void DeleteButtonEventGroup()
	{
		AppButtonEventManager.Instance().DeleteGroup( BUTTON_GROUP_TAB );
		AppButtonEventManager.Instance().DeleteGroup( BUTTON_GROUP_LIST );
	}

	/**
	 * 初期化.
	 */
	public void Initialize( stSettingInfo info, int tab )
	{
		this.m_setting_info.Set( info );

		// The interfaces are created once and reused by later Initialize calls until Release
		// disposes them.
		if( this.m_info_interface == null ){
			this.m_info_interface = new AppMenuInfoListInterface();
		}
		if( this.m_message_interface == null ){
			this.m_message_interface = new AppMenuMessageListInterface();
		}

		this.SetActive( true );
		// The int is cast straight to a tab, so 0 opens Info and 1 opens Message.
		this.ChangeTab( ( eTabMode )tab );
	}

	/**
	 * タブ切り替え.
	 */
	private void ChangeTab( eTabMode tab )
	{
		this.m_tab = tab;

		aeGameObject.SetActive( INFO_TABLE.gameObject, tab == eTabMode.Info );
		aeGameObject.SetActive( MESSAGE_TABLE.gameObject, tab == eTabMode.Message );
		// The lump button is shown only on the Message tab, beside the message table.
		aeGameObject.SetActive( LUMP_BUTTON, tab == eTabMode.Message );

		if( tab == eTabMode.Info ){
			this.LoadInfo();
		} else {
			this.LoadMessage();
		}
		// False only refreshes styles and marks; true would call back into ChangeTab.
		this.UpdateTab( false );
	}

	/**
	 * お知らせ一覧を作る（公開中のもの）.
	 */
	private void LoadInfo()
	{
		List<AppNewsMasterData> list = AppDataUtil.QueryNewsMasterDataList(
			-1, NEWS_LIMIT, AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString( "yyyy-MM-dd HH:mm:ss" ) );

		// 見たお知らせの最新IDを保存（新着マーク用）.
		int last_id = AppLocalDataContainer.GetInstance().GetNewsIndex();
		// last_id becomes the largest of the stored index and every listed id. For example, stored
		// 10 and ids 8, 12, 11 give 12, so opening this tab clears the Info new-mark in IsNewInfo.
		for( int i = 0; i < list.Count; i++ ){
			if( list[i].GetId() > last_id ){
				last_id = list[i].GetId();
			}
		}
		AppLocalDataContainer.GetInstance().SetNewsIndex( last_id );

		this.m_info_interface.SetInfo( ITEM_PRIO_OFFSET, list );
		aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
		setting.target = this.m_info_interface;
		INFO_TABLE.Initialize( setting, true );
	}

	/**
	 * メッセージ一覧を作る.
	 */
	private void LoadMessage()
	{
		// A fresh list replaces the old one on every load, so the row indices always match the
		// table just built from it.
		this.m_message_list = new List<stPresentInfo>();
		List<AppMsgUserData> msg_list = AppApplicationManager.GetMsgUserListInstance();
		if( msg_list != null ){
			for( int i = 0; i < msg_list.Count; i++ ){
				stPresentInfo present = new stPresentInfo();
				present.message = msg_list[i];
				this.m_message_list.Add( present );
			}
		}
		this.m_message_interface.SetMessage( ITEM_PRIO_OFFSET, this.m_message_list );
		aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
		setting.target = this.m_message_interface;
		MESSAGE_TABLE.Initialize( setting, true );
		// The claim button is enabled only while at least one entry is unread.
		AppModuleSpriteHelper.SetButtonActive( LUMP_BUTTON, this.GetUnreadIndexList().Count > 0 );
	}

	/**
	 * 読んだメッセージを一覧に戻す.
	 */
	public void ReLoadMessage( int[] table_view_index, stPresentInfo[] data, bool initialize_list )
	{
		// A full rebuild is done only when the Message tab is open; on the Info tab only the tab
		// marks are refreshed, and the list is rebuilt the next time ChangeTab opens Message.
		if( initialize_list || this.m_message_list == null ){
			if( this.m_tab == eTabMode.Message ){
				this.LoadMessage();
			}
			this.UpdateTab( false );
			return;
		}

		// Indices and data are paired by position, the loop stops at the shorter array, and
		// out-of-range indices are skipped. A row whose object GetItemObject does not return gets
		// only its list entry updated.
		for( int i = 0; i < table_view_index.Length && i < data.Length; i++ ){
			int index = table_view_index[i];
			if( index < 0 || index >= this.m_message_list.Count ){
				continue;
			}
			this.m_message_list[index] = data[i];
			GameObject obj = MESSAGE_TABLE.GetItemObject( index );
			if( obj != null ){
				aeGameObject.GetComponent<AppMenuInfoMessageComponent>( obj ).SetData( data[i] );
			}
		}
		AppModuleSpriteHelper.SetButtonActive( LUMP_BUTTON, this.GetUnreadIndexList().Count > 0 );
		this.UpdateTab( false );
	}

	/**
	 * タブの新着マークを最新に.
	 */
	public void UpdateTab( bool reload )
	{
		// ChangeTab ends with UpdateTab(false), so a reload refreshes the marks exactly once.
		if( reload ){
			this.ChangeTab( this.m_tab );
			return;
		}

		for( int i = 0; i < TAB_BUTTONS.Length; i++ ){
			// The current tab's button gets false and every other tab's gets true.
			AppModuleSpriteHelper.SetActiveButtonStyle( TAB_BUTTONS[i], i != ( int )this.m_tab );
		}
		// New-marks are optional; the length checks allow fewer icons than tabs.
		if( TAB_NEW_ICONS == null ){
			return;
		}
		if( TAB_NEW_ICONS.Length > ( int )eTabMode.Info ){
			aeGameObject.SetActive( TAB_NEW_ICONS[( int )eTabMode.Info], this.IsNewInfo() );
		}
		if( TAB_NEW_ICONS.Length > ( int )eTabMode.Message ){
			aeGameObject.SetActive( TAB_NEW_ICONS[( int )eTabMode.Message], this.IsNewMessage() );
		}
	}

	/**
	 * チュートリアル（プレゼント）終了：一覧の操作を止める.
	 */
	public void TutorialEnd()
	{
		// The groups are disabled here, and the flag also makes both handlers return early.
		this.m_is_tutorial_end = true;
		AppButtonEventManager.Instance().SetEnableGroup( BUTTON_GROUP_TAB, false );
		AppButtonEventManager.Instance().SetEnableGroup( BUTTON_GROUP_LIST, false );
	}

	//-----------------------------------------------------//
	private bool IsNewInfo()
	{
		// Runs the same query as LoadInfo and reports new when any listed id is above the stored
		// index; each fetched row is passed to DisposeData once read.
		int index = AppLocalDataContainer.GetInstance().GetNewsIndex();
		List<AppNewsMasterData> list = AppDataUtil.QueryNewsMasterDataList(
			-1, NEWS_LIMIT, AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString( "yyyy-MM-dd HH:mm:ss" ) );
		bool is_new = false;
		for( int i = 0; i < list.Count; i++ ){
			if( list[i].GetId() > index ){
				is_new = true;
			}
			AppDataUtil.DisposeData( list[i] );
		}
		return is_new;
	}

	private bool IsNewMessage()
	{
		// Reads the global message list rather than m_message_list, so the Message new-mark is
		// correct before that tab is ever opened.
		List<AppMsgUserData> msg_list = AppApplicationManager.GetMsgUserListInstance();
		if( msg_list == null ){
			return false;
		}
		for( int i = 0; i < msg_list.Count; i++ ){
			if( msg_list[i].GetIsRead() == 0 ){
				return true;
			}
		}
		return false;
	}

	//! 未読（受け取っていない）メッセージの一覧の位置.
	private List<int> GetUnreadIndexList()
	{
		// Returns positions in m_message_list, skipping entries with no message. For example, read
		// flags 1, 0, 0 give 1 and 2; a null list gives an empty result.
		List<int> result = new List<int>();
		if( this.m_message_list == null ){
			return result;
		}
		for( int i = 0; i < this.m_message_list.Count; i++ ){
			if( this.m_message_list[i].message != null && this.m_message_list[i].message.GetIsRead() == 0 ){
				result.Add( i );
			}
		}
		return result;
	}

	//-----------------------------------------------------//
	private void OnTabEvent( GameObject obj )
	{
		if( this.m_is_tutorial_end ){
			return;
		}
		// A press on the tab that is already open is ignored, with no sound or reload.
		for( int i = 0; i < TAB_BUTTONS.Length; i++ ){
			if( obj != TAB_BUTTONS[i] || i == ( int )this.m_tab ){
				continue;
			}
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeOk );
			this.ChangeTab( ( eTabMode )i );
			break;
		}
	}

	private void OnListEvent( GameObject obj )
	{
		if( this.m_is_tutorial_end ){
			return;
		}

		// まとめて受け取り.
		if( obj == LUMP_BUTTON ){
			List<int> unread = this.GetUnreadIndexList();
			if( unread.Count <= 0 || this.m_setting_info.lump_message_detail == null ){
				return;
			}
			// data is filled in the same order as unread, so the callback gets two parallel
			// arrays, which is the pairing ReLoadMessage expects back.
			stPresentInfo[] data = new stPresentInfo[unread.Count];
			for( int i = 0; i < unread.Count; i++ ){
				data[i] = this.m_message_list[unread[i]];
			}
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeOk );
			this.m_setting_info.lump_message_detail( unread.ToArray(), data );
			return;
		}

		// Which row component is looked up depends on the open tab, and the index passed on is
		// that row's index in the visible table.
		if( this.m_tab == eTabMode.Info ){
			AppMenuInfoListComponent row = aeGameObject.GetComponent<AppMenuInfoListComponent>( obj );
			if( row == null || this.m_setting_info.info_detail == null ){
				return;
			}
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeOk );
			this.m_setting_info.info_detail( INFO_TABLE.GetIndex( obj ), row.GetNewsData() );
		} else {
			AppMenuInfoMessageComponent row = aeGameObject.GetComponent<AppMenuInfoMessageComponent>( obj );
			if( row == null || this.m_setting_info.message_detail == null ){
				return;
			}
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeOk );
			this.m_setting_info.message_detail( MESSAGE_TABLE.GetIndex( obj ), row.GetMsgData() );
		}
	}
}
