/// <summary>
/// Fetches the support list through the HTTP sequence. Request stores the success and error
/// callbacks and queues a get-support-list request, and ErrorWork shows an error window for
/// failures the base class does not handle.
/// </summary>
public class AppMenuReqQuestSupportFlow : AppMenuReqHttpSeqFlowBase {
    //--------------------------------------------------------------------------
    /*!
    @brief	タスク開始
    @param[in]	on_end_success	成功したら呼ばれる関数
    @param[in]	on_end_error	失敗したら呼ばれる関数
    */
    //--------------------------------------------------------------------------
    public bool Request(AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
    {

        // The callbacks are stored before the request is queued.
        onSuccess = onSucc;
        onError = onErr;

        AppGetSupportListRequest support_list_req = new AppGetSupportListRequest();

        // リクエスト生成
        Request(support_list_req, AppHttpSequencer.eSequenceType.Default);
        // Always returns true.
        return true;
    }
    
    //-------------------------------------------------------------------------------
    //! エラー時の処理を行います。
    //! 
    //! @param  info    リクエスト情報
    //! @return 処理を行った場合はtrueが返ります。通常処理は行われません。
    //!
    override protected bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info){
        // The base handling runs first; if it handled the error, nothing more is done here.
        bool is_base_result = base.ErrorWork(info);
        if( is_base_result != false ){
            return true;
        }

        // The sequencer's error code goes to the invalid-error window. The method returns true
        // either way, so default error handling does not follow.
        string old_string = info.httpInfo.httpSeq.GetErrCode();

        ShowErrInvalidWin(OnEndErrWinInvalid, old_string);
        return true;
    }
}
