/*
 * Holds inspector-assigned references to the parts of the battle screen, plus its timing values,
 * and hands them out through getters. Scores, gauges, skill icons, result panels, the auto and
 * skip buttons and the drop item counters are all reached from here. Apart from the inspector
 * fields, the only state it keeps is the menu button collider, which is found on first use and
 * cached.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class AppBattleInGameComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private GameObject BG;
	[SerializeField]
	private AppBattleUnitComponent UNIT;
	[SerializeField]
	private AppBattleEnemyComponent ENEMY;
	[SerializeField]
	private AppBattleScoreComponent PLAYER_SCORE;
	[SerializeField]
	private GameObject PLAYER_FOOD;
	[SerializeField]
	private AppBattleScoreComponent ENEMY_SCORE;
	[SerializeField]
	private GameObject ENEMY_FOOD;
	[SerializeField]
	private AppBattleTensionGaugeComponent PLAYER_TENSION_GAUGE;
	[SerializeField]
	private AppBattleFeverGaugeComponent PLAYER_FEVER_GAUGE;
	[SerializeField]
	private AppBattleProcessInfoComponent PROCESS_INFO;
	/// <summary>
	/// These fields are serialized, so values saved in the scene or prefab replace these
	/// initializers; the getters return whatever the inspector holds.
	/// </summary>
	[SerializeField]
	private float BASE_LINE_SPEED = 128f;
	//判定のあった時間からの攻撃の時間.
	[SerializeField]
	private float BASE_INPUT_TIME = 0.25f;
	//判定発生から実際に戦闘が始まるまでの時間.
	[SerializeField]
	private float BASE_FLYING_TIME = 0.15f;
	[SerializeField]
	private float EXCELLENT_VALUE = 0.65f;
	[SerializeField]
	private GameObject MENU_BUTTON;
	[SerializeField]
	private AppBattleGetItemManagerComponent GET_ITEM_MANAGER;
	[SerializeField]
	private AppBattleThemeComponent THEME;
	[SerializeField]
	private AppBattleSkillIconComponent SKILL_ICON;
	[SerializeField]
	private AppBattleSkillIconComponent ENEMY_SKILL_ICON;
	[SerializeField]
	private AppBattleWaveResultComponent WAVE_RESULT;
	[SerializeField]
	private AppBattleAscensionComponent ASCENSION;
	[SerializeField]
	private AppBattleResultComponent BATTLE_RESULT;
	[SerializeField]
	private GameObject GETTED_ITEM;
	[SerializeField]
	private GameObject PANEL_OBJECT;
	[SerializeField]
	private GameObject BG_PANEL_OBJECT;
	[SerializeField]
	private AppBattleSkipButtonComponent SKIP_PANEL_OBJECT;
	/// <summary>
	/// Filled lazily by SetMenuButtonBoxColliderEnable from the first sprite of MENU_BUTTON's
	/// button style, and cleared in OnDestroy.
	/// </summary>
	private BoxCollider2D m_menu_button_box;
	[SerializeField]
	private AppBattleScoreComponent EXCELLENT_CHAIN;
	[SerializeField]
	private AppBattleScoreComponent GOOD_CHAIN;
	[SerializeField]
	private AppBattleAutoButtonComponent AUTO_BUTTON;
	public override void OnDestroy()
	{
		base.OnDestroy();
		this.m_menu_button_box = null;
	}
	public GameObject GetBGObject()
	{
		return this.BG;
	}
	public AppBattleProcessInfoComponent GetWaveInfo()
	{
		return this.PROCESS_INFO;
	}
	//自軍情報の参照.
	#region UNIT

	public AppBattleUnitComponent GetUnitComponent()
	{
		return this.UNIT;
	}

	#endregion
	
	//敵軍情報の参照.
	#region ENEMY

	public AppBattleEnemyComponent GetEnemyUnitComponent()
	{
		return this.ENEMY;
	}

	#endregion
	
	//自軍スコアの参照.
	#region SCORE

	public AppBattleScoreComponent GetPlayerScoreComponent()
	{
		return this.PLAYER_SCORE;
	}

	#endregion
	
	//自軍消費Foodアイコン親参照.
	#region Food
	
	public GameObject GetPlayerFoodIconParent()
	{
		return this.PLAYER_FOOD;
	}
	
	#endregion

	//自軍味方テンションゲージの参照.
	#region TENSION_GAUGE
	
	public AppBattleTensionGaugeComponent GetPlayerTensionGaugeComponent()
	{
		return this.PLAYER_TENSION_GAUGE;
	}
	
	#endregion

	//自軍フィーバーゲージの参照.
	#region FEVER_GAUGE
	
	public AppBattleFeverGaugeComponent GetPlayerFeverGaugeComponent()
	{
		return this.PLAYER_FEVER_GAUGE;
	}
	
	#endregion

	//敵軍スコアの参照.
	#region ENEMY_SCORE
	
	public AppBattleScoreComponent GetEnemyScoreComponent()
	{
		return this.ENEMY_SCORE;
	}
	
	#endregion
	
	//敵軍アイテムアイコン親参照.
	#region ENEMY_FOOD
	
	public GameObject GetEnemyFoodIconParent()
	{
		return this.ENEMY_FOOD;
	}
	
	#endregion
	
	//味方入手アイテムの管理コンポーネントの参照.
	public AppBattleGetItemManagerComponent GetPlayerGetItemComponent()
	{
		return this.GET_ITEM_MANAGER;
	}
	
	public AppBattleThemeComponent GetThemeComponent()
	{
		return this.THEME;
	}

	public AppBattleSkillIconComponent GetSkillIconComponent()
	{
		return this.SKILL_ICON;
	}

	public AppBattleSkillIconComponent GetEnemySkillIconComponent()
	{
		return this.ENEMY_SKILL_ICON;
	}
	
	public AppBattleResultComponent GetBattleResultComponent()
	{
		return this.BATTLE_RESULT;
	}
	
	public AppBattleWaveResultComponent GetWaveResultComponent()
	{
		return this.WAVE_RESULT;
	}
	
	public AppBattleAscensionComponent GetAscensionComponent()
	{
		return this.ASCENSION;
	}
	
	public GameObject GetMenuButtonObject()
	{
		return this.MENU_BUTTON;
	}
	
	public GameObject GetDropItemObject()
	{
		return this.GETTED_ITEM;
	}
	
	public void SetMenuButtonBoxColliderEnable(bool flag)
	{
		// The lookup runs only on the first call and expects MENU_BUTTON to carry an
		// AppButtonStyleComponent whose sprite 0 has a BoxCollider2D.
		if (this.m_menu_button_box == null) {
			this.m_menu_button_box = aeGameObject.GetComponent<BoxCollider2D>(aeGameObject.GetComponent<AppButtonStyleComponent>(this.MENU_BUTTON).GetSprite(0).gameObject);
		}
		// Later calls reuse the cached collider, so a sprite swapped onto the menu button after
		// the first call is not picked up.
		this.m_menu_button_box.enabled = flag;
	}
	
	public bool IsMenuButtonBoxColliderEnable()
	{
		// Reports false until SetMenuButtonBoxColliderEnable has run once, even if the collider
		// itself is enabled, because the cache is empty before that.
		bool result = false;
		if (this.m_menu_button_box != null) {
			result = this.m_menu_button_box.enabled;
		}
		return result;
	}
	
	public float GetBaseLineSpeed()
	{
		return this.BASE_LINE_SPEED;
	}
	
	public float GetBaseInputTime()
	{
		return this.BASE_INPUT_TIME;
	}
	
	public float GetBaseFlyingTime()
	{
		return this.BASE_FLYING_TIME;
	}
	
	public float GetExcellentValue()
	{
		return this.EXCELLENT_VALUE;
	}
	
	public GameObject GetPanelObject()
	{
		return this.PANEL_OBJECT;
	}

	public GameObject GetBgPanelObject()
	{
		return this.BG_PANEL_OBJECT;
	}
	
	public AppBattleSkipButtonComponent GetSkipButtonComponent()
	{
		return this.SKIP_PANEL_OBJECT;
	}

	public AppBattleScoreComponent GetExcellentChainComponent()
	{
		return this.EXCELLENT_CHAIN;
	}

	public AppBattleScoreComponent GetGoodChainComponent()
	{
		return this.GOOD_CHAIN;
	}

	/// <summary>
	/// The auto button panel is shown or parked off-screen through its SetActiveAutoButton.
	/// </summary>
	public AppBattleAutoButtonComponent GetAutoButtonComponent()
	{
		return this.AUTO_BUTTON;
	}
}
