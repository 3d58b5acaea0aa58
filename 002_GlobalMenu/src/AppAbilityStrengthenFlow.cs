/*
 * Sends an ability strengthening request naming a target and a material user ability, and turns
 * server error codes into dialogs. Request stores both callbacks before handing the request to the
 * inherited Request overload, and ErrorWork runs when that request fails.
 */
using System;


public class AppAbilityStrengthenFlow : AppMenuReqHttpSeqFlowBase
{
	public AppAbilityStrengthenFlow()
	{
	}

	public bool Request(long targetAbiId, long materialAbiId, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
	{
		onSuccess = onSucc;
		onError = onErr;

		AppAbilityStrengthenRequest	stRequest = new AppAbilityStrengthenRequest();
		stRequest.SetTargetUserAbilityId(targetAbiId);
		stRequest.SetMaterialUserAbilityId(materialAbiId);
		Request(stRequest, AppHttpSequencer.eSequenceType.Default, true, true);

		return true;
	}

	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		// A true result means the base class already handled the error, so no dialog is chosen
		// here.
		bool bSub = base.ErrorWork(info);
		if(true == bSub) {
			return true;
		}

		string code = info.httpInfo.httpSeq.GetErrCode();
		if(code.Equals(aeHttpResult.eCode.E0708.ToString())) {
			SetErrorType(eErrTypeID.Before);	// サーバーから能力情報を取り直すので、エラー終了時は必ず前画面へ戻さないといけない
			ShowErrWin(1626, OnEndErrWin, code);
		} else
		if(code.Equals(aeHttpResult.eCode.E0712.ToString())) {
			SetErrorType(eErrTypeID.Before);	// サーバーから能力情報を取り直すので、エラー終了時は必ず前画面へ戻さないといけない
			ShowErrWin(1629, OnEndErrWin, code);
		} else {
			ShowErrInvalidWin(OnEndErrWinInvalid, code);
		}

		return true;
	}

	/// <summary>
	/// Called when the E0708 or E0712 dialog closes, and passes control to the error callback that
	/// Request stored.
	/// </summary>
	private void OnEndErrWin()
	{
		CallbackError();
	}
}
