/// <summary>
/// Handles the player giving up a battle. On entry it hides the menu button, hides the auto button
/// outside the tutorial and records non-clear quest progress. Execution runs a state machine on
/// m_rno. It starts the game-over-in animation and sends a give-up request, or a retire request in
/// PVP. It then waits for both the reply and the animation before showing tips. A tap, or more than
/// 2 of accumulated fixed delta, plays the game-over-out animation, whose end changes to GameOver.
/// Errors branch to maintenance, disk-full or error exits.
/// </summary>
public class AppBattleSectionRetire : AppBattleSectionBase
{
	private enum eState
	{
		CreateGameOverIn,
		StartCom212,
		BusyCom212,
		EndCom212,
		Maintenance,
		ShowTips,
		PlayGameOverOut
	}

	/// <summary>
	/// Handle returned by the HTTP sequencer; OnGiveupResponse uses it to test for an error and to
	/// read the error code.
	/// </summary>
	private int m_request_handle = -1;

	private int m_rno;

	/// <summary>
	/// True once the game-over-in animation has ended, or at once when there is no panel component;
	/// EndCom212 and Maintenance wait on it.
	/// </summary>
	private bool m_idling;

	private bool m_is_played;

	private float m_timer;

	public AppBattleSectionRetire()
	{
	}

	public override void InitializeExecution()
	{
		base.InitializeExecution();
		this.m_timer = 0f;
		this.m_idling = false;
		this.m_is_played = false;
		this.m_rno = (int)eState.CreateGameOverIn;
		UnityEngine.GameObject menuButtonObject = AppBattleObject.GetMenuButtonObject();
		aeGameObject.SetActive(menuButtonObject, false);
		if (!AppBattleData.IsTutorial())
		{
			AppBattleObject.GetAutoButtonComponent().SetActiveAutoButton(false);
		}
		AppBattleData.SetNonClearQuestProgress();
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	public override void Execution()
	{
		base.Execution();
		// Runs before the state switch each frame, so idling starts on the first frame after
		// PlayEndIn fires, whatever state is current.
		if (this.m_idling && !this.m_is_played && AppBattleObject.GetPanelSSComponent() != null)
		{
			this.m_is_played = true;
			AppBattleObject.GetPanelSSComponent().PlayGameOverIdling(null);
		}
		switch (this.m_rno)
		{
		case (int)eState.CreateGameOverIn:
		{
			if (AppBattleObject.GetPanelSSComponent() != null)
			{
				AppBattleObject.GetPanelSSComponent().CreateGameOver();
			}
			if (AppBattleObject.GetPanelSSComponent() != null)
			{
				AppBattleObject.GetPanelSSComponent().PlayGameOverIn(new AppModuleSSComponent.OnEnd(this.PlayEndIn));
			}
			// Without a panel component no PlayEndIn callback can come, so idling is marked true
			// here and the later states do not wait on it.
			this.m_idling = AppBattleObject.GetPanelSSComponent() == null;
			this.m_is_played = false;
			this.m_rno = (int)eState.StartCom212;
			break;
		}
		case (int)eState.StartCom212:
		{
			this.OnGiveupRequest();
			this.m_rno = (int)eState.BusyCom212;
			break;
		}
		case (int)eState.BusyCom212:
		{
			break;
		}
		case (int)eState.EndCom212:
		{
			// The reply and the in-animation may finish in either order; tips appear only once
			// both are done.
			if (this.m_idling)
			{
				this.m_rno = (int)eState.ShowTips;
				AppMessageBox.ShowTips(false);
			}
			break;
		}
		case (int)eState.Maintenance:
		{
			if (this.m_idling)
			{
				this.RequestChangeSection((int)AppBattleSectionController.eSection.ExitMaintenance);
			}
			break;
		}
		default:
		{
			switch (this.m_rno)
			{
			case (int)eState.ShowTips:
			{
				// Example: with a fixed delta of 0.5 and no tap, the timer reaches 2.5 on the
				// fifth frame and the out step starts.
				this.m_timer += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.Fix);
				if (AppInputHelper.IsTapUp(true) || this.m_timer > 2f)
				{
					if (AppBattleObject.GetPanelSSComponent() != null)
					{
						AppBattleObject.GetPanelSSComponent().PlayGameOverOut(new AppModuleSSComponent.OnEnd(this.PlayEndOut));
						this.m_rno = (int)eState.PlayGameOverOut;
					}
					else
					{
						this.PlayEndOut();
					}
				}
				break;
			}
			case (int)eState.PlayGameOverOut:
			{
				break;
			}
			}
			break;
		}
		}
	}

	private void PlayEndIn()
	{
		this.m_idling = true;
	}

	private void PlayEndOut()
	{
		this.RequestChangeSection((int)AppBattleSectionController.eSection.GameOver);
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);
	}

	private void UnkownError()
	{
		this.RequestChangeSection((int)AppBattleSectionController.eSection.ExitError);
	}

	private void OnGiveupRequest()
	{
		if (!AppBattleData.IsPVP())
		{
			AppBattleGiveUpRequest appBattleGiveUpRequest = new AppBattleGiveUpRequest();
			appBattleGiveUpRequest.SetUserQuestId(AppBattleData.GetUserQuestId());
			appBattleGiveUpRequest.SetUserBattleManagementId(AppBattleData.GetUserBattleManagementId());
			this.m_request_handle = AppMenuReqHttpSequencer.Instance().Request(appBattleGiveUpRequest, AppHttpSequencer.eSequenceType.InGame, new AppMenuNetRequestBase.OnRequestEnd(this.OnGiveupResponse), false);
		}
		else
		{
			AppPvpRetireRequest appPvpRetireRequest = new AppPvpRetireRequest();
			appPvpRetireRequest.SetOpponentUserId(AppBattleData.GetOpponentsUserId());
			this.m_request_handle = AppMenuReqHttpSequencer.Instance().Request(appPvpRetireRequest, AppHttpSequencer.eSequenceType.InGame, new AppMenuNetRequestBase.OnRequestEnd(this.OnGiveupResponse), false);
		}
	}

	private void OnGiveupResponse()
	{
		// Error codes are compared as enum names. Maintenance waits for idling, a registration
		// failure exits to disk-full, and to-title exits via ExitError. E1208 is handled like
		// success. Any other code shows message 1900 with the code, and its OK button exits via
		// ExitError.
		if (AppMenuReqHttpSequencer.Instance().IsError(this.m_request_handle))
		{
			AppMenuReqHttpSequencer.sReqInfo requestInfo = default(AppMenuReqHttpSequencer.sReqInfo);
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(this.m_request_handle, out requestInfo);
			string errCode = requestInfo.httpInfo.httpSeq.GetErrCode();
			string maintenanceCode = aeHttpResult.eCode.N0001.ToString();
			if (errCode == maintenanceCode)
			{
				this.m_rno = (int)eState.Maintenance;
			}
			else
			{
				string registFailedCode = aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString();
				if (errCode == registFailedCode)
				{
					this.RequestChangeSection((int)AppBattleSectionController.eSection.ExitDiskFull);
				}
				else
				{
					string toTitleCode = aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString();
					if (errCode == toTitleCode)
					{
						this.UnkownError();
					}
					else
					{
						string e1208Code = aeHttpResult.eCode.E1208.ToString();
						if (errCode == e1208Code)
						{
							AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.Delete);
							this.m_rno = (int)eState.EndCom212;
						}
						else
						{
							string title = string.Empty;
							string msg = AppLocalize.GetInstance().GetMsg(1900);
							string message = string.Format(msg, errCode);
							AppMessageBox.stButton sButton = new AppMessageBox.stButton(new AppMessageBox.stButton.ButtonCallback(this.UnkownError), AppMessageBox.stButton.eType.OK, false);
							AppMessageBox.stBoxState sBoxState = new AppMessageBox.stBoxState("ScaleStart", false);
							AppMessageBox.ShowOK(title, message, sButton, sBoxState);
						}
					}
				}
			}
		}
		else
		{
			// Success records resume data with the Delete location and lets EndCom212 proceed to
			// tips.
			AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.Delete);
			this.m_rno = (int)eState.EndCom212;
		}
	}
}
