/*
 * Drives aeRoomManager through fixed room connectors and aeSceneManager through registered scenes.
 * The tests check which rooms are active, what the room and connector stacks hold, and the order
 * of room callbacks. TwoRoomManager supplies five connectors and creates LogRoom instances that
 * write each callback to one shared log, so a test can compare the sequence of prepare, fade-in,
 * fade-out and end calls with a list. Transitions do not finish inside ChangeRoom or CloseRoom, so
 * each test runs EngineLoop for five frames before checking. The last tests cover menu rooms that
 * rebuild on fade-in and the camera of a layer panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
	[Collection("EngineLoop")]
	public class RoomSceneTests
	{
		/// <summary>
		/// Logs each callback as the room id plus a tag, with "-back" when the transition runs
		/// reversed, into the list its manager hands it.
		/// </summary>
		class LogRoom : aeRoomStarter
		{
			public List<string> log;
			public override void PrepareRoomStart(aeRoomConnector con) { log.Add(GetRoomId() + ":prepare"); }
			public override void OnFadeInStart(aeRoomConnector con, bool reverse) { log.Add(GetRoomId() + ":in" + (reverse ? "-back" : "")); }
			public override void OnFadeOutStart(aeRoomConnector con, bool reverse) { log.Add(GetRoomId() + ":out" + (reverse ? "-back" : "")); }
			public override void TerminateRoom() { log.Add(GetRoomId() + ":end"); }
		}

		class TwoRoomManager : aeRoomManager
		{
			public List<string> log = new List<string>();
			public override void Initialize()
			{
				base.Initialize();
				// ChangeRoom(n) uses connector n, whose last argument is the room it opens.
				// Connector 5 opens room 4 as a sub-room, connector 3 opens room 3 at force level
				// 0, and connector 4 leads to room 1 at force level 3.
				m_room_connectors.Add(new aeRoomConnector(eConnectorType.ChangeRoom, eForceLevel.ForceLevelNone, 1, 1));
				m_room_connectors.Add(new aeRoomConnector(eConnectorType.PopupRoom, eForceLevel.ForceLevelNone, 2, 2));
				m_room_connectors.Add(new aeRoomConnector(eConnectorType.ChangeRoom, eForceLevel.ForceLevel0, 3, 3));
				m_room_connectors.Add(new aeRoomConnector(eConnectorType.ChangeRoom, eForceLevel.ForceLevel3, 4, 1));
				m_room_connectors.Add(new aeRoomConnector(eConnectorType.ChangeSubRoom, eForceLevel.ForceLevelNone, 5, 4));
			}
			/// <summary>
			/// The starter room keeps the base implementation; every other id becomes a LogRoom
			/// sharing this manager's log.
			/// </summary>
			protected override aeRoomBase CreateRoom(int room_id)
			{
				if (room_id == ROOM_ID_STARTER) return base.CreateRoom(room_id);
				LogRoom room = new LogRoom { log = log };
				room.SetRoomId(room_id);
				return room;
			}
		}

		static TwoRoomManager NewManager()
		{
			EngineLoop.Reset();
			TwoRoomManager manager = new TwoRoomManager();
			// Initialize fills the connector list before SetInstance registers this manager as the
			// instance.
			manager.Initialize();
			aeRoomManager.SetInstance(manager);
			return manager;
		}

		[Fact]
		public void ChangeRoomThroughConnectorReplacesTheActiveRoom()
		{
			TwoRoomManager manager = NewManager();
			Assert.True(manager.IsActiveRoom(aeRoomManager.ROOM_ID_STARTER));

			Assert.True(manager.ChangeRoom(1));
			// ChangeRoom only starts the transition, so room 1 is not active until the frames run.
			Assert.False(manager.IsActiveRoom(1));
			Assert.False(manager.ChangeRoom(2));	// refused while a transition runs
			EngineLoop.Run(5);

			Assert.True(manager.IsActiveRoom(1));
			// Changing room replaces the starter rather than stacking over it. Room 1 gets prepare
			// and fade-in; the starter, not being a LogRoom, logs nothing.
			Assert.Single(manager.GetRoomStack());
			Assert.Equal(aeRoomManager.ROOM_ID_STARTER, manager.GetPrevRoomId());
			Assert.Equal(new[] { "1:prepare", "1:in" }, manager.log);
		}

		[Fact]
		public void PopupStacksOverTheRoomAndCloseRoomFadesBackToIt()
		{
			TwoRoomManager manager = NewManager();
			Assert.False(manager.CloseRoom());	// nothing below the starter
			manager.ChangeRoom(1);
			EngineLoop.Run(5);
			manager.log.Clear();

			// A popup room stacks over room 1 instead of replacing it, so the stack holds two
			// rooms.
			Assert.True(manager.ChangeRoom(2));
			EngineLoop.Run(5);
			Assert.True(manager.IsActiveRoom(2));
			Assert.Equal(2, manager.GetRoomStack().Count);
			Assert.Equal(new[] { "2:prepare", "2:in" }, manager.log);

			Assert.True(manager.CloseRoom());
			EngineLoop.Run(5);
			Assert.True(manager.IsActiveRoom(1));
			Assert.Empty(manager.GetRoomConnectorStack());
			// CloseRoom runs the popup's fade-out reversed and then ends it. Room 1 gets no
			// callbacks, since it stayed in place under the popup.
			Assert.Equal(new[] { "2:prepare", "2:in", "2:out-back", "2:end" }, manager.log);
		}

		[Fact]
		public void SubRoomFadesTheRoomBelowOutAndBackIn()
		{
			TwoRoomManager manager = NewManager();
			manager.ChangeRoom(1);
			EngineLoop.Run(5);
			manager.log.Clear();

			Assert.True(manager.ChangeRoom(5));
			EngineLoop.Run(5);
			Assert.True(manager.IsActiveRoom(4));
			Assert.Equal(2, manager.GetRoomStack().Count);

			Assert.True(manager.CloseRoom());
			EngineLoop.Run(5);
			Assert.True(manager.IsActiveRoom(1));
			// Unlike a popup, a sub-room fades the room below out once the sub-room is prepared.
			// On close it fades that room back in, reversed, before the sub-room's own end call.
			Assert.Equal(new[] { "4:prepare", "1:out", "4:in", "4:out-back", "1:in-back", "4:end" }, manager.log);
		}

		[Fact]
		public void ConnectorRulesRefuseOrTrimTheStack()
		{
			TwoRoomManager manager = NewManager();
			Assert.False(manager.ChangeRoom(99));	// no such connector
			Assert.False(manager.ChangeRoom(4));	// force level 3 over a one-room stack
			manager.ChangeRoom(1);
			EngineLoop.Run(5);
			Assert.False(manager.ChangeRoom(1));	// already in room 1

			manager.ChangeRoom(2);
			EngineLoop.Run(5);
			manager.log.Clear();
			Assert.True(manager.ChangeRoom(3));	// force level 0 keeps no room below
			EngineLoop.Run(5);
			Assert.True(manager.IsActiveRoom(3));
			Assert.Single(manager.GetRoomStack());
			// The new room is prepared before the popup fades out. After the new room fades in,
			// both trimmed rooms end, the popup first and then room 1; room 1 had no fade-out
			// since it sat under the popup.
			Assert.Equal(new[] { "3:prepare", "2:out", "3:in", "2:end", "1:end" }, manager.log);
		}

		[Fact]
		public void ForceTrimmingDropsTheConnectorsOfTheRoomsItRemoves()
		{
			TwoRoomManager manager = NewManager();
			manager.ChangeRoom(1);
			EngineLoop.Run(5);
			manager.ChangeRoom(5);	// sub-room 4 over room 1
			EngineLoop.Run(5);

			Assert.True(manager.ChangeRoom(3));	// force level 0 keeps no room below
			EngineLoop.Run(5);
			Assert.Single(manager.GetRoomStack());
			// The sub-room connector pushed by ChangeRoom(5) is dropped along with the rooms,
			// leaving the connector stack empty.
			Assert.Empty(manager.GetRoomConnectorStack());
		}

		/// <summary>
		/// Records the lifecycle calls aeSceneManager makes on a registered scene.
		/// </summary>
		class LogScene : aeSceneBase
		{
			public List<string> log = new List<string>();
			public override void StartExecution() { log.Add("start"); }
			public override void Execution() { log.Add("exec"); }
			public override void EndExecution() { log.Add("end"); }
		}

		[Fact]
		public void ChangeSceneEndsTheSceneAndLoadsTheRegisteredOne()
		{
			EngineLoop.Reset();
			EngineLoop.RegisterScene("First", () => new GameObject("first"));
			EngineLoop.RegisterScene("Second", () => new GameObject("second"));
			EngineLoop.LoadSceneNow("First");
			aeSceneManager manager = aeSceneManager.GetInstance();
			LogScene scene = new LogScene();
			manager.RegistSceneClass(scene);
			// The log shows start before this Execution's exec. ChangeScene then ends the scene at
			// once, while the load itself waits for the next frame.
			manager.Execution();

			manager.ChangeScene("Second", false);
			Assert.Equal(new[] { "start", "exec", "end" }, scene.log);
			// GetAsyncLoadCompleted reads 0 while the load is pending and 1 once the frame has
			// loaded the scene. HasSceneLoadCompleted stays false until OnSceneLoadCompleted is
			// called.
			Assert.Equal(0, manager.GetAsyncLoadCompleted());
			EngineLoop.RunFrame();

			Assert.Equal("Second", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("second"));
			Assert.Null(GameObject.Find("first"));
			Assert.Equal(1, manager.GetAsyncLoadCompleted());
			Assert.False(manager.HasSceneLoadCompleted());
			manager.OnSceneLoadCompleted();
			Assert.True(manager.HasSceneLoadCompleted());
			manager.Execution();
			Assert.Equal(3, scene.log.Count);	// the ended scene no longer runs
		}

		[Fact]
		public void ChangeSceneToTheLoadedSceneIsIgnoredAddSceneKeepsItAndSyncLoadHasNoOperation()
		{
			EngineLoop.Reset();
			EngineLoop.RegisterScene("First", () => new GameObject("first"));
			EngineLoop.RegisterScene("Second", () => new GameObject("second"));
			EngineLoop.LoadSceneNow("First");
			aeSceneManager manager = aeSceneManager.GetInstance();
			LogScene scene = new LogScene();
			manager.RegistSceneClass(scene);

			// Asking for the scene already loaded does nothing; the scene is not ended, so its log
			// keeps just start.
			manager.ChangeScene("First", true);
			Assert.Equal(new[] { "start" }, scene.log);

			manager.AddScene("Second", true);
			EngineLoop.RunFrame();
			Assert.NotNull(GameObject.Find("first"));	// additive keeps the scene and its objects
			Assert.NotNull(GameObject.Find("second"));
			Assert.Equal("First", Application.loadedLevelName);
			Assert.Equal(new[] { "start" }, scene.log);

			manager.ChangeScene("Second", true);
			// With true as the second argument there is no load progress to report, so
			// GetAsyncLoadCompleted gives -1; the scene still switches on the next frame.
			Assert.Equal(-1, manager.GetAsyncLoadCompleted());
			EngineLoop.RunFrame();
			Assert.Equal("Second", Application.loadedLevelName);
		}

		[Fact]
		public void MenuRoomFadedOutBuildsAgainOnTheNextFadeIn()
		{
			EngineLoop.Reset();
			// Clears sound manager state that an earlier test may have left.
			aeSoundManager.Release();
			foreach (aeRoomBase room in new aeRoomBase[] { new AppRoomMyPage(), new AppRoomTitle() })
			{
				// Each build stops at its menu prefab, which is not here.
				Assert.Throws<System.ApplicationException>(() => room.OnFadeInStart(null, false));
				// Fading out between the two builds must reset the room, so the reversed fade-in
				// builds again and fails the same way.
				room.OnFadeOutStart(null, false);
				Assert.Throws<System.ApplicationException>(() => room.OnFadeInStart(null, true));
			}
			// The my page room made by the room manager returns quietly without its prefab; its build
			// starts by clearing the back history.
			AppRoomMyPageMenu menu = new AppRoomMyPageMenu();
			menu.OnFadeInStart(null, false);
			menu.OnFadeOutStart(null, false);
			AppMenuBackProgress.Instance().Push(new AppMenuBackProgress.stProgInfo { connector = new aeRoomConnector(0, 0, 0, 99) });
			menu.OnFadeInStart(null, true);
			// The entry pushed just before, with to-room id 99, is no longer on top. This shows
			// the reversed fade-in rebuilt the menu.
			Assert.NotEqual(99, AppMenuBackProgress.Instance().Peek().connector.GetToRoomId());
		}

		[Fact]
		public void LayerPanelSitsAtItsCameraAndAddingOneLeavesTheCameraInPlace()
		{
			EngineLoop.Reset();
			aeLayerSystem.aeLayer layer = new aeLayerSystem.aeLayer();
			long first = layer.Regist("root", "cam", "p1");
			Assert.True(layer.SetCameraPosition(first, new Vector3(5f, 0f, 0f)));
			// A second panel with the same root and camera names shares that camera, which keeps
			// the position set through the first handle; the new panel sits at zero local
			// position.
			long second = layer.Regist("root", "cam", "p2");
			Assert.Equal(new Vector3(5f, 0f, 0f), layer.GetCamera(second).GetGameObject().transform.localPosition);
			Assert.Equal(Vector3.zero, layer.GetPanelLocalPosition(second));
		}
	}
}
