/*
 * Sets or clears the favourite flag of one or more units in a single request handled by the base
 * class's HTTP flow. Request with a single entry forwards a one-element array to the array
 * overload, which checks its input, keeps onSucc and onErr, adds every unit with its flag and
 * starts the request. In ErrorWork the base handler goes first. The two favourite errors get
 * ShowErrWin with 1901 and then the error callback, and other codes get the invalid-error window.
 */
using System;
using UnityEngine;

/**
 *	@class	AppMenuSetCharFavoriteFlagFlow
 *	@brief	ユニットのお気に入りフラグを設定
 */
public class AppMenuSetCharFavoriteFlagFlow :
	AppMenuReqHttpSeqFlowBase
{
	public struct sReqUnitInfo
	{
		public AppUnitUserData unitData;
		public bool flag;
	}

	/* constructor */
	public AppMenuSetCharFavoriteFlagFlow ()
	{}

	/**
	 *	リクエスト
	 */
	public bool Request (AppMenuSetCharFavoriteFlagFlow.sReqUnitInfo reqInfo,
		AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc,
		AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
	{
		AppMenuSetCharFavoriteFlagFlow.sReqUnitInfo[] array = new AppMenuSetCharFavoriteFlagFlow.sReqUnitInfo[1];
		array[0] = reqInfo;
		return this.Request (array, onSucc, onErr);
	}
	
	/**
	 *	リクエスト
	 */
	public bool Request (AppMenuSetCharFavoriteFlagFlow.sReqUnitInfo[] reqInfoArray,
		AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc,
		AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
	{
		// 引数のユニットリストのチェック
		if(null == reqInfoArray || 0 == reqInfoArray.Length)
		{
			throw new System.ApplicationException();
		}
		
		this.onSuccess = onSucc;
		this.onError = onErr;
		
		AppSetCharacterFavoriteFlag reqData = new AppSetCharacterFavoriteFlag();
		for (int idx=0; idx<reqInfoArray.Length; ++idx)
		{
			if(null == reqInfoArray[idx].unitData)
			{
				// Any null unit throws, but only after onSuccess and onError were set and earlier
				// units added.
				throw new System.ApplicationException();
			}
			reqData.AddUserUnit(reqInfoArray[idx].unitData, reqInfoArray[idx].flag);
		}
		
		this.Request(reqData, AppHttpSequencer.eSequenceType.Default, true, true);
		return true;
	}

	/**
	 *	エラー応答処理
	 */
	protected override bool ErrorWork (AppMenuReqHttpSequencer.sReqInfo info)
	{
		// 基本のエラー処理へ
		if(true == base.ErrorWork(info))
		{
			return true;
		}
		
		// 個別エラー処理
		string errCode = info.httpInfo.httpSeq.GetErrCode();
		if(errCode.Equals(aeHttpResult.eCode.E0458.ToString()))
		{
			// おきにいりＯＦＦエラー
			this.ShowErrWin(1901, OnEndErrWinE0458, errCode);
		}
		else if(errCode.Equals(aeHttpResult.eCode.E0459.ToString()))
		{
			// おきにいりＯＮエラー
			this.ShowErrWin(1901, OnEndErrWinE0459, errCode);
		}
		else
		{
			// それ以外のエラー
			this.ShowErrInvalidWin(this.OnEndErrWinInvalid, errCode);
		}
		return true;
	}
	private void OnEndErrWinE0458()
	{
		// Both favourite errors end the same way, through CallbackError once ShowErrWin invokes
		// the handler.
		this.CallbackError();
	}
	private void OnEndErrWinE0459()
	{
		this.CallbackError();
	}
}
