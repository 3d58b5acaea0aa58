/// <summary>
/// Checks whether granting items would push the user past configured caps, and tests warning and
/// maximum thresholds on current holdings. IsAvailable switches on item kind. Currency kinds
/// compare the current amount plus count against a max. Unit and ability kinds whose held copy has
/// reached its add limit check that auto-selling the extra copies would not overflow gold or pooled
/// exp, and report the outcome through auto_sell_state. Capped items and pieces compare the held
/// count plus count against a max. IsSecretItem finds items flagged new that the user does not
/// hold.
/// </summary>
public class AppModuleItemHelper
{
	/// <summary>
	/// Result of the auto-sell test. IsAvailable writes it only in the unit and ability branches
	/// once the add limit is reached; otherwise the caller's value is left unchanged.
	/// </summary>
	public enum eAutoSellState
	{
		None = 0,
		GoldOver,
		ExpOver,
		OK,
	}

	public AppModuleItemHelper()
	{
	}

	public static string GetAtlasName ( AppItemMasterData master )
	{
		// The atlas path is built from the master's DlrIdstr, with "9999" when the master is null.
		return string.Format("NGUI/Item/{0}", master == null ? "9999" : master.GetDlrIdstr() );
	}
	public static string GetSpriteName( AppItemMasterData master )
	{
		return string.Format( master == null ? "9999" : master.GetId().ToString() );
	}
	public static bool IsAvailable( int kind , int id, int count , ref eAutoSellState auto_sell_state )
	{
		switch( kind )
		{
		case (int)AppDataConst.eItemKind.Diamond:
			// Reaching the max exactly is allowed. For example, with max 1000 and 990 held, count
			// 10 passes and count 11 fails.
			if( AppModuleConstHelper.GetDiamondMax() < AppApplicationManager.GetUserDataInstance().GetDiamond() + count ){ return false; }
			break;
		case (int)AppDataConst.eItemKind.Gold:
			if( AppModuleConstHelper.GetGoldMax() < AppApplicationManager.GetUserDataInstance().GetGold() + count ){ return false; }
			break;
		case (int)AppDataConst.eItemKind.PoolExp:
			if( AppModuleConstHelper.GetPoolExpMax() < AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() + count ){ return false; }
			break;
		case (int)AppDataConst.eItemKind.FriendPoint:
			if( AppModuleConstHelper.GetFriendPointMax() < AppApplicationManager.GetUserDataInstance().GetFriendPoint() + count ){ return false; }
			break;
		// The first matching unit at or above its add limit decides the result. Matches below the
		// limit are skipped, and if none is at the limit the method falls through to true.
		case (int)AppDataConst.eItemKind.Unit :
		{
			System.Collections.Generic.List<AppUnitUserData> unit_list = AppApplicationManager.GetUserDataInstance().GetUnitList();
			for( int i = 0 ; i < unit_list.Count ; ++i )
			{
				if( unit_list[i].GetMasterData().GetId() == id )
				{
					if( unit_list[i].GetAddNum() >= AppModuleConstHelper.GetAddUnitLimit() )
					{
						// Each extra copy would be sold for BaseGoldSell, so count copies add
						// BaseGoldSell * count to gold. For example, a sell price of 50, count 3
						// and 9900 gold against a max of 10000 gives 10050, which is GoldOver.
						if( AppModuleConstHelper.GetGoldMax() < AppApplicationManager.GetUserDataInstance().GetGold() + unit_list[i].GetMasterData().GetBaseGoldSell() * count )
						{
							auto_sell_state = eAutoSellState.GoldOver;
							return false;
						}
						if( AppModuleConstHelper.GetPoolExpMax() < AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() + unit_list[i].GetMasterData().GetBaseExpSell() * count )
						{
							auto_sell_state = eAutoSellState.ExpOver;
							return false;
						}
						// Both overflow tests passed, so the copies can be auto-sold.
						auto_sell_state = eAutoSellState.OK;
						return true;
					}
				}
			}
		}
		break;
		// Mirrors the unit branch, but uses the ability add limit and GetGoldSell and GetExpSell.
		case (int)AppDataConst.eItemKind.Ability :
		{
			System.Collections.Generic.List<AppAbilityUserData> ability_list = AppApplicationManager.GetUserDataInstance().GetAbilityList();
			for( int i = 0 ; i < ability_list.Count ; ++i )
			{
				if( ability_list[i].GetMasterData().GetId() == id )
				{
					if( ability_list[i].GetAddNum() >= AppModuleConstHelper.GetAddAbilityLimit() )
					{
						if( AppModuleConstHelper.GetGoldMax() < AppApplicationManager.GetUserDataInstance().GetGold() + ability_list[i].GetMasterData().GetGoldSell() * count )
						{
							auto_sell_state = eAutoSellState.GoldOver;
							return false;
						}
						if( AppModuleConstHelper.GetPoolExpMax() < AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() + ability_list[i].GetMasterData().GetExpSell() * count )
						{
							auto_sell_state = eAutoSellState.ExpOver;
							return false;
						}
						auto_sell_state = eAutoSellState.OK;
						return true;
					}
				}
			}
		}
		break;
		// Any held entry with this id whose count plus count exceeds the max blocks the grant. An
		// id the user does not hold yet passes.
		case (int)AppDataConst.eItemKind.CapItem:
		{
			System.Collections.Generic.List<AppItemUserData> item_list = AppApplicationManager.GetUserDataInstance().GetItemList();
			for( int i = 0 ; i < item_list.Count ; ++i )
			{
				if( item_list[i].GetMasterData().GetId() == id )
				{
					if( item_list[i].GetItemNum() + count > AppModuleConstHelper.GetItemMax() )
					{
						return false;
					}
				}
			}
		}
		break;
		// Event points have no cap here and are always available.
		case (int)AppDataConst.eItemKind.EventPoint:
			break;
		// Pieces use their life value as the held count and compare it against the piece max.
		case (int)AppDataConst.eItemKind.Piece:
		{
			System.Collections.Generic.List<AppPieceUserData> pieceList = AppApplicationManager.GetUserDataInstance().GetPieceList();
			for( int i = 0 ; i < pieceList.Count ; ++i )
			{
				if( pieceList[i].GetMasterData().GetId() == id )
				{
					if( pieceList[i].GetLife() + count > AppModuleConstHelper.GetPieceMax() )
					{
						return false;
					}
				}
			}
		}
		break;
		// Unknown kinds are never available.
		default:
			return false;
		}
		return true;
	}
	public static bool IsWarningGold()
	{
		return AppApplicationManager.GetUserDataInstance().GetGold() >= AppModuleConstHelper.GetGoldWarn();
	}
	public static bool IsWarningFriendPoint()
	{
		return AppApplicationManager.GetUserDataInstance().GetFriendPoint() >= AppModuleConstHelper.GetFriendPointWarn();
	}
	public static bool IsWarningItem()
	{
		// A null or empty item list means no warning.
		if( AppApplicationManager.GetUserDataInstance().GetItemList() == null || AppApplicationManager.GetUserDataInstance().GetItemList().Count <= 0 )
		{
			return false;
		}
		for( int i = 0 ; i < AppApplicationManager.GetUserDataInstance().GetItemList().Count ; ++i )
		{
			// One stack reaching the warning threshold is enough to return true.
			if( AppApplicationManager.GetUserDataInstance().GetItemList()[i].GetItemNum() >= AppModuleConstHelper.GetItemWarn() )
			{
				return true;
			}
		}
		return false;
	}
	public static bool IsMaxItem()
	{
		if( AppApplicationManager.GetUserDataInstance().GetItemList() == null || AppApplicationManager.GetUserDataInstance().GetItemList().Count <= 0 )
		{
			return false;
		}
		for( int i = 0 ; i < AppApplicationManager.GetUserDataInstance().GetItemList().Count ; ++i )
		{
			// True as soon as any single stack is at or above the item max.
			if( AppApplicationManager.GetUserDataInstance().GetItemList()[i].GetItemNum() >= AppModuleConstHelper.GetItemMax() )
			{
				return true;
			}
		}

		return false;
	}
	public static bool IsWarningStuckExp()
	{
		return AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() >= AppModuleConstHelper.GetPoolExpWarn();
	}
	//NEW! アイテムの判定簡易版ver 
	public static bool IsSecretItem(AppItemMasterData item)
	{
		// The item must be flagged new and must not appear in the user's item list; item itself
		// must be non-null.
		if(!AppNewmarkDataContainer.GetInstance().IsNewItem(item.GetId())) return false;
		foreach(AppItemUserData temp in AppApplicationManager.GetUserDataInstance().GetItemList())
		{
			if(item.GetId()==temp.GetItemId())
			{
				return false; 
			}	
		}
		return true;
	}
}
