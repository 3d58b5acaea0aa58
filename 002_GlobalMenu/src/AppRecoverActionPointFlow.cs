/*
 * Sends the action point recovery request and routes its result to the callbacks the caller passed
 * in. A success refreshes the global menu's player info, and the two purchase limit codes are
 * marked Before so the shop returns to Action.
 */
using UnityEngine;
using System;

public class AppRecoverActionPointFlow : AppMenuReqHttpSeqFlowBase
{
	public AppRecoverActionPointFlow()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	/// <returns>true：成功／false：失敗</returns>
	public bool Request(AppMonoBehaviourBaseMenuExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuExtend.OnSelectEnd onErr)
	{
		onSuccess 	= onSucc;
		onError 	= onErr;

		AppRecoverActionPointRequest	request;

		request = new AppRecoverActionPointRequest();

		Request(request);

		return	true;
	}

	/// <summary>
	/// エラー処理
	/// </summary>
	/// <param name="info">リクエスト情報.</param>
	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		if (base.ErrorWork(info))
		{
			return true;
		}

		string errCode = info.httpInfo.httpSeq.GetErrCode();

		// ダイヤ購入上限超え.
		if (errCode.Equals(aeHttpResult.eCode.E0921.ToString()))
		{
			// Before is the type the shop's error callback reads to return to Action instead of
			// leaving the menu.
			SetErrorType (eErrTypeID.Before);

			// サーバーエラーウィンドウ.
			ShowErrWin(1229, OnEndErrWinE0921, errCode);
		}
		// 購入可能な最大数を超過.
		else if (errCode.Equals(aeHttpResult.eCode.E0922.ToString()))
		{
			SetErrorType (eErrTypeID.Before);

			// サーバーエラーウィンドウ.
			ShowErrWin(1227, OnEndErrWinE0922, errCode);
		}
		else
		{
			// サーバーエラーウィンドウ.
			ShowErrInvalidWin(OnEndErrWinInvalid, errCode);
		}

		return	true;
	}

	/// <summary>
	/// Refreshes the player info shown in the global menu after a successful recovery.
	/// </summary>
	protected override void OnSuccess()
	{
		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
	}
	
	/// <summary>
	/// エラー窓終了.
	/// </summary>
	private void OnEndErrWinE0921()
	{
		CallbackError();
	}

	private void OnEndErrWinE0922()
	{
		CallbackError();
	}
}
