/*
 * Runs the sort-key picker as a singleton component. It shows either a window of sort buttons
 * through AppSortMenuWindow or a vertical scroll list that snaps an item to the centre, and it
 * reports a chosen index through the caller's OnSelSort callback when it closes. Callers get the
 * object from Instance(), then call Initialize with either their own button objects (iconList) or
 * sort types (typeList), then call Show. For sort types, buttons come from a pooled cache and get
 * localized labels. Buttons are registered with the button event manager under the SortMenu group
 * by list position, and that position is the index passed to the callback. Update polls touches
 * each frame: list mode defers confirming and closing to flags set by button, scroll and centring
 * callbacks, while window mode closes on a touch that hits no sort button.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

// ソートメニュークラス
public class AppSortMenu : aeMonoBehaviourBaseExtend{
	// グローバルメニューカメラ
	[SerializeField]
	Camera	m_cam = null;

	// ルートゲームオブジェクト
	[SerializeField]
	GameObject	m_rootObj = null;

	// ソートボタンルートゲームオブジェクト
	[SerializeField]
	GameObject	m_sortRootObj = null;

	// フィルターパネル登録ゲームオブジェクト
	[SerializeField]
	GameObject	m_filterPanelObj = null;

	// フィルターゲームオブジェクト
	[SerializeField]
	GameObject	m_filterObj = null;

	// 矢印パネル登録ゲームオブジェクト
	[SerializeField]
	GameObject	m_arrowPanelObj = null;


	/// <summary>
	/// 引数
	/// </summary>
	/// <param name="index">選択されたソート要素番号</param>
	public delegate void OnSelSort( int index );

	/// <summary>
	/// 並び替え要素タイプ
	/// </summary>
	public enum eType
	{
		//! 消費パワー
		CookingPow = 0,
		//! レアリティ
		RareRate,
		//! 名前
		Name,
		//! SP飲み物の種類
		SpFood,
		//! SP料理の種類
		SpDish,
		//! 【↓】キャラクター画面
		//! キャラレベル
		Level,
		//! キャラランク
		Rank,
		//! ギルド登録日
		Regist	,
		//! 最終ログイン日
		Login,
		//! フレンド登録日
		Friend,
		//! 【↓】スキル画面
		//! スキルのLv
		Lv,
		//! スキルのレアリティ
		Rarity,
		//! 所持数
		SpNum,
		//! キャラクター名
		UnitName,
		//! スキルのID
		Id,
		//! 追加ステータス
		AddParam,
		//! 入手日
		Obtain,
		//! パーソナリティ
		PersonAttr,
		
		/// <summary>
		/// Count marker, not a sort type: SortLocalizeIdList holds one text id per value before it,
		/// in the same order, so a new type needs its id at the matching position.
		/// </summary>
		MaxType
	}

	/// <summary>
	/// 初期化情報
	/// </summary>
	public struct sSettingInfo
	{
		//! ルートの位置
		public Vector3				rootPos;	
		//! スクロールのクリップのサイズ
		public Vector2				clipSize;	
		//! ボタン消した場合のリストテーブル
		public eType[]				typeList;
		//! ボタンリスト
		public GameObject[]		iconList;
		//! 現在の選択番号
		public int					selIndex;	
		//! アイコンサイズ
		public Vector2				iconSize;		
		//! 余白
		public float				space;
		//! 変更したときに通知するコールバック関数
		public AppSortMenu.OnSelSort		prg;

		/// <summary>
		/// Copies every field; the arrays and the delegate are references, so iconList objects stay
		/// shared with the caller.
		/// </summary>
		public void Set( sSettingInfo info ){
			rootPos		= info.rootPos;
			clipSize	= info.clipSize;
			typeList	= info.typeList;
			iconList	= info.iconList;
			selIndex	= info.selIndex;
			iconSize	= info.iconSize;
			space		= info.space;
			prg			= info.prg;
		}
	}

	// ボタンアトラス名
	readonly string	AtlasName		= "NGUI/UI/SortIcon/SortIcon";

	// インスタンス
	static AppSortMenu m_instance = null;
	// メニューオブジェクト
	static GameObject  m_menuObj;

	// 表示方式
	private enum eDispType
	{
		Window  = 0, // ウインドウ表示
		List		 // スクロールリスト表示
	}
	/// <summary>
	/// Static display mode read by Update, Show, Hide and HideMenu; Instance() resets it to Window
	/// whenever it loads the root prefab.
	/// </summary>
	static eDispType	m_dispType;

	// リスト表示の状態
	private enum eStatusID
	{
		/// <summary>
		/// List-mode touch states, stored as the m_rno0 value through SetRno.
		/// </summary>
		WaitTap = 0, // タップ待ち
		NowTap		 // タップ中
	}

	// ウインドウ表示用ソートウインドウ
	private AppSortMenuWindow m_sortMenuWindow = null;
	
	// スクロールパネル登録ゲームオブジェクト
	private GameObject	m_sortScrPanelObj = null;

	// スクロール内容オブジェクト
	private GameObject	m_sortScrWrapRootObj = null;

	// 復帰可能ボタンリスト
	private UIWrapContent m_uiWrap = null;

	// 設定情報
	private sSettingInfo	m_settingInfo;

	// オブジェクトのキャッシュ
	private AppCacheObject	m_chach;

	// 選択確定フラグ
	private bool		m_isSelect;

	// 選択番号
	private int			m_selIndex;	

	// 現在のスクロール中フラグ
	private bool		m_isScroll;	

	// ヒット番号リスト
	private Collider2D[] m_hitList;

	// ソートボタンリスト
	private GameObject[]		  m_sortBtnList;

	// 戻るのが要求されたフラグ
	private bool		m_reqHide;

	// ソート要素テキストIDリスト
	int[]		SortLocalizeIdList = {	2501,	// 消費パワー
													2502,	// レアリティ
													2503,	// 名前
													2504,	// SP飲み物の種類
													2505,	// SP料理の種類
													2506,	// キャラクターレベル
													2507,	// キャラクターランク
													2508,	// ギルドに加入した日
													2509,	// 最終ログイン日
													2510,	// フレンド登録した日
													2511,	// スキルのランク
													2512,	// スキルの種類
													2513,	// 所持数
													2514,	// キャラクター名
													2515,	// スキルのID
													2516,	// スキルの追加ステータス
													2517,	// 入手日
													2518 };// パーソナリティ


	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	AppSortMenu(){
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>成功失敗</returns>
	public bool Initialize( sSettingInfo info ){
		// インスタンスが取れているかをチェック
		if ( m_instance == null ){
			return	false;
		}
		
		// データをチェック
		if ( info.selIndex < 0 ){
			return	false;
		}

		// どちらかのリストが必要
		if ( info.iconList == null && info.typeList == null ){
			return	false;
		}
		else
		{
			// When both lists are given, iconList wins: only its length is checked and it supplies
			// the buttons, while in window mode typeList still supplies the labels.
			if ( info.iconList != null ){
				if ( info.iconList.Length <= 0 ){
					return	false;
				}
			}
			else{
				if ( info.typeList.Length <= 0 ){
					return	false;
				}
			}
		}

		if ( m_dispType == eDispType.Window )
		{
			return InitializeWindowMode( info );
		}
		else
		{
			// スクロールパネル登録ゲームオブジェクトに参照がセットされているかをチェック
			if ( m_sortRootObj == null ){
				return	false;
			}
			if ( m_filterPanelObj == null ){
				return	false;
			}
			if ( m_filterObj == null ){
				return	false;
			}
			if ( m_arrowPanelObj == null ){
				return	false;
			}

			// データを破棄
			if ( m_sortScrWrapRootObj != null ){
				// オブジェクトを消す
				if ( m_sortScrWrapRootObj.transform.childCount > 0 )
				{
					// Children are copied into an array first, because clearing each parent
					// shrinks childCount and would shift the indices mid-loop.
					Transform[] objetcList = new Transform[ m_sortScrWrapRootObj.transform.childCount ];
			
					for ( int i = 0; i < m_sortScrWrapRootObj.transform.childCount; i++ ){
						objetcList[i] = m_sortScrWrapRootObj.transform.GetChild(i);
					}

					// Reads the previous m_settingInfo, so this teardown must run before Set(info)
					// below: caller-supplied icons are only detached, while buttons built from
					// typeList go back to the cache for reuse.
					if ( m_settingInfo.iconList != null ){
						for ( int i = 0; i < objetcList.Length; i++ ){
							objetcList[i].gameObject.SetActive( false );
							objetcList[i].parent = null;
						}
					}
					else{
						for ( int i = 0; i < objetcList.Length; i++ ){
							objetcList[i].gameObject.SetActive( false );
							objetcList[i].parent = null;
							m_chach.DeleteObject( objetcList[i].gameObject );
						}
					}
				}
				m_sortBtnList = null;

				// データを削除
				GameObject.Destroy( m_sortScrPanelObj );
			}

			// データを設定
			m_settingInfo.Set( info );
			
			// スクロールパネルを登録
			m_sortScrPanelObj = aeResource.Load<GameObject>(  (int)Environment.eResourceTag.UIMenu, "Prefabs/Menu/SortMenu/SortScrollPanel", true );
			// The loaded panel sits under the sort root with identity local position and scale, so
			// rootPos moves everything by moving m_sortRootObj.
			m_sortScrPanelObj.transform.parent = m_sortRootObj.transform;
			m_sortScrPanelObj.transform.localPosition	= Vector3.zero;
			m_sortScrPanelObj.transform.localScale		= Vector3.one;

			// ソートボタンルート
			m_sortScrWrapRootObj = m_sortScrPanelObj.transform.GetChild(0).gameObject;

			// ループ処理クラス
			m_uiWrap = m_sortScrWrapRootObj.GetComponent<UIWrapContent>();
			if ( m_uiWrap == null )
			{
				return	false;
			}
			// Matches the slot size RegistSortIcon lays out: iconSize.y 80 and space 10 give 90;
			// the sum is truncated, so 80 + 10.5 also gives 90.
			m_uiWrap.itemSize = (int)(m_settingInfo.iconSize.y + m_settingInfo.space);

			// iconの位置を設定
			m_sortRootObj.transform.localPosition = m_settingInfo.rootPos;

			// iconを指定の大きさにする
			UIPanel uiPanel = m_sortScrPanelObj.GetComponent<UIPanel>();
			uiPanel.baseClipRegion	= new Vector4( 0,0, m_settingInfo.clipSize.x, m_settingInfo.clipSize.y );

			// 中央に来た時の追加処理を登録
			UICenterOnChild uiCenter = m_sortScrWrapRootObj.GetComponent<UICenterOnChild>();
			if ( uiCenter == null )
			{
				return	false;
			}
			// Snap completion feeds OnCenterFinish, which sets m_selIndex only after a button tap.
			uiCenter.onFinished = OnCenterFinish;

			// アイコンを登録
			RegistSortIcon();

			// スクロールビューのコールバック
			UIScrollView scrView = m_sortScrPanelObj.GetComponent<UIScrollView>();
			// These toggle m_isScroll, which holds off confirming or closing while the list still
			// moves.
			scrView.onMomentumMove	= OnScrollStart; 
			scrView.onStoppedMoving	= OnScrollStop; 	

			// データを初期化
			m_isSelect			= false;
			m_selIndex			= -1;
			m_isScroll			= false;
			m_reqHide			= false;
			SetRno((int)eStatusID.WaitTap,0,0);

			return	true;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>成功失敗</returns>
	bool InitializeWindowMode( sSettingInfo info ){
		// The window object is created once and reused by later initialisations.
		if ( m_sortMenuWindow == null )
		{
			m_sortMenuWindow = new AppSortMenuWindow();
		}
		
		if ( m_sortBtnList != null )
		{	
			// Same rule as list mode, decided by the previous settings: caller icons are detached
			// only, and pooled buttons are returned to the cache.
			if ( m_settingInfo.iconList != null ){
				for ( int i = 0; i < m_sortBtnList.Length; i++ ){
					m_sortBtnList[i].SetActive( false );
					m_sortBtnList[i].transform.parent = null;
				}
			}
			else{
				for ( int i = 0; i < m_sortBtnList.Length; i++ ){
					m_sortBtnList[i].SetActive( false );
					m_sortBtnList[i].transform.parent = null;
					m_chach.DeleteObject( m_sortBtnList[i] );
				}
			}
			m_sortBtnList = null;
		}
		
		m_settingInfo.Set( info );
		
		if ( m_settingInfo.iconList != null ){
			// Caller objects are used as given (the array is copied, not the objects); otherwise
			// one pooled button is made per type, at the same index.
			m_sortBtnList = new GameObject[ m_settingInfo.iconList.Length ];
			for ( int i = 0; i < m_settingInfo.iconList.Length; i++ )
			{
				m_sortBtnList[i] = m_settingInfo.iconList[i];
			}
		}
		else{
			m_sortBtnList = new GameObject[ m_settingInfo.typeList.Length ];
			for ( int i = 0; i < m_sortBtnList.Length; i++ )
			{
				m_sortBtnList[i] = CreateSortButton( m_settingInfo.typeList[i], i );
			}
		}
		
		// The starting selection is the configured one, so a back-key Hide with no tap reports
		// selIndex unchanged.
		m_selIndex = m_settingInfo.selIndex;
		
		// Must come first: the style calls below and the sprite lookup address buttons by the
		// SortMenu group and the index registered here.
		InitButtonEvent();
		
		InitButtonStyle();

		SetActiveButton( true );
		
		InitSelButtonState();
		
		// 情報を設定
		AppSortMenuWindow.sSettingInfo setWin = new AppSortMenuWindow.sSettingInfo();
		setWin.iconList = m_sortBtnList;

		// The size handed to the window is taken from button 0's first sprite alone.
		AppButtonStyleComponent buttonStyle = AppButtonEventManager.Instance().ButtonStyleEvent().GetButtonStyleComponent( (int)AppBtnEventGpPri.ePri.SortMenu, 0 );
		if ( buttonStyle == null ){
			aeDebug.Warning( "ソートウィンドウ初期化失敗" );
			return	false;
		}

		aeNGUISpriteExtend sprite = buttonStyle.GetSprite( 0 );
		if ( sprite == null ){
			aeDebug.Warning( "ソートウィンドウ初期化失敗" );
			return	false;
		}

		setWin.iconSize = new Vector2( sprite.width, sprite.height );

		return	m_sortMenuWindow.Initialize( setWin );
	}

	/// <summary>
	/// アイコンを登録
	/// </summary>
	/// <returns>成功失敗</returns>
	bool RegistSortIcon( ){
		if ( m_sortScrWrapRootObj == null ){
			return	false;
		}

		// iconを生成
		GameObject[] iconObjectList = null;

		// 可能なら生成
		if ( m_settingInfo.iconList != null ){
			m_sortBtnList = new GameObject[ m_settingInfo.iconList.Length ];
			for ( int i = 0; i < m_settingInfo.iconList.Length; i++ )
			{
				m_sortBtnList[i] = m_settingInfo.iconList[i];
			}

			iconObjectList = new GameObject[ m_settingInfo.iconList.Length ];
		}
		else{
			m_sortBtnList = new GameObject[ m_settingInfo.typeList.Length ];
			for ( int i = 0; i < m_sortBtnList.Length; i++ )
			{
				m_sortBtnList[i] = CreateSortButton( m_settingInfo.typeList[i], i );
			}
			
			iconObjectList = new GameObject[ m_settingInfo.typeList.Length ];
		}

		// 選択番号から外側のイベントに並び順にする
		int no = m_settingInfo.selIndex;
		// Rotates the placement so the selected button comes first: with 4 buttons and selIndex 2
		// the order is 2, 3, 0, 1. m_sortBtnList keeps its order, so registered and reported
		// indices still mean the original list position. selIndex must be below the list length.
		for ( int i = 0; i < iconObjectList.Length; i++ ){
			iconObjectList[i] = m_sortBtnList[no];
			if ( ++no >= iconObjectList.Length ){
				no = 0;
			}
		}

		// 並び順に並べる
		float wklHalfSize = m_settingInfo.iconSize.y * 0.5f;
		Vector3 wklPos = Vector3.zero;
		wklPos.y += wklHalfSize;

		// サイズバラバラのアイコンを同じ間隔に並べる
		for ( int i = 0; i < iconObjectList.Length; i++ )
		{
			iconObjectList[i].transform.parent = m_sortScrWrapRootObj.transform;
			wklPos.y -= wklHalfSize;
			iconObjectList[i].transform.localPosition = wklPos;
			iconObjectList[i].transform.localScale	= Vector3.one;
			iconObjectList[i].SetActive( true );
			wklPos.y -= wklHalfSize;
			wklPos.y -= m_settingInfo.space;
		}

		//　ボタンイベント
		InitButtonEvent();

		return	true;
	}

	/// <summary>
	/// 表示
	/// </summary>
	public	void	Show(){
		if ( m_instance == null ){
			return;
		}

		// While the menu is shown, the back key routes to Hide; HideMenu releases this
		// registration.
		AppApplicationManager.RegistBackKeyCallback( AppBackKey.eProcessPriId.SortMenu, Hide );

		switch( m_dispType )
		{
			case	eDispType.Window:{
				if ( m_sortMenuWindow == null ){
					break;
				}

				// Recolours the buttons from m_selIndex, so the last confirmed choice shows as
				// selected when the window reopens.
				InitSelButtonState();

				m_sortMenuWindow.Show();
			}break;
			case	eDispType.List:{
				// オブジェクトを表示
				m_sortScrPanelObj.SetActive( true );
				m_filterPanelObj.SetActive(  true );
				m_arrowPanelObj.SetActive(   true );
			
				// データを初期化
				m_isSelect			= false;
				// List mode forgets the previous pick on every open; GetNowSelBtnText then falls
				// back to settingInfo.selIndex.
				m_selIndex			= -1;
				m_isScroll			= false;
				m_reqHide			= false;
			}break;
		}
	}

	/// <summary>
	/// 戻るのを要求
	/// </summary>
	public	void	Hide(){
		if ( m_instance == null ){
			return;
		}

		switch( m_dispType )
		{
			case	eDispType.Window:{
				if ( m_sortMenuWindow == null ){
					break;
				}

				// Going back counts as confirming the current m_selIndex, which is the configured
				// start or the last tapped button.
				if ( m_settingInfo.prg != null ){
					m_settingInfo.prg( m_selIndex );
				}
				
				HideMenu();
			}break;
			case	eDispType.List:{
				// Only a flag: CheckSelectButton closes once nothing is pending and scrolling has
				// stopped, committing the item nearest the centre.
				m_reqHide = true;
			}break;
		}
	}

	/// <summary>
	/// 戻る
	/// </summary>
	void	HideMenu(){
		AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.SortMenu );

		switch( m_dispType )
		{
			case	eDispType.Window:{
				if ( m_sortMenuWindow == null ){
					break;
				}
				
				m_sortMenuWindow.Hide();
			}break;
			case	eDispType.List:{
				// オブジェクトを非表示
				m_sortScrPanelObj.SetActive( false );
				m_filterPanelObj.SetActive(  false );
				m_arrowPanelObj.SetActive(   false );
			}break;
		}
	}

	/// <summary>
	/// オブジェクト生成直後、１回通る関数。
	/// </summary>
	void	Awake() {
		// Reused buffer for Physics2D.OverlapPointNonAlloc in CheckFilterTap, so taps allocate no
		// arrays.
		m_hitList	= new Collider2D[20];

		m_chach	= new AppCacheObject();
		m_chach.Initialize( 20, 10 );

		// インスタンス登録
		m_instance = gameObject.GetComponent<AppSortMenu>();
	}

	/// <summary>
	/// オブジェクト破棄直後、１回通る関数。
	/// </summary>
	public override void OnDestroy(){
		base.OnDestroy();
	}

	/// <summary>
	/// 解放
	/// </summary>
	void Release(){
		// ソートウインドウを解放
		if ( m_sortMenuWindow != null ){
			m_sortMenuWindow.Release();
		}

		m_hitList	= null;

		m_chach.Release();

		// Clearing the static instance makes the next Instance() load the root prefab again.
		m_instance = null;

		if ( m_menuObj != null ){
			GameObject.Destroy( m_menuObj );
		}
	}

	/// <summary>
	/// インスタンスを取得
	/// </summary>
	/// <returns>インスタンス</returns>
	public static AppSortMenu Instance(){
		if ( m_instance == null ){
			// m_instance is assigned only in Awake, so the result is non-null only once a loaded
			// root carrying this component has woken.
			m_menuObj = aeResource.Load<GameObject>( "Prefabs/Menu/SortMenu/SortMenuRoot", true );
			m_dispType = eDispType.Window;
		}

		return	m_instance;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void	Start() {
	}

	/// <summary>
	/// 更新
	/// </summary>
	void	Update () {
		switch( m_dispType )
		{
			case	eDispType.Window:{
				UpdateWindow();
			}break;
			case	eDispType.List:{
				UpdateList();
			}break;
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void	UpdateWindow () {
		if ( m_sortMenuWindow == null ){
			return;
		}

		if ( m_sortMenuWindow.IsShow() == false ){
			return;
		}

	//------------------------------------
	// 更新
		switch( m_rno0 ){
			// 待機
			case 0:
				{
					// A touch that hits no sort button closes the window; Hide then reports the
					// current m_selIndex, so tapping outside keeps the existing choice.
					if ( CheckFilterTapWin() ){
						Hide();
					}
				}break;
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void	UpdateList () {
		if ( m_sortScrPanelObj == null ){
			return;
		}

		if ( m_sortScrPanelObj.activeSelf == false ){
			return;
		}

		// Confirming or closing takes priority, and once it fires the touch state machine is
		// skipped for that frame.
		if ( CheckSelectButton() ){
			return;
		}

		switch( m_rno0 ){
			case (int)eStatusID.WaitTap:
				{
					if ( AppMenuInput.Instance().IsTouch(0) == false ){
						break;
					}

					// A filter tap commits the centred item at once; otherwise the touch is
					// tracked until release, so a held touch is checked against the filter only at
					// its start.
					if ( CheckFilterTap() ){
						break;
					}

					SetRno( (int)eStatusID.NowTap, 0, 0 );
				}break;
			case (int)eStatusID.NowTap:
				{
					if ( AppMenuInput.Instance().IsTouch(0) ){
						break;
					}

					SetRno( (int)eStatusID.WaitTap, 0, 0 );
				}break;
		}
	}

	/// <summary>
	/// ボタンイベント初期化
	/// </summary>
	void	InitButtonEvent( ){
		if ( m_sortBtnList == null ){
			return;
		}

		// グループ登録
		if ( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.SortMenu ) ){
			// Deleting an existing group first keeps re-initialisation from registering the same
			// buttons twice.
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.SortMenu );
		}
		AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.SortMenu, OnSelButton, null, 0.6f );

		for ( int i = 0; i < m_sortBtnList.Length; i++ ){
			AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.SortMenu, i, m_sortBtnList[i] );
		}
	}

	/// <summary>
	/// ボタンをアクティブ状態を設定
	/// </summary>
	void	SetActiveButton( bool active ){
		if ( m_sortBtnList == null ){
			return;
		}

		for ( int i = 0; i < m_sortBtnList.Length; i++ ){
			// An entry is null when the cache returned no button.
			if (  m_sortBtnList[i] == null ){
				continue;
			}

			m_sortBtnList[i].SetActive( active );
		}
	}

	/// <summary>
	/// 選択中ボタンスタイル初期化
	/// </summary>
	void	InitSelButtonState( ){
		if ( m_sortBtnList == null ){
			return;
		}

		for ( int i = 0; i < m_sortBtnList.Length; i++ ){
			// The selected index gets the Negative mode colour and all others Positive; with
			// m_selIndex -1 every button is Positive.
			if ( i == m_selIndex ){
				// 選択中ボタンの色を選択色に
				AppButtonEventManager.Instance().ButtonStyleEvent().SetButtonModeColor( (int)AppBtnEventGpPri.ePri.SortMenu, i, AppButtonStyleComponent.eButtonMode.Negative, false );
			}
			else{
				// 非選択中ボタンの色を非選択色に
				AppButtonEventManager.Instance().ButtonStyleEvent().SetButtonModeColor( (int)AppBtnEventGpPri.ePri.SortMenu, i, AppButtonStyleComponent.eButtonMode.Positive, false );
			}
		}
	}
	
	/// <summary>
	/// ボタンスタイル初期化
	/// </summary>
	void InitButtonStyle( ){
		// Labels come only from typeList, looked up in SortLocalizeIdList by enum value; caller
		// icons with no typeList keep their own look.
		if ( m_settingInfo.typeList == null ){
			return;
		}
		for ( int i = 0; i < m_sortBtnList.Length; i++ ){
			// This indexes typeList by button number, so when typeList is set it needs at least
			// as many entries as there are buttons.
			eType type = m_settingInfo.typeList[i];

			// 有効カラーに設定
			AppButtonEventManager.Instance().ButtonStyleEvent().SetButtonModeColorAndText( 
				(int)AppBtnEventGpPri.ePri.SortMenu, i, 
				AppButtonStyleComponent.eButtonMode.Positive,
				AppLocalize.GetInstance().GetMsg( SortLocalizeIdList[ (int)type ] ),
				0,
				false );
		}
	}

	/// <summary>
	/// 選択ボタンを確認
	/// </summary>
	private bool CheckSelectButton(){
		// 要求され、選択中じゃないならとじる
		if ( m_reqHide && !m_isSelect && m_selIndex < 0 && !m_isScroll && CallbackNowNearCenter() ){
			// CallbackNowNearCenter comes last in the condition because it has side effects (it
			// sets m_selIndex, calls the callback and hides), so it runs only when a hide is
			// pending, nothing is selected and scrolling has stopped.
			HideMenu();
			return	true;
		}

		// 確定状態なら選択内容で決定
		if ( m_isSelect && m_selIndex >= 0 && !m_isScroll ){
			// Reached after OnSelButton set m_isSelect, OnCenterFinish set m_selIndex, and the
			// scroll has stopped.
			if ( m_settingInfo.prg != null ){
				m_settingInfo.prg( m_selIndex );
			}

			HideMenu();
			return	true;
		}

		return	false;
	}

	/// <summary>
	/// フィルター部分をタップしたか
	/// </summary>
	private bool CheckFilterTap(){
		// すでに選択中
		if ( m_isSelect || m_selIndex >= 0 || m_isScroll ){
			return false;
		}

		// カメラがない
		if ( m_cam == null ){
			return false;
		}

		// タッチしていない
		if ( AppMenuInput.Instance().IsTouch(0) == false )
		{
			return	false;
		}
		
		// タッチ位置を取得
		Vector2 touchPos = AppMenuInput.Instance().GetPosition(0);

		// 当たりが発生しているか調べる
		Vector3 worldPos = m_cam.ScreenToWorldPoint( touchPos );

		int hitCount = Physics2D.OverlapPointNonAlloc( worldPos, m_hitList );
		if ( hitCount >= m_hitList.Length ){
			hitCount = m_hitList.Length - 1;
		}

		// Counts only when the filter is the single collider under the point; a tap that also hits
		// a button is left to the button events.
		if ( hitCount == 1 )
		{
			for ( int i = 0; i < hitCount; i++ ){
				// フィルター部分をタップした
				if ( m_filterObj.Equals( m_hitList[i].gameObject ) ){
					return	CallbackNowNearCenter();
				}
			}
		}

		return	false;
	}

	/// <summary>
	/// フィルター部分をタップしたか
	/// </summary>
	private bool CheckFilterTapWin(){
		// カメラがない
		if ( m_cam == null ){
			return false;
		}

		// ソートボタンがない
		if ( m_sortBtnList == null ){
			return	false;
		}

		// タッチしていない
		if ( AppMenuInput.Instance().IsTouch(0) == false )
		{
			return	false;
		}

		// タッチ位置を取得
		Vector2 touchPos = AppMenuInput.Instance().GetPosition(0);

		// グローバルメニュー
		Camera globalMenuCamera = GlobalMenu.AppGlobalMenu.Instance().GetCamera();

		// 当たりが発生しているか調べる
		Ray		tapRay		= globalMenuCamera.ScreenPointToRay( touchPos );
		// Unlike CheckFilterTap, this casts a 3D ray from the global menu camera and collects
		// every hit along it.
		RaycastHit[] hitList	= Physics.RaycastAll( tapRay );
		for ( int i = 0; i < hitList.Length; i++ ){
			GameObject hitObj	= hitList[i].collider.gameObject;
			aeNGUISpriteExtend sprite = hitObj.GetComponent<aeNGUISpriteExtend>();
			if ( sprite == null ){
				continue;
			}

			// One hit whose sprite belongs to any registered SortMenu button style makes the check
			// false, leaving that tap to OnSelButton.
			for ( int j = 0; j < m_sortBtnList.Length; j++ ){
				AppButtonStyleComponent btnStyle = AppButtonEventManager.Instance().ButtonStyleEvent().GetButtonStyleComponent( (int)AppBtnEventGpPri.ePri.SortMenu, j );
				if ( btnStyle == null ){
					continue;
				}

				if ( btnStyle.IsExistSprite( sprite ) == false ){
					continue;
				}

				return	false;
			}
		}

		// True whenever a touch is down and none of its hits is a sort-button sprite, including a
		// touch on nothing at all.
		return	true;
	}

	/// <summary>
	/// 現在中心にあるオブジェクトのコールバックを呼び出す
	/// </summary>
	/// <returns> 成功失敗 </returns>
	private bool CallbackNowNearCenter(){
		Vector3 dummy = Vector3.zero;
		// m_selIndex is overwritten even when the result is -1 or no callback is set.
		m_selIndex = GetNearCenterObjectIndex( ref dummy );
		if ( m_selIndex != -1 && m_settingInfo.prg != null ){
			m_settingInfo.prg( m_selIndex );
			HideMenu();
			return	true;
		}

		return	false;
	}

	/// <summary>
	/// ソートボタン作成
	/// </summary>
	/// <param name="type">ソート種別</param>
	/// <return>ゲームオブジェクト</return>
	GameObject CreateSortButton( eType type, int index ){
		GameObject button = null;

		if ( m_dispType == eDispType.Window ){
			// Both modes take the same pooled prefab; the result is null when the cache yields
			// none, and the label is applied later by InitButtonStyle.
			button = m_chach.GetObject( "Prefabs/Menu/SortMenu/SortButton" );
		}
		else{
			button = m_chach.GetObject( "Prefabs/Menu/SortMenu/SortButton" );
		}
		if ( button == null ){
			return	null;
		}
		button.SetActive( true );

		return	button;
	}


	/// <summary>
	/// ボタン選択
	/// </summary>
	/// <param name="button">ボタンに携わっているオブジェクトです</param>
	private void OnSelButton( GameObject button ){
		switch( m_dispType )
		{
			case	eDispType.Window:{
				// 決定ボタン
				if ( m_sortBtnList == null ){
					break;
				}

				if ( m_settingInfo.prg != null ){
					// The index is the pressed button's position in m_sortBtnList; with no
					// callback set, m_selIndex stays as it was and the menu just hides.
					for ( int i = 0; i < m_sortBtnList.Length; i++ )
					{
						if ( m_sortBtnList[i].Equals( button ) == false )
						{
							continue;
						}
						
						m_selIndex = i;
						m_settingInfo.prg( m_selIndex );
						break;
					}
				}
		
				HideMenu();
			}break;
			case	eDispType.List:{
				// A tap only marks intent: UICenterOnChild centres the item, OnCenterFinish picks
				// the index and CheckSelectButton commits it after scrolling stops.
				m_isSelect = true;
			}break;
		}
	}

	/// <summary>
	/// 中央に来た時の追加処理
	/// </summary>
	void OnCenterFinish(){
		// Snaps not caused by a tap, such as plain scrolling, leave m_selIndex untouched.
		if ( m_isSelect == false ){
			return;
		}

		Vector3 dummy = Vector3.zero;
		m_selIndex = GetNearCenterObjectIndex( ref dummy ); 
	}

	/// <summary>
	/// スクロール開始
	/// </summary>
	void OnScrollStart(){
		m_isScroll = true;
	}

	/// <summary>
	/// スクロール終了
	/// </summary>
	void OnScrollStop(){
		m_isScroll = false;
	}

	/// <summary>
	/// 現在中心にあるオブジェクトの番号を取得
	/// </summary>
	/// <param name="outNearSize">中央から離れている距離(ローカル座標の値が入る)</param>
	/// <returns> 成功：番号   失敗：-1</returns>
	int		GetNearCenterObjectIndex( ref Vector3 outNearSize ){
		if ( m_sortBtnList == null ){
			return	-1;
		}

		// クリッピングの中心を取得
		UIPanel uiPanel = m_sortScrPanelObj.GetComponent<UIPanel>();
		if ( uiPanel == null ){
			return	-1;
		}
		// Distances are measured in the panel's parent space: the clip centre is the panel's local
		// position plus clipOffset, and each button's world position is brought into that same
		// space.
		Transform clippingTransform = uiPanel.cachedTransform.parent; 
		Vector3 clipPos = uiPanel.gameObject.transform.localPosition + (Vector3)uiPanel.clipOffset;

		// センターからの距離を測る
		Vector3 nearSize	= new Vector3( float.MaxValue, float.MaxValue, 0 );
		int	nearNo			= -1;
		for ( int i = 0; i < m_sortBtnList.Length; i++ ){
			if ( m_sortBtnList[i] == null ){
				continue;
			}

			// クリッピングの中心から要素までのベクトルを求める
			Vector3 localPos = clippingTransform.InverseTransformPoint( m_sortBtnList[i].transform.position );
			localPos -= clipPos;

			// センターに近いボタンを探す
			if ( Mathf.Abs(localPos.x) > Mathf.Abs(nearSize.x) || 
				 Mathf.Abs(localPos.y) > Mathf.Abs(nearSize.y) ){
				// A button replaces the best only if it is no farther on both axes, and ties
				// favour the later index; with equal x, offsets -90, 0 and 90 give index 1.
				continue;
			}

			nearSize = localPos;
			nearNo	 = i;
		}

		// With no non-null button, outNearSize keeps float.MaxValue in x and y and the result is
		// -1.
		outNearSize = nearSize; 

		return	nearNo;
	}

	/// <summary>
	/// ボタンアトラス名を取得
	/// </summary>
	/// <returns> アトラス名 </returns>
	public	string	GetSortBtnAtlasName(){
		return	AtlasName;
	}
	
	/// <summary>
	/// 現在のボタンアトラススプライト名を取得
	/// </summary>
	/// <returns> スプライト名 </returns>
	public	string	GetNowSelBtnSpriteName(){
		return string.Empty;
	}
	
	/// <summary>
	/// ボタンアトラススプライト名を取得
	/// </summary>
	/// <param name="index">ボタンのインデックス</param>
	/// <returns> スプライト名 </returns>
	public	string	GetBtnSpriteName( int index ){
		return string.Empty;
	}
	
	/// <summary>
	/// 現在のボタンテキスト名を取得
	/// </summary>
	/// <returns> テキスト </returns>
	public	string	GetNowSelBtnText(){
		if ( m_settingInfo.iconList != null ){
			return	null;
		}

		// A pick made since the last Show wins; otherwise the configured start index is used.
		int index = m_selIndex;
		if ( index < 0 ){
			if ( m_settingInfo.selIndex < 0 ){
				return	null;
			}

			index = m_settingInfo.selIndex;
		}

		// Bounded by both the button count and the typeList length before indexing the text table.
		if ( m_sortBtnList.Length <= index ){
			return	null;
		}

		if ( index >= m_settingInfo.typeList.Length ){
			return	null;
		}

		eType type = m_settingInfo.typeList[index];

		return	AppLocalize.GetInstance().GetMsg( SortLocalizeIdList[ (int)type ] );
	}
	
	/// <summary>
	/// ボタンテキストを取得
	/// </summary>
	/// <param name="index">ボタンのインデックス</param>
	/// <returns> テキスト </returns>
	public	string	GetBtnText( int index ){
		// Caller-supplied icons have no text, so the result is null.
		if ( m_settingInfo.iconList != null ){
			return	null;
		}

		if ( index < 0 ){
			return	null;
		}

		if ( m_sortBtnList.Length <= index ){
			return	null;
		}

		if ( index >= m_settingInfo.typeList.Length ){
			return	null;
		}

		eType type = m_settingInfo.typeList[index];

		return	AppLocalize.GetInstance().GetMsg( SortLocalizeIdList[ (int)type ] );
	}
}
