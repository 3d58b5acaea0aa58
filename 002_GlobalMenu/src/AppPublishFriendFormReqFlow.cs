/*
 * Sends a friend application to one user and handles its failures by error code. Most codes set
 * eErrTypeID.Before and show a message box whose button runs the caller's error callback. E0325
 * instead sends a commit request for the same user through an internal AppCommitFriendFormReqFlow,
 * and both outcomes of that request end in the caller's error callback. The user id is kept in a
 * field so the E0325 path can reuse it, and Release also frees the internal commit flow.
 */
using System;
using UnityEngine;

public class AppPublishFriendFormReqFlow : AppMenuReqHttpSeqFlowBase
{
	/// <summary>
	/// Set by each Request call and read only on the E0325 path.
	/// </summary>
	private long m_user_id = 0;
	private AppCommitFriendFormReqFlow m_commit_friend_form_req_flow = null;
	
	//==================================================
	/// <summary>リソース破棄処理</summary>
	//==================================================
	public override void Release()
	{
		// Base resources are released first, then the nested commit flow if an E0325 error ever
		// created it.
		base.Release();

		if( m_commit_friend_form_req_flow != null )
		{
			m_commit_friend_form_req_flow.Release();
			m_commit_friend_form_req_flow = null;
		}
	}

	//==================================================
	/// <summary>
	/// リーダー承認処理開始処理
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
		AppPublishFriendFormRequest req = new AppPublishFriendFormRequest();
		m_user_id = userId;
		req.SetApplyUserId( m_user_id );
		Request( req, AppHttpSequencer.eSequenceType.Default, true, true );

		return true;
	}

	//==================================================
	/// <summary>リーダー承認処理通信失敗時の処理</summary>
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
		// 自分が対象者
		if(errCode.Equals(aeHttpResult.eCode.E0315.ToString()))
		{
			SetErrorType(eErrTypeID.Before);
			ShowErrWin(1020, new AppMessageBox.stButton.ButtonCallback(OnErrWin), errCode);
		}
		// リーダー承認時の親のフレンド申請中ユーザが居ない
		else if(errCode.Equals(aeHttpResult.eCode.E0317.ToString()))
		{
			SetErrorType(eErrTypeID.Before);
			ShowErrWin(1029, new AppMessageBox.stButton.ButtonCallback(OnErrWin), errCode);
		}
		// リーダー解除する友達の相手がリーダー解除出来ない
		else if(errCode.Equals(aeHttpResult.eCode.E0319.ToString()))
		{
			SetErrorType(eErrTypeID.Before);
			ShowErrWin(1031, new AppMessageBox.stButton.ButtonCallback(OnErrWin), errCode);
		}
		// フレンドが上限を超える
		else if( errCode.Equals(aeHttpResult.eCode.E0325.ToString()))
		{
			// No message box or error callback is triggered here; the caller hears back only when
			// the commit request's callbacks run.
			RequestCommitFriendFormRequest( m_user_id );
		}
		// リーダー承認する申請相手の保持しているリーダー数が上限を超えている
		else if( errCode.Equals(aeHttpResult.eCode.E0326.ToString()))
		{
			SetErrorType(eErrTypeID.Before);
			ShowErrWin(1027, new AppMessageBox.stButton.ButtonCallback(OnErrWin), errCode);
		}
		// リーダー承認する変更後の旧リーダーが保持しているリーダー数が上限を超えている
		else if( errCode.Equals(aeHttpResult.eCode.E0327.ToString()))
		{
			SetErrorType(eErrTypeID.Before);
			ShowErrWin(1028, new AppMessageBox.stButton.ButtonCallback(OnErrWin), errCode);
		}
		else
		{
			SetErrorType(eErrTypeID.Before);
			ShowErrWin(1900, new AppMessageBox.stButton.ButtonCallback(OnErrWin), errCode);
		}
		return true;
	}

	//==================================================
	// FriendAPI.AppCommitFriendFormReqFlowを呼び出す
	//--------------------------------------------------
	private void RequestCommitFriendFormRequest( long userId )
	{
		if( m_commit_friend_form_req_flow == null )
		{
			m_commit_friend_form_req_flow = new AppCommitFriendFormReqFlow();
		}
		// The flow is created once and reused on later E0325 errors; BasicProcess is passed as its
		// error-processing mode.
		m_commit_friend_form_req_flow.Request( userId,
												new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(OnReqCommitFriendFormReqSuccess),
												new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(OnReqCommitFriendFormReqError),
												AppCommitFriendFormReqFlow.eErrProcessID.BasicProcess );
	}
	//==================================================
	//AppCommitFriendFormReqFlow通信成功時コールバック関数
	//--------------------------------------------------
	private void OnReqCommitFriendFormReqSuccess(System.Object obj = null)
	{
		// Even a successful commit is reported through the error callback with ProcessMove, since
		// the application request itself returned E0325.
		SetErrorType( eErrTypeID.ProcessMove );
		// エラー時コールバックコール
		CallbackError();
	}
	//==================================================
	//AppCommitFriendFormReqFlow通信失敗時コールバック関数
	//--------------------------------------------------
	private void OnReqCommitFriendFormReqError(System.Object obj = null)
	{
		// The commit flow's error type is copied. Non and Normal become ProcessMove, and every
		// other type passes through unchanged.
		SetErrorType( m_commit_friend_form_req_flow.GetErrorType() );
		if( m_errType == eErrTypeID.Non || m_errType == eErrTypeID.Normal )
		{
			SetErrorType( eErrTypeID.ProcessMove );
		}
		// エラー時コールバックコール
		CallbackError();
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
