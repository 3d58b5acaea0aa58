/*
 * Runs HTTP requests one at a time through a single shared state machine: callers queue requests
 * with RequestStart, and repeated Execution calls advance it one step per call. The running
 * request gets this object as its response handler, and Done moves the machine to RequestEnd.
 * There GetLocalState maps the error string to a recovery path: silent or confirmed retries, a
 * login sub-request to regenerate the session, version-up or account dialogs, or a common error
 * dialog. Follow-up sub-requests (outdated master tables found from master_update_date, user diff
 * data, friend-form commit) run by pushing the outer request onto m_request_stack and popping it
 * when they end. Master-data tasks added with AddTaskMasterDataRequest run between steps after a
 * short cool-down, and the caller's callback gets RequestDone once the whole sequence ends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/****************************************************************
 * 各リクエストをシーケンス管理する
 * 
 */
public class AppHttpSequencer : aeBase, AppHttpResponseBase
{
	/*---------------------------------------------------------------*/
	//定数
	private const int	RETRY_COUNT				= 5;
	/// <summary>
	/// Upper limit of master tables per AppMasterSplitDataRequest. InnerRequestStart and
	/// RequestEndNotify both trim a table list to this many entries from the front. With 1, a
	/// four-table update is spread over several one-table requests instead of one large request.
	/// </summary>
	private const int	MASTER_NUM_AT_ONCE		= 1;
	private const int	MASTER_REQUEST_QUEUE_NUM_AT_ONCE = 1;
	/// <summary>
	/// Number of idle TaskDo calls that must pass before the next master-data task may start.
	/// TaskDoneMasterDataRequest reloads it after each finished task.
	/// </summary>
	private const int	TASK_COOL_FRAME			= 2;
	//
	public enum eSequenceType
	{
		/// <summary>
		/// Values are bit flags tested with BitAnd, so one value may carry several bits.
		/// Default_IgnoreHandlingNoResponse is Default plus an eSequenceAbility bit stored above
		/// these values in the same int.
		/// </summary>
		Default						= 1,
		Default_IgnoreHandlingNoResponse = Default | (int)eSequenceAbility.IgnoreHandlingNoResponse,
		AtFirst						= 16,
		InGame						= 32,
		NoWait						= 256,
	}
	/// <summary>
	/// Extra flags kept in bits 16 and 17 of an eSequenceType value. They are cast in and tested
	/// through the BitAnd overload for this enum, and they cannot overlap the public values, the
	/// largest of which is 256.
	/// </summary>
	private enum eSequenceAbility
	{
		IgnoreHandlingNoResponse	= 1 << 16,
		/// <summary>
		/// RequestQueuedRequest sets this when a NoWait request runs under the type of a waiting
		/// non-NoWait entry. RequestEndNotify then passes a failed result to that waiting entry
		/// instead of to m_callback.
		/// </summary>
		PretendNonNoWait			= 1 << 17,
	}
	public enum eCallbackType
	{
		Unknown = 1
	}
	//
	private enum eInnerState
	{
		/// <summary>
		/// Dialog flows use Start/Loop/End triples. Start opens the box and clears the pushed flag,
		/// Loop waits until a button handler sets the flag, and End chooses the next state.
		/// </summary>
		None								= 0,
		InvokeRequest				= 500 + 1,
		RequestStart				= 1000 + 1,
		RequestLoop					= 2000 + 1,
		RequestEnd					= 3000 + 1,
		RequestEndNotify			= 3100 + 1,
		MaintenanceConfStart		= 4000 + 1,
		MaintenanceConfLoop			= 4000 + 2,
		MaintenanceConfEnd			= 4000 + 3,
		MaintenanceWebStart			= 5000 + 1,
		MaintenanceWebLoop			= 5000 + 2,
		MaintenanceWebEnd			= 5000 + 3,
		RetryConfStart				= 6000 + 1,
		RetryConfLoop				= 6000 + 2,
		RetryConfEnd				= 6000 + 3,
		Retry						= 7000 + 1,
		RecoverFailedNoWaitRequest	= 7500 + 1,
		VersionupApplicationStart	= 100000 + 1,
		VersionupApplicationLoop	= 100000 + 2,
		VersionupApplicationEnd		= 100000 + 3,
		RegenerateSessionStart		= 120000 + 1,
		RegenerateSessionEnd		= 120000 + 3,
		LockedAccountNotifyStart	= 130000 + 1,
		LockedAccountNotifyLoop		= 130000 + 2,
		LockedAccountNotifyEnd		= 130000 + 3,
		CommonRequestErrorStart		= 14000 + 1,
		CommonRequestErrorLoop		= 14000 + 2,
		CommonRequestErrorEnd		= 14000 + 3,
	}
	/// <summary>
	/// Results of GetLocalState. The RequestEnd case of Execution branches on these to pick retry,
	/// sub-request, dialog or plain completion.
	/// </summary>
	private const int s_local_state_normal											= 0;
	private const int s_local_state_no_response										= 1;
	private const int s_local_versionup												= 3;
	private const int s_local_session_timeout										= 4;
	private const int s_local_account_locked										= 5;
	private const int s_local_user_data_is_outdated									= 101;
	private const int s_local_common_request_error									= 201;
	private const int s_local_inner_res_to_title									= 10001;
	//
	private enum eInnerTaskState
	{
		/// <summary>
		/// While TaskMasterDataRequest is set, the head of m_tasks_master_data_request is running,
		/// and TaskDo starts nothing else until TaskDoneMasterDataRequest clears it.
		/// </summary>
		None					= 0,
		TaskMasterDataRequest	= 200 + 1,
	}
	//
	private enum eFeedbackSubRoutineErrorType
	{
		/// <summary>
		/// Decides what PopRequestStack restores from a saved frame. None restores the state and
		/// the error as well.
		/// </summary>
		None							= 0,
		/// <summary>
		/// Pop restores request, data and callback but keeps the current state and error. The outer
		/// request is therefore re-evaluated in RequestEnd with the outcome of the sub-request.
		/// </summary>
		Feedback						= 1,
		/// <summary>
		/// Pop restores the saved state but keeps the sub-request's error. This lets the session
		/// regeneration resume at RegenerateSessionEnd.
		/// </summary>
		FeedbackButStateRestore			= 2,
	}
	//
	private struct stInnerQueueElem
	{
		/// <summary>
		/// A waiting request with the type and callback it was queued with. The type may later be
		/// replaced when RequestQueuedRequest runs it.
		/// </summary>
		public AppHttpRequestBase			request;
		public eSequenceType				seq_type;
		public AppHttpSequencerCallback		call_back;
	};
	/// <summary>
	/// Snapshot of the running request, taken by PushRequestStack before a sub-request takes its
	/// place.
	/// </summary>
	private struct stInnerStackElem
	{
		public eInnerState					state;
		public AppHttpRequestBase			request;
		public string						cur_error;
		public System.Object				response_data;
		public AppHttpSequencerCallback		call_back;
		public eFeedbackSubRoutineErrorType	feedback_sub_routine_error;
	};

	/*---------------------------------------------------------------*/
	//メンバ変数
	private List<stInnerQueueElem>			m_request_queue				= new List<stInnerQueueElem>();
	/// <summary>
	/// Suspended outer requests, with the top at the end. A non-empty stack means the running
	/// request is a sub-request, so RequestEnd pops back instead of retrying or showing dialogs.
	/// </summary>
	private List<stInnerStackElem>			m_request_stack				= new List<stInnerStackElem>();
	/// <summary>
	/// WWW objects handed over by AddWwwDisposer. Execution disposes each one once it reports done.
	/// </summary>
	private	List<WWW>						m_www_disposer				= new List<WWW>();
	/// <summary>
	/// Current step of the machine. None means idle, and InnerRequestStart accepts a request only
	/// in that state.
	/// </summary>
	private eInnerState						m_state						= eInnerState.None;
	private eInnerTaskState					m_task_state				= eInnerTaskState.None;
	/// <summary>
	/// Counts down in TaskDo while no task is running. It starts at TASK_COOL_FRAME and stays at
	/// zero until a task finishes.
	/// </summary>
	private int								m_task_cool_frame			= TASK_COOL_FRAME;
	//
	private	List<Dictionary<string, string>>	m_master_update_date	= null;
	//
	private AppHttpSequencerCallback				m_callback;
	private AppHttpRequestBase						m_request;
	private eSequenceType							m_seq_type;
	/// <summary>
	/// Consecutive no-response retries. It is reset on a normal result, when retries run out, and
	/// when a NoWait request is put back into the queue.
	/// </summary>
	private int										m_retry_count			= 0;
	private string									m_cur_error;
	private eFeedbackSubRoutineErrorType			m_feedback_sub_routine_error;
	/// <summary>
	/// Set by the error branches of RequestEnd and by a master-data task that reports an error.
	/// While it is true, RequestEndNotify starts no follow-up sub-request.
	/// </summary>
	private bool									m_error_occurred;
	/// <summary>
	/// Stops RequestEndNotify from scanning for outdated master tables twice in a sequence. It is
	/// cleared again when a batch was trimmed, so the next pass picks up the rest.
	/// </summary>
	private bool									m_master_data_requested;
	/// <summary>
	/// -1 until a master batch is sent in this sequence, then the table count of the last batch. A
	/// value of 0 or more also makes RequestEndNotify clear master-related caches.
	/// </summary>
	private int										m_master_data_request_num;
	/// <summary>
	/// Total number of tables the indicator counts toward. It stays -1 until the first batch sets
	/// it.
	/// </summary>
	private int										m_master_data_request_num_all;
	/// <summary>
	/// Lets the first follow-up pass correct m_master_data_request_num_all once; later passes add
	/// nothing to the indicator.
	/// </summary>
	private bool									m_master_data_request_num_all_corrected;
	private List<AppMasterDataBaseRequest>			m_tasks_master_data_request			= new List<AppMasterDataBaseRequest>();
	/// <summary>
	/// Set by every ShowIndicator call and cleared by HideIndicator. IndicatorWindowWasUsedByMyself
	/// reports it.
	/// </summary>
	private bool									m_indicator_window_was_used_by_myself;
	/// <summary>
	/// True only when this class opened the indicator itself. RequestEndNotify hides the indicator
	/// only in that case, so an indicator opened elsewhere stays open.
	/// </summary>
	private bool									m_indicator_window_was_shown_by_myself;
	private bool									m_tips_window_was_shown_by_myself;
	/// <summary>
	/// One-shot guards checked in RequestEndNotify. InnerRequestStart resets them only when it runs
	/// with an empty stack.
	/// </summary>
	private bool									m_user_diff_data_requested;
	private bool									m_commit_friend_form_requested;
	/// <summary>
	/// Data from the last Done call. It is passed to callbacks together with m_cur_error.
	/// </summary>
	private object									m_response_data;
	//
	private bool					m_pushed_retry_confirm_ok;
	/// <summary>
	/// Button results written by the dialog handlers and polled by the matching Loop state. Each
	/// Show method clears its own flag before opening the box.
	/// </summary>
	private bool					m_pushed_maintenance_confirm_yesno;
	private bool					m_desired_show_maintenance_page;
	private bool					m_pushed_update_application_confirm_ok;
	private bool					m_pushed_locked_account_notify_confirm_ok;
	private bool					m_pushed_common_request_error_confirm_ok;
	//
	private RegenerateSessionResponse	m_regenerate_session_response;

	/*-----------------------------------------------------------------*/
	public AppHttpSequencer()
	{
	}
	/*------------------------------------------------*/
	public override void Dispose()
	{
		// Empties and drops all lists. Any later call that touches them would hit null, so the
		// instance cannot be reused after this.
		ClearMasterUpdateDate();
		m_master_update_date		= null;
		m_request_queue.Clear();
		m_request_queue				= null;
		m_request_stack.Clear();
		m_request_stack				= null;
		//
		m_www_disposer.Clear();
		m_www_disposer				= null;
		//
		m_tasks_master_data_request.Clear();
		m_tasks_master_data_request	= null;
		//
		base.Dispose();
	}
	/*------------------------------------------------*/
	public void ClearMasterUpdateDate()
	{
		// Nothing to clear before the first response that carried master_update_date.
		if(m_master_update_date == null)
		{
			return;
		}
		// Empties each per-table dictionary, then the list itself. The list object stays so that
		// Done can refill it.
		foreach(System.Object dic in m_master_update_date)
		{
			IDictionary dictionary = (IDictionary)dic;
			dictionary.Clear();
		}
		m_master_update_date.Clear();
	}
	/*------------------------------------------------*/
	public bool RequestStart(AppHttpSequencerCallback callback, AppHttpRequestBase request, eSequenceType seq_type)
	{
		// Only non-NoWait requests are checked for duplicates. A request whose type name matches
		// the running request or any queued one is refused with false. NoWait requests can be
		// queued any number of times.
		if(!BitAnd(seq_type, eSequenceType.NoWait))
		{
			if(m_state != eInnerState.None && m_request != null && m_request.GetType().Name.Equals(request.GetType().Name))
			{
				return false;
			}
			foreach(stInnerQueueElem req in m_request_queue)
			{
				AppHttpRequestBase req_elem = req.request;
				if(req_elem.GetType().Name.Equals(request.GetType().Name))
				{
					return false;
				}
			}
		}
		//AppRequestLoginの引数をチェック
		AppRequestLogin request_login = request as AppRequestLogin;
		// A login with a non-zero resume clear flag removes every queued NoWait entry. The loop
		// runs backwards so RemoveAt does not shift entries not yet visited.
		if(request_login != null && request_login.GetResumeClearFlg() != 0)
		{
			for(int i=m_request_queue.Count-1; i>=0; --i)
			{
				stInnerQueueElem req		= m_request_queue[i];
				eSequenceType   elem_seq	= req.seq_type;
				if(BitAnd(elem_seq, eSequenceType.NoWait))
				{
					m_request_queue.RemoveAt(i);
					continue;
				}
			}
		}
		//
		if(!BitAnd(seq_type, eSequenceType.NoWait))
		{
			// Runs when the request is queued, even if it only waits behind the current sequence.
			AppApplicationManager.ClearComChangeData();
		}
		// While a sequence is active, the request only waits. RequestEndNotify or
		// RecoverFailedNoWaitRequest picks it up later if it is non-NoWait.
		if(m_state != eInnerState.None)
		{
			return StoreRequestQueue(request, seq_type, callback);
		}
		// When idle, the request is still queued, and InvokeRequest makes the next Execution call
		// pop the queue head. That head can be an older NoWait entry rather than this request.
		bool result = StoreRequestQueue(request, seq_type, callback);
		m_state = eInnerState.InvokeRequest;
		return result;
	}
	/*------------------------------------------------*/
	private bool InnerRequestStart(AppHttpSequencerCallback callback, AppHttpRequestBase request, eSequenceType seq_type)
	{
		// Refuses while another request is active. Every caller in this class sets m_state to None
		// first.
		if(m_state != eInnerState.None)
		{
			return false;
		}
		//
		if(m_request_stack.Count <= 0)
		{
			// An empty stack means a new top-level sequence, so the per-sequence flags and
			// counters start over. Sub-requests started while the stack holds a frame keep them.
			m_error_occurred							= false;
			m_feedback_sub_routine_error				= eFeedbackSubRoutineErrorType.None;
			m_master_data_requested						= false;
			m_master_data_request_num					= -1;
			m_master_data_request_num_all				= -1;
			m_master_data_request_num_all_corrected		= false;
			m_indicator_window_was_used_by_myself		= false;
			m_indicator_window_was_shown_by_myself		= false;
			m_tips_window_was_shown_by_myself			= false;
			m_user_diff_data_requested					= false;
			m_commit_friend_form_requested				= false;
			//
			AppMasterSplitDataRequest request_master = request as AppMasterSplitDataRequest;
			if(request_master != null)
			{
				List<Dictionary<string,string>> tables = request_master.GetTableList();
				int rough_max = tables.Count;
				// Keeps the device awake and opens or extends the progress indicator. Tips are
				// shown only for roughly three or more tables.
				SetUnsleepSetting(true);
				ShowIndicator(0, tables.Count, 0.0f, rough_max >= 3);
				//
				int MASTER_REQUEST_NUM_AT_ONCE = MASTER_NUM_AT_ONCE;
				// Example: with 4 tables, the list is cut to its first entry,
				// m_master_data_request_num becomes 1 and m_master_data_request_num_all 4.
				// Feedback mode then lets RequestEndNotify fetch the remaining tables.
				if(tables.Count > MASTER_REQUEST_NUM_AT_ONCE)
				{
					//テーブル数が一定数を超える場合はフィードバックで分割リクエストを行う（AppHttpSequencerならば、通常のnoWaitリクエストと重ねやすい）
					for(int i=tables.Count-1; i>=MASTER_REQUEST_NUM_AT_ONCE; --i)
					{
						tables.RemoveAt(i);
					}
					m_feedback_sub_routine_error				= eFeedbackSubRoutineErrorType.Feedback;
					m_master_data_request_num					= tables.Count;
					m_master_data_request_num_all				= rough_max;
				}
			}
		}
		//
		m_state			= eInnerState.RequestStart;
		m_callback		= callback;
		m_request		= request;
		m_seq_type		= seq_type;
		//
		return true;
	}
	/*------------------------------------------------*/
	private void ClearCacheForMasterRelated()
	{
		// Runs after master tables were fetched, so caches built from older master data are
		// dropped.
		AppCacheDataManager.GetInstance().ClearCache();
		AppApplicationManager.ClearUserDataCache();
	}
	/*------------------------------------------------*/
	private void ShowIndicator(int currnt_count, int max_count, float percent, bool with_tips)
	{
		// If an indicator is already on screen, the counts are added to its current values and its
		// text is kept. Example: with 2 of 5 shown, ShowIndicator(0, 3, 0, false) makes it 2 of 8.
		int currnt_count_virtual = currnt_count;
		int max_count_virtual = max_count;
		float percent_virtual = percent;
		//
		bool is_shown = AppMessageBox.IsShownIndicator();
		m_indicator_window_was_used_by_myself = true;
		if(is_shown)
		{
			AppWindowIndicatorComponent indicator = AppMessageBox.GetIndicatorWindow();
			currnt_count_virtual += indicator.GetCurrentCount();
			max_count_virtual += indicator.GetMaxCount();
			AppMessageBox.SetIndicatorData(indicator.GetText(), currnt_count_virtual, max_count_virtual, percent_virtual);
		}
		else
		{
			AppMessageBox.ShowIndicator(currnt_count_virtual, max_count_virtual, percent_virtual, new AppMessageBox.stBoxState("ScaleStart", false));
			// Ownership is recorded only in this branch, so HideIndicator later runs only for an
			// indicator this class opened.
			m_indicator_window_was_shown_by_myself = true;
			// Tips open at most once until HideIndicator clears m_tips_window_was_shown_by_myself.
			if(with_tips && !m_tips_window_was_shown_by_myself)
			{
				AppMessageBox.ShowPurposeTips(true);
				m_tips_window_was_shown_by_myself = true;
			}
		}
	}
	/*------------------------------------------------*/
	private void HideIndicator()
	{
		// The indicator is hidden unconditionally. Tips are hidden only if this class opened them.
		AppMessageBox.HideIndicator();
		m_indicator_window_was_used_by_myself = false;
		m_indicator_window_was_shown_by_myself = false;
		if(m_tips_window_was_shown_by_myself)
		{
			AppMessageBox.HidePurposeTips();
			m_tips_window_was_shown_by_myself = false;
		}
	}
	/*------------------------------------------------*/
	public bool IndicatorWindowWasUsedByMyself()
	{
		return m_indicator_window_was_used_by_myself;
	}
	/*------------------------------------------------*/
	private void SetUnsleepSetting(bool unsleep_setting)
	{
		// The flag is inverted: true turns sleep off, false turns it back on.
		AppApplicationManager.SetSleepSetting(!unsleep_setting);
	}
	/*------------------------------------------------*/
	public void AddWwwDisposer(WWW www)
	{
		m_www_disposer.Add(www);
	}

	/*------------------------------------------------*/
	private bool IsTaskExists()
	{
		if(m_tasks_master_data_request.Count > 0)
		{
			return true;
		}
		return false;
	}
	/*------------------------------------------------*/
	private bool TaskDo()
	{
		// Returns true only on the call that starts a task, and the Execution cases then stop for
		// that call. Idle calls first use up m_task_cool_frame. After a task finishes, two further
		// idle calls pass before the next task starts.
		if(m_task_state == eInnerTaskState.None)
		{
			if(m_task_cool_frame > 0)
			{
				m_task_cool_frame--;
				return false;
			}
			if(m_tasks_master_data_request.Count > 0)
			{
				AppMasterDataBaseRequest master_data_request = m_tasks_master_data_request[0];
				// The task reports completion through TaskDoneMasterDataRequest. Until then the
				// slot stays busy and TaskDo returns false.
				master_data_request.SyncMasterData();
				m_task_state = eInnerTaskState.TaskMasterDataRequest;
				return true;
			}
		}
		return false;
	}
	/*------------------------------------------------*/
	public void AddTaskMasterDataRequest(AppMasterDataBaseRequest master_data_request)
	{
		m_tasks_master_data_request.Add(master_data_request);
	}
	/*------------------------------------------------*/
	public bool TaskDoneMasterDataRequest(string error_if_occurred)
	{
		// Returns false and changes nothing unless a task is running. A non-null error marks the
		// whole sequence as failed, so RequestEndNotify skips all follow-up requests.
		if(m_task_state == eInnerTaskState.TaskMasterDataRequest)
		{
			if(error_if_occurred != null)
			{
				m_cur_error = error_if_occurred;
				m_error_occurred = true;
			}
			// Removes the head, which is the task TaskDo started, and restarts the cool-down.
			m_tasks_master_data_request.RemoveAt(0);
			m_task_cool_frame = TASK_COOL_FRAME;
			m_task_state = eInnerTaskState.None;
			return true;
		}
		return false;
	}
	/*------------------------------------------------*/
	public bool TaskIsRetaindMasterTable(string table_name)
	{
		// CheckObsolateMasterData and CheckMasterUpdateDate use this to skip tables that a waiting
		// task already covers.
		foreach(AppMasterDataBaseRequest task in m_tasks_master_data_request)
		{
			if(task.IsRetaindTable(table_name))
			{
				return true;
			}
		}
		return false;
	}

	/*------------------------------------------------*/
	public void RequestCallbackResume(AppHttpSequencerCallback callback, string overwite_error)
	{
		// Only checks that the caller holds the running request's callback, and throws otherwise.
		if(callback != m_callback)
		{
			throw new Exception("Not corresponded callback");
		}
	}
	/*------------------------------------------------*/
	public void RequestCallbackCancel(AppHttpSequencerCallback callback, string overwite_error)
	{
		if(callback != m_callback)
		{
			throw new Exception("Not corresponded callback");
		}
	}
	/*------------------------------------------------*/
	public void Done(string error, System.Object data)
	{
		// Called by the running request, which received this object in Create. Execution handles
		// the result on its next call in RequestEnd.
		m_state			= eInnerState.RequestEnd;
		m_cur_error		= error;
		m_response_data	= data;
		// This is an explicit cast: null passes through, while a non-null object of another type
		// throws InvalidCastException.
		aeJson.aeJsonData json = (aeJson.aeJsonData)m_response_data;
		if(json != null && json.IsExistProperty("master_update_date"))
		{
			// The list is created on first use, and later responses replace its entries. A
			// response without master_update_date leaves the previous dates in place.
			if(m_master_update_date == null)
			{
				m_master_update_date = new List<Dictionary<string,string>>();
			}
			else
			{
				ClearMasterUpdateDate();
			}
			aeJson.aeJsonData obj = json["master_update_date"];
			// Each element becomes a string map. Values go through ToString, so numbers are kept
			// as text.
			for(int i=0; i<AppDataUtil.GetSafeCount(obj); ++i)
			{
				Dictionary<string,string> dic = new Dictionary<string,string>();
				foreach(System.Collections.DictionaryEntry entry in (IDictionary)obj[i])
				{
					string key   = (string)entry.Key;
					string val   = entry.Value.ToString();
					dic[key] = val;
				}
				m_master_update_date.Add(dic);
			}
		}
	}

	/*------------------------------------------------*/
	private bool StoreRequestQueue(AppHttpRequestBase request, eSequenceType seq_type, AppHttpSequencerCallback callback, int idx=-1)
	{
		// The result is always true, so RequestStart reports success for every queued request.
		bool							result	= true;
		stInnerQueueElem				elem;
		elem.request	= request;
		elem.seq_type	= seq_type;
		elem.call_back	= callback;
		//
		if(idx >= 0)
		{
			// Index 0 puts the request at the head, so it runs before anything already waiting.
			m_request_queue.Insert(idx, elem);
		}
		else
		{
			m_request_queue.Add(elem);
		}
		//
		return result;
	}
	/*------------------------------------------------*/
	private void RequestQueuedRequest()
	{
		// Reads the head without a check. Callers ensure the queue is not empty.
		stInnerQueueElem				elem  = m_request_queue[0];
		AppHttpSequencerCallback		cb    = elem.call_back;
		eSequenceType					type  = elem.seq_type;
		m_request_queue.RemoveAt(0);
		//
		//ノンウェイトリクエスト時にノンノンウェイトリクエストが繋がっているならば、それを先に実行する
		if(BitAnd(elem.seq_type, eSequenceType.NoWait))
		{
			// Example: with queue [NoWait A, NoWait B, Default C], A is popped and runs with C's
			// type plus PretendNonNoWait and no callback. C stays queued, and RequestEndNotify
			// decides whether C is sent or gets A's failure.
			foreach(stInnerQueueElem cur_request in m_request_queue)
			{
				if(!BitAnd(cur_request.seq_type, eSequenceType.NoWait))
				{
					type = cur_request.seq_type | (eSequenceType)eSequenceAbility.PretendNonNoWait;
					cb = null;
					break;
				}
			}
		}
		//
		InnerRequestStart(cb, elem.request, type);
	}
	/*------------------------------------------------*/
	private void PushRequestStack()
	{
		// Saves everything PopRequestStack may restore. m_seq_type is not saved, and sub-requests
		// are started with the outer request's type.
		stInnerStackElem				elem;
		elem.state						= m_state;
		elem.request					= m_request;
		elem.cur_error					= m_cur_error;
		elem.response_data				= m_response_data;
		elem.call_back					= m_callback;
		elem.feedback_sub_routine_error	= m_feedback_sub_routine_error;
		//
		m_request_stack.Add(elem);
	}
	/*------------------------------------------------*/
	private void PopRequestStack()
	{
		// Takes the top frame. Callers check that the stack is not empty.
		stInnerStackElem	elem	= m_request_stack[m_request_stack.Count-1];
		// The saved state is restored for None and FeedbackButStateRestore. Under Feedback the
		// current state, RequestEnd after a sub-request ends, stays, so the next Execution call
		// judges the outer request by the sub-request's error.
		if(elem.feedback_sub_routine_error == eFeedbackSubRoutineErrorType.None ||
			elem.feedback_sub_routine_error == eFeedbackSubRoutineErrorType.FeedbackButStateRestore)
		{
			m_state				= elem.state;
		}
		m_request				= elem.request;
		// The error is restored only for None. In the other modes the sub-request's error remains
		// for the outer frame to act on.
		if(elem.feedback_sub_routine_error == eFeedbackSubRoutineErrorType.None)
		{
			m_cur_error			= elem.cur_error;
		}
		m_response_data			= elem.response_data;
		m_callback				= elem.call_back;
		m_feedback_sub_routine_error		= elem.feedback_sub_routine_error;
		//
		m_request_stack.RemoveAt(m_request_stack.Count-1);
	}
	/*------------------------------------------------*/
	private void RetryConfirmOK()
	{
		m_pushed_retry_confirm_ok = true;
	}
	/*------------------------------------------------*/
	private void LockedAccountNotifyConfirmOK()
	{
		m_pushed_locked_account_notify_confirm_ok = true;
	}
	/*------------------------------------------------*/
	private void CommonRequestErrorConfirmOK()
	{
		m_pushed_common_request_error_confirm_ok = true;
	}
	/*------------------------------------------------*/
	private void MaintenanceConfirmYes()
	{
		m_desired_show_maintenance_page		= true;
		m_pushed_maintenance_confirm_yesno	= true;
	}
	/// <summary>
	/// Either button sets the pushed flag. Only the Yes/No choice decides between the web states
	/// and the retry confirmation in MaintenanceConfEnd.
	/// </summary>
	private void MaintenanceConfirmNo()
	{
		m_desired_show_maintenance_page		= false;
		m_pushed_maintenance_confirm_yesno	= true;
	}
	/*------------------------------------------------*/
	//メンテナンスを案内するメッセージ
	private string GetMaintenanceConfirmText()
	{
		return AppLocalize.GetInstance().GetMsg(1902);
	}
	//回線断が発生したらリトライを促すメッセージ
	private string GetRetryConfirmText()
	{
		return AppLocalize.GetInstance().GetMsg(1903);
	}
	//回線断は発生するが、ゲームにアクセスは可能
	private string GetFailedServerConnectionText()
	{
		return AppLocalize.GetInstance().GetMsg(1902);
	}
	//バージョンアップ
	private string GetVersionupApplicationConfirmText()
	{
		return AppLocalize.GetInstance().GetMsg(1904);
	}
	//ロック発生を案内し、お客様センターへ誘導するメッセージ
	private string GetLockedAccountNotifyConfirmText()
	{
		// The inquiry URL fills the placeholder of the localized text. LockedAccountNotifyEnd
		// opens the same URL.
		return string.Format(AppLocalize.GetInstance().GetMsg(1905), AppModuleConstHelper.GetInquiryURL());
	}
	//お詫びを述べるメッセージ
	private string GetRequestErrorConfirmText()
	{
		// The current error code plus a newline fills the placeholder, so the code appears in the
		// message.
		return string.Format(AppLocalize.GetInstance().GetMsg(1900), m_cur_error + "\n");
	}
	//お詫びを述べ、タイトルに戻すメッセージ
	private string GetRequestErrorBackTitleConfirmText()
	{
		return string.Format(AppLocalize.GetInstance().GetMsg(1901), m_cur_error + "\n");
	}
	/*------------------------------------------------*/
	private void ShowMaintenanceConfirm()
	{
		// Both flags are reset before showing, so MaintenanceConfLoop waits for a new press rather
		// than a stale one.
		m_pushed_maintenance_confirm_yesno = false;
		m_desired_show_maintenance_page = false;
		AppMessageBox.ShowConfirm(string.Empty,
									GetMaintenanceConfirmText(),
									new AppMessageBox.stButton(MaintenanceConfirmYes, AppMessageBox.stButton.eType.Yes, false),
									new AppMessageBox.stButton(MaintenanceConfirmNo, AppMessageBox.stButton.eType.No, false),
									new AppMessageBox.stBoxState("ScaleStart", true));
	}
	/*------------------------------------------------*/
	private void ShowRetryConfirm()
	{
		m_pushed_retry_confirm_ok = false;
		AppMessageBox.ShowOK(string.Empty,
									GetRetryConfirmText(),
									new AppMessageBox.stButton(RetryConfirmOK, AppMessageBox.stButton.eType.OK, false),
									new AppMessageBox.stBoxState("ScaleStart", true));
	}
	/*------------------------------------------------*/
	private void ShowFailedServerConnectionConfirm()
	{
		m_pushed_common_request_error_confirm_ok = false;
		AppMessageBox.ShowOK(string.Empty,
									GetFailedServerConnectionText(),
									new AppMessageBox.stButton(CommonRequestErrorConfirmOK, AppMessageBox.stButton.eType.OK, false),
									new AppMessageBox.stBoxState("ScaleStart", true));
	}
	/*------------------------------------------------*/
	private void ShowVersionupApplicationConfirm()
	{
		m_pushed_update_application_confirm_ok = false;
		// Opens the version-up module instead of a message box. VersionupApplicationLoop then
		// waits on m_pushed_update_application_confirm_ok.
		AppModuleVersionUp.Show();
	}
	/*------------------------------------------------*/
	private void ShowLockedAccountNotifyConfirm()
	{
		m_pushed_locked_account_notify_confirm_ok = false;
		AppMessageBox.ShowOK(string.Empty,
									GetLockedAccountNotifyConfirmText(),
									new AppMessageBox.stButton(LockedAccountNotifyConfirmOK, AppMessageBox.stButton.eType.OK, false),
									new AppMessageBox.stBoxState("ScaleStart", true));
	}
	/*------------------------------------------------*/
	private void ShowCommonRequestErrorConfirm()
	{
		m_pushed_common_request_error_confirm_ok = false;
		AppMessageBox.ShowOK(string.Empty,
									GetRequestErrorConfirmText(),
									new AppMessageBox.stButton(CommonRequestErrorConfirmOK, AppMessageBox.stButton.eType.OK, false),
									new AppMessageBox.stBoxState("ScaleStart", true));
	}
	/*------------------------------------------------*/
	private void ShowCommonRequestErrorBackTitleConfirm()
	{
		m_pushed_common_request_error_confirm_ok = false;
		AppMessageBox.ShowOK(string.Empty,
									GetRequestErrorBackTitleConfirmText(),
									new AppMessageBox.stButton(CommonRequestErrorConfirmOK, AppMessageBox.stButton.eType.OK, false),
									new AppMessageBox.stBoxState("ScaleStart", true));
	}
	/*------------------------------------------------*/
	public bool CheckObsolateMasterData()
	{
		// Without received master dates, nothing counts as outdated.
		if(m_master_update_date == null)
		{
			return false;
		}
		return CheckObsolateMasterData(m_master_update_date);
	}
	/*------------------------------------------------*/
	public static bool CheckObsolateMasterData(IList master_update_date)
	{
		//
		bool result = false;
		AppNetDataContainer							net_data_container				= AppNetDataContainer.GetInstance();
		AppMintableMasterData						mintable_master					= AppDataUtil.QueryMintableMasterData();
		// The tutorial state picks the local date store and the rule. Before it, GetTableDate1 is
		// used and only tables enabled in mintable are checked. After it, GetTableDate2 is used
		// and an exact match is required.
		bool										is_done_basic_tutorial			= AppModuleTutorialHelper.BasicTutorialIsDone();
		foreach(System.Object dic in master_update_date)
		{
			IDictionary dictionary = (IDictionary)dic;
			string table_name			= AppDataUtil.GetStringValue(dictionary, "table_name",        AppDataConst.eMustExists.False);
			string update_date			= AppDataUtil.GetStringValue(dictionary, "last_update_date",  AppDataConst.eMustExists.False);
			//
			if(GetInstance().TaskIsRetaindMasterTable(table_name))
			{
				// Tables that a queued task will fetch are not counted.
				continue;
			}
			//
			{
				string local_date;
				if(!is_done_basic_tutorial)
				{
					if(mintable_master != null && !mintable_master.GetMintableInfo().IsEnableTable(table_name))
					{
						continue;
					}
					local_date = net_data_container.GetTableDate1(table_name);
				}
				else
				{
					local_date = net_data_container.GetTableDate2(table_name);
				}
				//
				if(local_date == null)
				{
					// A table with no local date was never stored, so it counts as outdated.
					result = true;
				}
				else if(!is_done_basic_tutorial)
				{
					// Before the tutorial, a table is outdated only when its local date sorts
					// before the server's by string.Compare. A local date that sorts later passes.
					if(string.Compare(local_date, update_date, false) < 0)
					{
						result = true;
					}
				}
				else
				{
					// After the tutorial, any difference counts, whether the local date sorts
					// earlier or later.
					if(!local_date.Equals(update_date))
					{
						result = true;
					}
				}
			}
			//
			if(result)
			{
				// The scan stops at the first outdated table.
				break;
			}
		}
		return result;
	}
	/*------------------------------------------------*/
	public bool MakeMasterDataRequestParam(List<Dictionary<string,string>> dst_request_tables)
	{
		//
		if(m_master_update_date == null)
		{
			return false;
		}
		return MakeMasterDataRequestParam(dst_request_tables, m_master_update_date);
	}
	/// <summary>
	/// Checks only the entries named target_table_name, with no mintable filter. Outdated ones are
	/// appended to dst_request_tables, and the method returns true if any was found.
	/// </summary>
	public bool MakeMasterDataRequestParam(List<Dictionary<string,string>> dst_request_tables, string target_table_name)
	{
		//
		if(m_master_update_date == null)
		{
			return false;
		}
		List<IDictionary> master_update_dates = new List<IDictionary>();
		foreach(System.Object dic in m_master_update_date)
		{
			IDictionary dictionary = (IDictionary)dic;
			string table_name				= AppDataUtil.GetStringValue(dictionary, "table_name", AppDataConst.eMustExists.False);
			if(target_table_name.Equals(table_name))
			{
				master_update_dates.Add(dictionary);
			}
		}
		IDictionary check_result	= CheckMasterUpdateDate(dst_request_tables, master_update_dates, null);
		if(check_result != null)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Appends outdated tables to dst_request_tables in a fixed order: the scheme entry, then
	/// mintable, then the rest. Callers keep only the first MASTER_NUM_AT_ONCE entries, so scheme
	/// and mintable go out before any other table. Returns true when anything was appended.
	/// </summary>
	public static bool MakeMasterDataRequestParam(List<Dictionary<string,string>> dst_request_tables, IList master_update_date)
	{
		List<IDictionary> tmp_master_update_date = new List<IDictionary>();
		List<IDictionary> mintable_and_scheme = new List<IDictionary>();
		int mintable_and_scheme_delete_count = 0;
		//スキーマ（「scheme」テーブルのバージョン）と「mintable」テーブルの変更チェック
		foreach(System.Object dic in master_update_date)
		{
			IDictionary dictionary = (IDictionary)dic;
			string table_name				= AppDataUtil.GetStringValue(dictionary, "table_name", AppDataConst.eMustExists.False);
			tmp_master_update_date.Add(dictionary);
			if("scheme".Equals(table_name))
			{
				mintable_and_scheme.Add(dictionary);
			}
		}
		{
			// The scheme check passes no mintable filter, so it is never skipped for being
			// disabled. The returned entry is removed from tmp_master_update_date so the final
			// pass does not append it a second time.
			IDictionary check_result	= CheckMasterUpdateDate(dst_request_tables, mintable_and_scheme, null);
			if(check_result != null)
			{
				tmp_master_update_date.Remove(check_result);
				mintable_and_scheme_delete_count++;
			}
			// The same list is reused to collect the mintable entries for the second check.
			mintable_and_scheme.Clear();
			foreach(System.Object dic in master_update_date)
			{
				IDictionary dictionary = (IDictionary)dic;
				string table_name				= AppDataUtil.GetStringValue(dictionary, "table_name", AppDataConst.eMustExists.False);
				if("mintable".Equals(table_name))
				{
					mintable_and_scheme.Add(dictionary);
				}
			}
			check_result	= CheckMasterUpdateDate(dst_request_tables, mintable_and_scheme, null);
			if(check_result != null)
			{
				tmp_master_update_date.Remove(check_result);
				mintable_and_scheme_delete_count++;
			}
		}
		//それ以外を見る
		AppMintableMasterData except_scheme_and_mintable		= AppDataUtil.QueryMintableMasterData();
		{
			// The remaining tables are filtered by the current mintable data, but only before the
			// basic tutorial, where CheckMasterUpdateDate applies the filter.
			IDictionary check_result	= CheckMasterUpdateDate(dst_request_tables, tmp_master_update_date, except_scheme_and_mintable);
			if(check_result != null)
			{
				return true;
			}
		}
		//
		return mintable_and_scheme_delete_count > 0;
	}
	/// <summary>
	/// Appends a request entry for each outdated table and returns the last outdated source
	/// dictionary, or null when none was found. The outdated rules match CheckObsolateMasterData.
	/// </summary>
	private static IDictionary CheckMasterUpdateDate(List<Dictionary<string,string>> dst_request_tables, List<IDictionary> tmp_master_update_date, AppMintableMasterData mintable_master)
	{
		IDictionary result_dictionary = null;
		//
		AppNetDataContainer							net_data_container				= AppNetDataContainer.GetInstance();
		bool										is_done_basic_tutorial			= AppModuleTutorialHelper.BasicTutorialIsDone();
		foreach(System.Object dic in tmp_master_update_date)
		{
			IDictionary dictionary = (IDictionary)dic;
			string table_name				= AppDataUtil.GetStringValue(dictionary, "table_name", AppDataConst.eMustExists.False);
			if(GetInstance().TaskIsRetaindMasterTable(table_name))
			{
				continue;
			}
			string last_update_date			= AppDataUtil.GetStringValue(dictionary, "last_update_date", AppDataConst.eMustExists.False);
			// A server entry without a date is neither requested nor reported.
			if(last_update_date == null)
			{
				//サーバからの情報に更新時間が無い
				continue;
			}
			{
				string local_last_update_date;
				if(!is_done_basic_tutorial)
				{
					if(mintable_master != null && !mintable_master.GetMintableInfo().IsEnableTable(table_name))
					{
						continue;
					}
					local_last_update_date = net_data_container.GetTableDate1(table_name);
				}
				else
				{
					local_last_update_date = net_data_container.GetTableDate2(table_name);
				}
				//
				bool					obsolate			= false;
				{
					if(local_last_update_date == null)
					{
						obsolate = true;
					}
					else if(!is_done_basic_tutorial)
					{
						if(string.Compare(local_last_update_date, last_update_date, false) < 0)
						{
							obsolate = true;
						}
					}
					else
					{
						if(!local_last_update_date.Equals(last_update_date))
						{
							obsolate = true;
						}
					}
				}
				if(obsolate)
				{
					Dictionary<string,string>			request_info_elem				= new Dictionary<string,string>();
					request_info_elem["table_name"]		= table_name;
					// Each request entry carries the table name and an empty last_update_date.
					request_info_elem["last_update_date"]= string.Empty;
					dst_request_tables.Add(request_info_elem);
					result_dictionary = dictionary;
				}
			}
		}
		return result_dictionary;
	}
	/*------------------------------------------------*/
	virtual public void Execution()
	{
		//事前の処理
		//WWW情報の削除
		for(int i=m_www_disposer.Count-1; i>=0; --i)
		{
			// Finished WWW objects are disposed before the state step. The loop runs backwards so
			// RemoveAt does not shift unvisited entries.
			WWW		www		= m_www_disposer[i];
			bool	is_done	= true;
			try
			{
				// If isDone throws, is_done keeps true, and the object is removed and disposed.
				is_done = www.isDone;
			}
			catch(System.Exception)
			{
				;
			}
			//
			if(is_done)
			{
				m_www_disposer.RemoveAt(i);
				www.Dispose();
			}
		}
		//
		
		switch(m_state)
		{
		case eInnerState.MaintenanceConfStart:
			{
				ShowMaintenanceConfirm();
				m_state				= eInnerState.MaintenanceConfLoop;
			}
			break;
		case eInnerState.MaintenanceConfLoop:
			{
				if(m_pushed_maintenance_confirm_yesno)
				{
					m_state			= eInnerState.MaintenanceConfEnd;
				}
			}
			break;
		case eInnerState.MaintenanceConfEnd:
			{
				// Declining the maintenance page goes straight to the retry confirmation.
				if(m_desired_show_maintenance_page)
				{
					m_state				= eInnerState.MaintenanceWebStart;
				}
				else
				{
					m_state				= eInnerState.RetryConfStart;
				}
			}
			break;
		// Each web state passes on after one call, ending at the retry confirmation.
		case eInnerState.MaintenanceWebStart:
			{
				m_state				= eInnerState.MaintenanceWebLoop;
			}
			break;
		case eInnerState.MaintenanceWebLoop:
			{
				m_state				= eInnerState.MaintenanceWebEnd;
			}
			break;
		case eInnerState.MaintenanceWebEnd:
			{
				m_state				= eInnerState.RetryConfStart;
			}
			break;
		// Retry path: show the dialog, wait for OK, then Retry sends the same request object again
		// through RequestStart.
		case eInnerState.RetryConfStart:
			{
				ShowRetryConfirm();
				m_state				= eInnerState.RetryConfLoop;
			}
			break;
		case eInnerState.RetryConfLoop:
			{
				if(m_pushed_retry_confirm_ok)
				{
					m_state			= eInnerState.RetryConfEnd;
				}
			}
			break;
		case eInnerState.RetryConfEnd:
			{
				m_state				= eInnerState.Retry;
			}
			break;
		//
		case eInnerState.VersionupApplicationStart:
			{
				// A confirmed version-up also continues to the retry confirmation.
				ShowVersionupApplicationConfirm();
				m_state				= eInnerState.VersionupApplicationLoop;
			}
			break;
		case eInnerState.VersionupApplicationLoop:
			{
				if(m_pushed_update_application_confirm_ok)
				{
					m_state			= eInnerState.VersionupApplicationEnd;
				}
			}
			break;
		case eInnerState.VersionupApplicationEnd:
			{
				m_state				= eInnerState.RetryConfStart;
			}
			break;
		//
		case eInnerState.RegenerateSessionStart:
			{
				// The session is regenerated by a login sub-request. The frame is pushed with
				// state RegenerateSessionEnd and FeedbackButStateRestore, so the pop resumes there
				// while keeping the login's error.
				m_regenerate_session_response						= new RegenerateSessionResponse();
				m_feedback_sub_routine_error						= eFeedbackSubRoutineErrorType.FeedbackButStateRestore;
				m_state												= eInnerState.RegenerateSessionEnd;
				//
				PushRequestStack();
				// None is required for InnerRequestStart to accept the login.
				m_state												= eInnerState.None;
				//
				InnerRequestStart(m_regenerate_session_response, new AppRequestLogin(), m_seq_type);
			}
			break;
		case eInnerState.RegenerateSessionEnd:
			{
				// Success means the login's RequestDone saw S0000. Example: a login with no
				// response pops without calling its callback, so the state stays Running and the
				// flow goes to CommonRequestErrorStart with INNER_RES_NO_RESPONSE.
				if(m_regenerate_session_response != null && m_regenerate_session_response.GetDoneState() == RegenerateSessionResponse.eDoneState.Success)
				{
					m_state			= eInnerState.Retry;
				}
				else
				{
					m_state			= eInnerState.CommonRequestErrorStart;
				}
				m_regenerate_session_response						= null;
			}
			break;
		//
		case eInnerState.LockedAccountNotifyStart:
			{
				ShowLockedAccountNotifyConfirm();
				m_state				= eInnerState.LockedAccountNotifyLoop;
			}
			break;
		case eInnerState.LockedAccountNotifyLoop:
			{
				if(m_pushed_locked_account_notify_confirm_ok)
				{
					m_state			= eInnerState.LockedAccountNotifyEnd;
				}
			}
			break;
		case eInnerState.LockedAccountNotifyEnd:
			{
				// The callback receives INNER_RES_TO_TITLE instead of the original error after the
				// inquiry page opens.
				m_cur_error		= aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString();
				Application.OpenURL(AppModuleConstHelper.GetInquiryURL());
				m_state			= eInnerState.RequestEndNotify;
			}
			break;
		//
		case eInnerState.CommonRequestErrorStart:
			{
				// In IgnoreHandlingNoResponse sequences, a no-response error reaches the callback
				// without any dialog.
				if(	BitAnd(m_seq_type, eSequenceAbility.IgnoreHandlingNoResponse) &&
					aeHttpResult.eCode.INNER_RES_NO_RESPONSE.ToString().Equals(m_cur_error) )
				{
					m_state = eInnerState.RequestEndNotify;
					break;
				}
				//
				if(aeHttpResult.eCode.N0001.ToString().Equals(m_cur_error) ||
				   aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString().Equals(m_cur_error) )
				{//通信失敗のエラーを吐かない
					// These two codes end without a dialog, and the callback still gets them as
					// they are.
					m_state			= eInnerState.RequestEndNotify;
					break;
				}
				if(aeHttpResult.eCode.INNER_RES_NO_RESPONSE.ToString().Equals(m_cur_error) )
				{
					// Each error shows one of three dialogs, and CommonRequestErrorLoop waits for
					// its OK button.
					ShowFailedServerConnectionConfirm();
				}
				else if(IsTransTitleCommonRequestError(m_cur_error))
				{
					ShowCommonRequestErrorBackTitleConfirm();
				}
				else
				{
					ShowCommonRequestErrorConfirm();
				}
				m_state				= eInnerState.CommonRequestErrorLoop;
			}
			break;
		case eInnerState.CommonRequestErrorLoop:
			{
				if(m_pushed_common_request_error_confirm_ok)
				{
					m_state			= eInnerState.CommonRequestErrorEnd;
				}
			}
			break;
		case eInnerState.CommonRequestErrorEnd:
			{
				// IsTransTitleCommonRequestError is true for all but three codes. Example:
				// INNER_RES_NO_RESPONSE after exhausted retries reaches the callback as
				// INNER_RES_TO_TITLE.
				if(IsTransTitleCommonRequestError(m_cur_error))
				{
					m_cur_error		= aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString();
				}
				m_state				= eInnerState.RequestEndNotify;
			}
			break;
		//
		case eInnerState.None:
			{
				// Idle: only master-data tasks make progress.
				if(TaskDo())
				{
					break;
				}
			}
			break;
		case eInnerState.InvokeRequest:
			{
				// Cleared first because InnerRequestStart accepts a request only from None.
				m_state			= eInnerState.None;
				RequestQueuedRequest();
			}
			break;
		case eInnerState.RequestStart:
			{
				// The request gets this object as its response handler. Its Done call later moves
				// the machine to RequestEnd.
				m_request.Create(this, false);
				m_state			= eInnerState.RequestLoop;
			}
			break;
		case eInnerState.RequestLoop:
			{
				// Waiting for Done. Master-data tasks may run in the meantime.
				if(TaskDo())
				{
					break;
				}
			}
			break;
		case eInnerState.RequestEnd:
			{
				// A task started in this call delays handling the result by one call.
				if(TaskDo())
				{
					break;
				}
				// INNER_RES_TO_TITLE, success codes and unlisted codes are not handled by a case
				// of their own and fall into default.
				int		local_state		        = GetLocalState(m_cur_error);
					switch(local_state)
					{
					case s_local_state_no_response:
						{
							m_error_occurred				= true;
							// A failed sub-request is not retried. The pop returns to the outer
							// frame according to its feedback mode.
							if(m_request_stack.Count > 0)
							{
								PopRequestStack();
							}
							else if(BitAnd(m_seq_type, eSequenceType.NoWait))
							{
									// NoWait requests retry silently with no dialog. After
									// RETRY_COUNT failures, the request is put back into the
									// queue.
									if(m_retry_count < RETRY_COUNT)
									{
										++m_retry_count;
										m_state						= eInnerState.Retry;
									}
									else
									{
										m_state						= eInnerState.RecoverFailedNoWaitRequest;
									}
							}
							else if(m_retry_count < RETRY_COUNT)
							{
								// Example: failures one to five each raise the count and show the
								// retry dialog. The sixth, with the count at 5, goes to the error
								// dialog.
								++m_retry_count;
								m_state							= eInnerState.RetryConfStart;
							}
							else
							{
								// The counter is reset so the next sequence starts with a full set
								// of retries.
								m_retry_count					= 0;
								m_state							= eInnerState.CommonRequestErrorStart;
							}
						}
						break;
					case s_local_versionup:
						{
							m_error_occurred				= true;
							if(m_request_stack.Count > 0)
							{
								PopRequestStack();
							}
							else if(BitAnd(m_seq_type, eSequenceType.NoWait))
							{
								m_state							= eInnerState.RecoverFailedNoWaitRequest;
							}
							else
							{
								m_state							= eInnerState.VersionupApplicationStart;
							}
						}
						break;
					case s_local_session_timeout:
						{
							m_error_occurred				= true;
							if(m_request_stack.Count > 0)
							{
								PopRequestStack();
							}
							else if(BitAnd(m_seq_type, eSequenceType.NoWait))
							{
								m_state							= eInnerState.RecoverFailedNoWaitRequest;
							}
							else
							{
								m_state							= eInnerState.RegenerateSessionStart;
							}
						}
						break;
					case s_local_account_locked:
						{
							m_error_occurred				= true;
							if(m_request_stack.Count > 0)
							{
								PopRequestStack();
							}
							else if(BitAnd(m_seq_type, eSequenceType.NoWait))
							{
								m_state							= eInnerState.RecoverFailedNoWaitRequest;
							}
							else
							{
								m_state							= eInnerState.LockedAccountNotifyStart;
							}
						}
						break;
					case s_local_user_data_is_outdated:
						{
							// Outdated user data is not marked as an error, so RequestEndNotify
							// can fetch the diff and send the request again.
							if(m_request_stack.Count > 0)
							{
								PopRequestStack();
							}
							else
							{
								m_state							= eInnerState.RequestEndNotify;
							}
						}
						break;
					case s_local_common_request_error:
						{
							m_error_occurred				= true;
							if(m_request_stack.Count > 0)
							{
								PopRequestStack();
							}
							else if(BitAnd(m_seq_type, eSequenceType.NoWait))
							{
								m_state							= eInnerState.RecoverFailedNoWaitRequest;
							}
							else
							{
								m_state							= eInnerState.CommonRequestErrorStart;
							}
						}
						break;
					default:
						{
							// Handles normal results and every code not covered above.
							m_retry_count						= 0;
							if(m_request_stack.Count > 0)
							{
								// A finished sub-request first hands its result to its own
								// callback, before the pop replaces m_callback. That callback is
								// RegenerateSessionResponse for the login and null for the other
								// sub-requests.
								if(m_callback != null)
								{
									m_callback.RequestDone(m_cur_error, m_response_data);
								}
								// The type is read before the pop, because the pop replaces
								// m_request with the outer request.
								Type		last_req_type				= m_request.GetType();
								PopRequestStack();
								//
								if(last_req_type.Equals(typeof(AppUserDiffDataRequest)))
								{
									// After the user diff data arrives, the outer request that got
									// E9998 is sent again. The stack is empty by then, so
									// InnerRequestStart resets the per-sequence flags.
									m_state							= eInnerState.None;
									InnerRequestStart(m_callback, m_request, m_seq_type);
								}
							}
							else
							{
								// A top-level request goes on to the follow-up checks and then
								// notifies its callback.
								m_state							= eInnerState.RequestEndNotify;
							}
						}
						break;
					}
			}
			break;
		case eInnerState.RequestEndNotify:
			{
				// The callback is not notified while any master-data task is running or waiting.
				if(TaskDo())
				{
					break;
				}
				if(IsTaskExists())
				{
					break;
				}
				int		local_state		        = GetLocalState(m_cur_error);
				// Follow-up sub-requests are started only after a successful result.
				if(!m_error_occurred)
				{
					// The master check runs once per sequence, or on every pass in Feedback mode.
					// It also requires a Default-type sequence, or a master batch already sent in
					// this sequence.
					if((!m_master_data_requested || m_feedback_sub_routine_error == eFeedbackSubRoutineErrorType.Feedback) &&
						(BitAnd(m_seq_type, eSequenceType.Default) || m_master_data_request_num >= 0))
					{
							if(this.CheckObsolateMasterData())
							{
								m_master_data_requested				= true;
								List<Dictionary<string,string>> 	request_tables = new List<Dictionary<string,string>>();
								this.MakeMasterDataRequestParam(request_tables);
								int									current_count = request_tables.Count;
								// A pass that finds as many outdated tables as the last batch sent
								// sends nothing unless the sequence is in Feedback mode.
								if(m_master_data_request_num != current_count || m_feedback_sub_routine_error == eFeedbackSubRoutineErrorType.Feedback)
								{
									SetUnsleepSetting(true);
									int								indicate_count;
									// Example: a split request began with 4 tables (count 1, total
									// 4) and this pass finds 4 more. The new total is 1+4=5, so
									// the indicator grows by 1, and later passes add 0.
									if(m_master_data_request_num >= 0)
									{
										if(!m_master_data_request_num_all_corrected)
										{
											m_master_data_request_num_all_corrected = true;
											int							all_tmp				= m_master_data_request_num + request_tables.Count;
											indicate_count							= all_tmp - m_master_data_request_num_all;
											m_master_data_request_num_all			= all_tmp;
										}
										else
										{
											indicate_count							= 0;
										}
									}
									else
									{
										// For the first batch of a sequence, the whole count
										// becomes the indicator's maximum.
										indicate_count				= request_tables.Count;
									}
									// ShowIndicator adds onto an indicator already shown, so
									// indicate_count acts as an increase of the maximum.
									ShowIndicator(0, indicate_count, 0.0f, current_count >= 3);
									//
									int MASTER_REQUEST_NUM_AT_ONCE = MASTER_NUM_AT_ONCE;
									if(request_tables.Count > MASTER_REQUEST_NUM_AT_ONCE)
									{
										for(int i=request_tables.Count-1; i>=MASTER_REQUEST_NUM_AT_ONCE; --i)
										{
											request_tables.RemoveAt(i);
										}
										// After trimming, the flag is cleared so the next pass of
										// this state scans for the remaining tables.
										m_master_data_requested		= false;
									}
									m_master_data_request_num		= request_tables.Count;
									if(m_master_data_request_num_all < 0)
									{
										m_master_data_request_num_all= current_count;
									}
									// The outer frame is saved with state RequestEndNotify. When
									// the master request ends normally and the saved mode is None,
									// the pop returns here and the loop continues.
									PushRequestStack();
									m_state							= eInnerState.None;
									AppMasterSplitDataRequest		request_master = new AppMasterSplitDataRequest();
									request_master.SetTableList(request_tables);
									// The callback is null, so the master result reaches the outer
									// sequence only through the popped frame.
									InnerRequestStart(null, request_master, m_seq_type);
									break;
								}
							}
					}
				}
				if(!m_error_occurred)
				{
					// The diff request is sent at most once while the outer frame is on the stack.
					// The default branch of RequestEnd then sends the outer request again.
					if(!m_user_diff_data_requested && local_state == s_local_user_data_is_outdated)
					{
						m_user_diff_data_requested				= true;
						PushRequestStack();
						m_state									= eInnerState.None;
						//
						AppUserDiffDataRequest		request_master	= new AppUserDiffDataRequest();
						InnerRequestStart(null, request_master, m_seq_type);
						break;
					}
					if(!m_commit_friend_form_requested && BitAnd(m_seq_type, eSequenceType.Default))
					{
						Type   filling_type   = m_request.GetType();
						// GetLocalState does not list E0319, so it arrives here as a normal
						// result. A friend-form publish answered with E0319 is followed by a
						// commit request that passes the apply user id as the approve id.
						if(filling_type.Equals(typeof(AppPublishFriendFormRequest)) &&
							aeHttpResult.eCode.E0319.ToString().Equals(m_cur_error))
						{
							m_commit_friend_form_requested		= true;
							PushRequestStack();
							m_state								= eInnerState.None;
							//
							AppCommitFriendFormRequest	request_master	= new AppCommitFriendFormRequest();
							request_master.SetApproveUserId(((AppPublishFriendFormRequest)m_request).GetApplyUserId());
							InnerRequestStart(null, request_master, m_seq_type);
							break;
						}
					}
				}
				// Master-related caches are cleared once at the end of any sequence that sent a
				// master batch.
				if(m_master_data_request_num >= 0)
				{
					ClearCacheForMasterRelated();
					AppRequestUserTables.ReflectFromMasterDataAfterUnserializeUserData();
				}
				// Every pass that reaches this point turns sleep back on, whether or not it was
				// turned off.
				SetUnsleepSetting(false);
				if(m_indicator_window_was_shown_by_myself)
				{
					HideIndicator();
				}

				// After a borrowed-type run, a failed result goes to the first waiting non-NoWait
				// entry instead of m_callback, which RequestQueuedRequest left null.
				if(BitAnd(m_seq_type, eSequenceAbility.PretendNonNoWait))
				{
					// Finds the first queued entry without the NoWait bit. i equals Count when
					// none is left.
					int					i = 0;
					for(; i<m_request_queue.Count; ++i )
					{
						stInnerQueueElem	cur_request		= m_request_queue[i];
						eSequenceType		seq_type		= cur_request.seq_type;
						if(!BitAnd(seq_type, eSequenceType.NoWait))
						{
							break;
						}
					}
					//
					if(i < m_request_queue.Count)
					{
						//見つかったらノンウェイトを実行中なので、続きで実行できるよう、通常実行中の内容をキューの先頭へ入れ替える
						//正常に終わったならば何もしない
						if(local_state == s_local_state_normal)
						{
						}
						else
						{
							//
							stInnerQueueElem	no_nowait_cur_request	= m_request_queue[i];
							if(no_nowait_cur_request.call_back != null)
							{
								// The waiting entry is used up: its callback receives this error
								// and the entry is removed without being sent. The NoWait request
								// goes back to the head as plain NoWait, unless the result was
								// INNER_RES_TO_TITLE.
								no_nowait_cur_request.call_back.RequestDone(m_cur_error, m_response_data);
								m_request_queue.RemoveAt(i);
								if(local_state != s_local_inner_res_to_title)//対象ならば登録しない
								{
									StoreRequestQueue(m_request, eSequenceType.NoWait, m_callback, 0);
								}
							}
						}
					}
				}
				else if(m_callback != null)
				{
					// Normal path: the callback that started the sequence gets the final error and
					// data.
					m_callback.RequestDone(m_cur_error, m_response_data);
				}
				// Set to idle before the next queued request may start.
				m_state			= eInnerState.None;
				//
				bool has_non_nowait = HaveNonNoWaitRequest();
				// Only a waiting non-NoWait request starts at once. A queue holding only NoWait
				// entries waits until RequestStart finds the machine idle.
				if(has_non_nowait)
				{
					//ノンノンウェイトリクエストは通常リクエストとして処理できるので、ここで実行
					RequestQueuedRequest();
				}
			}
			break;
		case eInnerState.Retry:
			{
				// The same request object is created again from RequestStart.
				m_state				= eInnerState.RequestStart;
			}
			break;
		case eInnerState.RecoverFailedNoWaitRequest:
			{
				// The failed NoWait request goes back to the queue head with its type and
				// callback. If a non-NoWait request waits, RequestQueuedRequest pops this same
				// request at once and runs it under the borrowed type.
				m_retry_count			= 0;
				bool has_non_nowait = HaveNonNoWaitRequest();
				StoreRequestQueue(m_request, m_seq_type, m_callback, 0);
				if(has_non_nowait)
				{
					m_state				= eInnerState.None;
					RequestQueuedRequest();
				}
				else
				{
					m_state				= eInnerState.None;
				}
			}
			break;
		}
	}
	/*------------------------------------------------*/
	private int GetLocalState(string error)
	{
		// Anything not matched below, including success codes, stays normal. Several codes share
		// the common error result. N0001 and INNER_RES_REGIST_DATA_FAILED are among them, and
		// CommonRequestErrorStart ends both without a dialog.
		int						local_state		        = s_local_state_normal;
		if(aeHttpResult.eCode.INNER_RES_NO_RESPONSE.ToString().Equals(error))
		{
			local_state = s_local_state_no_response;
		}
		else if(aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString().Equals(error))
		{
			local_state = s_local_inner_res_to_title;
		}
		else if(aeHttpResult.eCode.N0001.ToString().Equals(error))
		{
			local_state = s_local_common_request_error;
		}
		else if(aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString().Equals(error))
		{
			local_state = s_local_common_request_error;
		}
		else if(aeHttpResult.eCode.N0007.ToString().Equals(error))
		{
			local_state = s_local_session_timeout;
		}
		else if(aeHttpResult.eCode.N0008.ToString().Equals(error))
		{
			local_state = s_local_versionup;
		}
		else if(aeHttpResult.eCode.E9998.ToString().Equals(error))
		{
			local_state = s_local_user_data_is_outdated;
		}
		else if(aeHttpResult.eCode.E0102.ToString().Equals(error) ||//↓「エラーダイアログ」のエラー
			aeHttpResult.eCode.E0300.ToString().Equals(error) ||
			aeHttpResult.eCode.E0301.ToString().Equals(error) ||
			aeHttpResult.eCode.E0302.ToString().Equals(error) ||
			aeHttpResult.eCode.E0303.ToString().Equals(error) ||
			aeHttpResult.eCode.E0304.ToString().Equals(error) ||
			aeHttpResult.eCode.E0305.ToString().Equals(error) ||
			aeHttpResult.eCode.E0306.ToString().Equals(error) ||
			aeHttpResult.eCode.E0307.ToString().Equals(error) ||
			aeHttpResult.eCode.E0308.ToString().Equals(error) ||
			aeHttpResult.eCode.E0309.ToString().Equals(error) ||
			aeHttpResult.eCode.E0311.ToString().Equals(error) ||
			aeHttpResult.eCode.E0312.ToString().Equals(error) ||
			aeHttpResult.eCode.E0313.ToString().Equals(error) ||
			aeHttpResult.eCode.E0322.ToString().Equals(error) ||
			aeHttpResult.eCode.E0323.ToString().Equals(error) ||
			aeHttpResult.eCode.E0324.ToString().Equals(error) ||
			aeHttpResult.eCode.E0400.ToString().Equals(error) ||
			aeHttpResult.eCode.E0401.ToString().Equals(error) ||
			aeHttpResult.eCode.E0402.ToString().Equals(error) ||
			aeHttpResult.eCode.E0403.ToString().Equals(error) ||
			aeHttpResult.eCode.E0404.ToString().Equals(error) ||
			aeHttpResult.eCode.E0405.ToString().Equals(error) ||
			aeHttpResult.eCode.E0406.ToString().Equals(error) ||
			aeHttpResult.eCode.E0407.ToString().Equals(error) ||
			aeHttpResult.eCode.E0408.ToString().Equals(error) ||
			aeHttpResult.eCode.E0409.ToString().Equals(error) ||
			aeHttpResult.eCode.E0410.ToString().Equals(error) ||
			aeHttpResult.eCode.E0411.ToString().Equals(error) ||
			aeHttpResult.eCode.E0412.ToString().Equals(error) ||
			aeHttpResult.eCode.E0413.ToString().Equals(error) ||
			aeHttpResult.eCode.E0414.ToString().Equals(error) ||
			aeHttpResult.eCode.E0415.ToString().Equals(error) ||
			aeHttpResult.eCode.E0416.ToString().Equals(error) ||
			aeHttpResult.eCode.E0419.ToString().Equals(error) ||
			aeHttpResult.eCode.E0420.ToString().Equals(error) ||
			aeHttpResult.eCode.E0421.ToString().Equals(error) ||
			aeHttpResult.eCode.E0424.ToString().Equals(error) ||
			aeHttpResult.eCode.E0425.ToString().Equals(error) ||
			aeHttpResult.eCode.E0426.ToString().Equals(error) ||
			aeHttpResult.eCode.E0427.ToString().Equals(error) ||
			aeHttpResult.eCode.E0428.ToString().Equals(error) ||
			aeHttpResult.eCode.E0429.ToString().Equals(error) ||
			aeHttpResult.eCode.E0432.ToString().Equals(error) ||
			aeHttpResult.eCode.E0433.ToString().Equals(error) ||
			aeHttpResult.eCode.E0435.ToString().Equals(error) ||
			aeHttpResult.eCode.E0436.ToString().Equals(error) ||
			aeHttpResult.eCode.E0437.ToString().Equals(error) ||
			aeHttpResult.eCode.E0439.ToString().Equals(error) ||
			aeHttpResult.eCode.E0440.ToString().Equals(error) ||
			aeHttpResult.eCode.E0442.ToString().Equals(error) ||
			aeHttpResult.eCode.E0443.ToString().Equals(error) ||
			aeHttpResult.eCode.E0444.ToString().Equals(error) ||
			aeHttpResult.eCode.E0445.ToString().Equals(error) ||
			aeHttpResult.eCode.E0446.ToString().Equals(error) ||
			aeHttpResult.eCode.E0447.ToString().Equals(error) ||
			aeHttpResult.eCode.E0448.ToString().Equals(error) ||
			aeHttpResult.eCode.E0449.ToString().Equals(error) ||
			aeHttpResult.eCode.E0452.ToString().Equals(error) ||
			aeHttpResult.eCode.E0453.ToString().Equals(error) ||
			aeHttpResult.eCode.E0454.ToString().Equals(error) ||
			aeHttpResult.eCode.E0455.ToString().Equals(error) ||
			aeHttpResult.eCode.E0500.ToString().Equals(error) ||
			aeHttpResult.eCode.E0501.ToString().Equals(error) ||
			aeHttpResult.eCode.E0502.ToString().Equals(error) ||
			aeHttpResult.eCode.E0503.ToString().Equals(error) ||
			aeHttpResult.eCode.E0504.ToString().Equals(error) ||
			aeHttpResult.eCode.E0602.ToString().Equals(error) ||
			aeHttpResult.eCode.E0603.ToString().Equals(error) ||
			aeHttpResult.eCode.E0604.ToString().Equals(error) ||
			aeHttpResult.eCode.E0700.ToString().Equals(error) ||
			aeHttpResult.eCode.E0701.ToString().Equals(error) ||
			aeHttpResult.eCode.E0702.ToString().Equals(error) ||
			aeHttpResult.eCode.E0703.ToString().Equals(error) ||
			aeHttpResult.eCode.E0705.ToString().Equals(error) ||
			aeHttpResult.eCode.E0706.ToString().Equals(error) ||
			aeHttpResult.eCode.E0707.ToString().Equals(error) ||
			aeHttpResult.eCode.E0800.ToString().Equals(error) ||
			aeHttpResult.eCode.E0920.ToString().Equals(error) ||
			aeHttpResult.eCode.E1000.ToString().Equals(error) ||
			aeHttpResult.eCode.E1002.ToString().Equals(error) ||
			aeHttpResult.eCode.E1003.ToString().Equals(error) ||
			aeHttpResult.eCode.E1100.ToString().Equals(error) ||
			aeHttpResult.eCode.E1101.ToString().Equals(error) ||
			aeHttpResult.eCode.E1200.ToString().Equals(error) ||
			aeHttpResult.eCode.E1202.ToString().Equals(error) ||
			aeHttpResult.eCode.E1203.ToString().Equals(error) ||
			aeHttpResult.eCode.E1204.ToString().Equals(error) ||
			aeHttpResult.eCode.E1205.ToString().Equals(error) ||
			aeHttpResult.eCode.E1206.ToString().Equals(error) ||
			aeHttpResult.eCode.E9999.ToString().Equals(error))
		{
			// Every code in the list above gets the common error handling: a dialog for top-level
			// requests, re-queueing for NoWait requests, a pop for sub-requests.
			local_state = s_local_common_request_error;
		}
		return local_state;
	}
	/// <summary>
	/// Returns true for every code except E0314, E0317 and E0701. Those three show
	/// ShowCommonRequestErrorConfirm and keep their own code for the callback, while all others
	/// show the back-to-title dialog.
	/// </summary>
	private bool IsTransTitleCommonRequestError(string error)
	{
		bool							will_trans_title		= true;
		if(aeHttpResult.eCode.E0314.ToString().Equals(error) ||//データ書き込み失敗
		   aeHttpResult.eCode.E0317.ToString().Equals(error) ||//パラメータチェックエラー
		   aeHttpResult.eCode.E0701.ToString().Equals(error) )//データベース書き込み失敗
		{
			will_trans_title = false;
		}
		return will_trans_title;
	}

	/*------------------------------------------------*/
	private bool HaveNonNoWaitRequest()
	{
		// True when any queued entry lacks the NoWait bit. Pretend types count as non-NoWait
		// because they copy a non-NoWait type.
		bool	has_non_nowait		= false;
		foreach(stInnerQueueElem cur_request in m_request_queue)
		{
			eSequenceType					seq_type	= cur_request.seq_type;
			if(!BitAnd(seq_type, eSequenceType.NoWait))
			{
				has_non_nowait = true;
				break;
			}
		}
		return has_non_nowait;
	}
	/*------------------------------------------------*/
	//便利メソッド
	private bool BitAnd(eSequenceType seq_type, eSequenceType seq_type2)
	{
		// True if the two values share any bit. Example: Default_IgnoreHandlingNoResponse tests
		// true against Default.
		return (seq_type & seq_type2) != 0;
	}
	/// <summary>
	/// Same test against the ability bits, compared as ints because they live in separate enums.
	/// </summary>
	private bool BitAnd(eSequenceType seq_type, eSequenceAbility seq_type2)
	{
		return ((int)seq_type & (int)seq_type2) != 0;
	}

	/*------------------------------------------------*/
	private static AppHttpSequencer s_instance = new AppHttpSequencer();
	/// <summary>
	/// A single instance is created with the type. The static master-date checks read pending tasks
	/// through it.
	/// </summary>
	public static AppHttpSequencer GetInstance()
	{
		return s_instance;
	}
	
	/*-----------------------------------------------------------------*/
	//「セッションID再生成成功」を知るハンドラ
	public class RegenerateSessionResponse : AppHttpSequencerCallback
	{
		public enum eDoneState {
			Running,
			Failed,
			Success,
		};
		/// <summary>
		/// Starts as Running, so RegenerateSessionEnd sees no success until RequestDone records
		/// S0000.
		/// </summary>
		public RegenerateSessionResponse()
		{
			m_done_state = eDoneState.Running;
		}
		public string GetErrorCode()
		{
			return m_error_code;
		}
		public eDoneState GetDoneState()
		{
			return m_done_state;
		}
		public void RequestCallback(eCallbackType cb_type, string error, object data)
		{
			;
		}
		/// <summary>
		/// Only S0000 counts as success, and the new session id is read from session_id, which must
		/// exist. Any other code sets Failed and returns without storing the code, so m_error_code
		/// is set only on success.
		/// </summary>
		public void RequestDone(string error, object data)
		{
			aeJson.aeJsonData json = data as aeJson.aeJsonData;
			if(aeHttpResult.eCode.S0000.ToString().Equals(error))//成功
			{
				AppNetDataContainer.GetInstance().SetSessionId(AppDataUtil.GetStringValue(json, "session_id", AppDataConst.eMustExists.True));
			}
			else//失敗
			{
				m_done_state = eDoneState.Failed;
				return;
			}
			m_done_state = eDoneState.Success;
			m_error_code = error;
		}
		private eDoneState m_done_state;
		private string     m_error_code;
	};
}
