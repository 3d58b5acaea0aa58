/*
 * Plays a dropped item's pickup in two phases: a popup animation at the drop position, then a
 * flight from where the popup ended to its counter. Update drives whichever child is current. When
 * the flight ends, the whole object is registered in the game object cache under
 * CACHY_KRY_POPUP_ITEM and deactivated.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class AppBattleDropItemComponent : aeMonoBehaviourBase
{
	public const string CACHY_KRY_POPUP_ITEM = "item_get";
	enum eState
	{
		PopupAnimation,
		MoveAnimation,
	}

	[SerializeField]
	private AppBattleDropItemPopupComponent POPUP;
	[SerializeField]
	private AppBattleDropItemMoveComponent MOVE;
	private stWaveDropItem.stDropItem m_drop_item;
	private eState m_state;
	public AppBattleDropItemPopupComponent GetPopupComponent()
	{
		return this.POPUP;
	}
	
	public void PlayStart(stWaveDropItem.stDropItem drop_item, Vector3 position)
	{
		this.POPUP.SetActive(true );
		this.MOVE.SetActive( false );
		
		this.POPUP.SetLocalPosition( position );
		this.POPUP.PlayStart(drop_item);
		this.m_drop_item = drop_item;
		// Update switches to MoveAnimation once POPUP reports that its animation has ended.
		this.m_state = eState.PopupAnimation;
	}

	void Update() {
		switch(this.m_state) {
		case eState.PopupAnimation:
			this.POPUP.Execution();
			if (this.POPUP.IsPlayEnd()) {
				this.m_state = eState.MoveAnimation;
				this.POPUP.SetActive(false);
				this.MOVE.SetLocalPosition(this.POPUP.GetLocalPosition());
				this.MOVE.PlayStart(this.POPUP.GetLocalPosition(), this.m_drop_item);
			}
			break;
		case eState.MoveAnimation:
			this.MOVE.Execution();
			if (this.MOVE.IsPlayEnd()) {
				aeGameObjectCache.Regist(4, CACHY_KRY_POPUP_ITEM, this.GetGameObject());
				this.SetActive(false);
			}
			break;
		}
	}
}
