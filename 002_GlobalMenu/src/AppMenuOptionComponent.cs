/*
 * Turns taps on a battle-menu settings panel into sound and push settings for the Etc menu.
 * InitFirst finds AppBattleMenuSettingComponent on SETTING_OBJ and shows the help text. Initialize
 * rebuilds the EtcOption button group and registers each of the panel's button objects by array
 * position. SettingButtonEvent maps that position, in eSetting order, to a volume, the push flag
 * or Return. Both Return and OnBackMenu go back to the Etc list, save local data and set the push
 * tag from the saved flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuOptionComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	[SerializeField]
	private GameObject SETTING_OBJ;

	private AppBattleMenuSettingComponent m_battle_menu_setting_com;

	public override void InitFirst(object data = null)
	{
		this.InitFirstSettingComponent();
	}

	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		this.InitButtonEvent();
	}

	private void InitFirstSettingComponent()
	{
		if (this.SETTING_OBJ == null)
		{
			// Without SETTING_OBJ, the component stays null and InitButtonEvent later registers
			// nothing.
			return;
		}
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2001));
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
		this.m_battle_menu_setting_com = this.SETTING_OBJ.GetComponent<AppBattleMenuSettingComponent>();
	}

	private void InitButtonEvent()
	{
		if (this.m_battle_menu_setting_com == null)
		{
			return;
		}
		int num = (int)AppBtnEventGpPri.ePri.EtcOption;
		// Dropping an existing group first means re-entering the menu does not keep an older group
		// at this priority.
		if (AppButtonEventManager.Instance().IsRegistGroupPri(num))
		{
			AppButtonEventManager.Instance().DeleteGroup(num);
		}
		AppButtonEventManager.Instance().CreateGroup(num, new AppButtonEvent.OnSelect(this.SettingButtonEvent), null, 0.6f);
		for (int i = 0; i < this.m_battle_menu_setting_com.GetButtonObjects().Length; i++)
		{
			// Position i is the registration priority and also the eSetting value in
			// SettingButtonEvent, so the panel's button order has to match eSetting.
			AppButtonEventManager.Instance().RegistButton(num, i, this.m_battle_menu_setting_com.GetButtonObjects()[i]);
		}
	}

	private void DeleteButtonEvent()
	{
		int num = (int)AppBtnEventGpPri.ePri.EtcOption;
		if (AppButtonEventManager.Instance().IsRegistGroupPri(num))
		{
			AppButtonEventManager.Instance().DeleteGroup(num);
		}
	}

	public override void OnBackMenu()
	{
		AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.List, false, "AppMenuEtcComponent", null);
		AppLocalDataContainer.GetInstance().SaveData();
		// The tag is set to 1 when push is on and 0 when it is off, read after the data has been
		// saved.
		GrowthPush.GetInstance().SetTag("allow_push_notify", (!AppLocalDataContainer.GetInstance().IsOnPush()) ? "0" : "1");
	}

	private void ShowGlobalBackButton()
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();
	}

	private void HideGlobalBackButton()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
	}

	private void SettingButtonEvent(GameObject obj)
	{
		GameObject[] buttonObjects = this.m_battle_menu_setting_com.GetButtonObjects();
		for (int i = 0; i < buttonObjects.Length; i++)
		{
			// Buttons are matched by reference against the current array, so the index follows the
			// panel's order.
			if (buttonObjects[i] == obj)
			{
				switch (i)
				{
				case 0:
					// Each volume choice sets both the live sound group rate and the stored value.
					// The change takes effect at once and persists when SaveData runs on leaving.
					aeSoundManager.GetBGM().SetGroupVolumeRate(1f);
					AppLocalDataContainer.GetInstance().SetBGMVolume(1f);
					break;
				case 1:
					aeSoundManager.GetBGM().SetGroupVolumeRate(0f);
					AppLocalDataContainer.GetInstance().SetBGMVolume(0f);
					break;
				case 2:
					aeSoundManager.GetSE().SetGroupVolumeRate(1f);
					AppLocalDataContainer.GetInstance().SetSEVolume(1f);
					break;
				case 3:
					aeSoundManager.GetSE().SetGroupVolumeRate(0f);
					AppLocalDataContainer.GetInstance().SetSEVolume(0f);
					break;
				case 4:
					aeSoundManager.GetVoice().SetGroupVolumeRate(1f);
					AppLocalDataContainer.GetInstance().SetVoiceVolume(1f);
					break;
				case 5:
					aeSoundManager.GetVoice().SetGroupVolumeRate(0f);
					AppLocalDataContainer.GetInstance().SetVoiceVolume(0f);
					break;
				case 6:
					// Only the local flag changes here. The push tag is updated later, on
					// Return or in OnBackMenu.
					AppLocalDataContainer.GetInstance().SetPushFlag(true);
					break;
				case 7:
					AppLocalDataContainer.GetInstance().SetPushFlag(false);
					break;
				case 8:
					// This does the same as OnBackMenu, so the Return button and the global back
					// action leave the menu the same way.
					AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.List, false, "AppMenuEtcComponent", null);
					AppLocalDataContainer.GetInstance().SaveData();
					GrowthPush.GetInstance().SetTag("allow_push_notify", (!AppLocalDataContainer.GetInstance().IsOnPush()) ? "0" : "1");
					break;
				}
			}
		}
	}

	/// <summary>
	/// The order matches the panel's button array, and the switch uses the raw numbers 0 to 8 for
	/// these values.
	/// </summary>
	private enum eSetting
	{
		BGMON,
		BGMOFF,
		SEON,
		SEOFF,
		VoiceON,
		VoiceOFF,
		PushON,
		PushOFF,
		Return
	}
}
