/*
 * Rounding helpers that round away from zero at a given decimal place, and easing curves over time
 * normalized by total_time.
 */
using System;

public class AppModuleMath
{
	public AppModuleMath()
	{
	}

	//切り上げ
	public static float Ceiling( float value, int digits )
	{
		float 
			works	=	(float)Math.Pow( 10, digits );
		// Rounds away from zero. For example, 1.231 at 2 digits gives 1.24, and -1.231 gives
		// -1.24.
		if( value > 0 )
			return (float)Math.Ceiling( value * works ) / works;
		else
			return (float)Math.Floor( value * works ) / works;
	}

	//四捨五入
	public static double Round( double value, int digits )
	{
		double 
			works	=	Math.Pow( 10, digits );
		// Rounds half away from zero. For example, 0.125 at 2 digits becomes floor(12.5 + 0.5) /
		// 100 = 0.13, and -0.125 becomes -0.13.
		if( value > 0 )
			return Math.Floor( value * works + 0.5 ) / works;
		else
			return Math.Ceiling( value * works - 0.5 ) / works;
	}

	//Easingを返す
	public static float EasingCubicIn( float time, float start_val, float diff_val, float total_time )
	{
		time /= total_time;
		// The curve is start_val + diff_val * t^5, where t = time / total_time.
		return diff_val*time*time*time*time*time + start_val;
	}
	public static float EasingCubicOut( float time, float start_val, float diff_val, float total_time )
	{
		time /= total_time;
		time--;
		// With u = t - 1, the result runs from start_val at t = 0 to start_val + diff_val at t =
		// 1.
		return -diff_val*(time*time*time*time - 1) + start_val;
	}

	// ピースドロップアニメーション
	public static float EasingInPieceDrop( float time, float start_val, float diff_val, float total_time )
	{
		time /= total_time;
		// The curve is start_val + diff_val * t^3.
		return diff_val*time*time*time + start_val;
	}
}
