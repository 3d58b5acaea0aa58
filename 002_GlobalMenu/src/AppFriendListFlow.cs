/*
 * Requests user data with the "user_friend" and "user_param" parameters for the friend list. A
 * failure the base class does not handle is marked as a ProcessMove transition and is passed
 * straight to the caller's error callback, with no message box.
 */
using UnityEngine;

public class AppFriendListFlow : AppMenuReqHttpSeqFlowBase
{
	//==================================================
	/// <summary>
	/// フレンドリーダー一覧取得開始処理
	/// </summary>
	/// <param name="onSucc">通信成功時コールバック</param>
	/// <param name="onErr">通信失敗時コールバック</param>
	/// <returns>リクエストに成功したか</returns>
	//==================================================
	public bool Request( AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr )
	{
		// コールバックの登録
		onSuccess = onSucc;
		onError = onErr;

		// リクエスト送信
		AppUserDataRequest req = new AppUserDataRequest();
		// フレンドリーダーのパラメーター指定でリクエストを作る
		req.MakeUserDataRequestParamSpecific( new string[]{ "user_friend", "user_param" } );
		// The result of the inherited Request overload is not checked, so this method returns true
		// whenever it reaches the end.
		Request( req, AppHttpSequencer.eSequenceType.Default, true, true );

		return true;
	}
	//==================================================
	/// <summary>フレンドリーダー一覧取得通信失敗時の処理</summary>
	/// <param name="info">通信情報</param>
	/// <returns>通信失敗時の処理を行ったか</returns>
	//==================================================
	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		// 親クラスの通信失敗時にエラーウィンドウが出るならtrueを返して終了
		if( base.ErrorWork( info ) ) { return true; }
		// 通信失敗時に移動する遷移のフローを設定
		SetErrorType( eErrTypeID.ProcessMove );
		// エラー時コールバックコール
		CallbackError();
		
		// Returning true reports the failure as handled on both paths.
		return true;
	}
}
