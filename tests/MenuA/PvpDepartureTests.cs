using System.Reflection;
using aeAnimationEngine;
using GlobalMenu;
using UnityEngine;
using Xunit;
using static Tests.MenuA.BuyAgeErrWinTests;

namespace Tests.MenuA
{
	[Collection("EngineLoop")]
	public class PvpDepartureTests
	{
		static C Part<T, C>(T com, string name) where C : Component
		{
			C part = new GameObject(name).AddComponent<C>();
			Set(com, name, part);
			return part;
		}

		[Fact]
		public void TheDeckShownAfterAMoveReachesTheDepartureScreen()
		{
			EngineLoop.Reset();
			aeSoundManager.Release();			// another test's frame loop may have dropped its objects
			EngineLoop.PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "menua-tests-" + System.Guid.NewGuid().ToString("N"));
			Assert.True(aeLocalDb.aeLocalDbManager.GetInstance().OpenDB(true));		// the deck text's words come from an empty DB
			FieldInfo userField = typeof(AppApplicationManager).GetField("m_user_data_instance", BindingFlags.NonPublic | BindingFlags.Static);
			object savedUser = userField.GetValue(null);
			AppUserData user = new AppUserData();
			for (int i = 0; i < 3; i++)
				user.GetDeckList().Add(new AppDeckUserData());
			user.SetDeckNumMax(3);
			userField.SetValue(null, user);
			try
			{
				// the global menu's front filter, which the deck view puts up and takes down
				FrontFilterMenu(new GameObject("filter"));

				// the deck view as its prefab holds it: cursor and panel animators, three panels, deck text, deck dots
				AppMenuDeckViewComponent view = new GameObject("deckView").AddComponent<AppMenuDeckViewComponent>();
				Part<AppMenuDeckViewComponent, ae2DAnimatorComponent>(view, "m_cursor");
				ae2DAnimatorComponent panels = Part<AppMenuDeckViewComponent, ae2DAnimatorComponent>(view, "m_deckPanelList");
				panels.m_keys = new string[] { "ChangeRight_1" };
				panels.m_animators = new ae2DAnimatorComponent.AnimationInfos[] { new ae2DAnimatorComponent.AnimationInfos { info = new ae2DAnimatorComponent.AnimationInfo[0] } };
				AppMenuDeckViewGroupComponent[] groups = new AppMenuDeckViewGroupComponent[3];
				for (int i = 0; i < groups.Length; i++)
					groups[i] = Set(new GameObject("panel" + i).AddComponent<AppMenuDeckViewGroupComponent>(), "m_deckItem", new GameObject[0]);
				Set(view, "m_deckItem", groups);
				Part<AppMenuDeckViewComponent, aeNGUILabelExtend>(view, "m_deckText");
				AppMenuDeckSelIcon dots = Part<AppMenuDeckViewComponent, AppMenuDeckSelIcon>(view, "m_deckSelIcon");
				Set(dots, "DECK_SEL_ICON", new GameObject("dot").AddComponent<aeNGUISpriteExtend>().gameObject);
				Set(dots, "CENTER_POS", new GameObject("center"));

				AppMenuPvpDepartureComponent departure = new GameObject("departure").AddComponent<AppMenuPvpDepartureComponent>();
				Set(departure, "m_menuPanel", new GameObject("menu"));
				Set(departure, "m_deckViewCom", view);
				AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum = 0;
				departure.InitFirst(new AppMenuPvpDepartureComponent.sSettingInfo { cam = new GameObject("cam").AddComponent<Camera>(), callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo() });
				departure.Initialize();
				EngineLoop.RunFrame();

				// from the first deck a move right shows the third
				view.MoveRight();
				EngineLoop.RunFrame();
				Assert.Equal(2, view.GetNowSelDeckIndex());
				Assert.Equal(2, AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum);
			}
			finally
			{
				userField.SetValue(null, savedUser);
			}
		}

		[Fact]
		public void PanelsPastTheUnitsOfTheDeckShownAreHidden()
		{
			// a deck view panel with two unit slots, shown again for a deck of one unit
			GameObject[] slots = { new GameObject("slot0"), new GameObject("slot1") };
			aeList<AppStateInfo.stUnitDispInfo> units = new aeList<AppStateInfo.stUnitDispInfo>(4);
			units.Add(new AppStateInfo.stUnitDispInfo());
			Set(new GameObject("panel").AddComponent<AppMenuDeckViewGroupComponent>(), "m_deckItem", slots).SetData(units, AppMenuDeckViewComponent.ePanelViewType.Status);
			Assert.True(slots[0].activeSelf);
			Assert.False(slots[1].activeSelf);
			// a quest departure team row shown again for a team with no units
			GameObject slot = new GameObject("slot");
			Set(new GameObject("row").AddComponent<AppMenuQuestDepartureDeckComonent>(), "m_deckItem", new[] { slot }).SetData(new aeList<AppMenuQuestDepartureComponent.stDeckInfo>(4));
			Assert.False(slot.activeSelf);
		}
	}

	[Collection("EngineLoop")]
	public class PvpHomeRootTests
	{
		[Fact]
		public void BackFromTheRankingMenuShowsTheRootMenuAgain()
		{
			EngineLoop.Reset();
			FieldInfo service = typeof(AppApplicationManager).GetField("m_service_available", BindingFlags.NonPublic | BindingFlags.Static);
			object savedService = service.GetValue(null);
			service.SetValue(null, new AppServiceAvailable());
			try
			{
				AppGlobalMenu global = new GameObject("global").AddComponent<AppGlobalMenu>();
				global.gameObject.SetActive(false);
				Set(global, "m_instance", global);
				AppMenuPvpHomeRootComponent root = new GameObject("pvpRoot").AddComponent<AppMenuPvpHomeRootComponent>();
				GameObject panel = new GameObject("panel");
				Set(root, "m_menuPanelObj", panel);

				// the ranking button hid the root panel; the home menu asks the root back
				panel.SetActive(false);
				root.SetRno((int)AppMenuPvpHomeRootComponent.eStatus.TransRankingMenu);
				AppRequestInfo.Instance().Add("AppMenuPvpHomeComponent", AppMenuPvpHomeRootComponent.REQUEST_NAME, (int)AppMenuPvpHomeRootComponent.eRequestID.ReversMenu, null);
				EngineLoop.RunFrame();
				Assert.True(panel.activeSelf);
				Assert.Equal((int)AppMenuPvpHomeRootComponent.eStatus.Action, root.GetRno());
			}
			finally
			{
				service.SetValue(null, savedService);
			}
		}
	}
}
