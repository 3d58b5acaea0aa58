/*
 * Sends a request that puts an ability into a given slot of a unit, keeping the success and error
 * callbacks for the result. If the base class handles an error, nothing more happens here.
 * Otherwise the flow enters the error state and picks a window by error code. Two known codes get
 * their own message and a handler that calls CallbackError, and any other code gets the generic
 * invalid-error window.
 */
using System;
using UnityEngine;

/// <summary>
///  キャラクター能力を装着するシーケンスフロー.
/// </summary>
public class AppSetCharacterAbiFlow : AppMenuReqHttpSeqFlowBase
{
    /// <summary>
    /// リクエスト情報.
    /// </summary>
    public struct sRequestInfo
    {
        public long userAbilityId;  // 能力ID
        public long userUnitId;     // ユニットID
        public int slot;            // スロットNO
    }

	/// <summary>
	/// リクエスト.
	/// </summary>
	public bool Request(sRequestInfo reqInfo,
		                AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc,
						AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
	{
		onSuccess = onSucc;
		onError = onErr;

        AppSetCharacterAbilityRequest abiRequest = new AppSetCharacterAbilityRequest();

        abiRequest.SetUserAbilityId(reqInfo.userAbilityId);
		abiRequest.SetUserUnitId(reqInfo.userUnitId);
		// The slot number is sent as given, with no range check here.
		abiRequest.SetTargetSlot(reqInfo.slot);

		// リクエストタグ送信.
		Request(
			abiRequest,
			AppHttpSequencer.eSequenceType.Default,
			true,
			true );

		// Returns true right after sending; the result is reported later.
		return true;
	}

	/// <summary>
	/// エラー時の独自処理.
	/// のちによけて返す時はfalse、汎用エラー時はtrue
	/// </summary>
	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		if (base.ErrorWork(info) != false)
		{
			return true;
		}

        // The error state is set before any window, whatever the code.
        SetRno((int)eStatusID.Error, 0, 0);

        string errCode = info.httpInfo.httpSeq.GetErrCode();

		// Codes are compared against the enum member names, so the code string from the server
		// must match them exactly.
		if (errCode.Equals(aeHttpResult.eCode.E0441.ToString()))	// 能力に強い特性あり能力外し不可
		{
            ShowErrWin(
                1625,
                OnEndErrWinE0441,
                errCode);
			// Error type Before is set only for the two specific codes; the generic path leaves it
			// unchanged.
			SetErrorType (eErrTypeID. Before);
		}
		else if (errCode.Equals(aeHttpResult.eCode.E0467.ToString()))	// スキルセット不可のチーム編成にいる
		{
			ShowErrWin(
				1629,
				OnEndErrWinE0467,
				errCode );
			SetErrorType (eErrTypeID. Before);
		}
		else
		{
			ShowErrInvalidWin(OnEndErrWinInvalid, errCode);
		}
		return true;
	}

    /// <summary>
    /// エラーウィンドウ終了時処理:能力外し不可.
    /// </summary>
    private void OnEndErrWinE0441()
    {
        // Both specific handlers just call CallbackError, so closing either window ends the flow
        // the same way.
        CallbackError();
    }

    /// <summary>
    /// エラーウィンドウ終了時処理:スキルセット不可のチーム編成にいる.
    /// </summary>
    private void OnEndErrWinE0467()
    {
        CallbackError();
    }
}
