/*
 * Shows the VS intro. PlayStart activates the object, fills the player and enemy portrait and
 * name-plate sprites from each side's main unit, and starts one animation. Update advances the
 * animator each frame. The caller polls IsPlaying, may call ReqSkip to jump to the end, and calls
 * ActiveOff to hide the intro.
 */
using UnityEngine;

/// <summary>
/// VS演出.
/// </summary>
public class AppBattleVSComponent : aeMonoBehaviourBase {
	// 2Dアニメーションの名前
	private const string ANIMATOR_VS_NAME = "VS";

	// 2Dアニメーション
	private aeAnimationEngine.ae2DAnimatorComponent m_animator;

	[SerializeField]
	private aeNGUISpriteExtend PLAYER_UNIT;	// プレイヤーのユニット画像
	[SerializeField]
	private aeNGUISpriteExtend PLAYER_NAME;	// プレイヤーの名前
	[SerializeField]
	private aeNGUISpriteExtend ENEMY_UNIT;	// 敵のユニット画像
	[SerializeField]
	private aeNGUISpriteExtend ENEMY_NAME;	// 敵の名前


	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{
		m_animator = GetComponent<aeAnimationEngine.ae2DAnimatorComponent>();
		m_animator.SetSpeedType(aeSpeedRate.eType.BATTLE);
	}

	/// <summary>
	/// 削除.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		// 2Dアニメーション削除
		if(m_animator != null)
		{
			m_animator.OnDestroy();
			m_animator = null;
		}
	}

	/// <summary>
	/// アクティブオフ
	/// </summary>
	public void ActiveOff()
	{
		SetActive(false);
	}

	/// <summary>
	/// 再生開始
	/// </summary>
	public void PlayStart()
	{
		// アクティブオン
		SetActive(true);

		// プレイヤー.
		PLAYER_UNIT.atlas 		= AppBattleObject.GetUnitController().GetMainUnit().GetAtlas();
		// Both the cut-in and name-plate sprite names come from the main unit's master data, and
		// both sprites use that unit's atlas.
		PLAYER_UNIT.spriteName 	= AppModuleUnitHelper.GetCutInSpriteName(AppBattleObject.GetUnitController().GetMainUnit().GetUnitUserData().GetMasterData());
		PLAYER_NAME.atlas 		= AppBattleObject.GetUnitController().GetMainUnit().GetAtlas();
		PLAYER_NAME.spriteName 	= AppModuleUnitHelper.GetNamePlateSpriteName(AppBattleObject.GetUnitController().GetMainUnit().GetUnitUserData().GetMasterData());

		// エネミー.
		ENEMY_UNIT.atlas 	= AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
		ENEMY_UNIT.spriteName = AppModuleUnitHelper.GetCutInSpriteName(AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData());
		ENEMY_NAME.atlas 	= AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
		ENEMY_NAME.spriteName = AppModuleUnitHelper.GetNamePlateSpriteName(AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData());

		m_animator.RePlay( ANIMATOR_VS_NAME );
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		AppBattleObject.ExecuteAnimator( m_animator );
	}


	/// <summary>
	/// 再生中かどうかの確認
	/// </summary>
	public bool IsPlaying()
	{
		// AppBattleStartComponent polls this and moves on once the VS animation has ended.
		return !m_animator.IsPlayEnd();
	}

	/// <summary>
	/// スキップ用
	/// </summary>
	public void ReqSkip()
	{
		// Skip is requested only while the animation is running, so calls after it ends do
		// nothing.
		if(IsPlaying())
		{
			m_animator.Skip();
		}
	}
}
