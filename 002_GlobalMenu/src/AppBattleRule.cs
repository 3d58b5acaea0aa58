/*
 * Keeps, for one side of a battle (player or enemy), the skill effects that change attack,
 * tension, points, coins and experience, and turns them into tension changes and point values.
 * Skills feed the Add/Set methods; the methods that hit the other side pass the value to the
 * opponent's rule through AppBattleObject, chosen by m_bEnemy. The static Affect methods fix the
 * order for each phase: reset both sides, let both controllers apply their skills, then run the
 * rules. ExecuteRuleAtStart, ExecuteRule, AddTensionFromInputResult and CalcValuePoint read the
 * sums and set affect flags. AffectSkillIcon shows those flags as icons and then clears them.
 */
using UnityEngine;

public class AppBattleRule : aeBase
{
	public enum InputResult
	{
		None,
		Miss,
		Good,
		Excellent,
	}

	/// <summary>
	/// Upper limit on attack in CalcValuePoint, applied both before and after the floor bonus is
	/// added.
	/// </summary>
	private const float			ATK_MAX						= 999999.0f;

	/// <summary>
	/// Each value is a bit index into m_affect_flag. ClearAffectFlag only clears indices below
	/// PhraseDiavisible, so PhraseDiavisible and TensionConst survive every clear; a member added
	/// before PhraseDiavisible would be cleared with the icon flags.
	/// </summary>
	private enum eAffectFlag
	{
		AtkUp,
		TensionUp,
		TensionGuard,
		PointUp,
		UnitExpUp,
		PlayerExpUp,
		PhraseDiavisible,
		TensionConst,
	}

	/// <summary>
	/// Outcome of the attribute comparison in GetSuperiority.
	/// </summary>
	private enum eSuperiority
	{
		Even,
		Superiority,
		Inferiority,
	}

	private enum eTensionResult
	{
		Excellent,
		Good,
		Miss
	}

	/// <summary>
	/// Set in Create from the controller; picks which side's rule gets forwarded damage, and which
	/// phrase controller GetChainInfo reads.
	/// </summary>
	private bool						m_bEnemy;
	/// <summary>
	/// -1 means no rewrite; ExecuteRule uses the value only when it is &gt;= 0, so a rewrite to 0
	/// is valid.
	/// </summary>
	private	float						m_atk_rewrite;
	private float						m_add_atk;
	/// <summary>
	/// Same -1 sentinel as m_atk_rewrite, read by ExecuteRuleAtStart.
	/// </summary>
	private	float						m_tension_rewrite;
	private float						m_add_tension;
	private float						m_add_rate_tension;
	private float						m_tension_up;
	private float						m_tension_up_rate;
	private float						m_tension_down;
	private float						m_tension_down_rate;
	/// <summary>
	/// Point multiplier from the unit's condition, set by ExecuteRuleByConditionForPoint and reset
	/// to 1 by InitializeParameter.
	/// </summary>
	private float						m_state_point_rate;
	private float						m_add_point;
	private float						m_add_rate_point;
	private float						m_point_damage;
	private float						m_rate_point_damage;
	/// <summary>
	/// Result-phase sums. Only InitializeResultParameter clears them, so they survive the per-phase
	/// InitializeParameter resets.
	/// </summary>
	private float						m_add_sumpoint;
	private float						m_add_rate_sumpoint;
	private	float						m_add_coin;
	private	float						m_add_rate_coin;
	private	float						m_add_player_exp;
	private	float						m_add_rate_player_exp;
	private	float						m_add_unit_exp;
	private	float						m_add_rate_unit_exp;

	/// <summary>
	/// When set, negative start damage goes into m_result_tension_guard and is not taken from
	/// tension.
	/// </summary>
	private	bool						m_bInvalidTensionDownSkill;
	private bool						m_bBeginSpecialDown;
	private bool						m_bBeginSpecialUp;
	/// <summary>
	/// Behavior handed to unit.OnStartConditionSkill at start. Special Down and Up share this slot,
	/// so the last call wins.
	/// </summary>
	private	AppSkillBehaviorBase		m_special_condition_behavior;
	
	/// <summary>
	/// Both are zeroed by InitializeAffectValue at the start of each rule run, so stale values
	/// never carry over.
	/// </summary>
	private	float						m_current_atk;
	private float						m_current_tension;
	/// <summary>
	/// These four are filled by the opponent's rule through the AddAtkTension family, not by this
	/// side's own skills.
	/// </summary>
	private float						m_tension_damage;
	private float						m_tension_rate_damage;
	private float						m_tension_down_damage;
	private float						m_tension_down_rate_damage;

	/// <summary>
	/// Tension pinned while the TensionConst flag is on. InitializeParameter does not reset it.
	/// </summary>
	private float						m_tension_hold;
	/// <summary>
	/// Starts at 1 and is not reset by InitializeParameter; CreateSuperiorityAtkRate or
	/// SetSuperiorityAtkRate replaces it. CalcValuePoint adds it times the base point as an element
	/// bonus.
	/// </summary>
	private float						m_superior_atk_rate;

	private aeFlag						m_affect_flag;

	/// <summary>
	/// Total tension loss blocked at start, stored as a positive amount. Cleared by
	/// InitializeParameter and ResetResultTensionGuard.
	/// </summary>
	private float						m_result_tension_guard;

	/// <summary>
	/// The flag object has to exist before InitializeParameter, because that calls ClearAffectFlag.
	/// </summary>
	public AppBattleRule()
	{
		m_affect_flag = new aeFlag();

		m_superior_atk_rate = 1.0f;

		InitializeParameter();
	}

	/// <summary>
	/// The enemy or player role is fixed here. The forwarding methods need this call before they
	/// are used.
	/// </summary>
	public void Create( AppBattleUnitController unit_ctrl )
	{
		m_bEnemy = unit_ctrl.IsEnemyUnitController();
		InitializeParameter();
	}




	// 効果値初期化
	// 最初に使用する効果値を0にしておく
	private void InitializeAffectValue()
	{
		// Only the per-run values are cleared; the skill sums stay for the rule run that follows.
		m_current_atk			= 0;
		m_current_tension		= 0;
	}

	// スキルやパーフェクトホールドで請け負う効果値全般を初期化
	public void InitializeParameter()
	{
		// Clears only the icon flags. A phrase-hidden or constant-tension state, the hold value
		// and the superiority rate carry across this reset.
		ClearAffectFlag();
		m_bInvalidTensionDownSkill	= false;
		m_bBeginSpecialDown			= false;
		m_bBeginSpecialUp			= false;

		m_special_condition_behavior	= null;

		m_atk_rewrite			= -1;
		m_add_atk				= 0;

		m_tension_rewrite		= -1;
		m_add_tension			= 0;
		m_add_rate_tension		= 0;

		m_tension_up			= 0;
		m_tension_down			= 0;
		m_tension_up_rate		= 0;
		m_tension_down_rate		= 0;
		m_tension_damage		= 0;
		m_tension_rate_damage	= 0;
		m_tension_down_damage		= 0;
		m_tension_down_rate_damage	= 0;

		m_result_tension_guard	= 0;

		m_state_point_rate		= 1.0f;
		m_add_point				= 0;
		m_add_rate_point		= 0;

		m_point_damage			= 0;
		m_rate_point_damage		= 0;
	}

	public void InitializeResultParameter()
	{
		// Kept apart from InitializeParameter so the result bonuses gathered across phases are not
		// lost.
		m_add_sumpoint			= 0;
		m_add_rate_sumpoint		= 0;
		m_add_coin				= 0;
		m_add_rate_coin			= 0;
		m_add_player_exp		= 0;
		m_add_rate_player_exp	= 0;
		m_add_unit_exp			= 0;
		m_add_rate_unit_exp		= 0;
	}

	// 破棄
	public override void Dispose()
	{
		// m_affect_flag is null afterwards, so no flag method may be called on a disposed rule.
		base.Dispose();

		if (m_affect_flag != null)
		{
			m_affect_flag.Dispose();
			m_affect_flag = null;
		}

		m_special_condition_behavior = null;
	}

	private void SetAffectFlag( eAffectFlag flag, bool on = true )
	{
		// A flag defaults to on; passing false turns it off.
		m_affect_flag.Set((int)flag, on);
	}

	public void AffectSkillIcon( bool bEnemy, bool bSuccess )
	{
		// The icon side comes from the bEnemy argument, not from m_bEnemy.
		AppBattleSkillIconComponent comp = bEnemy ? AppBattleObject.GetEnemySkillIconInComponent() : AppBattleObject.GetSkillIconInComponent();
		// An attack-up icon appears only when the input succeeded. The other flags show their
		// icons whatever the outcome.
		if (m_affect_flag.Check((int)eAffectFlag.AtkUp))
		{
			if (bSuccess)
			{
				comp.AffectSkillIcon(AppBattleSkillIconComponent.eIconType.AtkUp);
			}
		}
		if (m_affect_flag.Check((int)eAffectFlag.TensionUp))
		{
			comp.AffectSkillIcon(AppBattleSkillIconComponent.eIconType.TensionUp);
		}
		if (m_affect_flag.Check((int)eAffectFlag.TensionGuard))
		{
			comp.AffectSkillIcon(AppBattleSkillIconComponent.eIconType.TensionGuard);
		}
		if (m_affect_flag.Check((int)eAffectFlag.PointUp))
		{
			comp.AffectSkillIcon(AppBattleSkillIconComponent.eIconType.PointUp);
		}
		// Clearing after display means each flag raises its icon once per set.
		ClearAffectFlag();
	}





	// 攻撃力書き換え
	public void SetAtkRewrite( float value )
	{
		m_atk_rewrite = value;
	}

	// 攻撃力増加加算
	public void AddAddAtk( float value)
	{
		// Summed, not replaced. ExecuteRule only uses it to set the AtkUp flag; CalcValuePoint
		// adds it to attack.
		m_add_atk += value;
	}

	private float GetAddAtk()
	{
		return m_add_atk;
	}

	private float GetCurrentAtk()
	{
		return m_current_atk;
	}
	// 攻撃力関連 ↑


	// 数値書き換え
	public void SetTensionRewrite( float value )
	{
		m_tension_rewrite = value;
	}

	// テンション増加加算
	public void AddAddTension( float value)
	{
		m_add_tension += value;
	}

	// テンション増加倍率加算
	public void AddAddRateTension( float value )
	{
		m_add_rate_tension += value;
	}

	// 攻撃力加算
	public void AddAtkTension( float value )
	{
		// The value goes into the opponent's flat tension damage; a negative value lowers their
		// tension in their next ExecuteRuleAtStart.
		if( !m_bEnemy )
		{
			AppBattleObject.GetEnemyUnitController().GetBattleRule().AddTensionDamage( value );
		}
		else
		{
			AppBattleObject.GetUnitController().GetBattleRule().AddTensionDamage( value );
		}
	}

	// 攻撃力倍率加算
	public void AddAtkRateTension( float value )
	{
		// Goes into the opponent's tension-damage rate, which ExecuteRuleAtStart multiplies by the
		// start tension gain.
		if( !m_bEnemy )
		{
			AppBattleObject.GetEnemyUnitController().GetBattleRule().AddTensionRateDamage( value );
		}
		else
		{
			AppBattleObject.GetUnitController().GetBattleRule().AddTensionRateDamage( value );
		}
	}

	// 攻撃力加算
	public void AddAtkTensionDown( float value )
	{
		// Goes into the opponent's flat down damage, which AddTensionFromInputResult adds to their
		// own tension down.
		if( !m_bEnemy )
		{
			AppBattleObject.GetEnemyUnitController().GetBattleRule().AddTensionDownDamage( value );
		}
		else
		{
			AppBattleObject.GetUnitController().GetBattleRule().AddTensionDownDamage( value );
		}
	}

	// 攻撃力倍率加算
	public void AddAtkTensionDownRate( float value )
	{
		// Goes into the opponent's down-damage rate, which is summed with their own down rate when
		// an input lowers tension.
		if( !m_bEnemy )
		{
			AppBattleObject.GetEnemyUnitController().GetBattleRule().AddTensionDownRateDamage( value );
		}
		else
		{
			AppBattleObject.GetUnitController().GetBattleRule().AddTensionDownRateDamage( value );
		}
	}

	// テンションゲージ増加量加算
	public void AddTensionUp( float value )
	{
		// Up values are used only when the input's base tension change is positive; down values
		// only otherwise.
		m_tension_up += value;
	}

	// テンションゲージ増加量倍率加算
	public void AddTensionUpRate( float value )
	{
		m_tension_up_rate += value;
	}

	// テンションゲージ減少量加算
	public void AddTensionDown( float value )
	{
		m_tension_down += value;
	}
	
	// テンションゲージ減少量倍率加算
	public void AddTensionDownRate( float value )
	{
		m_tension_down_rate += value;
	}
	
	// テンションゲージ減少無効スキル時減少量加算
	public void AddTensionDownDamage( float value )
	{
		// Fed by the opponent's AddAtkTensionDown; it is negated and added together with
		// m_tension_down.
		m_tension_down_damage += value;
	}
	
	// テンションゲージ減少無効スキル時減少量倍率加算
	public void AddTensionDownRateDamage( float value )
	{
		m_tension_down_rate_damage += value;
	}
	
	// テンションゲージ増加量加算
	private float GetTensionUp( )
	{
		return m_tension_up;
	}

	// テンションゲージ増加量倍率加算
	private float GetTensionUpRate( )
	{
		return m_tension_up_rate;
	}

	// テンションゲージ減少量加算
	private float GetTensionDown( )
	{
		return m_tension_down;
	}
	
	// テンションゲージ減少量倍率加算
	private float GetTensionDownRate( )
	{
		return m_tension_down_rate;
	}
	
	// テンションゲージ減少無効スキル時減少量加算
	private float GetTensionDownDamage( )
	{
		return m_tension_down_damage;
	}
	
	// テンションゲージ減少無効スキル時減少量倍率加算
	private float GetTensionDownRateDamage( )
	{
		return m_tension_down_rate_damage;
	}
	
	// ステータス表示回復量加算
	private float GetAddTension()
	{
		return m_add_tension;
	}
	
	// ステータス表示回復量倍率加算
	private float GetAddRateTension()
	{
		return m_add_rate_tension;
	}

	// ゲージ減少無効スキル使用したか
	private bool IsInvalidTensionDownSkill()
	{
		return m_bInvalidTensionDownSkill;
	}

	// 特殊Downスキル使用したか
	private bool IsBeginSpecialDown()
	{
		return m_bBeginSpecialDown;
	}

	// 特殊Upスキル使用したか
	private bool IsBeginSpecialUp()
	{
		return m_bBeginSpecialUp;
	}

	// ダメージ
	// 攻撃力から影響を受けることのないダメージを記録する
	private float GetTensionDamage()
	{
		return m_tension_damage;
	}

	// ダメージ
	// 攻撃力から影響を受けることのないダメージを記録する
	private float GetTensionRateDamage()
	{
		return m_tension_rate_damage;
	}
	
	// ゲージ減少無効による
	// ゲージ減少スキルならどこで何をどれだけガードしたかが欲しいので記録する
	public float GetResultTensionGuard()
	{
		return m_result_tension_guard;
	}
	
	// ダメージ
	// 攻撃力から影響を受けることのないダメージを記録する
	public void AddTensionDamage( float value )
	{
		m_tension_damage += value;
	}

	// ダメージ
	// 攻撃力から影響を受けることのないダメージを記録する
	public void AddTensionRateDamage( float value )
	{
		m_tension_rate_damage += value;
	}

	/// <summary>
	/// Stays set until the next InitializeParameter.
	/// </summary>
	public void SetInvalidTensionDownSkill()
	{
		m_bInvalidTensionDownSkill = true;
	}

	public void SetBeginSpecialDown( AppSkillBehaviorBase bhv )
	{
		// Read once by ExecuteRuleAtStart, which applies the stored behavior through the unit's
		// condition skill.
		m_bBeginSpecialDown = true;
		m_special_condition_behavior = bhv;
	}

	public void SetBeginSpecialUp( AppSkillBehaviorBase bhv )
	{
		m_bBeginSpecialUp = true;
		m_special_condition_behavior = bhv;
	}

	public void ResetResultTensionGuard()
	{
		m_result_tension_guard = 0.0f;
	}



	// コイン
	// コインなどの増加量加算
	public void AddAddCoin( float value)
	{
		// Coin and experience sums are result parameters: they build up until
		// InitializeResultParameter and only their getters read them here.
		m_add_coin += value;
	}

	// コインなどの増加量倍率加算
	public void AddAddRateCoin( float value )
	{
		m_add_rate_coin += value;
	}

	// スキルの影響を受けた回復量
	public float GetAddCoin()
	{
		return m_add_coin;
	}
	
	// スキルの影響を受けた回復量
	public float GetAddRateCoin()
	{
		return m_add_rate_coin;
	}



	// ユニット経験値
	// コインなどの増加量加算
	public void AddAddUnitExp( float value)
	{
		m_add_unit_exp += value;
	}

	// コインなどの増加量倍率加算
	public void AddAddRateUnitExp( float value )
	{
		m_add_rate_unit_exp += value;
	}

	// スキルの影響を受けた回復量
	public float GetAddUnitExp()
	{
		return m_add_unit_exp;
	}
	
	// スキルの影響を受けた回復量
	public float GetAddRateUnitExp()
	{
		return m_add_rate_unit_exp;
	}

	
	// プレイヤー経験値
	// コインなどの増加量加算
	public void AddAddPlayerExp( float value)
	{
		m_add_player_exp += value;
	}
	
	// コインなどの増加量倍率加算
	public void AddAddRatePlayerExp( float value )
	{
		m_add_rate_player_exp += value;
	}
	
	// スキルの影響を受けた回復量
	public float GetAddPlayerExp()
	{
		return m_add_player_exp;
	}
	
	// スキルの影響を受けた回復量
	public float GetAddRatePlayerExp()
	{
		return m_add_rate_player_exp;
	}


	// ポイント
	// ポイントの攻撃力加算
	public void AddAtkPoint( float value )
	{
		// Forwarded to the opponent's point damage, which their CalcValuePoint adds as a flat
		// amount.
		if( !m_bEnemy )
		{
			AppBattleObject.GetEnemyUnitController().GetBattleRule().AddPointDamage( value );
		}
		else
		{
			AppBattleObject.GetUnitController().GetBattleRule().AddPointDamage( value );
		}
	}

	// ポイントの攻撃力倍率加算
	public void AddAtkRatePoint( float value )
	{
		// Forwarded to the opponent's point-damage rate, which their CalcValuePoint adds to the
		// point rate.
		if( !m_bEnemy )
		{
			AppBattleObject.GetEnemyUnitController().GetBattleRule().AddRatePointDamage( value );
		}
		else
		{
			AppBattleObject.GetUnitController().GetBattleRule().AddRatePointDamage( value );
		}
	}

	// ポイントの増加量加算
	public void AddAddPoint( float value )
	{
		// Flat amount added in CalcValuePoint on top of the scaled point; the rate below
		// multiplies the base point.
		m_add_point += value;
	}

	// ポイントの増加量倍率加算
	public void AddAddRatePoint( float value )
	{
		m_add_rate_point += value;
	}

	// 被ダメージ
	// 攻撃力から影響を受けることのないダメージを記録する
	public void AddPointDamage( float value )
	{
		m_point_damage += value;
	}

	// 被ダメージ
	// 攻撃力から影響を受けることのないダメージを記録する
	public void AddRatePointDamage( float value )
	{
		m_rate_point_damage += value;
	}

	private float GetStatePointRate()
	{
		return m_state_point_rate;
	}

	private void SetStatePointRate(float rate)
	{
		m_state_point_rate = rate;
	}

	private float GetAddPoint()
	{
		return m_add_point;
	}

	private float GetAddRatePoint()
	{
		return m_add_rate_point;
	}

	private float GetPointDamage()
	{
		return m_point_damage;
	}

	private float GetRatePointDamage()
	{
		return m_rate_point_damage;
	}

	// 攻撃力スキルでの呼び出し用のポイントの攻撃力加算
	public void AddAtkSumPoint( float value )
	{
		// Forwarded to the opponent's result-phase sum-point bonus, which InitializeParameter does
		// not clear.
		if( !m_bEnemy )
		{
			AppBattleObject.GetEnemyUnitController().GetBattleRule().AddAddSumPoint( value );
		}
		else
		{
			AppBattleObject.GetUnitController().GetBattleRule().AddAddSumPoint( value );
		}
	}

	// 攻撃力スキルでの呼び出し用のポイントの攻撃力倍率加算
	public void AddAtkRateSumPoint( float value )
	{
		if( !m_bEnemy )
		{
			AppBattleObject.GetEnemyUnitController().GetBattleRule().AddAddRateSumPoint( value );
		}
		else
		{
			AppBattleObject.GetUnitController().GetBattleRule().AddAddRateSumPoint( value );
		}
	}
	
	// 攻撃力スキルでの呼び出し用の最終ポイントの攻撃力加算
	public void AddAddSumPoint( float value )
	{
		m_add_sumpoint += value;
	}
	
	// 攻撃力スキルでの呼び出し用の最終ポイントの攻撃力倍率加算
	public void AddAddRateSumPoint( float value )
	{
		m_add_rate_sumpoint += value;
	}

	public float GetAddSumPoint()
	{
		return m_add_sumpoint;
	}

	public float GetAddRateSumPoint()
	{
		return m_add_rate_sumpoint;
	}

	// 台詞表示
	public void SetPhraseDiavisible( bool diavisible )
	{
		// The flag means the phrase is hidden, so IsPhraseVisible returns its negation. It is not
		// cleared with the icon flags.
		SetAffectFlag( eAffectFlag.PhraseDiavisible, diavisible );
	}

	public bool IsPhraseVisible()
	{
		return ( !m_affect_flag.Check( (int)eAffectFlag.PhraseDiavisible ) );
	}

	public bool IsOpponentPhraseVisible()
	{
		// Reads the opponent's rule, so both sides' rules must already exist in AppBattleObject.
		if( !m_bEnemy )
		{
			return AppBattleObject.GetEnemyUnitController().GetBattleRule().IsPhraseVisible();
		}
		else
		{
			return AppBattleObject.GetUnitController().GetBattleRule().IsPhraseVisible();
		}
	}

	// テンション固定
	public void SetTensionConst( bool flag, float val )
	{
		// The hold value is stored even when the flag is turned off, and it is only read while the
		// flag is on.
		SetAffectFlag( eAffectFlag.TensionConst, flag );
		m_tension_hold = val;
	}

	public bool IsTensionConst()
	{
		return ( m_affect_flag.Check( (int)eAffectFlag.TensionConst ) );
	}

	public bool IsOpponentTensionConst()
	{
		if( !m_bEnemy )
		{
			return AppBattleObject.GetEnemyUnitController().GetBattleRule().IsTensionConst();
		}
		else
		{
			return AppBattleObject.GetUnitController().GetBattleRule().IsTensionConst();
		}
	}

	// ポイント倍率をconditionから確保
	private float GetPointRateFromCondition( AppBattleUnitCondition.eCondition condition )
	{
		// Any condition not listed, FeverMode included, keeps the neutral rate 1. Confidence and
		// FeverReady share the same rate.
		float rate = 1.0f;

		switch( condition )
		{
		case AppBattleUnitCondition.eCondition.Confuse:
			rate = AppBattleObject.GetPointRateConfuse();
			break;
		case AppBattleUnitCondition.eCondition.Defensive:
			rate = AppBattleObject.GetPointRateDefensive();
			break;
		case AppBattleUnitCondition.eCondition.Normal:
			rate = AppBattleObject.GetPointRateNormal();
			break;
		case AppBattleUnitCondition.eCondition.Aggressive:
			rate = AppBattleObject.GetPointRateAggressive();
			break;
		case AppBattleUnitCondition.eCondition.Confidence:
		case AppBattleUnitCondition.eCondition.FeverReady:
			rate = AppBattleObject.GetPointRateConfidence();
			break;
		}

		return rate;
	}

	// ポイント倍率をconditionから確保
	public void ExecuteRuleByConditionForPoint( AppBattleUnit unit )
	{
		if (unit == null)
		{
			return;
		}

		AppBattleUnitCondition.eCondition	condition = unit.GetCurrentCondition();
		// In fever mode the rate comes from the condition the current tension maps to, so
		// FeverMode never reaches the rate switch from here.
		if (condition == AppBattleUnitCondition.eCondition.FeverMode)
		{
			condition = AppBattleUnitCondition.GetConditionFromTensionRate( unit.GetTension() );
		}

		float							state_point_rate	= GetPointRateFromCondition( condition );
		SetStatePointRate( state_point_rate );
	}


	// 静的関数

	// スキル反映挿入もこの下に入れる
	// ゲームスタート時に全体に影響を与えるスキルの効果(自分の応援歌を考慮する)（EXスキルも含む）
	public static void AffectSkillAtStart()
	{
		// Every step runs on both sides before the next one starts: all parameters reset, then all
		// start skills apply, then both rules run. Forwarded damage from either side is therefore
		// in place before either side computes. The enemy always goes first.
		AppBattleObject.GetEnemyUnitController().InitializeRuleParameter();
		AppBattleObject.GetUnitController().InitializeRuleParameter();

		AppBattleObject.GetEnemyUnitController().OnAffectAtStart();
		AppBattleObject.GetUnitController().OnAffectAtStart();

		AppBattleObject.GetEnemyUnitController().ExecuteRuleAtStart();
		AppBattleObject.GetUnitController().ExecuteRuleAtStart();
	}

	// スキル反映挿入もこの下に入れる
	// 判定タイミング時に影響を与えるスキルの効果
	public static void AffectSkillInJudgeTimingForPlayer( InputResult result )
	{
		// Only the player controller gets the judgment result here. The rules run only after both
		// sides have applied their regular skills, so damage forwarded from the other side is
		// included.
		AppBattleObject.GetEnemyUnitController().InitializeRuleParameter();
		AppBattleObject.GetUnitController().InitializeRuleParameter();

		AppBattleObject.GetEnemyUnitController().OnAffectRegularSkill();
		AppBattleObject.GetUnitController().OnAffectRegularSkill();

		AppBattleObject.GetUnitController().OnAffectAtJudgeTiming( result );

		AppBattleObject.GetEnemyUnitController().GetBattleRule().ExecuteRule( AppBattleObject.GetEnemyUnitController() );
		AppBattleObject.GetUnitController().GetBattleRule().ExecuteRule( AppBattleObject.GetUnitController() );
	}

	// スキル反映挿入もこの下に入れる
	// 判定タイミング時に影響を与えるスキルの効果
	public static void AffectSkillInJudgeTimingForEnemy( InputResult result )
	{
		// Mirrors the player version. The enemy's regular and judge-timing skills apply before the
		// player's regular skills, and both rules still run last.
		AppBattleObject.GetEnemyUnitController().InitializeRuleParameter();
		AppBattleObject.GetUnitController().InitializeRuleParameter();

		AppBattleObject.GetEnemyUnitController().OnAffectRegularSkill();
		AppBattleObject.GetEnemyUnitController().OnAffectAtJudgeTiming( result );

		AppBattleObject.GetUnitController().OnAffectRegularSkill();

		AppBattleObject.GetEnemyUnitController().GetBattleRule().ExecuteRule( AppBattleObject.GetEnemyUnitController() );
		AppBattleObject.GetUnitController().GetBattleRule().ExecuteRule( AppBattleObject.GetUnitController() );
	}

	// スキル反映挿入もこの下に入れる
	// ウェーブ結果算出時に影響を与えるスキルの効果
	public static void AffectSkillAtWaveResult()
	{
		// Stopping all skills and then starting passives leaves only passive skills active for the
		// wave result. No rule run follows; the affect calls only build up sums.
		AppBattleObject.GetUnitController().StopAllSkill();
		AppBattleObject.GetEnemyUnitController().StopAllSkill();

		// 味方と敵のパッシブを入れる（死に…生きているなら入れても大丈夫なはず）
		AppBattleObject.GetUnitController().StartPassiveSkill();
		AppBattleObject.GetEnemyUnitController().StartPassiveSkill();

		AppBattleObject.GetEnemyUnitController().InitializeRuleParameter();
		AppBattleObject.GetUnitController().InitializeRuleParameter();

		AppBattleObject.GetEnemyUnitController().OnAffectAtWaveResult();
		AppBattleObject.GetUnitController().OnAffectAtWaveResult();
	}

	public static void AffectSkillAtResult()
	{
		// Same sequence as the wave result, but it ends with the result-phase affect calls.
		AppBattleObject.GetUnitController().StopAllSkill();
		AppBattleObject.GetEnemyUnitController().StopAllSkill();

		// 味方と敵のパッシブを入れる（死に…生きているなら入れても大丈夫なはず）
		AppBattleObject.GetUnitController().StartPassiveSkill();
		AppBattleObject.GetEnemyUnitController().StartPassiveSkill();

		AppBattleObject.GetEnemyUnitController().InitializeRuleParameter();
		AppBattleObject.GetUnitController().InitializeRuleParameter();

		AppBattleObject.GetEnemyUnitController().OnAffectAtResult();
		AppBattleObject.GetUnitController().OnAffectAtResult();
	}







	// テンションゲージの計算
	public void ExecuteRuleAtStart( AppBattleUnitController unit_ctrl )
	{
		// Zeroes the current values first, so a null main unit returns with atk and tension at 0.
		InitializeAffectValue( );
		AppBattleUnit		unit		= unit_ctrl.GetMainUnit();
		AppBattleRackPhraseController	phrase_ctrl = !unit_ctrl.IsEnemyUnitController() ? AppBattleObject.GetRackPhraseController() :
															AppBattleObject.GetRackPhraseControllerForEnemy();
		if (unit == null)
		{
			return;
		}

		// Constant tension overrides everything: the hold value is written and the point rate
		// refreshed, and special condition skills, rewrites and damage are all skipped.
		if (IsTensionConst())
		{
			m_current_tension = m_tension_hold;
			unit.SetTension(m_current_tension, false);
			ExecuteRuleByConditionForPoint(unit);
			return;
		}

		if( IsBeginSpecialDown() || IsBeginSpecialUp() )
		{
			// そこのコンディションのメソッドを利用して開始時に適用してしまう
			unit.OnStartConditionSkill( m_special_condition_behavior );
		}

		// A rewrite replaces the unit's tension as the starting point; otherwise the unit's own
		// tension is used.
		if (m_tension_rewrite >= 0)
		{
			m_current_tension = m_tension_rewrite;
		}
		else
		{
			m_current_tension = unit.GetTension();
		}

		// Share of inputs already processed at the current process index; 0 when there are no
		// inputs, which avoids dividing by zero. For example 5 of 10 processed gives 0.5, and with
		// a first tension value of 30, add_tension is 15.
		float	success_rate	= phrase_ctrl.GetTotalInputCount() == 0 ? 0.0f : (float)phrase_ctrl.GetProcessInputCount( AppBattleData.GetProcessIndex() ) / (float)phrase_ctrl.GetTotalInputCount();
		float	add_tension		= AppBattleData.GetQuestMasterData().GetTensionAddVals()[0] * success_rate;
		// 加算
		m_current_tension	+= AppModuleMath.Ceiling( add_tension * GetAddRateTension(), 7 );

		float	tdam_rate		= GetTensionRateDamage();
		float	dam_tension		= add_tension * tdam_rate;
		// マイナスをいれると被ダメージな(-1で-add_value*-1したダメージ受ける)
		if (dam_tension < 0)
		{
			if (!IsInvalidTensionDownSkill())
			{
				m_current_tension += dam_tension;
			}
			else
			{
				m_result_tension_guard += -dam_tension;
			}
		}

		// The flat damage follows the same negative-only and guard rules as the rate damage.
		dam_tension		= GetTensionDamage();
		// マイナスをいれると被ダメージな(-1で-add_value*-1したダメージ受ける)
		if (dam_tension < 0)
		{
			if (!IsInvalidTensionDownSkill())
			{
				m_current_tension += dam_tension;
			}
			else
			{
				m_result_tension_guard += -dam_tension;
			}
		}

		// The flat add is applied after damage and is not scaled by success_rate.
		m_current_tension	+= GetAddTension();

		// 最後にテンションをユニットに反映
		unit.SetTension( m_current_tension, false );

		// ポイント倍率算出
		ExecuteRuleByConditionForPoint( unit );
	}

	public float GetCoinAdd(float base_coin)
	{
		float result = 0.0f;
		// Reads only AppBattleData; the coin sums gathered on this rule are not used here. A base
		// of 100 with rate 0.1 and const 5 gives 15.
		result = base_coin * AppBattleData.GetAddCoinRate();
		result += AppBattleData.GetAddCoinConst();
		return result;
	}

	public float GetPlayerAddExp(float base_exp)
	{
		float result = 0.0f;
		// Same base times rate plus const form as GetCoinAdd.
		result = base_exp * AppBattleData.GetAddPlayerExpRate ();
		result += AppBattleData.GetAddPlayerExpConst();
		return result;
	}
	
	public float GetUnitAddExp(float base_exp)
	{
		float result = 0.0f;
		result += base_exp * AppBattleData.GetAddUnitExpRate();
		result += AppBattleData.GetAddUnitExpConst();
		return result;
	}

	public float GetAddTotalPoint(float base_point)
	{
		float result = 0.0f;
		// Rate and const are looked up for the current wave index, from the enemy tables when this
		// rule is the enemy's.
		result = base_point * (m_bEnemy == false ? AppBattleData.GetAddTotalPointRate( AppBattleData.GetWaveIndex() ) :
													AppBattleData.GetAddTotalEnemyPointRate( AppBattleData.GetWaveIndex() ) );
		result += m_bEnemy == false ? AppBattleData.GetAddTotalPointConst( AppBattleData.GetWaveIndex() ) :
										AppBattleData.GetAddTotalEnemyPointConst( AppBattleData.GetWaveIndex() );

		return result;
	}

	// ルールの計算
	public void ExecuteRule( AppBattleUnitController unit_ctrl )
	{
		// Only attack is worked out here: rewrite or base attack, with the floor bonus kept apart
		// for CalcValuePoint.
		InitializeAffectValue( );

		AppBattleUnit		unit		= unit_ctrl.GetMainUnit();
		if (unit == null)
		{
			return;
		}

		// 攻撃力の計算
		if (m_atk_rewrite >= 0)
		{
			m_current_atk = m_atk_rewrite;
		}
		else
		{
			m_current_atk = unit.GetBaseAttack();
		}

		// 攻撃力の計算
		float	add_atk	= GetAddAtk();
		// 攻撃力アップしているか
		if ( add_atk > 0 )
		{
			SetAffectFlag(eAffectFlag.AtkUp, true);
		}
	}


	// 各アイコンの状態を全てオフに
	// 判定結果の後くらいに一旦やる
	private void ClearAffectFlag()
	{
		// The loop stops before PhraseDiavisible on purpose of its bound, so the phrase and
		// constant-tension flags are kept.
		for (int ii = 0; ii < (int)eAffectFlag.PhraseDiavisible; ++ii)
		{
			m_affect_flag.Off(ii);
		}
	}





	public void CreateSuperiorityAtkRate(AppBattleUnit oneself, AppBattleUnit rival)
	{
		// Set to 0 first, so a missing unit leaves a neutral element bonus instead of the old
		// value.
		m_superior_atk_rate = 0.0f;

		if (oneself == null || rival == null)
		{
			return;
		}

		m_superior_atk_rate = GetSuperiorRate(oneself, rival);
	}

	public void SetSuperiorityAtkRate(float rate)
	{
		m_superior_atk_rate = rate;
	}


	private static float GetAddTensionValueFromInputResult( InputResult result, int	total_input_count )
	{
		float	value = 0.0f;
		switch( result )
		{
		// Excellent and Good spread their value over all inputs; with 30 and 10 inputs each
		// Excellent gives 3. total_input_count must be nonzero on these paths.
		case InputResult.Excellent:
			value = AppBattleData.GetQuestMasterData().GetTensionAddVals()[0];
			return value / (float)total_input_count;
		case InputResult.Good:
			value = AppBattleData.GetQuestMasterData().GetTensionAddVals()[1];
			return value / (float)total_input_count;
		case InputResult.None:
		// Miss, None and any other result fall here and use the third value whole, not divided by
		// the input count.
		default:
			// ここは無いように思える
			value = AppBattleData.GetQuestMasterData().GetTensionAddVals()[2];
			return value;
		}
	}

	/// <summary>
	/// 好きな料理一覧にいる人数を取得する
	/// </summary>
	public static int GetFavCurrentDishGenreCount(AppBattleUnit unit)
	{
		int result = 0;
		// In a co-op battle, player units count against the leader's favorites; enemies and solo
		// battles use the unit's own.
		if(!unit.IsEnemyUnit() && AppBattleData.IsCoopBattle())
		{
			result = unit.GetLeaderFavCurrentDishGenreCount();
		}
		else
		{ 
			result = unit.GetFavCurrentDishGenreCount();
		}

		return result;
	}
	/// <summary>
	/// 好きな料理一覧にいる人数を取得する
	/// </summary>
	public static int GetFavCurrentDishCount(AppBattleUnit unit)
	{
		int result = 0;
		if(!unit.IsEnemyUnit() && AppBattleData.IsCoopBattle())
		{
			result = unit.GetLeaderFavCurrentDishCount();
		}
		else
		{ 
			result = unit.GetFavCurrentDishCount();
		}
		
		return result;
	}
	/// <summary>
	/// 好きな料理一覧にいる人数を取得する
	/// </summary>
	public static int GetFavCurrentFoodCount(AppBattleUnit unit)
	{
		int result = 0;
		if(!unit.IsEnemyUnit() && AppBattleData.IsCoopBattle())
		{
			result = unit.GetLeaderFavCurrentFoodCount();
		}
		else
		{ 
			result = unit.GetFavCurrentFoodCount();
		}
		
		return result;
	}

	// Result文字による増加量を取得
	public static void AddTensionFromInputResult( AppBattleUnit unit, InputResult result, int continuity, int total_input_count, AppBattleRule rule )
	{
		// While tension is constant, inputs change nothing: no tension change, no flags, no
		// point-rate refresh.
		if ( rule.IsTensionConst() )
		{
			return;
		}

		// 増加値
		float sAffectTensionValue	= GetAddTensionValueFromInputResult( result, total_input_count );
		float rAffectTensionValue	= 0.0f;

		rAffectTensionValue = sAffectTensionValue;

		bool bTensionUp		= false;
		bool bTensionGuard	= false;

		float factor = 0;

		// 効果量を調整する
		// 増加する場合
		float add_rate_time_value	= 0.0f;
		float add_time_value		= 0.0f;
		// Gain path: value plus value times the up rate, plus the flat up. For 3 with rate 0.5 and
		// up 1 this gives 3 + 1.5 + 1 = 5.5. A positive rate or flat up raises the TensionUp icon.
		if( sAffectTensionValue > 0 )
		{
			add_rate_time_value = rule.GetTensionUpRate();
			factor += rAffectTensionValue * add_rate_time_value;
			if (add_rate_time_value > 0)
			{
				bTensionUp = true;
			}

			rAffectTensionValue += factor;
			
			add_time_value = rule.GetTensionUp();
			if (add_time_value > 0)
			{
				bTensionUp = true;
			}

			rAffectTensionValue		+= add_time_value;
		}
		// 減らす場合
		else
		{
			float		sAffectReverseValue	= rAffectTensionValue;

			// Own down rate plus the opponent's down-rate damage. For -2 with a total of -0.5 the
			// loss shrinks to -1, and any negative total raises the guard icon.
			factor = rule.GetTensionDownRate();
			factor += rule.GetTensionDownRateDamage();
			sAffectReverseValue += sAffectReverseValue * factor;

			if (factor < 0)
			{
				bTensionGuard = true;
			}

			// Down values are negated, so a negative down sum turns positive here and reduces the
			// loss.
			add_time_value = -(rule.GetTensionDown());
			add_time_value += -(rule.GetTensionDownDamage() );
			if (add_time_value > 0)
			{
				bTensionGuard = true;
			}

			sAffectReverseValue		+= add_time_value;
			// Reductions can cancel a loss but never turn it into a gain; the result is clamped to
			// at most 0.
			if ( sAffectReverseValue > 0 )
			{
				sAffectReverseValue = 0;
			}

			rAffectTensionValue = sAffectReverseValue;

			if (rAffectTensionValue > 0)
			{
				rAffectTensionValue = 0;
			}
		}

		// float到の丸め方
		rAffectTensionValue	= AppModuleMath.Ceiling( rAffectTensionValue, 7 );

		unit.AddTension( rule, rAffectTensionValue );
		if (bTensionUp)
		{
			rule.SetAffectFlag(AppBattleRule.eAffectFlag.TensionUp, true);
		}
		if (bTensionGuard)
		{
			rule.SetAffectFlag(AppBattleRule.eAffectFlag.TensionGuard, true);
		}
		// The tension has changed, so the condition-based point rate is worked out again.
		rule.ExecuteRuleByConditionForPoint( unit );
	}

	public static float GetValuePointRate(AppBattleUnit unit, AppBattleRule rule)
	{
		float value = 0.0f;

		// Tension rates of 0.5 and below map to 1. Above that the value rises in a straight line:
		// 0.75 gives 1.5 and a full gauge gives 2.
		float rate = unit.GetTensionRate();

		rate = Mathf.Clamp01( rate - 0.5f );
		rate *= 2.0f;
		value = 1.0f + rate;

		return value;
	}

	// 素のポイントの提供料金のポイントを抽出
	public static float CalcValuePoint( AppBattleRackPhraseController ctrl, InputResult result, AppBattleUnit unit, AppBattleRule rule, AppBattleRackPoint marker, int total_input_count, ref float element_bonus )
	{
		float		point			= 0.0f;
		float		statePointRate	= rule.GetStatePointRate();
		float		rateValue		= 1.0f;
		// The rate from superiority, returned unchanged through element_bonus and multiplied by
		// the base point further down.
		float		elementBonus	= rule.m_superior_atk_rate;

		point						= statePointRate;
		element_bonus				= elementBonus;

		float		basePointArg	= AppBattleObject.GetBaseAddPoint();

		float	atk				= rule.GetCurrentAtk();
		float	floor_bonus		= rule.GetAddAtk();

		// Attack is capped once before the floor bonus and again after it. A second overflow is
		// taken out of floor_bonus, so attack never exceeds ATK_MAX.
		if (atk > ATK_MAX)
		{
			atk = ATK_MAX;
		}

		atk						+= floor_bonus;

		if (atk > ATK_MAX)
		{
			floor_bonus				-= atk - ATK_MAX;
			atk						= ATK_MAX;
		}

		// Attack is spread over all inputs, so total_input_count must be nonzero.
		atk							/= total_input_count;

		float		rateDamage		= rule.GetRatePointDamage();
		rateValue					= rule.GetAddRatePoint();

		// The opponent's point-damage rate adds to this side's own point rate; likewise, the flat
		// point damage adds to the flat bonus.
		rateValue					+= rateDamage;

		float		add				= rule.GetAddPoint();

		float		pointDamage		= rule.GetPointDamage();

		add							+= pointDamage;

		float rat = 1.0f;
		if (marker != null && 
		    marker.IsFeverMarker())
		{
			rat = AppBattleObject.GetFeverPointRate();
		}

		// Base point is the base add times attack per input, times the condition rate, times the
		// fever rate on fever markers. For example 1 × 100 × 1.2 = 120.
		point = basePointArg * (atk * (statePointRate * rat));
		
		float		processValue	= 0.0f;


		// The rate bonus is folded into add, so add now holds the flat terms plus rate times
		// point, as in 0.1 × 120 = 12.
		add		+= rateValue * point;

		processValue	+= add;

		// The element bonus scales the base point: 0.2 × 120 = 24. With no favorites the total is
		// 120 + 12 + 24 = 156.
		elementBonus = elementBonus * point;

		processValue	+= elementBonus;

		float		favBonusValue	= 0;

		// Each favorite count is weighted by its own base rate; the summed weight then scales the
		// base point like the other bonuses.
		float favgenre = GetFavCurrentDishGenreCount(unit) * AppBattleObject.GetBaseFavGenrePointRate();
		favBonusValue += favgenre;

		float favdish = GetFavCurrentDishCount(unit) * AppBattleObject.GetBaseFavDishPointRate();
		favBonusValue += favdish;

		float favfood = GetFavCurrentFoodCount(unit) * AppBattleObject.GetBaseFavFoodPointRate();
		favBonusValue += favfood;
		// 好きな料理ボーナス加算
		favBonusValue *= point;
		processValue += favBonusValue;

		point	+= processValue;

		// Negative damage can push the sum below zero, so it is floored at 0.
		if (point < 0)
		{
			point = 0;
		}

		// add already holds the rate share, so any nonzero rate, flat bonus or damage raises the
		// PointUp icon, even when the terms cancel out.
		if (UnityEngine.Mathf.Abs(rateValue) > 0 || UnityEngine.Mathf.Abs(add) > 0)
		{
			rule.SetAffectFlag(AppBattleRule.eAffectFlag.PointUp, true);
		}

		return	point;
	}

	// ポイントの計算
	public static int MathfExp( float exp )
	{
		// Experience uses the same round-up as scores.
		return MathfScore( exp );
	}

	// ポイントの計算
	public static int MathfScore( float score )
	{
		// Always rounds up, so 12.1 becomes 13 and -0.5 becomes 0.
		return Mathf.CeilToInt( score );
	}

	// ポイントの計算
	public static int MathfExaminerBonus( float score, float rate )
	{
		return MathfScore( score * rate );
	}

	public static int MathfCoin( float coin )
	{
		return MathfScore( coin );
	}

	//クリアランクの計算
	public static int MathfClearRank( float rank )
	{
		// Rank rounds to the nearest integer, unlike the round-up used for scores.
		return Mathf.RoundToInt( rank );
	}

	//満足度プラスの計算
	public static int MathfInputRate( float rate )
	{
		// プラス無しの時0になってしまうので条件付けして1.0～1.99をプラス無しと扱う
		return ( rate > 0.0f && rate <= 1.0f ) ? 1 : Mathf.CeilToInt( rate );
	}

	public static int MathfTension( float tension )
	{
		// Rounds up, matching the rounding of tension values in this class.
		return Mathf.CeilToInt( tension );
	}

	public AppBattleRackPhraseController.stChainInfo GetChainInfo()
	{
		// The phrase controller is picked by this rule's side.
		AppBattleRackPhraseController ctrl = !m_bEnemy ? AppBattleObject.GetRackPhraseController() : AppBattleObject.GetRackPhraseControllerForEnemy();
		return	ctrl.GetChainInfo();
	}


	//===========================================================
	//  相性関係
	//===========================================================
	/// <summary>
	/// Superiority of the type.自分の相性チェック
	/// </summary>
	/// <returns>The superiority.</returns>
	/// <param name="oneself">Oneself.</param>
	/// <param name="rival">Rival.</param>
	private static eSuperiority GetSuperiority( AppDataConst.ePersonAttr oneself, AppDataConst.ePersonAttr rival )
	{
		eSuperiority result = eSuperiority.Even;
		// Kokoro beats Waza, Waza beats Chikara and Chikara beats Kokoro. Seito and Dokuso each
		// beat the other and are never inferior; every other pairing is Even.
		switch( oneself )
		{
		case AppDataConst.ePersonAttr.Kokoro:
			result = rival == AppDataConst.ePersonAttr.Chikara ? eSuperiority.Inferiority : rival == AppDataConst.ePersonAttr.Waza ? eSuperiority.Superiority : eSuperiority.Even;
			break;
		case AppDataConst.ePersonAttr.Waza:
			result = rival == AppDataConst.ePersonAttr.Kokoro ? eSuperiority.Inferiority : rival == AppDataConst.ePersonAttr.Chikara ? eSuperiority.Superiority : eSuperiority.Even;
			break;
		case AppDataConst.ePersonAttr.Chikara:
			result = rival == AppDataConst.ePersonAttr.Waza ? eSuperiority.Inferiority : rival == AppDataConst.ePersonAttr.Kokoro ? eSuperiority.Superiority : eSuperiority.Even;
			break;
		case AppDataConst.ePersonAttr.Seito:
			result = rival == AppDataConst.ePersonAttr.Dokuso ? eSuperiority.Superiority : eSuperiority.Even;
			break;
		case AppDataConst.ePersonAttr.Dokuso:
				result = rival == AppDataConst.ePersonAttr.Seito ? eSuperiority.Superiority : eSuperiority.Even;
				break;
		}
		return result;

	}

	/// <summary>
	/// 攻撃力を反映させる比率。
	/// 自キャラと相手キャラの相性を元に
	/// ユニットの攻撃力に反映させる比率を返却
	/// </summary>
	/// <returns>The superior atk rate.</returns>
	/// <param name="oneself_unit">Oneself.</param>
	/// <param name="rival_unit">Rival.</param>
	public static float GetSuperiorRate(AppBattleUnit oneself_unit, AppBattleUnit rival_unit)
	{
		float rate = 0.0f;
		float rival_atk = 1.0f;
		AppDataConst.ePersonAttr oneself = oneself_unit.GetPersonal();
		AppDataConst.ePersonAttr rival = rival_unit.GetPersonal();

		// Only player units get an attribute multiplier; an enemy unit always gets 1, which
		// becomes 0 after the subtraction.
		if (!oneself_unit.IsEnemyUnit())
		{
			// そいつに有利
			// そいつに不利
			switch( oneself )
			{
			case AppDataConst.ePersonAttr.Kokoro:
				rate = ( rival == AppDataConst.ePersonAttr.Chikara ) ? AppModuleConstHelper.GetPersonNegativePow1() : ( rival == AppDataConst.ePersonAttr.Waza ) ? AppModuleConstHelper.GetPersonPositivePow1() : rival_atk;
				break;
			case AppDataConst.ePersonAttr.Waza:
				rate = ( rival == AppDataConst.ePersonAttr.Kokoro ) ? AppModuleConstHelper.GetPersonNegativePow2() : ( rival == AppDataConst.ePersonAttr.Chikara ) ? AppModuleConstHelper.GetPersonPositivePow2() : rival_atk;
				break;
			case AppDataConst.ePersonAttr.Chikara:
				rate = ( rival == AppDataConst.ePersonAttr.Waza ) ? AppModuleConstHelper.GetPersonNegativePow3() : ( rival == AppDataConst.ePersonAttr.Kokoro ) ? AppModuleConstHelper.GetPersonPositivePow3() : rival_atk;
				break;
			case AppDataConst.ePersonAttr.Seito:
				// Unlike GetSuperiority, Seito and Dokuso get their negative value against their
				// own attribute and their positive value against each other.
				rate = ( rival == AppDataConst.ePersonAttr.Seito ) ? AppModuleConstHelper.GetPersonNegativePow4() : ( rival == AppDataConst.ePersonAttr.Dokuso ) ? AppModuleConstHelper.GetPersonPositivePow4() : rival_atk;
				break;
			case AppDataConst.ePersonAttr.Dokuso:
				rate = ( rival == AppDataConst.ePersonAttr.Dokuso ) ? AppModuleConstHelper.GetPersonNegativePow5() : ( rival == AppDataConst.ePersonAttr.Seito ) ? AppModuleConstHelper.GetPersonPositivePow5() : rival_atk;
				break;
			}
		}
		else
		{
			// 敵側
			rate = rival_atk;
		}

		// Turns the multiplier into a bonus fraction: 1.2 becomes 0.2, even becomes 0. An
		// attribute outside the switch keeps the starting 0 and returns -1.
		rate -= 1.0f;
		return rate;
	}

	//自分の性力に対する有利側の数値算出
	public static float GetSuperiorRateOneself(AppDataConst.ePersonAttr oneself)
	{
		// Returns the positive multiplier for the attribute, or 1 for an attribute not listed.
		float rate = 1.0f;
		switch(oneself)
		{
		case AppDataConst.ePersonAttr.Kokoro:
			rate = AppModuleConstHelper.GetPersonPositivePow1();
			break;
		case AppDataConst.ePersonAttr.Waza:
			rate = AppModuleConstHelper.GetPersonPositivePow2();
			break;
		case AppDataConst.ePersonAttr.Chikara:
			rate = AppModuleConstHelper.GetPersonPositivePow3();
			break;
		case AppDataConst.ePersonAttr.Seito:
			rate = AppModuleConstHelper.GetPersonPositivePow4();
			break;
		case AppDataConst.ePersonAttr.Dokuso:
			rate = AppModuleConstHelper.GetPersonPositivePow5();
			break;
		}

		return rate;
	}
	public static float GetInferiorRateOneself(AppDataConst.ePersonAttr oneself)
	{
		// Seito and Dokuso have no negative multiplier here and get a neutral 1.
		float rate = 1.0f;
		switch( oneself )
		{
			case AppDataConst.ePersonAttr.Kokoro:
				rate = AppModuleConstHelper.GetPersonNegativePow1();
				break;
			case AppDataConst.ePersonAttr.Waza:
				rate = AppModuleConstHelper.GetPersonNegativePow2();
				break;
			case AppDataConst.ePersonAttr.Chikara:
				rate = AppModuleConstHelper.GetPersonNegativePow3();
				break;
			case AppDataConst.ePersonAttr.Seito:
				rate = 1.0f;
				break;
			case AppDataConst.ePersonAttr.Dokuso:
				rate = 1.0f;
				break;
		}
		return rate;
	}

	//===========================================================

	// プレイした後に呼び出す
	public static void OnContinue()
	{
		// Both phrase controllers start over and both main units have their tension reset. The
		// player's fever effect and tension object are then turned off, so both main units must
		// exist.
		AppBattleObject.GetRackPhraseController().InitBattle();
		AppBattleObject.GetRackPhraseControllerForEnemy().InitBattle();

		AppBattleObject.GetUnitController().GetMainUnit().ResetTension();
		AppBattleObject.GetEnemyUnitController().GetMainUnit().ResetTension();

		AppBattleObject.GetUnitController().GetMainUnit().SetOffFeverEffect( false );
		aeGameObject.SetActive( AppBattleObject.GetPlayerTensionObject(), false );
	}
}
