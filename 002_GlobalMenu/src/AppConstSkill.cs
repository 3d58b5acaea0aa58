/// <summary>
/// スキルのマスターデータのコード値（AppDataConst のマスターデータ定義と同じ値）.
/// AppDataConst に無いものは、同じ百の位の空き番号を使う.
/// </summary>
public static class AppConstSkill
{
	// スキル種別 (skill_kind)
	public const int SKILL_KIND_PASSIVE					= (int)AppDataConst.eSkillKind.SkillPassive;
	/// <summary>
	/// Constant names do not always match the enum member names; for example, SKILL_KIND_CONDITION
	/// is eSkillKind.SkillState. Match these to AppDataConst by the member they read, not by their
	/// name. Being const, each value is fixed into any code that uses it when that code is
	/// compiled.
	/// </summary>
	public const int SKILL_KIND_ACTIVE					= (int)AppDataConst.eSkillKind.SkillActive;
	public const int SKILL_KIND_CONDITION				= (int)AppDataConst.eSkillKind.SkillState;

	// 評価パラメータ種別 (eval_param_type)
	public const int SKILL_VAL_NON						= (int)AppDataConst.eEvalParamType.None;
	public const int SKILL_VAL_CURRENT_TURN				= (int)AppDataConst.eEvalParamType.Turn;
	public const int SKILL_VAL_FAV_DISH					= (int)AppDataConst.eEvalParamType.FavDish;
	public const int SKILL_VAL_FAV_FOOD					= (int)AppDataConst.eEvalParamType.FavFood;
	public const int SKILL_VAL_FAV_DISH_GENRE			= (int)AppDataConst.eEvalParamType.FavDishgenre;
	public const int SKILL_VAL_DISH						= (int)AppDataConst.eEvalParamType.Dish;
	public const int SKILL_VAL_FOOD						= (int)AppDataConst.eEvalParamType.Food;
	public const int SKILL_VAL_DISH_GENRE				= (int)AppDataConst.eEvalParamType.Dishgenre;
	public const int SKILL_VAL_UNIT						= (int)AppDataConst.eEvalParamType.Unit;
	public const int SKILL_VAL_ABILITY					= (int)AppDataConst.eEvalParamType.Ability;
	public const int SKILL_VAL_SKILL					= (int)AppDataConst.eEvalParamType.Skill;
	/// <summary>
	/// Unlike its neighbours, this is a plain literal rather than an eEvalParamType cast. If a
	/// later eEvalParamType member were given the same value, the two could no longer be told
	/// apart, so the values must be kept distinct by hand.
	/// </summary>
	public const int SKILL_VAL_PLAY_SKILL_EVAL			= 304;		// スキル発動評価（スキル系の空き番号）
	public const int SKILL_VAL_ACTOR_ID					= (int)AppDataConst.eEvalParamType.Actor;
	public const int SKILL_VAL_FIXED_TENSION			= (int)AppDataConst.eEvalParamType.FixTension;
	public const int SKILL_VAL_ANTI_FIXED_TENSION		= (int)AppDataConst.eEvalParamType.AntiFixTension;
	public const int SKILL_VAL_EXCELLENT_CHAIN			= (int)AppDataConst.eEvalParamType.ExcelChain;
	public const int SKILL_VAL_GOOD_CHAIN				= (int)AppDataConst.eEvalParamType.GoodChain;
	public const int SKILL_VAL_LINE_ENABLE				= (int)AppDataConst.eEvalParamType.LineEnable;
	public const int SKILL_VAL_LINE_DISABLE				= (int)AppDataConst.eEvalParamType.LineDisable;

	// 評価パラメータ比較 (eval_param_func)
	public const int SKILL_FUNC_EQ						= (int)AppDataConst.eParamFunc.Eq;
	/// <summary>
	/// Names follow the master data meaning, not the enum. EQ_MORE and EQ_LESS read eParamFunc.Over
	/// and Under; the INCLUDE and NOT_INCLUDE pairs read the Inner and Outer members, and FELLOW
	/// and RIVAL read the Fellow and Enemy members.
	/// </summary>
	public const int SKILL_FUNC_NOT_EQ					= (int)AppDataConst.eParamFunc.NotEq;
	public const int SKILL_FUNC_EQ_MORE					= (int)AppDataConst.eParamFunc.Over;
	public const int SKILL_FUNC_EQ_LESS					= (int)AppDataConst.eParamFunc.Under;
	public const int SKILL_FUNC_INCLUDE_FELLOW			= (int)AppDataConst.eParamFunc.FellowInner;
	public const int SKILL_FUNC_NOT_INCLUDE_FELLOW		= (int)AppDataConst.eParamFunc.FellowOuter;
	public const int SKILL_FUNC_INCLUDE_RIVAL			= (int)AppDataConst.eParamFunc.EnemyInner;
	public const int SKILL_FUNC_NOT_INCLUDE_RIVAL		= (int)AppDataConst.eParamFunc.EnemyOuter;

	// 効果発動タイミング (affect_timing)
	public const int EFFECT_TIMING_PROCESS_START		= (int)AppDataConst.eAffectTiming.IgStart;
	public const int EFFECT_TIMING_IMMEDIATE			= (int)AppDataConst.eAffectTiming.IgAlways;
	public const int EFFECT_TIMING_GESTURE				= (int)AppDataConst.eAffectTiming.IgGestureEval;
	public const int EFFECT_TIMING_COUNT_POINT			= (int)AppDataConst.eAffectTiming.IgSumPoint;
	public const int EFFECT_TIMING_RESULT				= (int)AppDataConst.eAffectTiming.IgEnd;
	/// <summary>
	/// This is also a literal not taken from eAffectTiming, so it does not follow changes to that
	/// enum and must stay distinct from its values.
	/// </summary>
	public const int EFFECT_TIMING_SWITCH_PERFORMANCE	= 6;		// 演出切り替え時

	// 効果パラメータ種別 (effect_param_type)
	public const int EFFECT_VAL_ATK						= (int)AppDataConst.eEffectParamType.Atk;
	/// <summary>
	/// The EFFECT_VAL_ prefix is shared by two columns. The constants down to
	/// EFFECT_VAL_LINE_DISABLE are effect_param_type values, and the next group are
	/// effect_param_val_type values from another enum. Equal numbers across the two groups are
	/// therefore possible, so each constant must only be compared against values from its own
	/// column.
	/// </summary>
	public const int EFFECT_VAL_PERSONAL				= (int)AppDataConst.eEffectParamType.Personal;
	public const int EFFECT_VAL_MAIN_SKILL				= (int)AppDataConst.eEffectParamType.MainSkill;
	public const int EFFECT_VAL_ABILITY					= (int)AppDataConst.eEffectParamType.Ability;
	public const int EFFECT_VAL_TENSION_STATUE			= (int)AppDataConst.eEffectParamType.Tension;
	public const int EFFECT_VAL_TENSION_CMD_UP			= (int)AppDataConst.eEffectParamType.TensionUp;
	public const int EFFECT_VAL_TENSION_CMD_DOWN		= (int)AppDataConst.eEffectParamType.TensionDown;
	/// <summary>
	/// This literal sits among constants read from eEffectParamType.Tension, TensionUp and
	/// TensionDown. It does not follow that enum, so it must be kept clear of its values by hand.
	/// </summary>
	public const int EFFECT_VAL_TENSION_CMD				= 704;		// テンション固定（テンション系の空き番号）
	public const int EFFECT_VAL_POINT					= (int)AppDataConst.eEffectParamType.Point;
	public const int EFFECT_VAL_SUM_POINT				= (int)AppDataConst.eEffectParamType.SumPoint;
	public const int EFFECT_VAL_PLAYER_EXP				= (int)AppDataConst.eEffectParamType.PlayerExp;
	public const int EFFECT_VAL_UNIT_EXP				= (int)AppDataConst.eEffectParamType.UnitExp;
	public const int EFFECT_VAL_COIN					= (int)AppDataConst.eEffectParamType.GainGold;
	public const int EFFECT_VAL_LINE_ENABLE				= (int)AppDataConst.eEffectParamType.LineEnable;
	public const int EFFECT_VAL_LINE_DISABLE			= (int)AppDataConst.eEffectParamType.LineDisable;

	// 効果値の種別 (effect_param_val_type)
	public const int EFFECT_VAL_QUOTE					= (int)AppDataConst.eEffectParamValType.Init;
	/// <summary>
	/// These value kinds map as follows: QUOTE is Init, RELATIVE is AddPercent, ABSOLUTE is AddVal,
	/// TENSION_VALUE is ConstVal and DISABLE is Invalidation.
	/// </summary>
	public const int EFFECT_VAL_RELATIVE				= (int)AppDataConst.eEffectParamValType.AddPercent;
	public const int EFFECT_VAL_ABSOLUTE				= (int)AppDataConst.eEffectParamValType.AddVal;
	public const int EFFECT_VAL_TENSION_VALUE			= (int)AppDataConst.eEffectParamValType.ConstVal;
	public const int EFFECT_VAL_DISABLE					= (int)AppDataConst.eEffectParamValType.Invalidation;

	// 効果対象 (affect_target_type)
	public const int TARGET_OWN							= (int)AppDataConst.eAffectTargetType.Myself;
	/// <summary>
	/// This is the only literal in the target group. TARGET_RIVAL and TARGET_RIVAL_RAID read
	/// eAffectTargetType.OpponentWotRaid and OpponentIcdRaid respectively.
	/// </summary>
	public const int TARGET_FELLOW						= 12;		// 味方（自分系の空き番号）
	public const int TARGET_RIVAL						= (int)AppDataConst.eAffectTargetType.OpponentWotRaid;
	public const int TARGET_RIVAL_RAID					= (int)AppDataConst.eAffectTargetType.OpponentIcdRaid;

	// 効果持続種別 (sustain_type)
	public const int SUSTAIN_PERMANENTLY				= (int)AppDataConst.eSustainType.None;
	/// <summary>
	/// SUSTAIN_PERMANENTLY reads eSustainType.None, and this one reads eSustainType.Gesture.
	/// </summary>
	public const int SUSTAIN_ONCE_DURATION				= (int)AppDataConst.eSustainType.Gesture;

	// ジェスチャー評価
	public const int GESTURE_EVAL_BAD					= (int)AppDataConst.eGestureEvalType.Miss;
	/// <summary>
	/// GESTURE_EVAL_BAD above reads eGestureEvalType.Miss.
	/// </summary>
	public const int GESTURE_EVAL_GOOD					= (int)AppDataConst.eGestureEvalType.Good;
	public const int GESTURE_EVAL_EXCELLENT				= (int)AppDataConst.eGestureEvalType.Excel;
}
