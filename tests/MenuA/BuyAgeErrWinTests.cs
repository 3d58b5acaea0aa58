using System.Reflection;
using GlobalMenu;
using UnityEngine;
using Xunit;

namespace Tests.MenuA
{
	[Collection("EngineLoop")]
	public class BuyAgeErrWinTests
	{
		internal static T Set<T>(T com, string name, object value)
		{
			FieldInfo f = typeof(T).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			f.SetValue(f.IsStatic ? null : (object)com, value);
			return com;
		}

		/// the parts of the global menu that put its front filter up and take it down
		internal static AppGlobalMenu FrontFilterMenu(GameObject filter)
		{
			AppGlobalMenu global = new GameObject("global").AddComponent<AppGlobalMenu>();
			global.gameObject.SetActive(false);
			Set(global, "m_frontFilterInfo", new AppGlobalMenu.sFilterInfo { typeInfo = new AppGlobalMenu.sFilterTypeInfo[(int)eFrontFilterFlgID.Max] });
			Set(global, "m_frontFilterPanel", filter);
			return Set(global, "m_instance", global);
		}

		static GameObject Obj<T>(T com, string name)
		{
			GameObject obj = new GameObject(name);
			Set(com, name, obj);
			return obj;
		}

		[Fact]
		public void ClosingTheAgeErrorWindowShowsTheAgeInputAgain()
		{
			EngineLoop.Reset();
			aeSoundManager.Release();			// another test's frame loop may have dropped its objects
			// the parts of the global menu that the age input calls
			AppGlobalMenu global = FrontFilterMenu(new GameObject("m_frontFilterPanel"));
			AppRequestInfoFactory req = new AppRequestInfoFactory(-1);
			req.Initialize(-1);
			Set(global, "m_request", req);

			// the buy menu and its two windows, as their prefabs hold them
			AppBuyMostMenu menu = new GameObject("menu").AddComponent<AppBuyMostMenu>();
			Set(menu, "m_cam", new GameObject("cam").AddComponent<Camera>());
			GameObject menuRoot = Obj(menu, "m_rootPanel");
			Obj(menu, "m_popupRootPanel");
			AppRequestInfo.Instance().Add("test", AppBuyMostMenu.REQUEST_NAME, (int)AppBuyMostMenu.eRequestID.Initialize, new AppBuyMostMenu.sSettingInfo());
			EngineLoop.RunFrame();

			AppBuyAgeCheckWin check = new GameObject("check").AddComponent<AppBuyAgeCheckWin>();
			GameObject checkRoot = Obj(check, "m_rootPanelObj");
			GameObject next = Obj(check, "m_nextButtonObj");
			Obj(check, "m_termsButtonObj");
			Obj(check, "m_returnButtonObj");
			Obj(check, "m_birthdayInputObj").AddComponent<UIInput>();
			Obj(check, "m_birthdayTextObj").AddComponent<aeNGUILabelExtend>();
			Assert.True(check.Initialize(new AppBuyAgeCheckWin.sSettingInfo()));
			Set(Set(menu, "m_buyAgeCheckWinObj", check.gameObject), "m_buyAgeChkWinCom", check);

			AppBuyAgeErrWin err = new GameObject("err").AddComponent<AppBuyAgeErrWin>();
			GameObject errRoot = Obj(err, "m_rootPanelObj");
			GameObject close = Obj(err, "m_closeBtnObj");
			Assert.True(err.Initialize(new AppBuyAgeErrWin.sSettingInfo()));
			Set(Set(menu, "m_ageErrWinObj", err.gameObject), "m_ageErrWinCom", err);

			// the birthday is asked for, "next" with the field left empty brings the error window
			AppRequestInfo.Instance().Add(AppBuyBusinessFlow.REQUEST_NAME, AppBuyMostMenu.REQUEST_NAME, (int)AppBuyMostMenu.eRequestID.ShowAgeCheckWin, true);
			EngineLoop.RunFrame();
			check.OnSelectButton(next);
			EngineLoop.RunFrame();
			Assert.True(errRoot.activeSelf);
			Assert.False(checkRoot.activeSelf);

			err.OnSelectButton(close);
			EngineLoop.RunFrame();
			Assert.False(errRoot.activeSelf);
			Assert.True(checkRoot.activeSelf);
			Assert.True(menuRoot.activeSelf);
		}
	}
}
