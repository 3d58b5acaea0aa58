/*
 * Sets up the game's room navigation on top of aeRoomManager. Initialize registers connectors,
 * each pairing a connector id with a target room id and a force level. CreateRoom turns a room id
 * into a new room object and stamps that id on it. Separately, a static field holds one pending
 * scene request: ChangeScene stores it, and the next Execution call sends it to the scene manager
 * and clears it. Initialize must run before any connector can be found in the list, because this
 * is the only place the list is filled here.
 */
using UnityEngine;

/// <summary>
/// aeRoomManager 派生クラス（ このソース内で、aeRoomManagerからの継承をすべて記述しています ）
/// </summary>
public class AppRoomManager
	: aeRoomManager
{
	//--------------------------------------------------------------------------------------
	//
	// Public Static members
	//
	//--------------------------------------------------------------------------------------
	// connector_id
	public const int CONNECTOR_ID_TO_TITLE						= (1)	;
	public const int CONNECTOR_ID_TO_MY_PAGE					= (2)	;
	public const int CONNECTOR_ID_TO_UNIT_ABILITY				= (3)	;
	public const int CONNECTOR_ID_TO_QUEST						= (4)	;
	public const int CONNECTOR_ID_TO_GASHA						= (5)	;
	public const int CONNECTOR_ID_TO_SHOP						= (6)	;
	public const int CONNECTOR_ID_TO_ETC_MENU					= (7)	;
	public const int CONNECTOR_ID_TO_CHARACTER_LIST_DETAIL		= (8)	;
	public const int CONNECTOR_ID_TO_CHARACTER_DETAIL			= (9)	;
	public const int CONNECTOR_ID_TO_ABILITY_LIST_DETAIL		= (10)	;
	public const int CONNECTOR_ID_TO_DECK_EDIT					= (11)	;
	public const int CONNECTOR_ID_TO_CHARACTER_UPGRADE			= (12)	;
	public const int CONNECTOR_ID_TO_SELL_MENU					= (13)	;
	public const int CONNECTOR_ID_TO_LIMIT_BREAK				= (14)	;
	public const int CONNECTOR_ID_TO_PIECE_MENU					= (15)	;
	public const int CONNECTOR_ID_TO_CHANGE_TO_ABILITY			= (16)	;
	public const int CONNECTOR_ID_TO_MESSAGE					= (17)	;
	public const int CONNECTOR_ID_TO_FRIEND_MENU				= (18)	;
	public const int CONNECTOR_ID_TO_TUTORIAL					= (19)	;
	public const int CONNECTOR_ID_TO_MAINTENANCE				= (20)	;
	public const int CONNECTOR_ID_TO_TRANS_MAINTENANCE			= (21)	;
	public const int CONNECTOR_ID_TO_CHARACTER_LIST_ABISET		= (22)	;
	public const int CONNECTOR_ID_TO_PVP_HOME					= (23)	;
	public const int CONNECTOR_ID_TO_TRANS_CAUTION				= (24)	;
	public const int CONNECTOR_ID_TO_TRANS_ANY_ROOM				= (25)	;
	public const int CONNECTOR_ID_TO_DISK_FULL					= (26)	;

	// room_id
	public const int ROOM_ID_TITLE						= (1)	;
	public const int ROOM_ID_MY_PAGE					= (2)	;
	/// <summary>
	/// Room ids are numbered apart from connector ids: from QUEST onward, each room id is one less
	/// than its connector id. For example, connector 4 leads to room 3, so the two sets of
	/// constants must not be swapped when calling ChangeRoom or CreateRoom.
	/// </summary>
	public const int ROOM_ID_QUEST						= (3)	;
	public const int ROOM_ID_GASHA						= (4)	;
	public const int ROOM_ID_SHOP						= (5)	;
	public const int ROOM_ID_ETC_MENU					= (6)	;
	public const int ROOM_ID_CHARACTER_LIST_DETAIL		= (7)	;
	public const int ROOM_ID_CHARACTER_DETAIL			= (8)	;
	public const int ROOM_ID_ABILITY_LIST_DETAIL		= (9)	;
	public const int ROOM_ID_DECK_EDIT					= (10)	;
	public const int ROOM_ID_CHARACTER_UPGRADE			= (11)	;
	public const int ROOM_ID_SELL_MENU					= (12)	;
	public const int ROOM_ID_LIMIT_BREAK				= (13)	;
	public const int ROOM_ID_PIECE_MENU					= (14)	;
	public const int ROOM_ID_CHANGE_TO_ABILITY			= (15)	;
	public const int ROOM_ID_MESSAGE					= (16)	;
	public const int ROOM_ID_FRIEND_MENU				= (17)	;
	public const int ROOM_ID_TUTORIAL					= (18)	;
	public const int ROOM_ID_MAINTENANCE				= (19)	;
	public const int ROOM_ID_TRANS_MAINTENANCE			= (20)	;
	public const int ROOM_ID_CHARACTER_LIST_ABISET		= (21)	;
	public const int ROOM_ID_PVP_HOME					= (22)	;
	public const int ROOM_ID_TRANS_CAUTION				= (23)	;
	public const int ROOM_ID_TRANS_ANY_ROOM				= (24)	;
	public const int ROOM_ID_DISK_FULL					= (25)	;

	//--------------------------------------------------------------------------------------
	//
	// Public methods
	//
	//--------------------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppRoomManager()
	{
	}

	//--------------------------------------------------------------------------------------
	//
	// base methods
	//
	//--------------------------------------------------------------------------------------
	/// <summary>
	/// 破棄
	/// </summary>
	public override void Dispose()
	{
		// Only forwards to the base class. The static pending scene request is not cleared here,
		// so a request made before Dispose still holds a value afterwards.
		base.Dispose();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize()
	{
		// 基底クラス
		base.Initialize();

		// コネクタ作成
		// ■ タイトル
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevel0 , CONNECTOR_ID_TO_TITLE	 			, ROOM_ID_TITLE ) ) ;
		// Every connector replaces the top room; level 0 connectors also clear the rooms below it.
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevel0 , CONNECTOR_ID_TO_MY_PAGE				, ROOM_ID_MY_PAGE ) ) ;
		// Maintenance, the transfer rooms and disk-full share ForceLevel0 with title and my page.
		// These are the connectors used to jump out of any menu depth.
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevel0 , CONNECTOR_ID_TO_MAINTENANCE			, ROOM_ID_MAINTENANCE ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevel0 , CONNECTOR_ID_TO_TRANS_MAINTENANCE	, ROOM_ID_TRANS_MAINTENANCE ) ) ;

		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevel0 , CONNECTOR_ID_TO_TRANS_CAUTION	, ROOM_ID_TRANS_CAUTION ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevel0 , CONNECTOR_ID_TO_TRANS_ANY_ROOM	, ROOM_ID_TRANS_ANY_ROOM ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevel0 , CONNECTOR_ID_TO_DISK_FULL			, ROOM_ID_DISK_FULL ) ) ;
		
		// ■ ステージ選択
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_QUEST					, ROOM_ID_QUEST ) ) ;
		// The eighteen in-menu screens are registered with ForceLevelNone instead of ForceLevel0.
		// Callers pass the connector id, not the room id: the My Page rooms call ChangeRoom with
		// CONNECTOR_ID_TO_TRANS_CAUTION (24), whose entry targets ROOM_ID_TRANS_CAUTION (23).
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_GASHA					, ROOM_ID_GASHA ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_SHOP					, ROOM_ID_SHOP ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_ETC_MENU				, ROOM_ID_ETC_MENU ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_CHARACTER_LIST_DETAIL	, ROOM_ID_CHARACTER_LIST_DETAIL ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_CHARACTER_DETAIL		, ROOM_ID_CHARACTER_DETAIL ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_ABILITY_LIST_DETAIL	, ROOM_ID_ABILITY_LIST_DETAIL ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_DECK_EDIT				, ROOM_ID_DECK_EDIT ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_CHARACTER_UPGRADE		, ROOM_ID_CHARACTER_UPGRADE ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_SELL_MENU				, ROOM_ID_SELL_MENU ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_LIMIT_BREAK			, ROOM_ID_LIMIT_BREAK ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_PIECE_MENU			, ROOM_ID_PIECE_MENU ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_CHANGE_TO_ABILITY		, ROOM_ID_CHANGE_TO_ABILITY ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_MESSAGE				, ROOM_ID_MESSAGE ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_FRIEND_MENU			, ROOM_ID_FRIEND_MENU ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_TUTORIAL				, ROOM_ID_TUTORIAL ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_CHARACTER_LIST_ABISET	, ROOM_ID_CHARACTER_LIST_ABISET ) ) ;
		m_room_connectors.Add( new aeRoomConnector( aeRoomManager.eConnectorType.ChangeRoom , aeRoomManager.eForceLevel.ForceLevelNone , CONNECTOR_ID_TO_PVP_HOME				, ROOM_ID_PVP_HOME ) ) ;
	}

	/// <summary>
	/// CreateRoom
	/// </summary>
	protected override aeRoomBase CreateRoom( int room_id )
	{
		// Errorチェック
		if( room_id == 0 )
		{
			// Id 0 skips the switch and takes whatever the base implementation returns. A nonzero
			// id that matches no case below leaves room null, which is what gets returned.
			return base.CreateRoom( room_id ) ;
		}

		// 初期化
		aeRoomBase room = null ;

		// ルームにあわせて Createするものを変更する
		switch( room_id )
		{
			// Each call constructs a fresh room object; nothing is cached between calls.
			// ROOM_ID_MY_PAGE builds AppRoomMyPageMenu, not AppRoomMyPage.
			case ROOM_ID_TITLE						: room = new AppRoomTitle() ; break ;
			case ROOM_ID_MY_PAGE					: room = new AppRoomMyPageMenu() ; break ;
			case ROOM_ID_QUEST						: room = new AppRoomQuest() ; break ;
			case ROOM_ID_GASHA						: room = new AppRoomGasha() ; break ;
			case ROOM_ID_SHOP						: room = new AppRoomShop() ; break ;
			case ROOM_ID_ETC_MENU					: room = new AppRoomEtc() ; break ;
			case ROOM_ID_CHARACTER_LIST_DETAIL		: room = new AppRoomCharacterListDetail() ; break ;
			case ROOM_ID_CHARACTER_DETAIL			: room = new AppRoomCharacterDetail() ; break ;
			case ROOM_ID_ABILITY_LIST_DETAIL		: room = new AppRoomAbilityListDetail() ; break ;
			case ROOM_ID_DECK_EDIT					: room = new AppRoomDeckEdit() ; break ;
			case ROOM_ID_CHARACTER_UPGRADE			: room = new AppRoomCharacterUpgrade() ; break ;
			case ROOM_ID_SELL_MENU					: room = new AppRoomSell() ;break;
			case ROOM_ID_LIMIT_BREAK				: room = new AppRoomLimitBreak() ;break;
			case ROOM_ID_PIECE_MENU					: room = new AppRoomPiece() ; break ;
			case ROOM_ID_CHANGE_TO_ABILITY			: room = new AppRoomChangeToAbility() ;break;
			case ROOM_ID_MESSAGE					: room = new AppRoomMessage() ;break;

			case ROOM_ID_FRIEND_MENU				: room = new AppRoomFriendMenu() ;break;
			case ROOM_ID_TUTORIAL					: room = new AppRoomTutorial() ;break;
			case ROOM_ID_MAINTENANCE				: room = new AppRoomMaintenance() ;break;
			case ROOM_ID_TRANS_MAINTENANCE			: room = new AppRoomTransMaintenance() ;break;
			case ROOM_ID_CHARACTER_LIST_ABISET		: room = new AppRoomCharacterListAbiSet() ;break;
			
			case ROOM_ID_PVP_HOME					: room = new AppRoomPvpHome() ;break;
			case ROOM_ID_TRANS_CAUTION				: room = new AppRoomTransCaution() ;break;
			case ROOM_ID_TRANS_ANY_ROOM				: room = new AppRoomTransAnyRoom() ;break;
			case ROOM_ID_DISK_FULL					: room = new AppRoomDiskFull() ;break;
		}

		// Roomの初期設定
		if( room != null )
		{
			// The id is stamped only when a case matched, so the room carries the same constant
			// that created it.
			room.SetRoomId( room_id ) ;
		}

		// 戻す
		return room ;
	}

	/// <summary>
	/// Static, so it is shared by every instance and persists until consumed. RoomMax is the "no
	/// request" marker. Only one request is held: two ChangeScene calls before the next Execution
	/// keep only the second.
	/// </summary>
	static private AppApplicationManager.eRoom m_changeRoom = AppApplicationManager.eRoom.RoomMax;

	public override void Execution()
	{
		// The base update runs first, so a pending scene change is issued after this call's room
		// processing.
		base.Execution();
		
		if ( m_changeRoom != AppApplicationManager.eRoom.RoomMax )
		{
			// The scene name is the enum member's name from ToString, so each eRoom member passed
			// to ChangeScene must match a scene of that exact name.
			aeSceneManager.GetInstance().ChangeScene( m_changeRoom.ToString() , false );
			// Clearing back to RoomMax makes each request trigger exactly one ChangeScene call on
			// the scene manager.
			m_changeRoom = AppApplicationManager.eRoom.RoomMax;
		}
	}

	/// <summary>
	/// ルームの開放
	/// </summary>
	protected override bool ReleaseRoom( aeRoomBase room )
	{
		// Adds nothing to the base release; the base result is returned unchanged.
		bool ret = base.ReleaseRoom( room );

		return ret ;
	}
	/// <summary>
	/// Only records the request; the actual scene change waits for the next Execution on the
	/// manager instance.
	/// </summary>
	public static void ChangeScene( AppApplicationManager.eRoom room )
	{
		m_changeRoom = room;
	}
	public bool IsChangeRoom()
	{
		// True whenever the base class currently holds a connector in m_cur_room_connector. This
		// class never sets or clears that field itself.
		return m_cur_room_connector != null;
	}
};
