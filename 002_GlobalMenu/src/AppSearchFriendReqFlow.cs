/*
 * Searches for a player by the id string the user entered and keeps that string so
 * GetSearchIdString can return it later. Every failure the base class does not handle sets
 * ProcessMove and shows a message box whose OK button runs the caller's error callback; only the
 * message differs between error codes.
 */
using System;
using UnityEngine;

public class AppSearchFriendReqFlow : AppMenuReqHttpSeqFlowBase
{
    //==================================================
    /// <summary>
    /// フレンド検索開始処理
    /// </summary>
    /// <param name="onSucc">通信成功時コールバック</param>
    /// <param name="onErr">通信失敗時コールバック</param>
    /// <returns>リクエストに成功したか</returns>
    //==================================================
    private string m_search_id_str = string.Empty;
    public bool Request(string searchId, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr)
    {
        // コールバックの登録
        onSuccess = onSucc;
        onError = onErr;
        // Stored before the request is sent so ErrorWork can use it; each new search overwrites
        // it.
        m_search_id_str = searchId;

        // リクエスト送信
        AppSearchFriendRequest req = new AppSearchFriendRequest();
        req.SetPlayerId(searchId);
        Request(req, AppHttpSequencer.eSequenceType.Default, true, true);

        return true;
    }

    //==================================================
    /// <summary>
    /// フレンド検索文字列を取得
    /// </summary>
    /// <returns></returns>
    //==================================================
    public string GetSearchIdString()
    {
        return m_search_id_str;
    }

    //==================================================
    /// <summary>フレンド検索通信失敗時の処理</summary>
    /// <param name="info">通信情報</param>
    /// <returns>通信失敗時の処理を行ったか</returns>
    //==================================================
    protected override bool ErrorWork(AppMenuReqHttpSequencer.sReqInfo info)
    {
        if( base.ErrorWork( info ) )
        {
            return true;
        }

        string errCode = info.httpInfo.httpSeq.GetErrCode();
        // フレンドコードのユーザーが存在しない
        if( errCode.Equals( aeHttpResult.eCode.E0320.ToString() ) )
        {
            SetErrorType( eErrTypeID.ProcessMove );
            // フレンド情報が見つからない場合はプレイヤーID(検索された文字列)を表示させる
            string errMsg = string.Format( AppLocalize.GetInstance().GetMsg( 1017 ), errCode, m_search_id_str );
            // This path builds the box directly instead of calling ShowErrWin: an empty title, one
            // OK button and the "ScaleStart" box state.
            AppMessageBox.ShowOK(
                    string.Empty,
                    errMsg,
                    new AppMessageBox.stButton( OnErrWin, AppMessageBox.stButton.eType.OK, false ),
                    new AppMessageBox.stBoxState( "ScaleStart", true ) );
        }
        // リーダーが既に３つ入っているユーザをフレンド検索した
        else if( errCode.Equals( aeHttpResult.eCode.E0321.ToString() ) )
        {
            SetErrorType( eErrTypeID.ProcessMove );
            ShowErrWin( 1025, new AppMessageBox.stButton.ButtonCallback( OnErrWin ), errCode );
        }
        else
        {
            // Every other code shows the generic message 1900 with the same ProcessMove
            // transition.
            SetErrorType( eErrTypeID.ProcessMove );
            ShowErrWin( 1900, new AppMessageBox.stButton.ButtonCallback( OnErrWin ), errCode );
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
}
