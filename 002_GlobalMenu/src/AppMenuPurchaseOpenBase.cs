/*
 * Uses the same completion flow as the HTTP sequencer base, but starts through
 * AppPurchaseManager.Open with this object as the callback. Request clears the result and records
 * the end callback. OpenDone then replaces an empty result, changes room on a maintenance code,
 * sets Success or Error, and calls back.
 */
using UnityEngine;

public class AppMenuPurchaseOpenBase : AppMenuNetRequestBase, AppPurchaseOpenCallback {

	protected bool m_isForceTrans;

	public bool Request( AppMenuNetRequestBase.OnRequestEnd prg, bool forceTrans = true ) {

		this.m_error		= null;
		this.m_reqData		= null;
		this.m_prg			= prg;
		this.m_isForceTrans = forceTrans;
		
		// The status is NowRequest only if the purchase manager accepts the open call, and the
		// return value mirrors that.
		if( AppPurchaseManager.GetInstance().Open( this ) ) {
			this.m_status = eStatusID.NowRequest;
		} else {
			this.m_status = eStatusID.Invalid;
		}

		return this.m_status == eStatusID.NowRequest;
	}

	public void OpenDone( string error, object data ) {
		this.m_error	= error;
		this.m_reqData	= data;
		
		// Null or empty is replaced, so the prefix test below always has a character to read.
		if( ( this.m_error == null ) || ( this.m_error == string.Empty ) ) {
			this.m_error = aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString();
			aeDebug.Warning( "通信リザルトが不正" );
		}
		
		// Only the maintenance code ends early here, leaving the status at NowRequest and skipping
		// the end callback.
		if ( this.m_error.Equals(aeHttpResult.eCode.N0001.ToString()) && this.m_isForceTrans) {
			this.TransMaintenance();
			return;
		}
		
		// IsSuccess adds nothing beyond the base, which returns false, so only results beginning
		// with S count as success.
		if( this.m_error.Substring( 0, 1 ).Equals( "S" ) || IsSuccess( this.m_error ) ) {
			this.m_status = eStatusID.Success;
		} else {
			this.m_status = eStatusID.Error;
		}
		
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
		return base.IsSuccess( result_code );
	}

	/// <summary>
	/// 通信終了コールバックがNULL
	/// </summary>
	private void NoCallbackError() {

		// Without an end callback, a title transition happens only for INNER_RES_TO_TITLE when
		// forceTrans was set.
		if ( this.m_error.Equals(aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString()) && this.m_isForceTrans) {
			TransTitle();
			return;
		}
	}

	private void TransMaintenance() {
		if( Application.loadedLevel != 3 ) {
			aeRoomManager.GetInstance().ChangeRoom( 21 );
		}
	}

	private void TransDiskFull() {
		if( Application.loadedLevel != 3 ) {
			aeRoomManager.GetInstance().ChangeRoom( 26 );
		}
	}

	private void TransTitle() {
		if( Application.loadedLevel != 3 ) {
			aeRoomManager.GetInstance().ChangeRoom( 24 );
		}
	}
}
