/*
 * Builds the battle objects a quest or PvP battle needs and stores them in AppBattleObject: a dish
 * from the player's unit ids, the examiner, the piece, and a card from unit, ability and enemy
 * master data. RequestQuestAssets and RequestPvpAssets run the same four steps in a fixed order
 * and stop at the first false. The examiner and piece steps always return true, so only the dish
 * and card steps can stop the chain. Player units come from CreatePlayerUnitList.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuRequestBattleAsset
{
    public static bool RequestDish()
    {
        // An existing dish is not rebuilt. Returning false here makes both asset chains stop
        // before the examiner, piece and card.
        if (null != AppBattleObject.GetDish())
        {
            return false;
        }

        List<AppUnitUserData> unitList = new List<AppUnitUserData>();
        if (false == CreatePlayerUnitList(ref unitList))
        {
            aeDebug.Warning("料理ユニットリスト作成失敗");
            return false;
        }

        aeList<int> unitIds = new aeList<int>(32);
        AppBattleDish dish = new AppBattleDish();
        // ユーザーユニットリスト
        for (int i = 0; i < unitList.Count; ++i)
        {
            // The list can hold null entries, since CreatePlayerUnitList adds whatever GetRefUnit
            // returns.
            if (unitList[i] == null)
            {
                continue;
            }
            unitIds.Add(unitList[i].GetUnitId());
        }
        //料理生成
        dish.Load(unitIds);
        // The dish is stored only after Load, so the guard at the top sees it on later calls.
        AppBattleObject.SetDish(dish);

        unitList.Clear();

        return true;
    }

    public static bool RequestExaminer()
    {
        // Always reports success; the resume location passed is None.
        AppBattleObject.CreateExaminer(AppBattleResumeDataContainer.eResumeLocation.None);

        return true;
    }

    public static bool RequestPiece()
    {
        AppBattleObject.CreatePiece();

        return true;
    }

    public static bool RequestCard()
    {
        AppBattleCard card = new AppBattleCard();

        // プレイヤーユニットデータ作成
        List<AppUnitUserData> playerUnitList = new List<AppUnitUserData>();
        if (false == CreatePlayerUnitList(ref playerUnitList))
        {
            aeDebug.Warning("カードユニットリスト作成失敗");
            return false;
        }
        List<AppUnitMasterData> unitMasters = new List<AppUnitMasterData>();
        // Unit masters keep the player list's order minus null entries, with deck units first and
        // the support unit last.
        for (int i = 0; i < playerUnitList.Count; ++i)
        {
            if (playerUnitList[i] == null)
            {
                continue;
            }
            unitMasters.Add(playerUnitList[i].GetMasterData());
        }

        // Outside PvP the card gets the abilities set on each current-deck unit plus the helper
        // unit's, and no enemy list. In PvP it gets enemy masters and no abilities.
        if (!(AppBattleData.IsPVP()))
        {
            List<AppAbilityMasterData> abilityMasters = new List<AppAbilityMasterData>();
            // This deck comes from the application's user data, while CreatePlayerUnitList reads
            // AppBattleObject's. Nulls at each level (list, unit, slot, ability) are skipped.
            List<AppSetUnitUserData> unitDataList = AppApplicationManager.GetUserDataInstance().GetCurDeck().GetSetUnitList();
            if (null != unitDataList)
            {
                for (int unitIndex = 0; unitIndex < unitDataList.Count; ++unitIndex)
                {
                    AppUnitUserData unitData = unitDataList[unitIndex].GetRefUnit();
                    if (unitData == null)
                    {
                        continue;
                    }
                    List<AppSetAbilityUserData> abilityDataList = unitData.GetSetAbilityList();
                    if (abilityDataList != null)
                    {
                        for (int abiIndex = 0; abiIndex < abilityDataList.Count; ++abiIndex)
                        {
                            if (abilityDataList[abiIndex] == null)
                            {
                                continue;
                            }
                            AppAbilityUserData abilityData = abilityDataList[abiIndex].GetRefAbility();
                            if (abilityData == null)
                            {
                                continue;
                            }
                            abilityMasters.Add(abilityData.GetMasterData());
                        }
                    }
                }
            }

            // フレンドの能力を加える
            if (AppStateInfo.Instance().m_selHelperInfo.unitInfo.unitData != null)
            {
                // The helper chosen in AppStateInfo adds its set abilities after the deck's, so
                // its masters come last in the list.
                List<AppSetAbilityUserData> abilityDataList = AppStateInfo.Instance().m_selHelperInfo.unitInfo.unitData.GetSetAbilityList();
                if (abilityDataList != null)
                {
                    // As in the deck loop, null entries in the helper's ability list are
                    // skipped here.
                    for (int abiIndex = 0; abiIndex < abilityDataList.Count; ++abiIndex)
                    {
                        if (abilityDataList[abiIndex] == null)
                        {
                            continue;
                        }
                        AppAbilityUserData abilityData = abilityDataList[abiIndex].GetRefAbility();
                        if (abilityData == null)
                        {
                            continue;
                        }
                        abilityMasters.Add(abilityData.GetMasterData());
                    }
                }
            }

            // カードクラス作成
            card.Load(AppBattleData.GetWaveMasterData(), unitMasters, abilityMasters, null);
            playerUnitList.Clear();
        }
        else
        {
            // 敵ユニットデータ作成
            List<AppUnitUserData> enemyUnitList = new List<AppUnitUserData>();
            if (false == CreateEnemyUnitList(ref enemyUnitList))
            {
                aeDebug.Warning("カード敵リスト作成失敗");
                return false;
            }
            List<AppUnitMasterData> enemyUnitMaster = new List<AppUnitMasterData>();
            for (int i = 0; i < enemyUnitList.Count; ++i)
            {
                enemyUnitMaster.Add(enemyUnitList[i].GetMasterData());
            }

            // カードクラス作成
            card.Load(AppBattleData.GetWaveMasterData(), unitMasters, null, enemyUnitMaster);
            playerUnitList.Clear();
            enemyUnitList.Clear();
        }

        // An early return skips SetCard, so AppBattleObject's card is not replaced.
        AppBattleObject.SetCard(card);

        return true;
    }

    //	プレイヤーユニットリスト作成
    private static bool CreatePlayerUnitList(ref List<AppUnitUserData> unitList)
    {
        // Fails only for a null list. Otherwise it appends deck units in deck order, then the
        // support unit if there is one, keeping any earlier contents.
        if (null == unitList)
        {
            return false;
        }

        //	プレイヤーユニットをユニットリストに追加
        AppDeckUserData deck = AppBattleObject.GetUserData().GetCurDeck();
        int i;
        for (i = 0; i < deck.GetSetUnitList().Count; ++i)
        {
            unitList.Add(deck.GetSetUnitList()[i].GetRefUnit());
        }

        AppUnitUserData supportUnitData = AppBattleData.GetSupportUnitData();
        if (null != supportUnitData)
        {
            unitList.Add(supportUnitData);
        }

        return true;
    }

    //	敵ユニットリスト作成
    private static bool CreateEnemyUnitList(ref List<AppUnitUserData> enemyList)
    {
        if (null == enemyList)
        {
            return false;
        }

        if (AppBattleData.IsPVP())
        {
            //	PvPの場合
            AppUnitUserData[] enemyUnitData = AppBattleData.GetPvPEnemyUnitData();
            // j walks from the end, so PvP enemies are added in reverse: with 3 enemies the list
            // gets indices 2, 1, 0.
            for (int i = 0,j = enemyUnitData.Length - 1; i < enemyUnitData.Length; ++i,--j)
            {
                enemyList.Add(enemyUnitData[j]);
            }
        }
        else
        {
            //	敵ユニットリストをユニットリスト作成
            int enemyUnitCount = AppBattleData.GetWaveMasterData().Count;
            for (int i = 0; i < enemyUnitCount; ++i)
            {
                AppUnitUserData unitData = new AppUnitUserData();
                unitData.SetUnitId(AppBattleData.GetWaveMasterData()[i].GetEnemyUnitId());
                unitData.SetLevel(AppBattleData.GetWaveMasterData()[i].GetEnemyUnitLevel());
                unitData.ReflectFromMasterData();
                enemyList.Add(unitData);
            }
        }

        return true;
    }

    /// <summary>
    /// クエストアセットリクエスト
    /// </summary>
    public static bool RequestQuestAssets()
    {
        // 料理
        if (!RequestDish())
        {
            return false;
        }

        // 審議官
        if (!RequestExaminer())
        {
            return false;
        }

        // ピース
        if (!RequestPiece())
        {
            return false;
        }

        // カード
        if (!RequestCard())
        {
            return false;
        }

        // Success requires all four steps; objects stored by earlier steps stay set if a later
        // step fails.
        return true;
    }

    /// <summary>
    /// PVPアセットリクエスト
    /// </summary>
    public static bool RequestPvpAssets()
    {
        // 料理
        if (!RequestDish())
        {
            return false;
        }

        // 審議官
        if (!RequestExaminer())
        {
            return false;
        }

        // ピース
        if (!RequestPiece())
        {
            return false;
        }

        // カード
        if (!RequestCard())
        {
            return false;
        }

        return true;
    }
}
