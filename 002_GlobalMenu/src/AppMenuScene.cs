/*
 * Menu scene that installs AppRoomManager, picks the first room from a request, and changes to
 * that room once, on the first Execution. StartExecution starts from the my-page connector and
 * lets the first request under REQUEST_NAME override it, forwarding restore data to the quest or
 * PvP room as a new request. Execution then drives the room manager every frame, and EndExecution
 * unloads the shared user data and releases the room manager.
 */
using UnityEngine;

/// <summary>
/// メニューのシーン.
/// </summary>
public class AppMenuScene : aeSceneBase
{
	public const string REQUEST_NAME			= "AppMenuScene";

	public enum eConnectorType
	{
		None		= 0,				// 指定無し.
		Quest		= 1,				// クエスト.
		QuestRestore= 2,				// クエストリストア.
		Tutorial	= 3,				// チュートリアル.
		EndTutorial	= 4,				// チュートリアルの完了.
		Pvp			= 5,				// Pvp.
		PvpRestore	= 6,				// PvpRestore.
		DiskFull	= 7,				// ディスクフル.
	};

	public struct sSettingInfo
	{
		public eConnectorType connectorType;
		/// <summary>
		/// Restore values forwarded to the quest room; rno1 also serves as the mode for a PvP
		/// restore.
		/// </summary>
		public int			  rno1;
		public int			  rno2;

		public void Set( sSettingInfo info )
		{
			connectorType	= info.connectorType;
			rno1			= info.rno1;
			rno2			= info.rno2;
		}

		public void Clear()
		{
			connectorType	= eConnectorType.None;
			rno1			= -1;
			rno2			= -1;
		}
	};

	private int m_connectorId;
	/// <summary>
	/// False until the first Execution changes room; set false again in EndExecution.
	/// </summary>
	private bool isChangeRoom;

	// 一度だけ呼ばれる.
	public override void StartExecution()
	{
		base.StartExecution();

		// The room manager is installed before any request below queues data for a room.
		aeRoomManager.SetInstance( new AppRoomManager() );
		aeRoomManager.GetInstance().Initialize();

		// スタミナ表示の有効化
		GlobalMenu.AppGlobalMenu.Instance().GetStaminaComponent().SetActive(true);

		AppBGComponent.Show();

		// ロビー、パーティーリストに表示するメッセージユーザーリスト情報へのインスタンスを取得（非同期）
		AppApplicationManager.LoadMsgUserListInstance();

		// PVPに表示するクエスト/対抗戦情報へのインスタンスを取得(非同期)
		AppApplicationManager.LoadPvpUserDataInstance();

		// どのシーンから来たかでシーンクラスを切り替える.
		this.m_connectorId = AppRoomManager.CONNECTOR_ID_TO_MY_PAGE;

		// リクエストを見る.
		AppRequestInfoFactory.stRequestInfo req = new AppRequestInfoFactory.stRequestInfo();
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref req ) == true )
		{
			// The data must be an sSettingInfo; an unboxing cast from any other type throws.
			AppMenuScene.sSettingInfo info = (AppMenuScene.sSettingInfo)req.detail.data;
			switch( info.connectorType )
			{
				// クエスト.
				case eConnectorType.Quest:
					{
						m_connectorId = AppRoomManager.CONNECTOR_ID_TO_QUEST;
					}
					break;

				// クエストリストア.
				case eConnectorType.QuestRestore:
					{
						AppRoomQuest.stQuestInfo quest_info = new AppRoomQuest.stQuestInfo();
						quest_info.rno1 = ((AppMenuScene.sSettingInfo)req.detail.data).rno1;
						quest_info.rno2 = ((AppMenuScene.sSettingInfo)req.detail.data).rno2;
						// Forwards rno1 and rno2 to the quest room as its Restore request, then
						// targets the quest connector.
						AppRequestInfo.Instance().Add( REQUEST_NAME, "AppRoomQuest", (int)AppRoomQuest.eRequestID.Restore, quest_info );
						m_connectorId = AppRoomManager.CONNECTOR_ID_TO_QUEST;
					}
					break;

				// チュートリアル.
				case eConnectorType.Tutorial:
					{
						m_connectorId = AppRoomManager.CONNECTOR_ID_TO_TUTORIAL;
					}
					break;
				
				// チュートリアル完了.
				case eConnectorType.EndTutorial:
					AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.Ig");
					m_connectorId = AppRoomManager.CONNECTOR_ID_TO_TUTORIAL;
				break;

				// 対抗戦.
				case eConnectorType.Pvp:
					{
						m_connectorId = AppRoomManager.CONNECTOR_ID_TO_PVP_HOME;
					}
					break;

				// 対抗戦リストア.
				case eConnectorType.PvpRestore:
					// The restore is forwarded only when PvP or its piece mode is enabled;
					// otherwise the scene falls back to my page.
					if(AppApplicationManager.GetServiceAvailable().IsPvpEnable() == true || AppApplicationManager.GetServiceAvailable().IsPvpPieceEnable() == true)
					{
						AppRoomPvpHome.sRestoreInfo pvp_info = new AppRoomPvpHome.sRestoreInfo();
						pvp_info.id = (AppMenuPvpHomeComponent.eModeID)((AppMenuScene.sSettingInfo)req.detail.data).rno1;
						AppRequestInfo.Instance().Add( REQUEST_NAME, "AppRoomPvpHome", (int)AppRoomPvpHome.eRequestID.Restore, pvp_info );
						m_connectorId = AppRoomManager.CONNECTOR_ID_TO_PVP_HOME;
					}
					else
					{
						m_connectorId = AppRoomManager.CONNECTOR_ID_TO_MY_PAGE;
					}
				break;

				// ディスクフル.
				case eConnectorType.DiskFull:
					{
						m_connectorId = AppRoomManager.CONNECTOR_ID_TO_DISK_FULL;
					}
					break;
			}

			// Only the first request is used: the rest under REQUEST_NAME are deleted, and the
			// method returns here, skipping the isChangeRoom assignment below.
			AppRequestInfo.Instance().Delete( REQUEST_NAME );
			return;
		}
		// クエスト開始時に、自動的にホーム画面に戻る不具合の対応
		this.isChangeRoom = false;
	}
	
	// 実行時に毎フレーム呼ばれる
	public override void Execution()
	{
		
		if(!this.isChangeRoom)
		{
			// Connectors that belong to a global menu button go through the global menu; all
			// others go straight to the room manager.
			if (GlobalMenu.AppGlobalMenu.Instance().IsButtonConnectorId(m_connectorId))
			{
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(m_connectorId);
			}
			else
			{
				aeRoomManager.GetInstance().ChangeRoom( m_connectorId );
			}
			this.isChangeRoom = true;
		}
		
		base.Execution();
		// Runs after the base, so the room manager updates every frame, including the frame of the
		// first room change.
		aeRoomManager.GetInstance().Execution();
	}
	
	// 終了時に一度だけ呼ばれる
	public override void EndExecution()
	{
		this.isChangeRoom = false;
		base.EndExecution();

		// ロビー、パーティーリストに表示するメッセージユーザーリスト情報のインスタンスを削除
		AppApplicationManager.UnloadMsgUserListInstance();

		// PVPに表示するクエスト/対抗戦情報へのインスタンス情報を削除
		AppApplicationManager.UnloadPvpUserDataInstance();

		// Released last, after the user data is unloaded.
		aeRoomManager.GetInstance().Release();
	}

	public override void OnPaused()
	{
		base.OnPaused();

		// Player info is refreshed on both pause and resume.
		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
	}

	public override void OnResumed()
	{
		base.OnResumed();

		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
	}

};
