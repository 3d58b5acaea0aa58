/*
 * Single global entry point for modal UI: normal and vertical-button message boxes, over-limit and
 * warning windows, a download indicator, tips and purpose tips. It is built from a prefab on first
 * use and kept across scene loads. The static Show methods fetch or create the instance, let the
 * relevant child window build itself under the shared root, and show it. Hide turns the root off
 * only when none of these windows is still active. A bit mask records which kind of window asked
 * for the dimming filter, so the filter stays up until every requester has released it.
 */
using UnityEngine;

/*
 *	@file	AppMessageBox.cs
 *	@brief	メッセージボックス（通常・縦ボタン・上限超過）、インジケーター、ヒント、目的ヒント、フィルターの窓口
 */
public class AppMessageBox : aeMonoBehaviourBase
{
	//! 開き方（アニメーター名）
	public const string OPEN_TYPE_SCALE_START = "ScaleStart";

	//! プレハブ
	private const string PREFAB_PATH = "Prefabs/UI/MessageBox";

	//! フィルター表示フラグ（表示中の要求元）
	public enum eFilterFlag
	{
		/// <summary>
		/// Each value is a bit position in m_filter_flag; for example, Tips (2) sets 1 &lt;&lt; 2 =
		/// 4. Values of 32 or more would wrap onto lower bits, because C# masks int shift counts to
		/// five bits.
		/// </summary>
		MessageBox = 0,
		Indicator,
		Tips,
		PurposeTips,
	}

	//! 上限超過・警告ウィンドウ
	public enum eOverWindow
	{
		/// <summary>
		/// Values index OVER_WINDOWS and OVER_BUTTONS, so both inspector arrays must follow this
		/// order. Max also serves as the marker for no over window being shown.
		/// </summary>
		DiamondOver = 0,
		GoldOver,
		GoldWarning,
		FriendPointOver,
		FriendPointWarning,
		ExpOver,
		ExpWarning,
		Max
	}

	/// <summary>
	/// ボタン情報（コールバック・種類・押せない表示）
	/// </summary>
	public struct stButton
	{
		public delegate void ButtonCallback();

		//! ボタンの種類（ボタン画像）
		public enum eType
		{
			/// <summary>
			/// Values index BUTTON_SPRITE_NAMES, so that array must list sprite names in this
			/// order.
			/// </summary>
			None = 0,
			OK,
			Yes,
			No,
			Close,
			CharacterDetail,
			Sell,
			FavoriteRegist,
			FavoriteRelease,
			DeckEdit,
			AbilityDetail,
			Approve,
			Refuse,
			FriendDel,
			ContactUs,
			AutoSelN,
			AutoSelNandR,
		}

		private ButtonCallback	m_callback;		//!< 押された時
		private eType			m_type;			//!< 種類
		private bool			m_filter;		//!< true : 押せない表示

		/// <summary>
		/// Defaults to an OK button that is not shown as unpressable.
		/// </summary>
		public stButton( ButtonCallback callback ) : this( callback, eType.OK, false ) {}
		public stButton( ButtonCallback callback, eType type ) : this( callback, type, false ) {}
		public stButton( ButtonCallback callback, eType type, bool filter )
		{
			m_callback	= callback;
			m_type		= type;
			m_filter	= filter;
		}

		public ButtonCallback	GetCallBack()		{ return m_callback; }
		public eType			GetButtonType()		{ return m_type; }
		public bool				GetButtonFilter()	{ return m_filter; }
	}

	/// <summary>
	/// 表示のしかた（開くアニメーション・フィルター・メッセージの寄せ）
	/// </summary>
	public struct stBoxState
	{
		//! 開くアニメーション
		public enum eStart
		{
			ScaleStart = 0,
		}

		private string			m_animator_name;	//!< アニメーター名（空なら再生しない）
		private bool			m_use_filter;		//!< true : フィルターを出す
		private UIWidget.Pivot	m_pivot;			//!< メッセージの寄せ

		/// <summary>
		/// Defaults to using the filter with a centred message.
		/// </summary>
		public stBoxState( string animator_name ) : this( animator_name, true, UIWidget.Pivot.Center ) {}
		public stBoxState( string animator_name, bool use_filter ) : this( animator_name, use_filter, UIWidget.Pivot.Center ) {}
		public stBoxState( string animator_name, bool use_filter, UIWidget.Pivot pivot )
		{
			m_animator_name	= animator_name;
			m_use_filter	= use_filter;
			m_pivot			= pivot;
		}

		public string			GetAnimatrorNane()	{ return m_animator_name; }
		public bool				GetUseFilter()		{ return m_use_filter; }
		public UIWidget.Pivot	GetPivot()			{ return m_pivot; }
	}

	// シングルトン
	private static AppMessageBox	m_instance		= null;

	// UI情報（プレハブ）
	public Camera										UI_CAMERA			= null;		//!< （ＵＩ）カメラ
	public GameObject									FILTER				= null;		//!< （ＵＩ）フィルター
	public AppMessageBoxNomalComponent					NOMAL_WINDOW		= null;		//!< （ＵＩ）通常ウィンドウ
	public AppMessageBoxVerticalButtonWindowComponent	VERTICAL_WINDOW		= null;		//!< （ＵＩ）縦ボタンウィンドウ
	public AppWindowIndicatorComponent					INDICATOR_WINDOW	= null;		//!< （ＵＩ）インジケーター
	public AppTipsComponent								TIPS_WINDOW			= null;		//!< （ＵＩ）ヒント
	public AppPurposeTipsComponent						PURPOSE_TIPS_WINDOW	= null;		//!< （ＵＩ）目的ヒント
	public GameObject[]									OVER_WINDOWS		= null;		//!< （ＵＩ）上限超過・警告ウィンドウ（eOverWindow順）
	public GameObject[]									OVER_BUTTONS		= null;		//!< （ＵＩ）上限超過・警告ウィンドウの閉じるボタン（eOverWindow順）
	public string[]										BUTTON_SPRITE_NAMES	= null;		//!< ボタン画像名（stButton.eType順）

	private GameObject		m_root_object		= null;		//!< ルート
	private int				m_filter_flag		= 0;		//!< フィルター表示要求（eFilterFlagのビット）
	private eOverWindow		m_over_window		= eOverWindow.Max;	//!< 表示中の上限超過ウィンドウ
	private stButton		m_over_button;					//!< 上限超過ウィンドウのボタン

	//! 廃棄
	public override void OnDestroy()
	{
		base.OnDestroy();
		// The static reference is cleared only when it points to this object, so destroying any
		// other copy leaves the live instance registered.
		if( m_instance == this ){
			m_instance = null;
		}
	}

	//! インスタンス取得（なければ作る）
	public static AppMessageBox GetInstance()
	{
		if( m_instance == null ){
			CreateInstance();
		}
		return m_instance;
	}

	//! 動的に作る
	public static void CreateInstance()
	{
		// For an existing instance, this only reactivates the root, which Hide may have switched
		// off.
		if( m_instance != null ){
			aeGameObject.SetActive( m_instance.m_root_object, true );
			return;
		}
		// If the prefab fails to load or lacks this component, m_instance stays null, and the Show
		// methods return without showing anything.
		GameObject obj = aeResource.Load<GameObject>( PREFAB_PATH, true );
		if( obj == null ){
			return;
		}
		m_instance = aeGameObject.GetComponent<AppMessageBox>( obj );
		if( m_instance == null ){
			aeGameObject.Delete( obj );
			return;
		}
		m_instance.m_root_object = obj;
		// Kept across scene loads, so one instance serves every scene.
		aeGameObject.DontDeleteOnLoad( obj );
		m_instance.m_filter_flag = 0;
		// The filter starts hidden, matching the empty request mask set just above.
		aeGameObject.SetActive( m_instance.FILTER, false );
	}

	//------------------------------------------------------------------------------------------
	// メッセージボックス

	//! 表示中か（通常・縦ボタン・上限超過のいずれか）
	public static bool IsShow()
	{
		// The indicator and tips windows are not counted here; Hide checks them separately.
		return IsShownMessageBox() || IsShownVertical() || IsShownOver();
	}

	//! 通常ウィンドウ表示中か
	public static bool IsShownMessageBox()
	{
		return m_instance != null && m_instance.NOMAL_WINDOW != null && aeGameObject.IsActive( m_instance.NOMAL_WINDOW.gameObject );
	}

	private static bool IsShownVertical()
	{
		return m_instance != null && m_instance.VERTICAL_WINDOW != null && aeGameObject.IsActive( m_instance.VERTICAL_WINDOW.gameObject );
	}

	private static bool IsShownOver()
	{
		return m_instance != null && m_instance.m_over_window != eOverWindow.Max;
	}

	//! ボタン１つ
	public static void ShowOK( string title, string message, stButton button, stBoxState box_state )
	{
		ShowNomal( title, message, string.Empty, new stButton[]{ button }, box_state, null, false );
	}

	//! ボタン１つ（下にオブジェクト一覧）
	public static void ShowOK( string title, string message, stButton button, stBoxState box_state, GameObject[] objs )
	{
		ShowNomal( title, message, string.Empty, new stButton[]{ button }, box_state, objs, false );
	}

	//! はい・いいえ
	public static void ShowConfirm( string title, string message, stButton yes, stButton no, stBoxState box_state )
	{
		ShowNomal( title, message, string.Empty, new stButton[]{ yes, no }, box_state, null, false );
	}

	//! はい・いいえ（下にオブジェクト一覧）
	public static void ShowConfirm( string title, string message, stButton yes, stButton no, stBoxState box_state, GameObject[] objs )
	{
		ShowNomal( title, message, string.Empty, new stButton[]{ yes, no }, box_state, objs, false );
	}

	//! はい・いいえ（サブメッセージとオブジェクト一覧）
	public static void ShowConfirm( string title, string message, string sub_message, stButton yes, stButton no, stBoxState box_state, GameObject[] objs )
	{
		ShowNomal( title, message, sub_message, new stButton[]{ yes, no }, box_state, objs, false );
	}

	//! はい・いいえ（特定商取引法ボタン付き）
	public static void ShowConfirmWithBusiness( string title, string message, stButton yes, stButton no, stBoxState box_state )
	{
		ShowNomal( title, message, string.Empty, new stButton[]{ yes, no }, box_state, null, true );
	}

	//! はい・いいえ（オブジェクト一覧、特定商取引法ボタンの有無）
	public static void ShowConfirmWithBusiness( string title, string message, stButton yes, stButton no, stBoxState box_state, GameObject[] objs, bool use_business )
	{
		ShowNomal( title, message, string.Empty, new stButton[]{ yes, no }, box_state, objs, use_business );
	}

	//! ボタン指定
	public static void ShowShort( string title, string message, stButton[] buttons, stBoxState box_state, bool use_business )
	{
		ShowNomal( title, message, string.Empty, buttons, box_state, null, use_business );
	}

	//! 横長（中央オブジェクトなし）
	public static void ShowWide( string title, string message, stButton[] buttons, stBoxState box_state )
	{
		ShowWide( title, message, buttons, box_state, null );
	}

	//! 横長（中央オブジェクト付き）
	public static void ShowWide( string title, string message, stButton[] buttons, stBoxState box_state, GameObject obj )
	{
		AppMessageBox box = GetInstance();
		if( box == null || box.NOMAL_WINDOW == null ){
			return;
		}
		box.NOMAL_WINDOW.CreateInstance( box.m_root_object, box.UI_CAMERA );
		box.NOMAL_WINDOW.ShowWide( title, message, buttons, box_state, obj );
	}

	//! 縦並びボタン
	public static void ShowVertical( string message, stButton[] buttons, stBoxState box_state, GameObject obj )
	{
		ShowVertical( message, buttons, box_state, obj, false );
	}

	//! 縦並びボタン（非表示ボタンあり）
	public static void ShowVertical( string message, stButton[] buttons, stBoxState box_state, GameObject obj, bool is_hide_button )
	{
		AppMessageBox box = GetInstance();
		if( box == null || box.VERTICAL_WINDOW == null ){
			return;
		}
		box.VERTICAL_WINDOW.CreateInstance( box.m_root_object );
		box.VERTICAL_WINDOW.Show( message, buttons, box_state, obj, is_hide_button );
	}

	private static void ShowNomal( string title, string message, string sub_message, stButton[] buttons, stBoxState box_state, GameObject[] objs, bool use_business )
	{
		AppMessageBox box = GetInstance();
		if( box == null || box.NOMAL_WINDOW == null ){
			return;
		}
		// The window component is built under the shared root with the UI camera before it is
		// shown.
		box.NOMAL_WINDOW.CreateInstance( box.m_root_object, box.UI_CAMERA );
		box.NOMAL_WINDOW.Show( title, message, sub_message, buttons, box_state, objs, use_business );
	}

	//! ルートを隠す（他に表示しているものがなければ）
	public static void Hide()
	{
		if( m_instance == null ){
			return;
		}
		// The root stays active while any message box, indicator, tips or purpose tips window is
		// still showing. For example, hiding a message box during a download keeps the indicator
		// visible.
		if( IsShow() == false && IsShownIndicator() == false && IsShownTips() == false && IsShownPurposeTips() == false ){
			aeGameObject.SetActive( m_instance.m_root_object, false );
		}
	}

	//! ボタンの見た目を種類に合わせる
	public void SetButtonSettingData( ref GameObject button, stButton.eType type, bool filter )
	{
		// If the type's index is past the end of BUTTON_SPRITE_NAMES, or its name is empty, the
		// button keeps its current sprite.
		if( button == null || BUTTON_SPRITE_NAMES == null || ( int )type >= BUTTON_SPRITE_NAMES.Length ){
			return;
		}
		aeNGUISpriteExtend sprite = aeGameObject.GetComponent<aeNGUISpriteExtend>( button );
		if( sprite != null && string.IsNullOrEmpty( BUTTON_SPRITE_NAMES[ ( int )type ] ) == false ){
			sprite.spriteName = BUTTON_SPRITE_NAMES[ ( int )type ];
		}
	}

	//------------------------------------------------------------------------------------------
	// 上限超過・警告

	public static void ShowDiamondOver()								{ ShowOver( eOverWindow.DiamondOver, new stButton( null, stButton.eType.Close ) ); }
	public static void ShowGoldOver( stButton button )					{ ShowOver( eOverWindow.GoldOver, button ); }
	public static void ShowGoldWarning( stButton button )				{ ShowOver( eOverWindow.GoldWarning, button ); }
	public static void ShowFriendPointOver( stButton button )			{ ShowOver( eOverWindow.FriendPointOver, button ); }
	public static void ShowFriendPointWarning( stButton button )		{ ShowOver( eOverWindow.FriendPointWarning, button ); }
	public static void ShowExpOver( stButton button )					{ ShowOver( eOverWindow.ExpOver, button ); }
	public static void ShowExpWarning( stButton button )				{ ShowOver( eOverWindow.ExpWarning, button ); }

	//! 上限超過ウィンドウのボタングループ（ダイヤ・ゴールド・フレンドポイント・経験値）
	private static int GetOverGroupPri( eOverWindow window )
	{
		// The over and warning windows of the same resource share a group priority. ExpOver,
		// ExpWarning and any other value fall to the experience group.
		switch( window ){
		case eOverWindow.DiamondOver:			return ( int )AppBtnEventGpPri.ePri.MessageBoxOverDiamond;
		case eOverWindow.GoldOver:
		case eOverWindow.GoldWarning:			return ( int )AppBtnEventGpPri.ePri.MessageBoxOverGold;
		case eOverWindow.FriendPointOver:
		case eOverWindow.FriendPointWarning:	return ( int )AppBtnEventGpPri.ePri.MessageBoxOverFriendPoint;
		default:								return ( int )AppBtnEventGpPri.ePri.MessageBoxOverExp;
		}
	}

	private static void ShowOver( eOverWindow window, stButton button )
	{
		AppMessageBox box = GetInstance();
		// A window whose index is beyond OVER_WINDOWS is ignored; for example, ExpWarning (6) is
		// ignored when the array has only six entries.
		if( box == null || box.OVER_WINDOWS == null || box.OVER_WINDOWS.Length <= ( int )window ){
			return;
		}
		// 表示中のものがあれば受け付けない
		if( box.m_over_window != eOverWindow.Max ){
			return;
		}
		// This record is what IsShownOver and OnSelOverButton read. It stays set until the close
		// button is pressed, so further requests are refused until then.
		box.m_over_window = window;
		box.m_over_button = button;
		aeGameObject.SetActive( box.m_root_object, true );
		aeGameObject.SetActive( box.OVER_WINDOWS[ ( int )window ], true );
		ShowFilter( eFilterFlag.MessageBox );

		// Any group left at this priority is deleted first, so the close button is registered to a
		// fresh group that calls OnSelOverButton.
		int gp_pri = GetOverGroupPri( window );
		if( AppButtonEventManager.Instance().IsRegistGroupPri( gp_pri ) ){
			AppButtonEventManager.Instance().DeleteGroup( gp_pri );
		}
		AppButtonEventManager.Instance().CreateGroup( gp_pri, box.OnSelOverButton, null, 0.6f );
		AppButtonEventManager.Instance().RegistButton( gp_pri, 0, box.OVER_BUTTONS[ ( int )window ] );
		// The same close button is also registered with the back key under the MessageBox
		// priority; OnSelOverButton releases it again.
		AppApplicationManager.RegistBackKeyCallbackButton( AppBackKey.eProcessPriId.MessageBox, false, gp_pri, box.OVER_BUTTONS[ ( int )window ] );
		aeSoundManager.GetSE().Play( aeSoundFileName.eList.SePwinShow );
	}

	private void OnSelOverButton( GameObject obj )
	{
		// Presses are ignored when no over window is recorded, for example a second press arriving
		// before the group is deleted.
		if( m_over_window == eOverWindow.Max ){
			return;
		}
		// The window is read and the marker reset to Max before anything else. This lets the
		// callback below open another over window without being refused.
		eOverWindow window = m_over_window;
		m_over_window = eOverWindow.Max;
		AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.MessageBox );
		AppButtonEventManager.Instance().DeleteGroup( GetOverGroupPri( window ) );
		aeGameObject.SetActive( OVER_WINDOWS[ ( int )window ], false );
		HideFilter( eFilterFlag.MessageBox );
		// Hide runs before the callback, so the root is switched off only if nothing else is
		// showing at that moment.
		Hide();
		if( m_over_button.GetCallBack() != null ){
			m_over_button.GetCallBack()();
		}
	}

	//------------------------------------------------------------------------------------------
	// フィルター

	public static void ShowFilter( eFilterFlag flag )
	{
		if( m_instance == null ){
			return;
		}
		// For example, Indicator (1) sets bit value 2. Repeated requests for the same flag do not
		// stack, so a single HideFilter clears the bit no matter how many ShowFilter calls came
		// before.
		m_instance.m_filter_flag |= ( 1 << ( int )flag );
		aeGameObject.SetActive( m_instance.FILTER, true );
	}

	public static void HideFilter( eFilterFlag flag )
	{
		if( m_instance == null ){
			return;
		}
		m_instance.m_filter_flag &= ~( 1 << ( int )flag );
		// The filter is hidden only when no requester bit is left. For example, a mask of 0b101
		// loses Tips (0b100) and becomes 0b001, so the filter stays shown for MessageBox.
		if( m_instance.m_filter_flag == 0 ){
			aeGameObject.SetActive( m_instance.FILTER, false );
		}
	}

	//------------------------------------------------------------------------------------------
	// インジケーター

	public static AppWindowIndicatorComponent GetIndicatorWindow()
	{
		AppMessageBox box = GetInstance();
		return ( box == null ) ? null : box.INDICATOR_WINDOW;
	}

	public static bool IsShownIndicator()
	{
		return m_instance != null && m_instance.INDICATOR_WINDOW != null && aeGameObject.IsActive( m_instance.INDICATOR_WINDOW.gameObject );
	}

	public static void ShowIndicator( int currnt_count, int max_count, float percent, stBoxState box_state )
	{
		AppWindowIndicatorComponent indicator = GetIndicatorWindow();
		if( indicator == null ){
			return;
		}
		// Reading m_instance directly works here because a non-null indicator from
		// GetIndicatorWindow means the instance was created.
		indicator.CreateInstance( m_instance.m_root_object );
		indicator.Show( currnt_count, max_count, percent, box_state );
		// The filter is requested under the Indicator bit only when the box state asks for it.
		if( box_state.GetUseFilter() ){
			ShowFilter( eFilterFlag.Indicator );
		}
	}

	public static void HideIndicator()
	{
		// Only the indicator window is told to hide; the filter mask and the root are left as they
		// are.
		if( IsShownIndicator() ){
			m_instance.INDICATOR_WINDOW.Hide();
		}
	}

	public static void SetIndicatorData( string text, int currnt_count, int max_count, float percent )
	{
		AppWindowIndicatorComponent indicator = GetIndicatorWindow();
		if( indicator != null ){
			indicator.SetData( text, currnt_count, max_count, percent );
		}
	}

	public static int GetIndicatorMaxCount()
	{
		AppWindowIndicatorComponent indicator = GetIndicatorWindow();
		// Returns 0 when the instance cannot be created or has no indicator window.
		return ( indicator == null ) ? 0 : indicator.GetMaxCount();
	}

	//! 表示したい余剰枠数を足す
	public static void AddReserveCountIndicator( int add_count )
	{
		AppWindowIndicatorComponent indicator = GetIndicatorWindow();
		if( indicator != null ){
			indicator.SetAddReserveCount( add_count );
		}
	}

	//------------------------------------------------------------------------------------------
	// ヒント

	public static bool IsShownTips()
	{
		return m_instance != null && m_instance.TIPS_WINDOW != null && aeGameObject.IsActive( m_instance.TIPS_WINDOW.gameObject );
	}

	public static void ShowTips( bool on_filter )
	{
		AppMessageBox box = GetInstance();
		if( box == null || box.TIPS_WINDOW == null ){
			return;
		}
		// on_filter is passed to the tips window itself; this class sets no filter bit for tips.
		box.TIPS_WINDOW.CreateInstance( box.m_root_object );
		box.TIPS_WINDOW.Show( on_filter );
	}

	public static void HideTips()
	{
		if( IsShownTips() ){
			m_instance.TIPS_WINDOW.Hide();
		}
	}

	//------------------------------------------------------------------------------------------
	// 目的ヒント

	public static bool IsShownPurposeTips()
	{
		return m_instance != null && m_instance.PURPOSE_TIPS_WINDOW != null && aeGameObject.IsActive( m_instance.PURPOSE_TIPS_WINDOW.gameObject );
	}

	public static void ShowPurposeTips( bool on_filter )
	{
		AppMessageBox box = GetInstance();
		if( box == null || box.PURPOSE_TIPS_WINDOW == null ){
			return;
		}
		box.PURPOSE_TIPS_WINDOW.CreateInstance( box.m_root_object );
		box.PURPOSE_TIPS_WINDOW.Show( on_filter );
	}

	public static void HidePurposeTips()
	{
		if( IsShownPurposeTips() ){
			m_instance.PURPOSE_TIPS_WINDOW.Hide();
		}
	}

	//! 次に出す目的ヒントを取り直す（ダウンロードし直したメッセージ用）
	public static void ReqPurposeTipsNewData()
	{
		AppMessageBox box = GetInstance();
		if( box == null || box.PURPOSE_TIPS_WINDOW == null ){
			return;
		}
		box.PURPOSE_TIPS_WINDOW.RequestNextDisp();
	}
}
