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

		[Fact]
		public void SeAndVoiceFaderStartOneSound()
		{
			EngineLoop.Reset();
			aeSoundManager.Release();

			// Each Fader entry point ends in the group's FaderBase and hands back the new handle.
			Assert.NotEqual(-1L, aeSoundManager.GetSE().Fader(aeSoundFileName.eList.SeBgEffIn, 0.5f, 0.5f));
			Assert.NotEqual(-1L, aeSoundManager.GetVoice().Fader("voice", 0.5f, 0.5f));
		}

		[Fact]
		public void SoundResumedDuringItsPauseFadeKeepsPlaying()
		{
			EngineLoop.Reset();
			aeSound.aeSoundObject sound = new GameObject("bgm").AddComponent<aeSound.aeSoundObject>();
			sound.Create();
			aeSound.aeSoundData data = new aeSound.aeSoundData();
			data.SetClip(new AudioClip());
			data.SetVolume(100f);
			data.SetMasterGroupVolumeRate(1f);
			data.SetGroupVolumeRate(1f);
			data.SetPitch(1f);
			data.SetLoop(true);
			data.SetPauseTime(1f);
			data.SetRePlayTime(0.1f);
			sound.Play(1, data);

			sound.Pause();
			EngineLoop.RunFrame();
			sound.RePlay();
			for (int i = 0; i < 60; i++) EngineLoop.RunFrame();
			Assert.True(sound.IsPlaying());
			Assert.Equal(1f, sound.GetAudio().volume);
		}

		[Fact]
		public void DatabaseCacheClearDropsTheMasterTablesItHasDatesFor()
		{
			EngineLoop.PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
			StartAsPlayer();
			aeLocalDb.aeLocalDbManager db = aeLocalDb.aeLocalDbManager.GetInstance();
			aeJson.aeJsonData rows = aeJson.aeJsonData.NewArrayJsonData();
			aeJson.aeJsonData row = aeJson.aeJsonData.NewObjectJsonData();
			row["name"] = AppDataUtil.ConvertFromPrimitiveToJsonData("Curry");
			rows.Add(row);
			Assert.True(db.ImportJsonData("cooktheme", rows, false));
			AppNetDataContainer.GetInstance().SetTableDate1("cooktheme", "2020-01-01 00:00:00");

			AppCacheClear.CacheClear(AppCacheClear.CDFLG_DATABASE);

			Assert.False(db.IsTableExists("cooktheme"));
			Assert.Null(AppNetDataContainer.GetInstance().GetTableDate1("cooktheme"));
		}

		[Fact]
		public void FullEffectPoolReplacesTheEffectOfLowestRankNotAListEnd()
		{
			EngineLoop.Reset();
			string excellent = aeEffectFileName.eList.InputExcellent.ToString();
			string boil = aeEffectFileName.eList.Boil.ToString();
			var pool = new aeEffect.aeEffectController(2);
			Func<string, long> create = name =>
			{
				aeGameObjectCache.Regist(0, aeEffect.aeEffectFile.GetFileData(name).GetPath(), new GameObject(name));
				return pool.Create(name, null, -1, Vector3.zero, Vector3.zero, Vector3.one, null);
			};
			long first = create(excellent);
			long rank10 = create(excellent);
			pool.Delete(first);
			long rank0 = create(boil);

			// The pool is full: the new rank-0 effect takes the place of the rank-10 one, the only
			// slot whose rank number is above its own.
			create(boil);

			Assert.False(pool.IsActive(rank10));
			Assert.True(pool.IsActive(rank0));
			Assert.Equal(2, pool.GetActiveCount());
		}
	}
}
