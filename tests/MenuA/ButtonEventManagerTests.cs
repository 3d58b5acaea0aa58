/*
 * Checks the global menu's button handling. A pressed group's callback may reset the manager and
 * register another group within the same Execution, and deleting a sub-menu button hides its
 * object. The factory test fills private lists through the reflection helper Set from
 * BuyAgeErrWinTests.
 */
using System.Collections.Generic;
using GlobalMenu;
using UnityEngine;
using Xunit;

namespace Tests.MenuA
{
	[Collection("EngineLoop")]
	public class ButtonEventManagerTests
	{
		[Fact]
		public void AButtonCallbackResetsTheGroupsAndRegistersTheNextScreensGroup()
		{
			AppButtonEventManager manager = AppButtonEventManager.Instance();
			AppButtonEventManager.Initialize();
			GameObject button = new GameObject("ok");
			button.AddComponent<aeButtonComponent>();
			int pressed = 0;
			// The callback clears every group and registers group 2 from inside Execution;
			// afterwards only group 2 is registered.
			manager.CreateGroup(1, b => { pressed++; manager.Reset(); manager.CreateGroup(2, null); });
			manager.RegistButton(1, 0, button);
			// Marks the button as pressed, so the next Execution runs group 1's callback without
			// any input.
			manager.SetForcePressButton(1, button);

			manager.Execution();

			Assert.Equal(1, pressed);
			Assert.False(manager.IsRegistGroupPri(1));
			Assert.True(manager.IsRegistGroupPri(2));
			AppButtonEventManager.Release();
		}

		[Fact]
		public void ADeletedSubMenuButtonIsHiddenInTheStock()
		{
			AppGlobalMenuBtnFactory factory = new AppGlobalMenuBtnFactory();
			GameObject button = new GameObject("sub");
			AppGlobalMenuBtnFactory.stButtonParam param = new AppGlobalMenuBtnFactory.stButtonParam { obj = button };
			param.info.id = eButtonTypeID.Quest;
			// The private sub-button list holds only this Quest button and the stock list starts
			// empty, so DeleteSubButton has exactly one entry to find.
			BuyAgeErrWinTests.Set(factory, "m_subBtnInfoList", new List<AppGlobalMenuBtnFactory.stButtonParam> { param });
			BuyAgeErrWinTests.Set(factory, "m_stockBtnInfoList", new List<AppGlobalMenuBtnFactory.stButtonParam>());

			Assert.True(factory.DeleteSubButton(eButtonTypeID.Quest));
			Assert.False(button.activeSelf);
		}
	}
}
