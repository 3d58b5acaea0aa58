/*
 * Shows three buttons for the battle auto mode, saves the chosen mode and applies it to the rack
 * phrase controller and the battle speed rate. Update polls the sprites for clicks and saves the
 * first one clicked. The public SetAutoMode then reads the stored mode back and applies it.
 * SetActiveAutoButton shows the panel at the local origin or parks it off-screen.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class AppBattleAutoButtonComponent : aeMonoBehaviourBase
{
	//ボタンの最大速度.
	public const float MAX_SPEED = 2.0f;
	
	[SerializeField]
	private aeNGUISpriteExtend MANUAL_SPRITE;
	[SerializeField]
	private aeNGUISpriteExtend AUTO_1_SPRITE;
	[SerializeField]
	private aeNGUISpriteExtend AUTO_2_SPRITE;
	
	/// <summary>
	/// Cleared by SetActiveAutoButton(false); while it is false, any Update frame that handles no
	/// click deactivates the object.
	/// </summary>
	private bool m_reserve_acvtive;
	
	//各ボタンの押下を見てモード設定.
		public void SetAutoMode()
	{
		AppLocalDataContainer.eAutoMode auto_mode = (AppLocalDataContainer.eAutoMode)AppLocalDataContainer.GetInstance().GetAutoMode();
		this.SetAutoMode(auto_mode);
	}

	private void SetAutoMode(AppLocalDataContainer.eAutoMode mode)
	{
		// None keeps speed 1 with auto-good off, HightSpeed turns auto-good on at speed 1, and
		// SupperSpeed turns it on at speed 2. Any other value returns before the sprites or the
		// rate change.
		float speed = 1.0f;
		switch(mode)
		{
		case AppLocalDataContainer.eAutoMode.None:
			if (AppBattleObject.GetRackPhraseController() != null)
			{
				AppBattleObject.GetRackPhraseController().SetAutoGood(false);
			}
			speed = 1.0f;
			break;
			
		case AppLocalDataContainer.eAutoMode.HightSpeed:
			if (AppBattleObject.GetRackPhraseController() != null)
			{
				AppBattleObject.GetRackPhraseController().SetAutoGood(true);
			}
			speed = 1.0f;
			break;
			
		case AppLocalDataContainer.eAutoMode.SupperSpeed:
			if (AppBattleObject.GetRackPhraseController() != null)
			{
				AppBattleObject.GetRackPhraseController().SetAutoGood(true);
			}
			speed = 2.0f;
			break;
			
		default:
			return;
		}
		
		this.SetSpriteStyte(mode);
		
		aeSpeedRate.SetRate(aeSpeedRate.eType.BATTLE, speed);
	}

	private void SetSpriteStyte(AppLocalDataContainer.eAutoMode mode)
	{
		// The sprite index is compared with the mode's integer value, so the array order must
		// match the enum's values: mode 2 lights AUTO_2_SPRITE at full white and greys the other
		// two to 0.4.
		aeNGUISpriteExtend[] sprite = new aeNGUISpriteExtend[]{this.MANUAL_SPRITE, this.AUTO_1_SPRITE, this.AUTO_2_SPRITE};
		
		for (int i = 0; i < sprite.Length; i++) {
			if (sprite[i] == null) continue;
			
			sprite[i].color = ((i == (int)mode) ? new Color(1.0f, 1.0f, 1.0f) : new Color(0.4f, 0.4f, 0.4f));
			
			BoxCollider2D box_collider = aeGameObject.GetComponent<BoxCollider2D>( sprite[i].gameObject );
			if (box_collider != null) {
				// The selected button's collider is switched off so it cannot be pressed again;
				// the other buttons stay pressable.
				box_collider.enabled = ( !(i == (int)mode) );
			}
		}
	}
	
	public void SetActiveAutoButton(bool active)
	{
		if (active)
		{
			this.SetActive(active);
			aeGameObject.SetLocalPosition(this.GetGameObject(), Vector3.zero);
			this.SetSpriteStyte((AppLocalDataContainer.eAutoMode)AppLocalDataContainer.GetInstance().GetAutoMode());
			this.m_reserve_acvtive = active;
		
		}
		else
		{
			this.m_reserve_acvtive = active;
			// Moving the panel far off-screen hides it at once; the object itself is deactivated
			// later, by Update.
			aeGameObject.SetLocalPosition(this.GetGameObject(), new Vector3(5000.0f, 0.0f, 0.0f));
		}
	}

	private void ModeSetting(int mode)
	{
		AppLocalDataContainer.GetInstance().SetAutoMode(mode);
		AppLocalDataContainer.GetInstance().SaveData();
	}

	private void Update()
	{	
		bool mode_setting_flag = false;
		aeNGUISpriteExtend[] sprite = new aeNGUISpriteExtend[]{this.MANUAL_SPRITE, this.AUTO_1_SPRITE, this.AUTO_2_SPRITE};
		
		for (int i = 0; i < sprite.Length; i++) {
			if (sprite[i] == null) continue;
			
			if (sprite[i].IsClickTrigger())
			{
				sprite[i].ResetClickTrigger();
				
				// Every clicked trigger is reset, but only the first clicked index in a frame is
				// applied.
				if (!mode_setting_flag)
				{
					// Index i is saved as the mode, then the public SetAutoMode reads it back from
					// storage to apply it.
					this.ModeSetting(i);
					this.SetAutoMode();
					mode_setting_flag = true;
				}
			}
		}
		
		if (!mode_setting_flag)
		{
			if (!this.m_reserve_acvtive)
			{
				this.SetActive(false);
			}
		}
	}
}
