/*
 * Formats skill values for display from either user or master skill data. The effect value and
 * trigger probability are rounded half away from zero to two decimals through AppModuleMath.Round.
 * The sustain length is floored to whole turns, and the description template is filled with these
 * values.
 */
using UnityEngine;

public class AppModuleSkillHelper
{
	public AppModuleSkillHelper()
	{
	}

	/// <summary>
	/// The value is widened to double for rounding and narrowed back, so results keep float
	/// precision.
	/// </summary>
	private static float RoundImpl( float src , int digits )
	{
		return (float)AppModuleMath.Round( src , digits );
	}

	//効果の数値
	public static float GetEffectParamVal( AppSkillUserData user )
	{
		return RoundImpl( user.GetEffectParamVal() , 2 );
	}
	public static float GetEffectParamVal( AppSkillMasterData master )
	{
		return RoundImpl( master.GetEffectParamVal() , 2 );
	}

	//発動確率
	public static float GetAffectProb( AppSkillUserData user )
	{
		return RoundImpl( user.GetAffectProb() , 2 );
	}
	public static float GetAffectProb( AppSkillMasterData master )
	{
		return RoundImpl( master.GetAffectProb() , 2 );
	}

	//継続ターン数
	public static int GetSustainLen( AppSkillUserData user )
	{
		// Flooring turns, for example, 2.9 into 2 turns.
		return Mathf.FloorToInt(user.GetSustainLen());
	}
	public static int GetSustainLen( AppSkillMasterData master )
	{
		return Mathf.FloorToInt(master.GetSustainLen());
	}

	//説明文
	public static string GetDescription( AppSkillUserData user )
	{
		if( user == null ){ return string.Empty; }
		// Template slots: {0} is the absolute effect value, {1} the absolute turns, {2} the
		// absolute probability, and {3} the raw eval parameter. A null argument gives an empty
		// string.
		return string.Format( user.GetDescription() , Mathf.Abs( GetEffectParamVal( user ) ), Mathf.Abs( GetSustainLen( user ) ), Mathf.Abs( GetAffectProb( user ) ), user.GetEvalParamVal() );
	}
	public static string GetDescription( AppSkillMasterData master )
	{
		if( master == null ){ return string.Empty; }
		return string.Format( master.GetDescription() , Mathf.Abs( GetEffectParamVal( master ) ), Mathf.Abs( GetSustainLen( master ) ), Mathf.Abs( GetAffectProb( master ) ), master.GetEvalParamVal() );
	}
}
