/// <summary>
/// Builds a four-digit sprite name for a dish, using 9999 when the dish is null. Also tells whether
/// a dish's book entry is open, from the user's status string.
/// </summary>
public class AppModuleDishHelper
{
	public AppModuleDishHelper()
	{
	}
	public static string GetSpriteName(AppDishMasterData dish)
	{
		return string.Format("{0:D4}", dish == null ? 9999 : dish.GetId() );
	}
	public static bool IsOpenBook(int dish_id)
	{
		bool result = false;
		string status = AppApplicationManager.GetUserDataInstance().GetDishBookUserData().GetStatus();
		AppDishMasterData dish = AppDataUtil.QueryDishMasterData(dish_id);
		if( dish != null )
		{
			int seq = dish.GetDishSeq();
			// The dish sequence indexes the status string, and a '1' there means open. A string
			// too short to reach that index counts as closed.
			if( status.Length > seq && status[seq] == '1' ){ result = true; }
			AppDataUtil.DisposeData(dish);	dish = null;
		}
		return result;
	}
}
