/*
 * Colours the paired on and off buttons for the BGM, SE, voice and push settings from the locally
 * stored values. It refreshes every frame, so changes made elsewhere show at once.
 */
using UnityEngine;

/// <summary>
/// 設定項目のオン／オフ表示コンポーネント
/// </summary>
public class AppSettingComponent : MonoBehaviour
{
	/// <summary>
	/// These values index into SPRITE, so the array must be filled in this order.
	/// </summary>
	private enum eSetting
	{
		BGMON = 0,
		BGMOFF,
		SEON,
		SEOFF,
		VoiceON,
		VoiceOFF,
		PushON,
		PushOFF,
	};

	/* public variable members */
	[SerializeField]
	protected AppButtonStyleComponent[] SPRITE;

	/* private function members */
	private void Awake(){
		this.SetOnOffColor();
	}
	private void Update(){
		this.SetOnOffColor();
	}
	private void SetOnOffColor(){
		// A volume of exactly 0 counts as off: the ON button turns Negative and the OFF button
		// turns Positive. Any other volume gives the reverse.
		this.SetMode( eSetting.BGMON,		AppLocalDataContainer.GetInstance().GetBGMVolume() == 0.0f );
		this.SetMode( eSetting.BGMOFF,		AppLocalDataContainer.GetInstance().GetBGMVolume() != 0.0f );
		this.SetMode( eSetting.SEON,		AppLocalDataContainer.GetInstance().GetSEVolume() == 0.0f );
		this.SetMode( eSetting.SEOFF,		AppLocalDataContainer.GetInstance().GetSEVolume() != 0.0f );
		this.SetMode( eSetting.VoiceON,		AppLocalDataContainer.GetInstance().GetVoiceVolume() == 0.0f );
		this.SetMode( eSetting.VoiceOFF,	AppLocalDataContainer.GetInstance().GetVoiceVolume() != 0.0f );
		this.SetMode( eSetting.PushON,		!AppLocalDataContainer.GetInstance().IsOnPush() );
		this.SetMode( eSetting.PushOFF,		AppLocalDataContainer.GetInstance().IsOnPush() );
	}
	private void SetMode( eSetting setting, bool isInactive ){
		int index = (int)setting;
		// Settings whose index is past the end of the array are skipped, so a shorter array leaves
		// the trailing settings untouched.
		if ( SPRITE.Length <= index ){ return; }

		SPRITE[index].SetButtonModeColor(
			isInactive ? AppButtonStyleComponent.eButtonMode.Negative : AppButtonStyleComponent.eButtonMode.Positive,
			false
			);
	}
}
