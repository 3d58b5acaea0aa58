/*
 * Sends a PvP retire request that names the opponent's user id, and maps the server's error
 * replies to dialogs. Request stores the success and error callbacks, then hands the request to
 * the inherited HTTP flow. ErrorWork lets the base class handle common errors first. Error codes
 * E1420, E1421 and E1422 are handled the same way: each marks the error type as Before and shows
 * error window 1900, whose button calls OnErrWin, which reports failure through CallbackError. Any
 * other code shows the invalid-error window, which ends in OnEndErrWinInvalid.
 */
using System;
using UnityEngine;

public class AppMenuPvpRetireFlow : AppMenuReqHttpSeqFlowBase
{
	//=========================================================================
	// 定数定義
	//=========================================================================

	//=========================================================================
	// 変数宣言
	//=========================================================================

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppMenuPvpRetireFlow()
		: base()
	{
	}

	public bool Request(
					long	opponentsUserId,
					AppHttpSequencer.eSequenceType	type,
					AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd						onSucc,
					AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd						onErr,
					bool							forceTrans)
	{
		//------------------------------------------------
		// 値を入れる
		//------------------------------------------------
		onSuccess = onSucc;
		// The callbacks must be stored before the request is sent, because the base flow invokes
		// them when the reply arrives.
		onError = onErr;

		//==========================================================
		// リクエストを投げる
		//==========================================================
		AppPvpRetireRequest request = new AppPvpRetireRequest();

		// The opponent's user id is the only value set on this request.
		request.SetOpponentUserId( opponentsUserId );

		// The third argument is always true and forceTrans is passed through. The result of this
		// call is ignored, and the method returns true.
		Request( request, type, true, forceTrans );

		//------------------------------------------------
		// 処理完了
		//------------------------------------------------
		return	true;
	}
	
	//-------------------------------------------------------------------------
	/*!
     * @brief エラー時に呼ばれる
	 * @param[in] AppMenuReqHttpSequencer.sReqInfo リクエスト情報
	 * @return 伝えたらtrueが帰ってくる
	 */
	//-------------------------------------------------------------------------
	protected override bool ErrorWork( AppMenuReqHttpSequencer.sReqInfo info )
	{
		//------------------------------------------------
		// 共通エラー
		//------------------------------------------------
		if ( base.ErrorWork( info ) == true )
		{
			// The base class already handled a common error, so no specific code is checked.
			return	true;
		}
		
		string errorCode = info.httpInfo.httpSeq.GetErrCode();

        // Codes are matched as enum member names turned into text with ToString.
        if( errorCode.Equals( aeHttpResult.eCode.E1420.ToString() ) == true ) {
            // The error type is set before the window is shown.
            SetErrorType( eErrTypeID.Before );
            ShowErrWin( 1900, new AppMessageBox.stButton.ButtonCallback( OnErrWin ), errorCode );
        }else if( errorCode.Equals( aeHttpResult.eCode.E1421.ToString() ) == true ) {
            SetErrorType( eErrTypeID.Before );
            ShowErrWin( 1900, new AppMessageBox.stButton.ButtonCallback( OnErrWin ), errorCode );
        }else if( errorCode.Equals( aeHttpResult.eCode.E1422.ToString() ) == true ) {
            SetErrorType( eErrTypeID.Before );
            ShowErrWin( 1900, new AppMessageBox.stButton.ButtonCallback( OnErrWin ), errorCode );
        }else{
			// Any code outside the three above gets the generic invalid-error window, not window
			// 1900.
			ShowErrInvalidWin( new AppMessageBox.stButton.ButtonCallback( OnEndErrWinInvalid ), errorCode );
		}

		//------------------------------------------------
		return	true;
	}

	//-------------------------------------------------------------------------
	/*!
	 * @brief エラー時のウィンドウコールバック
	 * @param	なし
	 * @return	なし
	 */
	//-------------------------------------------------------------------------
	private void OnErrWin( )
	{
        // This is reached only through the button on window 1900. It passes the failure on to the
        // caller's error callback.
        CallbackError();
	}

}
