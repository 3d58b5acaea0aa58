/*
 * Sends the request for the list of received applications, storing the caller's callbacks first so
 * the base flow has them when the response arrives. A failure the base class does not handle sets
 * ProcessMove and runs the error callback at once, without a message box.
 */
using UnityEngine;

public class AppGetAppliedRequestListFlow : AppMenuReqHttpSeqFlowBase
{
	//==================================================
	/// <summary>
	/// リーダー申請一覧取得開始処理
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
		AppGetAppliedRequestListRequest req = new AppGetAppliedRequestListRequest();
		// No parameters are set on this request before it is sent.
		Request( req, AppHttpSequencer.eSequenceType.Default, true, true );

		return true;
	}

	//==================================================
	/// <summary>リーダー申請一覧取得通信失敗時の処理</summary>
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
		
		return true;
	}
}
