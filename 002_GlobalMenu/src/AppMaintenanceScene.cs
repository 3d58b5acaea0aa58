/*
 * Runs the maintenance scene. On start it installs and initializes a new AppRoomManager. On the
 * first Execution it changes to the maintenance room, and on every Execution it updates the
 * manager. EndExecution releases the manager.
 */
using UnityEngine;

//============================================================================
/** @brief	メーテナンスシーンクラス
*/
//============================================================================
public class AppMaintenanceScene : aeSceneBase
{
	/// <summary>
	/// Makes sure the room change is requested only once per run.
	/// </summary>
	private bool m_isChangeRoom;		//! ルーム変更済みか

	//=========================================================================
	// メソッド
	//=========================================================================
	public AppMaintenanceScene()
	{
		m_isChangeRoom = false;
	}

	//------------------------------------------------------------------------
	/** @brief	実行開始
	*/
	//------------------------------------------------------------------------
	public override void StartExecution()
	{
		base.StartExecution();
		aeRoomManager.SetInstance( new AppRoomManager() );		// ルーム管理
		aeRoomManager.GetInstance().Initialize();

		m_isChangeRoom = false;
	}

	//------------------------------------------------------------------------
	/** @brief	実行
	*/
	//------------------------------------------------------------------------
	public override void Execution()
	{
		base.Execution();

		if( !m_isChangeRoom ){
			// Requested on the first frame only; later frames just update the manager.
			aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MAINTENANCE );	// メンテナンスルームへ
			m_isChangeRoom = true;
		}

		// Runs every frame, including the frame of the room change request.
		aeRoomManager.GetInstance().Execution();
	}

	//------------------------------------------------------------------------
	/** @brief	実行終了
	*/
	//------------------------------------------------------------------------
	public override void EndExecution()
	{
		m_isChangeRoom = false;

		base.EndExecution();
		// Releases the room manager installed in StartExecution.
		aeRoomManager.GetInstance().Release();
	}
};
