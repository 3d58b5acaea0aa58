/*
 * Defines value types for battle drop data: a coin amount for a quest drop, and for a wave a list
 * of drop groups, each holding typed item ids. GetSpriteName turns a drop's type into an icon
 * sprite name, reading rarity from unit or ability master data.
 */
using System;
using UnityEngine;

// クエストドロップ用
public struct stQuestDropItem
{
	public int coin;

	public stQuestDropItem(
			  int get_coin
			  )
	{
		coin = get_coin;
	}
}

// WAVEドロップ用
public struct stWaveDropItem
{
	public aeList<stProcessDropItem> drop_items;

	public stWaveDropItem(
			  aeList<stProcessDropItem> get_drop_items
			  )
	{
		drop_items = get_drop_items;
	}

	public enum eItemType
	{
		None = -1,
		Item = 0,
		Unit = 1,
		Ability = 2,
		Piece = 3,
	}

	public struct stProcessDropItem
	{
		/// <summary>
		/// Each group is itself a list, so a wave's drops form a list of lists.
		/// </summary>
		public aeList<stDropItem> drop;

		public stProcessDropItem(
				  aeList<stDropItem> get_drop
				  )
		{
			drop = get_drop;
		}
	}

	public struct stDropItem
	{
		public eItemType type;
		public Int32 item_id;

		public stDropItem(
				  eItemType get_type,
				  Int32 get_item_id
				  )
		{
			type = get_type;
			item_id = get_item_id;
		}

		public static string GetSpriteName(stDropItem drop_data)
		{
			string name = string.Empty;

			// None or any value with no case leaves the result as an empty string.
			switch (drop_data.type)
			{
				case eItemType.Item: { name = "uic_gti"; } break;
				case eItemType.Unit:
					{
						AppUnitMasterData data = AppBattleData.GetUnitMasterData(drop_data.item_id);
						// Units and abilities share the uic_gta prefix, and the rarity string of
						// the master record for item_id is appended.
						name = "uic_gta" + AppModuleRarity.GetRarityString(data.GetRarity());
					}
					break;
				case eItemType.Ability:
					{
						AppAbilityMasterData data = AppBattleData.GetAbilityMasterData(drop_data.item_id);
						name = "uic_gta" + AppModuleRarity.GetRarityString(data.GetRarity());
					}
					break;
				case eItemType.Piece: { name = "uic_gtp";} break;
			}

			return name;
		}

		/// <summary>
		/// This applies the same mapping as the overload above to battle result items, which carry
		/// matching type and item_id fields.
		/// </summary>
		public static string GetSpriteName(stBattleResultData.stItem drop_data)
		{
			string name = string.Empty;

			switch (drop_data.type)
			{
				case eItemType.Item: { name = "uic_gti"; } break;
				case eItemType.Unit:
					{
						AppUnitMasterData data = AppBattleData.GetUnitMasterData(drop_data.item_id);
						name = "uic_gta" + AppModuleRarity.GetRarityString(data.GetRarity());
					}
					break;
				case eItemType.Ability:
					{
						AppAbilityMasterData data = AppBattleData.GetAbilityMasterData(drop_data.item_id);
						name = "uic_gta" + AppModuleRarity.GetRarityString(data.GetRarity());
					}
					break;
				case eItemType.Piece: { name = "uic_gtp"; } break;
			}

			return name;
		}
	}
}
