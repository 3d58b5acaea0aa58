/*
 * Fills the conditions-only part of a quest-section entry. Each serialized row is paired by index
 * with the quest master's add-condition type and value. The row's label comes from a localized
 * message template chosen by that type, and its check mark comes from the user's add_cond flag at
 * the same index.
 */
using UnityEngine;

/// <summary>
/// クエスト項目 達成条件部分.
/// </summary>
public class AppMenuQuestSectionItemConditionViewComponent : aeMonoBehaviourBase {
	
	//=========================================================================
	//構造体定義.
	//=========================================================================

	/// <summary>
	/// 実績内容データ
	/// </summary>
	[System.Serializable]
	public struct sConditionItem
	{
		/// <summary>
		/// One condition row: the root object, its text label and its achieved or unachieved mark.
		/// </summary>
		public GameObject parent;
		public aeNGUILabelExtend label;
		public aeNGUISpriteExtend mark;
	}
	
	//=========================================================================
	//publicメンバ変数.
	//=========================================================================
	[SerializeField]
	public sConditionItem[] CONDITIONS;
	
	/// <summary>
	/// 削除時コールバック.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/// <summary>
	/// 項目初期化.
	/// </summary>
	public void InitItem( AppMenuQuestSectionComponent.stQuestSectionUserInfo info) 
	{
		// The loop runs over the serialized rows, so the master's type and value arrays need
		// entries at every row index, whereas add_cond may be null or shorter and missing entries
		// show as unachieved.
		for(int i = 0; i < CONDITIONS.Length; i++)
		{
			this.CONDITIONS[i].label.text = this.GetAddCondText( info.quest_section_master, i );
			this.CONDITIONS[i].label.SetDimensions();
			
			// Only a flag of exactly 1 counts as achieved.
			if( info.add_cond != null && info.add_cond.Count > i && info.add_cond[i] == 1 )
			{
				this.CONDITIONS[i].mark.spriteName = "uic_chc1";	// 達成済み
			}
			else
			{
				this.CONDITIONS[i].mark.spriteName = "uic_chc0";	// 未達成
			}
		}
	}


	private string GetAddCondText(AppQuestMasterData info,int index)
	{
		string text = string.Empty;
        AppActorMasterData unit;
        AppFoodMasterData food;
        AppDishgenreMasterData dish;


        // The type at this index picks the template, and most cases format the value at the same
        // index into it.
        int cond_type = info.GetAddcondTypes()[index];
		switch( cond_type )
		{
			case (int)AppDataConst.eAddcondType.DishCompletion :
				// Newlines are stripped from the template so the row reads as a single line.
				text = string.Format(AppLocalize.GetInstance().GetMsg(116).Replace("\n", string.Empty), info.GetAddcondVals()[index] );
				break;
			
			case (int)AppDataConst.eAddcondType.Valuation :
				text = string.Format(AppLocalize.GetInstance().GetMsg(117).Replace("\n", string.Empty), info.GetAddcondVals()[index] );
				break;
			
			case (int)AppDataConst.eAddcondType.WaveUnit :
				// The actor record is looked up by the value, read for its name and then disposed;
				// a missing actor passes null, which string.Format renders as empty text.
				unit = AppDataUtil.QueryActorMasterData(info.GetAddcondVals()[index] );
				text = string.Format(AppLocalize.GetInstance().GetMsg(133).Replace("\n", string.Empty), (unit == null ? null : unit.GetName()) );
				AppDataUtil.DisposeData(unit);
				break;
			
			case (int)AppDataConst.eAddcondType.GestureRes :
			
				// Value 0 or 1 selects a fixed message, and any other value leaves the label
				// empty.
				switch( info.GetAddcondVals()[index] )
				{
					case 0 :
						text = AppLocalize.GetInstance().GetMsg(122).Replace("\n", string.Empty);
						break;
					case 1 :
						text = AppLocalize.GetInstance().GetMsg(123).Replace("\n", string.Empty);
						break;
				}	
				break;
			
			case (int)AppDataConst.eAddcondType.EventPoint :
       		 	// Event point conditions produce an empty label, though the mark is still set.
       		 	break;
			
			case (int)AppDataConst.eAddcondType.Tension :
				text = string.Format(AppLocalize.GetInstance().GetMsg(118).Replace("\n", string.Empty), info.GetAddcondVals()[index] );
				break;
			
			case (int)AppDataConst.eAddcondType.FavFoodClear :
				food = AppDataUtil.QueryFoodMasterData(info.GetAddcondVals()[index] );
				text = string.Format(AppLocalize.GetInstance().GetMsg(125).Replace("\n", string.Empty), ( food == null ? string.Empty : food.GetName() ) );
				AppDataUtil.DisposeData(food);
				break;

			case (int)AppDataConst.eAddcondType.NoContinue:
				text = string.Format(AppLocalize.GetInstance().GetMsg(132).Replace("\n", string.Empty), info.GetAddcondVals()[index] );
				break;

			case (int)AppDataConst.eAddcondType.FavDishgenreClear:
				dish = AppDataUtil.QueryDishgenreMasterData(info.GetAddcondVals()[index] );
				text = string.Format(AppLocalize.GetInstance().GetMsg(124).Replace("\n", string.Empty), (dish == null ? string.Empty : dish.GetName()) );
				AppDataUtil.DisposeData(dish);
				break;

			//期間限定 ターン数以内クリア 条件
			case (int)AppDataConst.eAddcondType.ExcelChainNum:
				text = string.Format(AppLocalize.GetInstance().GetMsg(134).Replace("\n", string.Empty), info.GetAddcondVals()[index] );
				break;

			//期間限定 特定状態異常なしクリア 条件
			case (int)AppDataConst.eAddcondType.GoodChainNum:
				text = string.Format(AppLocalize.GetInstance().GetMsg(135).Replace("\n", string.Empty), info.GetAddcondVals()[index] );
				break;
			
			// None and unrecognized types leave the label empty.
			case (int)AppDataConst.eAddcondType.None :
			default :
				break;
		}

		return text;
	}
}
