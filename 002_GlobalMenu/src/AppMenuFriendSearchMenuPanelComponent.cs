/*
 * Runs the friend search input panel: a text input, a search button and a label showing the
 * player's own id. InitFirst stores the settings, clears the input, registers the search button in
 * the FriendSearch button group with the button disabled, and reports onStandby. Initialize later
 * resets the input, shows the player id, enters Action and reports onInitialized. While in Action,
 * Update enables the button only when the label holds text, and pressing it sends a search request
 * and moves to WaitRequestSearchFriend. A search that returns at least one user hands the first
 * user to the parent through onEvent. An empty result shows a message box, and closing it returns
 * to Action, as a ProcessMove error does.
 */
using UnityEngine;

/// <summary>
/// アプリメニューフレンド検索パネルコンポーネントクラス
/// </summary>
public class AppMenuFriendSearchMenuPanelComponent : AppMonoBehaviourBaseMenuExtend
{
	// ----------------------------------------
	// const variables
	public const string REQUEST_NAME = "AppMenuFriendSearchMenuPanelComponent";

	// ----------------------------------------
	// private stract

	/// <summary>
	/// ボタンID
	/// </summary>
	public enum eButtonID
	{
		Search	= 0,
	}
	/// <summary>
	/// メニューステータスID
	/// </summary>
	public enum eStatusID
	{
		Invalid = 0,
		Standby,
		Action,

		WaitRequestSearchFriend,
		TransFriendSearchResult,

		MenuEnd,
	}
	/// <summary>
	/// イベントID
	/// </summary>
	public enum eEventID
	{
		ReversFriendSearchResult = 0,
		TabChangeHide,
	}
	/// <summary>
	/// 設定情報構造体
	/// </summary>
	public struct sSettingInfo
	{
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;
		public AppFriendHttpApi	friendHttpApi;
		// ----------------------------------------
		// public function

		//! セット
		public void Set(AppMenuFriendSearchMenuPanelComponent.sSettingInfo info)
		{
			if(callback == null)
			{
				callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			}
			callback.Set(info.callback);
			friendHttpApi = info.friendHttpApi;
		}
	}

	// ----------------------------------------
	// private member variables

	[SerializeField] private GameObject INPUT_LABEL_OBJ;		//! ユーザー名インプット
	[SerializeField] private GameObject INPUT_TEXT_OBJ;		//! ユーザー名テキストオブジェクト参照
	[SerializeField] private GameObject SEARCH_BTN_OBJ;		//! 検索ボタンオブジェクト参照
	[SerializeField] private GameObject MY_ID_OBJ;			//! 自分のID表示領域

	/// <summary>
	/// 設定情報 
	/// </summary>
	private sSettingInfo m_setting_info;

	private void Start()
	{
	}

	private void Update()
	{
		// Polling runs only in Action, so while a request is pending, or after the panel has moved
		// on, the button is left as it was.
		if((eStatusID)m_rno0 != eStatusID.Action)
		{
			return ;
		}
		// 入力の値を監視
		aeNGUILabelExtend label = INPUT_TEXT_OBJ.GetComponent<aeNGUILabelExtend>();
		if(label == null){	return ;	}
		// Empty or null label text dims and disables the button; any text makes it clear and
		// active again.
		if(label.text == System.String.Empty || label.text == null)
		{
			AppModuleSpriteHelper.SetButtonColor(SEARCH_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor);
			AppModuleSpriteHelper.SetButtonActive(SEARCH_BTN_OBJ, false);
		}
		else
		{
			AppModuleSpriteHelper.SetButtonColor(SEARCH_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.ClearColor);
			AppModuleSpriteHelper.SetButtonActive(SEARCH_BTN_OBJ, true);
		}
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

		// Release removes the whole FriendSearch button group, not only the search button.
		this.DeleteButtonEvent();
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

		// The unboxing cast throws if data is not this class's sSettingInfo.
		m_setting_info.Set((AppMenuFriendSearchMenuPanelComponent.sSettingInfo)data);
		// 設定情報チェック
		if(m_setting_info.friendHttpApi == null){			return ;	}
		// If the input objects or their components are missing, setup stops here and no Standby is
		// reported, so the parent never sees both children ready.
		if(this.InitFirstInputLabel() == false){			return ;	}

		if(this.InitButtonEvent() == false){	return ;	}
		// The button starts dimmed and inactive; only Update changes that, after Initialize has
		// entered Action.
		AppModuleSpriteHelper.SetButtonColor(SEARCH_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor);
		AppModuleSpriteHelper.SetButtonActive(SEARCH_BTN_OBJ, false);

		// 初期化完了
		this.SetRno((int)eStatusID.Standby);
		this.SetMenuStatusID(eMenuStatusID.Standby);
		// 初期化完了通知
		if(AppUIHelper.IsActiveDelegate(m_setting_info.callback.onStandby))
		{	// スタンバイコールバック登録
			m_setting_info.callback.onStandby(this);
		}
	}
	private bool InitFirstInputLabel()
	{
		if(INPUT_LABEL_OBJ == null)
		{
			return false;
		}
		if(INPUT_TEXT_OBJ == null)
		{
			return false;
		}
		// インプット
		UIInput input = INPUT_LABEL_OBJ.GetComponent<UIInput>();
		if(input == null)
		{
			return false;
		}
		// Both the input value and the shown label are cleared, so a reopened panel starts with no
		// text.
		input.value = System.String.Empty;
		// ラベル
		aeNGUILabelExtend label = INPUT_TEXT_OBJ.GetComponent<aeNGUILabelExtend>();
		if(label == null)
		{
			return false;
		}
		label.text = System.String.Empty;
		label.color = new Color(0.5f, 0.5f, 0.5f);
		// ボタン
		AppModuleSpriteHelper.SetButtonColor(SEARCH_BTN_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor);
		// The button's BoxCollider is also turned off directly, in addition to the dimmed colour.
		aeGameObject.GetComponent<BoxCollider>(SEARCH_BTN_OBJ).enabled = false;
		return true;
	}

	/// <summary>
	/// 初期化（インスタンス生成時）
	/// </summary>
	/// <param name="data">必要に応じて引数を使用して下さい（デフォルトはnull）</param>
	public override void	Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		if(callback != null){	m_setting_info.callback.Set(callback);	}
		// フレンド検索パネル初期化
		this.InitSearchPanel();
		// キャラクター検索
		this.SetRno((int)eStatusID.Action);
		this.SetMenuStatusID(eMenuStatusID.Active);
		// 初期化完了通知
		if(AppUIHelper.IsActiveDelegate(m_setting_info.callback.onInitialized))
		{	// スタンバイコールバック登録
			m_setting_info.callback.onInitialized(this);
		}
	}
	/// <summary>
	/// フレンド検索パネル初期化
	/// </summary>
	private void InitSearchPanel()
	{
		// インプット初期化
		InitFirstInputLabel();
		// 自分のフレンドID表示
		if(MY_ID_OBJ != null)
		{
			aeNGUILabelExtend label = MY_ID_OBJ.GetComponent<aeNGUILabelExtend>();
			if(label != null)
			{
				// The player id is read from the net data container each time the panel is
				// initialized.
				label.text = AppNetDataContainer.GetInstance().GetPlayerId();
			}
		}
	}

	/// <summary>
	/// ボタンイベント初期化
	/// </summary>
	private bool InitButtonEvent()
	{
		// Deleting an existing group before creating it again keeps repeated InitFirst calls from
		// stacking a second group on the same priority.
		int pri_group = (int)AppBtnEventGpPri.ePri.FriendSearch;

		// 優先度グループが既に登録されている場合、削除して再設定する
		if(AppButtonEventManager.Instance().IsRegistGroupPri(pri_group))
		{
			AppButtonEventManager.Instance().DeleteGroup(pri_group);
		}
		// ボタングループ作成
		AppButtonEventManager.Instance().CreateGroup(pri_group, this.OnSelectButton, null, 0.6f);
		// ボタン登録
		if(SEARCH_BTN_OBJ != null)
		{
			AppButtonEventManager.Instance().RegistButton(pri_group, (int)eButtonID.Search, SEARCH_BTN_OBJ);
		}
		return true;
	}
	/// <summary>
	/// ボタンイベント削除
	/// </summary>
	private void DeleteButtonEvent()
	{
		int pri_group = (int)AppBtnEventGpPri.ePri.FriendSearch;
		// ボタングループ削除
		AppButtonEventManager.Instance().DeleteGroup(pri_group);
	}

	/// <summary>
	/// フレンド検索のリクエスト
	/// </summary>
	private void RequestSearchFriend()
	{
		UIInput input = INPUT_LABEL_OBJ.GetComponent<UIInput>();
		if(input == null)
		{
			return ;
		}
		// The search uses the UIInput value, while Update watches the label text. Success and
		// error arrive through the two handlers passed here.
		m_setting_info.friendHttpApi.SearchFriendReqFlow().Request(
			input.value,
			this.OnReqSearchFriendSuccess,
			this.OnReqSearchFriendError
			);
		// While in WaitRequestSearchFriend, Update stops polling, and OnBackMenu and TabChangeHide
		// leave the panel alone.
		this.SetRno((int)eStatusID.WaitRequestSearchFriend);
	}

	/// <summary>
	/// ボタン選択
	/// </summary>
	private void OnSelectButton(GameObject button)
	{
		// Only the search button is acted on; any other button in the group is ignored.
		if(SEARCH_BTN_OBJ.Equals(button))
		{	// 検索確定
			this.RequestSearchFriend();
		}
	}

	/// <summary>
	/// 初期非表示
	/// </summary>
	public void SetDefault()
	{
		this.SetActive(false);
	}

	/// <summary>
	/// 戻る時のイベント処理
	/// </summary>
	public override void OnBackMenu()
	{
		// Back closes the panel only while in Action; during a pending request or after a
		// successful search it does nothing.
		eStatusID status_id = (eStatusID)m_rno0;
		switch(status_id)
		{
		// フレンド検索Home
		case eStatusID.Action:
			// パネル無効
			this.SetActive(false);
			// 参照先
			this.SetRno((int)eStatusID.MenuEnd);	// metaメニュー基準
			// 通常コールバック
			if(AppUIHelper.IsActiveDelegate(m_setting_info.callback.onSelBackEnd))
			{	// スタンバイコールバック登録
				m_setting_info.callback.onSelBackEnd(this);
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

		AppRequestInfoFactory.stRequestDetail request_info = (AppRequestInfoFactory.stRequestDetail)data;
		eEventID event_id = (eEventID)request_info.req_id;

		switch(event_id)
		{
		// フレンド検索パネルに戻る
		case eEventID.ReversFriendSearchResult:
			// This acts only after a successful search has moved the state to
			// TransFriendSearchResult, so the same event in any other state changes nothing.
			if(m_rno0 == (int)eStatusID.TransFriendSearchResult)
			{	// フレンド検索パネルを初期化
				this.InitSearchPanel();
				// パネル有効
				this.SetActive(true);
				// 遷移後の処理へ移行
				this.SetRno((int)eStatusID.Action);
			}
			break;
		// タブ変更強制非表示
		case eEventID.TabChangeHide:
			if(m_rno0 == (int)eStatusID.Action ||
				m_rno0 == (int)eStatusID.TransFriendSearchResult)
			{	// フレンド検索
				// パネル無効
				this.SetActive(false);
				// metaメニュー基準に戻す
				this.SetRno((int)eStatusID.MenuEnd);	// metaメニュー基準
			}
			break;
		}
	}

	//! フレンド検索成功
	private void OnReqSearchFriendSuccess(object obj = null)
	{
		// The result is passed on only when onEvent is set and the first entry is non-null. For
		// example, an empty array or a null first entry falls through to the error message below.
		if(AppUIHelper.IsActiveDelegate(m_setting_info.callback.onEvent))
		{
			// ユーザーデータ取得
			AppUserData[] userData = AppApplicationManager.GetFriendAPIResultUserDataInstance();
			if(userData != null && userData.Length != 0 && userData[0] != null)
			{	// 検索結果成功のとき
				this.SetActive(false);	// パネル無効
				this.SetRno((int)eStatusID.TransFriendSearchResult);	// フレンド検索結果パネル表示準備

				AppRequestInfoFactory.stRequestDetail request_info = new AppRequestInfoFactory.stRequestDetail();
				request_info.req_id = (int)AppMenuFriendSearchMenuComponent.eEventID.TransFriendSearchResult;
				// Only the first user in the result array is sent to the parent.
				request_info.data = userData[0];
				m_setting_info.callback.onEvent(request_info);
				return ;	// 検索結果成功
			}
		}
		// 検索エラー
		{
			// エラーメッセージ
			string msg =	string.Format(
							AppLocalize.GetInstance().GetMsg(1017),
							string.Empty,
							m_setting_info.friendHttpApi.SearchFriendReqFlow().GetSearchIdString()
							);
			AppMessageBox.ShowOK(
					string.Empty,
					msg,
					new AppMessageBox.stButton(OnEndErrPopup, AppMessageBox.stButton.eType.OK, false),
					new AppMessageBox.stBoxState("ScaleStart", true)
					);
		}
	}

	//! フレンド検索エラー
	private void OnReqSearchFriendError(object obj = null)
	{
		// The error type decides the outcome: ProcessMove returns to Action so the user can search
		// again, and any other type changes room.
		AppMenuReqHttpSeqFlowBase.eErrTypeID errId = m_setting_info.friendHttpApi.SearchFriendReqFlow().GetErrorType();
		switch(errId)
		{
		// この画面のまま再開
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
			this.SetRno((int)eStatusID.Action);
			break;
		// それ以外はタイトルへ
		default:
			aeRoomManager.GetInstance().ChangeRoom(24);
			break;
		}
	}

	//! エラーポップアップを閉じたとき
	private void OnEndErrPopup()
	{
		// Returning to Action resumes Update's button polling, so another search can be made.
		this.SetRno((int)eStatusID.Action);
	}
}
