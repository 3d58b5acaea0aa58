/*
 * Runs a product purchase through AppPurchaseManager.PurchaseProduct and reports its outcome with
 * the same status handling as the other request bases. Request passes the product key and this
 * object as the callback. PurchaseProductDone receives the result and replaces a null or empty
 * one, and it diverts a maintenance result to a room change when forceTrans is set. Otherwise it
 * sets Success or Error and calls the stored end callback, or without one may return to the title
 * room.
 */
using UnityEngine;

public class AppMenuPurchasePurchaseProductBase : AppMenuNetRequestBase, AppPurchasePurchaseProductCallback {

	protected bool m_isForceTrans;

	/// <summary>
	/// リクエスト処理.
	/// </summary>
	public bool Request( string productKey, AppMenuNetRequestBase.OnRequestEnd prg, bool forceTrans = true ) {

		this.m_error		= null;
		this.m_reqData		= null;
		this.m_prg			= prg;
		this.m_isForceTrans = forceTrans;

		// The third argument is passed as true on every call; the status is NowRequest only when
		// the manager accepts the purchase.
		if( AppPurchaseManager.GetInstance().PurchaseProduct( this, productKey, true ) ) {
			this.m_status = eStatusID.NowRequest;
		} else {
			this.m_status = eStatusID.Invalid;
		}

		return this.m_status == eStatusID.NowRequest;
	}

	public virtual void PurchaseProductDone( string error, object data ) {
		this.m_error	= error;
		this.m_reqData	= data;

		// Null or empty becomes INNER_RES_TO_TITLE, so the Substring below always has a character
		// and NoCallbackError can route to the title.
		if( ( this.m_error == null ) || ( this.m_error == string.Empty ) ) {
			this.m_error = aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString();
			aeDebug.Warning( "通信リザルトが不正" );
		}

		// Maintenance returns early with m_status still NowRequest and no end callback.
		if( this.m_error.Equals( aeHttpResult.eCode.N0001.ToString() ) && this.m_isForceTrans ) {
			this.TransMaintenance();
			return;
		}

		// Because IsSuccess always defers to the base's false, only results beginning with S
		// succeed and every other code becomes an error.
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

		if ( this.m_error.Equals(aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString()) && this.m_isForceTrans) {
			TransTitle();
			return;
		}
	}

	private void TransMaintenance() {
		// Room changes are skipped while loadedLevel is 3.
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
