using UnityEngine;
using GlobalMenu;

/// <summary>
/// 注意喚起演出に遷移.
/// </summary>
public class AppRoomTransCaution : AppRoomBaseExtend
{
	// ---------------------------------------------.
	// 定数、列挙型.
	// ---------------------------------------------.
	/// <summary>
	/// リクエストID.
	/// </summary>
	public enum eRequestID
	{
		TransRoom,					// 遷移先.
	};

	public const string	REQUEST_NAME = "AppRoomTransCaution";

	// ---------------------------------------------.
	// メンバ変数.
	// ---------------------------------------------.
	private bool	m_isTrans	= false;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppRoomTransCaution() : base()
	{


	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
	}

	/// <summary>
	/// 実行.
	/// </summary>
	public override void Execution()
	{
		// Retried on every Execution until the Caution room is active; the change is requested
		// only once after that.
		if( !m_isTrans ){
			// 表示可能ルームでのみ遷移可能.
			if( aeRoomManager.GetInstance().IsActiveRoom( AppRoomManager.ROOM_ID_TRANS_CAUTION ) ){
				// 注意喚起遷移許可.
				AppRoomManager.ChangeScene( AppApplicationManager.eRoom.Caution );
				// Set only after ChangeScene is called, so an inactive Caution room leaves the
				// request pending for the next frame.
				m_isTrans = true;
			}
		}
		// 親の処理を実行.
		base.Execution();
	}

	/// <summary>
	/// フェードイン開始の検知処理.
	/// </summary>
	/// <param name="con">Con.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public override void OnFadeInStart( aeRoomConnector con, bool reverse )
	{
		// メニューを非表示.
		GlobalMenu.AppGlobalMenu.Instance().HideAllForceImmediate();

		// 出現までは遷移しない.
		m_isTrans = false;
	}
	/// <summary>
	/// Nothing is shown, so the fade-in is done at once.
	/// </summary>
	public override bool IsFadeInEnd()
	{
		// 表示は何もなし.
		return true;
	}

	/// <summary>
	/// フェードアウト開始の検知処理.
	/// </summary>
	/// <param name="con">Con.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public override void OnFadeOutStart( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutStart( con, reverse );
	}

	/// <summary>
	/// フェードアウトの実行間隔で実行する処理.
	/// </summary>
	/// <param name="con">Con.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public override void OnFadeOutExec( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutExec( con, reverse );
	}

	/// <summary>
	/// フェードアウト終了の検知処理.
	/// </summary>
	/// <param name="con">Con.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public override void OnFadeOutEnd( aeRoomConnector con, bool reverse )
	{
		// 削除は無しで.
	}
	/// <summary>
	/// No fade-out effect and nothing removed, so the fade-out is done at once.
	/// </summary>
	public override bool IsFadeOutEnd()
	{
		return true;
	}
}
