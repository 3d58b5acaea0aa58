/*
 * Flies a drop item's icon to its HUD counter and adds one to that counter on arrival. PlayStart
 * picks the target through GetItemComponent and must run before Execution. The owner calls
 * Execution once per frame; it moves the icon at a fixed speed toward the target until it is
 * within 8 units.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class AppBattleDropItemMoveComponent : aeMonoBehaviourBase
{
	private bool m_playing;
	private AppBattleGetItemComponent m_move_target_comoponent;
	public const string CACHY_KRY_POPUP_ITEM = "item_get";
	
	public override void OnDestroy()
	{
		this.m_move_target_comoponent = null;
	}
	
	/// <summary>
	/// Items go to the item counter. Units and abilities go to the counter chosen by their master
	/// data rarity code: 101, 111, 121 or 131. Any other rarity or type gives null.
	/// </summary>
	public static AppBattleGetItemComponent GetItemComponent(stWaveDropItem.stDropItem drop_item)
	{
		switch (drop_item.type) {
		case stWaveDropItem.eItemType.Item:
			return (AppBattleObject.GetPlayerGetItemComponent().GetItem());
		case stWaveDropItem.eItemType.Unit:
			AppUnitMasterData umd = AppBattleData.GetUnitMasterData(drop_item.item_id);
			switch (umd.GetRarity()) {
			case 101:
				return (AppBattleObject.GetPlayerGetItemComponent().GetRarerityNomal());
			case 111:
				return (AppBattleObject.GetPlayerGetItemComponent().GeRarerityRare());
			case 121:
				return (AppBattleObject.GetPlayerGetItemComponent().GeRareritySuperRare());
			case 131:
				return (AppBattleObject.GetPlayerGetItemComponent().GeRareritySpecailRare());
			}
			break;
		case stWaveDropItem.eItemType.Ability:
			AppAbilityMasterData amd = AppBattleData.GetAbilityMasterData(drop_item.item_id);
			switch (amd.GetRarity()) {
			case 101:
				return (AppBattleObject.GetPlayerGetItemComponent().GetRarerityNomal());
			case 111:
				return (AppBattleObject.GetPlayerGetItemComponent().GeRarerityRare());
			case 121:
				return (AppBattleObject.GetPlayerGetItemComponent().GeRareritySuperRare());
			case 131:
				return (AppBattleObject.GetPlayerGetItemComponent().GeRareritySpecailRare());
			}
			break;
		}
		return (null);
	}
	
	public void PlayStart(Vector3 start_position, stWaveDropItem.stDropItem drop_item)
	{
		this.m_move_target_comoponent = AppBattleDropItemMoveComponent.GetItemComponent(drop_item);
		
		this.SetActive(true);
		this.SetLocalPosition( start_position );
		this.m_playing = true;
	}
	
	public void Execution()
	{
		if (!this.m_playing) {
			return;
		}
		
		Vector3 direction = this.m_move_target_comoponent.GetLocalPosition() - this.GetLocalPosition();
		float distance = direction.magnitude;
		// The rotation from up to the direction gives the heading, and adding 90 degrees turns it
		// into an angle from the x axis. For a target straight to the right, the z angle is 270;
		// plus 90 gives 360, so the step is (speed, 0).
		Quaternion quaternion = Quaternion.FromToRotation(Vector3.up, direction.normalized);
		
		// The step is 2000 units per second of battle time, so it follows the battle speed rate.
		float speed = 2000.0f * aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.BATTLE );
		float angle = ( quaternion.eulerAngles.z + 90.0f ) * Mathf.Deg2Rad;
		this.SetLocalPosition( this.GetLocalPosition() + new Vector3(Mathf.Cos(angle) * speed, Mathf.Sin(angle) * speed, 0.0f) );
		
		// The distance was measured before this frame's step.
		if (distance < 8.0f) {//終了.
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeItemGet );
			this.m_playing = false;
			this.m_move_target_comoponent.GetCountComponent().AddCount();
			aeGameObject.SetActive(this.GetGameObject(), false);
		}
		// When the remaining distance is shorter than one step, the icon is snapped onto the
		// target instead of passing it.
		if (distance < speed) {
			this.SetLocalPosition( this.m_move_target_comoponent.GetLocalPosition() );
		}
	}
	
	public bool IsPlayEnd()
	{
		return (!this.m_playing);
	}
}
