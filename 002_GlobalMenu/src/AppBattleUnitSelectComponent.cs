/*
 * Fills and animates one unit card of the battle unit selector: the cut-in, name plate, attribute,
 * rarity, skill name, ATK digits, favourite food icons, food filter slots and, for player units,
 * the dish name. SetUnit does all data setup from an AppBattleUnit and resets the timer. Update
 * then runs the attribute animator and pulses the alpha of the lit food filter slots and of the
 * theme's food lights on a half-second sine cycle. SetFoodFilter fills one shared slot array with
 * favourite genres first and favourite foods after, marking the entries that match the unit's
 * dish. The attribute animator also plays the advantage clip chosen from the superior rate against
 * the enemy's main unit.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppBattleUnitSelectComponent : aeMonoBehaviourBase 
{
    // ユニットイメージ（有利状態で拡大表示する）.
    [SerializeField]
    private aeNGUISpriteExtend UNIT = null;
    /// <summary>
    /// Background behind the cut-in. It is optional, and SetUnit skips it when it is unassigned.
    /// </summary>
    [SerializeField]
    private aeNGUISpriteExtend UNIT_BG = null;

    // ユニット名.
    [SerializeField]
    private aeNGUISpriteExtend NAME = null;

    // 属性アイコン.
    [SerializeField]
    private aeNGUISpriteExtend ATTRIBUTE = null;

    // 有利・不利オブジェクト.
    [SerializeField]
    private GameObject ADVANTAGE_OBJ = null;
    /// <summary>
    /// The advantage and disadvantage objects are used only when both are assigned, and SetUnit
    /// shows at most one of them.
    /// </summary>
    [SerializeField]
    private GameObject DIS_ADVANTAGE_OBJ = null;

    // レアリティ.
    [SerializeField]
    private aeNGUISpriteExtend RARITY = null;

    // スキルの名前.
    [SerializeField]
    private aeNGUILabelExtend SKILL_NAME = null;

    // フードのアイコン.
    [SerializeField]
    private aeNGUISpriteExtend[] FOODS = null;

    // フードフィルターの要素.
    [SerializeField]
    private AppBattleUnitSelectFoodFilterComponent[] FOOD_FILTER = null;

    // ATKのデジット.
    [SerializeField]
    private aeNGUISpriteExtend[] ATK_DIGITS = null;

    // 料理テキスト.
    [SerializeField]
    private aeNGUILabelExtend DISH_TEXT = null;

    // フードライトの明度.
    private float m_food_light_scale = 0;
    /// <summary>
    /// Seconds accumulated on the battle time scale since SetUnit. UpdateFoodLightScale wraps this
    /// value at each half-second interval.
    /// </summary>
    private float m_timer = 0;

    // ユニットマスターデータ.
    private AppUnitMasterData unit_master = null;

    // アニメーター.
    private aeAnimationEngine.ae2DAnimatorComponent m_animator = null;

    // アニメーターで使用する定数.
    private const string ANIMATOR_OK_BUTTON_EFF = "OKButtonEffLoop";

    //-------------------------------------------------------------
    // Awake / OnDestroy / Update.
    //-------------------------------------------------------------

    /// <summary>
    /// Awake.
    /// </summary>
    void Awake()
    {
        // 光のスケールを設定する.
        m_food_light_scale = 1.0f;

        // ATTRIBUTEのゲームオブジェクト上のae2DAnimatorComponentを取得.
        m_animator = aeGameObject.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>(ATTRIBUTE.gameObject);
    }

    /// <summary>
    /// OnDestroy.
    /// </summary>
    override public void OnDestroy()
    {
        // 継承元に通知する.
        base.OnDestroy();

        // マスターデータを開放する.
        unit_master = null;

        // コンポーネントを開放する.
        m_animator = null;
    }

    /// <summary>
    /// フードライトの明度を再計算する.
    /// </summary>
    private void UpdateFoodLightScale() 
    {
        // 切り替え間隔.
        const float CHANGE_INTERVAL = 0.5f;

        // 経過時間を計算する.
        m_timer += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.BATTLE);

        // スケールを計算する.
        float scale = m_timer / CHANGE_INTERVAL;

        // 1.0f を超えていたら、ループ処理を行う.
        if (scale > 1.0f) {
            // Past one full interval the value is clamped to 1.0, which maps to sin(180°) = 0, the
            // dark end of the pulse.
            scale = 1.0f;
            // The modulo keeps the overshoot, so 0.6 s becomes 0.1 s instead of restarting from
            // zero. Between wraps the alpha follows 0.5 × sin(180° × t / 0.5): 0 at the start, 0.5
            // at 0.25 s, and back to 0 at 0.5 s.
            m_timer %= CHANGE_INTERVAL;
        }

        // サインカーブに置き換える.
        scale = Mathf.Sin(Mathf.Deg2Rad * (180.0f * scale));
        
        // 幅を調整する.
        m_food_light_scale = (0.5f * scale);

        // フードフィルターが指定されていなければ、なにもしない.
        if (FOOD_FILTER == null) {
            // m_food_light_scale is still updated before this return. Without filter slots,
            // however, neither the slots nor the theme's food lights receive the colour.
            return;
        }

        // オブジェクトに設定するカラー値を用意する.
        Color color = Color.white;

        // スケールを再設定する.
        color.a = m_food_light_scale;

        // 全部のフードライトのスケールを設定する.
        for (int i = 0 ;i < FOOD_FILTER.Length ; i++) {
            // アクティブでなければスキップする(表示側のチェック
            if (!aeGameObject.IsActive(FOOD_FILTER[i].GetFrontLightObject())) {
                // Only slots whose light object SetFoodFilter activated, meaning a matching genre
                // or a used food, receive the pulsing colour. Hidden slots keep the colour they
                // had.
                continue;
            }
            // 明度を設定する.
            aeGameObject.GetComponent<aeNGUISpriteExtend>(FOOD_FILTER[i].GetFrontLightObject()).color = color;
        }

        // 料理ライトの明度を調整する.
        AppBattleObject.GetThemeComponent().SetFoodsLightScale(color);
    }

    /// <summary>
    /// OnUpdate.
    /// </summary>
    void Update() 
    {
        // アニメーターが生成されていなければ、なにもしない.
        if (m_animator != null) {
            // 実行する.
            m_animator.Execution();

            // フードライトの明度.
            UpdateFoodLightScale();
        }
    }

    /// <summary>
    /// 情報を更新する.
    /// </summary>
    public void SetUnit(UIAtlas atlas, AppBattleUnit battle_unit)
    {
        // マスターデータを取得する.
        unit_master = battle_unit.GetUnitUserData().GetMasterData();

        // ユニットイメージ（有利状態で拡大表示する）を設定する.
        if (UNIT != null) {
            // The cut-in, its background and the name plate share the passed atlas. The rarity and
            // attribute sprites change only their sprite names and keep their own atlas.
            UNIT.atlas = atlas;
            UNIT.spriteName = AppModuleUnitHelper.GetCutInSpriteName(unit_master);

            // ボタンも同じ画像に変更しないと変な画像が表示されてしまう.
            aeButtonComponent btn =  aeGameObject.GetComponent<aeButtonComponent>(UNIT.gameObject);
            if (btn != null) {
                btn.normalSprite = UNIT.spriteName;
            }
        }
        
        // カットインの背景を設定する.
        if (UNIT_BG != null) {
            UNIT_BG.atlas = atlas;
            UNIT_BG.spriteName = AppModuleUnitHelper.GetUnitBGSpriteName(unit_master);
        }

        // ATTRIBUTE has no null check, because Awake already reads its GameObject to find the
        // animator.
        ATTRIBUTE.spriteName = AppModuleUnitHelper.GetAttrSpriteName(unit_master);

        // レアリティ.
        if (RARITY != null) {
            RARITY.spriteName = AppModuleUnitHelper.GetRaritySpriteName(unit_master);
        }

        // ユニット名.
        NAME.atlas = atlas;
        NAME.spriteName = AppModuleUnitHelper.GetNamePlateSpriteName(unit_master);

        // フェードインするためにオブジェクトを非アクティブにしてからActiveにする.
        aeGameObject.SetActive(NAME.gameObject, false);
        aeGameObject.SetActive(NAME.gameObject, true);

        // 得意技・特性名前を設定する.
        if (SKILL_NAME != null) {
            aeGameObject.SetActive(SKILL_NAME.gameObject, true);
            // Only the first element of the split name is shown.
            string[] name_array = AppModuleUnitHelper.GetNameSplit(battle_unit.GetUnitUserData().GetMasterData());
            SKILL_NAME.text = name_array[0];
        }

        // ATKの数値を設定する.
        if (ATK_DIGITS != null) {
            // The helper spreads the ATK value across the digit sprites, using the given sprite
            // prefix.
            AppModuleSpriteHelper.SetDigitsSpriteName(battle_unit.GetUnitUserData().GetAtk(), ATK_DIGITS, "uco_spl", false, false, true);
        }

        // フードアイコンを設定する.
        if (FOODS != null) {
            AppModuleUnitHelper.SetFoodIcon(FOODS, unit_master);
        }

        // フードフィルターを設定する.
        if (FOOD_FILTER != null) {
            // The dish returned for -1 decides which genre and food slots are lit rather than
            // filtered.
            SetFoodFilter(unit_master, battle_unit.GetDishMasterData(-1));
        }

        // 有利・不利の状態を設定する.
        if (ADVANTAGE_OBJ != null && DIS_ADVANTAGE_OBJ != null) {
            // Above 1.0 counts as advantage, below 1.0 as disadvantage, and exactly 1.0 as
            // neutral. For example, a rate of 1.2 with a personal value of 2 plays the clip
            // "Plus2" and shows only ADVANTAGE_OBJ.
            float rate = AppBattleRule.GetSuperiorRate(battle_unit, AppBattleObject.GetEnemyUnitController().GetMainUnit());
            if (rate > 1.0f) {
                int personal = (int)battle_unit.GetPersonal();
                // Play, Sampling(0) and Play again are issued in that order. The disadvantage
                // branch samples without a second Play, and the neutral branch does not sample.
                m_animator.Play("Plus" + personal);
                m_animator.Sampling(0.0f);
                m_animator.Play("Plus" + personal);
                aeGameObject.SetActive(ADVANTAGE_OBJ, true);     // 有利状態.
                aeGameObject.SetActive(DIS_ADVANTAGE_OBJ, false);
            } else if (rate < 1.0f) {
                m_animator.Play("Minus");
                m_animator.Sampling(0.0f);
                aeGameObject.SetActive(ADVANTAGE_OBJ, false);
                aeGameObject.SetActive(DIS_ADVANTAGE_OBJ, true);    // 不利状態.
            } else {
                // On a neutral rate both the advantage and disadvantage objects are hidden.
                m_animator.Play("Default");
                aeGameObject.SetActive(ADVANTAGE_OBJ, false);
                aeGameObject.SetActive(DIS_ADVANTAGE_OBJ, false);
            }
        }

        // プレイヤー側であれば、フードライトを設定する.
        if (!battle_unit.IsEnemyUnit()) {
            // 料理ライトの設定をする.
            AppBattleObject.GetThemeComponent().ApplyFoodsLight(battle_unit);

            // ウエーブ情報を取得する.
            AppWaveMasterData wave_master_data = AppBattleData.GetCurrentWaveMasterData();

            // Any null result along this lookup chain leaves DISH_TEXT as it was. Enemy units also
            // skip the whole block.
            if (wave_master_data != null) {
                // ユニットごとの料理テーママスターデータを取得する.
                AppUnitDishMasterData unit_dish_master_data = AppBattleData.GetUnitDishMasterData(battle_unit.GetUnitID(), wave_master_data.GetCookthemeId());

                if (unit_dish_master_data != null) {
                    // 料理IDを取得する.
                    int dish_id = unit_dish_master_data.GetDishId();

                    // 使用する料理データを取得する.
                    AppDishMasterData dish_master_data = AppBattleData.GetDishMasterData(dish_id);
                
                    if (dish_master_data != null) {
                        // 料理開放を行っているか.
                        bool is_open = AppModuleDishHelper.IsOpenBook(dish_id);

                        // 料理を開放していなければ.
                        if (!is_open) {
                            // 選択できない状態であれば、使用したチャージかチェックを行う.
                            if (!battle_unit.CanSelect()) {
                                // チャージインデックスを取得し.
                                int charge_index = AppBattleData.GetWaveChargeIndex(battle_unit);

                                // A negative charge index skips the extra check, so the dish stays
                                // unrevealed.
                                if (charge_index >= 0) {
                                    // 料理を取得する.
                                    AppCookthemeMasterData cookthemem_master_data = AppBattleData.GetCookThemeMasterData(charge_index);

                                    // 使用したチャージデータを取得する.
                                    if (cookthemem_master_data != null) {
                                        AppUnitDishMasterData unit_dish_data = battle_unit.GetUnitDishMasterData(cookthemem_master_data.GetId());
                                        if (unit_dish_data != null) {
                                            // If the dish is not yet open in the book and the unit
                                            // can no longer be selected, the name is still shown
                                            // when the charge used this wave maps to this same
                                            // dish. For example, dish 5 is shown if the charge's
                                            // cook theme also gives this unit dish 5.
                                            is_open = (dish_id == unit_dish_data.GetDishId());
                                        }
                                    }
                                }
                            }
                        }

                        // 料理名を設定する.
                        if (is_open) {
                            // is_open chooses between the dish's own name and a fixed localized
                            // message.
                            DISH_TEXT.text = dish_master_data.GetName();
                        } else {
                            DISH_TEXT.text = AppLocalize.GetInstance().GetMsg(3024);
                        }
                    }
                }
            }
        }

        // タイマーをクリアする.
        m_timer = 0.0f;
    }

    /// <summary>
    /// フードフィルターを設定の指定.
    /// </summary>
    private void SetFoodFilter(AppUnitMasterData unit_master, AppDishMasterData dish_master) 
    {
        // 描画切り替え用フラグ.
        bool DISP_ACTIVE = true;

        // 設定インデックス.
        int setting_index = 0;

        // ユニットの好きなジャンルを指定.
        {
            // One running index fills the slots: genres first, then foods, and any remaining slots
            // are cleared at the end. For example, with 4 slots, favourite genres [3, 7] and dish
            // genre 7, slot 0 shows the filter (3 ≠ 7) and slot 1 the light (7 = 7). Foods then
            // take slots 2 and 3, and any further foods get no slot.
            List<int> list = unit_master.GetFavDishgenres();

            int dishgenre_id = dish_master.GetDishgenreId();

            if (list != null) {
                foreach (int id in list) 
                {
                    // ジャンルデータを取得する.
                    AppDishgenreMasterData dishgenre_master = AppDataUtil.QueryDishgenreMasterData(id);
                    // Ids without a genre record take no slot, so slot order follows only the
                    // entries that resolve.
                    if (dishgenre_master != null) {
                        if (setting_index < FOOD_FILTER.Length) {
                            // Frontのフィルターのアクティブを切り替える.
                            aeGameObject.SetActive(FOOD_FILTER[setting_index].GetFrontFilterObject(), (dishgenre_id != id));
                            aeGameObject.SetActive(FOOD_FILTER[setting_index].GetFrontLightObject(), (dishgenre_id == id));

                            // インデックスを上げる.
                            setting_index++;
                        }

                        // マスターデータを開放する.
                        AppDataUtil.DisposeData(dishgenre_master);
                        // The queried record is disposed whether or not a slot was left for it.
                        dishgenre_master = null;
                    }
                }
                list = null;
            }
        }

        // ユニットの好きな食材を指定.
        {
            // ユニットが好きな食材を取得する.
            List<int> list = unit_master.GetFavFoods();

            if (list != null) {
                foreach (int id in list) 
                {
                    // 食材データを取得する.
                    AppFoodMasterData food_master = AppDataUtil.QueryFoodMasterData(id);
                    if (food_master != null) {
                        // With DISP_ACTIVE true, the rule matches the genre rule: a food contained
                        // in the dish's food ids lights its slot, and any other food shows the
                        // filter.
                        if (setting_index < FOOD_FILTER.Length) {
                            // 使用している食材であるかをフラグに変換して取得.
                            bool is_use = dish_master.GetFoodIds().Contains(id);

                            // Frontのフィルターのアクティブを切り替える.
                            aeGameObject.SetActive(FOOD_FILTER[setting_index].GetFrontFilterObject(), (is_use != DISP_ACTIVE));
                            aeGameObject.SetActive(FOOD_FILTER[setting_index].GetFrontLightObject(), (is_use == DISP_ACTIVE));
                            
                            // インデックスを上げる.
                            setting_index++;
                        }

                        // マスターデータを開放して、ヌルを設定する.
                        AppDataUtil.DisposeData(food_master);
                        food_master = null;
                    }
                }
            }
        }
        
        // 残っているフィルターの部分のインデックスがあれば、消去する.
        for (; setting_index < FOOD_FILTER.Length ; setting_index++) {
            // アクティブを解除する.
            aeGameObject.SetActive(FOOD_FILTER[setting_index].GetFrontFilterObject(), false);
            // Unused trailing slots hide both objects, so UpdateFoodLightScale skips them as
            // inactive.
            aeGameObject.SetActive(FOOD_FILTER[setting_index].GetFrontLightObject(), false);
        }
    }
}
