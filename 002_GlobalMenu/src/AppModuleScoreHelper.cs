/*
 * Clamps a score to what fits in the given number of digits, e.g. 3 digits gives -999..999.
 */
using UnityEngine;

public class AppModuleScoreHelper
{
	public AppModuleScoreHelper()
	{
	}
	
	public static int ClipScore( int score , int number )
	{
		int max = (int)Mathf.Pow( 10 , number ) - 1;
		
		if( score > max )		{	score = max;	}
		else if( score < -max )	{	score = -max;	}

		return score;
	}

}
