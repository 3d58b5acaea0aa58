/*
 * Runs a tutorial flow as a step machine whose current step is the inherited m_rno0, set through
 * SetRno. Initialize opens the first-download screen, and a tap in Update starts the download.
 * When the download ends, the flow either leaves for the my-page room or reads the saved tutorial
 * progress and posts a request id. UpdateRequest drains those requests each frame and calls the
 * matching Init method. From there the steps chain through sub-screen callbacks: user policy, user
 * name, start demo, leader selection, gasha, then three chained HTTP requests (deck edit, current
 * deck, quest start) and the switch to battle. The first-download object supplies the asset data
 * the leader and gasha screens receive, so it must outlive them until Release.
 */
using System;
using System.Collections.Generic;
using GlobalMenu;
using UnityEngine;

namespace AppMenuTutorial
{
	/// <summary>
	/// m_rno0 holds the eStatus step, and m_rno1 holds the id of the deck HTTP request whose
	/// callback is pending.
	/// </summary>
	public class AppMenuTutorialComponent : AppMonoBehaviourBaseMenuBaseExtend
	{
		/// <summary>
		/// These are signal ids posted to and read from the AppRequestInfo queue. UpdateRequest
		/// dispatches only InitializeUserPolicy through InitializeSupportSelect, so Initialize and
		/// InitializeStartBattle have no effect there.
		/// </summary>
		public enum eRequestID
		{
			Initialize = 0,
			InitializeUserPolicy,
			InitializeSettingUserName,
			InitializeStartDemo,
			InitializeLeader,
			InitializeGasha,
			InitializeSupportSelect,
			InitializeStartBattle
		}

		public enum eRequestDataID
		{
			Departure = 0,
			Max
		}

		/// <summary>
		/// These are the values kept in m_rno0. Update acts only on ActionFirstDownload,
		/// WaitFirstDownload, WaitGasha and ChangeScene; in the other steps a sub-screen or HTTP
		/// callback advances the flow. Invalid is the only step from which Initialize will run.
		/// </summary>
		private enum eStatus
		{
			Invalid = 0,
			Standby,
			WaitInitialize,
			ActionFirstDownload,
			WaitFirstDownload,
			ActionUserPolicy,
			ActionSettingUserName,
			ActionStartDemo,
			ActionSelectLeader,
			WaitGasha,
			ActionGasha,
			ActionSupportSelect,
			ActionStartBattle,
			WaitRequestDeckEdit,
			WaitRequestCurrentDeck,
			WaitSupportList,
			WaitRequestReceiveQuest,
			ChangeScene,
			End
		}

		/// <summary>
		/// This value equals the string literals used in UpdateRequest and InitByProgress, so all
		/// three must change together.
		/// </summary>
		public const string REQUEST_NAME = "AppMenuTutorialComponent";

		/// <summary>
		/// This object carries the ae2DAnimatorComponent that Update advances by hand each frame
		/// while in ActionFirstDownload.
		/// </summary>
		[SerializeField]
		private GameObject DOWNLOAD;

		/// <summary>
		/// Exactly one of DOWNLOAD_TEXT and DOWNLOAD_AFTER_TEXT is made active, chosen in
		/// InitFirstDownload by BasicTutorialIsDone.
		/// </summary>
		[SerializeField]
		private GameObject DOWNLOAD_TEXT;

		[SerializeField]
		private GameObject DOWNLOAD_AFTER_TEXT;

		/// <summary>
		/// Each *_PARENT object hosts a prefab instance attached at runtime. SetObjectActive keeps
		/// at most one of them active.
		/// </summary>
		[SerializeField]
		private GameObject USER_NAME_PARENT;

		[SerializeField]
		private GameObject USER_POLICY_PARENT;

		[SerializeField]
		private GameObject START_DEMO_PARENT;

		[SerializeField]
		private GameObject SELECT_LEADER_PARENT;

		[SerializeField]
		private GameObject GASHA_PARENT;

		[SerializeField]
		private GameObject SUPPORT_SELECT_PARENT;

		[SerializeField]
		private GameObject PANEL;

		[SerializeField]
		private Camera CAMERA;

		/// <summary>
		/// This object is created with new rather than loaded from a prefab. Its GetAssetData
		/// entries 0–2 feed the leader screen and entries 3 and 5–11 feed the gasha screen.
		/// </summary>
		private AppMenuTutorialFirstDownloadComponent m_first_download_com;

		private GameObject m_user_name_obj;

		private AppMenuChangePlayerNameComponent m_user_name_com;

		private GameObject m_user_policy_obj;

		private AppMenuTutorialUserPolicyComponent m_user_policy_com;

		private GameObject m_select_leader_obj;

		private AppMenuTutorialSelectLeaderComponent m_select_leader_com;

		private GameObject m_gasha_obj;

		private AppMenuTutorialGashaComponent m_gasha_com;

		private GameObject m_support_select_obj;

		private AppMenuTutorialSupportSelectComponent m_support_select_com;

		private AppModuleFirstTutorialSkipComponent m_skip_com;

		/// <summary>
		/// This is a one-element array created by Initialize and nulled by Release. Slot 0 holds
		/// the quest-start request id, so RequestReceiveQuest needs Initialize to have run since
		/// the last Release.
		/// </summary>
		private int[] m_req;

		/// <summary>
		/// The request is kept after its response because StartBattle reads its result; it is
		/// disposed only in Release.
		/// </summary>
		private AppQuestStartRequest m_quest_start_req;

		private void Start()
		{
		}

		private void Update()
		{
			// Queued signals are handled before the switch, so a step they start is already
			// current for this frame's switch.
			UpdateRequest();
			switch ((eStatus)m_rno0)
			{
			case eStatus.ActionFirstDownload:
				// The download animation only advances through this per-frame Execution call.
				DOWNLOAD.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().Execution();
				// タップアップが検知されたら初回ダウンロード終了処理
				if (AppInputHelper.IsTapUp(true) && DOWNLOAD.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().IsPlayEnd() && m_first_download_com != null)
				{
					// The state moves to WaitFirstDownload before OnSelOK, so this branch fires
					// once even if the tap condition still holds next frame.
					AppMessageBox.CreateInstance();
					SetRno((int)eStatus.WaitFirstDownload);
					aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);
					m_first_download_com.OnSelOK();
					DOWNLOAD.SetActive(false);
				}
				break;
			case eStatus.WaitFirstDownload:
				// While waiting, the download component is pumped each frame until it invokes the
				// OnFirstDownloadEnd callback given in InitFirstDownload.
				if (m_first_download_com != null)
				{
					m_first_download_com.Execution();
				}
				break;
			// WaitGasha is set by OnSelectLeaderEnd, and InitGasha changes the state to
			// ActionGasha, so this case runs for a single frame.
			case eStatus.WaitGasha:
				InitGasha();
				break;
			// ChangeScene is set by OnRequestEndReceiveQuest, and StartBattle ends in End, so the
			// battle starts once.
			case eStatus.ChangeScene:
				StartBattle();
				break;
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// Release resets the step to Invalid so Initialize can run again. Each sub-screen
		/// component is released, or for the name screen OnDestroy is called, and its object is
		/// deleted and nulled, so the next entry reloads the prefabs.
		/// </summary>
		public void Release()
		{
			m_isInitialized = false;
			SetRno((int)eStatus.Invalid);
			SetMenuStatusID(eMenuStatusID.Invalid);
			if (m_user_name_com != null)
			{
				m_user_name_com.OnDestroy();
				m_user_name_com = null;
			}
			if (m_user_name_obj != null)
			{
				aeGameObject.Delete(m_user_name_obj);
				m_user_name_obj = null;
			}
			if (m_user_policy_com != null)
			{
				m_user_policy_com.Release();
				m_user_policy_com = null;
			}
			if (m_user_policy_obj != null)
			{
				aeGameObject.Delete(m_user_policy_obj);
				m_user_policy_obj = null;
			}
			if (m_select_leader_com != null)
			{
				m_select_leader_com.Release();
				m_select_leader_com = null;
			}
			if (m_select_leader_obj != null)
			{
				aeGameObject.Delete(m_select_leader_obj);
				m_select_leader_obj = null;
			}
			if (m_gasha_com != null)
			{
				m_gasha_com.Release();
				m_gasha_com = null;
			}
			if (m_gasha_obj != null)
			{
				aeGameObject.Delete(m_gasha_obj);
				m_gasha_obj = null;
			}
			if (m_support_select_obj != null)
			{
				aeGameObject.Delete(m_support_select_obj);
				m_support_select_obj = null;
			}
			if (m_support_select_com != null)
			{
				m_support_select_com.Release();
				m_support_select_com = null;
			}
			if (m_first_download_com != null)
			{
				m_first_download_com.Release();
				m_first_download_com = null;
			}
			if (m_skip_com != null)
			{
				m_skip_com.Release();
				m_skip_com = null;
			}
			if (m_req != null)
			{
				m_req = null;
			}
			if (m_quest_start_req != null)
			{
				m_quest_start_req.Dispose();
				m_quest_start_req = null;
			}
		}

		private void UpdateRequest()
		{
			// The same param struct is refilled by every Get call in the loop.
			AppRequestInfoFactory.stRequestInfo param = new AppRequestInfoFactory.stRequestInfo();
			// This drains every signal queued under this name in one frame, and each Init runs
			// synchronously. If two signals are queued, both run and the later one's step remains
			// current.
			while (AppRequestInfo.Instance().Get("AppMenuTutorialComponent", ref param))
			{
				eRequestID req_id = (eRequestID)param.detail.req_id;
				switch (req_id)
				{
				case eRequestID.InitializeSettingUserName:
					InitUserName();
					break;
				case eRequestID.InitializeUserPolicy:
					InitUserPolicy();
					break;
				case eRequestID.InitializeStartDemo:
					InitStartDemo();
					break;
				case eRequestID.InitializeLeader:
					InitSelectLeader();
					break;
				case eRequestID.InitializeGasha:
					InitGasha();
					break;
				case eRequestID.InitializeSupportSelect:
					InitSupportSelect();
					break;
				}
			}
		}

		public override void Initialize(object data = null, cCallbackInfo callback = null)
		{
			// Initialize is ignored unless the step is Invalid (a fresh component or one after
			// Release), so a repeated call cannot restart the download.
			if (m_rno0 != (int)eStatus.Invalid)
			{
				return;
			}

			// All overlays and tips are cleared, and the background switched, before the download
			// screen appears.
			AppGlobalMenu.Instance().HideFrontFilterAll();
			AppMessageBox.HideTips();
			AppMessageBox.HideIndicator();
			AppMessageBox.HidePurposeTips();
			AppMessageBox.Hide();
			AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.Etc);
			AppBGComponent.ChangeActiveBg();
			m_isInitialized = true;
			// A null callback leaves any previously stored m_callbackInfo in place.
			if (callback != null)
			{
				m_callbackInfo = callback;
			}
			if (m_req == null)
			{
				m_req = new int[1];
			}
			InitFirstDownload();
		}

		/// <summary>
		/// Progress値を確認して、処理を分ける
		/// </summary>
		public void InitByProgress()
		{
			// progress 2 selects the leader step and 3 selects gasha. Any other value, for example
			// 0 or 1, restarts at the user policy screen.
			int progress = AppModuleTutorialHelper.GetProgress("tutorial.renewal_st.beforeIg");
			int signalID = 0;
			object signalParam = null;
			switch (progress)
			{
			case 2:
				signalID = (int)eRequestID.InitializeLeader;
				break;
			case 3:
				signalID = (int)eRequestID.InitializeGasha;
				break;
			default:
				signalID = (int)eRequestID.InitializeUserPolicy;
				break;
			}
			// The step is posted rather than called, so it starts when UpdateRequest next drains
			// the queue.
			AppRequestInfo.Instance().Add("AppMenuTutorialComponent", "AppMenuTutorialComponent", signalID, signalParam);
		}

		/// <summary>
		/// Only the parent matching the current step is shown and the rest are hidden. Steps
		/// without a case, such as WaitGasha or the request waits, leave visibility unchanged, so
		/// every caller sets the step with SetRno first.
		/// </summary>
		public void SetObjectActive()
		{
			switch ((eStatus)m_rno0)
			{
			case eStatus.ActionFirstDownload:
			case eStatus.WaitFirstDownload:
				DOWNLOAD.SetActive(true);
				USER_NAME_PARENT.SetActive(false);
				USER_POLICY_PARENT.SetActive(false);
				START_DEMO_PARENT.SetActive(false);
				SELECT_LEADER_PARENT.SetActive(false);
				GASHA_PARENT.SetActive(false);
				SUPPORT_SELECT_PARENT.SetActive(false);
				break;
			case eStatus.ActionUserPolicy:
				DOWNLOAD.SetActive(false);
				USER_NAME_PARENT.SetActive(false);
				USER_POLICY_PARENT.SetActive(true);
				START_DEMO_PARENT.SetActive(false);
				SELECT_LEADER_PARENT.SetActive(false);
				GASHA_PARENT.SetActive(false);
				SUPPORT_SELECT_PARENT.SetActive(false);
				break;
			case eStatus.ActionSettingUserName:
				DOWNLOAD.SetActive(false);
				USER_NAME_PARENT.SetActive(true);
				USER_POLICY_PARENT.SetActive(false);
				START_DEMO_PARENT.SetActive(false);
				SELECT_LEADER_PARENT.SetActive(false);
				GASHA_PARENT.SetActive(false);
				SUPPORT_SELECT_PARENT.SetActive(false);
				break;
			case eStatus.ActionStartDemo:
				DOWNLOAD.SetActive(false);
				USER_NAME_PARENT.SetActive(false);
				USER_POLICY_PARENT.SetActive(false);
				START_DEMO_PARENT.SetActive(true);
				SELECT_LEADER_PARENT.SetActive(false);
				GASHA_PARENT.SetActive(false);
				SUPPORT_SELECT_PARENT.SetActive(false);
				break;
			case eStatus.ActionSelectLeader:
				DOWNLOAD.SetActive(false);
				USER_NAME_PARENT.SetActive(false);
				USER_POLICY_PARENT.SetActive(false);
				START_DEMO_PARENT.SetActive(false);
				SELECT_LEADER_PARENT.SetActive(true);
				GASHA_PARENT.SetActive(false);
				SUPPORT_SELECT_PARENT.SetActive(false);
				break;
			case eStatus.ActionGasha:
				DOWNLOAD.SetActive(false);
				USER_NAME_PARENT.SetActive(false);
				USER_POLICY_PARENT.SetActive(false);
				START_DEMO_PARENT.SetActive(false);
				SELECT_LEADER_PARENT.SetActive(false);
				GASHA_PARENT.SetActive(true);
				SUPPORT_SELECT_PARENT.SetActive(false);
				break;
			case eStatus.ActionSupportSelect:
				DOWNLOAD.SetActive(false);
				USER_NAME_PARENT.SetActive(false);
				USER_POLICY_PARENT.SetActive(false);
				START_DEMO_PARENT.SetActive(false);
				SELECT_LEADER_PARENT.SetActive(false);
				GASHA_PARENT.SetActive(false);
				SUPPORT_SELECT_PARENT.SetActive(true);
				break;
			}
		}

		private void InitFirstDownload()
		{
			SetRno((int)eStatus.ActionFirstDownload);
			SetObjectActive();
			// テキストの差し替え
			if (AppModuleTutorialHelper.BasicTutorialIsDone())
			{
				DOWNLOAD_TEXT.SetActive(false);
				DOWNLOAD_AFTER_TEXT.SetActive(true);
			}
			else
			{
				DOWNLOAD_TEXT.SetActive(true);
				DOWNLOAD_AFTER_TEXT.SetActive(false);
			}
			// The animation restarts at "ScaleStart" and is sampled at time 0, so the panel shows
			// its opening pose before Update's Execution advances it.
			DOWNLOAD.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().RePlay("ScaleStart");
			DOWNLOAD.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().Sampling(0.0f);
			// The download object is reused on re-entry unless Release has nulled it.
			if (m_first_download_com == null)
			{
				m_first_download_com = new AppMenuTutorialFirstDownloadComponent();
			}
			m_first_download_com.Initialize(null, OnFirstDownloadEnd);
		}

		/// <summary>
		/// If the basic tutorial is done, the flow leaves for the my-page room and no later step
		/// runs. Otherwise it resumes at the step stored in progress.
		/// </summary>
		private void OnFirstDownloadEnd()
		{
			// 編成補助機能完了後チュートリアルガシャの終了処理で実行するとトークが表示されないためここで編成補助チェック
			if (AppModuleTutorialHelper.BasicTutorialIsDone())
			{
				AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
			}
			else
			{
				InitByProgress();
			}
		}

		private void InitUserPolicy()
		{
			SetRno((int)eStatus.ActionUserPolicy);
			SetObjectActive();
			// The front filters are hidden again here because this step can be reached from
			// InitByProgress without going through Initialize.
			AppGlobalMenu.Instance().HideFrontFilterAll();

			// The prefab is loaded once and reused when the step is entered again.
			if (m_user_policy_obj == null)
			{
				m_user_policy_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Tutorial/UserPolicy/UserPolicyBase", true);
				m_user_policy_com = aeGameObject.GetComponent<AppMenuTutorialUserPolicyComponent>(m_user_policy_obj);
				// The prefab's local position and scale are read before AddChild and written back
				// after it, so parenting keeps the prefab's own layout.
				Vector3 lpos = m_user_policy_com.GetLocalPosition();
				Vector3 lsca = m_user_policy_com.GetLocalScale();
				aeGameObject.AddChild(USER_POLICY_PARENT, m_user_policy_obj);
				m_user_policy_com.SetLocalPosition(lpos);
				m_user_policy_com.SetLocalScale(lsca);
			}

			// A fresh callback is built on each entry, so completion always routes to
			// OnUserPolicyEnd.
			cCallbackInfo cb = new cCallbackInfo();
			cb.onSelEnd = OnUserPolicyEnd;
			m_user_policy_com.Initialize(null, cb);
		}

		private void OnUserPolicyEnd(System.Object data = null)
		{
			InitUserName();
		}

		private void InitUserName()
		{
			SetRno((int)eStatus.ActionSettingUserName);
			SetObjectActive();

			if (m_user_name_obj == null)
			{
				// This uses the same load-once and keep-layout pattern as the user policy screen.
				m_user_name_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Tutorial/PlayerName/PlayerName", true);
				m_user_name_com = aeGameObject.GetComponent<AppMenuChangePlayerNameComponent>(m_user_name_obj);
				Vector3 lpos = m_user_name_com.GetLocalPosition();
				Vector3 lsca = m_user_name_com.GetLocalScale();
				aeGameObject.AddChild(USER_NAME_PARENT, m_user_name_obj);
				m_user_name_com.SetLocalPosition(lpos);
				m_user_name_com.SetLocalScale(lsca);
			}

			cCallbackInfo cb = new cCallbackInfo();
			cb.onSelEnd = OnSettingUserNameEnd;
			// Passing Tutorial mode as the data argument makes the shared name-change screen run
			// in its tutorial form.
			m_user_name_com.Initialize(AppMenuChangePlayerNameComponent.eMode.Tutorial, cb);
		}

		private void OnSettingUserNameEnd(System.Object data = null)
		{
			InitStartDemo();
		}

		private void InitStartDemo()
		{
			SetRno((int)eStatus.ActionStartDemo);
			SetObjectActive();

			// The board loading filter stays up while the demo prepares.
			AppGlobalMenu.Instance().ShowLoading(eFilterType.Board, AppGlobalMenuLoadingComponent.eAnimID.Loading);
			// The end callback is registered before Play, so it is in place when the demo
			// finishes.
			AppMenuTutorialDemoObject.GetInstance().Prepare(OnStartDemoEnd);
			// クエストマスタ読み出し
			AppQuestMasterData quest_mst = AppDataUtil.QueryQuestMasterData(1111111);
			AppMenuTutorialDemoObject.GetInstance().Play(quest_mst.GetDemoStartIdstr());
			// The quest master row is disposed right after its demo id string is read.
			AppDataUtil.DisposeData(quest_mst);
		}

		private void OnStartDemoEnd(System.Object data = null)
		{
			// Progress 2 is saved before re-dispatch, so InitByProgress routes to leader
			// selection, and a later restart also resumes there.
			AppModuleTutorialHelper.SetProgress("tutorial.renewal_st.beforeIg", 2);
			InitByProgress();
		}

		private void InitSelectLeader()
		{
			SetRno((int)eStatus.ActionSelectLeader);
			SetObjectActive();
			// The leader screen appears only when the user owns fewer than two of units 5006, 5043
			// and 5032. For example, owning just 5006 gives a count of 1 and shows the screen,
			// while owning 5006 and 5032 skips straight to gasha.
			if (GetFavMemList().Count < 2)
			{
				if (m_select_leader_obj == null)
				{
					m_select_leader_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Tutorial/SelectLeader/SelectLeader", true);
					m_select_leader_com = aeGameObject.GetComponent<AppMenuTutorialSelectLeaderComponent>(m_select_leader_obj);
					Vector3 lpos = m_select_leader_com.GetLocalPosition();
					Vector3 lsca = m_select_leader_com.GetLocalScale();
					aeGameObject.AddChild(SELECT_LEADER_PARENT, m_select_leader_obj);
					m_select_leader_com.SetLocalPosition(lpos);
					m_select_leader_com.SetLocalScale(lsca);
				}

				cCallbackInfo cb = new cCallbackInfo();
				cb.onSelEnd = OnSelectLeaderEnd;
				// Asset entries 0–2 come from the download object, which must exist; that holds
				// only if the first-download step ran since the last Release.
				m_select_leader_com.SetData(m_first_download_com.GetAssetData(0), m_first_download_com.GetAssetData(1), m_first_download_com.GetAssetData(2));
				m_select_leader_com.Initialize(null, cb);
			}
			else
			{
				InitGasha();
			}
		}

		private void OnSelectLeaderEnd(System.Object data = null)
		{
			// Gasha is not started here. Setting WaitGasha makes Update call InitGasha on the next
			// frame.
			SetRno((int)eStatus.WaitGasha);
		}

		private void InitSkip()
		{
		}

		private void InitGasha()
		{
			InitSkip();
			SetRno((int)eStatus.ActionGasha);
			// Progress 3 is saved on entry, so a restart resumes at gasha through InitByProgress.
			AppModuleTutorialHelper.SetProgress("tutorial.renewal_st.beforeIg", 3);
			SetObjectActive();

			// 演出 シーン上に存在しない可能性を踏まえここで読み込み
			if (m_gasha_obj == null)
			{
				m_gasha_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Tutorial/Gasha/Gasha", true );
				m_gasha_com = aeGameObject.GetComponent<AppMenuTutorialGashaComponent>( m_gasha_obj );
				Vector3 lpos = m_gasha_com.GetLocalPosition();
				Vector3 lsca = m_gasha_com.GetLocalScale();
				aeGameObject.AddChild(GASHA_PARENT, m_gasha_obj);
				m_gasha_com.SetLocalPosition(lpos);
				m_gasha_com.SetLocalScale(lsca);
			}

			cCallbackInfo cb = new cCallbackInfo();
			cb.onSelEnd = OnGashaEnd;
			// Asset entries 3 and 5 through 11, eight values in all, are passed in this order.
			m_gasha_com.SetData(m_first_download_com.GetAssetData(3), m_first_download_com.GetAssetData(5), m_first_download_com.GetAssetData(6), m_first_download_com.GetAssetData(7), m_first_download_com.GetAssetData(8), m_first_download_com.GetAssetData(9), m_first_download_com.GetAssetData(10), m_first_download_com.GetAssetData(11));
			m_gasha_com.Initialize(null, cb);
		}

		private void OnGashaEnd(System.Object data = null)
		{
			InitSupportSelect();
		}

		/// <summary>
		/// No support-select screen is shown. The flow passes straight to OnSupportSelectEnd and on
		/// to the deck request.
		/// </summary>
		private void InitSupportSelect()
		{
			OnSupportSelectEnd();
		}

		private void OnSupportSelectEnd(System.Object data = null)
		{
			InitStartBattle();
		}

		private void InitStartBattle()
		{
			SetRno((int)eStatus.ActionStartBattle);
			RequestDeckEdit();
		}

		private void RequestDeckEdit()
		{
			SetRno((int)eStatus.WaitRequestDeckEdit);
			// The HTTP filter stays visible through the deck, current-deck and quest requests on
			// success, and is hidden only on an error.
			AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Http);
			AppCustomDeckRequest reqData = new AppCustomDeckRequest();
			// 全デッキに同じ編成データを突っ込む
			for (int i = 0; i < AppApplicationManager.GetUserDataInstance().GetDeckNumMax(); i ++)
			{
				reqData.SetDeckIdx(i);
				List<long> temp_list = new List<long>();
				temp_list.Add(GetFavMem().GetUserUnitId());
				temp_list.Add(GetGashaUnitList()[GetGashaUnitList().Count - 2].GetUserUnitId());
				temp_list.Add(GetGashaUnitList()[GetGashaUnitList().Count - 1].GetUserUnitId());
				reqData.SetUserUnitId(temp_list.ToArray());
			} 
			// The request id is kept in m_rno1 so the callback can fetch its result.
			m_rno1 = AppMenuReqHttpSequencer.Instance().Request(reqData, AppHttpSequencer.eSequenceType.Default, OnRequestDeckEditEnd, true);
		}

		private void OnRequestDeckEditEnd()
		{
			AppMenuReqHttpSequencer.sReqInfo reqInfo;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out reqInfo);
			// On an error with the back-to-title code, the room change has already begun, so the
			// method returns. Any other error shows a popup whose OK button also returns to title.
			if (reqInfo.httpInfo.httpSeq.IsError())
			{
				AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
				if (CheckCommonErrorCode(reqInfo))
				{
					return;
				}
				CommonErrorPopUp(reqInfo);
			}
			else
			{
				RequestCurrentDeck();
			}
		}

		private void RequestCurrentDeck()
		{
			SetRno((int)eStatus.WaitRequestCurrentDeck);
			AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Http);
			AppSetCurrentDeckIdxRequest reqData = new AppSetCurrentDeckIdxRequest();
			// Deck index 0 is made current, matching the current_deck_index of 0 that StartBattle
			// writes into the resume data.
			reqData.SetCurDeckIdx(0);
			m_rno1 = AppMenuReqHttpSequencer.Instance().Request(reqData, AppHttpSequencer.eSequenceType.Default, OnRequestCurrentDeckEnd, true);
		}

		private void OnRequestCurrentDeckEnd()
		{
			AppMenuReqHttpSequencer.sReqInfo reqInfo;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out reqInfo);
			if (reqInfo.httpInfo.httpSeq.IsError())
			{
				AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
				if (CheckCommonErrorCode(reqInfo))
				{
					return;
				}
				CommonErrorPopUp(reqInfo);
			}
			else
			{
				RequestReceiveQuest();
			}
		}

		private void RequestSupportList()
		{
			AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Http);
			SetRno((int)eStatus.WaitSupportList);
			AppGetSupportListRequest reqData = new AppGetSupportListRequest();
			m_rno1 = AppMenuReqHttpSequencer.Instance().Request(reqData, AppHttpSequencer.eSequenceType.Default, OnRequestSupportListEnd, true);
		}

		private void OnRequestSupportListEnd()
		{
			// Unlike the deck callbacks, this one hides the HTTP filter before checking whether
			// the request failed.
			AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
			AppMenuReqHttpSequencer.sReqInfo reqInfo;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out reqInfo);
			if (reqInfo.httpInfo.httpSeq.IsError())
			{
				if (CheckCommonErrorCode(reqInfo))
				{
					return;
				}
				CommonErrorPopUp(reqInfo);
			}
			else
			{
				RequestReceiveQuest();
			}
		}

		private void RequestReceiveQuest()
		{
			AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Http);
			SetRno((int)eStatus.WaitRequestReceiveQuest);
			// The quest-start request is created once and reused, so StartBattle can later read
			// its result.
			if (m_quest_start_req == null)
			{
				m_quest_start_req = new AppQuestStartRequest();
			}
			m_quest_start_req.SetQuestId(1111111);
			AppUserData supportUserData = new AppUserData();
			// The support entry is fixed at user id 0 and support type 3.
			supportUserData.SetUserId(0);
			supportUserData.SetSupportType(3);
			m_quest_start_req.SetSupportUserData(supportUserData);
			// The id goes in m_req[0] rather than m_rno1, and OnRequestEndReceiveQuest reads it
			// from there.
			m_req[0] = AppMenuReqHttpSequencer.Instance().Request(m_quest_start_req, AppHttpSequencer.eSequenceType.Default, OnRequestEndReceiveQuest, true);
		}

		private void OnRequestEndReceiveQuest()
		{
			AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
			AppMenuReqHttpSequencer.sReqInfo temp_info;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_req[0], out temp_info);
			if (temp_info.httpInfo.httpSeq.IsError())
			{
				if (CheckCommonErrorCode(temp_info))
				{
					return;
				}
				CommonErrorPopUp(temp_info);
			}
			else
			{
				// On success the step becomes ChangeScene, and Update calls StartBattle on the
				// next frame, after the player info refresh and with the loading filter shown.
				SetRno((int)eStatus.ChangeScene);
				AppGlobalMenu.Instance().UpdatePlayerInfo();
				AppGlobalMenu.Instance().HideAll();
				AppGlobalMenu.Instance().ShowLoading(eFilterType.Board, AppGlobalMenuLoadingComponent.eAnimID.Loading);
			}
		}

		/// <summary>
		/// StartBattle builds the battle resume data from the quest-start result. Before that, it
		/// resets the back-progress history and requests the battle room.
		/// </summary>
		private void StartBattle()
		{
			AppMenuBackProgress.Instance().Reset();
			AppRoomManager.ChangeScene(AppApplicationManager.eRoom.Battle);
			AppBattleData.stQuestReponse resume_data = new AppBattleData.stQuestReponse();
			resume_data.version = "2.0.0";
			resume_data.user_quest_id = m_quest_start_req.GetResult().GetUserQuestId();
			resume_data.user_battle_management_id = m_quest_start_req.GetResult().GetUserBattleManagementId();
			resume_data.drop_result = m_quest_start_req.GetResult().GetDropResult();
			resume_data.piece_prob_list = m_quest_start_req.GetResult().GetPieceProbList();
			resume_data.gold = m_quest_start_req.GetResult().GetGold();
			resume_data.user_exp = m_quest_start_req.GetResult().GetUserExp();
			resume_data.unit_exp = m_quest_start_req.GetResult().GetUnitExp();
			resume_data.quest_id = 1111111;
			resume_data.current_deck_index = 0;
			resume_data.SetDropInfo(m_quest_start_req.GetResult().GetDropList());
			AppUnitUserData tmp = new AppUnitUserData();
			// The support unit comes from the first wave master row for the quest, rebuilt from
			// master data at its event level. An empty wave list makes the [0] index throw.
			AppWaveMasterData wmst = AppDataUtil.QueryWaveMasterDataList(-1, 1111111)[0];
			tmp.SetUnitId(wmst.GetEventUnitId());
			tmp.SetLevel(wmst.GetEventUnitLevel());
			tmp.ReflectFromMasterData();
			resume_data.support_unit_data = tmp;
			AppDataUtil.DisposeData(wmst);
			resume_data.support_unit_type = m_quest_start_req.GetResult().GetSupportUserData().GetSupportType();
			resume_data.npc_flag = m_quest_start_req.GetResult().GetSupportUserData().GetNpcFlg();
			AppBattleData.CreateResumeData(resume_data);
			// The tutorial's end status is marked done, and the step becomes End, which Update has
			// no case for, so this component goes idle.
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.beforeIg");
			SetRno((int)eStatus.End);
			AppBGComponent.Hide();
			AppMessageBox.ShowPurposeTips(true);
		}

		// APIエラーの場合タイトルに押し戻す為、true:タイトル押し戻し実行中、false:それ以外の場合
		private bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
		{
			// The error code string is compared with the enum name of INNER_RES_TO_TITLE.
			if (data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
			{
				aeRoomManager.GetInstance().ChangeRoom((int)AppApplicationManager.eRoom.Title);
				return true;
			}
			return false;
		}

		private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
		{
			// The error code is the single format argument to localized message 1901.
			AppMessageBox.ShowOK(string.Empty, string.Format(AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode()), new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK), new AppMessageBox.stBoxState("ScaleStart", true));
		}

		private void CommonErrorPopUpSelOK()
		{
			// Pressing OK hides the normal front filter and sends the app back to the title room.
			AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Normal);
			aeRoomManager.GetInstance().ChangeRoom((int)AppApplicationManager.eRoom.Title);
		}

		/// <summary>
		/// Returns a new list, possibly empty, of the user's units whose id is 5006, 5043 or 5032,
		/// in unit-list order, with duplicates kept.
		/// </summary>
		public static List<AppUnitUserData> GetFavMemList()
		{
			List<AppUnitUserData> ret = new List<AppUnitUserData>();
			for (int i = 0; i < AppApplicationManager.GetUserDataInstance().GetUnitList().Count; i ++)
			{
				if (AppApplicationManager.GetUserDataInstance().GetUnitList()[i].GetUnitId() == 5006 ||
				    AppApplicationManager.GetUserDataInstance().GetUnitList()[i].GetUnitId() == 5043 ||
				    AppApplicationManager.GetUserDataInstance().GetUnitList()[i].GetUnitId() == 5032)
				{
					ret.Add(AppApplicationManager.GetUserDataInstance().GetUnitList()[i]);
				}
			}
			return ret;
		}

		/// <summary>
		/// Maps the favmem type to one of those three ids and returns the first owned unit with
		/// that id. Any other type leaves the id at 0, which returns null unless a unit has id 0.
		/// </summary>
		public static AppUnitUserData GetFavMem()
		{
			AppUnitUserData ret = null;
			int favmem_unit_id = 0;
			switch (AppApplicationManager.GetUserDataInstance().GetFavmem()) 
			{
			case AppDataConst.eFavmemType.Favmem1:
				favmem_unit_id = 5006;
				break;
			case AppDataConst.eFavmemType.Favmem2:
				favmem_unit_id = 5032;
				break;
			case AppDataConst.eFavmemType.Favmem3:
				favmem_unit_id = 5043;
				break;
			}
			
			for (int i = 0; i < AppApplicationManager.GetUserDataInstance().GetUnitList().Count; i ++)
			{
				if (AppApplicationManager.GetUserDataInstance().GetUnitList()[i].GetUnitId() == favmem_unit_id)
				{
					ret = AppApplicationManager.GetUserDataInstance().GetUnitList()[i];
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns every unit except ids 5006, 5043, 5032 and 5143, in unit-list order;
		/// RequestDeckEdit relies on this order when it takes the last two.
		/// </summary>
		public static List<AppUnitUserData> GetGashaUnitList()
		{
			List<AppUnitUserData> ret = new List<AppUnitUserData>();
			for (int i = 0; i < AppApplicationManager.GetUserDataInstance().GetUnitList().Count; i ++)
			{
				if (AppApplicationManager.GetUserDataInstance().GetUnitList()[i].GetUnitId() != 5006 &&
				    AppApplicationManager.GetUserDataInstance().GetUnitList()[i].GetUnitId() != 5043 &&
				    AppApplicationManager.GetUserDataInstance().GetUnitList()[i].GetUnitId() != 5032 &&
				    AppApplicationManager.GetUserDataInstance().GetUnitList()[i].GetUnitId() != 5143)
				{
					ret.Add(AppApplicationManager.GetUserDataInstance().GetUnitList()[i]);
				}
			}
			return ret;
		}
	}
}
