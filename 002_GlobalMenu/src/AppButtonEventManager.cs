/*
 * Routes per-frame button input for two tiers of prioritized button groups: a most tier polled
 * before a normal tier, each group wrapping one AppButtonEvent that holds its buttons and
 * callbacks. All state is static behind a lazily created singleton, and the owner must call
 * Execution once per frame from its Update. While Execution runs, the public mutators turn their
 * calls into requests in a shared AppRequestInfoFactory queue instead of changing the lists, and
 * UpdateRequest applies those requests at the start and at the end of Execution. A two-state
 * machine (WaitClick, NowClick) lets the first group that reports a click own input until it
 * releases. Registered end-of-frame callbacks run last.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ボタンイベント管理.
/// </summary>
public class AppButtonEventManager {

	/// <summary>
	/// 処理後実行イベント.
	/// </summary>
	public delegate void OnEndBtnEvExec();

	/// <summary>
	/// 優先度指定タイプ.
	/// </summary>
	public enum ePriorityType
	{
		/// <summary>
		/// WaitClick polls the Most list before the Normal list, so a click in any most group keeps
		/// every normal group from running for that frame.
		/// </summary>
		Most,		// 最優先.
		Normal,		// 通常.
	};

	/// <summary>
	/// ステータス.
	/// </summary>
	public enum eStatus
	{
		/// <summary>
		/// WaitClick polls every enabled group each frame, while NowClick executes only the group
		/// recorded in m_click_info.
		/// </summary>
		WaitClick,		// クリック待ち
		NowClick,		// 現在クリック中
	};

	/// <summary>
	/// グループ情報.
	/// </summary>
	public struct stButtonGpInfo
	{
		/// <summary>
		/// Disabled groups are skipped when looking for a new click, and in NowClick they cancel
		/// the click that is held.
		/// </summary>
		public bool enable;						// 有効無効.
		/// <summary>
		/// Unique within one list, because both create paths reject a duplicate. Lookups return the
		/// first match.
		/// </summary>
		public int priority;					// 優先度.
		/// <summary>
		/// May be null in principle; the polling and delete paths skip or guard a null event.
		/// </summary>
		public AppButtonEvent eventInfo;		// ボタングループ.
	}

	/// <summary>
	/// クリック中情報.
	/// </summary>
	public struct stClickGpInfo
	{
		/// <summary>
		/// Records which group currently owns input. Type and priority together identify the group,
		/// because a priority is unique only within its own list.
		/// </summary>
		public bool isClick;					// クリックしているグループがあるか.
		public ePriorityType type;				// グループ優先度タイプ.
		public AppButtonEvent.eClickType clickType;		// クリックタイプ
		public int priority;					// 優先度（ボタングループ）.

		/// <summary>
		/// Puts the record into its no-click state. Priority becomes int.MaxValue so that it names
		/// no real group until a new click overwrites it.
		/// </summary>
		public void clear()
		{
			isClick = false;
			type = ePriorityType.Most;
			clickType = AppButtonEvent.eClickType.NoWait;
			priority = int.MaxValue;
		}
	};

	/// <summary>
	/// リクエスト関係.
	/// </summary>
	private const string REQUEST_NAME = "ButtonEventMng";
	/// <summary>
	/// Each value is stored as the int req_id of a queued request and cast back in UpdateRequest's
	/// switch. The same numbers are passed as uint filters to m_request.Peek, so renumbering them
	/// changes which pending requests the IsRegist* lookups see.
	/// </summary>
	public enum eRequestID
	{
		CreateMostGp = 0,		// 最優先設定作成
		CreateGp = 1,			// 通常設定作成
		RegistMostBtn = 2,		// 最優先ボタン登録
		RegistBtn = 3,			// 通常ボタン登録
		DeleteMostGp = 4,		// 最優先BtnGp削除
		DeleteGp = 5,			// 通常BtnGp削除
		DeleteMostBtn = 6,		// 最優先Btn削除
		DeleteBtn = 7,			// 通常Btn削除
		EnableMostGp = 8,		// 最優先BtnGp有効無効
		EnableGp = 9,			// 通常BtnGp有効無効
		ForcePressMostBtn = 10,	// 最優先Btn強制押下判定
		ForcePressBtn = 11,		// 通常Btn強制押下判定
		AddEndExecution = 12,	// 終了時コールバック登録
		RemoveEndExecution = 13,// 終了時コールバック削除
	};
	/// <summary>
	/// Payload boxed into stRequestDetail.data for every request this class queues. Each request
	/// kind fills only the fields its Exe method reads and leaves the rest at their defaults.
	/// </summary>
	public struct stRequestInfo
	{
		public bool enable;						// 有効無効.
		public int gpPriority;					// グループ優先度
		public int btnPriority;					// ボタン優先度
		public GameObject button;				// ボタン情報.
		public AppButtonEvent.OnSelect prg;		// コールバック.
		public AppButtonEvent.OnLongPress longPressPrg;		// コールバック（長押し中）.
		/// <summary>
		/// Passed to AppButtonEvent.Initialize when a queued group creation is applied.
		/// </summary>
		public float longPressTime;				// コールバック（長押し中）への遷移時間.
		/// <summary>
		/// Carries the OnEndBtnEvExec delegate for AddEndExecution and RemoveEndExecution requests;
		/// UpdateRequest casts it back.
		/// </summary>
		public object obj;						// 任意の情報を指定できるデータ.
		/// <summary>
		/// Copies every field from another request value into this one.
		/// </summary>
		public void Set(stRequestInfo info)
		{
			enable = info.enable;
			gpPriority = info.gpPriority;
			btnPriority = info.btnPriority;
			button = info.button;
			prg = info.prg;
			longPressPrg = info.longPressPrg;
			longPressTime = info.longPressTime;
			obj = info.obj;
		}
	};

	/// <summary>
	/// 変数群
	/// </summary>
	private static AppButtonEventManager m_instance = null;				// 唯一のインスタンス.

	/// <summary>
	/// Both lists are re-sorted by ascending priority after each creation, so lower numbers are
	/// polled first.
	/// </summary>
	private static List<stButtonGpInfo> m_most_list;					// 最優先グループリスト.
	private static List<stButtonGpInfo> m_normal_list;					// 通常グループリスト.
	/// <summary>
	/// Changed by the click polling, by group or button deletion, and reset to WaitClick by
	/// Initialize.
	/// </summary>
	private static eStatus m_status = eStatus.WaitClick;				// ステータス.
	private static stClickGpInfo m_click_info;							// クリック中情報.
	/// <summary>
	/// One queue serves this manager and the style event; entries are told apart by sender id in
	/// UpdateRequest.
	/// </summary>
	private static AppRequestInfoFactory m_request;						// リクエスト.
	/// <summary>
	/// Read only by CreateMostGroupExe. Normal groups always receive LONG_PRESS_BLURRED instead.
	/// </summary>
	private static float m_longPressBlurred;							// 強制長押し完了移行用（ズレ許容値）

	private static AppButtonStyleEvent m_style_event = null;			// ボタンスタイルイベント.

	/// <summary>
	/// Default longPressTime for CreateMostGroup and CreateGroup when the caller omits it.
	/// </summary>
	private const float LONG_PRESS_TIME = 0.6f;							// 押した時に実行まで遅らせる場合の待機.
	private const float LONG_PRESS_BLURRED = 10.0f;						// デフォルトの強制長押し完了移行用（ズレ許容値）

	/// <summary>
	/// True only inside Execution. The public mutators check it to choose between queuing a request
	/// and acting at once.
	/// </summary>
	private static bool m_is_now_execution;		// 現在実行中か?
	/// <summary>
	/// Delegates run by OnEndExecution at the end of each Execution.
	/// </summary>
	private static List<OnEndBtnEvExec> m_end_exec_ev_list;		// 処理後実行イベントリスト.
	/// <summary>
	/// True while OnEndExecution walks the callback list, so Add and RemoveEndExecution queue a
	/// request instead of changing the list that is being iterated.
	/// </summary>
	private static bool m_is_now_end_exec_callback;		// コールバック中か?
	/// <summary>
	/// Set by Reset during Execution. Execution carries out the deletion after the click update, so
	/// the lists do not shrink while they are being polled.
	/// </summary>
	private static bool m_is_reset_req;			// 実行中に要求されたリセットがあるか?
	/// <summary>
	/// Group priorities to keep, handed to DeleteGroupListLimit. Null means every group that has an
	/// event is removed.
	/// </summary>
	private static int[] m_reset_most_not_del;		// 保留中リセットのMost削除しないリスト.
	private static int[] m_reset_normal_not_del;	// 保留中リセットのNormal削除しないリスト.

	/// <summary>
	/// コンストラクタ
	/// </summary>
	private AppButtonEventManager()
	{
	}

	/// <summary>
	/// 唯一のインスタンスを取得する.
	/// </summary>
	/// <returns></returns>
	public static AppButtonEventManager Instance()
	{
		// The first access builds the instance and runs Initialize, which creates the lists, the
		// request queue and the style event.
		if (m_instance == null) {
			m_instance = new AppButtonEventManager();
			Initialize();
		}
		return m_instance;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public static bool Initialize()
	{
		// 存在していなければ生成.
		if (m_most_list == null) {
			m_most_list = new List<stButtonGpInfo>();
		}
		// 存在していなければ生成.
		if (m_normal_list == null) {
			m_normal_list = new List<stButtonGpInfo>();
		}
		if (m_request == null) {
			// Created only once and then shared with the style event, so both read and write the
			// same queue.
			m_request = new AppRequestInfoFactory( -1 );
			m_request.Initialize( 256 );
		}
		// スタイルイベント.
		if ( m_style_event == null ) {
			m_style_event = new AppButtonStyleEvent();
			// The style event receives references to the same two lists and the same queue, so
			// groups created here are visible to it without copying.
			AppButtonStyleEvent.stSettingInfo info = new AppButtonStyleEvent.stSettingInfo();
			info.request_name = REQUEST_NAME;
			info.most_list = m_most_list;
			info.normal_list = m_normal_list;
			info.request = m_request;
			m_style_event.Initialize( info );
		}
		// Runs on every call, so calling Initialize again empties both lists and the click state
		// while the containers are reused.
		m_most_list.Clear();
		m_normal_list.Clear();
		m_click_info.clear();
		m_status = eStatus.WaitClick;
		m_longPressBlurred = LONG_PRESS_BLURRED;

		m_is_now_execution = false;
		m_is_reset_req = false;
		// A fresh list replaces any earlier one, which drops previously registered end-of-frame
		// callbacks.
		m_end_exec_ev_list = new List<OnEndBtnEvExec>();
		m_is_now_end_exec_callback = false;

		return true;
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public static void Release()
	{
		// 生成されていなければ何もしない.
		if (m_instance == null) {
			// Nothing to release before Instance has been called or after a previous Release.
			return;
		}

		// 格納されたイベントを全て削除.
		DeleteGroupAll(m_most_list);
		// Each group's AppButtonEvent is disposed before its list is cleared.
		DeleteGroupAll(m_normal_list);
		m_request.Clear();
		if ( m_style_event != null ) {
			m_style_event.Release();
		}

		m_is_now_execution = false;
		m_end_exec_ev_list.Clear();
		// Left null here. OnEndExecution checks for that, and the next Instance call recreates the
		// list through Initialize.
		m_end_exec_ev_list = null;
		m_is_now_end_exec_callback = false;

		// インスタンスは削除.
		m_instance = null;
	}

	/// <summary>
	/// 更新処理.
	/// （親のUpdateから呼ばれるように.）
	/// </summary>
	public void Execution()
	{
		// 生成されていなければ何もしない.
		if (m_instance == null) {
			// Guards a held reference used after Release.
			return;
		}
		// From here until the flag is cleared, the public mutators queue requests. The
		// UpdateRequest that follows applies whatever was queued since the previous frame, such as
		// force-press requests.
		m_is_now_execution = true;

		// リクエストチェック.
		UpdateRequest();

		// ステータスによる分岐.
		switch (m_status) {
		// クリック待ち状態.
		case eStatus.WaitClick:{
			// In WaitClick every enabled group is polled. In NowClick only the group that owns the
			// click is polled.
			UpdateWaitClick();
			}break;
		// クリック中.
		case eStatus.NowClick:{
			UpdateNowClick();
			}break;
		}

		// 実行中に要求されたリセットを反映.
		if ( m_is_reset_req ) {
			// A Reset requested during this frame takes effect only here, after polling, so no
			// group is removed while a list is being walked. The click record is cleared
			// afterwards so that it cannot point at a removed group.
			m_is_reset_req = false;
			DeleteGroupListLimit( m_most_list, m_reset_most_not_del );
			DeleteGroupListLimit( m_normal_list, m_reset_normal_not_del );
			m_click_info.clear();
		}

		// 追加したリクエストを再チェック.
		UpdateRequest();

		// The second UpdateRequest just above applies requests queued by button callbacks during
		// this frame, so they take effect before Execution returns. The flag is cleared before
		// OnEndExecution, so mutators called from end-of-frame callbacks act at once instead of
		// queuing.
		m_is_now_execution = false;
		OnEndExecution();
	}

	/// <summary>
	/// 現在実行中か?.
	/// </summary>
	/// <returns></returns>
	public bool IsNowExecution()
	{
		// Lets callers know whether their mutator calls will be queued rather than applied at
		// once.
		return m_is_now_execution;
	}

	/// <summary>
	/// 終了時に実行されるコールバック.
	/// </summary>
	private void OnEndExecution()
	{
		// Release sets the list to null; in that case there is nothing to run.
		if ( m_end_exec_ev_list == null ) {
			return;
		}

		// While this flag is set, Add and RemoveEndExecution go into the queue. The first
		// UpdateRequest of the next Execution applies them.
		m_is_now_end_exec_callback = true;
		// 格納されているイベントを巡回.
		for ( int ii = m_end_exec_ev_list.Count-1; ii >= 0; ii-- ) {
			// 有効か?.
			if ( AppUIHelper.IsActiveDelegate( m_end_exec_ev_list[ii] ) ) {
				// The list is walked from the end so that RemoveAt on an inactive delegate does
				// not shift entries still to be visited. As a result, callbacks run newest first.
				m_end_exec_ev_list[ii]();
			} else {
				m_end_exec_ev_list.RemoveAt( ii );
			}
		}
		m_is_now_end_exec_callback = false;
	}

	/// <summary>
	/// 終了後コールバック追加.
	/// </summary>
	/// <param name="prg"></param>
	/// <returns></returns>
	public bool AddEndExecution( OnEndBtnEvExec prg )
	{
		// Rejects a delegate that AppUIHelper reports as inactive, returning false.
		if ( !AppUIHelper.IsActiveDelegate( prg ) ) {
			return false;
		}

		// While callbacks are running, this returns whether the request was queued, not whether
		// the callback is new. Duplicates are filtered when UpdateRequest later calls this method
		// again.
		if ( m_is_now_end_exec_callback ) {
			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = (int)eRequestID.AddEndExecution;
			stRequestInfo req_info = new stRequestInfo();
			req_info.obj = prg;
			detail.data = req_info;
			return m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
		}

		// The scan also prunes inactive delegates. An equal delegate already in the list makes the
		// call return false, so each callback is held at most once.
		for ( int ii = m_end_exec_ev_list.Count-1; ii >= 0; ii-- ) {
			// 有効か?.
			if ( AppUIHelper.IsActiveDelegate( m_end_exec_ev_list[ii] ) ) {
				if ( m_end_exec_ev_list[ii].Equals( prg ) ) {
					return false;
				}
			} else {
				m_end_exec_ev_list.RemoveAt( ii );
			}
		}
		m_end_exec_ev_list.Add( prg );
		return true;
	}

	/// <summary>
	/// 終了後コールバック削除.
	/// </summary>
	/// <param name="prg"></param>
	/// <returns></returns>
	public void RemoveEndExecution( OnEndBtnEvExec prg )
	{
		// 無効か?.
		if ( !AppUIHelper.IsActiveDelegate( prg ) ) {
			// An inactive delegate cannot be in the list, so there is nothing to remove.
			return;
		}

		// Same deferral as AddEndExecution: during callbacks the removal is only queued.
		if ( m_is_now_end_exec_callback ) {
			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = (int)eRequestID.RemoveEndExecution;
			stRequestInfo req_info = new stRequestInfo();
			req_info.obj = prg;
			detail.data = req_info;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
			return;
		}

		// 格納されているイベントを巡回.
		for ( int ii = m_end_exec_ev_list.Count-1; ii >= 0; ii-- ) {
			// 有効か?.
			if ( AppUIHelper.IsActiveDelegate( m_end_exec_ev_list[ii] ) ) {
				// 同じイベントか?
				if ( m_end_exec_ev_list[ii].Equals( prg ) ) {
					// Only the first match found from the end is removed. Inactive entries passed
					// on the way are pruned.
					m_end_exec_ev_list.RemoveAt( ii );
					break;
				}
			} else {
				m_end_exec_ev_list.RemoveAt( ii );
			}
		}
	}

	/// <summary>
	/// リクエストを更新.
	/// </summary>
	private void UpdateRequest()
	{
		// Drains every request addressed to REQUEST_NAME. The sender id decides whether an entry
		// is handled here or forwarded.
		AppRequestInfoFactory.stRequestInfo req_info = new AppRequestInfoFactory.stRequestInfo();
		uint req_id = m_request.GetRequestId(REQUEST_NAME);
		// Requests sent under the style event's own name are handed to m_style_event, so the two
		// share one queue and one drain loop.
		uint style_req_id = m_request.GetRequestId("AppButtonStyleEvent");

		// The loop ends when Get finds no more entries. The Exe methods called below never check
		// m_is_now_execution, so they change the lists directly.
		while (m_request.Get(REQUEST_NAME, ref req_info)) {
			// ボタンイベントマネージャー処理.
			if ( req_info.send_info.id == req_id ) {
				// Every request this class sends stores an stRequestInfo in detail.data, and this
				// cast unpacks it.
				stRequestInfo data = (stRequestInfo)req_info.detail.data;
				switch ((eRequestID)req_info.detail.req_id) {
				// 最優先設定作成.
				case eRequestID.CreateMostGp:{
						CreateMostGroupExe(data.gpPriority, data.prg, data.longPressPrg, data.longPressTime);
					}break;
				// 通常設定作成.
				case eRequestID.CreateGp:{
						CreateGroupExe(data.gpPriority, data.prg, data.longPressPrg, data.longPressTime);
					}break;
				// 最優先ボタン登録.
				case eRequestID.RegistMostBtn:{
						RegistMostButtonExe(data.gpPriority, data.btnPriority, data.button);
					}break;
				// 通常ボタン登録.
				case eRequestID.RegistBtn:{
						RegistButtonExe(data.gpPriority, data.btnPriority, data.button);
					}break;
				// 最優先Btn削除.
				case eRequestID.DeleteMostBtn:{
						DeleteButtonList(m_most_list, data.gpPriority, data.btnPriority);
					}break;
				// 通常Btn削除.
				case eRequestID.DeleteBtn:{
						DeleteButtonList(m_normal_list, data.gpPriority, data.btnPriority);
					}break;
				// 最優先BtnGp削除.
				case eRequestID.DeleteMostGp:{
						// ePriorityType is passed so that DeleteGroupList can tell whether the
						// removed group owns the current click.
						DeleteGroupList(m_most_list, ePriorityType.Most, data.gpPriority);
					}break;
				// 通常BtnGp削除.
				case eRequestID.DeleteGp:{
						DeleteGroupList(m_normal_list, ePriorityType.Normal, data.gpPriority);
					}break;
				// 最優先BtnGp有効無効
				case eRequestID.EnableMostGp:{
						SetEnableMostGroupExe(data.gpPriority, data.enable);
					}break;
				// 通常BtnGp有効無効
				case eRequestID.EnableGp:{
						SetEnableGroupExe(data.gpPriority, data.enable);
					}break;
				// 最優先Btn強制押下判定
				case eRequestID.ForcePressMostBtn:{
						SetForcePressButtonExe(m_most_list, data.gpPriority, data.button);
					}break;
				// 通常Btn強制押下判定
				case eRequestID.ForcePressBtn:{
						SetForcePressButtonExe(m_normal_list, data.gpPriority, data.button);
					}break;
				// 終了後コールバック追加.
				case eRequestID.AddEndExecution:{
						// Calls the public method while m_is_now_end_exec_callback is false, so
						// the callback is added directly or rejected as a duplicate.
						AddEndExecution( (OnEndBtnEvExec)data.obj );
					}break;
				// 終了後コールバック削除.
				case eRequestID.RemoveEndExecution:{
						RemoveEndExecution( (OnEndBtnEvExec)data.obj );
					}break;
				}
			}
			// スタイルイベント.
			else if ( req_info.send_info.id == style_req_id ) {
				m_style_event.UpdateRequest( req_info );
			}
		}
	}

	/// <summary>
	/// クリック待機中更新.
	/// </summary>
	private void UpdateWaitClick()
	{
		// Clearing first means isClick starts false, so the first clicking group found this frame
		// wins.
		m_click_info.clear();
		// The most list is polled before the normal one, each in ascending priority. For example,
		// with most groups 1 and 3 and normal group 0, the order is most 1, most 3, normal 0.
		UpdateListWaitClick( m_most_list, ePriorityType.Most );
		UpdateListWaitClick( m_normal_list, ePriorityType.Normal );
	}

	/// <summary>
	/// クリック待機中更新（リスト単体）
	/// </summary>
	/// <param name="list">対象リスト.</param>
	/// <param name="type">リスト記録用優先タイプ.</param>
	private void UpdateListWaitClick( List<stButtonGpInfo> list, ePriorityType type )
	{
		foreach (stButtonGpInfo info in list) {
			if (!info.enable) {
				continue;
			}
			if (info.eventInfo == null) {
				continue;
			}
			// After a group claims the click, later groups are not executed this frame; they only
			// have their triggers reset.
			if (!m_click_info.isClick) {
				info.eventInfo.Execution();
				if (info.eventInfo.IsClick()) {
					m_click_info.isClick = true;
					m_click_info.clickType = info.eventInfo.GetNowClickType();
					// Anim(アニメーション終了待ち)以外だった場合はNOW_CLICK
					if(m_click_info.clickType != AppButtonEvent.eClickType.Anim){
						m_status = eStatus.NowClick;
					}
					// UpdateNowClick later finds the owning group by this type and priority.
					m_click_info.type = type;
					m_click_info.priority = info.priority;
				}
			} else {
				// 他のイベントはすでにトリガーがONになっているかもしれないので、一応、リセット.
				info.eventInfo.ResetTriggerFlagAll();
			}
		}
	}

	/// <summary>
	/// クリック中更新.
	/// </summary>
	private void UpdateNowClick()
	{
		// リストごとに処理分岐.
		if ( m_click_info.type == ePriorityType.Most ) {
			// Only the list recorded at click time is used. The other list is not executed at all
			// while a click is held.
			UpdateListNowClick( m_most_list );
		} else {
			UpdateListNowClick( m_normal_list );
		}

		// クリックされていない?
		if ( !m_click_info.isClick ) {
			// 各リストに格納されているボタンイベントのトリガーフラグもリセット.
			// 基本的に最優先リストが有効になっている場合、下位リストは動いていないので、問題は無い筈。
			// 下位リストがいろんなの所で組み込まれている時に、それを殺してしまうが、リセットしないと今度はボタンが反応しない.
			ResetTriggerFlagAllList( m_most_list );
			// Reached only after the owning group released the click or the click was cancelled.
			// It resets the triggers of every group in both lists.
			ResetTriggerFlagAllList( m_normal_list );
		}
	}

	/// <summary>
	/// クリック中更新（リスト単体）
	/// </summary>
	/// <param name="list">対象リスト.</param>
	private void UpdateListNowClick( List<stButtonGpInfo> list )
	{
		// クリック中情報に従ったグループがあるか.
		// また、グループが有効になっているか、イベントが存在しているか、検索.
		int search_index = GetGroupInfoIndexPriority( list, m_click_info.priority );
		bool is_cancel = false;
		if ( search_index != -1 ) {
			// A group that was disabled or lost its event after the click began ends the click
			// without being run.
			if ( !list[search_index].enable || list[search_index].eventInfo == null ) {
				// 実行キャンセル.
				is_cancel = true;
			}
		} else {
			// 実行キャンセル.
			is_cancel = true;
		}

		// キャンセルフラグが立っているか?.
		if ( is_cancel ) {
			// ボタンイベントは実行しない、クリックもしたことにはしていない、通常に状態遷移.
			m_click_info.clear();
			// The next frame polls all groups again from WaitClick.
			m_status = eStatus.WaitClick;
			return;
		}

		// 最優先から下位のグループまで検索して見つかったグループは、該当優先値の者は無い.
		// クリック状態の場合は他のイベントには移行しないということは、上位と下位グループ両方において、
		// 該当イベントにしか繋がっていないものとしても扱える.
		// よって、該当グループが見つかれば、そこだけを実行し、無ければ通常使用へ戻る.
		list[search_index].eventInfo.Execution();	// 実行.
		// クリックしていない場合.
		if ( !list[search_index].eventInfo.IsClick() ) {
			// 補填情報クリア.
			m_click_info.clear();
			// 通常状態に戻る.
			m_status = eStatus.WaitClick;
			// Releasing the click returns to WaitClick. UpdateNowClick then resets triggers on
			// both lists, because isClick is now false.
			return;
		}
		// ここまで来ればクリックされたまま.

	}	// private void UpdateListNowClick( List<stButtonGpInfo> list ).

	/// <summary>
	/// ボタンイベントグループを作成.
	/// </summary>
	/// <returns></returns>
	public bool CreateMostGroup( int gpPri, AppButtonEvent.OnSelect prg , AppButtonEvent.OnLongPress longPressPrg = null, float longPressTime = LONG_PRESS_TIME )
	{
		// Returns false before Instance has been called.
		if ( m_instance == null ) {
			return false;
		}
		// During Execution the group is only queued, and the return value reports whether queuing
		// succeeded. When the request is applied, CreateMostGroupExe may still reject a duplicate
		// priority, and that result is discarded.
		if ( m_is_now_execution ) {
			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = (int)eRequestID.CreateMostGp;
			stRequestInfo req_info = new stRequestInfo();
			req_info.gpPriority = gpPri;
			req_info.prg = prg;
			req_info.longPressPrg = longPressPrg;
			req_info.longPressTime = longPressTime;
			detail.data = req_info;
			return m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
		}

		return CreateMostGroupExe( gpPri, prg, longPressPrg, longPressTime );
	}
	private bool CreateMostGroupExe( int gpPri, AppButtonEvent.OnSelect prg , AppButtonEvent.OnLongPress longPressPrg, float longPressTime )
	{
		if ( m_instance == null ) {
			return false;
		}

		// すでに同じ優先度があったら、登録できない.
		if ( GetGroupInfoIndexPriority( m_most_list, gpPri ) != -1 ) {
			return false;
		}

		// メモリ確保.
		stButtonGpInfo info = new stButtonGpInfo();

		// 有効.
		info.enable = true;

		// プライオリティ格納.
		info.priority = gpPri;

		// イベントインスタンス生成.
		info.eventInfo = new AppButtonEvent();
		// 初期化.
		info.eventInfo.Initialize( prg, longPressPrg, longPressTime, m_longPressBlurred );

		// 最後に格納.
		m_most_list.Add( info );

		// 優先度でソート.
		SortPriority(ref m_most_list);

		// おしまい.
		return true;
	}

	/// <summary>
	/// リセット.
	/// </summary>
	/// <param name="mostNotDelList">Most削除する必要がないグループ優先リスト</param>
	/// <param name="normalNotDelList">Normal削除する必要がないグループ優先リスト</param>
	public bool Reset( int[] mostNotDelList=null, int[] normalNotDelList=null )
	{
		// 実行中の場合はリストの巡回後に反映.
		if ( m_is_now_execution ) {
			// The deletion is deferred, and Execution performs it after the click update. Pending
			// requests are dropped at once, so creations or registrations queued earlier this
			// frame do not reappear after the reset.
			m_is_reset_req = true;
			m_reset_most_not_del = mostNotDelList;
			m_reset_normal_not_del = normalNotDelList;
			// 未実行のリクエストは削除.
			m_request.Clear();
			return true;
		}
		// 最優先グループリストリセット.
		if ( !DeleteGroupListLimit( m_most_list, mostNotDelList ) ) {
			return false;
		}
		// 通常グループリストリセット.
		if ( !DeleteGroupListLimit( m_normal_list, normalNotDelList ) ) {
			return false;
		}

		// クリック中情報.
		m_click_info.clear();
		// 未実行のリクエストは削除.
		m_request.Clear();

		return true;
	}

	/// <summary>
	/// ボタンイベントグループを作成.
	/// </summary>
	/// <returns></returns>
	public bool CreateGroup( int gpPri, AppButtonEvent.OnSelect prg , AppButtonEvent.OnLongPress longPressPrg = null, float longPressTime = LONG_PRESS_TIME )
	{
		if ( m_instance == null ) {
			return false;
		}
		// Same queuing rule as CreateMostGroup: the result only says whether the request was
		// queued.
		if ( m_is_now_execution ) {
			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = (int)eRequestID.CreateGp;
			stRequestInfo req_info = new stRequestInfo();
			req_info.gpPriority = gpPri;
			req_info.prg = prg;
			req_info.longPressPrg = longPressPrg;
			req_info.longPressTime = longPressTime;
			detail.data = req_info;
			return m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
		}

		return CreateGroupExe( gpPri, prg, longPressPrg, longPressTime );
	}
	/// <summary>
	/// Same as CreateMostGroupExe but for the normal list. The event always gets
	/// LONG_PRESS_BLURRED, so SetLongPressBlurred has no effect on normal groups.
	/// </summary>
	private bool CreateGroupExe( int gpPri, AppButtonEvent.OnSelect prg , AppButtonEvent.OnLongPress longPressPrg, float longPressTime )
	{
		if ( m_instance == null ) {
			return false;
		}

		// すでに同じ優先度があったら、登録できない.
		if ( GetGroupInfoIndexPriority( m_normal_list, gpPri ) != -1 ) {
			return false;
		}

		// メモリ確保.
		stButtonGpInfo info = new stButtonGpInfo();

		// 有効.
		info.enable = true;

		// プライオリティ格納.
		info.priority = gpPri;

		// イベントインスタンス生成.
		info.eventInfo = new AppButtonEvent();
		// 初期化.
		info.eventInfo.Initialize( prg, longPressPrg, longPressTime, LONG_PRESS_BLURRED );

		// 最後に格納.
		m_normal_list.Add( info );

		// 優先度でソート.
		SortPriority(ref m_normal_list);

		// おしまい.
		return true;
	}

	/// <summary>
	/// グループ有効無効設定.
	/// </summary>
	/// <param name="gpPri"></param>
	/// <param name="enable"></param>
	public bool SetEnableMostGroup(int gpPri, bool enable)
	{
		if ( m_instance == null ) {
			return false;
		}

		// 実行中の場合はリクエストに追加であった.
		if ( m_is_now_execution ) {
			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = (int)eRequestID.EnableMostGp;
			stRequestInfo req_info = new stRequestInfo();
			req_info.gpPriority = gpPri;
			req_info.enable = enable;
			detail.data = req_info;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
			// Returns true once queued, even if no group with this priority exists. The real
			// result of SetEnableMostGroupExe is discarded when the request is applied.
			return true;
		}

		return SetEnableMostGroupExe( gpPri, enable );
	}
	private bool SetEnableMostGroupExe(int gpPri, bool enable)
	{
		if ( m_instance == null ) {
			return false;
		}

		// 同じグループがあるか検索.
		int index = GetGroupInfoIndexPriority( m_most_list, gpPri );

		// 見つからなかったら.
		if ( index == -1 ) {
			return false;
		}

		// フラグ更新.
		stButtonGpInfo info = m_most_list[ index ];
		// stButtonGpInfo is a struct, so the copy is modified and then written back. Changing info
		// alone would leave the list unchanged.
		info.enable = enable;
		m_most_list[ index ] = info;
		return true;
	}

	/// <summary>
	/// グループ有効無効設定.
	/// </summary>
	/// <param name="gpPri"></param>
	/// <param name="enable"></param>
	public bool SetEnableGroup(int gpPri, bool enable)
	{
		if ( m_instance == null ) {
			return false;
		}

		// 実行中の場合はリクエストに追加であった.
		if ( m_is_now_execution ) {
			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = (int)eRequestID.EnableGp;
			stRequestInfo req_info = new stRequestInfo();
			req_info.gpPriority = gpPri;
			req_info.enable = enable;
			detail.data = req_info;
			m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
			// Same as SetEnableMostGroup: true means queued, not applied.
			return true;
		}

		return SetEnableGroupExe( gpPri, enable );
	}
	private bool SetEnableGroupExe(int gpPri, bool enable)
	{
		if ( m_instance == null ) {
			return false;
		}

		// 同じグループがあるか検索.
		int index = GetGroupInfoIndexPriority( m_normal_list, gpPri );

		// 見つからなかったら.
		if ( index == -1 ) {
			return false;
		}

		// フラグ更新.
		stButtonGpInfo info = m_normal_list[ index ];
		// The copy is written back for the same struct reason as in SetEnableMostGroupExe.
		info.enable = enable;
		m_normal_list[ index ] = info;
		return true;
	}

	/// <summary>
	/// ボタンを登録.
	/// </summary>
	/// <param name="gpPri"></param>
	/// <param name="buttonPri"></param>
	/// <param name="button"></param>
	/// <returns></returns>
	public bool RegistMostButton( int gpPri, int buttonPri, GameObject button )
	{
		// リクエスト状態のチェック.
		if ( m_instance == null ) {
			return false;
		}

		// 実行中ならばリクエスト.
		if ( m_is_now_execution ) {
			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = (int)eRequestID.RegistMostBtn;
			stRequestInfo req_info = new stRequestInfo();
			req_info.gpPriority = gpPri;
			req_info.btnPriority = buttonPri;
			req_info.button = button;
			detail.data = req_info;
			// Queued during Execution; the result reports queuing only.
			return m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
		}

		return RegistMostButtonExe(gpPri, buttonPri, button);
	}

	private bool RegistMostButtonExe(int gpPri, int buttonPri, GameObject button)
	{
		if ( m_instance == null ) {
			return false;
		}

		// 同じグループがあるか検索.
		int index = GetGroupInfoIndexPriority( m_most_list, gpPri );

		// 見つからなかったら.
		if ( index == -1 ) {
			return false;
		}

		// The group's AppButtonEvent decides how buttonPri and repeated buttons are handled.
		return m_most_list[ index ].eventInfo.Regist( buttonPri, button );
	}


	/// <summary>
	/// ボタンを登録.
	/// </summary>
	/// <param name="gpPri"></param>
	/// <param name="buttonPri"></param>
	/// <param name="button"></param>
	/// <returns></returns>
	public bool RegistButton( int gpPri, int buttonPri, GameObject button )
	{
		// リクエスト状態のチェック.
		if ( m_instance == null ) {
			return false;
		}

		// 実行中ならばリクエスト.
		if ( m_is_now_execution ) {
			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = (int)eRequestID.RegistBtn;
			stRequestInfo req_info = new stRequestInfo();
			req_info.gpPriority = gpPri;
			req_info.btnPriority = buttonPri;
			req_info.button = button;
			detail.data = req_info;
			return m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
		}

		return RegistButtonExe(gpPri, buttonPri, button);
	}
	private bool RegistButtonExe(int gpPri, int buttonPri, GameObject button)
	{
		// リクエスト状態のチェック.
		if (m_instance == null)
		{
			return false;
		}

		// オブジェクトが無効である.
		if ( button == null )
		{
			// Normal registration rejects a null button before the group lookup.
			return false;
		}

		// 同じグループがあるか検索.
		int index = GetGroupInfoIndexPriority( m_normal_list, gpPri );

		// 見つからなかったら.
		if ( index == -1 ) {
			return false;
		}

		return m_normal_list[ index ].eventInfo.Regist( buttonPri, button );
	}


	/// <summary>
	/// イベントグループ取得.
	/// </summary>
	/// <param name="pri"></param>
	/// <returns></returns>
	private int GetGroupInfoIndexPriority( List<stButtonGpInfo> list, int pri )
	{
		if ( list == null ) {
			return -1;
		}

		// A linear scan returns the first index whose priority matches, or -1. It does not rely on
		// the list being sorted.
		for ( int ii = 0; ii < list.Count; ii++ ) {
			if ( list[ ii ].priority == pri ) {
				return ii;
			}
		}
		return -1;
	}
	/// <summary>
	/// イベントグループ取得.
	/// </summary>
	/// <param name="gpPri"></param>
	/// <returns></returns>
	public int GetNormalGroupInfoIndexPriority( int gpPri )
	{
		return GetGroupInfoIndexPriority( m_normal_list, gpPri );
	}
	/// <summary>
	/// イベントグループ取得.
	/// </summary>
	/// <param name="gpPri"></param>
	/// <returns></returns>
	public int GetMostGroupInfoIndexPriority( int gpPri )
	{
		return GetGroupInfoIndexPriority( m_most_list, gpPri );
	}

	/// <summary>
	/// イベントグループ取得.
	/// </summary>
	/// <param name="gpPri"></param>
	/// <returns></returns>
	private int GetEventInfoIndexPriority( List<stButtonGpInfo> list, int gpPri, int evPri )
	{
		if ( list == null ) {
			return -1;
		}
		
		for ( int ii = 0; ii < list.Count; ii++ ) {
			stButtonGpInfo info = list[ ii ];
			if ( info.priority == gpPri ) {
				// Uses the first group with the matching priority and does not check eventInfo for
				// null.
				return list[ ii ].eventInfo.GetButtonIndexPriority( evPri );
			}
		}

		return -1;
	}

	/// <summary>
	/// リクエストのPeek取得.
	/// </summary>
	/// <param name="reqName"></param>
	/// <returns></returns>
	public AppRequestInfoFactory.stRequestInfo[] GetRequestInfo( string reqName, uint[] reqIdArray )
	{
		string request_name = reqName;
		// A null or empty name falls back to this manager's own queue name. The result is an array
		// snapshot of the matching pending requests.
		if ( request_name == null || request_name == string.Empty ) {
			request_name = REQUEST_NAME;
		}
		return m_request.Peek( request_name, reqIdArray ).ToArray();
	}

	/// <summary>
	/// イベントグループ取得.
	/// </summary>
	/// <param name="gpPri"></param>
	/// <returns></returns>
	private int GetEventInfoIndexObject( List<stButtonGpInfo> list, int gpPri, GameObject button )
	{
		if ( list == null ) {
			return -1;
		}
		
		for ( int ii = 0; ii < list.Count; ii++ ) {
			stButtonGpInfo info = list[ ii ];
			if ( info.priority == gpPri ) {
				return list[ ii ].eventInfo.GetButtonIndexObject( button );
			}
		}

		return -1;
	}

	/// <summary>
	/// 優先度でソート.
	/// </summary>
	/// <param name="list"></param>
	private void SortPriority(ref List<stButtonGpInfo> list)
	{
		if (list == null) {
			return;
		}

		// 昇順でソート.
		list.Sort(
			delegate( stButtonGpInfo a, stButtonGpInfo b )
			{
				// Comparing by subtraction sorts ascending; for example, priorities 5, 1, 3 become
				// 1, 3, 5. Equal priorities cannot meet here because creation rejects duplicates.
				return a.priority - b.priority;
			}
		);
	}

	/// <summary>
	/// トリガーフラグリセット.
	/// </summary>
	private void ResetTriggerFlagAllList( List<stButtonGpInfo> list )
	{
		// Groups without an event are skipped.
		foreach (stButtonGpInfo info in list) {
			if (info.eventInfo == null) {
				continue;
			}
			info.eventInfo.ResetTriggerFlagAll();
		}
	}
	public void ResetTriggerFlagMostAll()
	{
		ResetTriggerFlagAllList( m_most_list );
	}
	public void ResetTriggerFlagAll()
	{
		// Resets only the normal list; the most list has its own method just above.
		ResetTriggerFlagAllList( m_normal_list );
	}

	/// <summary>
	/// ボタン登録削除.
	/// </summary>
	public bool DeleteMostButton( int gpPri, GameObject button )
	{
		// 実行中.
		if ( m_is_now_execution ) {
			// リストに格納.
			if ( ReqDeleteButton( (int)eRequestID.DeleteMostBtn, m_most_list, gpPri, button ) ) {
				// The button is in a live group, so a delete is queued with the button's current
				// priority.
				return true;
			}else{
				// Otherwise the button may exist only as a registration still pending this frame,
				// so the queue is searched for it.
				return ReqDeleteButtonRequestList(true, gpPri, button);
			}
		}
		// 削除処理.
		int evPri = GetGroupInfoIndexPriority( m_most_list, gpPri );
		// evPri holds the group index here. The button priority passed on is looked up from that
		// group's event.
		if ( evPri == -1 ) {
			return false;
		}
		return DeleteButtonList( m_most_list, gpPri, m_most_list[ evPri ].eventInfo.GetButtonPriority( button ) );
	}

	/// <summary>
	/// ボタン登録削除.
	/// </summary>
	public bool DeleteButton( int gpPri, GameObject button )
	{
		// 実行中.
		if ( m_is_now_execution ) {
			// リストに格納.
			if ( ReqDeleteButton( (int)eRequestID.DeleteBtn, m_normal_list, gpPri, button ) ) {
				return true;
			}else{
				return ReqDeleteButtonRequestList(false, gpPri, button);
			}
		}
		// 削除処理.
		int evPri = GetGroupInfoIndexPriority( m_normal_list, gpPri );
		if ( evPri == -1 ) {
			return false;
		}
		return DeleteButtonList( m_normal_list, gpPri, m_normal_list[ evPri ].eventInfo.GetButtonPriority( button ) );
	}

	/// <summary>
	/// ボタン削除リクエスト登録.
	/// </summary>
	/// <param name="req_id"></param>
	/// <param name="list"></param>
	/// <param name="gpPri"></param>
	/// <param name="button"></param>
	private bool ReqDeleteButton( int req_id, List<stButtonGpInfo> list, int gpPri, GameObject button )
	{
		// 削除処理.
		int evPri = GetGroupInfoIndexPriority( list, gpPri );
		if ( evPri == -1 ) {
			return false;
		}
		AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
		detail.req_id = req_id;
		stRequestInfo req_info = new stRequestInfo();;
		req_info.gpPriority = gpPri;
		req_info.btnPriority = list[ evPri ].eventInfo.GetButtonPriority( button );
		req_info.button = button;
		// int.MinValue from GetButtonPriority counts as no match. Nothing is queued, and the
		// caller falls back to searching pending registrations.
		if ( req_info.btnPriority == int.MinValue ) {
			return false;
		}
		detail.data = req_info;
		return m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
	}

	/// <summary>
	/// リストをチェックして、リストにない場合は削除予約を行う.
	/// </summary>
	/// <param name="isMost">最優先リストか?</param>
	/// <param name="gpPri">削除するボタングループ優先度.</param>
	/// <param name="button">削除するボタン.</param>
	private bool ReqDeleteButtonRequestList( bool isMost, int gpPri, GameObject button )
	{
		// 削除対象のリクエストを全取得.
		uint[] req_list = new uint[1];
		int req;
		// Looks only at pending registrations of the same tier. The first registration carrying
		// this button supplies the button priority for the delete request; its group priority is
		// not compared with gpPri.
		if(isMost){
			req_list[0] = (uint)eRequestID.RegistMostBtn;
			req = (int)eRequestID.DeleteMostBtn;
		}else{
			req_list[0] = (uint)eRequestID.RegistBtn;
			req = (int)eRequestID.DeleteBtn;
		}
		List<AppRequestInfoFactory.stRequestInfo> list = m_request.Peek( REQUEST_NAME, req_list);

		// 検索.
		foreach(AppRequestInfoFactory.stRequestInfo info in list){
			stRequestInfo curInfo = (stRequestInfo)info.detail.data;
			if(curInfo.button == null){
				continue;
			}

			if(!curInfo.button.Equals(button)){
				continue;
			}

			// 追加.
			stRequestInfo reqInfo = new stRequestInfo();
			reqInfo.gpPriority = gpPri;
			reqInfo.btnPriority = curInfo.btnPriority;
			reqInfo.button = button;
			return m_request.Add(REQUEST_NAME, REQUEST_NAME, req, reqInfo );
		}
		// No pending registration carries this button, so nothing is queued.
		return false;
	}

	/// <summary>
	/// ボタン登録削除.
	/// </summary>
	public bool DeleteMostButtonPri( int gpPri, int pri )
	{
		// ReqDeleteButtonPri either queues the delete or performs it at once, depending on
		// m_is_now_execution.
		return ReqDeleteButtonPri((int)eRequestID.DeleteMostBtn, m_most_list, gpPri, pri);
	}


	/// <summary>
	/// ボタン登録削除.
	/// </summary>
	public bool DeleteButtonPri( int gpPri, int pri )
	{
		return ReqDeleteButtonPri( (int)eRequestID.DeleteBtn, m_normal_list, gpPri,  pri );
	}

	/// <summary>
	/// ボタン優先度削除リクエスト登録.
	/// </summary>
	private bool ReqDeleteButtonPri(int req_id, List<stButtonGpInfo> list, int gpPri, int pri)
	{
		// 実行中.
		if (m_is_now_execution) {
			// 削除処理.
			int gp_pri = GetGroupInfoIndexPriority(list, gpPri);
			// The group must already be live. A group that is only pending creation makes this
			// return false during Execution.
			if (gp_pri == -1) {
				return false;
			}

			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = req_id;
			stRequestInfo req_info = new stRequestInfo();
			req_info.gpPriority = gpPri;
			req_info.btnPriority = pri;
			detail.data = req_info;
			return m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
		} else {
			// Outside Execution the button is deleted at once by group and button priority.
			return DeleteButtonList( list, gpPri, pri );
		}
	}

	/// <summary>
	/// ボタンを削除.
	/// </summary>
	private bool DeleteButtonList( List<stButtonGpInfo> list, int gpPri, int evPri )
	{
		// 引数チェック.
		if ( list == null ) {
			return false;
		}
		// A missing group, or a group without an event, returns false without touching the click
		// state.
		int searchIndex = GetGroupInfoIndexPriority( list, gpPri );
		if ( searchIndex == -1 ) {
			return false;
		}
		stButtonGpInfo info = list[ searchIndex ];
		if ( info.eventInfo == null ) {
			return false;
		}
		
		// クリック判定をキャンセルか?
		// 情報を先に格納.
		bool isRet = list[ searchIndex ].eventInfo.DeleteButton( evPri );
		// If the deletion succeeded while a click is held and this group's event no longer reports
		// a click, input ownership is released. The check uses the group being edited, which may
		// differ from the one recorded in m_click_info.
		if ( isRet && m_click_info.isClick ) {
			// クリックされていない?
			if ( !list[ searchIndex ].eventInfo.IsClick() ) {
				// 補填情報クリア.
				m_click_info.clear ();
				// 通常状態に戻る.
				m_status = eStatus.WaitClick;
			}
		}

		return isRet;
	}

	/// <summary>
	/// グループリスト削除.
	/// </summary>
	public bool DeleteGroupMost( int gpPri )
	{
		// 実行中の場合はリクエストに追加であった.
		if ( m_is_now_execution ) {
			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = (int)eRequestID.DeleteMostGp;
			stRequestInfo req_info = new stRequestInfo();
			req_info.gpPriority = gpPri;
			detail.data = req_info;
			// Queued during Execution. The return value reports queuing, and DeleteGroupList runs
			// when the request is drained.
			return m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
		}
		return DeleteGroupList( m_most_list, ePriorityType.Most, gpPri );
	}


	/// <summary>
	/// グループリスト削除.
	/// </summary>
	public bool DeleteGroup( int gpPri )
	{
		// 実行中の場合はリクエストに追加であった.
		if ( m_is_now_execution ) {
			AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
			detail.req_id = (int)eRequestID.DeleteGp;
			stRequestInfo req_info = new stRequestInfo();
			req_info.gpPriority = gpPri;
			detail.data = req_info;
			return m_request.Add(REQUEST_NAME, REQUEST_NAME, detail);
		}
		return DeleteGroupList( m_normal_list, ePriorityType.Normal, gpPri );
	}
	/// <summary>
	/// グループリスト削除.
	/// </summary>
	/// <param name="gpPri">ボタングループ優先.</param>
	/// <returns>成功したか.</returns>
	private bool DeleteGroupList( List<stButtonGpInfo> list, ePriorityType type, int gpPri )
	{
		// 引数チェック.
		if ( list == null ) {
			return false;
		}

		// 検索する.
		int index = GetGroupInfoIndexPriority( list, gpPri );
		if ( index == -1 ) {
			return false;
		}
		stButtonGpInfo info = list[ index ];
		// The event is disposed and click ownership checked only when the group has an event. The
		// entry is removed from the list in either case.
		if ( info.eventInfo != null ) {
			// イベント情報を削除.
			list[ index ].eventInfo.Dispose();

			// クリック中情報もチェックする.
			if ( m_click_info.isClick && m_click_info.type == type && m_click_info.priority == gpPri ) {
				m_click_info.clear();
				m_status = eStatus.WaitClick;
			}
		}
		// 対象を削除.
		list.RemoveAt( index );

		return true;
	}

	/// <summary>
	/// グループリスト削除（制限付き）.
	/// </summary>
	/// <remarks>not以外削除処理.</remarks>
	private bool DeleteGroupListLimit( List<stButtonGpInfo> list, int[] gpPriLimitList )
	{
		if ( list == null ) {
			return false;
		}

		// count follows the shrinking length, so the index advances only when an entry is kept.
		// For [1,2,3] keeping {2}: index 0 removes 1, index 0 keeps 2 and moves to 1, index 1
		// removes 3, count reaches 1 and the loop ends with [2].
		int count = list.Count;
		for ( int ii = 0; ii < count; ) {
			bool is_del = true;
			stButtonGpInfo info = list[ ii ];
			if ( info.eventInfo != null ) {
				// Notリストがあったら、そのリスト以外は削除する。
				if ( gpPriLimitList != null ) {
					for ( int jj = 0; jj < gpPriLimitList.Length; jj++ ) {
						if ( list[ ii ].priority == gpPriLimitList[ jj ] ) {
							is_del = false;
							break;
						}
					}
				}
				if ( is_del ) {
					// Removal here does not call Dispose on the event, unlike DeleteGroupList and
					// DeleteGroupAll.
					list.RemoveAt( ii );
					count --;
				} else {
					ii ++;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// グループリスト削除.
	/// </summary>
	private static bool DeleteGroupAll( List<stButtonGpInfo> list )
	{
		// 引数チェック.
		if ( list == null ) {
			return false;
		}

		// Every non-null event is disposed first. The list is cleared in one step afterwards, so
		// indices stay valid during the loop.
		for ( int ii = 0; ii < list.Count; ii ++ ) {
			stButtonGpInfo info = list[ ii ];
			if ( info.eventInfo == null ) {
				continue;
			}
			list[ ii ].eventInfo.Dispose();
		}
		// リスト情報削除.
		list.Clear();
		return true;
	}

	/// <summary>
	/// ボタンへの強制押下状態をオン.
	/// </summary>
	/// <remarks> 次の処理の時に反映される. ただし、有効なオブジェクトでなかったら問答無用でこの処理無効.</remarks>
	/// <param name="gpPri">グループ優先度.</param>
	public bool SetForcePressMostButton( int gpPri, GameObject button )
	{
		// イベント情報があるか?.
		if ( !IsRegistMostButton( gpPri, button ) ) {
			// The registration check also counts pending requests, so a button queued for
			// registration this frame passes too.
			return false;
		}

		// An inactive button is refused here, before anything is queued.
		if ( !button.activeInHierarchy ) {
			return false;
		}

		stRequestInfo info = new stRequestInfo();
		info.gpPriority = gpPri;
		info.button = button;
		// Always queued, even outside Execution. The next UpdateRequest applies it: at the start
		// of the next Execution, or at the end of the current one when this is called from a
		// button callback.
		m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ForcePressMostBtn, info);
		return true;
	}
	/// <summary>
	/// ボタンへの強制押下状態をオン.
	/// </summary>
	/// <remarks> 次の処理の時に反映される. ただし、有効なオブジェクトでなかったら問答無用でこの処理無効.</remarks>
	/// <param name="gpPri">グループ優先度.</param>
	public bool SetForcePressButton( int gpPri, GameObject button )
	{
		// イベント情報があるか?.
		if ( !IsRegistButton( gpPri, button ) ) {
			return false;
		}

		if ( !button.activeInHierarchy ) {
			return false;
		}

		stRequestInfo info = new stRequestInfo();
		info.gpPriority = gpPri;
		info.button = button;
		m_request.Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ForcePressBtn, info);
		return true;
	}
	private bool SetForcePressButtonExe(List<stButtonGpInfo> list, int gpPri, GameObject button)
	{
		// 引数チェック.
		if ( list == null ) {
			return false;
		}

		// グループ検索.
		int searchIndex = GetGroupInfoIndexPriority( list, gpPri );
		if ( searchIndex == -1 ) {
			return false;
		}

		// Does not check eventInfo for null. The group's event looks up the button itself.
		list[ searchIndex ].eventInfo.SetForcePressButton( button );
		return true;
	}

	/// <summary>
	/// 強制長押し完了移行用（ズレ許容値）
	/// </summary>
	/// <param name="value"></param>
	public void SetLongPressBlurred( float value )
	{
		// Only most groups created after this call use the new value. Existing events keep the
		// value they received at creation.
		m_longPressBlurred = value;
	}

	/// <summary>
	/// ボタン情報を取得する.
	/// </summary>
	/// <param name="pri">ボタン優先度.</param>
	/// <returns></returns>
	public GameObject GetButton( int gpPri, int pri )
	{
		return GetButtonObject( m_normal_list, gpPri, pri );
	}
	/// <summary>
	/// ボタン情報を取得する.
	/// </summary>
	/// <param name="pri">ボタン優先度.</param>
	/// <returns></returns>
	public GameObject GetMostButton( int gpPri, int pri )
	{
		return GetButtonObject( m_most_list, gpPri, pri );
	}
	private GameObject GetButtonObject(List<stButtonGpInfo> list, int gpPri, int pri)
	{
		// グループ検索.
		int searchIndex = GetGroupInfoIndexPriority( list, gpPri );
		if ( searchIndex == -1 ) {
			return null;
		}
		// Null when the group is missing; otherwise the event's own lookup decides.
		return list[ searchIndex ].eventInfo.GetButton( pri );
	}

	/// <summary>
	/// 最優先グループ登録済み?
	/// </summary>
	/// <param name="gpPri"></param>
	/// <returns></returns>
	public bool IsRegistMostGroupPri( int gpPri )
	{
		// Only live most groups are checked. Unlike IsRegistGroupPri, pending create requests are
		// not consulted.
		foreach (stButtonGpInfo info in m_most_list) {
			if (info.priority == gpPri) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// デフォルトグループ登録済み?
	/// </summary>
	/// <param name="gpPri"></param>
	/// <returns></returns>
	public bool IsRegistGroupPri( int gpPri )
	{
		foreach (stButtonGpInfo info in m_normal_list) {
			if (info.priority == gpPri) {
				return true;
			}
		}

		// A group not in the live normal list may still be pending, so pending create and delete
		// requests decide.
		return IsRegistGroupPriRequest(false, gpPri );
	}
	
	/// <summary>
	/// 現在リクエスト上にあるグループ.
	/// </summary>
	/// <param name="isMost"></param>
	/// <param name="gpPri"></param>
	/// <returns></returns>
	private bool IsRegistGroupPriRequest(bool isMost, int gpPri )
	{
		// 対象のリクエストを全取得.
		List<AppRequestInfoFactory.stRequestInfo> list;
		uint[] reqIdArray = new uint[2];
		if(isMost){
			reqIdArray[0] = (uint)eRequestID.CreateMostGp;
			reqIdArray[1] = (uint)eRequestID.DeleteMostGp;
			list = m_request.Peek( REQUEST_NAME, reqIdArray);
		}else{
			reqIdArray[0] = (uint)eRequestID.CreateGp;
			reqIdArray[1] = (uint)eRequestID.DeleteGp;
			list = m_request.Peek( REQUEST_NAME, reqIdArray);
		}

		// 検索、リクエストは昇順でリクエストされている.
		bool isRet = false;
		// Each matching request overwrites the result, so the last one in Peek's order decides.
		// For example, CreateGp(4) then DeleteGp(4) gives false, while DeleteGp(4) then
		// CreateGp(4) gives true.
		foreach(AppRequestInfoFactory.stRequestInfo info in list){
			stRequestInfo curInfo = (stRequestInfo)info.detail.data;
			if(curInfo.gpPriority != gpPri){
				continue;
			}

			if(info.detail.req_id == (int)eRequestID.CreateMostGp || info.detail.req_id == (int)eRequestID.CreateGp){
				isRet = true;
			}else{
				isRet = false;
			}
		}
		return isRet;
	}

	/// <summary>
	/// 最優先グループ登録済み?
	/// </summary>
	/// <param name="gpPri"></param>
	/// <param name="button"></param>
	/// <returns></returns>
	public bool IsRegistMostButton( int gpPri, GameObject button )
	{
		// グループの有無をチェック.
		if ( !IsRegistMostGroupPri(gpPri) ) {
			// Without a live most group, neither the live list nor pending requests can hold the
			// button.
			return false;
		}

		// リストをチェック.
		if(IsRegistButtonList( m_most_list, gpPri, button )){
			// The live group already holds the button; only otherwise are pending requests
			// searched.
			return true;
		}

		// リクエスト上の.
		return IsRegistButtonRequest(true, gpPri, button );
	}


	/// <summary>
	/// 最優先グループ登録済み?
	/// </summary>
	/// <param name="gpPri"></param>
	/// <param name="pri"></param>
	/// <returns></returns>
	public bool IsRegistMostButtonPriority( int gpPri, int pri )
	{
		// グループの有無をチェック.
		if ( !IsRegistMostGroupPri(gpPri) ) {
			return false;
		}

		// リストをチェック.
		if(IsRegistButtonList( m_most_list, gpPri, pri )){
			return true;
		}

		// リクエスト上の.
		return IsRegistButtonPriRequest(true, gpPri, pri );
	}

	/// <summary>
	/// デフォルトグループ登録済み?
	/// </summary>
	/// <param name="gpPri"></param>
	/// <param name="button"></param>
	/// <returns></returns>
	public bool IsRegistButton( int gpPri, GameObject button )
	{
		// グループの有無をチェック.
		if ( !IsRegistGroupPri(gpPri) ) {
			// Unlike the most tier, this group check also accepts a group that is only pending
			// creation.
			return false;
		}

		// リストをチェック.
		if(IsRegistButtonList( m_normal_list, gpPri, button )){
			return true;
		}

		// リクエスト上の.
		return IsRegistButtonRequest(false, gpPri, button );
	}

	/// <summary>
	/// デフォルトグループ登録済み?
	/// </summary>
	/// <param name="gpPri"></param>
	/// <param name="pri"></param>
	/// <returns></returns>
	public bool IsRegistButtonPriority( int gpPri, int pri )
	{
		// グループの有無をチェック.
		if ( !IsRegistGroupPri(gpPri) ) {
			return false;
		}

		// リストをチェック.
		if(IsRegistButtonList( m_normal_list, gpPri, pri )){
			return true;
		}

		// リクエスト上の.
		return IsRegistButtonPriRequest(false, gpPri, pri );
	}
	
	/// <summary>
	/// 現在リクエスト上にあるボタン.
	/// </summary>
	/// <param name="isMost">最優先用処理.</param>
	/// <param name="gpPri">グループ優先度.</param>
	/// <returns></returns>
	private bool IsRegistButtonRequest( bool isMost, int gpPri, GameObject button )
	{
		// 対象のリクエストを全取得.
		List<AppRequestInfoFactory.stRequestInfo> list;
		uint[] reqIdArray = new uint[2];
		if(isMost){
			reqIdArray[0] = (uint)eRequestID.RegistMostBtn;
			reqIdArray[1] = (uint)eRequestID.DeleteMostBtn;
		}else{
			reqIdArray[0] = (uint)eRequestID.RegistBtn;
			reqIdArray[1] = (uint)eRequestID.DeleteBtn;
		}
		list = m_request.Peek( REQUEST_NAME, reqIdArray);

		// 検索、リクエストは昇順でリクエストされている.
		bool isRet = false;
		// Same last-match rule as IsRegistGroupPriRequest. Entries are matched by group priority
		// and by GameObject equality; registrations without a button are skipped.
		foreach(AppRequestInfoFactory.stRequestInfo info in list){
			stRequestInfo curInfo = (stRequestInfo)info.detail.data;
			if(curInfo.gpPriority != gpPri){
				continue;
			}
			if(curInfo.button == null){
				continue;
			}

			if(!curInfo.button.Equals(button)){
				continue;
			}

			if(info.detail.req_id == (int)eRequestID.RegistMostBtn || info.detail.req_id == (int)eRequestID.RegistBtn){
				isRet = true;
			}else{
				isRet = false;
			}
		}
		return isRet;
	}

	/// <summary>
	/// 現在リクエスト上にあるボタン.
	/// </summary>
	/// <param name="isMost">最優先用処理.</param>
	/// <param name="gpPri">グループ優先度.</param>
	/// <returns></returns>
	private bool IsRegistButtonPriRequest( bool isMost, int gpPri, int pri )
	{
		// 対象のリクエストを全取得.
		List<AppRequestInfoFactory.stRequestInfo> list;
		uint[] reqIdArray = new uint[2];
		if(isMost){
			reqIdArray[0] = (uint)eRequestID.RegistMostBtn;
			reqIdArray[1] = (uint)eRequestID.DeleteMostBtn;
		}else{
			reqIdArray[0] = (uint)eRequestID.RegistBtn;
			reqIdArray[1] = (uint)eRequestID.DeleteBtn;
		}
		list = m_request.Peek( REQUEST_NAME, reqIdArray);

		// 検索、リクエストは昇順でリクエストされている.
		bool isRet = false;
		// Same last-match rule, matched by group priority and button priority instead of the
		// object.
		foreach(AppRequestInfoFactory.stRequestInfo info in list){
			stRequestInfo curInfo = (stRequestInfo)info.detail.data;
			if(curInfo.gpPriority != gpPri){
				continue;
			}
			if(curInfo.btnPriority != pri){
				continue;
			}

			if(info.detail.req_id == (int)eRequestID.RegistMostBtn || info.detail.req_id == (int)eRequestID.RegistBtn){
				isRet = true;
			}else{
				isRet = false;
			}
		}
		return isRet;
	}

	/// <summary>
	/// リスト内にあるボタン登録済み?
	/// </summary>
	/// <param name="gpPri"></param>
	/// <param name="button"></param>
	/// <returns></returns>
	private bool IsRegistButtonList( List<stButtonGpInfo> list, int gpPri, GameObject button )
	{
		// グループ検索.
		int searchIndex = GetGroupInfoIndexPriority( list, gpPri );
		if ( searchIndex == -1 ) {
			return false;
		}
		// Does not check eventInfo for null before asking the event whether it holds the button.
		return list[ searchIndex ].eventInfo.IsExistButton( button );
	}
	/// <summary>
	/// リスト内にあるボタン登録済み?
	/// </summary>
	/// <param name="gpPri"></param>
	/// <param name="pri"></param>
	/// <returns></returns>
	private bool IsRegistButtonList( List<stButtonGpInfo> list, int gpPri, int pri )
	{
		// グループ検索.
		int searchIndex = GetGroupInfoIndexPriority( list, gpPri );
		if ( searchIndex == -1 ) {
			return false;
		}
		// The event answers whether this button priority is in use within the group.
		return list[ searchIndex ].eventInfo.IsRegistPriority( pri );
	}

	/// <summary>
	/// スタイルイベント.
	/// </summary>
	/// <returns></returns>
	public AppButtonStyleEvent ButtonStyleEvent()
	{
		// The style event created in Initialize; null until Instance or Initialize has run.
		return m_style_event;
	}
	
}	// public class AppButtonEventManager.
