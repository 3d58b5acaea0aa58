/*
 * Shows the dish book list and keeps a locally stored seen-flags string in step with the user's
 * cooked-status string. Update drains queued requests named REQUEST_NAME. InitFirst registers the
 * sort button, restores the saved sort order and hides the sort panel. Initialize rebuilds m_list
 * from dish master data and, when it changed, downloads atlases for cooked dishes behind a filter,
 * building the table and sort menu once they have arrived. m_list is shared by the table view, the
 * sort code and Release, which disposes its items.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 図鑑束メニュー.
/// </summary>
public class AppMenuEtcBookListComponent : AppMonoBehaviourBaseMenuExtend
{
	// ------------------------------------------------------------
	// Public define
	// ------------------------------------------------------------
	// リクエスト名.
	public const string REQUEST_NAME = "AppMenuEtcBookListComponent";

	/// <summary>
	/// リクエストID.
	/// </summary>
	public enum eRequestID
	{
		InitFirst = 0,	// 初期化(初回).
		Initialize,		// 初期化.
		BackMenu,		// 一つ前のメニューに戻る.
	}

	// ------------------------------------------------------------
	// Private
	// ------------------------------------------------------------
	/// <summary>
	/// ソートメニュー設定.
	/// </summary>
	private AppSortMenu.sSettingInfo m_sort_setting_info;

	/// <summary>
	/// ソートリスト.
	/// </summary>
	private AppSortMenu.eType[] m_sort_types = new AppSortMenu.eType [] {
		AppSortMenu.eType.Id,
		AppSortMenu.eType.Name,
	};

	/// <summary>
	/// ソート表示種別
	/// </summary>
	private enum eSort
	{
		/// <summary>
		/// Values double as indices into m_sort_types (Id at 0, Name at 1) and as the stored
		/// m_sort_type, so the two orders must stay the same.
		/// </summary>
		Id,		// ID順.
		Name,	// 名前順.
	}

	/// <summary>
	/// ソート種別
	/// </summary>
	private int m_sort_type;

	/// <summary>
	/// 図鑑リスト
	/// </summary>
	private Dictionary<int, AppMenuEtcBookItem> m_list;

	/// <summary>
	/// テーブルビューインターフェース.
	/// </summary>
	private AppMenuEtcBookListItemInterface m_interface;

	/// <summary>
	/// ボタン認識ID.
	/// </summary>
	private enum eButtonID
	{
		/// <summary>
		/// The sort button uses ID 0; cells are registered with 1 + row index because
		/// InitializeTableView passes offset 1, so row 0 gets ID 1 and never clashes with it.
		/// </summary>
		SortBtn = 0,
		Item,
	}

	/// <summary>
	/// 状態ID.
	/// </summary>
	private enum eStatusID
	{
		Invalid = 0,	// 存在しない.
		Standby,		// 待機.
		WaitInitialize,	// 初期化待ち.
		ActionBase,		// ベース.
		MenuEnd,		// 終了.
	}

	// ------------------------------------------------------------
	// Serialize 項目
	// ------------------------------------------------------------

	// ソートボタン未選択状態.
	[SerializeField] private AppButtonStyleComponent SORT;
	// ソートボタン選択中.
	[SerializeField] private UnityEngine.GameObject SORT_POSITION;
	// リスト
	[SerializeField] private aeUITableViewComponent LIST;

	// ソート.
	[SerializeField]
	private GameObject SORT_PANEL;

	// ------------------------------------------------------------
	// Unityのメソッド (AppMenuEtcBookListComponent)
	// ------------------------------------------------------------
	// リクエスト更新.
	private void Update()
	{
		UpdateRequest();

		// 状態別処理を行う.
		switch( (eStatusID)m_rno0 )
		{
		case eStatusID.Invalid:
			break;

		case eStatusID.Standby:
			break;

		case eStatusID.WaitInitialize:
			break;

		// ベース.
		case eStatusID.ActionBase:
			// While the screen is in ActionBase and active, AppMenuCheckDateLine.Check runs every
			// frame.
			if(this.gameObject.activeSelf)
			{
				AppMenuCheckDateLine.Check();
			}
			break;

		// 終了.
		case eStatusID.MenuEnd:
			break;
		}
	}

	/// <summary>
	/// 削除時.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		Release();
	}

	/// <summary>
	/// 解放処理.
	/// </summary>
	public void Release()
	{
		// RnO設定.
		base.SetRno( (int)eStatusID.Invalid, 0, 0 );
		
		// 画面ステータスIDを設定.
		this.SetMenuStatusID( eMenuStatusID.Invalid );

		// ボタン制御グループの削除.
		DeleteButtonEventGroup();

		// Each item holds a dish copy made in InitializeList, so the copy is disposed before the
		// item itself.
		if (m_list != null) {
			foreach (KeyValuePair<int, AppMenuEtcBookItem> item in m_list) {
				AppDataUtil.DisposeData(item.Value.dish);
				item.Value.Dispose();
			}
			m_list.Clear();
			m_list = null;
		}

		if (m_interface != null) {
			m_interface.Dispose();
			m_interface = null;
		}
	}
	// ------------------------------------------------------------
	// ユーザーメソッド (AppMenuEtcBookListComponent)
	// ------------------------------------------------------------
	/// <summary>
	/// リクエスト更新.
	/// </summary>
	private void UpdateRequest()
	{
		// リクエストで同じ名称のものを取得する.
		AppRequestInfoFactory.stRequestInfo stReqInfo = new AppRequestInfoFactory.stRequestInfo();
		// Get is called until it returns false, so several requests queued in one frame are all
		// handled here in order.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref stReqInfo ) )
		{
			eRequestID eId = (eRequestID)stReqInfo.detail.req_id;

			// リクエストID別に分岐させる.
			switch( eId )
			{
			// 初期化.
			case eRequestID.InitFirst:
				this.InitFirst( stReqInfo.detail.data );
				break;

			// 初期化.
			case eRequestID.Initialize:
				Initialize( stReqInfo.detail.data );
				break;

			// 一つ前のメニューに戻る.
			case eRequestID.BackMenu:
				// BackMenu requests are consumed without any action.
				break;
			}
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="data">Data.</param>
	public override void InitFirst( object data = null )
	{
		//アイテム画面削除
		this.DeleteButtonEventGroup();

		// BGの情報を手動で設定.
		AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.Etc );
		AppBGComponent.ChangeActiveBg();

		// 画面種別毎の初回処理.
		this.InitFirstRootMenu( data );

		// RnO設定.
		base.SetRno( (int)eStatusID.Standby, 0, 0 );
		
		// 画面ステータスIDを設定.
		this.SetMenuStatusID( eMenuStatusID.Standby );
	}

	/// <summary>
	/// リストシステムの初回処理.
	/// </summary>
	/// <param name="data">Data.</param>
	private bool InitFirstRootMenu( object data )
	{
		this.InitButtonEvent();

		// The saved sort index is restored here and later passed to the sort menu as its selected
		// index.
		m_sort_type = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.EtcBookList);

		// The sort panel stays hidden until InitSortMenu, which runs only once the table is ready
		// or nothing needed rebuilding.
		SORT_PANEL.SetActive(false);

		return true;
	}

	/// <summary>
	/// メニュー初期化.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="callback">Callback.</param>
	public override void Initialize(object data = null, cCallbackInfo callback = null)
	{
		// RnO設定.
		base.SetRno( (int)eStatusID.ActionBase, 0, 0 );

		// 画面ステータスIDを設定.
		this.SetMenuStatusID( eMenuStatusID.Active );

		// ヘルプ and 電話帳ボタンを表示.
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 2005 ) );
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		// The interface is created once and reused across Initialize calls; Release disposes it.
		if (m_interface == null) {
			m_interface = new AppMenuEtcBookListItemInterface();
		}

		// If the list changed, the table is reset; when RequestAtlas started downloads, the table
		// and sort menu are built later in OnRequestEnd, otherwise at once. With no change, the
		// existing table is kept and only the sort menu is shown again.
		if (this.InitializeList()) {
			this.LIST.Reset(true);
			if (this.RequestAtlas()) {
				GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Normal);
			} else {
				this.InitializeTableView();
				this.InitSortMenu();
			}
		} else {
			this.InitSortMenu();
		}
		// This runs right away, even while downloads are pending, so m_list is already sorted when
		// OnRequestEnd builds the table.
		this.OnInitializeEnd();
	}

	/// <summary>
	/// Returns true when a dish was added to m_list or its cooked flag changed, which tells
	/// Initialize to rebuild the table.
	/// </summary>
	private bool InitializeList() {
		bool changeflag = false;
		int max_id = 0;

		var book_data = AppLocalDataContainer.GetInstance().GetDishBook();
		//料理マスタの情報を取得
		List<AppDishMasterData> dish_data = AppDataUtil.QueryDishMasterDataList(-1);
		List<AppMenuEtcBookItem> list = new List<AppMenuEtcBookItem>();
		string dish_status = AppApplicationManager.GetUserDataInstance().GetDishBookUserData().GetStatus();
		for (int i = 0; i < dish_data.Count; ++i) {
			AppMenuEtcBookItem item = new AppMenuEtcBookItem();
			item.dish = dish_data[i];

			int dish_id = dish_data[i].GetDishSeq();
			// A dish is cooked when its seq position in the status string is '1', and new when the
			// book string is too short for it or holds '0' there. Example: status "0110" with seq
			// 2 gives cooked; book "01" has length 2, so the dish is new.
			if (dish_status.Length > dish_id && dish_status[dish_id] == '1') {
				item.cooked = true;
				if (book_data.Length <= dish_id || (book_data.Length > dish_id && book_data[dish_id] == '0')) {
					item.is_new = true;
				}
			}

			if (dish_id > max_id) {
				max_id = dish_id;
			}
			list.Add(item);
		}

		if (this.m_list == null) {
			this.m_list = new Dictionary<int, AppMenuEtcBookItem>();
		}

		for (int i = 0; i < dish_data.Count; ++i) {
			// list[i] was built from dish_data[i], so this lookup returns that same dish's cooked
			// flag.
			bool is_unlocked = IsUnLocked(list, dish_data[i].GetId());
			// New entries are keyed by GetId and hold a copy of the master data, because the
			// originals are disposed at the end of this method.
			if (!m_list.ContainsKey(dish_data[i].GetId())) {
				AppMenuEtcBookItem data = new AppMenuEtcBookItem();
				data.dish = new AppDishMasterData();
				data.dish.CopyFrom(dish_data[i]);
				data.cooked = is_unlocked;
				data.is_new = list[i].is_new;
				m_list.Add(dish_data[i].GetId(), data);

				changeflag = true;
			} else {
				// For existing entries only cooked is compared and updated; is_new keeps the value
				// it got when the entry was added.
				if (m_list[dish_data[i].GetId()].cooked != is_unlocked) {
					m_list[dish_data[i].GetId()].cooked = is_unlocked;				
					changeflag = true;
				}
			}
		}

		// The book string is padded with '0' to length max_id + 1; with length 3 and max_id 5 it
		// gains three zeros and becomes length 6.
		if (max_id >= book_data.Length) {
			for (int i = book_data.Length; i <= max_id; ++i) {
				book_data += "0";
			}
		}
		AppLocalDataContainer.GetInstance().SetDishBook(book_data);
		AppLocalDataContainer.GetInstance().SaveData();

		for (int i = 0; i < dish_data.Count; ++i) {
			AppDataUtil.DisposeData(dish_data[i]);
			dish_data[i] = null;
		}
		dish_data = null;
		return changeflag;
	}

	/// <summary>
	/// ソートメニューの初期化.
	/// </summary>
	private void InitSortMenu() {
		this.SORT_PANEL.SetActive(true);

		// ソートボタンの初期化.
		this.m_sort_setting_info.rootPos = this.SORT_POSITION.transform.localPosition;
		this.m_sort_setting_info.typeList = m_sort_types;
		this.m_sort_setting_info.selIndex = m_sort_type;
		this.m_sort_setting_info.space = 10f;
		// Height is icon height times the type count plus space times the count minus one; with
		// two types and space 10 that is iconSize.y * 2 + 19. iconSize is whatever the struct
		// already holds.
		this.m_sort_setting_info.clipSize = new Vector2( m_sort_setting_info.iconSize.x, m_sort_setting_info.iconSize.y * m_sort_types.Length + ( m_sort_setting_info.space * m_sort_types.Length - 1 ) );
		this.m_sort_setting_info.prg = this.OnSelSortButton;
		AppSortMenu.Instance().Initialize( this.m_sort_setting_info );
		// The button text is read from the sort menu after its Initialize, so it matches selIndex.
		this.SORT.SetButtonModeColorAndText( AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText() );
	}

	/// <summary>
	/// 解放済みの料理かどうか.
	/// </summary>
	/// <returns><c>true</c> if s unlocked the specified data id; otherwise, <c>false</c>.</returns>
	/// <param name="data">Data.</param>
	/// <param name="id">Identifier.</param>
	private bool IsUnLocked(List<AppMenuEtcBookItem> data, int id)
	{
		if( data == null )
		{
			return false;
		}

		for (int i = 0; i < data.Count; ++i) {
			if (data[i].dish.GetId() == id) {
				return data[i].cooked;
			}
		}
		return false;
	}

	/// <summary>
	/// アトラス取得.
	/// </summary>
	/// <returns>false : 取得する必要無し</returns>
	private bool RequestAtlas() {
		// Returns true if any cooked dish exists; every cooked dish gets a download request on
		// each call and keeps its handle for OnRequestEnd.
		bool ret = false;
		foreach (KeyValuePair<int, AppMenuEtcBookItem> item in m_list) {
			if (item.Value.cooked) {
				ret = true;
				item.Value.handle_id = AppAssetBundleManager.RequestDish<GameObject>(item.Value.dish, OnRequestEnd<GameObject>);
			}
		}
		return ret;
	}

	/// <summary>
	/// アトラスロード完了.
	/// </summary>
	private void OnRequestEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error) {
		// Each callback rechecks all items, and the table is built in a callback only when no
		// cooked dish is left without an atlas.
		bool is_completed = true;
		foreach (KeyValuePair<int, AppMenuEtcBookItem> item in m_list) {
			if (item.Value.handle_id == handle_id) {
				if (state == aeAssetBundleManager.eDownLoadState.Success) {
					item.Value.atlas = aeGameObject.GetComponent<UIAtlas>(data as GameObject);
				}
				// A failed download leaves the dish shown as not cooked so the table can still be built.
				if (item.Value.atlas == null) {
					item.Value.cooked = false;
				}
			}
			if (item.Value.atlas == null && item.Value.cooked) {
				is_completed = false;
			}
		}

		if (is_completed) {
			this.InitializeTableView();
			this.InitSortMenu();
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		}
	}

	/// <summary>
	/// テーブルビューの初期化.
	/// </summary>
	private void InitializeTableView() {
		// Offset 1 keeps cell button IDs clear of the sort button; the table gets a new list of
		// m_list's values in their current order.
		this.m_interface.SetData(1, new List<AppMenuEtcBookItem>(m_list.Values));
		aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
		setting.target = this.m_interface;
		this.LIST.Initialize(setting, true);
	}

	/// <summary>
	/// ボタンイベント初期化.
	/// </summary>
	private void InitButtonEvent() {
		int gid_etc_book = (int)AppBtnEventGpPri.ePri.EtcBookList;
		// The group is created only if none is registered under this priority; InitFirst deletes
		// it just before, so normally a new one is made.
		if(!AppButtonEventManager.Instance().IsRegistGroupPri(gid_etc_book))
		{
			AppButtonEventManager.Instance().CreateGroup( gid_etc_book, this.OnSelectButton );
		}

		if (this.SORT != null) {
			AppButtonEventManager.Instance().RegistButton(gid_etc_book, (int)eButtonID.SortBtn, this.SORT.gameObject);
		}
	}

	/// <summary>
	/// ボタンイベントグループの削除.
	/// </summary>
	private void DeleteButtonEventGroup()
	{
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.EtcBookList);
	}

	/// <summary>
	/// 初期化完了時のイベント.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void OnInitializeEnd(object obj = null) {

		this.ListSort();

		// RnO設定.
		base.SetRno( (int)eStatusID.ActionBase, 0, 0 );
	}

	/// <summary>
	/// 料理図鑑画面に戻る.
	/// </summary>
	public override void OnBackMenu()
	{
		//料理図鑑の一覧に遷移する画面に戻る
		AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.List, false, AppMenuEtcComponent.REQUEST_NAME);

		// RnO設定.
		base.SetRno( (int)eStatusID.Standby, 0, 0 );

		// 画面ステータスIDを設定.
		this.SetMenuStatusID( eMenuStatusID.Standby );
	}

	/// <summary>
	/// ボタンイベント.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnSelectButton(GameObject obj)
	{
		if (obj == null) {
			return;
		}

		// The sort button opens the sort menu; any other object is treated as a list cell.
		if (this.SORT.gameObject.Equals(obj)) {
			AppSortMenu.Instance().Show();
		} else {
			AppMenuEtcBookDetailComponent.stSettingInfo stInfo = new AppMenuEtcBookDetailComponent.stSettingInfo();
			stInfo.item = obj.GetComponent<AppMenuEtcBookListItemComponent>().GetData();
			// Uncooked dishes only play the cancel sound and open nothing.
			aeSoundManager.GetSE().Play(stInfo.item.cooked ? aeSoundFileName.eList.SeOk : aeSoundFileName.eList.SeCancel);

			if (stInfo.item.cooked) {
				var book_data = AppLocalDataContainer.GetInstance().GetDishBook();
				//料理したものは新規アイコンを削除する
				obj.GetComponent<AppMenuEtcBookListItemComponent>().SetIsNew(false);
				// The seen flag at the dish's seq is set to '1' only when the string reaches that
				// position. Example: "0000" with seq 2 becomes "00" + "1" + "0" = "0010"; seq 0
				// and the last position use the two shorter branches.
				if (book_data.Length > stInfo.item.dish.GetDishSeq()) {
					if (stInfo.item.dish.GetDishSeq() == 0) {
						book_data = "1" + book_data.Substring(stInfo.item.dish.GetDishSeq() + 1);
					} else if (stInfo.item.dish.GetDishSeq() == book_data.Length - 1) {
						book_data = book_data.Substring(0, stInfo.item.dish.GetDishSeq()) + "1";
					} else {
						book_data = book_data.Substring(0, stInfo.item.dish.GetDishSeq()) + "1" + 
													book_data.Substring(stInfo.item.dish.GetDishSeq() + 1);
					}
					AppLocalDataContainer.GetInstance().SetDishBook(book_data);
					AppLocalDataContainer.GetInstance().SaveData();
				}

				// The chosen item goes to the detail screen as a queued Initialize request before
				// the menu switch.
				AppRequestInfo.Instance().Add( REQUEST_NAME, AppMenuEtcBookDetailComponent.REQUEST_NAME, (int)AppMenuEtcBookDetailComponent.eRequestID.Initialize, stInfo );
				stInfo.item.is_new = false;
				AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.PictureBookDetail, true, AppMenuEtcComponent.REQUEST_NAME);

				// RnO設定.
				base.SetRno( (int)eStatusID.Standby, 0, 0 );

				// 画面ステータスIDを設定.
				this.SetMenuStatusID( eMenuStatusID.Standby );
			}
		}
	}

	/// <summary>
	/// ソートボタン.
	/// </summary>
	/// <param name="index">Index.</param>
	private void OnSelSortButton(int index)
	{
		// 選択されたモードと更新されたモードが異なっている場合は、表示を切り替えます
		if( this.m_sort_type == index )
		{
			// Picking the current order only shows the sort button again; nothing is saved or
			// re-sorted.
			this.SORT.SetActive( true );
			return;
		}

		// A new order is saved locally, then the list is re-sorted and the table rebuilt from it.
		this.m_sort_type = index;
		AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.EtcBookList, index);
		AppLocalDataContainer.GetInstance().SaveData();
		this.SORT.SetButtonModeColorAndText( AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText() );
		this.SORT.SetActive( true );
		this.ListSort();
		this.InitializeTableView();
	}

	/// <summary>
	/// Rebuilds m_list in sorted order because a Dictionary keeps no explicit order; the same
	/// instances are re-added from the work list.
	/// </summary>
	private void ListSort() {

		// The work list copies the pairs; any sort index other than Id or Name leaves them in
		// m_list's current order.
		List<KeyValuePair<int, AppMenuEtcBookItem> > work = new List<KeyValuePair<int, AppMenuEtcBookItem> >(this.m_list);
		switch (this.m_sort_type) {
		case (int)eSort.Name:
			work.Sort(SortName);
			break;
		case (int)eSort.Id:
			work.Sort(SortID);
			break;
		}

		if (this.m_list != null) {
			this.m_list.Clear();
			this.m_list = null;
		}

		this.m_list = new Dictionary<int, AppMenuEtcBookItem>();
		foreach (KeyValuePair<int, AppMenuEtcBookItem> item in work) {
			this.m_list.Add(item.Key, item.Value);
		}
	}

	private int SortID(KeyValuePair<int, AppMenuEtcBookItem> x, KeyValuePair<int, AppMenuEtcBookItem> y) {
		// Sorts ascending by dish seq; for example, seqs 5 and 2 give 3, so the dish with seq 2
		// comes first.
		return x.Value.dish.GetDishSeq() - y.Value.dish.GetDishSeq();
	}

	private int SortName(KeyValuePair<int, AppMenuEtcBookItem> x, KeyValuePair<int, AppMenuEtcBookItem> y) {
		return string.Compare(x.Value.dish.GetSortName(), y.Value.dish.GetSortName());
	}
}
