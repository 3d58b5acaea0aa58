/*
 * Sends a request that approves the pending friend application from one user id, and picks one of
 * two error handlers for a failed response. Request stores the success and error callbacks and the
 * handler choice before sending, and ErrorWork reads that choice later. The Default handler shows
 * an error window whose close handler calls CallbackError. BasicProcess only passes the error code
 * to CheckErrorCommonType and returns false.
 */
using UnityEngine;

public class AppCommitFriendFormReqFlow : AppMenuReqHttpSeqFlowBase
{
  public enum eErrProcessID{
    Default,
    BasicProcess,
  };

  /// <summary>
  /// Set by Request and read in ErrorWork, so it must be set before the response can arrive.
  /// </summary>
  private eErrProcessID  m_err_process_id;

  public AppCommitFriendFormReqFlow()
    :base()
  {
  }

  public bool Request(long userId , AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc , AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr , eErrProcessID errProId = eErrProcessID.Default)
  {
    this.onSuccess = onSucc;
    this.onError = onErr;
    this.m_err_process_id = errProId;

    AppCommitFriendFormRequest request = new AppCommitFriendFormRequest();
    request.SetApproveUserId(userId);
    this.Request( request);
    return true;
  }

  //!< エラー処理
  protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
  {
    bool isResult = false;
    switch (this.m_err_process_id)
    {
    case eErrProcessID.Default:
      isResult = this.ErrProcessDefault(info);
      break;
    case eErrProcessID.BasicProcess:
      isResult = this.ErrBasicProcess(info);
      break;
    }
    return isResult;
  }

  //!< エラー処理初期値
  private bool ErrProcessDefault(AppMenuReqHttpSequencer.sReqInfo info)
  {
    // If the base class handles the error, this handler stops and shows no window of its own.
    if (base.ErrorWork(info) )
    {
      return true;
    }

    string errCode = info.httpInfo.httpSeq.GetErrCode();
    // Only E0310 is typed ProcessMove. Every other code becomes ChangeTitleRoom, which the
    // approval menu's error callback treats as a room change.
    if ( errCode.Equals( aeHttpResult.eCode.E0310.ToString()) )
    {
      this.SetErrorType(eErrTypeID.ProcessMove);
      this.ShowErrWin(1019, OnErrWin , errCode );
    }
    else
    {
      //!< エラー情報表示
      this.SetErrorType(eErrTypeID.ChangeTitleRoom);
      this.ShowErrWin(1901, OnErrWin , errCode );
    }
    return true;
  }

  //!< 基本エラー処理
  private bool ErrBasicProcess(AppMenuReqHttpSequencer.sReqInfo info)
  {
    CheckErrorCommonType( info.httpInfo.httpSeq.GetErrCode() );
    return false;
  }

  private void OnErrWin()
  {
    this.CallbackError();
  }
}
