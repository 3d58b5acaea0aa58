/*
 * Sends the opponent-list HTTP request and turns its error codes into UI reactions. Each Request
 * overload stores the success and error callbacks in inherited fields, builds the request
 * (optionally with a piece id) and passes it to the base Request with the Default sequence type.
 * ErrorWork runs after a failure. It lets the base class handle the error first. It then sets an
 * error type and either shows error window 1900, calls the error callback directly, or shows the
 * generic invalid-error window.
 */
using System;
using UnityEngine;
/// <summary>
/// 対戦相手一覧　リクエスト処理フロー
/// </summary>
public class AppGetOpponentListFlow : AppMenuReqHttpSeqFlowBase
{
	public bool Request( int pieceId, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr )
	{
		// The callbacks are stored before the request is issued, so they are in place by the time
		// the sequence reports back.
		onSuccess	= onSucc;
		onError		= onErr;

		AppGetOpponentListRequest  req = new AppGetOpponentListRequest();
		req.SetPieceId( pieceId );	// ピースバトルなら

		Request( req, AppHttpSequencer.eSequenceType.Default );
		// The result of the inner Request is not checked, so this overload reports true every
		// time.
		return true;
	}
	public bool Request( AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr )
	{
		onSuccess	= onSucc;
		onError		= onErr;

		AppGetOpponentListRequest  req = new AppGetOpponentListRequest();

		Request( req, AppHttpSequencer.eSequenceType.Default );
		return true;
	}

	/** エラー時の処理 */
	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		// When the base class has already handled the error, none of the code-specific handling
		// below runs.
		if( base.ErrorWork(info) == true ){
			return true;
		}

		string err = info.httpInfo.httpSeq.GetErrCode();
		if( err.Equals( aeHttpResult.eCode.E1400.ToString() ) == true ){
			SetErrorType( eErrTypeID.ChangeTitleRoom);
			// Pressing the window's button reaches CallbackError through OnErrWin, so the error
			// callback waits for the player.
			ShowErrWin( 1900, new AppMessageBox.stButton.ButtonCallback( OnErrWin), err );

		}else if( err.Equals( aeHttpResult.eCode.E1401.ToString() ) == true ){
			// E1401 shows no window and fires the error callback immediately.
			SetErrorType( eErrTypeID.ProcessMove);
			CallbackError();
		}
		else if( err.Equals( aeHttpResult.eCode.E1410.ToString() ) == true ){
			SetErrorType( eErrTypeID.ChangeTitleRoom);
			ShowErrWin( 1900, new AppMessageBox.stButton.ButtonCallback( OnErrWin), err );
		}
		else if( err.Equals( aeHttpResult.eCode.E1411.ToString() ) == true ){
			SetErrorType( eErrTypeID.ChangeTitleRoom);
			ShowErrWin( 1900, new AppMessageBox.stButton.ButtonCallback( OnErrWin), err );
		}
		else if( err.Equals( aeHttpResult.eCode.E1412.ToString() ) == true ){
			SetErrorType( eErrTypeID.ChangeTitleRoom);
			ShowErrWin( 1900, new AppMessageBox.stButton.ButtonCallback( OnErrWin), err );
		}
		else{
			// Any code not listed above goes to the invalid-error window with a different button
			// callback.
			ShowErrInvalidWin( new AppMessageBox.stButton.ButtonCallback( OnEndErrWinInvalid ), err );
		}

		// Every path past the base check returns true.
		return true;
	}

	void OnErrWin()
	{
		CallbackError();
	}

}
