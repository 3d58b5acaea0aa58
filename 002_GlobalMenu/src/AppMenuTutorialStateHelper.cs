using System;
using UnityEngine;

public class AppMenuTutorialStateHelper
{
	//----------------------------------------------------------
	/// <summary>
	/// 売却チュートリアルが終了したか.
	/// </summary>
	/// <returns><c>true</c>, if sell tutorial phase end was ised, <c>false</c> otherwise.</returns>
	//----------------------------------------------------------
	public static bool IsSellTutorialPhaseEnd()
	{
		int		sell_unit_id	= 5143;
		// Finished once the user no longer owns a unit with this id.
		return !(AppApplicationManager.GetUserDataInstance().GetUnitList().Exists(x => x.GetUnitId() == sell_unit_id));
	}

	//----------------------------------------------------------
	/// <summary>
	/// 強化チュートリアルが終了したか.
	/// </summary>
	/// <returns><c>true</c>, if upgrade tutorial phase end was ised, <c>false</c> otherwise.</returns>
	//----------------------------------------------------------
	public static bool IsUpgradeTutorialPhaseEnd()
	{
		// No pooled experience counts as finished.
		if ( 0 >= AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() )
		{
			return true;
		}

		bool			is_term			= false;
		// Only the first unit not in the excluded ids decides the result; with no such unit the
		// result is false.
		foreach ( AppUnitUserData unit in AppApplicationManager.GetUserDataInstance().GetUnitList() )
		{
			//	消去チュートリアルで使われるノーマルグレードの連想配列.
			if (unit.GetUnitId() == 5006 || unit.GetUnitId() == 5032 || unit.GetUnitId() == 5043 )
			{
				continue;
			}
			else
			{
				// Finished when that unit's next gold cost is more than the gold held.
				is_term	= unit.GetGoldNext() > AppApplicationManager.GetUserDataInstance().GetGold();
				break;
			}
		}

		return	is_term;
	}

	//----------------------------------------------------------
	/// <summary>
	/// 装備セットチュートリアルが終了したか.
	/// </summary>
	/// <returns><c>true</c>, if ability set tutorial phase end was ised, <c>false</c> otherwise.</returns>
	//----------------------------------------------------------
	public static bool IsAbilitySetTutorialPhaseEnd()
	{
		int		set_ability_id	= AppApplicationManager.TUTORIAL_SET_ABILITY_ID;
		// Finished once no independent ability has this id.
		return !(AppApplicationManager.GetUserDataInstance().GetIndepAbilityList().Exists(x => x.GetAbilityId() == set_ability_id));
	}

	//----------------------------------------------------------
	/// <summary>
	/// プレゼントチュートリアルが終了したか.
	/// </summary>
	/// <returns><c>true</c>, if present tutorial phase end was ised, <c>false</c> otherwise.</returns>
	//----------------------------------------------------------
	public static bool IsPresentTutorialPhaseEnd()
	{
		// Any progress on this tutorial key counts as finished before the messages are checked.
		bool		is_term	= (0 < AppModuleTutorialHelper.GetProgress ("tutorial.renewal_st.afterIg"));
		if ( false == is_term )
		{
			// A missing or empty message list counts as finished.
			if ( null == AppApplicationManager.GetMsgUserListInstance() || 0 >= AppApplicationManager.GetMsgUserListInstance().Count )
			{
				return true;
			}
			else
			{
				int		read_num	= 0;
				for ( int i=0; i<AppApplicationManager.GetMsgUserListInstance().Count; ++i )
				{
					if ( 1 == AppApplicationManager.GetMsgUserListInstance()[i].GetIsRead() )
					{
						read_num	+= 1;
					}
				}
		
				// At least two read messages are needed.
				is_term	= ( 2 <= read_num );
			}
		}

		return	is_term;
	}
}
