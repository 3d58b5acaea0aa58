/*
 * Shows the judgement effect for one input as a pooled object. Setup parents it under the rack
 * object and parks it off-screen as free. PlayStart marks it used, moves it to the input position
 * and starts the result animation; for hits it also adds a tap or flick overlay. Update advances
 * the animator each frame until it ends, then parks the effect again so that IsUsed turns false.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class AppBattleInputResultComponent : aeMonoBehaviourBase
{
	private const string ANIMATOR_EXCELLENT = "Excellent";
	private const string ANIMATOR_GOOD = "Good";
	private const string ANIMATOR_MISS = "Miss";
	private const string ANIMATOR_TAP = "Tap";
	private const string ANIMATOR_FLIQ = "Fliq";
	[SerializeField]
	private Transform FLIQ_TRM;
	
	private aeAnimationEngine.ae2DAnimatorComponent m_animator;
	/// <summary>
	/// True while the effect is parked at OFF_SCREEN_POS and free for reuse; Update does no work
	/// then.
	/// </summary>
	private bool m_deactive;
	
	//プレハブからインスタンス生成された最初に呼び出される処理.
	private void Awake()
	{
		this.m_animator = base.GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>();
		// Animation time follows the battle speed rate.
		m_animator.SetSpeedType( aeSpeedRate.eType.BATTLE );
	}
	
	//終了処理.
	public override void OnDestroy()
	{
		base.OnDestroy();
		if (this.m_animator != null) {
			this.m_animator.OnDestroy();
			this.m_animator = null;
		}
	}
	
	//エフェクト使用状況を参照.
	public bool IsUsed()
	{
		return (!this.m_deactive);
	}
	
	//初期化処理.
	public void Setup()
	{
		aeGameObject.AddChild(AppBattleObject.GetRackObject(), this.GetGameObject());
		this.SetLocalScale(Vector3.one);
		this.SetActive(true);
		this.SetDeactive();
	}
	
	//非アクティブ化.
	private void SetDeactive()
	{
		this.SetLocalPosition(AppBattleRackPhrase.OFF_SCREEN_POS);
		this.m_deactive = true;
	}
	
	//更新情報.
	private void Update()
	{
		if (this.m_deactive) return;
		
		if (this.m_animator != null)
		{
			// Once the animator reports its end, the effect is parked and can be handed out again.
			AppBattleObject.ExecuteAnimator(this.m_animator);
			if (this.m_animator.IsPlayEnd()) {
				this.SetDeactive();
			}
		}
	}
	
	public void PlayStart(Vector3 position, AppBattleRule.InputResult result, AppBattleRackPoint.eGesture gesture = AppBattleRackPoint.eGesture.Tap, AppBattleRackPoint.eGesture miss_input = AppBattleRackPoint.eGesture.Tap, float segment_time = 0.0f, bool bFlying = false, float rate = 0.0f)
	{
		string name = string.Empty;
		switch (result)
		{
		case AppBattleRule.InputResult.Excellent:
			name = ANIMATOR_EXCELLENT;
			break;
		case AppBattleRule.InputResult.Good:
			name = ANIMATOR_GOOD;
			break;
		// An unjudged input shows the same Miss animation as a miss.
		case AppBattleRule.InputResult.None:
		case AppBattleRule.InputResult.Miss:
			name = ANIMATOR_MISS;
			break;
		}
		
		this.m_deactive = false;
		this.SetLocalPosition(position);
		if (!string.IsNullOrEmpty(name) && this.m_animator != null)
		{
			this.m_animator.MultiPlay(name, false);
			// Only Excellent and Good get a gesture overlay; a miss shows the result animation
			// alone.
			switch (result)
			{
			case AppBattleRule.InputResult.Excellent:
			case AppBattleRule.InputResult.Good:
				// Gestures other than Tap and the four flicks, such as LongTap, add no overlay.
				switch (gesture)
				{
				case AppBattleRackPoint.eGesture.Tap:
					this.m_animator.MultiPlay(ANIMATOR_TAP, false);
					break;
				case AppBattleRackPoint.eGesture.FlickUp:
				case AppBattleRackPoint.eGesture.FlickDown:
				case AppBattleRackPoint.eGesture.FlickRight:
				case AppBattleRackPoint.eGesture.FlickLeft:
					this.m_animator.MultiPlay(ANIMATOR_FLIQ, false);
					// The flick arrow is turned counterclockwise from pointing right: right 0, up
					// 90, left 180 and down 270 degrees.
					switch (gesture)
					{
					case AppBattleRackPoint.eGesture.FlickUp:
						aeGameObject.SetLocalEulerAngles(this.FLIQ_TRM, new Vector3(0f, 0f, 90f));
						break;
					case AppBattleRackPoint.eGesture.FlickDown:
						aeGameObject.SetLocalEulerAngles(this.FLIQ_TRM, new Vector3(0f, 0f, 270f));
						break;
					case AppBattleRackPoint.eGesture.FlickLeft:
						aeGameObject.SetLocalEulerAngles(this.FLIQ_TRM, new Vector3(0f, 0f, 180f));
						break;
					case AppBattleRackPoint.eGesture.FlickRight:
						aeGameObject.SetLocalEulerAngles(this.FLIQ_TRM, new Vector3(0f, 0f, 0f));
						break;
					}
					break;
				}
				break;
			}
		}
	}
}
