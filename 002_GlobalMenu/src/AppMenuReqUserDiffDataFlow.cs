
/// <summary>
/// Sends a user diff data request with the AtFirst sequence type after storing the success and
/// error callbacks. Errors that the base ErrorWork does not handle open the invalid-error window
/// with the server's error code.
/// </summary>
public class AppMenuReqUserDiffDataFlow : AppMenuReqHttpSeqFlowBase
{
    public bool Request(AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
    {
        this.onSuccess = onSucc;
        this.onError = onErr;

        AppUserDiffDataRequest request = new AppUserDiffDataRequest();
        Request(request, AppHttpSequencer.eSequenceType.AtFirst, true, true);
        return true;
    }

    /// <summary>
    /// エラー処理
    /// </summary>
    /// <param name="info"></param>
    protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
    {
        if (base.ErrorWork(info) == true)
        {
            return true;
        }

        string errCode = info.httpInfo.httpSeq.GetErrCode();
        ShowErrInvalidWin(OnEndErrWinInvalid, errCode);

        return true;
    }
}
