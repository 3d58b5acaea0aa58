/*
 * Sends a request that removes the friend with the given user id, storing the success and error
 * callbacks first. On failure, unless the base class handles the error, it sets the error type to
 * ChangeTitleRoom and shows an error window whose close handler calls CallbackError.
 */
using UnityEngine;

public class AppDissolveFriendReqFlow : AppMenuReqHttpSeqFlowBase
{
  public AppDissolveFriendReqFlow()
    :base()
  {

  }
  public bool Request(long userId , AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc , AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
  {
    this.onSuccess = onSucc;
    this.onError = onErr;

    AppDissolveFriendRequest request = new AppDissolveFriendRequest();
    request.SetDeleteUserId(userId);
    this.Request( request);
    
    return true;
  }

  //!< エラー処理
  protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
  {
    if (base.ErrorWork(info) )
    {
      return true;
    }

    string errCode = info.httpInfo.httpSeq.GetErrCode();
    //!< エラー情報表示
    this.SetErrorType(eErrTypeID.ChangeTitleRoom);
    this.ShowErrWin(1901, OnErrWin , errCode );

    return true;
  }

  private void OnErrWin()
  {
    this.CallbackError();
  }
}
