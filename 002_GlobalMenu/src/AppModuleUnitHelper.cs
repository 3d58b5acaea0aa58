/*
 * Derives sprite, atlas and icon names for unit, dish-genre and food master records, and finds the
 * user's owned-unit record by a linear scan of the unit list. SetFoodIcon and SetThemeIcon fill
 * icon rows from favourite category data, where type 1 is a dish genre shown from the
 * FoodGenreIcon atlas, type 3 is a food shown from FoodstuffIcon, and type 2 is skipped. Each
 * queried master record is passed to AppDataUtil.DisposeData after use. The two limit-break
 * helpers turn per-stage ability counts into per-stage and per-slot arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppModuleUnitHelper
{
    /// <summary>
    /// 名前を分割して取得
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string[] GetNameSplit(AppUnitMasterData master)
    {
        // Splitting on the closing bracket and then removing the opening bracket turns 「A」B into A
        // and B.
        string[] name = master.GetName().Split('」');
        for (int i = 0; i < name.Length; i++)
        {
            name[i] = name[i].Replace("「", string.Empty);
        }

        return name;
    }

    /// <summary>
    /// 名前プレートのスプライト名を取得
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string GetNamePlateSpriteName(AppUnitMasterData master)
    {
        return string.Format("name",(null==master? "9999":master.GetDlrIdstr()));
    }

    /// <summary>
    /// 小サムネイルのスプライト名を返す
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string GetIconSpriteName(AppUnitMasterData master)
    {
        if(AppModuleConstHelper.IsChangeDownLoadCIconUrl())
        {
			return string.Format("ui{0}",(null==master? "9999":master.GetId().ToString()));
		}
		else
		{
        	return string.Format("chi",(null==master? "9999":master.GetDlrIdstr()));
		}
    }

	/// <summary>
	/// 小サムネイル詳細スプライト名を返す
	/// </summary>
	/// <param name="master"></param>
	/// <returns></returns>
	public static string GetIconDetailSpriteName(AppUnitMasterData master)
	{
		return string.Format("chi",(null==master? "9999":master.GetDlrIdstr()));
	}

	/// <summary>
	/// 詳細スプライト名を返す
	/// </summary>
	/// <param name="master"></param>
	/// <returns></returns>
	public static string GetDetailSpriteName(AppUnitMasterData master)
	{
		return string.Format("chm",(null==master? "9999":master.GetDlrIdstr()));
	}

	/// <summary>
	/// マイページのスプライト名を返す
	/// </summary>
	/// <param name="master"></param>
	/// <returns></returns>
	public static string GetMyPageSpriteName(AppUnitMasterData master)
	{
		 return string.Format("cht",(null==master? "9999":master.GetDlrIdstr()));
	}

    /// <summary>
    /// カットインのスプライト名を返す
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string GetCutInSpriteName(AppUnitMasterData master)
    {
        return string.Format("chcl",(null==master? "9999":master.GetDlrIdstr()));
    }

    /// <summary>
    /// カットインのスプライト名を返す
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string GetEnemyCutInSpriteName(AppUnitMasterData master)
    {
        return string.Format("chcs", (null == master ? "9999" : master.GetDlrIdstr()));
    }

    /// <summary>
    /// ユニット背景のスプライト名を返す
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string GetUnitBGSpriteName(AppUnitMasterData master)
    {
        return string.Format("chl", (null == master ? "9999" : master.GetDlrIdstr()));
    }

    /// <summary>
    /// 料理ジャンルのアイコン名を返す
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string GetDishGenreIconName(AppDishgenreMasterData master)
    {
        return string.Format("jic_{0}", master.GetDlrIdstr());
    }

    /// <summary>
    /// 食材のアイコン名を返す
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string GetFoodIconName(AppFoodMasterData master)
    {
        return string.Format("fic_{0}", master.GetDlrIdstr());
    }

    /// <summary>
    /// バトル時の名前プレートのスプライト名を取得
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string GetRaritySpriteNameInBattle(AppUnitMasterData master)
    {
        return string.Format("rare_{0}", AppModuleRarity.GetRarityString(master.GetRarity()));
    }

    /// <summary>
    /// メニュー時の名前プレートのスプライト名を取得
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static string GetRaritySpriteNameInMenu(AppUnitMasterData master)
    {
        // Same format as GetRaritySpriteName, a rarity string between uicca and a trailing 0.
        return string.Format("uicca{0}0",AppModuleRarity.GetRarityString(master.GetRarity()));
    }

    /// <summary>
    /// マスターデータに対応するユーザデータを取得
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    public static AppUnitUserData GetUnitUserData(AppUnitMasterData master)
    {
        // Returns the first owned unit whose unit id matches the master's id, or null when the
        // master is null, the list is empty or nothing matches.
        if(null == master)
        {
            return null;
        }

        List<AppUnitUserData> user_units = AppApplicationManager.GetUserDataInstance().GetUnitList();
        if(null != user_units && 0 < user_units.Count)
        {
            int id = master.GetId();
            for (int j = 0; j < user_units.Count; j++)
            {
                if (user_units[j].GetUnitId() == id)
                {
                    return user_units[j];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// ユニットIdに対応するユーザデータを取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static AppUnitUserData GetUnitUserData(int id)
    {
        List<AppUnitUserData> user_units = AppApplicationManager.GetUserDataInstance().GetUnitList();
        if(null != user_units && 0 < user_units.Count)
        {
            for (int j = 0; j < user_units.Count; j++)
            {
                if (user_units[j].GetUnitId() == id)
                {
                    return user_units[j];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// ユニットフレーム画像名を取得
    /// </summary>
    /// <param name="master"></param>
    /// <returns>ユニットフレーム画像名</returns>
    public static string GetFrameSpriteName(AppUnitMasterData master)
    {
        return string.Format("ufrca{0}0",AppModuleRarity.GetRarityString(master.GetRarity()));
    }

    /// <summary>
    /// ユニットフロントフレーム画像名を取得
    /// </summary>
    /// <param name="master"></param>
    /// <returns>ユニットフロントフレーム画像名</returns>
    public static string GetFrontFrameSpriteName(AppUnitMasterData master)
    {
        return string.Format("ufrcafr{0}0", AppModuleRarity.GetRarityString(master.GetRarity()));
    }

    /// <summary>
    /// レアリティ画像名を取得
    /// </summary>
    /// <param name="master"></param>
    /// <returns>レアリティ画像名</returns>
    public static string GetRaritySpriteName(AppUnitMasterData master)
    {
        return string.Format("uicca{0}0",AppModuleRarity.GetRarityString(master.GetRarity()));
    }

    /// <summary>
    /// 属性画像名を取得
    /// </summary>
    /// <param name="master"></param>
    /// <returns>属性画像名</returns>
    public static string GetAttrSpriteName(AppUnitMasterData master)
    {
        return string.Format("uiccp{0}", AppModuleAttr.GetAttrString(master.GetPersonal()));
    }

    /// <summary>
    /// ユニットが秘密解禁状態であるかを判定
    /// </summary>
    /// <param name="unit">ユニットマスターデータ</param>
    /// <returns></returns>
    public static bool IsSecretUnit(AppUnitMasterData unit)
    {
        // A unit is secret only when the newmark container still marks it new and the user owns no
        // unit with its id.
        if( ! AppNewmarkDataContainer.GetInstance().IsNewUnit(unit.GetId()) )
        {
            return false;
        }

        List<AppUnitUserData> units = AppApplicationManager.GetUserDataInstance().GetUnitList();
        if(null != units
            && 0 < units.Count)
        {
            int unitId = unit.GetId();

            // 未所持かどうかチェック
            for (int j = 0; j < units.Count; j++)
            {
                if (unitId == units[j].GetUnitId())
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 好きな料理、料理ジャンルのアイコンを設定する
    /// </summary>
    /// <param name="foods">アイコンスプライト</param>
    /// <param name="unit_master">ユニットマスター</param>
    /// <param name="dish_master">料理マスター</param>
    /// <param name="theme_master">クッキングテーマのマスター</param>
    public static void SetFoodIcon(aeNGUISpriteExtend[] foods, AppUnitMasterData unit_master, AppDishMasterData dish_master = null, AppCookthemeMasterData theme_master = null)
    {
        int cnt = 0;
        // Maps category type to ids. A SortedDictionary makes the display loop visit type 1
        // (genres) before type 3 (foods).
        SortedDictionary<int, List<int>> fav_num_data = new SortedDictionary<int, List<int>>();
        List<int> fav_cat_ids;
        List<int> fav_cat_types;

        // クッキングテーマがある場合はそちらから取る
        if (theme_master != null)
        {
            // Theme entries are used only when the id and type lists have the same length. They
            // are added without a duplicate check, so a repeated theme id can fill two slots.
            fav_cat_ids = theme_master.GetFavCatIds();
            fav_cat_types = theme_master.GetFavCatTypes();

            if(fav_cat_ids != null && fav_cat_types != null)
			{
            	if (fav_cat_ids.Count == fav_cat_types.Count)
            	{
                	for (int i = 0; i < fav_cat_types.Count; i++)
                	{
                	    if (!fav_num_data.ContainsKey(fav_cat_types[i]))
                	    {
                	        fav_num_data.Add(fav_cat_types[i], new List<int>());
                	    }
                	    fav_num_data[fav_cat_types[i]].Add(fav_cat_ids[i]);
                	}
            	}
			}
        }
        // 料理があればそちらから取る
        if (dish_master != null)
        {
            // ジャンルをセット
            if (!fav_num_data.ContainsKey(1))
            {
                fav_num_data.Add(1, new List<int>());
            }
            if (!fav_num_data[1].Contains(dish_master.GetDishgenreId()))
            {
                fav_num_data[1].Add(dish_master.GetDishgenreId());
            }

            if (dish_master.GetFoodIds() != null)
            {
                for (int i = 0; i < dish_master.GetFoodIds().Count; i++)
                {
                    if (!fav_num_data.ContainsKey(3))
                    {
                        fav_num_data.Add(3, new List<int>());
                    }
                    if (!fav_num_data[3].Contains(dish_master.GetFoodIds()[i]))
                    {
                        fav_num_data[3].Add(dish_master.GetFoodIds()[i]);
                    }
                }
            }
        }
        else
        {
            List<int> unit_fav_list = unit_master.GetFavDishgenres();
            if (unit_fav_list != null)
            {
                for (int i = 0; i < unit_fav_list.Count; i++)
                {
                    if (!fav_num_data.ContainsKey(1))
                    {
                        fav_num_data.Add(1, new List<int>());
                    }
                    if (!fav_num_data[1].Contains(unit_master.GetFavDishgenres()[i]))
                    {
                        fav_num_data[1].Add(unit_master.GetFavDishgenres()[i]);
                    }
                }
            }

            unit_fav_list = unit_master.GetFavFoods();
            if (unit_fav_list != null)
            {
                for (int i = 0; i < unit_fav_list.Count; i++)
                {
                    if (!fav_num_data.ContainsKey(3))
                    {
                        fav_num_data.Add(3, new List<int>());
                    }
                    if (!fav_num_data[3].Contains(unit_master.GetFavFoods()[i]))
                    {
                        fav_num_data[3].Add(unit_master.GetFavFoods()[i]);
                    }
                }
            }
        }

		// Only ids that are also among the unit's own favourites are shown, so theme or dish
		// entries appear only where they match the unit.
		List<int> dishgenres = unit_master.GetFavDishgenres();
		List<int> foodstuffs = unit_master.GetFavFoods();

		// Example: three slots, unit favourite genre 10 and favourite foods 20 and 21, with no
		// theme or dish, gives slot 0 for genre 10 and slots 1 and 2 for foods 20 and 21.
		foreach (KeyValuePair<int, List<int>> kvp in fav_num_data)
        {
            switch (kvp.Key)
            {
                case 1:
                    for (int i = 0; i < kvp.Value.Count; ++i)
                    {
						if(dishgenres != null && dishgenres.Contains(kvp.Value[i]))
						{
							AppDishgenreMasterData dishgenre_data = AppDataUtil.QueryDishgenreMasterData(kvp.Value[i]);
						    if(null != dishgenre_data)
						    {
						        if (cnt < foods.Length)
						        {
						            string tex_name = GetDishGenreIconName(dishgenre_data);
						            aeGameObject.SetActive(foods[cnt].gameObject, true);
						            foods[cnt].atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas, "NGUI/SpecialtyIcon/FoodGenreIcon");
						            foods[cnt].spriteName = tex_name;
						            ++cnt;
						        }
						        // The record is disposed even when no slot was left to fill.
						        AppDataUtil.DisposeData(dishgenre_data);
						    }
						}
                    }
                    break;
                case 2:
                    break;
                case 3:
                    for (int i = 0; i < kvp.Value.Count; ++i)
                    {
						if(foodstuffs != null && foodstuffs.Contains(kvp.Value[i]))
						{
							AppFoodMasterData food_data = AppDataUtil.QueryFoodMasterData(kvp.Value[i]);
							if(null != food_data)
							{
								if (cnt < foods.Length)
								{
									string tex_name = GetFoodIconName(food_data);
									aeGameObject.SetActive(foods[cnt].gameObject, true);
									foods[cnt].atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas, "NGUI/SpecialtyIcon/FoodstuffIcon");
									foods[cnt].spriteName = tex_name;
									++cnt;
								}
								AppDataUtil.DisposeData(food_data);
							}
						}
                    }
                    break;
            }
        }
        // Slots past the last filled one are hidden.
        for (; cnt < foods.Length; ++cnt)
        {
            aeGameObject.SetActive(foods[cnt].gameObject, false);
        }
    }

	/// <summary>
	/// クッキングテーマ のアイコン画像設定
	/// </summary>
	/// <param name="icons">The icons.</param>
	/// <param name="lights">The lights.</param>
	/// <param name="theme_master">The theme master.</param>
	/// <param name="unit">The unit.</param>
	/// <returns></returns>
	public static int SetThemeIcon(aeNGUISpriteExtend[] icons, GameObject[] lights, AppCookthemeMasterData theme_master, AppBattleUnit unit)
	{
		int cnt = 0;

		// Invalid or mismatched arguments return 0 before any slot is touched.
		if(icons == null || lights == null || icons.Length != lights.Length || theme_master == null)
		{
			return cnt;
		}

		// Every icon and light is hidden first, so a slot whose theme entry cannot be shown stays
		// hidden.
		for(int i=0; i<icons.Length; i++)
		{
			if(icons[i] != null)
			{
				aeGameObject.SetActive(icons[i].gameObject, false);
			}
			if(lights[i] != null)
			{
				aeGameObject.SetActive(lights[i], false);
			}
		}

		// クッキングテーマがある場合はそちらから取る
		List<int> fav_cat_ids = theme_master.GetFavCatIds();
		List<int> fav_cat_types = theme_master.GetFavCatTypes();

		int fav_num = 0;

		if(fav_cat_ids != null && fav_cat_types != null)
		{
			if (fav_cat_ids.Count == fav_cat_types.Count)
			{
				UIAtlas atlas = null;
				string spriteName = null;
				bool matching = false;

				// Theme entry i goes to slot i, so type 2, unknown types or missing master records
				// leave gaps in the row instead of shifting later icons left.
				for (int i = 0; i < fav_cat_types.Count; i++)
				{
					// The atlas is reset on each entry, and a slot is filled only when an atlas
					// was loaded. Because of that, a spriteName left from an earlier entry is
					// never used.
					atlas = null;
					matching = false;

					switch(fav_cat_types[i])
					{
						case 1:
							{
								int dish_id = fav_cat_ids[i];

								AppDishgenreMasterData dish_master = AppDataUtil.QueryDishgenreMasterData(dish_id);
								if(dish_master != null)
								{
									spriteName = GetDishGenreIconName(dish_master);
									atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas, "NGUI/SpecialtyIcon/FoodGenreIcon");

									if(unit != null)
									{
										// マッチング判定
										matching = (unit.GetIncludeFavDishGenreCount(fav_cat_ids[i]) > 0)? true: false;
									}

									AppDataUtil.DisposeData(dish_master);
								}
							}
							break;

						case 2:
							break;

						case 3:
							{
								int food_id = fav_cat_ids[i];

								AppFoodMasterData food_master = AppDataUtil.QueryFoodMasterData(food_id);
								if(food_master != null)
								{
									atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas, "NGUI/SpecialtyIcon/FoodstuffIcon");

									spriteName = GetFoodIconName(food_master);

									if(unit != null)
									{
										// マッチング判定
										matching = (unit.GetIncludeFavFoodCount(fav_cat_ids[i]) > 0)? true: false;
									}

									AppDataUtil.DisposeData(food_master);
								}
							}
							break;

					}

					// The light shows whether the battle unit includes this favourite and stays
					// off when no unit is given.
					if(atlas != null && icons[i] != null)
					{
						icons[i].atlas = atlas;
						icons[i].spriteName = spriteName;
						aeGameObject.SetActive(icons[i].gameObject, true);

						if(lights[i] != null)
						{
							aeGameObject.SetActive(lights[i], matching);
						}

						fav_num++;
					}
				}
			}
		}

		// The result is the number of icons shown, not the index of the last one.
		cnt = fav_num;

		return cnt;
	}

    /// <summary>
    /// 限界突破段階ごとの能力数の最大値を配列で返す
    /// </summary>
    /// <returns></returns>
    public static int[] GetAbilityNumLimitBreak(AppUnitUserData user)
    {
        if (null == user)
        {
            return null;
        }

        int maxLimitBreak = user.GetLimitBreakNumMax();
        // Entry i is the maximum ability count at limit-break stage i. With a maximum stage of 2
        // and counts 1, 2 and 4, the array is [1, 2, 4].
        int[] abilityNums = new int[maxLimitBreak + 1];
        for (int i = 0; i <= maxLimitBreak; i++)
        {
            abilityNums[i] = user.GetAbilityNumMaxBy(i);
        }
        return abilityNums;
    }

    /// <summary>
    /// 能力スロットごとに、解放される限界突破段階を配列として持つ
    /// </summary>
    /// <returns></returns>
    public static int[] GetAbilitySlotLimitBreakNum(AppUnitUserData user)
    {
        if (null == user)
        {
            return null;
        }

        int maxLimitBreak = user.GetLimitBreakNumMax();
        // Produces one entry per ability slot at the highest stage, holding the first stage that
        // unlocks that slot. Counts 1, 2 and 4 give [0, 1, 2, 2].
        int[] abilitySlotNum = new int[user.GetAbilityNumMaxBy(maxLimitBreak)];
        int k = 0;
        for (int i = 0; i <= maxLimitBreak; i++)
        {
            // Only the slots added since the previous stage are assigned. k carries the running
            // total from stage to stage.
            int num = user.GetAbilityNumMaxBy(i) - k;
            for (int j = 0; j < num; j++)
            {
                abilitySlotNum[k] = i;
                k++;
            }
        }
        return abilitySlotNum;
    }

    /// <summary>
    /// デッキの配置
    /// </summary>
    public enum eStrategyAI
    {
        Front = 0,
        Center,
        Back,
    }

    /// <summary>
    /// 配置からユニット番号を返す
    /// </summary>
    /// <param name="ai"></param>
    /// <returns></returns>
    public static int StrategyAI2No(eStrategyAI ai)
    {
        // The battle's units are the deck's slots in order (GetUnit(n) is slot n, slot 0 the
        // leader), so Front is unit 0, Center 1 and Back 2.
        return (int)ai;
    }
}
