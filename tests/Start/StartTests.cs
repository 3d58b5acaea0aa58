using System;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
	/// <summary>
	/// The start as the Player runs it: each scene of AppApplicationManager.eRoom is one GameObject
	/// holding its App*SceneSetting; the first (Caution) is loaded and the frame loop runs.
	/// </summary>
	[Collection("EngineLoop")]
	public class StartTests
	{
		static void StartAsPlayer()
		{
			EngineLoop.Reset();
			for (var room = (AppApplicationManager.eRoom)0; room < AppApplicationManager.eRoom.RoomMax; room++)
			{
				Type setting = typeof(AppSceneSetting).Assembly.GetType("App" + room + "SceneSetting");
				EngineLoop.RegisterScene(room.ToString(), () => new GameObject(setting.Name).AddComponent(setting));
			}
			EngineLoop.LoadSceneNow(AppApplicationManager.eRoom.Caution.ToString());
			EngineLoop.Run(3);
		}

		[Fact]
		public void FirstSceneCreatesTheApplicationManagerAndEntersTheStarterRoom()
		{
			StartAsPlayer();

			GameObject app = GameObject.Find("__aeApplicationManager");
			Assert.NotNull(app);
			Assert.NotNull(app.GetComponent<AppApplicationManager>());
			// The caution scene registered with aeSceneManager installs the room manager, which
			// entered its starter room.
			aeRoomManager rooms = aeRoomManager.GetInstance();
			Assert.IsType<AppRoomManager>(rooms);
			Assert.True(rooms.IsActiveRoom(aeRoomManager.ROOM_ID_STARTER));
		}

		[Fact]
		public void ChangeSceneLoadsTheNextRegisteredScene()
		{
			StartAsPlayer();
			GameObject app = GameObject.Find("__aeApplicationManager");
			aeRoomManager rooms = aeRoomManager.GetInstance();

			AppRoomManager.ChangeScene(AppApplicationManager.eRoom.Title);
			EngineLoop.Run(3);

			Assert.Equal("Title", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("AppTitleSceneSetting"));
			Assert.Null(GameObject.Find("AppCautionSceneSetting"));
			// The title scene installed a room manager of its own; the application manager lives on.
			Assert.NotSame(rooms, aeRoomManager.GetInstance());
			Assert.True(aeRoomManager.GetInstance().IsActiveRoom(aeRoomManager.ROOM_ID_STARTER));
			Assert.Same(app, GameObject.Find("__aeApplicationManager"));
		}
	}
}
