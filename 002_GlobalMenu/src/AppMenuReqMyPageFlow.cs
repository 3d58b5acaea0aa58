
/// <summary>
/// マイページシーケンス
/// </summary>
public class AppMenuReqMyPageFlow : AppMenuReqHttpSeqFlowBase
{
	//---------------------------------------------------------------------------------------
	/**
	* @brief  リクエスト
	*/
	//---------------------------------------------------------------------------------------
	private AppMyPageRequest.Result m_myPageInfo;
	/// <summary>
	/// Both fields are cleared on each Request and filled in OnSuccess. Together with m_myPageInfo
	/// they back the query methods below.
	/// </summary>
	private AppMyPageRequest.Result.BonusInfo m_basicBonusInfo;
	private AppMyPageRequest.Result.BonusInfo m_eventBonusInfo;


	//---------------------------------------------------------------------------------------
	/**
	* @brief  御本家
	*/
	//---------------------------------------------------------------------------------------
	/// <summary>
	/// リクエスト
	/// </summary>
	/// <param name="onSucc"></param>
	/// <param name="onErr"></param>
	public bool Request(AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
	{
		// The callbacks are stored in the base fields before the request starts, so they are in
		// place when the sequence finishes.
		this.onSuccess = onSucc;
		this.onError = onErr;

		// Until OnSuccess runs for this request, both bonus checks report no bonus. m_myPageInfo
		// keeps any earlier result.
		m_basicBonusInfo = null;
		m_eventBonusInfo = null;

		AppMyPageRequest request = new AppMyPageRequest();
		Request(request, AppHttpSequencer.eSequenceType.Default, true, true);

		return true;
	}

	/// <summary>
	/// エラー処理
	/// </summary>
	/// <param name="info"></param>
	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		// The base class handles the error first. Only when it returns false is the invalid-error
		// window opened with the server's error code.
		if (base.ErrorWork(info) == true)
		{
			return true;
		}

		string errCode = info.httpInfo.httpSeq.GetErrCode();
		ShowErrInvalidWin(OnEndErrWinInvalid, errCode);

		return true;
	}



	//---------------------------------------------------------------------------------------
	/**
	* @brief  公開プログラム
	*/
	//---------------------------------------------------------------------------------------
	/* ログインボーナスフラグ */
	public bool IsLoginBonus()
	{
		if (m_myPageInfo == null)
		{
			return false;
		}

		// False until a request has succeeded.
		return m_myPageInfo.GetLoginBonusFlg();
	}

	/* 基本ログインボーナスがあるか */
	public bool IsBasicBonus()
	{
		if (m_myPageInfo == null)
		{
			return false;
		}

		if (m_basicBonusInfo == null)
		{
			return false;
		}

		var bonus_items = m_basicBonusInfo.GetMasterBonusItems();
		if (bonus_items == null)
		{
			return false;
		}

		// An empty item list counts as no basic bonus, the same as a missing one.
		return bonus_items.Count > 0;
	}
	/* イベントログインボーナスがあるか */
	public bool IsEventBonus()
	{
		if (m_myPageInfo == null)
		{
			return false;
		}

		if (m_eventBonusInfo == null)
		{
			return false;
		}

		var bonus_items = m_eventBonusInfo.GetMasterBonusItems();
		if (bonus_items == null)
		{
			return false;
		}

		// An empty item list counts as no event bonus, the same as a missing one.
		return bonus_items.Count > 0;
	}

	/* 果し状未受け取りがあるかどうか */
	public bool IsAchieveItem()
	{
		if (m_myPageInfo == null)
		{
			return false;
		}

		// True only for a positive count of achievement items not yet received.
		return m_myPageInfo.GetNotReceiveAchieveCount() > 0;
	}

	/* 新しいフレンド申請数 */
	public int GetNewFriendBatchCount()
	{
		if (m_myPageInfo == null)
		{
			return 0;
		}

		// Returns 0 before any successful request.
		return m_myPageInfo.GetNewFriendBatch();
	}


	/* 基本ログインボーナス情報取得 */
	public AppMyPageRequest.Result.BonusInfo GetBasicBonusInfo()
	{
		if (IsLoginBonus() == false)
		{
			return null;
		}

		// Returns null whenever the login bonus flag is off, even if bonus info was received.
		return m_basicBonusInfo;
	}

	/* イベントログインボーナス情報取得 */
	public AppMyPageRequest.Result.BonusInfo GetEventBonusInfo()
	{
		if (IsLoginBonus() == false)
		{
			return null;
		}

		// Same rule as the basic bonus: null unless the login bonus flag is set.
		return m_eventBonusInfo;
	}




	//---------------------------------------------------------------------------------------
	/**
	* @brief  各シーケンス用
	*/
	//---------------------------------------------------------------------------------------
	/* 成功 */
	protected override void OnSuccess()
	{
		// Reads the shared my-page result rather than a response passed in, then takes the basic
		// and event bonus info from it by type.
		m_myPageInfo = AppApplicationManager.GetMyPageResultInstance();
		m_basicBonusInfo = m_myPageInfo.GetBonusInfo(AppMyPageRequest.Result.eBonusType.Basic);
		m_eventBonusInfo = m_myPageInfo.GetBonusInfo(AppMyPageRequest.Result.eBonusType.Event);
	}
}
