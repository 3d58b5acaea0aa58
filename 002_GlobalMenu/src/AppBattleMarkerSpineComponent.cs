/*
 * Plays a split marker effect at a rack point: two halves rooted at ROOT_L and ROOT_R open apart
 * and fly off, then the object deactivates itself. Awake records each root's starting pose so that
 * PlayStart can restore it. PlayStart also chooses the sprite pair for the point's gesture and
 * resets the timer. Update animates on battle time and holds still while the pause menu is open.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class AppBattleMarkerSpineComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private aeNGUISpriteExtend LEFT;
	[SerializeField]
	private aeNGUISpriteExtend RIGHT;
	[SerializeField]
	private GameObject ROOT_L;
	[SerializeField]
	private GameObject ROOT_R;
	
	private Transform m_root_l_transform;
	private Transform m_root_r_transform;
	private Vector3 m_root_l_init_pos;
	private Vector3 m_root_r_init_pos;
	private Vector3 m_root_l_init_rot;
	private Vector3 m_root_r_init_rot;
	
	private float m_timer;
	private float m_vx;
	private int m_proc;

	private void Awake()
	{
		this.m_root_l_transform = this.ROOT_L.transform;
		this.m_root_r_transform = this.ROOT_R.transform;
		this.m_root_l_init_pos = this.m_root_l_transform.localPosition;
		this.m_root_l_init_rot = this.m_root_l_transform.localEulerAngles;
		this.m_root_r_init_pos = this.m_root_r_transform.localPosition;
		this.m_root_r_init_rot = this.m_root_r_transform.localEulerAngles;
		
		this.SetActive(false);
	}
	
	public static void Prepare()
	{
	}
	
	public void Setup()
	{
		aeGameObject.AddChild(AppBattleObject.GetRackObject(), this.GetGameObject());
		this.SetLocalScale(Vector3.one);
		this.SetActive(false);
	}

	public bool IsUsed()
	{
		return this.IsActive();
	}
	
	public void PlayStart(AppBattleRackPoint marker)
	{
		Vector3 pos = marker.GetGuidePosition();
		
		this.SetLocalPosition(pos);
		
		// A gesture with no case here keeps the sprite names from the previous play.
		switch (marker.GetGestureType())
		{
			case AppBattleRackPoint.eGesture.Tap:
				this.LEFT.spriteName  = "ubt_left_cot1";
				this.RIGHT.spriteName = "ubt_right_cot1";
				break;
			case AppBattleRackPoint.eGesture.FlickLeft:
				this.LEFT.spriteName  = "ubt_left_cofl1";
				this.RIGHT.spriteName = "ubt_right_cofl1";
				break;
			case AppBattleRackPoint.eGesture.FlickRight:
				this.LEFT.spriteName  = "ubt_left_cofr1";
				this.RIGHT.spriteName = "ubt_right_cofr1";
				break;
			case AppBattleRackPoint.eGesture.FlickUp:
				this.LEFT.spriteName  = "ubt_left_cofu1";
				this.RIGHT.spriteName = "ubt_right_cofu1";
				break;
			case AppBattleRackPoint.eGesture.FlickDown:
				this.LEFT.spriteName  = "ubt_left_cofd1";
				this.RIGHT.spriteName = "ubt_right_cofd1";
				break;
			case AppBattleRackPoint.eGesture.LongTap:
				this.LEFT.spriteName  = "ubt_left_col1";
				this.RIGHT.spriteName = "ubt_right_col1";
				break;
		}
		
		this.m_root_l_transform.localPosition = this.m_root_l_init_pos;
		this.m_root_l_transform.localEulerAngles = this.m_root_l_init_rot;
		this.m_root_r_transform.localPosition = this.m_root_r_init_pos;
		this.m_root_r_transform.localEulerAngles = this.m_root_r_init_rot;
		
		this.m_timer = 0.0f;
		
		this.m_proc = 0;
		
		this.m_vx = 400.0f;
		
		this.SetActive(true);
	}
	
	void Update() {
		if (!this.IsActive()) return;
		
		// The timer does not advance while the pause menu is open, so the effect resumes where it
		// stopped.
		if (AppBattleObject.IsPauseMenu()) return;
		
		this.m_timer += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.BATTLE);
		
		float vx = this.m_vx;
		
		float ANGLE_BEGIN = 45.0f;
		float ANGLE_DIV = 40.0f;
		float TIME_ANGLE_BEGIN = 0.2f;
		float TIME_ANGLE_DIV = 0.6f;
		
		switch(this.m_proc) {
			case 0 :
				// Phase 0 waits 0.2 seconds with the roots at their recorded rotation; phase 1
				// starts on the following frame.
				if( TIME_ANGLE_BEGIN < this.m_timer) {
					++ this.m_proc;
				}
				break;
			case 1 :
			{
				// The halves turn from 45 to 85 degrees, mirrored, between 0.2 and 0.6 seconds: at
				// 0.4 seconds f is 0.5, giving 45 + 20 = 65 degrees.
				float f = (this.m_timer - TIME_ANGLE_BEGIN) / (TIME_ANGLE_DIV - TIME_ANGLE_BEGIN);
				if( 1.0f < f ) {
					f = 1.0f;
				}
				f *= ANGLE_DIV;
				f += ANGLE_BEGIN;
				this.m_root_l_transform.localEulerAngles = new Vector3(0.0f, 0.0f, f);
				this.m_root_r_transform.localEulerAngles = new Vector3(0.0f, 0.0f, -f);
				// Past 0.6 seconds the object deactivates, but the position update below still
				// runs this frame.
				if( TIME_ANGLE_DIV < this.m_timer) {
					this.SetActive(false);
				}
				break;
			}
		}
		
		
		// 横移動.
		float tempo = this.m_timer*this.m_timer;
		float v = 1700.0f;
		// Each half moves sideways by vx times t squared, the left half to the left and the right
		// half to the right. Meanwhile x, which is added to y, rises to about 134 near t = 0.4 and
		// then falls below the start: at t = 0.6 it is 612 - 698.5, about -86.5.
		float x = v*tempo + -5390.0f*(tempo*tempo);
		
		Vector3 pos = this.m_root_l_init_pos;
		pos.x += -vx*tempo;
		pos.y += x;
		this.m_root_l_transform.localPosition = pos;

		pos = this.m_root_r_init_pos;
		pos.x += vx*tempo;
		pos.y += x;
		this.m_root_r_transform.localPosition = pos;
	}
}
