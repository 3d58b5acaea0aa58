/*
 * Drives the player's battle portrait and its tension-effect animation. The visibility methods
 * toggle serialized objects and objects reached through AppBattleObject. PlayPreUnitSelect and
 * PlayPostWaveStart also hide or show the enemy portrait. Each PlayTensionEffect method replays a
 * one-shot clip on the animator cached in Awake and queues an idling clip in m_next_animation.
 * Update advances the animator through AppBattleObject.ExecuteAnimator unless m_bPauseAnimator is
 * set, and once the clip has ended it starts the queued idle once and clears the queue.
 * SetCutInImage and ReqPauseAnimator both write that pause flag, so whichever ran last decides it.
 */
using aeAnimationEngine;
using UnityEngine;
public class AppBattleUnitComponent : aeMonoBehaviourBase
{
	/// <summary>
	/// The queue states for Update. None means nothing is pending; each of the other two names an
	/// idling clip through GetAnimation.
	/// </summary>
	private enum eAnimationID
	{
		None,
		TensionEffectIdling,
		TensionEffectFeverIdling
	}
	/// <summary>
	/// SetImageDiactive shifts the object along x by this distance (written there as the literal
	/// 5000) rather than deactivating it.
	/// </summary>
	public const float DIACTIVE_MOVE_X = 5000f;
	[SerializeField]
	private GameObject[] UNITS;
	[SerializeField]
	private GameObject RARITY;
	[SerializeField]
	private GameObject ATTRIBUTE;
	[SerializeField]
	private GameObject ATTRIBUTE_FRAME;
	[SerializeField]
	private aeNGUISpriteExtend[] FOODS;
	[SerializeField]
	private GameObject ATTRIBUTE_LIST;
	[SerializeField]
	private GameObject FRAME;
	private const string ANIMATOR_TENSION_EFFECT_LOW = "TensionEffectLow";
	private const string ANIMATOR_TENSION_EFFECT_NORMAL = "TensionEffectNormal";
	private const string ANIMATOR_TENSION_EFFECT_HIGH = "TensionEffectHigh";
	private const string ANIMATOR_TENSION_EFFECT_FEVER = "TensionEffectFever";
	private const string ANIMATOR_TENSION_EFFECT_FEVER_READY = "TensionEffectFeverOff";
	private const string ANIMATOR_TENSION_EFFECT_IDLING = "TensionEffectIdling";
	private const string ANIMATOR_TENSION_EFFECT_FEVER_IDLING = "TensionEffectFeverIdling";
	private const string ANIMATOR_TENSION_EFFECT_SPECIAL_LOW = "TensionEffectSCLow";
	private const string ANIMATOR_TENSION_EFFECT_SPECIAL_HIGH = "TensionEffectSCHigh";
	private ae2DAnimatorComponent m_animator;
	private bool m_bPauseAnimator;
	/// <summary>
	/// Set by every PlayTensionEffect call and consumed by Update exactly once, after the current
	/// clip has finished.
	/// </summary>
	private AppBattleUnitComponent.eAnimationID m_next_animation;
	private void Awake()
	{
		// The play, skip and Update methods use m_animator directly, so an ae2DAnimatorComponent
		// is expected on the same GameObject.
		this.m_animator = base.GetComponent<ae2DAnimatorComponent>();
		this.m_next_animation = AppBattleUnitComponent.eAnimationID.None;
	}
	public override void OnDestroy()
	{
		base.OnDestroy();
		// The animator is torn down explicitly and the reference dropped. The null check covers a
		// GameObject where Awake found no animator.
		if (this.m_animator != null)
		{
			this.m_animator.OnDestroy();
			this.m_animator = null;
		}
	}
	public GameObject[] GetUnitObjects()
	{
		return this.UNITS;
	}
	public void SetPlayerImage()
	{
		aeGameObject.GetComponent<aeNGUISpriteExtend>(this.RARITY).spriteName = AppModuleUnitHelper.GetRaritySpriteNameInBattle(AppBattleObject.GetUnitController().GetMainUnit().GetUnitUserData().GetMasterData());
		aeGameObject.GetComponent<aeNGUISpriteExtend>(this.ATTRIBUTE).spriteName = AppModuleUnitHelper.GetAttrSpriteName(AppBattleObject.GetUnitController().GetMainUnit().GetUnitUserData().GetMasterData());
		aeGameObject.SetActive(AppBattleObject.GetPlayerFoodIconParent(), true);
	}
	public void SetFrameActive(bool active)
	{
		aeGameObject.SetActive(this.FRAME, active);
	}
	public void SetPlayerImageActive(bool active)
	{
		for (int i = 0; i < this.UNITS.Length; i++)
		{
			aeGameObject.SetActive(this.UNITS[i], active);
		}
		aeGameObject.SetActive(this.RARITY, active);
		aeGameObject.SetActive(this.ATTRIBUTE, active);
		aeGameObject.SetActive(this.ATTRIBUTE_FRAME, active);
		aeGameObject.SetActive(this.ATTRIBUTE_LIST, active);
		aeGameObject.SetActive(AppBattleObject.GetPlayerScoreObject(), active);
		aeGameObject.SetActive(AppBattleObject.GetPlayerTensionObject(), active);
		aeGameObject.SetActive(AppBattleObject.GetPlayerFoodIconParent(), active);
	}
	public void SetCutInImage(bool bEnable)
	{
		if (!bEnable)
		{
			// When the cut-in ends, the main unit reapplies its tension effect animation before
			// the pause flag is cleared. Enabling the cut-in only pauses the animator, because the
			// pause flag simply takes the value of bEnable.
			AppBattleObject.GetUnitController().GetMainUnit().ApplyTensionEffectAnimation();
		}
		this.m_bPauseAnimator = bEnable;
	}
	public void SetImageDiactive(bool active)
	{
		// With active true the object returns to its local origin. With false it moves to (5000,
		// 0, 0). It stays active in both cases, so Update keeps running.
		base.SetLocalPosition(active ? Vector3.zero : new Vector3(5000f, 0f, 0f));
	}
	public void PlayPreUnitSelect()
	{
		this.SetPlayerImageActive(false);
		AppBattleObject.GetEnemyUnitComponent().SetImageActive(false);
	}
	public void PlayPostWaveStart()
	{
		this.SetPlayerImageActive(true);
		AppBattleObject.GetEnemyUnitComponent().SetImageActive(true);
	}
	public void PlayTensionEffectLow()
	{
		// The low, normal, high, fever-ready and both special-condition clips all fall back to the
		// plain idling clip. Only the fever clip queues the fever idling clip.
		this.m_animator.RePlay("TensionEffectLow", false);
		this.m_next_animation = AppBattleUnitComponent.eAnimationID.TensionEffectIdling;
	}
	public void PlayTensionEffectNormal()
	{
		this.m_animator.RePlay("TensionEffectNormal", false);
		this.m_next_animation = AppBattleUnitComponent.eAnimationID.TensionEffectIdling;
	}
	public void PlayTensionEffectHigh()
	{
		this.m_animator.RePlay("TensionEffectHigh", false);
		this.m_next_animation = AppBattleUnitComponent.eAnimationID.TensionEffectIdling;
	}
	public void PlayTensionEffectFever()
	{
		this.m_animator.RePlay("TensionEffectFever", false);
		this.m_next_animation = AppBattleUnitComponent.eAnimationID.TensionEffectFeverIdling;
	}
	public void PlayTensionEffectFeverReady()
	{
		this.m_animator.RePlay("TensionEffectFeverOff", false);
		this.m_next_animation = AppBattleUnitComponent.eAnimationID.TensionEffectIdling;
	}
	public void PlayTensionEffectSpecialConditionUp()
	{
		this.m_animator.RePlay("TensionEffectSCHigh", false);
		this.m_next_animation = AppBattleUnitComponent.eAnimationID.TensionEffectIdling;
	}
	public void PlayTensionEffectSpecialConditionDown()
	{
		this.m_animator.RePlay("TensionEffectSCLow", false);
		this.m_next_animation = AppBattleUnitComponent.eAnimationID.TensionEffectIdling;
	}
	public void ReqPauseAnimator(bool bPause)
	{
		// This writes the same flag that SetCutInImage sets, so a later call to either one
		// overrides the earlier.
		this.m_bPauseAnimator = bPause;
	}
	private string GetAnimation(AppBattleUnitComponent.eAnimationID id)
	{
		// Returns null for None. Update treats null or empty as nothing to play but still clears
		// the queue.
		string result = null;
		switch (id)
		{
		case AppBattleUnitComponent.eAnimationID.TensionEffectIdling:
			result = "TensionEffectIdling";
			break;
		case AppBattleUnitComponent.eAnimationID.TensionEffectFeverIdling:
			result = "TensionEffectFeverIdling";
			break;
		}
		return result;
	}
	public void SkipAnimator()
	{
		this.m_animator.Skip();
	}
	private void Update()
	{
		// While paused, the animator is not advanced and no queued idle starts. The queue survives
		// until the pause flag is cleared.
		if (this.m_bPauseAnimator)
		{
			return;
		}
		AppBattleObject.ExecuteAnimator(this.m_animator);
		// Example: PlayTensionEffectHigh starts the high clip and queues TensionEffectIdling. On
		// the first frame where IsPlayEnd is true, the idle is replayed and the queue is reset to
		// None, so the idle is not restarted when it ends in turn.
		if (this.m_animator.IsPlayEnd() && this.m_next_animation != AppBattleUnitComponent.eAnimationID.None)
		{
			string animation = this.GetAnimation(this.m_next_animation);
			if (!string.IsNullOrEmpty(animation))
			{
				this.m_animator.RePlay(animation, false);
			}
			this.m_next_animation = AppBattleUnitComponent.eAnimationID.None;
		}
	}
	public bool IsPlaying()
	{
		// The queued idle also counts as playing once Update has started it.
		return !this.m_animator.IsPlayEnd();
	}
}
