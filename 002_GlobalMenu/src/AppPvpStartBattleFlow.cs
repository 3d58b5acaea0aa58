/*
 * Sends the request that starts a PvP battle against a given opponent and maps its failures to
 * recovery paths. Both Request overloads store the success and error callbacks, build the request
 * from the opponent data and the points to gain, and submit it; the longer overload also sets a
 * piece ID. When the base class leaves an error unhandled, ErrorWork picks one of three paths by
 * error code.
 */
using System;
using UnityEngine;
using GlobalMenu;


public class AppPvpStartBattleFlow : AppMenuReqHttpSeqFlowBase
{
	public AppPvpStartBattleFlow()
	{
	}

	/// <summary>
	/// The callbacks are stored before submission so they are in place when the sequence finishes.
	/// Both overloads return true in every case.
	/// </summary>
	public bool Request( AppUserData enemy, int gainPoint, int pieceId, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr )
	{
		onSuccess	= onSucc;
		onError		= onErr;

		AppPvpStartBattleRequest battleRequest = new AppPvpStartBattleRequest();

		battleRequest.SetOpponentData( enemy );
		battleRequest.SetGainPvpPoint( gainPoint );
		battleRequest.SetPieceId( pieceId );

		Request( battleRequest, AppHttpSequencer.eSequenceType.Default, true, true );

		return true;
	}

	public bool Request( AppUserData enemy, int gainPoint, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr )
	{
		onSuccess = onSucc;
		onError = onErr;

		AppPvpStartBattleRequest battleRequest = new AppPvpStartBattleRequest();

		battleRequest.SetOpponentData( enemy );
		battleRequest.SetGainPvpPoint( gainPoint );

		Request( battleRequest, AppHttpSequencer.eSequenceType.Default, true, true );

		return true;
	}

	/// <summary>
	/// E1402, E1407 and E1413 set ChangeTitleRoom and show an error window whose close calls
	/// CallbackError. E1403 to E1406, E1431 and E1499 set ProcessMove and call it at once, and any
	/// other code opens the invalid-error window. For example, E1404 skips the window and goes
	/// straight to the error callback.
	/// </summary>
	protected override bool ErrorWork( AppMenuReqHttpSequencer.sReqInfo info )
	{
		// Errors the base class handles end here, before any code-specific handling.
		if( base.ErrorWork(info) )
		{
			return true;
		}

		string errCode = info.httpInfo.httpSeq.GetErrCode();

		if ( errCode.Equals( aeHttpResult.eCode.E1402.ToString() ) )
		{
			// $API(startPvp):PVP中でない
			SetErrorType( eErrTypeID.ChangeTitleRoom );
			ShowErrWin( 1900, OnErrWin, errCode );
		}
		else if( errCode.Equals( aeHttpResult.eCode.E1403.ToString() ) )
		{
			// $API(startPvp):対戦相手が見つからない
			SetErrorType( eErrTypeID.ProcessMove );
			CallbackError();
		}
		else if( errCode.Equals( aeHttpResult.eCode.E1404.ToString() ) )
		{
			// $API(startPvp):相手の設定がおかしい
			SetErrorType( eErrTypeID.ProcessMove );
			CallbackError();
		}
		else if ( errCode.Equals( aeHttpResult.eCode.E1405.ToString() ) )
		{
			// $API(startPvp):自分の設定がおかしい( オトモがパーティにいない、キャラがいない、等 )
			SetErrorType( eErrTypeID.ProcessMove );
			CallbackError();
		}
		else if( errCode.Equals( aeHttpResult.eCode.E1406.ToString() ) )
		{
			// $API(startPvp):ドローン変更を承諾しなかった
			SetErrorType( eErrTypeID.ProcessMove );
			CallbackError();
		}
		else if ( errCode.Equals( aeHttpResult.eCode.E1407.ToString() ) )
		{
			// $API(startPvp):対戦相手がいない
			SetErrorType( eErrTypeID.ChangeTitleRoom );
			ShowErrWin( 1900, OnErrWin, errCode );
		}
		else if ( errCode.Equals( aeHttpResult.eCode.E1413.ToString() ) )
		{
			// $API(startPvp):陣営にドローンがいない
			SetErrorType( eErrTypeID.ChangeTitleRoom );
			ShowErrWin( 1900, OnErrWin, errCode );
		}
		else if ( errCode.Equals( aeHttpResult.eCode.E1431.ToString() ) )
		{
			// $API(startPvp):ピースを奪った時の書込に失敗した
			// $API(startPvp):ピースの書込に失敗した
			SetErrorType( eErrTypeID.ProcessMove );
			CallbackError();
		}
		else if ( errCode.Equals( aeHttpResult.eCode.E1499.ToString() ) )
		{
			// $API(startPvp):未知のエラー
			SetErrorType( eErrTypeID.ProcessMove );
			CallbackError();
		}
		else
		{
			ShowErrInvalidWin( OnEndErrWinInvalid, errCode );
		}

		return true;
	}

	private void OnErrWin()
	{
		CallbackError();
	}

	private void OnErrPieceErr()
	{
		CallbackError();
	}
}
