using UnityEngine;

/// <summary>
/// @class AppMenuNetRequestBase
/// ・通信の処理を共通化したもの.
/// </summary>
public class AppMenuNetRequestBase {
	// 処理終了時に呼ばれるイベント
	public delegate void OnRequestEnd();
	/// <summary>
	/// Flow is Invalid, then NowRequest, then Success or Error. A refused start stays Invalid.
	/// </summary>
	protected enum eStatusID {
		Invalid		= 0,	// リクエスト出す前.
		NowRequest	= 1,	// リクエスト出した後.
		Success		= 2,	// 受信完了で成功.
		Error       = 3		// 受信完了で失敗.
	}
	protected eStatusID m_status;			// 通信ステータス.
	protected string m_error;
	protected object m_reqData;
	// コールバック.
	protected OnRequestEnd m_prg;
	protected AppHttpSequencer.eSequenceType m_httpSeqType; // シーケンサー処理用.


	/// <summary>
	/// Is success.
	/// </summary>
	/// <returns> true </returns>
	/// <returns> false </returns>
	/// <param name="result_code"> Result_code. </param>
	protected virtual bool IsSuccess( string result_code ) { return false; }

	#region Member_Function
	/// <summary>
	/// 受信した文字列を省略せずに返す.
	/// </summary>
	/// <returns>The receive mes.</returns>
	public string GetReceiveMes() {
		// Returns the raw code, including the substituted INNER_RES_TO_TITLE, whatever the status.
		return this.m_error;
	}

	/// <summary>
	/// 受信データを返す.
	/// </summary>
	public object GetRequestData() {
		return this.m_reqData;
	}

	/// <summary>
	/// 通信中か.
	/// </summary>
	/// <returns>nowrequestの時はtrueを返す。受信完了したらfalse.</returns>
	public bool IsNowRequest() {
		return m_status == eStatusID.NowRequest;
	}

	/// <summary>
	/// 失敗.
	/// </summary>
	/// <returns>失敗ならtrueを返す。nowrequestの時もfalse.</returns>
	public bool IsError() {
		return m_status == eStatusID.Error;
	}

	/// <summary>
	/// エラーコードを取得.
	/// </summary>
	public string GetErrCode() {
		// Null unless status is Error, so there is no code while a request is pending or after
		// success.
		if( this.IsError() == false ) {
			return null;
		}

		return this.m_error;
	}
	#endregion
}
