/*
 * Requests the product list from the server, sending the player's birth date, and turns server
 * error codes into error types and error windows.
 */
using UnityEngine;
using System;

public class AppProductListFlow : AppMenuReqHttpSeqFlowBase
{

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppProductListFlow()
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

		AppBuyBusinessFlow.sAgeInfo info;

		info = new AppBuyBusinessFlow.sAgeInfo();

		// The birth date comes from local data and is formatted by sAgeInfo.GetStr, with
		// string.Empty passed as the argument.
		info.Set(AppLocalDataContainer.GetInstance().GetBarthDay());

		AppProductListRequest	request;

		request = new AppProductListRequest();

		request.SetBirthDate(info.GetStr(string.Empty));

		if (Application.loadedLevel != 3)
		{
			Request(request);
		}
		else
		{
			Request(request);
		}

		return	true;
	}

	/// <summary>
	/// エラー処理
	/// </summary>
	/// <param name="info">リクエスト情報.</param>
	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		// The base handles common errors first, and its true result skips the codes below.
		if (base.ErrorWork(info))
		{
			return true;
		}

		string errCode = info.httpInfo.httpSeq.GetErrCode();

		
		// MDB保有プレート不正.
		if (errCode.Equals(aeHttpResult.eCode.E0900.ToString()))
		{
			// E0900 calls the error callback at once with no window; E0901 and E0902 call it only
			// after their window closes.
			SetErrorType(eErrTypeID.Nothing);

			CallbackError();
		}
		// 市場未取得.
		else if (errCode.Equals(aeHttpResult.eCode.E0901.ToString()))
		{
			SetErrorType(eErrTypeID.ChangeTitleRoom);

			// サーバーエラーウィンドウ.
			ShowErrWin(1901, OnEndErrWin, errCode);
		}
		// データ取得失敗.
		else if (errCode.Equals(aeHttpResult.eCode.E0902.ToString()))
		{
			SetErrorType(eErrTypeID.ChangeTitleRoom);

			// サーバーエラーウィンドウ.
			ShowErrWin(1901, OnEndErrWin, errCode);
		}
		else
		{
			// サーバーエラーウィンドウ.
			ShowErrInvalidWin(OnEndErrWinInvalid, errCode);
		}

		// Every branch returns true, marking the error as handled here.
		return	true;
	}
	
	/// <summary>
	/// エラー窓終了.
	/// </summary>
	private void OnEndErrWin()
	{
		CallbackError();
	}
}
