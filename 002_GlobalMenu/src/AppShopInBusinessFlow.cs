/*
 * Singleton that opens the purchase system before diamonds can be bought. Open refuses while the
 * base flow is at step 1, while the system is already open or while diamond buying is unavailable;
 * otherwise it stores the callbacks and starts the open request through the base class. IsOpen
 * refreshes the static status from AppPurchaseManager and is called from each entry point. Open
 * errors are mapped by code to messages and the error callback, and on success in scene index 1 a
 * popup lists purchases still in progress, whose OK button runs the success callback.
 */
using UnityEngine;
using GlobalMenu;
using System.Collections.Generic;

public class AppShopInBusinessFlow : AppMenuReqHttpSeqFlowBase {
	public enum eStatus
	{
		Close = 0,
		Open = 1,
	}
	private static AppShopInBusinessFlow m_instance;
	/// <summary>
	/// Static and set to Close only when the instance is first created; afterwards only IsOpen and
	/// Close change it.
	/// </summary>
	private static eStatus m_status;
	private bool m_isShowErr;
	private AppShopInBusinessFlow(){}

	public static AppShopInBusinessFlow Instance(){
		if( m_instance == null ){
			m_instance = new AppShopInBusinessFlow();
			m_status = eStatus.Close;
		}
		return m_instance;
	}

	/// <summary>
	/// Resets the base flow state, then syncs the status from the purchase manager.
	/// </summary>
	public void Initialize(){
		InitStatus();
		IsOpen();
	}

	/// <summary>
	/// Returns false without sending anything when a guard fails, and true once the open request is
	/// issued. isShowErr false makes the error paths skip message windows where they can.
	/// </summary>
	public bool Open( AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr,bool isShowErr = true ){
		if( m_rno0 == 1 ){ return false; }

		if( IsOpen() ){ return false; }

		if( !IsService() ){ return false; }

		onSuccess = onSucc;
		onError = onErr;
		m_isShowErr = isShowErr;


		RequestPurchaseOpen(true, false);

		return true;
	}

	public bool Close(){
		// Closes the purchase manager and marks the status closed regardless of its result; always
		// returns true.
		AppPurchaseManager.GetInstance().Close();
		m_status = eStatus.Close;
		
		return true;
	}

	/// <summary>
	/// Status is refreshed first. Codes are handled here only when the base handler returns false;
	/// E0914 goes straight to the error callback without a window, and the method always reports
	/// the error as handled.
	/// </summary>
	protected override bool ErrorWorkPurchaseOpen(AppMenuReqHttpSequencer.sReqInfo info){
		IsOpen();
		if( !base.ErrorWorkPurchaseOpen(info) ){
			string menuErrc = info.purchaseInfo.openInfo.menuOpen.GetErrCode();
			//PurchaseManagerなどで発生するエラー
			if( menuErrc.Equals(aeHttpResult.eCode.INNER_RES_PURCHASE_OPEN_FAILED.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1230, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail());
			}
			//課金システムの E0910 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0910.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail());
			}
			//課金システムの E0911 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0911.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail());
			}
			//課金システムの E0912 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0912.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail());
			}
			//課金システムの E0913 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0913.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail());
			}
			//課金システムの E0914 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0914.ToString()) ){
				SetErrorType(eErrTypeID.ProcessMove);
				CallbackError();
			}
			//課金システムの E0915 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0915.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail());
			}
			//課金システムの E0916 エラー
			else if( menuErrc.Equals(aeHttpResult.eCode.E0916.ToString()) ){
				SetErrorType(eErrTypeID.Before);
				ShowErrWindow(1231, OnEndErrWindow, menuErrc, AppPurchaseManager.GetInstance().GetErrorDetail());
			}	
			//上記では認識できないエラー
			else{
				// Unrecognised codes show the invalid-error window, or with isShowErr false call
				// its end handler directly so the flow still finishes.
				if(m_isShowErr){
					ShowErrInvalidWin( OnEndErrWinInvalid, string.Empty );
				}else{
					OnEndErrWinInvalid();
				}
			}
		}
	
		return true;
	}
	
	//-- メッセージ表示と UIメッセージID指定（エラー番号・エラー詳細込） --
	private void ShowErrWindow(int msgId, AppMessageBox.stButton.ButtonCallback callback, string errCode, string errDetail){
		// With errors suppressed and a live callback, the callback runs at once in place of the
		// window; otherwise the message is formatted with the code as the first argument and an
		// empty string as the second.
		if( !m_isShowErr && AppUIHelper.IsActiveDelegate(callback) ){
			callback();
			return;
		}
		string msg = string.Format(AppLocalize.GetInstance().GetMsg(msgId), errCode, string.Empty);
		AppMessageBox.ShowOK( string.Empty, msg, new AppMessageBox.stButton(callback, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}



	private void CheckPurchasingStatePopup(){
		// Names are joined one per line, e.g. A, B, C become A, newline, B, newline, C; with an
		// empty list no popup is shown.
		List<string> productNameList = AppNetDataContainer.GetInstance().GetPurchasingProductNameList();

		if( productNameList.Count > 0 ){
			string list = productNameList[0];
			for( int i = 1; i < productNameList.Count; i++ ){
				list = list + "\n" + productNameList[i];
			}
			//二重課金の防止をする為、購入中のアイテム一覧をポップで表示する
			string msg = string.Format(AppLocalize.GetInstance().GetMsg(1254), list);
			AppMessageBox.ShowOK( string.Empty, msg, new AppMessageBox.stButton(OnEndPurchasingStateWindow, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
			// Moves the base flow to step 3 while the popup is open; its OK button runs the
			// success callback.
			SetRno(3, 0);
		}
	}

	protected override void OnSuccess(){
		IsOpen();
		// The pending-purchase check only runs while the loaded scene index is 1.
		if( Application.loadedLevel == 1 ){
			CheckPurchasingStatePopup();
		}
	}

	private void OnEndErrWindow(){
		CallbackError();
	}
	
	private void OnEndPurchasingStateWindow(){
		CallbackSuccess();
	}

	/// <summary>
	/// Recomputes the status from the purchase manager on each call and returns whether it is open.
	/// </summary>
	public bool IsOpen(){
		if ( AppPurchaseManager.GetInstance().IsOpened() ){
			m_status = eStatus.Open;
		}else{
			m_status = eStatus.Close;
		}
		return m_status == eStatus.Open;
	}

	public bool IsService(){
		AppServiceAvailable data = AppApplicationManager.GetServiceAvailable();

		return data.IsBuyDiamondEnable();
	}

	public bool IsUseVirtualMoney(){
		AppServiceAvailable data = AppApplicationManager.GetServiceAvailable();

		return data.IsUseDiamondEnable();
	}

	//サービス停止中の表示
	public void ShowServiceEndMes(AppMessageBox.stButton.ButtonCallback prg){
		string msg = string.Empty;
		msg = AppLocalize.GetInstance().GetMsg(1240);
		AppMessageBox.ShowOK( string.Empty, msg, new AppMessageBox.stButton(prg, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart",true));
	}

	public void ShowUnUseVirtualMoney(AppMessageBox.stButton.ButtonCallback prg){
		string msg = string.Empty;
		msg = AppLocalize.GetInstance().GetMsg(1241);
		AppMessageBox.ShowOK( string.Empty, msg, new AppMessageBox.stButton(prg, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart",true));
	}
}
