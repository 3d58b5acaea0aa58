/*
 * Base for menu flows that run one HTTP, purchase or purchase-open request through
 * AppMenuReqHttpSequencer and report the result to a callback. A Request method sets the status to
 * WaitRequest, clears the error type, can block input with the Http front filter, and stores the
 * handle the sequencer returns. When the sequencer calls the matching OnEnd method, that method
 * lifts the filter, fetches the result by that handle and routes it to OnSuccess then onSuccess,
 * or to an ErrorWork method then onError. m_errType records which error case happened, and
 * ExeErrorAfter later turns it into a room change.
 */
using UnityEngine;


/// <summary>
/// フロー処理の元になるもの
/// 通信制御は全て行う
/// </summary>
public class AppMenuReqHttpSeqFlowBase : BehaviourAppBase
{
	/// <summary>
	/// Non is set when a request starts, Normal is the default for an unrecognized error code,
	/// Invalid is set by ShowErrInvalidWin, and ChangeTitleRoom, Maintenance and DiskFull come from
	/// known error codes; other values can only come through SetErrorType.
	/// </summary>
	public enum eErrTypeID
	{
		Non = 0,
		Invalid,
		Normal,
		ChangeTitleRoom,
		Before,
		Nothing,
		ProcessMove,
		Maintenance,
		DiskFull,
	}

	/// <summary>
	/// A request moves from WaitRequest to RequestComp, then to Success or Error; Invalid means no
	/// request has started since InitStatus.
	/// </summary>
	public enum eStatusID {
		Invalid = 0,
		WaitRequest,
		RequestComp,
		Success,
		Error,
	}

	// 正常終了時callback
	protected AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd 	onSuccess = null;

	// エラー終了時callback
	protected AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd 	onError	= null;

	// 通信info
	protected AppMenuReqHttpSequencer.sReqInfo m_requestInfo;

	protected eErrTypeID m_errType = eErrTypeID.Non;

	/// <summary>
	/// This holds int.MaxValue until the first Request call stores the sequencer's handle; the
	/// OnEnd methods use it to look up the result.
	/// </summary>
	protected int m_reqHandle = int.MaxValue;

	public virtual void Release()
	{
	}

	protected void InitStatus() {
		SetRno((int)eStatusID.Invalid);
	}

	// 正常終了
	protected void CallbackSuccess()
	{
		// The status is set before the callback so that IsSuccess already returns true inside
		// onSuccess.
		SetRno((int)eStatusID.Success);
		if( AppUIHelper.IsActiveDelegate( onSuccess ) )
		{
			onSuccess( this );
		}
	}

	// エラー終了
	protected void CallbackError()
	{
		SetRno((int)eStatusID.Error);
		if( AppUIHelper.IsActiveDelegate( onError ) )
		{
			onError( this );
		}
	}

	// エラー後のリスタート処理を確認する
	protected bool CheckErrorCommonType( string err ) {

		// 初期化
		m_errType = eErrTypeID.Normal;

		// タイトルからやり直し
		if( err == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() ) {
			m_errType = eErrTypeID.ChangeTitleRoom;
			return true;
		}

		// メンテナンス
		if( err == aeHttpResult.eCode.N0001.ToString() ) {
			m_errType = eErrTypeID.Maintenance;
			return true;
		}

		// ディスク容量不足
		if( err == aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString() ) {
			m_errType = eErrTypeID.DiskFull;
			return true;
		}

		// Any other code, including the empty string, leaves m_errType at Normal and returns
		// false, so the caller finishes through CallbackError.
		return false;
	}

	protected void SetErrorType( eErrTypeID id ) {
		m_errType = id;
	}

	public AppMenuReqHttpSequencer.sReqInfo GetRequestInfo() {
		return m_requestInfo;
	}

	public eErrTypeID GetErrorType() {
		return m_errType;
	}
	
	/// <summary>
	/// This is true for every eStatusID except Invalid, so it stays true after the request finishes
	/// until InitStatus resets it.
	/// </summary>
	public bool IsRequest() {
		switch (m_rno0) {
		case (int)eStatusID.WaitRequest:
		case (int)eStatusID.RequestComp:
		case (int)eStatusID.Success:
		case (int)eStatusID.Error:
			return true;
		default:
			return false;
		}
	}

	public bool IsNowRequest() {
		return m_rno0 == (int)eStatusID.WaitRequest;
	}

	public bool IsSuccess() {
		return m_rno0 == (int)eStatusID.Success;
	}

	// @@@ 通信制御 @@@ ↓

	/// <summary>
	/// 通常のリクエスト
	/// </summary>
	/// <param name="req"></param>
	/// <param name="type"></param>
	/// <param name="isFilter"></param>
	/// <param name="forceTrans"></param>
	protected void Request(AppHttpRequestBase req, AppHttpSequencer.eSequenceType type = AppHttpSequencer.eSequenceType.Default, bool isFilter = true, bool forceTrans = true) {
		// The status and error type are reset first so that checks made before the sequencer
		// answers see a request in progress with no stale error.
		SetRno((int)eStatusID.WaitRequest);
		SetErrorType(eErrTypeID.Non);

        //通信時に入力をブロックする
        if (isFilter)
        {
            GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
        }
		// OnEndRequest is passed as the completion callback and reads the result back by this
		// handle.
		m_reqHandle = AppMenuReqHttpSequencer.Instance().Request( req, type, OnEndRequest, forceTrans );
	}

	/// <summary>
	/// 購入情報付きリクエスト ( Amazonなど )
	/// </summary>
	/// <param name="productKey"> 購入アイテムキー </param>
	/// <param name="isFilter"></param>
	/// <param name="forceTrans"></param>
	protected void RequestPurchase(string productKey, bool isFilter = true, bool forceTrans = true) {
		SetRno((int)eStatusID.WaitRequest);
		SetErrorType(eErrTypeID.Non);
		
		//通信時に入力をブロックする
		if (isFilter)
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
		m_reqHandle = AppMenuReqHttpSequencer.Instance().RequestPurchase( productKey, OnEndPurchaseRequest, forceTrans );
	}

	/// <summary>
	/// リクエストオープン
	/// </summary>
	/// <param name="isFilter"></param>
	/// <param name="forceTrans"></param>
	protected void RequestPurchaseOpen( bool isFilter = true, bool forceTrans = true ) {
		SetRno((int)eStatusID.WaitRequest);
		SetErrorType(eErrTypeID.Non);

		//通信時に入力をブロックする
		if (isFilter)
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
		m_reqHandle = AppMenuReqHttpSequencer.Instance().RequestPurchaseOpen( OnEndPurchaseOpenRequest, forceTrans );
	}

	// エラー終了時
	protected virtual bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info) {

		SetRno((int)eStatusID.Error);

 		// If there is no sequence object, the error code is empty and the invalid-error window
 		// path is taken.
 		string err = info.httpInfo.httpSeq != null ? info.httpInfo.httpSeq.GetErrCode() : string.Empty;

		// エラーレスポンスなし
		if ( info.httpInfo.httpSeq == null ) {
			// This returns true, but CallbackError is delayed until the window's OK button runs
			// OnEndErrWinInvalid.
			ShowErrInvalidWin(OnEndErrWinInvalid);
		}
		// エラーレスポンスあり
		else {

			// 共通エラー判定
			if(CheckErrorCommonType(err)) {
				// Known codes end the flow here and return true, so OnEndRequest does not call
				// CallbackError a second time.
				CallbackError();
			} else {
				return false;
			}
		}

		return true;
	}

	// 通信終了処理
	protected virtual void OnEndRequest() {

		// The Http filter is hidden in every outcome, before the result is checked.
		SetRno((int)eStatusID.RequestComp);

        //通信終了後フィルターを解除
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

        // 通信結果取得
		if ( AppMenuReqHttpSequencer.Instance().GetRequestInfo( m_reqHandle, out m_requestInfo ) ) {

			if (!m_requestInfo.httpInfo.httpSeq.IsError()) {
				OnSuccess();

				// OnSuccess may change the status, for example by starting another Request, which
				// sets WaitRequest; success is only reported if it is still RequestComp.
				if (m_rno0 == (int)eStatusID.RequestComp) {
					// 成功
					CallbackSuccess();
				}

			} else {
				// 失敗
				if (!ErrorWork(m_requestInfo)) {

					// エラー処理
					CallbackError();
				}
			}
		} else {
			// When the handle yields no result, the cleared info is handed to ErrorWork as a
			// failed request.
			m_requestInfo.Clear();

			// 失敗
			if (!ErrorWork(m_requestInfo)) {

				// エラー処理
				CallbackError();
			}
		}
	}

	// エラー終了時
	protected virtual bool ErrorWorkPurchase(AppMenuReqHttpSequencer.sReqInfo info) {

		SetRno((int)eStatusID.Error);

 		// This follows ErrorWork, but it reads the purchase product response instead of the HTTP
 		// sequence.
 		string err = info.purchaseInfo.productInfo.menuPur != null ? info.purchaseInfo.productInfo.menuPur.GetErrCode() : string.Empty;

		// エラーレスポンスなし
		if ( info.purchaseInfo.productInfo.menuPur == null ) {
			ShowErrInvalidWin(OnEndErrWinInvalid);
		}
		// エラーレスポンスあり
		else {

			// 共通エラー判定
			if(CheckErrorCommonType(err)) {
				CallbackError();
			} else {
				return false;
			}
		}

		return true;
	}

	// 通信終了処理
	protected virtual void OnEndPurchaseRequest() {

		SetRno((int)eStatusID.RequestComp);

        //通信終了後フィルターを解除
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

        // 通信結果取得
		if ( AppMenuReqHttpSequencer.Instance().GetRequestInfo( m_reqHandle, out m_requestInfo ) ) {

			// Purchase completion follows the same success and failure routing as OnEndRequest,
			// with ErrorWorkPurchase handling failures.
			if (!m_requestInfo.purchaseInfo.productInfo.menuPur.IsError()) {

				OnSuccess();

				if (m_rno0 == (int)eStatusID.RequestComp) {
					// 成功
					CallbackSuccess();
				}

			} else {
				// 失敗
				if (!ErrorWorkPurchase(m_requestInfo)) {

					// エラー処理
					CallbackError();
				}
			}
		} else {
			m_requestInfo.Clear();

			// 失敗
			if (!ErrorWorkPurchase(m_requestInfo)) {

				// エラー処理
				CallbackError();
			}
		}
	}

	// エラー終了時
	protected virtual bool ErrorWorkPurchaseOpen(AppMenuReqHttpSequencer.sReqInfo info) {

		SetRno((int)eStatusID.Error);

 		string err = info.purchaseInfo.openInfo.menuOpen != null ? info.purchaseInfo.openInfo.menuOpen.GetErrCode() : string.Empty;

		// エラーレスポンスなし
		if ( info.purchaseInfo.openInfo.menuOpen == null ) {
			ShowErrInvalidWin(OnEndErrWinInvalid);
		}
		// エラーレスポンスあり
		else {

			// 共通エラー判定
			if(CheckErrorCommonType(err)) {
				CallbackError();
			} else {
				return false;
			}
		}

		return true;
	}

	// 通信終了処理
	protected virtual void OnEndPurchaseOpenRequest() {

		SetRno((int)eStatusID.RequestComp);

        //通信終了後フィルターを解除
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

        // 通信結果取得
		if ( AppMenuReqHttpSequencer.Instance().GetRequestInfo( m_reqHandle, out m_requestInfo ) ) {

			// Purchase-open completion checks the open response and sends failures to
			// ErrorWorkPurchaseOpen.
			if (!m_requestInfo.purchaseInfo.openInfo.menuOpen.IsError()) {

				OnSuccess();

				if (m_rno0 == (int)eStatusID.RequestComp) {
					// 成功
					CallbackSuccess();
				}
			} else {
				// 失敗
				if (!ErrorWorkPurchaseOpen(m_requestInfo)) {

					// エラー処理
					CallbackError();
				}
			}
		} else {
			m_requestInfo.Clear();

			// 失敗
			if (!ErrorWorkPurchaseOpen(m_requestInfo)) {

				// エラー処理
				CallbackError();
			}
		}
	}

	// @@@ 通信制御 @@@ ↑

	// 通信成功
	protected virtual void OnSuccess() {
	}

	// 個別処理用
	// 不正エラーウィンドウ終了
	protected virtual void OnEndErrWinInvalid() {
		// The invalid-error window's OK button reaches this, which is where onError finally fires
		// for responses with no sequence object.
		CallbackError();
	}

	// エラー終了後の処理
	// 処理を行ったらtrue
	// 行わなかったらfalse
	public bool ExeErrorAfter() {
		// Invalid and ChangeTitleRoom lead to the same room; Non, Normal and the other unhandled
		// types return false.
		switch (m_errType) {
		case eErrTypeID.Invalid:
		case eErrTypeID.ChangeTitleRoom:
			// When the loaded level index is 3, no room change happens and the method returns
			// false.
			if (!(UnityEngine.Application.loadedLevel == 3)) {
				aeRoomManager.GetInstance().ChangeRoom(24);
				return true;
			}
			break;
		case eErrTypeID.Maintenance:
			if (!(UnityEngine.Application.loadedLevel == 3)) {
				aeRoomManager.GetInstance().ChangeRoom(21);
				return true;
			}
			break;
		case eErrTypeID.DiskFull:
			if (!(UnityEngine.Application.loadedLevel == 3)) {
				aeRoomManager.GetInstance().ChangeRoom(26);
				return true;
			}
			break;

		default:
			break;
		}
		return false;
	}

	// 文字列取得系

	// 不正エラーメッセージ文字列取得
	private string GetInvalidErrString(string errCode) {
		// The localized message 1901 is used as a format string with errCode as its argument; the
		// default empty errCode fills it with nothing.
		return string.Format(AppLocalize.GetInstance().GetMsg(1901), errCode);
	}

	// 無指定エラー文字列取得
	protected string GetErrString(int msgId, string errCode) {
		return string.Format(AppLocalize.GetInstance().GetMsg(msgId), errCode);
	}

	// 不正エラーウィンドウ表示
	protected void ShowErrInvalidWin(AppMessageBox.stButton.ButtonCallback callback, string errCode = "")
	{
		// The error type is set to Invalid before the window opens, so ExeErrorAfter will choose
		// the Invalid room change.
		SetErrorType(eErrTypeID.Invalid);

		AppMessageBox.ShowOK(
			string.Empty,
			GetInvalidErrString(errCode),
			new AppMessageBox.stButton( callback, AppMessageBox.stButton.eType.OK, false ),
			new AppMessageBox.stBoxState("ScaleStart", true) );
	}

	// 無指定エラーウィンドウ表示
	protected void ShowErrWin(int msgId, AppMessageBox.stButton.ButtonCallback callback, string errCode = "")
	{
		// Unlike ShowErrInvalidWin, this leaves m_errType unchanged and takes its message id from
		// the caller.
		AppMessageBox.ShowOK(
			string.Empty,
			GetErrString(msgId, errCode),
			new AppMessageBox.stButton( callback, AppMessageBox.stButton.eType.OK, false ),
			new AppMessageBox.stBoxState("ScaleStart", true) );
	}
}
