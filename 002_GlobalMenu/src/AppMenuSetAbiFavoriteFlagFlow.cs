/*
 * Sends one request that sets or clears the favourite flag of one or more abilities, through the
 * HTTP flow of its base class. The single-item Request wraps its argument in a one-element array.
 * The array form stores the success and error callbacks, adds each ability with its flag, then
 * starts the request. ErrorWork lets the base handle errors first, then calls ShowErrWin with 1901
 * for the two favourite errors and shows an invalid-error window for anything else.
 */
using System;
using UnityEngine;

/**
 *	@class	AppMenuSetAbiFavoriteFlagFlow
 *	@brief	能力のお気に入りフラグを設定
 */
public class AppMenuSetAbiFavoriteFlagFlow :
	AppMenuReqHttpSeqFlowBase
{
	public struct sReqAbiInfo
	{
		public AppAbilityUserData abiData;
		public bool flag;
	}
	
	/* constructor */
	public AppMenuSetAbiFavoriteFlagFlow()
	{}

	/**
	 *	リクエスト
	 */
	public bool Request (AppMenuSetAbiFavoriteFlagFlow.sReqAbiInfo reqInfo,
		AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd OnSucc,
		AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd OnErr)
	{
		AppMenuSetAbiFavoriteFlagFlow.sReqAbiInfo[] array = new AppMenuSetAbiFavoriteFlagFlow.sReqAbiInfo[1];
		array[0] = reqInfo;
		return this.Request (array, OnSucc, OnErr);
	}
	
	/**
	 *	リクエスト
	 */
	public bool Request (AppMenuSetAbiFavoriteFlagFlow.sReqAbiInfo[] reqInfoArray,
		AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc,
		AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
	{
		// 引数のユニットリストのチェック
		if(null == reqInfoArray || 0 == reqInfoArray.Length)
		{
			// A null or empty array throws instead of sending an empty request.
			throw new System.ApplicationException();
		}

		this.onSuccess = onSucc;
		this.onError = onErr;

		AppSetAbilityFavoriteFlag reqData = new AppSetAbilityFavoriteFlag();
		for (int idx=0; idx<reqInfoArray.Length; ++idx)
		{
			if(null == reqInfoArray[idx].abiData)
			{
				// A null ability throws after the callbacks are already stored and earlier entries
				// added to reqData.
				throw new System.ApplicationException();
			}
			reqData.AddUserAbility(reqInfoArray[idx].abiData, reqInfoArray[idx].flag);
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
		if(errCode.Equals(aeHttpResult.eCode.E0709.ToString()))
		{
			// おきにいりＯＦＦエラー
			this.ShowErrWin(1901, OnEndErrWinE0709, errCode);
		}
		else if(errCode.Equals(aeHttpResult.eCode.E0710.ToString()))
		{
			// おきにいりＯＮエラー
			this.ShowErrWin(1901, OnEndErrWinE0710, errCode);
		}
		else
		{
			// それ以外のエラー
			this.ShowErrInvalidWin(this.OnEndErrWinInvalid, errCode);
		}
		return true;
	}
	private void OnEndErrWinE0709()
	{
		this.CallbackError();
	}
	private void OnEndErrWinE0710()
	{
		this.CallbackError();
	}
}
