/*
 * Switches the application to the maintenance scene once per fade-in cycle. OnFadeInStart hides
 * the global menu at once and clears m_isTrans; each later Execution call checks whether the
 * maintenance transition room is active and, if so, requests the scene change and sets m_isTrans
 * so that the change is requested only once. The fade checks report completion immediately, and
 * OnFadeOutEnd does nothing.
 */
using UnityEngine;
using GlobalMenu;

/// <summary>
/// メンテナンスに遷移するクラス.
/// </summary>
public class AppRoomTransMaintenance : AppRoomBaseExtend
{
	public const string	REQUEST_NAME = "AppRoomTransMaintenance";

	// ---------------------------------------------.
	// メンバ変数.
	// ---------------------------------------------.
	private bool		m_isTrans	= false;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppRoomTransMaintenance() : base()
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
		if( !m_isTrans ){
			// 表示可能ルームでのみ遷移可能.
			if( aeRoomManager.GetInstance().IsActiveRoom( AppRoomManager.ROOM_ID_TRANS_MAINTENANCE ) ){
				// メンテナンス遷移許可.
				AppRoomManager.ChangeScene( AppApplicationManager.eRoom.Maintenance );
				// The flag is set only after a successful check, so calls made while the room is
				// inactive keep retrying.
				m_isTrans = true;
			}
		}
		// 親の処理を実行.
		base.Execution();
	}

	public override void OnFadeInStart( aeRoomConnector con, bool reverse )
	{
		// メニューを非表示.
		GlobalMenu.AppGlobalMenu.Instance().HideAllForceImmediate();

		// 出現までは遷移しない.
		m_isTrans = false;
	}
	public override void OnFadeInExec( aeRoomConnector con, bool reverse )
	{
	}
	public override void OnFadeInEnd( aeRoomConnector con, bool reverse )
	{
	}
	public override bool IsFadeInEnd()
	{
		// 表示は何もなし.
		return true;
	}

	public override void OnFadeOutStart( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutStart( con, reverse );
	}
	public override void OnFadeOutExec( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutExec( con, reverse );
	}
	public override void OnFadeOutEnd( aeRoomConnector con, bool reverse )
	{
		// 削除は無しで.
	}
	public override bool IsFadeOutEnd()
	{
		return true;
	}
}
