/*
 * Sends a request that removes an ability from a unit and reports the outcome through the success
 * and error callbacks passed to Request. If the base class handles an error, nothing more happens
 * here. Otherwise the flow moves to the error state and shows the generic invalid-error window,
 * whatever the code.
 */
using UnityEngine;

/// <summary>
///  キャラクター能力を外すシーケンスフロー.
/// </summary>
public class AppReleaseCharacterAbiFlow : AppMenuReqHttpSeqFlowBase
{
    /// <summary>
    /// リクエスト情報.
    /// </summary>
    public struct sRequestInfo
    {
        public long userAbilityId;  // 能力ID
        public long userUnitId;     // ユニットID
    }

    /// <summary>
    /// リクエスト.
    /// </summary>
    public bool Request(sRequestInfo reqInfo,
        AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc,
        AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
    {
        // Callbacks are stored before sending so they are in place when the result comes back.
        onSuccess = onSucc;
        onError = onErr;

        AppReleaseCharacterAbilityRequest abiRequest = new AppReleaseCharacterAbilityRequest();

        abiRequest.SetUserAbilityId(reqInfo.userAbilityId);
        abiRequest.SetUserUnitId(reqInfo.userUnitId);
        // リクエストタグ送信.
        Request(
            abiRequest,
            AppHttpSequencer.eSequenceType.Default,
            true,
            true);

        // The return value does not reflect the server result.
        return true;
    }

    /// <summary>
    /// エラー時の独自処理.
    /// のちによけて返す時はfalse、汎用エラー時はtrue
    /// </summary>
    protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
    {
        // When the base class handles the error, nothing more is done here.
        if (base.ErrorWork(info) != false)
        {
            return true;
        }

        // The error state is set before the window opens.
        SetRno((int)eStatusID.Error, 0, 0);

        string errCode = info.httpInfo.httpSeq.GetErrCode();

        // Every code the base does not handle gets the same generic window.
        ShowErrInvalidWin(OnEndErrWinInvalid, errCode);

        return true;
    }

    /// <summary>
    /// エラーウィンドウ終了時処理:能力外し不可.
    /// </summary>
    private void OnEndErrWinE0441()
    {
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
