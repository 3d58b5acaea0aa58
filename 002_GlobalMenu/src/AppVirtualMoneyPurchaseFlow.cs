/*
 * Buys one virtual-money product: Request stores the success and error callbacks and starts a
 * purchase for the product's key through the base flow. ErrorWorkPurchase turns the failure codes
 * the base handler leaves unhandled into message windows that end in the error callback. Unlike
 * the shop-open flow it has no option to suppress error windows.
 */
using UnityEngine;

public class AppVirtualMoneyPurchaseFlow : AppMenuReqHttpSeqFlowBase {
	public AppVirtualMoneyPurchaseFlow(){}

	/// <summary>
	/// data must be non-null; the callbacks are stored before the purchase request starts, and the
	/// method always returns true.
	/// </summary>
	public bool Request( AppProductData data, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr){
		onSuccess = onSucc;
		onError = onErr;

		if (Application.loadedLevel != 3) {
			RequestPurchase (data.GetProductKey (), true, false);
		} else {
			RequestPurchase (data.GetProductKey (), true, false);
		}

		return true;
	}
	

	
	protected override bool ErrorWorkPurchase(AppMenuReqHttpSequencer.sReqInfo info){
		// Codes are mapped only when the base handler returns false, and the method always reports
		// the error as handled.
		if( !base.ErrorWorkPurchase(info) ){
			string menuErrc = info.purchaseInfo.productInfo.menuPur.GetErrCode();
			//課金システム自身が発行したエラー
			if( menuErrc.Equals(aeHttpResult.eCode.INNER_RES_PURCHASE_PURCHASE_PRODUCT_FAILED.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1252, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail() );
			}
			//ユーザーのキャンセルによるエラー
			else if( menuErrc.Equals(aeHttpResult.eCode.INNER_RES_PURCHASE_PURCHASE_PRODUCT_CANCELLED.ToString()) ){
				// A user cancel goes straight to the error callback with no window.
				SetErrorType(eErrTypeID.Before);
				CallbackError();
			}
			//課金システムの E0910 
			//ここから下は全部おなじ
			else if( menuErrc.Equals(aeHttpResult.eCode.E0910.ToString()) ){
				// E0910 through E0916 all show message 1231 with the code; only
				// INNER_RES_PURCHASE_PURCHASE_PRODUCT_FAILED uses 1252.
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail() );
			}
			//課金システムの E0911 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0911.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail() );
			}
			//課金システムの E0912 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0912.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail() );
			}
			//課金システムの E0913 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0913.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail() );
			}
			//課金システムの E0914 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0914.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail() );
			}
			//課金システムの E0915 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0915.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail() );
			}
			//課金システムの E0916 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0916.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail() );
			}
			//それ以外
			else{
				// Any other code shows the invalid-error window.
				ShowErrInvalidWin( OnEndErrWinInvalid, string.Empty );
			}
		}
		
		return true;
	}
	
	//-- メッセージ表示と UIメッセージID指定（エラー番号・エラー詳細込） --
	private void ShowErrWindow(int msgId, AppMessageBox.stButton.ButtonCallback callback, string errCode, string errDetail){
		// Always shows the window; its OK button runs callback, which from this class is
		// OnEndErrWindow and so ends in CallbackError.
		string msg = string.Format(AppLocalize.GetInstance().GetMsg(msgId), errCode, string.Empty);
		AppMessageBox.ShowOK( string.Empty, msg, new AppMessageBox.stButton(callback, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}
	
	private void OnEndErrWindow(){
		CallbackError();
	}
}
