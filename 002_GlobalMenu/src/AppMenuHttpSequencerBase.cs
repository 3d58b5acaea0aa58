/*
 * Starts a request through the AppHttpSequencer singleton and turns the string result reported
 * back into a status that callers read through the base class getters. Request clears the previous
 * result, stores the end callback and force-transition flag, then passes this object to the
 * sequencer as its callback. RequestDone is the completion path: it replaces an empty result, may
 * change room instead of finishing, sets Success or Error, and then invokes the stored callback.
 * The status and result code live in base class fields, so they only mean something after
 * RequestDone has run.
 */
using UnityEngine;

/// <summary>
/// @class AppMenuHttpSequencerBase
/// @brief シーケンサーを使った通信の処理を共通化したもの.
/// ---------------------------------------------------------
/// -----使用手順-----
///<code>
///	control.Request( REQ, TYPE, callback );	で通信依頼.
///
///	通信終了したら
///	this.RequestDone();
///	が呼び出される.
///</code>
/// ---------------------------------------------------------
/// </summary>
public class AppMenuHttpSequencerBase : AppMenuNetRequestBase, AppHttpSequencerCallback {
	
	/// <summary>
	/// When true, maintenance, disk-full and back-to-title results change the room instead of
	/// finishing normally; Request sets it on every call, defaulting to true.
	/// </summary>
	protected bool m_isForceTrans;

	/// <summary>
	/// リクエスト処理.
	/// </summary>
	public bool Request( AppHttpRequestBase request, AppHttpSequencer.eSequenceType type, AppMenuNetRequestBase.OnRequestEnd prg = null, bool forceTrans = true ) {

		// Clearing the old result first keeps GetReceiveMes and GetRequestData from returning the
		// previous request's values while this one is pending.
		this.m_error		= null;
		this.m_reqData		= null;
		this.m_prg			= prg;
		this.m_isForceTrans	= forceTrans;

		this.m_httpSeqType = type;
		
		// The status becomes NowRequest only when the sequencer accepts the start; otherwise it is
		// Invalid and false is returned.
		if( AppHttpSequencer.GetInstance().RequestStart( this, request, type ) ) {
			this.m_status = eStatusID.NowRequest;
		} else {
			this.m_status = eStatusID.Invalid;
		}

		return this.m_status == eStatusID.NowRequest;
	}

	/// <summary>
	/// AppHttpSequencer の通信終了コールバック.
	/// </summary>
	/// <param name="error"> Error. </param>
	public virtual void RequestCallback( AppHttpSequencer.eCallbackType cb_type, string error, object data ) {}

	/// <summary>
	/// Request done.
	/// </summary>
	/// <param name="error"> Error. </param>
	public virtual void RequestDone( string error, object data ) {
		this.m_error	= error;
		this.m_reqData	= data;
		
		// A null or empty result is treated as INNER_RES_TO_TITLE, so the Substring call below
		// always has at least one character to read.
		if( ( this.m_error == null ) || ( this.m_error == string.Empty ) ) {
			this.m_error = aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString();
			aeDebug.Warning( "通信リザルトが不正" );
		}

        // On a maintenance code the method returns early, leaving the status at NowRequest without
        // invoking the end callback.
        if ( this.m_error.Equals( aeHttpResult.eCode.N0001.ToString() ) && this.m_isForceTrans ) {
            TransMaintenance();
            return;
        }
		if( this.m_error.Equals( aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString() ) && this.m_isForceTrans ) {
			TransDiskFull();
			return;
		}

		// Any result starting with S counts as success, as do the codes IsSuccess accepts; for
		// example E1208 fails the prefix test but succeeds through IsSuccess, while an unlisted E
		// code becomes Error.
		if( this.m_error.Substring( 0, 1 ).Equals( "S" ) || IsSuccess( this.m_error ) ) {
			this.m_status = eStatusID.Success;
		} else {
			this.m_status = eStatusID.Error;
		}

		// The status is set before the callback runs, so the callback can read IsError and
		// GetErrCode.
		if( this.m_prg != null ) {
			this.m_prg();
		} else {
			//コールバックが帰ってこない場合の処理
			NoCallbackError();
		}
	}

	/// <summary>
	/// Is success.
	/// </summary>
	/// <returns> true </returns>
	/// <returns> false </returns>
	/// <param name="result_code"> Result_code. </param>
	protected override bool IsSuccess( string result_code ) {
		// These six codes count as success here; anything else falls through to the base check,
		// which returns false.
		if( result_code == aeHttpResult.eCode.N9110.ToString()	||
			result_code == aeHttpResult.eCode.N9111.ToString()	||
			result_code == aeHttpResult.eCode.N9120.ToString()	||
			result_code == aeHttpResult.eCode.N9121.ToString()	||
			result_code == aeHttpResult.eCode.E1208.ToString()  ||
            result_code == aeHttpResult.eCode.E1420.ToString() 
			) {
			return true;
		}

		return base.IsSuccess( result_code );
	}


	/// <summary>
	/// 通信終了コールバックがNULL
	/// </summary>
	private void NoCallbackError() {

		// Reached only without an end callback; the title transition happens only for
		// INNER_RES_TO_TITLE, which includes a result that arrived null or empty.
		if ( this.m_error.Equals(aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString()) && this.m_isForceTrans) {
			TransTitle();
			return;
		}
    }
    private void TransMaintenance() {
        // Each room change is skipped while Application.loadedLevel is 3.
        if (Application.loadedLevel != 3) {
            aeRoomManager.GetInstance().ChangeRoom(21);
        }
    }
	private void TransDiskFull() {
		if( Application.loadedLevel != 3 ) {
			aeRoomManager.GetInstance().ChangeRoom( 26 );
		}
	}
    private void TransTitle() {
            if (Application.loadedLevel != 3) {
            aeRoomManager.GetInstance().ChangeRoom(24);
        }
    }
}
