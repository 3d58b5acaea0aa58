/*
 * Covers menu components that can be built without their prefabs. MenuBRulesTests makes single
 * widgets, sets their fields and checks one visible effect each, such as hidden badges, cleared
 * slots, destroyed materials, digit layout and sprite names. MenuBSharedPartsTests sends
 * download-finished callbacks and tab changes through reflection. It checks the shared parts these
 * leave behind: the global menu's front filter is taken down, panels are shown, counter groups end
 * and the active background id changes. Both classes use FrontFilterMenu and Set from
 * BuyAgeErrWinTests, and the shared-parts tests run in the EngineLoop collection.
 */
using System.Reflection;
using GlobalMenu;
using UnityEngine;
using Xunit;
using static Tests.MenuA.BuyAgeErrWinTests;

namespace Tests.MenuB
{
	/// Menu widgets and windows that run without a prefab.
	public class MenuBRulesTests
	{
		[Fact]
		public void NewBadgeIsHiddenByAZeroCount()
		{
			GameObject obj = new GameObject("badge");
			AppBatchComponent badge = obj.AddComponent<AppBatchComponent>();
			// A count of zero both hides the badge's object and is kept as the count.
			badge.SetCount( 0 );
			Assert.False( obj.activeSelf );
			Assert.Equal( 0, badge.GetCount() );
		}

		[Fact]
		public void EmptyAbilitySlotHidesItsNumberSpriteCounter()
		{
			AppMenuAbilityIcon icon = new GameObject("icon").AddComponent<AppMenuAbilityIcon>();
			icon.m_iconObj = new GameObject("sprite");
			icon.m_iconObj.AddComponent<aeNGUISpriteExtend>();
			icon.m_addValue = new GameObject("add");
			icon.m_addValue.AddComponent<AppMenuNumberSpriteComponent>();
			// A default sSettingInfo is the empty slot, and the number counter's object is
			// expected to end up inactive.
			icon.InitItem( new AppMenuAbilityIcon.sSettingInfo() );
			Assert.False( icon.m_addValue.activeSelf );
		}

		[Fact]
		public void EmptySellSlotHidesItsNewBadge()
		{
			AppMenuAbilityIcon icon = new GameObject("icon").AddComponent<AppMenuAbilityIcon>();
			icon.m_type = AppMenuAbilityIcon.eType.abilitySell;
			icon.m_iconObj = new GameObject("sprite");
			icon.m_iconObj.AddComponent<aeNGUISpriteExtend>();
			icon.m_newObj = new GameObject("new");
			// InitItem is expected to report success for an empty sell slot while still turning
			// the new badge off.
			Assert.True( icon.InitItem( new AppMenuAbilityIcon.sSettingInfo() ) );
			Assert.False( icon.m_newObj.activeSelf );
		}

		[Fact]
		public void DestroyedSSRendererDestroysItsClipMaterials()
		{
			GameObject obj = new GameObject("ss");
			// The renderer sits under a UIPanel, and the clip material read below is expected to
			// be destroyed along with the renderer's object.
			obj.transform.parent = new GameObject("panel").AddComponent<UIPanel>().transform;
			AppModuleSSRendererComponent ss = obj.AddComponent<AppModuleSSRendererComponent>();
			ss.SetBaseMaterial( new[] { new Material( Shader.Find("Unlit/Transparent Colored") ) } );
			Material clip = ss.GetMaterial()[0];
			Object.DestroyImmediate( obj );
			// The comparison uses Unity's overloaded equality, which is true for a destroyed
			// object even though the reference is still held.
			Assert.True( clip == null );
		}

		[Fact]
		public void FloatNumberKeepsItsDigitsInPlace()
		{
			AppMenuNumberSpriteComponent num = new GameObject("num").AddComponent<AppMenuNumberSpriteComponent>();
			num.SPRITE = new aeNGUISpriteExtend[3];
			for( int i = 0; i < 3; i++ )
				num.SPRITE[i] = new GameObject("digit" + i).AddComponent<aeNGUISpriteExtend>();
			num.SPRITE_NAME = "num_";
			num.DOT.dot = new GameObject("dot");
			num.DOT.sprite_move_right_diff = new Vector3( 5f, 0f, 0f );

			// Three sprites keep 1.23. The leading 1 lands in SPRITE[2] at x = 0, and SPRITE[1],
			// right of the dot, moves by the 5-unit dot offset.
			num.CreateSprite( 1.23456f );	// more fractional digits than sprites: 1.23
			Assert.Equal( "num_1", num.SPRITE[2].spriteName );
			Assert.Equal( 5f, num.SPRITE[1].transform.localPosition.x );
			Assert.Equal( 0f, num.SPRITE[2].transform.localPosition.x );

			// SPRITE[1] sat at x = 5 after the first call and must be back at 0, with SPRITE[0]
			// now at 5. This shows offsets are set afresh for each value, not added to the old
			// ones.
			num.CreateSprite( 2.5f );	// the shown value is updated
			Assert.Equal( 5f, num.SPRITE[0].transform.localPosition.x );
			Assert.Equal( 0f, num.SPRITE[1].transform.localPosition.x );
		}

		[Fact]
		public void CookedDishInTheBookShowsItsZeroPaddedSprite()
		{
			AppMenuEtcBookListItemComponent item = new GameObject("book item").AddComponent<AppMenuEtcBookListItemComponent>();
			aeNGUISpriteExtend icon = new GameObject("icon").AddComponent<aeNGUISpriteExtend>();
			Set(item, "ITEM", icon);
			Set(item, "IS_NEW", new GameObject("new").AddComponent<aeNGUISpriteExtend>());
			AppDishMasterData dish = new AppDishMasterData();
			dish.SetId(7);
			// A cooked dish with id 7 is expected to show sprite 0007, the id padded to four
			// digits.
			item.SetData(new AppMenuEtcBookItem { dish = dish, cooked = true });
			Assert.Equal("0007", icon.spriteName);
		}
	}

	/// Menu screens on the parts they share: the global menu's front filter and the background.
	[Collection("EngineLoop")]
	public class MenuBSharedPartsTests
	{
		/// a download callback of com answering with the given state and no data
		static void LoadEnd(object com, string name, long handle, aeAssetBundleManager.eDownLoadState state)
		{
			// Load callbacks are generic in the asset type, so the method is closed over
			// GameObject. It is then called with a null asset, the handle, the state and an error
			// text.
			com.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(typeof(GameObject))
				.Invoke(com, new object[] { null, handle, state, "error" });
		}

		[Fact]
		public void ATutorialLoadThatFailsOrHasNoDataTakesDownTheTutorialFilter()
		{
			// FrontFilterMenu returns the global menu that uses this filter object. The tutorial
			// filter is raised before each call, so every type and state starts with it shown.
			AppGlobalMenu global = FrontFilterMenu(new GameObject("filter"));
			foreach (System.Type type in new[] { typeof(AppMenuMyPageSubMenuItemComponent), typeof(AppMenuEtcListComponent), typeof(AppMenuMyPageHomeComponent), typeof(AppMenuMyPageRootComponent) })
				foreach (aeAssetBundleManager.eDownLoadState state in new[] { aeAssetBundleManager.eDownLoadState.Success, aeAssetBundleManager.eDownLoadState.Failed }) {
					global.ShowFrontFilter(eFrontFilterFlgID.Tutorial);
					try {
						LoadEnd(new GameObject("item").AddComponent(type), "OnLoadTutorialAssetEnd", 0, state);
					} catch (TargetInvocationException) {
						// the web view window or the login bonus check that comes next has no prefab or data here
					}
					Assert.False(AppGlobalMenu.IsShowFrontFilter());
				}
		}

		[Fact]
		public void AFailedIconLoadStillShowsTheAbilityDetail()
		{
			FrontFilterMenu(new GameObject("filter"));
			AppMenuAbilityDetailRootComponent detail = new GameObject("detail").AddComponent<AppMenuAbilityDetailRootComponent>();
			GameObject baseObj = new GameObject("base");
			baseObj.SetActive(false);
			// BASE_OBJ starts inactive, so the assertion shows that the failed load still switched
			// the detail on.
			Set(detail, "BASE_OBJ", baseObj);
			LoadEnd(detail, "OnAssetsLoadEnd", 0, aeAssetBundleManager.eDownLoadState.Failed);
			Assert.True(baseObj.activeSelf);
		}

		[Fact]
		public void AFailedBannerLoadStillEndsTheBannerUpdate()
		{
			bool ended = false;
			// The group's end action sets ended, and one Add registers the pending banner load.
			// DeleteGroup in finally removes the group whether or not the callback threw.
			AppCounterReport.Instance().CreateGroup(AppMenuMyPageBannerComponent.REQUEST_NAME, () => ended = true);
			AppCounterReport.Instance().Add(AppMenuMyPageBannerComponent.REQUEST_NAME);
			try {
				LoadEnd(new GameObject("banner").AddComponent<AppMenuMyPageBannerComponent>(), "OnBannerItemAssetsLoadEnd", 0, aeAssetBundleManager.eDownLoadState.Failed);
			} finally {
				AppCounterReport.Instance().DeleteGroup(AppMenuMyPageBannerComponent.REQUEST_NAME);
			}
			Assert.True(ended);
		}

		[Fact]
		public void AFailedIconLoadStillEndsTheDeckAndPieceListLoads()
		{
			AppGlobalMenu global = FrontFilterMenu(new GameObject("filter"));
			GameObject root = new GameObject("departure");
			root.SetActive(false);			// its Awake needs the deck slots of its prefab
			AppMenuQuestDepartureComponent departure = root.AddComponent<AppMenuQuestDepartureComponent>();
			GameObject decks = new GameObject("decks");
			decks.SetActive(false);
			Set(departure, "DECK_PARENT", decks);
			// The one deck entry has handle 7, matching the handle passed to OnLoadEnd.
			// DECK_PARENT starts inactive and must be shown afterward.
			aeList<AppMenuQuestDepartureComponent.stDeckInfo> units = new aeList<AppMenuQuestDepartureComponent.stDeckInfo>(32);
			units.Add(new AppMenuQuestDepartureComponent.stDeckInfo { handle = 7 });
			Set(departure, "m_list", new System.Collections.Generic.Dictionary<int, aeList<AppMenuQuestDepartureComponent.stDeckInfo>> { { 0, units } });
			try {
				LoadEnd(departure, "OnLoadEnd", 7, aeAssetBundleManager.eDownLoadState.Failed);
			} catch (TargetInvocationException) {
				// the rest of the shown screen has no prefab here
			}
			Assert.True(decks.activeSelf);

			AppMenuPieceListComponent pieces = new GameObject("pieces").AddComponent<AppMenuPieceListComponent>();
			AppMenuPieceListComponent.sAbilityInfo ability = new AppMenuPieceListComponent.sAbilityInfo();
			// The piece list uses the same handle 7, and the normal filter is raised so the
			// assertion shows the failed icon load takes it down.
			ability.assetInfo.handle = 7;
			Set(pieces, "m_ability_info_list", new[] { ability });
			global.ShowFrontFilter(eFrontFilterFlgID.Normal);
			LoadEnd(pieces, "OnAbilityIconLoadEnd", 7, aeAssetBundleManager.eDownLoadState.Failed);
			Assert.False(AppGlobalMenu.IsShowFrontFilter());
		}

		[Fact]
		public void AFailedFirstTutorialDownloadEndsTheWait()
		{
			aeLocalDb.aeLocalDbManager.GetInstance().OpenDB(true);		// the filter's and the error box's words come from the DB
			AppGlobalMenu global = FrontFilterMenu(new GameObject("filter"));
			Set(global, "m_loading", new AppGlobalMenuLoading());	// not set up, so it shows no animation
			try {
				AppMenuTutorial.AppMenuTutorialFirstDownloadComponent download = new AppMenuTutorial.AppMenuTutorialFirstDownloadComponent();
				// The download is put in its TutorialAssets state, and the Http filter is raised,
				// before the failed OnLoadEnd arrives.
				Set(download, "m_state", AppMenuTutorial.AppMenuTutorialFirstDownloadComponent.eState.TutorialAssets);
				global.ShowFrontFilter(eFrontFilterFlgID.Http);
				LoadEnd(download, "OnLoadEnd", 0, aeAssetBundleManager.eDownLoadState.Failed);
				Assert.False(AppGlobalMenu.IsShowFrontFilter());
			} finally {
				// m_loading is cleared again so this instance does not carry into later tests.
				Set(global, "m_loading", null);
			}
		}

		[Fact]
		public void EachQuestTabShowsItsOwnBackground()
		{
			// the background root as its prefab holds it: two panels, each with its background copy,
			// and the quest atlases
			GameObject root = new GameObject("bgRoot");
			// The root stays inactive while PANEL_LIST and ATLAS_LIST are set, so activation sees
			// both.
			root.SetActive(false);
			AppBGComponent bg = root.AddComponent<AppBGComponent>();
			// One atlas serves both quest backgrounds; only the ids tell them apart.
			UIAtlas atlas = root.AddComponent<UIAtlas>();
			Set(bg, "PANEL_LIST", new GameObject[] { new GameObject("panel0"), new GameObject("panel1") });
			Set(bg, "ATLAS_LIST", new AppBGComponent.stBgAtlasInfo[] {
				new AppBGComponent.stBgAtlasInfo { id = AppBGComponent.eBgId.QuestEvent, atlas = atlas },
				new AppBGComponent.stBgAtlasInfo { id = AppBGComponent.eBgId.QuestSpecial, atlas = atlas } });
			root.SetActive(true);
			// Each entry of the static m_panel_info_list is read, given a bg sprite object and a
			// prefab path, and stored back with SetValue. The writeback is needed if the elements
			// are value types, because GetValue hands out a boxed copy.
			System.Array panels = (System.Array)typeof(AppBGComponent).GetField("m_panel_info_list", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			for (int i = 0; i < panels.Length; i++) {
				object info = panels.GetValue(i);
				info.GetType().GetField("bg").SetValue(info, new GameObject("bg" + i).AddComponent<aeNGUISpriteExtend>().gameObject);
				info.GetType().GetField("prefabPath").SetValue(info, "Prefabs/Menu/Bg/DefaultBg");
				panels.SetValue(info, i);
			}
			try {
				AppMenuQuestChapterComponent chapter = new GameObject("chapter").AddComponent<AppMenuQuestChapterComponent>();
				// An empty func_tab and the two scroll bars are the parts ChangeTab is given here.
				Set(chapter, "m_setting_info", new AppMenuQuestChapterComponent.stSettingInfo { func_tab = type => { } });
				Set(chapter, "SCROLL_BAR", new GameObject("bar").AddComponent<UIScrollBar>());
				Set(chapter, "BANNER_SC_BAR", new GameObject("bannerBar").AddComponent<UIScrollBar>());
				MethodInfo changeTab = typeof(AppMenuQuestChapterComponent).GetMethod("ChangeTab", BindingFlags.NonPublic | BindingFlags.Instance);
				// Switching to Event and then to Special is expected to set each tab's own
				// background id as the active one.
				changeTab.Invoke(chapter, new object[] { (int)AppMenuQuestChapterComponent.eTab.Event });
				Assert.Equal(AppBGComponent.eBgId.QuestEvent, AppBGComponent.GetActiveBgId());
				changeTab.Invoke(chapter, new object[] { (int)AppMenuQuestChapterComponent.eTab.Special });
				Assert.Equal(AppBGComponent.eBgId.QuestSpecial, AppBGComponent.GetActiveBgId());
			} finally {
				// Clears AppBGComponent's static instance so this background root does not outlive
				// the test.
				Set(bg, "m_instance", null);
			}
		}
	}
}
