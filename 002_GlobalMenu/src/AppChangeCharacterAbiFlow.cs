/*
 * Sends a request that replaces one user ability with another on a user character, then turns
 * server error codes into dialogs. sRequestInfo carries the three IDs, and Request stores the
 * callbacks before handing the filled request to the inherited Request overload.
 */
using System;


public class AppChangeCharacterAbiFlow : AppMenuReqHttpSeqFlowBase
{
	public struct sRequestInfo
	{
		public long		userAbiIdBefore;	// 変更前のユーザー能力ID
		public long		userAbiIdAfter;		// 変更後のユーザー能力ID
		public long		userUnitId;			// 強化対象のユーザーキャラクターID
	};

	public AppChangeCharacterAbiFlow()
	{
	}

	public bool Request(sRequestInfo reqInfo, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
	{
		onSuccess = onSucc;
		onError = onErr;

		AppChangeCharacterAbilityRequest	stRequest = new AppChangeCharacterAbilityRequest();
		stRequest.SetUserAbilityIdBefore(reqInfo.userAbiIdBefore);
		stRequest.SetUserAbilityIdAfter(reqInfo.userAbiIdAfter);
		stRequest.SetUserUnitId(reqInfo.userUnitId);
		Request(stRequest, AppHttpSequencer.eSequenceType.Default, true, true);

		return true;
	}
	
	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		// When the base class reports that it handled the error, no dialog is shown here.
		bool bSub = base.ErrorWork(info);
		if(true == bSub) {
			return true;
		}

		string code = info.httpInfo.httpSeq.GetErrCode();
		// Only E0468 gets its own message; any other code the base class did not handle gets the
		// generic invalid-error dialog.
		if(code.Equals(aeHttpResult.eCode.E0468.ToString())) {
			ShowErrWin(1629, OnEndErrWinE0468, code);
			SetErrorType(eErrTypeID.Before);	// サーバーから能力情報を取り直すので、エラー終了時は必ず前画面へ戻さないといけない
		} else {
			ShowErrInvalidWin(OnEndErrWinInvalid, code);
		}

		return true;
	}
	
	private void OnEndErrWinE0468()
	{
		CallbackError();
	}
}
