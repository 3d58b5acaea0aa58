/*
 * Fetches one friend's information by user id. IsResultDataValid then checks whether the returned
 * data holds a usable leader unit, reading the result from AppApplicationManager rather than from
 * this flow. A failure the base class does not handle shows a message box chosen by error code,
 * and the caller's error callback runs only when that box's button is pressed.
 */
using System;
using UnityEngine;

public class AppGetFriendInfoReqFlow : AppMenuReqHttpSeqFlowBase
{
	//==================================================
	/// <summary>
	/// フレンド情報取得開始処理
	/// </summary>
	/// <param name="onSucc">通信成功時コールバック</param>
	/// <param name="onErr">通信失敗時コールバック</param>
	/// <returns>リクエストに成功したか</returns>
	//==================================================
	public bool Request(	long userId,
							AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc,
							AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr )
	{
		// コールバックの登録
		onSuccess = onSucc;
		onError = onErr;

		// リクエスト送信
		AppGetFriendInfoRequest req = new AppGetFriendInfoRequest();
		req.SetFriendUserId(userId);
		Request( req, AppHttpSequencer.eSequenceType.Default, true, true );

		return true;
	}
	//==================================================
	/// <summary>フレンド情報取得通信失敗時の処理</summary>
	/// <param name="info">通信情報</param>
	/// <returns>通信失敗時の処理を行ったか</returns>
	//==================================================
	protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
	{
		if (base.ErrorWork(info))
		{
			return true;
		}
		
		// Error codes are compared as strings against the enum member's name, for example the text
		// of aeHttpResult.eCode.E0320.
		string errCode = info.httpInfo.httpSeq.GetErrCode();
		// フレンドリーダーが存在しない
		if(errCode.Equals(aeHttpResult.eCode.E0320.ToString()))
		{
			SetErrorType(eErrTypeID.ProcessMove);
			ShowErrWin(1024, new AppMessageBox.stButton.ButtonCallback(OnErrWin), errCode);
		}
		else
		{
			// Every code other than E0320 ends up here with ChangeTitleRoom, not only the
			// missing-game-data case.
			SetErrorType( eErrTypeID.ChangeTitleRoom );
			// 所属組織にゲームデータなし
			ShowErrWin(1901, new AppMessageBox.stButton.ButtonCallback(OnErrWin), errCode);
		}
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

	//==================================================
	/// <summary>取得したデータが有効かどうか</summary>
	/// <returns>取得したデータが有効かどうか</returns>
	//==================================================
	public bool IsResultDataValid()
	{
		bool ret = true;
		// The do/while(false) body runs once; each failed check uses break to jump straight to the
		// return.
		do
		{
			AppUnitUserData unitUD = null;
			// リーダーの入手
			AppUserData[] userData = AppApplicationManager.GetFriendAPIResultUserDataInstance();
			if( userData != null && userData.Length > 0 )
			{
				// Only the first user in the array is checked. Its current deck's first set unit
				// must exist and have master data for the result to be true; a null or empty
				// array, or an empty deck, gives false.
				AppUserData ud = userData[0];
				// メンバー情報を取得
				if( ud.GetCurDeck().GetSetUnitList().Count > 0 ) { unitUD = ud.GetCurDeck().GetSetUnitList()[0].GetRefUnit(); }
				// ユニット情報がない場合
				if( unitUD == null )
				{
					ret = false;
					break;
				}
				AppUnitMasterData unitMD = unitUD.GetMasterData();
				// ユニットマスターがない場合
				if( unitMD == null )
				{
					ret = false;
					break;
				}
			}
			else
			{
				ret = false;
			}
		}while(false);
		return ret;
	}
}
