/*
 * Draws the shrinking timing ring for an input. Initialize caches the sprite and parks it, and
 * must run before Setup, which shows the ring at 3x scale and full opacity. Execution fades and
 * shrinks it by elapsed time until EndExecution parks it again.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class AppBattleInputTimingEffectComponent : aeMonoBehaviourBase
{

	/*** Variable ***/
	aeNGUISpriteExtend m_sprite;
	bool m_bDeactive;
	
	
	/*** functions ***/
	public static void Prepare()
	{
	}
	
	public void Setup(Vector3 pos)
	{
		this.m_bDeactive = false;
		this.m_sprite.color = Color.white;
		
		this.SetLocalPosition(pos);
		this.SetLocalScale(new Vector3(3.0f, 3.0f, 1.0f));
	}
	
	public void Initialize()
	{
		this.m_sprite = this.GetComponent<aeNGUISpriteExtend>();
		this.SetDeactive();
	}
	
	private void SetDeactive()
	{
		this.m_bDeactive = true;
		this.SetLocalPosition( AppBattleRackPhrase.OFF_SCREEN_POS );
	}
	
	public bool IsDeactive()
	{
		return this.m_bDeactive;
	}
	
	public void Execution(float time)
	{
		// With a base input time of 0.25, a time of 0.125 gives rate 0.5: alpha 0.5 and scale 2.
		// Mathf.Lerp clamps the rate, so later times stay at alpha 0 and scale 1.
		float rate = ( time / AppBattleObject.GetBaseInputTime() );
		
		this.m_sprite.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(1.0f, 0.0f, rate) );
		
		{
			float trm = Mathf.Lerp(3.0f, 1.0f, rate);
			this.SetLocalScale(new Vector3(trm, trm, 1.0f) );
		}
	}
	
	public void EndExecution()
	{
		this.SetDeactive();
	}
}
