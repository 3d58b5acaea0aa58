/*
 * Animates the unit-select tutorial hint: a pulsing leader sprite and a pointing arrow. initialize
 * resets the timer and leader scale, loads the arrow prefab only when none is held, places it and
 * starts its Idling animation at a 0.67 rate. Execution, called once per frame by the owner, loops
 * a 1.5-second cycle on battle delta time that grows and fades the leader, and steps the arrow
 * animator. Delete removes the arrow, so Execution needs initialize to have run after any Delete.
 */
using UnityEngine;

public class AppBattleUnitSelectTutrorial : aeMonoBehaviourBase
{
	/// <summary>
	/// Start scale shared by initialize and the easing in Execution, so the pulse begins at the
	/// size initialize leaves.
	/// </summary>
	private const float DEFAULT_SCALE   = 0.78f;

	// 画像.
	[SerializeField]
	private aeNGUISpriteExtend	LEADER_SPRITE;
	// トランスフォーム.
	[SerializeField]
	private Transform	LEADER_TRANS;

	// タイマー.
	private float	m_timer;

	// オブジェクト.
	private GameObject	m_object;

	/// <summary>
	/// 初期化.
	/// </summary>
	public void initialize()
	{
		// タイマー.
		this.m_timer = 0.0f;

		// リーダートランスフォーム.
		this.LEADER_TRANS.localScale = new Vector3(AppBattleUnitSelectTutrorial.DEFAULT_SCALE, AppBattleUnitSelectTutrorial.DEFAULT_SCALE, 1.0f);

		// 新規の場合.
		if (this.m_object == null)
		{
			// 矢印オブジェクトを作る.
			this.m_object = aeResource.Load<GameObject>("Prefabs/UI/Arrow");
			// 親に追加.
			aeGameObject.AddChild(base.GetGameObject(), this.m_object);
		}
		// 初期化.
		aeGameObject.SetLocalScale(this.m_object, Vector3.one);
		// The arrow is turned -90 degrees about Z, the same angle later handed to SetDirect.
		aeGameObject.SetLocalEulerAngles(this.m_object, new Vector3(0.0f, 0.0f, -90.0f));
		aeGameObject.SetLocalPosition(this.m_object, new Vector3(-124.0f, 124.0f, 0.0f));
		// 表示.
		aeGameObject.SetActive(this.m_object, true);
		// 深度.
		this.m_object.GetComponent<aeNGUISpriteExtend>().depth = 900;
		// スプライト.
		this.m_object.GetComponent<aeNGUISpriteExtend>().spriteName = "nv_arrw";
		// インデックス.
		int index   = this.m_object.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().GetAnimatorIndex("Idling");
		// 再生速度.
		this.m_object.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().m_animators[index].play_time_rate  = 0.67f;
		// 再生.
		this.m_object.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().Play("Idling");
		// サンプリング.
		this.m_object.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().Sampling(0.0f);
		// 2Dアニメーションセット.
		this.m_object.GetComponent<aeAnimationEngine.ae2DAnimationComponent>().SetDirect(-90.0f);
	}

	/// <summary>
	/// 削除.
	/// </summary>
	public void Delete()
	{
		// オブジェクトが存在する場合.
		if (this.m_object != null)
		{
			// オブジェクトを削除.
			aeGameObject.Delete(this.m_object);
			// クリア.
			this.m_object   = null;
		}
	}

	/// <summary>
	/// 実行.
	/// </summary>
	public void Execution()
	{
		// デルタタイム.
		this.m_timer    += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.BATTLE);

		// 一定時間を超えた場合.
		if (this.m_timer >= 1.5f)
		{
			// タイマー.
			this.m_timer    = 0.0f;
		}
		// 補正.
		float alpha_rate			= AppModuleMath.EasingCubicIn(this.m_timer, 1.0f, -1.0f, 1.5f);
		// The timer is reset to 0 rather than reduced, so with a timer of 1.48 and a step of 0.05
		// the next cycle starts at exactly 0, and the easing never sees a time past 1.5.
		float scale_rate			= AppModuleMath.EasingCubicOut(this.m_timer, AppBattleUnitSelectTutrorial.DEFAULT_SCALE, 0.35f, 1.5f);
		this.LEADER_TRANS.localScale	= new Vector3(scale_rate, scale_rate, 1.0f);
		// Only alpha is replaced; the sprite keeps its current colour.
		this.LEADER_SPRITE.color        = new Color(this.LEADER_SPRITE.color.r, this.LEADER_SPRITE.color.g, this.LEADER_SPRITE.color.b, alpha_rate);
		// アニメーション.
		this.m_object.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().Execution();
	}
}
