/*
 * Coordinates a friend search screen made of two child panels, a search input panel and a search
 * result panel, plus a character detail view opened through the parent callback. InitFirst stores
 * the settings and gives each child the HTTP API and a callback set that points back at this
 * object. The children then report readiness, activation, back navigation and events through
 * OnStandbyMenu, OnInitializedMenu, OnSelBackEndMenu and OnMenuComEvent. This object reports
 * Standby to its own parent only after both children have set their bit in m_is_first_init. m_rno0
 * records which panel is current and drives OnBackMenu and OnSelBackEndMenu, while m_rno1 lets
 * OnEvent reopen the result panel after the detail view.
 */
using UnityEngine;

/// <summary>
/// アプリメニューフレンド検索メニューコンポーネントクラス
/// </summary>
public class AppMenuFriendSearchMenuComponent : AppMonoBehaviourBaseMenuExtend
{
	// ----------------------------------------
	// const variables
	public const string REQUEST_NAME = "AppMenuFriendSearchMenuComponent";

	// ----------------------------------------
	// private stract

	/// <summary>
	/// メニューID
	/// </summary>
	private enum eMenuID
	{
		SearchPanel = 0,	//! フレンド検索
		SearchResult,		//! フレンド検索結果

		MaxMenu,
	}
	/// <summary>
	/// メニューステータスID
	/// </summary>
	public enum eStatusID
	{
		Invalid = 0,
		Standby,

		SearchPanel,		//! フレンド検索
		SearchResult,		//! フレンド検索結果
		CharacterDetail,	//! キャラ詳細

		MenuEnd,
	}
	/// <summary>
	/// 設定情報構造体
	/// </summary>
	public struct sSettingInfo
	{
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;
		public AppFriendHttpApi	friendHttpApi;
		public AppLabelLineConnectComponent friendNumerator;
		public AppLabelLineConnectComponent friendDenominator;
		public GameObject friendNumPanel;
		// ----------------------------------------
		// public function

		//! セット
		public void Set(AppMenuFriendSearchMenuComponent.sSettingInfo info)
		{
			if(callback == null)
			{
				callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			}
			callback.Set(info.callback);
			friendHttpApi = info.friendHttpApi;
			friendNumerator = info.friendNumerator;
			friendDenominator = info.friendDenominator;
			friendNumPanel = info.friendNumPanel;
		}
	}
	/// <summary>
	/// イベントID
	/// </summary>
	public enum eEventID
	{
		TransFriendSearchResult = 0,	//! フレンド検索結果へ遷移
		TransCharacterDetail,			//! キャラクター詳細パネルへ遷移
		ReversCharacterDetail,			//! キャラクター詳細パネルから戻る
		TabChangeHide,					//! タブ変更後の非表示用
	}

	// ----------------------------------------
	// private member variables

	[SerializeField] private GameObject PANEL_OBJ;					//! パネルオブジェクト参照
	[SerializeField] private AppMenuFriendSearchMenuPanelComponent SEARCH_PANEL_COM;			//! フレンド検索パネル参照
	[SerializeField] private AppMenuFriendSearchMenuResultPanelComponent SEARCH_RESULT_PANEL_COM;	//! フレンド検索結果パネル参照

	/// <summary>
	/// 設定情報 
	/// </summary>
	private sSettingInfo m_setting_info;
	/// <summary>
	/// 初期化待機用フラグ(初回限定)
	/// </summary>
	private int m_is_first_init;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// 削除時処理
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// コンポーネントが再利用するときに必要な処理
	/// </summary>
	public void Release()
	{
		// RNOの初期化
		this.SetRno((int)eStatusID.Invalid,0,0);
		// メニューステータスを通常に戻す
		this.SetMenuStatusID(eMenuStatusID.Invalid);
		// フレンド検索パネル解放
		if(SEARCH_PANEL_COM != null)
		{
			SEARCH_PANEL_COM.Release();
		}
		// フレンド検索結果パネル解放
		if(SEARCH_RESULT_PANEL_COM != null)
		{
			SEARCH_RESULT_PANEL_COM.Release();
		}
	}

	/// <summary>
	/// 初回の初期化
	/// </summary>
	public override void InitFirst(object data = null)
	{
		if(data == null)
		{
			return ;
		}

		// The unboxing cast throws InvalidCastException if data is not this component's
		// sSettingInfo.
		m_setting_info.Set((AppMenuFriendSearchMenuComponent.sSettingInfo)data);
		// The bits are cleared before the children are set up because the search panel's InitFirst
		// calls onStandby at once. That call lands in OnStandbyMenu, which reads these bits.
		m_is_first_init = 0x00;
		// 設定情報チェック
		if(m_setting_info.friendHttpApi == null){			return ;	}
		// If either child is missing, setup stops here; that child never reports, so this object
		// never reaches Standby.
		if(this.InitFirstSearchPanel() == false){			return ;	}
		if(this.InitFirstSearchResultPanel() == false){			return ;	}
	}
	private bool InitFirstSearchPanel()
	{
		if(SEARCH_PANEL_COM == null)
		{
			return false;
		}
		AppMenuFriendSearchMenuPanelComponent.sSettingInfo info = new AppMenuFriendSearchMenuPanelComponent.sSettingInfo();
		info.friendHttpApi = m_setting_info.friendHttpApi;
		// Each child gets its own callback object from SetSettingInfoCallback, and all of its
		// handlers lead back to this component.
		this.SetSettingInfoCallback(out	info.callback);
		SEARCH_PANEL_COM.InitFirst(info);
		return true;
	}
	private bool InitFirstSearchResultPanel()
	{
		if(SEARCH_RESULT_PANEL_COM == null)
		{
			return false;
		}
		AppMenuFriendSearchMenuResultPanelComponent.sSettingInfo info = new AppMenuFriendSearchMenuResultPanelComponent.sSettingInfo();
		info.friendHttpApi = m_setting_info.friendHttpApi;
		this.SetSettingInfoCallback(out	info.callback);
		SEARCH_RESULT_PANEL_COM.InitFirst(info);
		return true;
	}

	/// <summary>
	/// 初期化（インスタンス生成時）
	/// </summary>
	/// <param name="data">必要に応じて引数を使用して下さい（デフォルトはnull）</param>
	public override void	Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		// A callback given here is copied into the existing callback object through Set rather
		// than replacing the reference.
		if(callback != null){	m_setting_info.callback.Set(callback);	}
		// ミッションガイド（仮）
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2016));
		// フォン情報表示
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
		// フレンド検索パネルの初期化
		this.InitSearchPanelComponent();
	}
	private void InitializeFriendNum(bool isVisible)
	{
		if(	m_setting_info.friendNumerator == null ||
			m_setting_info.friendDenominator == null ||
			m_setting_info.friendNumPanel == null)
		{
			return ;
		}
		// Both counts are read from the user data on every call, so the labels show the values
		// current at that moment.
		int friendNum = AppApplicationManager.GetUserDataInstance().GetFriendNum();	//! フレンド数
		int friendMax = AppApplicationManager.GetUserDataInstance().GetFriendMax();	//! フレンド所持数
		m_setting_info.friendNumerator.SetText(friendNum.ToString());
		m_setting_info.friendDenominator.SetText(friendMax.ToString());
		// Every call in this class passes false, so the count panel is hidden after its labels are
		// filled.
		m_setting_info.friendNumPanel.SetActive(isVisible);
	}

	/// <summary>
	/// フレンド検索パネルの初期化
	/// </summary>
	private void InitSearchPanelComponent()
	{
		// 全体表示ON
		PANEL_OBJ.SetActive(true);
		// フレンド検索パネルの表示ON
		SEARCH_PANEL_COM.SetActive(true);
		// フレンド検索結果パネルの表示OFF
		SEARCH_RESULT_PANEL_COM.SetActive(false);
		// フレンド所持数の表示OFF
		this.InitializeFriendNum(false);
		
		// 初期化
		SEARCH_PANEL_COM.Initialize(null);
	}
	/// <summary>
	/// フレンド検索結果パネルへの遷移初期化
	/// </summary>
	/// <param name="data">必要に応じて引数を使用して下さい（デフォルトはnull）</param>
	private void TransSearchResultPanel(AppUserData data)
	{
		// 全体表示ON
		PANEL_OBJ.SetActive(true);
		// フレンド検索パネルの表示OFF
		SEARCH_PANEL_COM.SetActive(false);
		// フレンド検索結果パネルの表示ON
		SEARCH_RESULT_PANEL_COM.SetActive(true);
		// フレンド所持数の表示OFF
		this.InitializeFriendNum(false);
		
		// 初期化
		SEARCH_RESULT_PANEL_COM.Initialize(data);
	}
	/// <summary>
	/// フレンドキャラ詳細パネルへの遷移初期化
	/// </summary>
	/// <param name="data">必要に応じて引数を使用して下さい（デフォルトはnull）</param>
	private void TransCharacterDetail(AppStateInfo.stUnitInfo info)
	{
		// フレンド表示OFF
		PANEL_OBJ.SetActive(false);
		// フレンド検索パネルの表示OFF
		SEARCH_PANEL_COM.SetActive(false);
		// フレンド検索結果パネルの表示OFF
		SEARCH_RESULT_PANEL_COM.SetActive(false);

		// The current m_rno0 is passed to SetRno below as the second value. OnEvent later checks
		// m_rno1 against SearchResult to decide whether to reopen the result panel.
		AppRequestInfoFactory.stRequestDetail request_info = new AppRequestInfoFactory.stRequestDetail();
		// The id comes from AppMenuFriendControlComponent.eEventID rather than this class's enum,
		// since the request is handed up through the parent's onEvent; the unit info travels in
		// data.
		request_info.req_id	= (int)AppMenuFriendControlComponent.eEventID.TransCharacterDetail;	//! 戻るとき用のリクエストID
		request_info.data = info;

		// ステータス切り替え
		this.SetRno((int)eStatusID.CharacterDetail, m_rno0);
		// コールバック
		if(AppUIHelper.IsActiveDelegate(m_setting_info.callback.onEvent))
		{	// イベントコールバック登録
			m_setting_info.callback.onEvent(request_info);
		}
	}

	/// <summary>
	/// 各コンポーネントの初期非表示
	/// </summary>
	public void SetDefault()
	{
		// 親
		if(PANEL_OBJ != null){	PANEL_OBJ.SetActive(false);	}
		// Each child resets through its own SetDefault before it is hidden; null references are
		// skipped.
		if(SEARCH_PANEL_COM != null){	SEARCH_PANEL_COM.SetDefault();	SEARCH_PANEL_COM.SetActive(false);	}
		if(SEARCH_RESULT_PANEL_COM != null){	SEARCH_RESULT_PANEL_COM.SetDefault();	SEARCH_RESULT_PANEL_COM.SetActive(false);	}
	}

	/// <summary>
	/// 子のコンポーネントのコールバック設定
	/// </summary>
	public void SetSettingInfoCallback(out AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback)
	{
		// A fresh callback object is made on every call, so the two children never share one
		// instance.
		callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		callback.onStandby		= this.OnStandbyMenu;
		callback.onInitialized	= this.OnInitializedMenu;
		callback.onSelBackEnd	= this.OnSelBackEndMenu;
		callback.onSelEnd		= this.OnSelEndMenu;
		callback.onEvent		= this.OnMenuComEvent;
	}

	/// <summary>
	/// 戻る時のイベント処理
	/// </summary>
	public override void	OnBackMenu()
	{
		// Only the two panel states forward the back action. In any other state, such as
		// CharacterDetail or Standby, back does nothing here.
		eStatusID status_id = (eStatusID)m_rno0;
		switch(status_id)
		{
		// フレンド検索
		case eStatusID.SearchPanel:
			if(SEARCH_PANEL_COM != null)
			{
				SEARCH_PANEL_COM.OnBackMenu();
			}
			break;
		// フレンド検索結果
		case eStatusID.SearchResult:
			if(SEARCH_RESULT_PANEL_COM != null)
			{
				SEARCH_RESULT_PANEL_COM.OnBackMenu();
			}
			break;
		}
	}

	/// <summary>
	/// イベントコールバック
	/// </summary>
	/// <param name="data">文字列（デフォルトはnull）</param>
	public override void	OnEvent(object data = null)
	{
		if(data == null)
		{
			return ;
		}

		// data must be a boxed stRequestDetail; any other type throws on this cast.
		AppRequestInfoFactory.stRequestDetail request_info = (AppRequestInfoFactory.stRequestDetail)data;
		eEventID event_id = (eEventID)request_info.req_id;

		switch(event_id)
		{
		// イベント
		case eEventID.ReversCharacterDetail:
			// Coming back from character detail restores the global menu, help text and phone info
			// that Initialize also shows.
			GlobalMenu.AppGlobalMenu.Instance().Show();
			// ミッションガイド（仮）
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2016));
			// フォン情報表示
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			// パネル有効
			PANEL_OBJ.SetActive(true);
			// Only the result panel is reactivated and told to restore itself. If the detail view
			// was opened from another state, only PANEL_OBJ is turned back on.
			if(m_rno1 == (int)eStatusID.SearchResult)
			{	// フレンド検索結果のとき遷移前の位置でパネル再開
				// SetRno(m_rno1) makes SearchResult current again, so later back navigation
				// reaches the result panel.
				this.SetRno(m_rno1);	SEARCH_RESULT_PANEL_COM.SetActive(true);
				AppRequestInfoFactory.stRequestDetail result_info = new AppRequestInfoFactory.stRequestDetail();
				result_info.req_id = (int)AppMenuFriendSearchMenuResultPanelComponent.eEventID.ReversCharacterDetail;
				SEARCH_RESULT_PANEL_COM.OnEvent(result_info);
			}
			break;
		// タブ変更後の非表示用
		case eEventID.TabChangeHide:
			{
				// One request is reused for both children, and its id is overwritten with each
				// child's own TabChangeHide value before each send.
				AppRequestInfoFactory.stRequestDetail req_info = new AppRequestInfoFactory.stRequestDetail();
				if(SEARCH_PANEL_COM != null)
				{	// フレンド検索から
					req_info.req_id = (int)AppMenuFriendSearchMenuPanelComponent.eEventID.TabChangeHide;
					SEARCH_PANEL_COM.OnEvent(req_info);
				}
				if(SEARCH_RESULT_PANEL_COM != null)
				{	// フレンド検索結果から
					req_info.req_id = (int)AppMenuFriendSearchMenuResultPanelComponent.eEventID.TabChangeHide;
					SEARCH_RESULT_PANEL_COM.OnEvent(req_info);
				}
				// metaメニュー基準に戻す
				this.SetRno((int)eStatusID.MenuEnd);	// metaメニュー基準
				break;
			}
		}
	}

	// 各コンポーネントのデリゲート受け取る用
	private void  OnStandbyMenu(object obj)
	{
		if(obj == null)
		{
			return ;
		}
		// The sender is identified by comparing it with the two serialized panel references. Any
		// other object sets no bit but still reaches the check below.
		if(SEARCH_PANEL_COM.Equals(obj))
		{
			m_is_first_init |= 0x01;	// フレンド検索初期化
		}
		else if(SEARCH_RESULT_PANEL_COM.Equals(obj))
		{
			m_is_first_init |= 0x02;	// フレンド検索結果初期化
		}
		// MaxMenu is 2, so bits 0x01 and 0x02 are checked. If only the search panel has reported,
		// the value is 0x01, bit 0x02 is clear and this returns. Once both have reported the value
		// is 0x03 and the loop finishes.
		for(int index = 0; index < (int)eMenuID.MaxMenu; index++)
		{
			if((m_is_first_init & (0x01 << index)) == 0x00)
			{
				return ;	// 子メニュー初期化処理待ち
			}
		}
		// Standby is set and reported upward only once both children are ready.
		this.SetRno((int)eStatusID.Standby);
		this.SetMenuStatusID(eMenuStatusID.Standby);
		// 通常コールバック
		if(AppUIHelper.IsActiveDelegate(m_setting_info.callback.onStandby))
		{
			m_setting_info.callback.onStandby(this);
		}
	}
	/// <summary>
	/// 子のコンポーネントの初期化完了コールバック
	/// </summary>
	private void  OnInitializedMenu(object obj)
	{
		// フレンド検索メニュー初期化
		if(this.GetMenuStatusID() != eMenuStatusID.Active)
		{	// 一度でもTrueは無効
			// The first child activation marks this menu initialized and Active; later activations
			// skip this because the status is already Active.
			m_isInitialized = true;
			this.SetMenuStatusID(eMenuStatusID.Active);
		}

		// The state follows whichever child activated last, and that is the value OnBackMenu and
		// OnSelBackEndMenu switch on.
		if(SEARCH_PANEL_COM.Equals(obj))
		{
			this.SetRno((int)eStatusID.SearchPanel);
		}
		else if(SEARCH_RESULT_PANEL_COM.Equals(obj))
		{
			this.SetRno((int)eStatusID.SearchResult);
		}

		// 通常コールバック
		if(AppUIHelper.IsActiveDelegate(m_setting_info.callback.onInitialized))
		{
			m_setting_info.callback.onInitialized(this);
		}
	}
	/// <summary>
	/// 子のコンポーネントの終了コールバック（戻り）
	/// </summary>
	private void  OnSelBackEndMenu(object obj)
	{
		// Back from the search panel closes the whole menu and reports onSelBackEnd upward. Back
		// from the result panel returns to the search panel instead, without notifying the parent.
		eStatusID status_id = (eStatusID)m_rno0;
		switch(status_id)
		{
		// フレンド検索Home
		case eStatusID.SearchPanel:
			// パネル無効
			PANEL_OBJ.SetActive(false);
			SEARCH_PANEL_COM.SetActive(false);
			// 参照先
			this.SetRno((int)eStatusID.MenuEnd);	// metaメニュー基準
			// 通常コールバック
			if(AppUIHelper.IsActiveDelegate(m_setting_info.callback.onSelBackEnd))
			{
				m_setting_info.callback.onSelBackEnd(this);
			}
			break;
		// フレンド検索結果
		case eStatusID.SearchResult:
			SEARCH_RESULT_PANEL_COM.SetActive(false);
			SEARCH_PANEL_COM.SetActive(true);
			// 参照先
			this.SetRno((int)eStatusID.SearchPanel);	// フレンド検索基準
			{	// フレンド検索へ戻す
				AppRequestInfoFactory.stRequestDetail request_info = new AppRequestInfoFactory.stRequestDetail();
				request_info.req_id = (int)AppMenuFriendSearchMenuPanelComponent.eEventID.ReversFriendSearchResult;
				// The search panel reinitializes on this event only while it is in
				// TransFriendSearchResult, the state it enters after a successful search.
				SEARCH_PANEL_COM.OnEvent(request_info);
			}
			break;
		}
	}
	/// <summary>
	/// 子のコンポーネントの終了コールバック
	/// </summary>
	private void  OnSelEndMenu(object obj)
	{
	}
	/// <summary>
	/// Com内のイベントコールバック
	/// </summary>
	private void OnMenuComEvent(object obj)
	{
		if(obj == null)
		{
			return ;
		}
		// Children send ids from this class's eEventID, as the search panel does with
		// TransFriendSearchResult. The cast of data below throws if its type does not match the
		// id.
		AppRequestInfoFactory.stRequestDetail request_info = (AppRequestInfoFactory.stRequestDetail)obj;
		eEventID event_id = (eEventID)request_info.req_id;
		switch(event_id)
		{
		case eEventID.TransFriendSearchResult:	// フレンド検索結果へ遷移
			this.TransSearchResultPanel((AppUserData)request_info.data);
			break;
		case eEventID.TransCharacterDetail:		// キャラクター詳細パネルへ遷移
			this.TransCharacterDetail((AppStateInfo.stUnitInfo)request_info.data);
			break;
		}
	}
}
