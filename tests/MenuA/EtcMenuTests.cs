/*
 * Checks that pressing the profile screen's player-name button queues a request asking the etc
 * menu for its name editor. It drives the button event manager through one Execution pass and
 * reads the request back from AppRequestInfo.
 */
using UnityEngine;
using Xunit;

namespace Tests.MenuA
{
	/// <summary>プロフィール画面：プレイヤー名ボタンで名前編集メニューへ.</summary>
	[Collection("EngineLoop")]
	public class ChangeProfileRootTests
	{
		[Fact]
		public void PlayerNameButtonAsksTheEtcMenuForTheNameEditor()
		{
			AppButtonEventManager manager = AppButtonEventManager.Instance();
			AppButtonEventManager.Initialize();
			GameObject button = new GameObject("name");
			button.AddComponent<aeButtonComponent>();
			AppMenuChangeProfileRootComponent root = new GameObject("profile").AddComponent<AppMenuChangeProfileRootComponent>();
			// The button goes into the private field before Initialize, so the root's setup runs
			// with this button already in place.
			typeof(AppMenuChangeProfileRootComponent).GetField("PLAYER_NAME_BTN_OBJ", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(root, button);
			root.Initialize();
			// ePri is reached by reflection from the manager's assembly and parsed by its member
			// name.
			manager.SetForcePressButton((int)System.Enum.Parse(typeof(AppButtonEventManager).Assembly.GetType("AppBtnEventGpPri.ePri"), "EtcProfile"), button);

			manager.Execution();

			AppRequestInfoFactory.stRequestInfo req = new AppRequestInfoFactory.stRequestInfo();
			Assert.True(AppRequestInfo.Instance().Get("AppMenuEtcComponent", ref req));
			Assert.Equal(AppMenuEtcComponent.eMenuID.PlayerName, ((AppMenuEtcComponent.stMenuInfo)req.detail.data).menuID);
			AppButtonEventManager.Release();
		}
	}
}
