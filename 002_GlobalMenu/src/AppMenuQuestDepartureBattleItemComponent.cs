/*
 * Shows the food icons for a wave's enemy unit, or hides itself when no wave is given. It builds a
 * temporary unit record, picks the first dish matching the enemy and cook theme, sets the icons,
 * then disposes every queried record.
 */
using UnityEngine;

public class AppMenuQuestDepartureBattleItemComponent : aeMonoBehaviourBase
{
	[SerializeField]	public aeNGUISpriteExtend[] 		ICONS;		// 画像（FOOD_1が0のため注意）
	
	public void SetData(AppWaveMasterData wave_mater)
	{
		if(wave_mater == null)
		{
			base.SetActive(false);
		}
		else
		{
			AppUnitUserData unit_data		= new AppUnitUserData();
			unit_data.SetUnitId(wave_mater.GetEnemyUnitId());
			var dishList = AppDataUtil.QueryUnitDishMasterDataList(-1, wave_mater.GetEnemyUnitId(), wave_mater.GetCookthemeId());
			AppDishMasterData 	dish_data 	= dishList == null ||  dishList.Count <= 0 ? null : AppDataUtil.QueryDishMasterData(dishList[0].GetDishId()); 
			AppModuleUnitHelper.SetFoodIcon(ICONS, unit_data.GetMasterData(), dish_data);
			AppDataUtil.DisposeData(dish_data);
			for(int i=0; dishList != null && i<dishList.Count; i++)
				AppDataUtil.DisposeData(dishList[i]);
		}
	}
	
}
