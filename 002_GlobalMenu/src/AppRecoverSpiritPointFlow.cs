/*
 * Asks the server to recover spirit points, refreshes the player info on success and routes errors
 * by code. The caller's forceTrans flag goes straight through to the base Request.
 */
using System;
using UnityEngine;
using GlobalMenu;


public class AppRecoverSpiritPointFlow : AppMenuReqHttpSeqFlowBase
{
	public AppRecoverSpiritPointFlow()
	{
	}

	public bool Request ( AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc,
						  AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr,
						  bool forceTrans )
	{
		onSuccess = onSucc;
		onError = onErr;

		AppRecoverSpiritPointRequest recoverRequest = new AppRecoverSpiritPointRequest();

		Request( recoverRequest, AppHttpSequencer.eSequenceType.Default, true, forceTrans );

		return true;
	}

	/// <summary>
	/// E0930 and E0933 set ChangeTitleRoom and reach the error callback only after the error window
	/// closes. E0931, E0932 and E1499 set ProcessMove and call it at once, and unknown codes open
	/// the invalid-error window.
	/// </summary>
	protected override bool ErrorWork( AppMenuReqHttpSequencer.sReqInfo info )
	{
		if( base.ErrorWork(info) )
		{
			return true;
		}

		string errCode = info.httpInfo.httpSeq.GetErrCode();

		if ( errCode.Equals( aeHttpResult.eCode.E0930.ToString() ) )
		{
			// $API(useSp):SP回復に使用するアイテムが足りていない
			SetErrorType( eErrTypeID.ChangeTitleRoom );
			ShowErrWin( 1900, OnErrWin, errCode );
		}
		else if( errCode.Equals( aeHttpResult.eCode.E0931.ToString() ) )
		{
			// $API(useSp):SPが最大値である
			SetErrorType( eErrTypeID.ProcessMove );
			CallbackError();
		}
		else if( errCode.Equals( aeHttpResult.eCode.E0932.ToString() ) )
		{
			// $API(useSp):使用数が不正
			SetErrorType( eErrTypeID.ProcessMove );
			CallbackError();
		}
		else if ( errCode.Equals( aeHttpResult.eCode.E0933.ToString() ) )
		{
			// $API(useSp):SP値が無い
			SetErrorType( eErrTypeID.ChangeTitleRoom );
			ShowErrWin( 1900, OnErrWin, errCode );
		}
		else if ( errCode.Equals( aeHttpResult.eCode.E1499.ToString() ) )
		{
			// $API(useSp):未知のエラー
			SetErrorType( eErrTypeID.ProcessMove );
			CallbackError();
		}
		else
		{
			ShowErrInvalidWin( OnEndErrWinInvalid, errCode );
		}

		return true;
	}

	/// <summary>
	/// On success the global menu's player info is refreshed; this override does not call the base
	/// OnSuccess.
	/// </summary>
	protected override void OnSuccess()
	{
		AppGlobalMenu.Instance().UpdatePlayerInfo();
	}

	private void OnErrWin()
	{
		CallbackError();
	}
}
