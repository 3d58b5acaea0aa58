/*
 * Drives the title-screen login sequence: a login request, then, once the player has finished the
 * starting tutorial, an optional split master-data download and a user diff-data request. Each
 * step is chained from OnSuccess according to m_reqStatus. Special login result codes stop the
 * chain and open confirm dialogs. Their button callbacks resend a save-selection request, flag a
 * device-key update for resend, or end in the error callback. Two of the dialogs open only from
 * Execution, which must be called repeatedly so that actions queued in m_actStatus by button
 * callbacks are carried out. m_login is reused between Request calls until Release disposes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using aeJson;

//-----------------------------------
// タイトルメニュー　ログインシーケンス制御.
//-----------------------------------
public class AppMenuTitleLoginFlow : AppMenuReqHttpSeqFlowBase
{
	/*
		enum
	*/

	enum eReqStatusID
	{
		/// <summary>
		/// Login also covers save-selection requests; End is reached after the user diff-data
		/// response.
		/// </summary>
		Login,
		MasterData,
		UserDiffData,
		End
	}

	/// <summary>
	/// Dialog to open on the next Execution call; Invalid means nothing is pending.
	/// </summary>
	enum eActionStatusID
    {
        Invalid = 0,
        CreateReConfirmOldNewWin,
        CreateFirstConfirmOldNewWin,
    }

	/*
		Var
	*/
	private eReqStatusID		m_reqStatus;
	/// <summary>
	/// Login request kept across Request calls and read back by GetRequestData for save keys and
	/// the device-key flag; disposed and cleared by Release.
	/// </summary>
	private AppRequestLogin		m_login;
	/// <summary>
	/// Set when the player agrees to update the device key; cleared at each Request and read
	/// through GetResendFlag.
	/// </summary>
	private bool				m_resend_flag;

    private eActionStatusID m_actStatus;

	/*
		Member
	*/
	public AppMenuTitleLoginFlow()
		: base()
	{
		// nop.
	}
	
	// インスタンスの解放.-
	public override void Release()
	{
		base.Release();

		// Set to null so that the next Request builds a fresh login request.
		if(m_login!=null){
			m_login.Dispose();
			m_login = null;
		}
	}

	// 実行.
	public void Execution()
	{
        // Runs at most one queued dialog per call and then clears the queue, so each button press
        // opens its dialog once.
        switch (m_actStatus)
        {
            case eActionStatusID.CreateReConfirmOldNewWin:
                {
                    CreateReConfirmOldNewWin();
                    m_actStatus = eActionStatusID.Invalid;
                    break;
                }
            case eActionStatusID.CreateFirstConfirmOldNewWin:
                {
                    CreateFirstConfirmOldNewWin();
                    m_actStatus = eActionStatusID.Invalid;
                    break;
                }
        }
	}

	// リクエスト開始.
	public bool Request(AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr, bool forceTrans)
    {
		m_resend_flag = false;
		//
        onSuccess = onSucc;
        onError = onErr;

		m_reqStatus = eReqStatusID.Login;
        m_actStatus = eActionStatusID.Invalid;
		// リクエスト開始.
		if(m_login==null){
			m_login = new AppRequestLogin();
		}
		// The resume-clear flag is 2 when AppApplicationManager.IsInitialDb() is true, otherwise
		// 1; RequestSelectSave uses the same rule.
		m_login.SetResumeClearFlg(AppApplicationManager.IsInitialDb() ? 2 : 1);

		// Only starts the login; the rest of the chain continues from OnSuccess when the response
		// arrives.
		Request(m_login, AppHttpSequencer.eSequenceType.AtFirst, true, forceTrans);

		return true;
	}

	/// <summary>
	/// Sends a save-selection request for the given user key with forced transition; because
	/// m_reqStatus goes back to Login, its response passes the same result-code checks as a normal
	/// login, so the dialogs can appear again.
	/// </summary>
	public bool RequestSelectSave(AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr, string user_key)
	{
        onSuccess = onSucc;
        onError = onErr;
		m_reqStatus = eReqStatusID.Login;

		// リクエスト開始.
		AppSelectSaveDataRequest request = new AppSelectSaveDataRequest();
		request.SetUserKey(user_key);
		request.SetResumeClearFlg(AppApplicationManager.IsInitialDb() ? 2 : 1);
		Request(request, AppHttpSequencer.eSequenceType.AtFirst, true, true);

		return true;
	}
    
	/// <summary>
	/// First choice dialog: Yes loads the backup-key save, and No leads to the re-confirm dialog.
	/// </summary>
	private void CreateFirstConfirmOldNewWin()
	{
		AppMessageBox.ShowConfirm(
			string.Empty,
			AppLocalize.GetInstance().GetMsg(1803),
			new AppMessageBox.stButton(OnSelFromBackupKeyData, AppMessageBox.stButton.eType.Yes)
			, new AppMessageBox.stButton(OnSelReConfirmOldNew, AppMessageBox.stButton.eType.No)
			, new AppMessageBox.stBoxState("ScaleStart")
		);
	}

    /// <summary>
    /// Re-confirm dialog: Yes starts new data with the reset user key, and No returns to the first
    /// dialog, so the two alternate until Yes is chosen in either.
    /// </summary>
    private void CreateReConfirmOldNewWin()
    {
        AppMessageBox.ShowConfirm(
            string.Empty,
            AppLocalize.GetInstance().GetMsg(1805),
            new AppMessageBox.stButton(OnSelNewData, AppMessageBox.stButton.eType.Yes)
            , new AppMessageBox.stButton(OnSelFirstConfirmOldNew, AppMessageBox.stButton.eType.No)
            , new AppMessageBox.stBoxState("ScaleStart")
        );
    }

	// 本デコレータ処理が成功した場合の派生先処理.
	override protected void OnSuccess()
	{
		switch(m_reqStatus)
		{
			case eReqStatusID.Login:
                // GetResultCode returns null when no sequence exists; Equals then fails for every
                // code and the response is handled as a plain success in OnSuccessLogin.
                if (aeHttpResult.eCode.N9110.ToString().Equals(GetResultCode()))
                {
                    string msg_1 = AppLocalize.GetInstance().GetMsg(1812);

					// Each special code puts the flow into WaitRequest before showing its dialog,
					// so the chain pauses until a button callback sends a new request or ends the
					// flow.
					SetRno((int)eStatusID.WaitRequest,0,0);
					
					AppMessageBox.ShowConfirm(string.Empty,
                                            msg_1,
                        new AppMessageBox.stButton(OnSelFromBackupKeyData, AppMessageBox.stButton.eType.Yes)
                        , new AppMessageBox.stButton(OnSelFromUserKeyData, AppMessageBox.stButton.eType.No)
                        , new AppMessageBox.stBoxState("ScaleStart")
					);
				}
                else if (aeHttpResult.eCode.N9120.ToString().Equals(GetResultCode()))
                {
                    string msg_1 = AppLocalize.GetInstance().GetMsg(1813); 

					SetRno((int)eStatusID.WaitRequest,0,0);
					
					AppMessageBox.ShowConfirm(string.Empty,
					                            msg_1,
                        new AppMessageBox.stButton(OnSelReLoginAndUpdateYes, AppMessageBox.stButton.eType.Yes)
                        , new AppMessageBox.stButton(OnSelReLoginAndUpdateNo, AppMessageBox.stButton.eType.No)
                        , new AppMessageBox.stBoxState("ScaleStart")
					);
                }
                else if (aeHttpResult.eCode.N9121.ToString().Equals(GetResultCode()))
                {
                    string msg_1 = AppLocalize.GetInstance().GetMsg(1814);

					SetRno((int)eStatusID.WaitRequest,0,0);
					
					AppMessageBox.ShowConfirm(string.Empty,
					                                    msg_1,
                        new AppMessageBox.stButton(OnSelReLoginAndUpdateFirstConfirm, AppMessageBox.stButton.eType.Yes)
                        , new AppMessageBox.stButton(OnSelReLoginAndUpdateNo, AppMessageBox.stButton.eType.No)
                        , new AppMessageBox.stBoxState("ScaleStart")
					);
				}
                else if (aeHttpResult.eCode.N9111.ToString().Equals(GetResultCode()))
                {
					SetRno((int)eStatusID.WaitRequest,0,0);

					CreateFirstConfirmOldNewWin();
				}
				else
				{
					// OKデータの保存.
					OnSuccessLogin();
				}
				break;
			case eReqStatusID.MasterData:
				// OKデータの保存.
                OnSuccessMasterData();
				break;
			// Last stage: only marks the chain as finished.
			case eReqStatusID.UserDiffData:
                m_reqStatus = eReqStatusID.End;
				break;
		}
	}

    #region データ差し替え確認「いいえ」選択時
    private void OnSelFromUserKeyData()
    {
        // Reads the user-key save from m_login, not from any save-selection request sent since.
        RequestSelectSave(onSuccess, onError, GetRequestData().GetContinueSaveDataFromUserKey().user_key);
    }
    #endregion

    #region データ差し替え確認「はい」選択時
    private void OnSelFromBackupKeyData()
    {
		RequestSelectSave(onSuccess, onError, GetRequestData().GetContinueSaveDataFromBackupKey().user_key);
    }
    #endregion

    #region 確認2回目「新規」選択時
    private void OnSelReConfirmOldNew()
    {
         // Only queues the dialog; Execution opens it.
         m_actStatus = eActionStatusID.CreateReConfirmOldNewWin;
    }
    #endregion

    #region 確認2回目「現在の端末データを引き継ぐ」選択時
    private void OnSelFirstConfirmOldNew()
    {
        m_actStatus = eActionStatusID.CreateFirstConfirmOldNewWin;
    }
    #endregion

    #region 早く遊びたい勢に向けて
    /// <summary>
    /// Adds one more confirmation after code N9121 before reaching the same Yes/No handlers that
    /// code N9120 uses.
    /// </summary>
    private void OnSelReLoginAndUpdateFirstConfirm()
    {
        string msg_1 = AppLocalize.GetInstance().GetMsg(1815);

		SetRno((int)eStatusID.WaitRequest,0,0);
		
		AppMessageBox.ShowConfirm(string.Empty,
		                                    msg_1,
            new AppMessageBox.stButton(OnSelReLoginAndUpdateYes, AppMessageBox.stButton.eType.Yes)
            , new AppMessageBox.stButton(OnSelReLoginAndUpdateNo, AppMessageBox.stButton.eType.No)
            , new AppMessageBox.stBoxState("ScaleStart")
		);
    }
    #endregion

    #region 端末差し替え選択時「はい」
    /// <summary>
    /// Marks the device-key update on m_login and raises m_resend_flag; no request is sent here, so
    /// the flag is read through GetResendFlag.
    /// </summary>
    private void OnSelReLoginAndUpdateYes()
    {
		SetRno((int)eStatusID.WaitRequest,0,0);
		
		var record = this.GetRequestData();
		record.SetUpdateDeviceKey(true);

		m_resend_flag = true;
	}
	#endregion

	#region 端末差し替え選択時
	// 端末差し替え選択時「いいえ」
	private void OnSelReLoginAndUpdateNo()
	{
        string msg_1 = AppLocalize.GetInstance().GetMsg(1816);

		// 失敗遷移.
		AppMessageBox.ShowOK(string.Empty,
		                    msg_1,
            new AppMessageBox.stButton(OnSelReLoginAndUpdateNo_PopUpOK, AppMessageBox.stButton.eType.OK)
            , new AppMessageBox.stBoxState("ScaleStart")
		);
	}
    #endregion
    private void OnSelReLoginAndUpdateNo_PopUpOK() 
    {
        // Passes null to the error callback to end the refused device update.
        onError.Invoke(null);
    }
    #region セーブデータ差し替え選択時「はい」
    void OnSelNewData()
    {
        RequestSelectSave(onSuccess, onError, GetRequestData().GetResetUserKey());
    }
	#endregion

	// ログイン成功時処理.
	private void OnSuccessLogin()
	{
		// master_update_date is taken from the request data of the sequence that just completed.
		aeJson.aeJsonData reqData = m_requestInfo.httpInfo.httpSeq.GetRequestData() as aeJson.aeJsonData;
		aeJson.aeJsonData masterUpdateDate = reqData["master_update_date"];

        // チュートリアル分岐
        if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.st")
            || (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.st.beforeIg")
                && AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.st.Ig")
                && AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.st.afterIg"))
            || AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st")
            || (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.beforeIg")
                && AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.Ig")
                && AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")))
        {
			// When master data is out of date, the table list built from master_update_date is
			// requested and OnSuccess continues in the MasterData stage; otherwise the flow moves
			// straight to the diff-data stage.
			if (AppHttpSequencer.CheckObsolateMasterData((IList)masterUpdateDate))
			{
				m_reqStatus = eReqStatusID.MasterData;
				AppMasterSplitDataRequest reqMd = new AppMasterSplitDataRequest();
				List<Dictionary<string, string>> table_list = new List<Dictionary<string, string>>();
				AppHttpSequencer.MakeMasterDataRequestParam(table_list, (IList)masterUpdateDate);
				reqMd.SetTableList(table_list);
				Request(reqMd, AppHttpSequencer.eSequenceType.AtFirst, true, true);
			}
			else
			{
				OnSuccessMasterData();
			}
        }
        else
        {
			CallbackSuccess();
        }
	}

	// マスターデータ更新成功時.
	private void OnSuccessMasterData()
	{
		// Shared by both paths, so the diff-data request follows whether or not master data was
		// downloaded.
		m_reqStatus = eReqStatusID.UserDiffData;
		AppUserDiffDataRequest reqUdd = new AppUserDiffDataRequest();
		Request(reqUdd, AppHttpSequencer.eSequenceType.AtFirst, true, true);
	}

	// エラー時の処理.
	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		// Errors the base class handles are not processed further.
		if(base.ErrorWork(info)){
			return true;
		}
		
		string code = info.httpInfo.httpSeq.GetErrCode();
		
		// E0101 shows message 1401 and sets the error type to return to the title room; any other
		// code gets the generic invalid window, and both paths report the error as handled.
		if(code.Equals(aeHttpResult.eCode.E0101.ToString()))
		{
			SetErrorType(eErrTypeID.ChangeTitleRoom);
			
			ShowErrWin(1401, new AppMessageBox.stButton.ButtonCallback(OnEndErrWinE0101), code);
		}
		else
		{
			ShowErrInvalidWin(new AppMessageBox.stButton.ButtonCallback(OnEndErrWinInvalid), code);
		}
		
		return true;
	}

	// エラー時のボタン選択処理.
	private void OnEndErrWinE0101()
	{
		CallbackError();
	}

	public string GetResultCode()
	{
		if(this.m_requestInfo.httpInfo.httpSeq==null){
			return null;
		}
		return this.m_requestInfo.httpInfo.httpSeq.GetReceiveMes();
	}

	public AppRequestLogin GetRequestData()
	{
		return this.m_login;
	}

	public bool GetResendFlag()
	{
		return m_resend_flag;
	}
}
