/*
 * Sends a rejection of a received application for the given user id. Every failure the base class
 * does not handle is treated the same way: the error type becomes ChangeTitleRoom, message 1901 is
 * shown, and the caller's error callback runs once the box's button is pressed.
 */
using UnityEngine;

public class AppRejectFriendFormReqFlow : AppMenuReqHttpSeqFlowBase
{
	//==================================================
	/// <summary>
	/// リーダー却下処理処理開始処理
	/// </summary>
	/// <param name="onSucc">通信成功時コールバック</param>
	/// <param name="onErr">通信失敗時コールバック</param>
	/// <returns>リクエストに成功したか</returns>
	//==================================================
	public bool Request( long userId, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr  )
	{
		// コールバックの登録
		onSuccess = onSucc;
		onError = onErr;

		// リクエスト送信
		AppRejectFriendFormRequest req = new AppRejectFriendFormRequest();
		req.SetApplyUserId( userId );
		Request( req, AppHttpSequencer.eSequenceType.Default, true, true );

		return true;
	}

	//==================================================
	/// <summary>リーダー却下処理通信失敗時の処理</summary>
	/// <param name="info">通信情報</param>
	/// <returns>通信失敗時の処理を行ったか</returns>
	//==================================================
	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		if (base.ErrorWork(info))
		{
			return true;
		}
		string errCode = info.httpInfo.httpSeq.GetErrCode();
		// No error code is singled out here; errCode is only passed on to the message box.
		SetErrorType( eErrTypeID.ChangeTitleRoom );
		// 所属組織にゲームデータなし
		ShowErrWin(1901, new AppMessageBox.stButton.ButtonCallback(OnErrWin), errCode);
		return true;
	}

	//==================================================
	//AlertBoxのボタンが押されたときのコール関数
	//--------------------------------------------------
	private void OnErrWin()
	{
		// エラー時コールバックコール
		CallbackError();
	}
}
