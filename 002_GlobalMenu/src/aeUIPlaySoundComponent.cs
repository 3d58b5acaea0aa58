using UnityEngine;

/// <summary>
/// Simple script that plays the specified sound on the chosen trigger.
/// </summary>
public class aeUIPlaySoundComponent : aeMonoBehaviourBase
{
	public enum eTrigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnEnable, OnDisable, Custom }
	public eTrigger TRIGGER;
	public string SOUND_NAME = string.Empty;

	/// <summary>
	/// Remembers the last hover or press state so repeated events with the same value do not replay
	/// the sound.
	/// </summary>
	protected bool m_is_over;

	/// <summary>
	/// 可能かどうか
	/// </summary>
	private bool CanPlay()
	{
		// Needs the component enabled and a sound name; a UIButton on the object must also be
		// enabled, while objects without a button always pass.
		if (enabled && SOUND_NAME != string.Empty)
		{
			UIButton btn = aeGameObject.GetComponent<UIButton>( GetGameObject() );
			if ( btn == null || btn.isEnabled )
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Enable event handler -- plays the associated sound.
	/// </summary>

	void OnEnable ()
	{
		 // OnEnable and OnDisable play without CanPlay, so they ignore the enabled check, an empty
		 // name and the button state.
		 if ( TRIGGER == eTrigger.OnEnable )
		{
			Play();
		}
	}
	/// <summary>
	/// Disable event handler -- plays the associated sound.
	/// </summary>

	void OnDisable() 
	{
		if ( TRIGGER == eTrigger.OnDisable )
		{
			Play();
		}
	}

	/// <summary>
	/// Hover event handler -- plays the associated sound.
	/// </summary>

	void OnHover(bool is_over)
	{
		if ( TRIGGER == eTrigger.OnMouseOver )
		{
			// Dedup applies only to the OnMouseOver trigger; OnMouseOut fires on every exit event.
			if ( m_is_over == is_over ) { return; }
			m_is_over = is_over;
		}
		if (CanPlay())
		{
			if (is_over && eTrigger.OnMouseOver == TRIGGER ||
				!is_over && eTrigger.OnMouseOut == TRIGGER)
			{
				Play();
			}
		}
	}

	/// <summary>
	/// Press event handler -- plays the associated sound.
	/// </summary>

	void OnPress(bool is_pressed)
	{
		if ( TRIGGER == eTrigger.OnPress )
		{
			// Shares m_is_over with hover; only set for the OnPress trigger, so OnRelease is not
			// deduplicated.
			if ( m_is_over == is_pressed ) { return; }
			m_is_over = is_pressed;
		}
		if (CanPlay())
		{
			if (is_pressed && eTrigger.OnPress == TRIGGER ||
				!is_pressed && eTrigger.OnRelease == TRIGGER)
			{
				Play();
			}
		}
	}

	/// <summary>
	/// Click event handler -- plays the associated sound.
	/// </summary>

	void OnClick ()
	{
		if ( CanPlay() )
		{
			if ( TRIGGER == eTrigger.OnClick )
			{
				Play();
			}
		}
	}

	/// <summary>
	/// Select event handler -- plays the associated sound.
	/// </summary>

	void OnSelect(bool is_selected)
	{
		if ( CanPlay() )
		{
			// Deselection always counts as hover-out, but selection counts as hover only under
			// controller input.
			if ( !is_selected || UICamera.currentScheme == UICamera.ControlScheme.Controller )
			{
				OnHover( is_selected );
			}
		}
	}
	/// <summary>
	/// Play the assigned sound.
	/// </summary>
	public void Play()
	{
		aeSoundManager.GetSE().Play( SOUND_NAME );
	}
}
