/*
 * Sends a battle give-up request for one quest and one battle-management id through the inherited
 * HTTP request flow, and decides what each error reply means. Request stores the success and error
 * callbacks in the base fields, builds the request and hands it to the base Request. ErrorWork
 * lets the base class handle common errors first. Otherwise error code E1208 is treated like a
 * success: it runs OnSuccess and then CallbackSuccess. Any other code shows the invalid-error
 * window, whose button leads to OnEndErrWinInvalid.
 */
using System;
using UnityEngine;

public class AppMenuBattleGiveUpFlow : AppMenuReqHttpSeqFlowBase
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
	public AppMenuBattleGiveUpFlow()
		: base()
	{
	}

	public bool Request(
					long	userQuestId,
            long userBattleMngId,
					AppHttpSequencer.eSequenceType	type,
					AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd						onSucc,
					AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd						onErr,
					bool							forceTrans)
	{
		//------------------------------------------------
		// 値を入れる
		//------------------------------------------------
		onSuccess = onSucc;
		// Both callbacks are set before the request is sent, because the base flow reports the
		// result through onSuccess and onError.
		onError = onErr;

		//==========================================================
		// リクエストを投げる
		//==========================================================
		AppBattleGiveUpRequest request = new AppBattleGiveUpRequest();

		// These two ids are the only values this method puts on the request.
		request.SetUserQuestId( userQuestId );
        request.SetUserBattleManagementId(userBattleMngId);

		// The third argument is always true here and forceTrans is passed through. This method
		// returns true whatever that call does.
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
			// The base class already handled the error, so the code checks below are skipped.
			return	true;
		}
		
		string errorCode = info.httpInfo.httpSeq.GetErrCode();

        // The error code string is compared with the enum member's name from ToString, so it
        // matches only when the text is exactly "E1208".
        if( errorCode.Equals( aeHttpResult.eCode.E1208.ToString() ) == true ) {
			OnSuccess();
			CallbackSuccess();
		}else{
            // Every code that is not handled above goes to the generic invalid-error window.
            ShowErrInvalidWin( new AppMessageBox.stButton.ButtonCallback( OnEndErrWinInvalid ), errorCode );
        }

		//------------------------------------------------
		return	true;
	}

	//-------------------------------------------------------------------------
	/*!
	 * @brief エラー時のウィンドウコールバック
	 */
	//-------------------------------------------------------------------------
	private void OnErrWin( )
	{
        CallbackError();
	}

}
