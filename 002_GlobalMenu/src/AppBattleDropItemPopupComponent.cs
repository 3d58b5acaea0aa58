/*
 * Plays the ItemGet animation at battle speed with the drop item's sprite. The owner calls
 * Execution each frame, and the object hides itself once the animation reports its end.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class AppBattleDropItemPopupComponent : aeMonoBehaviourBase
{
	public const string CACHY_KRY_POPUP_ITEM = "item_get";
	private aeAnimationEngine.ae2DAnimationComponent m_animation;

	private void Awake()
	{
		// Cached once here; PlayStart and Execution use it without a null check.
		this.m_animation = base.GetComponentObject<aeAnimationEngine.ae2DAnimationComponent>();
	}

	
	public override void OnDestroy()
	{
		this.m_animation = null;
	}
	
	public void PlayStart(stWaveDropItem.stDropItem drop_item)
	{
		this.m_animation.Play("ItemGet");
		this.m_animation.SetSpeedType( aeSpeedRate.eType.BATTLE );
		this.GetComponentObject<aeNGUISpriteExtend>().spriteName = stWaveDropItem.stDropItem.GetSpriteName(drop_item);
	}
	
	public void Execution()
	{
		this.m_animation.Execution();
		
		if (this.IsPlayEnd()) {
			aeGameObject.SetActive(this.GetGameObject(), false);
		}
	}
	
	public bool IsPlayEnd()
	{
		return this.m_animation.IsPlayEnd();
	}
}
