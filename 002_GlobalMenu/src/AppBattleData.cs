/*
 * Keeps the state of one battle in static fields that outlive scene changes. That state covers the
 * quest response from the server, lazily cached master rows, per-wave scores, taps and bonuses,
 * planned and acquired drops, and suspend data for both sides. Initialize prepares the random
 * generator and containers, and Release disposes everything. During play the SetWave*,
 * AddInputData and AddProcessData writers record results keyed by the selected unit, or by one
 * shared slot in cooperative battles. Readers derive rank, scores, coin and experience from that
 * record. CreateResumeData saves it as JSON; LoadResumeData and ReflectResumeData restore it into
 * the live battle objects.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using aeRandom;
using aeJson;
using aeUnityEngine;

// バトルデータ
public class AppBattleData : aeBase
{
    /// <summary>
    /// Lost-wave count at which IsBattleLose reports defeat in battles that are not cooperative.
    /// With the value 2, a battle survives one lost wave and ends on the second. Cooperative
    /// battles ignore this constant and decide defeat from their single shared wave entry instead.
    /// </summary>
    private const int BATTLE_LOSE_COUNT = 2;
    /// <summary>
    /// Factor GetUnitExp applies to the unit chosen by GetMVPUnitIndex after all other experience
    /// bonuses. For example, a computed 100 becomes 150 before AppBattleRule.MathfExp rounds it.
    /// The support unit at index 3 never receives it, because GetUnitExp returns 0 for that index
    /// first.
    /// </summary>
    private const float MVP_BONUS = 1.5f;

    /// <summary>
    /// Key of the one wave entry that cooperative battles write to. Every SetWave*, AddInputData
    /// and AddProcessData call redirects to this key instead of the selected unit index.
    /// IsBattleLose, GetProcessScoreInCoopBattle and GetMVPUnitIndex read it directly and expect
    /// the entry to exist.
    /// </summary>
    public const int BATTLE_COOP_WAVE_INDEX = 0;

    // レジュームデータの種類
    public enum eResumeData
    {
        /// <summary>
        /// Resume kind that IsExistResumeData returns. None means there is no save, or the saved
        /// location holds nothing resumable. Battle covers the mid-battle locations, and Result
        /// covers the result locations.
        /// </summary>
        None = 0,
        Battle = 1,
        Result = 2,
    }

    // 状態
    public enum eTapState
    {
        /// <summary>
        /// Judgement for one tap. AddInputData stores each judgement as (value+1)*10+1, which gives
        /// 11 for Miss, 21 for Good and 31 for Excellent. The counting methods switch on those same
        /// three codes, so renumbering the enum changes what existing resume saves decode to.
        /// </summary>
        Miss,           // ミス
        Good,           // 良点
        Excellent,      // 優点

        /// <summary>
        /// Count sentinel rather than a judgement. No writer in this class stores its code.
        /// </summary>
        Max,
    }

    // 入力情報
    public struct stInputInfo
    {
        /// <summary>
        /// Tap counts produced by the Get*InputCountInGame methods. A fresh struct starts all three
        /// at zero, which is what they return when the battle record is null or has no matching
        /// wave.
        /// </summary>
        public int excellent;   // 優点の数
        public int good;        // 良点の数
        public int miss;        // ミスの数
    };

    public struct stChainInfo
    {
        /// <summary>
        /// Filled by GetTotalChainCountInGame from the maximum chain counts in the player phrase
        /// suspend data. Both stay zero when that data has not been created.
        /// </summary>
        public int excellent_chain;  // 優コンボ値
        public int good_chain;       // 良コンボ値
    };

    public struct stGhostInfo
    {
        public int unit_index;
        public int min_score;
        public int max_score;
        public int theme_id;
        public int phrase_id;
    }

    // ドロップ情報
    public struct stQuestDropReponse
    {
        /// <summary>
        /// Pairs a master ID with a quantity. GetDropUnitList, GetDropAbilityList and
        /// GetDropPieceId skip entries whose count is zero or below. SetWaveGetItems adds the ID to
        /// a draw pool once per unit of count.
        /// </summary>
        public int index;
        public int count;
    }

    // クエスト結果
    public struct stQuestReponse
    {
        /// <summary>
        /// The value 0 means a main quest, which IsCoopBattle treats as cooperative when it has a
        /// single wave. The value 1 means PvP, as IsPVP checks. The value is saved in the resume
        /// data and read back first, because later loading and the wave master lookup branch on it.
        /// </summary>
        public int type;        // クエスト形式
        public string version;  // バージョン
        /// <summary>
        /// Copy sets this to the presumed server time instead of the response's value, and
        /// CreateResumeData saves it. IsExistResumeData parses it back and compares the elapsed
        /// days against the configured expiry limit.
        /// </summary>
        public string time;     // 最後にデータを作った時間

        public long user_quest_id;                  // ユーザークエストID
        public long user_battle_management_id;      // ユーザーバトル管理ID

        /// <summary>
        /// Holds one string per unit-and-wave slot. SetWaveGetItems picks the string at index
        /// unit*wave count+wave and reads one character per marker. Each character selects which
        /// drop kinds that marker may give.
        /// </summary>
        public string[] drop_result;    // ドロップ結果

        public string[] piece_result;   // 欠片ドロップ結果

        public int quest_id;            // クエストマスタID
        public int current_deck_index;  // カレントデッキ番号

        public AppUnitUserData support_unit_data;   // サポートユニット情報
        /// <summary>
        /// Copied and saved into the resume data as text, one string per value, then parsed back
        /// with float.Parse when loaded.
        /// </summary>
        public float[] piece_prob_list;             // 欠片ドロップ確率情報

        public int gold;                    // ゴールド
        public int user_exp;                // ユーザー経験値
        public int unit_exp;                // ユニット経験値

        /// <summary>
        /// Changed only through AddPieceDropPreCount, ResetPieceDropPreCount and
        /// GetPieceDropPreCount. OnContinue and Dispose both reset it to 0. The resume data saves
        /// and restores it with the rest of the response.
        /// </summary>
        public int piece_drop_pre_count;    // 連続ドロップはずれ回数
        
        public AppBattleData.stQuestDropReponse[] drop_items;     // アイテムドロップ

        public AppBattleData.stQuestDropReponse[] drop_units;     // ユニットドロップ

        public AppBattleData.stQuestDropReponse[] drop_abilities; // 効果ドロップ

        public AppBattleData.stQuestDropReponse[] drop_pieces;    // 「欠片」リスト

        /// <summary>
        /// IsFriendOfSupportUnit tests for 1, IsGuestOfSupportUnit for 2 and IsEventOfSupportUnit
        /// for 3. Any other value satisfies none of the three.
        /// </summary>
        public int support_unit_type;       // サポートユニットの種類

        /// <summary>
        /// Any non-zero value makes IsNPCOfSupportUnit true. Only zero means not an NPC.
        /// </summary>
        public int npc_flag;                // NPCフラグ

        // pvp
        public long opponents_user_id;              // 対戦相手ID
        /// <summary>
        /// GetWaveMasterListPVP indexes this in step with cooktheme_id, so it needs at least as
        /// many entries as there are themes. Copy and the resume loader create fresh
        /// AppUnitUserData objects for each entry.
        /// </summary>
        public AppUnitUserData[] enemy_unit_list;   // 対戦相手のユニット情報
        /// <summary>
        /// Holds one cook theme per PvP wave. Its length decides how many wave masters
        /// GetWaveMasterListPVP synthesises, and therefore how many waves a PvP battle has.
        /// </summary>
        public int[] cooktheme_id;                  // テーマID
        public int difficult_id;    // 難易度
        public int examiner_id;     // 試験官
        /// <summary>
        /// IsPiecePVP requires this to be above 0. IsExistResumeData reports a saved positive value
        /// as a piece taken. The loader reads it only when its key is present and otherwise leaves
        /// 0.
        /// </summary>
        public int piece_id;        // ゲット中の欠片ID（0の場合取得欠片なし）
        /// <summary>
        /// GetWaveMasterListPVP copies this rate into both the minimum and maximum Excellent bound
        /// of every synthesised turn. good_rate is treated the same way for the Good bounds, so the
        /// enemy roll range in each turn collapses to one value.
        /// </summary>
        public float excellent_rate;// 優の割合（敵のロール判定に使用、ユーザーが勝利した場合、自身の敗北時の敵の優の割合の値）
        public float good_rate;     // 良の割合（上記に同様）
        public float miss_rate;     // ミスの割合（上記に同様）

        /// <summary>
        /// ドロップ情報を登録する
        /// </summary>
        /// <param name="drop_info">ドロップ情報</param>
        public void SetDropInfo(AppQuestStartRequest.Result.DropList drop_info)
        {
            // ユニット
            if ((drop_info.unit_ids != null) && (drop_info.unit_counts != null))
            {
                // Each counts array must be at least as long as its IDs array, because the loop
                // indexes both with the IDs' length. When either array of a pair is null, the drop
                // array already on this struct for that kind is left unchanged rather than
                // cleared.
                this.drop_units = new AppBattleData.stQuestDropReponse[drop_info.unit_ids.Length];

                for (int i = 0; i < drop_info.unit_ids.Length; i++)
                {
                    this.drop_units[i].index = drop_info.unit_ids[i];
                    this.drop_units[i].count = drop_info.unit_counts[i];
                }
            }

            // 能力
            if ((drop_info.ability_ids != null) && (drop_info.ability_counts != null))
            {
                // Abilities are copied the same way as units, into a freshly sized array.
                this.drop_abilities = new AppBattleData.stQuestDropReponse[drop_info.ability_ids.Length];

                for (int i = 0; i < drop_info.ability_ids.Length; i++)
                {
                    this.drop_abilities[i].index = drop_info.ability_ids[i];
                    this.drop_abilities[i].count = drop_info.ability_counts[i];
                }
            }

            // アイテム
            if ((drop_info.item_ids != null) && (drop_info.item_counts != null))
            {
                this.drop_items = new AppBattleData.stQuestDropReponse[drop_info.item_ids.Length];

                for (int i = 0; i < drop_info.item_ids.Length; i++)
                {
                    this.drop_items[i].index = drop_info.item_ids[i];
                    this.drop_items[i].count = drop_info.item_counts[i];
                }
            }

            // 欠片
            if ((drop_info.piece_ids != null) && (drop_info.piece_counts != null))
            {
                // Pieces feed GetDropPieceId, which returns the first piece ID whose count is
                // positive.
                this.drop_pieces = new AppBattleData.stQuestDropReponse[drop_info.piece_ids.Length];

                for (int i = 0; i < drop_info.piece_ids.Length; i++)
                {
                    this.drop_pieces[i].index = drop_info.piece_ids[i];
                    this.drop_pieces[i].count = drop_info.piece_counts[i];
                }
            }
        }

        /// <summary>
        /// クエストレスポンスをコピーする
        /// </summary>
        /// <param name="response">クエストレスポンス</param>
        public void Copy(AppBattleData.stQuestReponse response)
        {
            // Copies field by field and allocates new arrays and unit objects, so later changes to
            // the source response's arrays do not reach this struct. A null source array leaves
            // the existing array here as it was instead of clearing it.
            this.version = response.version;
            // Takes the current presumed server time rather than the response's time. This records
            // when the save was made, which the expiry check in IsExistResumeData measures from.
            this.time = AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString();
            this.type = response.type;

            this.user_quest_id = response.user_quest_id;
            this.user_battle_management_id = response.user_battle_management_id;

            // Copies element by element into a new string array sized to the source.
            if (response.drop_result != null)
            {
                this.drop_result = new string[response.drop_result.Length];

                for (int i = 0; i < this.drop_result.Length; i++)
                {
                    this.drop_result[i] = response.drop_result[i];
                }
            }

            if (response.piece_result != null)
            {
                this.piece_result = new string[response.piece_result.Length];

                for (int i = 0; i < this.piece_result.Length; i++)
                {
                    this.piece_result[i] = response.piece_result[i];
                }
            }

            this.quest_id = response.quest_id;
            this.current_deck_index = response.current_deck_index;

            if (response.support_unit_data != null)
            {
                // A fresh AppUnitUserData filled with CopyFrom, so disposing the source response's
                // unit later does not affect this one.
                this.support_unit_data = new AppUnitUserData();
                this.support_unit_data.CopyFrom(response.support_unit_data);
            }

            if (response.piece_prob_list != null)
            {
                this.piece_prob_list = new float[response.piece_prob_list.Length];

                for (int i = 0; i < this.piece_prob_list.Length; i++)
                {
                    this.piece_prob_list[i] = response.piece_prob_list[i];
                }
            }

            this.gold = response.gold;
            this.user_exp = response.user_exp;
            this.unit_exp = response.unit_exp;

            this.support_unit_type = response.support_unit_type;

            this.npc_flag = response.npc_flag;

            // pvp用
            this.opponents_user_id = response.opponents_user_id;

            if ( response.enemy_unit_list != null)
            {
                // Each enemy unit gets its own new AppUnitUserData through CopyFrom, so the source
                // list can be disposed independently.
                this.enemy_unit_list = new AppUnitUserData[response.enemy_unit_list.Length];

                for ( int i = 0; i < response.enemy_unit_list.Length; ++i )
                {
                    this.enemy_unit_list[i] = new AppUnitUserData();
                    this.enemy_unit_list[i].CopyFrom(response.enemy_unit_list[i]);
                }
            }

            if ( response.cooktheme_id != null )
            {
                this.cooktheme_id = new int[response.cooktheme_id.Length];

                for (int i = 0; i < response.cooktheme_id.Length; ++i)
                {
                    this.cooktheme_id[i] = response.cooktheme_id[i];
                }
            }

            if (response.drop_units != null)
            {
                this.drop_units = new AppBattleData.stQuestDropReponse[response.drop_units.Length];

                for (int i = 0; i < response.drop_units.Length; i++)
                {
                    this.drop_units[i].index = response.drop_units[i].index;
                    this.drop_units[i].count = response.drop_units[i].count;
                }
            }

            if (response.drop_abilities != null)
            {
                this.drop_abilities = new AppBattleData.stQuestDropReponse[response.drop_abilities.Length];

                for (int i = 0; i < response.drop_abilities.Length; i++)
                {
                    this.drop_abilities[i].index = response.drop_abilities[i].index;
                    this.drop_abilities[i].count = response.drop_abilities[i].count;
                }
            }

            if (response.drop_items != null)
            {
                this.drop_items = new AppBattleData.stQuestDropReponse[response.drop_items.Length];

                for (int i = 0; i < response.drop_items.Length; i++)
                {
                    this.drop_items[i].index = response.drop_items[i].index;
                    this.drop_items[i].count = response.drop_items[i].count;
                }
            }

            if (response.drop_pieces != null)
            {
                this.drop_pieces = new AppBattleData.stQuestDropReponse[response.drop_pieces.Length];

                for (int i = 0; i < response.drop_pieces.Length; i++)
                {
                    this.drop_pieces[i].index = response.drop_pieces[i].index;
                    this.drop_pieces[i].count = response.drop_pieces[i].count;
                }
            }

            // The PvP fields are copied for every quest type. For other types they simply carry
            // whatever the response held.
            this.difficult_id = response.difficult_id;
            this.examiner_id = response.examiner_id;
            this.piece_id = response.piece_id;
            this.excellent_rate = response.excellent_rate;
            this.good_rate = response.good_rate;
            this.miss_rate = response.miss_rate;
        }

        public void Dispose()
        {
            // Acts on the class-level response rather than this instance. Release calls it as
            // m_quest_response.Dispose(), so both name the same data there. Unit data is passed to
            // AppDataUtil.DisposeData before the reference is dropped.
            if (AppBattleData.m_quest_response.support_unit_data != null)
            {
                AppDataUtil.DisposeData(AppBattleData.m_quest_response.support_unit_data);
                AppBattleData.m_quest_response.support_unit_data = null;
            }

            if(AppBattleData.m_quest_response.enemy_unit_list != null)
            {
                for (int i = 0; i < AppBattleData.m_quest_response.enemy_unit_list.Length; ++i)
                {
                    // Every enemy unit is disposed and its slot nulled before the array itself is
                    // dropped.
                    AppDataUtil.DisposeData(AppBattleData.m_quest_response.enemy_unit_list[i]);
                    AppBattleData.m_quest_response.enemy_unit_list[i] = null;
                }

                AppBattleData.m_quest_response.enemy_unit_list = null;
            }
            if (AppBattleData.m_quest_response.drop_result != null)
            {
                AppBattleData.m_quest_response.drop_result = null;
            }
            if (AppBattleData.m_quest_response.piece_result != null)
            {
                AppBattleData.m_quest_response.piece_result = null;
            }
            if (AppBattleData.m_quest_response.cooktheme_id != null)
            {
                AppBattleData.m_quest_response.cooktheme_id = null;
            }
            // The response lives in a static field across battles, so the consecutive miss counter
            // is reset here. Scalar fields such as quest_id, type and gold are kept.
            AppBattleData.m_quest_response.piece_drop_pre_count = 0;
        }
    }

    // 前回結果情報
    private static stQuestReponse m_quest_response = new stQuestReponse();

    // ドロップアイテム情報
    private static stQuestDropItem m_quest_drop_info;

    // ウェーブドロップアイテム情報
    private static stWaveDropItem m_wave_drop_info;

    // バトルリザルト情報
    private static stBattleResultData m_battle_result;

    // ウェーブ情報
    public class WaveInfo
    {
        /// <summary>
        /// Process records for this wave, indexed by process number. Every writer in this class
        /// creates this list together with the WaveInfo. Several readers still skip entries whose
        /// list is null.
        /// </summary>
        public aeList<ProcessInfo> process; // プロセス情報
        /// <summary>
        /// Skill add score for the wave. GetWaveSkillBonusScoreInGame rounds it with MathfScore and
        /// adds it to the bonus-included wave score.
        /// </summary>
        public float add_score;                     // 下駄
        public bool win;                            // 勝利フラグ
        /// <summary>
        /// Stored as a rate rather than an absolute value. ReflectResumeData multiplies it by the
        /// max tension when the player's tension is resumed.
        /// </summary>
        public float tension;                       // テンション
        /// <summary>
        /// ReflectResumeData resumes the unit in FeverReady when this is 0 or below. Otherwise it
        /// resumes in FeverMode with this many remaining.
        /// </summary>
        public int fever_remain;                    // フィーバーまでの残り回数

        /// <summary>
        /// The rate and const bonus fields grow only through the Add* methods. GetAddCoinRate,
        /// GetAddCoinConst and the experience getters sum them over every wave entry. The
        /// total-point getters read a single wave.
        /// </summary>
        public float coin_bonus_rate;           // スキルによるコインの倍率
        public float coin_bonus_const;          // スキルによるコインの加算値
        public float player_exp_bonus_rate;     // スキルによるプレイヤー経験値の倍率
        public float player_exp_bonus_const;    // スキルによるプレイヤー経験値の加算値
        public float unit_exp_bonus_rate;       // スキルによるユニット経験値の倍率
        public float unit_exp_bonus_const;      // スキルによるユニット経験値の加算値
        public float total_point_bonus_rate;    // スキルによる合計点数の倍率
        public float total_point_bonus_const;   // スキルによる合計点数の加算値
        public float total_enemy_point_bonus_rate;  // 対敵スキルによる合計点数の倍率
        public float total_enemy_point_bonus_const;     // 対敵スキルによる合計点数の加算

        /// <summary>
        /// GetWaveEnemyScoreInGame and GetWaveEnemyScoreTotalInGame add enemy_skill_bonus to this
        /// for the enemy's wave total.
        /// </summary>
        public int enemy_score;                 // 敵のスコア
        public int enemy_skill_bonus;           // 敵スキルボーナス
        public int enemy_total_excellent;       // 敵優コンボ
        /// <summary>
        /// Passed with the enemy's score to AppBattleRule.MathfExaminerBonus by the enemy examiner
        /// bonus and total methods. ReflectResumeData also restores it into the enemy phrase
        /// controller.
        /// </summary>
        public float enemy_examiner_value;      // 敵試験官ゲージ
        public int enemy_examiner_value_count;  // 敵試験官ゲージ

        public float player_examiner_value;      // プレイヤー試験官ゲージ
        public int player_examiner_value_count;  // プレイヤー試験官ゲージ

        /// <summary>
        /// Both flags change only through SetPieceDrop, which JudgePieceDrop calls for the entry at
        /// the current wave position.
        /// </summary>
        public bool piece_drop_passed;          // 欠片ドロップ判定が済んでるか？
        public bool piece_drop;                 // 欠片ドロップしたか？

        /// <summary>
        /// 下駄値加算
        /// </summary>
        /// <param name="score">下駄値</param>
        public void SetAddScore(float score)
        {
            add_score = score;
        }

        /// <summary>
        /// 勝利フラグ設定
        /// </summary>
        /// <param name="flag">勝利フラグ</param>
        public void SetWinFlag(bool flag)
        {
            win = flag;
        }

        /// <summary>
        /// テンション設定
        /// </summary>
        /// <param name="rate">テンション</param>
        public void SetTension(float rate)
        {
            tension = rate;
        }

        /// <summary>
        /// フィーバーまでの残り回数設定
        /// </summary>
        /// <param name="remain">残り回数</param>
        public void SetFeverRemain(int remain)
        {
            fever_remain = remain;
        }

        /// <summary>
        /// コインの倍率に加算する
        /// </summary>
        /// <param name="val">加算値</param>
        public void AddCoinBonusRate(float val)
        {
            // Adds to the total rather than replacing it, like every Add* method below. Each
            // SetWaveTensionAndFeverRemain call on the same entry therefore stacks another copy of
            // the rule's bonus.
            coin_bonus_rate += val;
        }

        /// <summary>
        /// コインの加算値に加算する
        /// </summary>
        /// <param name="val">加算値</param>
        public void AddCoinBonusConst(float val)
        {
            coin_bonus_const += val;
        }

        /// <summary>
        /// プレイヤー経験値の倍率に加算する
        /// </summary>
        /// <param name="val">加算値</param>
        public void AddPlayerExpBonusRate(float val)
        {
            player_exp_bonus_rate += val;
        }

        /// <summary>
        /// プレイヤー経験値の加算値に加算する
        /// </summary>
        /// <param name="val">加算値</param>
        public void AddPlayerExpBonusConst(float val)
        {
            player_exp_bonus_const += val;
        }

        /// <summary>
        /// ユニット経験値の倍率に加算する
        /// </summary>
        /// <param name="val">加算値</param>
        public void AddUnitExpBonusRate(float val)
        {
            unit_exp_bonus_rate += val;
        }

        /// <summary>
        /// ユニット経験値の加算値に加算する
        /// </summary>
        /// <param name="val">加算値</param>
        public void AddUnitExpBonusConst(float val)
        {
            unit_exp_bonus_const += val;
        }

        /// <summary>
        /// 合計点数の倍率に加算する
        /// </summary>
        /// <param name="val">加算値</param>
        public void AddTotalPointBonusRate(float val)
        {
            total_point_bonus_rate += val;
        }

        /// <summary>
        /// Accumulates the enemy side's constant total-point bonus. GetAddTotalEnemyPointConst
        /// reads it back per wave.
        /// </summary>
        public void AddEnemyTotalPointBonusConst(float val)
        {
            total_enemy_point_bonus_const += val;
        }

        public void AddEnemyTotalPointBonusRate(float val)
        {
            total_enemy_point_bonus_rate += val;
        }

        /// <summary>
        /// 合計点数の加算値に加算する
        /// </summary>
        /// <param name="val">加算値</param>
        public void AddTotalPointBonusConst(float val)
        {
            total_point_bonus_const += val;
        }

        /// <summary>
        /// 敵のスコアを設定する
        /// </summary>
        /// <param name="score">スコア</param>
        public void SetEnemyScore(int score)
        {
            enemy_score = score;
        }

        /// <summary>
        /// 敵のスキルボーナスを設定する
        /// </summary>
        /// <param name="bonus">ボーナス</param>
        public void SetEnemySkillBonus(int bonus)
        {
            enemy_skill_bonus = bonus;
        }

        /// <summary>
        /// 敵の優点数を設定する
        /// </summary>
        /// <param name="count"></param>
        public void SetEnemyTotalExcellentCount(int count)
        {
            enemy_total_excellent = count;
        }

        /// <summary>
        /// 敵の試験官判定のゲーム中の値を設定する
        /// </summary>
        /// <param name="value"></param>
        public void SetEnemyExaminerValue(float value)
        {
            enemy_examiner_value = value;
        }

        /// <summary>
        /// 敵の試験官判定のゲーム中の値のカウントを設定する
        /// </summary>
        /// <param name="count"></param>
        public void SetEnemyExaminerValueCount(int count)
        {
            enemy_examiner_value_count = count;
        }

        /// <summary>
        /// The player's examiner gauge as saved at wave end. ReflectResumeData restores it into the
        /// player phrase controller for the current wave.
        /// </summary>
        public void SetPlayerExaminerValue(float value)
        {
            this.player_examiner_value = value;
        }

        public void SetPlayerExaminerValueCount(int count)
        {
            this.player_examiner_value_count = count;
        }

        /// <summary>
        /// 欠片ドロップ判定が済んでるか？
        /// </summary>
        /// <param name="bDrop">欠片ドロップしたか？</param>
        public void SetPieceDrop(bool bDrop)
        {
            // Marks the judgement as done even when bDrop is false, so a finished judgement with
            // no drop is distinguishable from one that has not run.
            piece_drop_passed = true;
            piece_drop = bDrop;
        }
    }

    // 入力情報
    public class ProcessInfo
    {
        /// <summary>
        /// Holds codes 11, 21 or 31 written by AddInputData, one per tap in the order the taps were
        /// judged.
        /// </summary>
        public aeList<int> input;       // 入力情報
        /// <summary>
        /// Set by AddProcessData. GetWaveScoreInGame sums it over all processes of a wave before
        /// bonuses.
        /// </summary>
        public int score;               // スコア

        public ProcessInfo()
        {
        }
    }

    // 乱数情報
    private static aeRandom.aeMTRandGenerator m_rand;

    // マスターデータ
    // クエスト
    private static AppQuestMasterData m_quest_master;
    // クエスト章
    private static AppQuestChMasterData m_quest_chapter_master;
    // ウェーブ
    private static System.Collections.Generic.List<AppWaveMasterData> m_wave_masters;
    // Actor
    private static Dictionary<int, AppActorMasterData> m_actor_masters;
    // ユニット
    private static Dictionary<int, AppUnitMasterData> m_unit_masters;
    // 能力（スキル）
    private static Dictionary<int, AppAbilityMasterData> m_ability_masters;
    // アイテム
    private static Dictionary<int, AppItemMasterData> m_item_masters;
    // 欠片
    private static Dictionary<int, AppPieceMasterData> m_piece_masters;
    // 試験官
    private static Dictionary<int, AppExaminerMasterData> m_examiner_masters;
    // オーダーテーマ
    private static Dictionary<int, AppCookthemeMasterData> m_cook_theme_masters;
    // 料理ジャンル
    private static Dictionary<int, AppDishgenreMasterData> m_genre_masters;
    // 料理
    private static Dictionary<int, AppDishMasterData> m_dish_masters;
    // 食材
    private static Dictionary<int, AppFoodMasterData> m_food_masters;
    // ユニット料理
    private static Dictionary<int, Dictionary<int, AppUnitDishMasterData>> m_unit_dish_masters;
    // ユニットウェーブメッセージ
    private static Dictionary<int, AppWavemsgMasterData> m_unit_wavemsg_masters;
    // 試験官ウェーブメッセージ
    private static Dictionary<int, AppWavemsgMasterData> m_examiner_wavemsg_masters;
    // フレーズ情報
    private static Dictionary<int, AppPhraseDataMasterData > m_phrase_masters;

    // ウェーブ情報
    private static Dictionary<int, WaveInfo> m_battle_data;

    // 前回までのウェーブのスコア
    private static aeList<int> m_continue_previous_scores = null;

    // 獲得情報
    private static Dictionary<int, aeList<stWaveDropItem.stDropItem>> m_acquired_items;

    // 選択キャラクター番号
    private static int m_selet_unit_index;
    // イベントポイント
    private static int m_event_point;
    // ウェーブ番目
    private static int m_wave_index;
    // プロセス番目
    private static int m_process_index;
    // コンティニュー
    private static bool m_continued;

    private static Dictionary<int, aeList<int>> m_enemy_input_info;

    // スキルレジュームデータ
    private static System.Collections.Generic.Dictionary<int, aeList<AppSkillBehaviorBase.stSuspendData>> m_player_skill_info;
    private static System.Collections.Generic.Dictionary<int, aeList<AppSkillBehaviorBase.stSuspendData>> m_enemy_skill_info;
    // フレーズレジュームデータ
    private static AppBattleRackPhrase.SuspendData m_player_phrase_data;
    private static AppBattleRackPhrase.SuspendData m_enemy_phrase_data;

    /// <summary>
    /// Resets the wave, process and event point counters. Existing containers and the random
    /// generator are kept if already allocated, so a second call does not drop m_battle_data.
    /// CreateResumeData(stQuestReponse) calls this right after copying the response.
    /// </summary>
    public static void Initialize()
    {
        m_wave_index = 0;
        m_process_index = 0;
        m_event_point = 0;

        if (m_rand == null)
        {
            // Created only once and seeded from the real time since startup cast to ulong. Later
            // calls to Initialize reuse the same generator until Release disposes it.
            m_rand = new aeMTRandGenerator((ulong)aeTime.GetRealtimeSinceStartup());
        }

        if (m_battle_data == null)
        {
            m_battle_data = new Dictionary<int, WaveInfo>();
        }

        if (m_continue_previous_scores == null)
        {
            m_continue_previous_scores = new aeList<int>(32);
        }

        // The skill and phrase creators allocate only when their field is null, so repeated calls
        // keep any suspend data already present.
        CreatePlayerSkillData();
        CreateEnemySkillData();

        CreatePlayerPhraseData();
        CreateEnemyPhraseData();
    }

    /// <summary>
    /// Disposes every container and cached master row and nulls each field, so the next battle
    /// queries its master data afresh. The counters and the continue flag are cleared last.
    /// </summary>
    public static void Release()
    {
        if (m_rand != null)
        {
            m_rand.Dispose();
            m_rand = null;
        }

        if (m_battle_data != null)
        {
            m_battle_data.Clear();
            m_battle_data = null;
        }

        if(m_acquired_items != null)
        {
            foreach(KeyValuePair<int , aeList<stWaveDropItem.stDropItem>> item in m_acquired_items)
            {
                // Each per-wave acquired list is disposed before the dictionary is cleared and
                // dropped.
                item.Value.Dispose();
            }

            m_acquired_items.Clear();
            m_acquired_items = null;
        }

        if (m_continue_previous_scores != null)
        {
            m_continue_previous_scores.Dispose();
            m_continue_previous_scores = null;
        }
        
        AppBattleData.RelaseEnemyInputInfo();

        ReleaseEnemySkillData();
        ReleasePlayerSkillData();

        // ウェーブアイテム情報の解放+ドロップ
        RelaseWaveGetItems();
        
        // フレーズ情報解放
        ReleaseEnemyPhraseData();
        ReleasePlayerPhraseData();

        m_battle_result.Dispose();

        if (m_quest_master != null)
        {
            // Each cached master row goes through AppDataUtil.DisposeData before its reference is
            // dropped. Every master cache below follows the same order: dispose each value, clear,
            // then null.
            AppDataUtil.DisposeData(m_quest_master);
            m_quest_master = null;
        }

        if (m_quest_chapter_master != null)
        {
            AppDataUtil.DisposeData(m_quest_chapter_master);
            m_quest_chapter_master = null;
        }

        if (m_wave_masters != null)
        {
            for (int i = 0; i < m_wave_masters.Count; i++)
            {
                AppDataUtil.DisposeData(m_wave_masters[i]);
                m_wave_masters[i] = null;
            }
            m_wave_masters.Clear();
            m_wave_masters = null;
        }

        if (m_actor_masters != null)
        {
            foreach (KeyValuePair<int , AppActorMasterData > actor in m_actor_masters)
            {
                AppDataUtil.DisposeData(actor.Value);
            }
            m_actor_masters.Clear();
            m_actor_masters = null;
        }

        if (m_unit_masters != null)
        {
            foreach (KeyValuePair<int, AppUnitMasterData> unit in m_unit_masters)
            {
                AppDataUtil.DisposeData(unit.Value);
            }
            m_unit_masters.Clear();
            m_unit_masters = null;
        }

        if (m_ability_masters != null)
        {
            foreach (KeyValuePair<int, AppAbilityMasterData> ability in m_ability_masters)
            {
                AppDataUtil.DisposeData(ability.Value);
            }
            m_ability_masters.Clear();
            m_ability_masters = null;
        }

        if (m_item_masters != null)
        {
            foreach (KeyValuePair<int, AppItemMasterData> item in m_item_masters)
            {
                AppDataUtil.DisposeData(item.Value);
            }
            m_item_masters.Clear();
            m_item_masters = null;
        }

        if (m_piece_masters != null)
        {
            foreach (KeyValuePair<int, AppPieceMasterData> piece in m_piece_masters)
            {
                AppDataUtil.DisposeData(piece.Value);
            }
            m_piece_masters.Clear();
            m_piece_masters = null;
        }

        if (m_examiner_masters != null)
        {
            foreach (KeyValuePair<int, AppExaminerMasterData> examiner in m_examiner_masters)
            {
                AppDataUtil.DisposeData(examiner.Value);
            }
            m_examiner_masters.Clear();
            m_examiner_masters = null;
        }

        if (m_cook_theme_masters != null)
        {
            foreach (KeyValuePair<int, AppCookthemeMasterData> cook_theme in m_cook_theme_masters)
            {
                AppDataUtil.DisposeData(cook_theme.Value);
            }
            m_cook_theme_masters.Clear();
            m_cook_theme_masters = null;
        }

        if (m_genre_masters != null)
        {
            foreach (KeyValuePair<int, AppDishgenreMasterData> genre in m_genre_masters)
            {
                AppDataUtil.DisposeData(genre.Value);
            }
            m_genre_masters.Clear();
            m_genre_masters = null;
        }

        if (m_dish_masters != null)
        {
            foreach (KeyValuePair<int, AppDishMasterData> dish in m_dish_masters)
            {
                AppDataUtil.DisposeData(dish.Value);
            }
            m_dish_masters.Clear();
            m_dish_masters = null;
        }

        if (m_food_masters != null)
        {
            foreach (KeyValuePair<int, AppFoodMasterData> food in m_food_masters)
            {
                AppDataUtil.DisposeData(food.Value);
            }
            m_food_masters.Clear();
            m_food_masters = null;
        }

        if (m_unit_dish_masters != null)
        {
            // Unit dish masters nest one dictionary per unit, so every inner entry is disposed and
            // each inner dictionary cleared before the outer one.
            foreach (KeyValuePair<int, Dictionary<int, AppUnitDishMasterData>> unit_dish in m_unit_dish_masters)
            {
                foreach (KeyValuePair<int, AppUnitDishMasterData> unit_dish_detail in unit_dish.Value)
                {
                    AppDataUtil.DisposeData(unit_dish_detail.Value);
                }
                unit_dish.Value.Clear();
            }
            m_unit_dish_masters.Clear();
            m_unit_dish_masters = null;
        }

        if (m_unit_wavemsg_masters != null)
        {
            foreach (KeyValuePair<int, AppWavemsgMasterData> unit_wavemsg in m_unit_wavemsg_masters)
            {
                AppDataUtil.DisposeData(unit_wavemsg.Value);
            }
            m_unit_wavemsg_masters.Clear();
            m_unit_wavemsg_masters = null;
        }

        if (m_examiner_wavemsg_masters != null)
        {
            foreach (KeyValuePair<int, AppWavemsgMasterData> examiner_wavemsg in m_examiner_wavemsg_masters)
            {
                AppDataUtil.DisposeData(examiner_wavemsg.Value);
            }
            m_examiner_wavemsg_masters.Clear();
            m_examiner_wavemsg_masters = null;
        }

        if (m_phrase_masters != null)
        {
            foreach (KeyValuePair<int, AppPhraseDataMasterData> phrase in m_phrase_masters)
            {
                AppDataUtil.DisposeData(phrase.Value);
            }
            m_phrase_masters.Clear();
            m_phrase_masters = null;
        }

        // Releases the response's unit objects and arrays. Scalar fields such as quest_id and type
        // stay on the static response.
        m_quest_response.Dispose();

        m_wave_index = 0;
        m_process_index = 0;
        m_event_point = 0;
        m_continued = false;
    }

    /// <summary>
    /// 現在のクエストマスターデータを取得する
    /// </summary>
    /// <returns>クエストマスターデータ</returns>
    public static AppQuestMasterData GetQuestMasterData()
    {
        // Queries the master from the response's quest_id once and keeps it until Release. If
        // quest_id changes while a master is cached, the old master is still returned.
        if (m_quest_master == null)
        {
            m_quest_master = AppDataUtil.QueryQuestMasterData(m_quest_response.quest_id);
        }
        return m_quest_master;
    }

    /// <summary>
    /// 指定したクエストのマスターデータを取得する
    /// </summary>
    /// <param name="quest_id">クエストID</param>
	public static void SetQuestMasterData( int quest_id )
	{
		// Acts only when nothing is cached. In that case it also writes quest_id into the
		// response, so GetQuestMasterData and the resume data agree. With a master already cached,
		// the call changes nothing.
		if (m_quest_master == null)
		{
			m_quest_master = AppDataUtil.QueryQuestMasterData( quest_id );

			m_quest_response.quest_id = quest_id;
		}
	}

	/// <summary>
	/// 現在のクエスト章マスターデータを取得する
	/// </summary>
	/// <returns>クエスト章マスターデータ</returns>
	public static AppQuestChMasterData GetQuestChMasterData()
	{
        // Needs the quest master to find the chapter ID, so it goes through GetQuestMasterData and
        // may run that query first.
        if (m_quest_chapter_master == null)
        {
            AppQuestMasterData quest_master = GetQuestMasterData();

            m_quest_chapter_master = AppDataUtil.QueryQuestChMasterData(quest_master.GetQuestChId());
        }
        return m_quest_chapter_master;
    }

    /// <summary>
    /// 現在のウェーブマスターデータを取得する
    /// </summary>
    /// <returns>ウェーブマスターデータ</returns>
    public static System.Collections.Generic.List<AppWaveMasterData> GetWaveMasterData()
    {
        // Builds the list once, either from the wave master table for the quest or, in PvP, by
        // synthesising it with GetWaveMasterListPVP. IsPVP reads the response type, so type, and
        // for PvP the themes and enemy units, must be set before the first call.
        if (m_wave_masters == null)
        {
            if (!IsPVP())
            {
                m_wave_masters = AppDataUtil.QueryWaveMasterDataList(-1, m_quest_response.quest_id);
            }
            else
            {
                m_wave_masters = GetWaveMasterListPVP();    
            }
        }
        return m_wave_masters;
    }

    /// <summary>
    /// 指定したウェーブのマスターデータを取得する
    /// </summary>
    /// <param name="wave_index">ウェーブ番号</param>
    /// <returns>ウェーブマスターデータ</returns>
    public static AppWaveMasterData GetWaveMasterData(int wave_index)
    {
        // Indexes the list directly, so a wave_index outside 0 to Count-1 throws
        // ArgumentOutOfRangeException.
        return GetWaveMasterData()[wave_index];
    }

    /// <summary>
    /// 現在のウェーブのマスターデータを取得する
    /// </summary>
    /// <returns>ウェーブマスターデータ</returns>
    public static AppWaveMasterData GetCurrentWaveMasterData()
    {
        // Uses the current wave index, which SetWaveIndex keeps at or below the last wave.
        return GetWaveMasterData(GetWaveIndex());
    }

    /// <summary>
    /// 現在のウェーブの試験官のマスターデータを取得する
    /// </summary>
    /// <returns>試験官のマスターデータ</returns>
    public static AppExaminerMasterData GetExaminerMasterDataOfCurrentWave()
    {
        // Examiner masters are cached by examiner ID rather than by wave, so waves that share an
        // examiner share one entry.
        int examiner_id = GetCurrentWaveMasterData().GetExaminerId();
        if(m_examiner_masters == null)
        {
            m_examiner_masters = new Dictionary<int, AppExaminerMasterData>();
        }
        if ( !m_examiner_masters.ContainsKey( examiner_id ) )
        {
            m_examiner_masters.Add( examiner_id , AppDataUtil.QueryExaminerMasterData( examiner_id ));
        }
        return m_examiner_masters[examiner_id];    
    }

    /// <summary>
    /// 指定したウェーブの試験官のマスターデータを取得する
    /// </summary>
    /// <param name="wave_index">ウェーブ番号</param>
    /// <returns>試験官のマスターデータ</returns>
    public static AppExaminerMasterData GetExaminerMasterData(int wave_index)
    {
        if (m_examiner_masters == null)
        {
            m_examiner_masters = new Dictionary<int, AppExaminerMasterData>();
        }

        int examiner_id = GetWaveMasterData(wave_index).GetExaminerId();
        if (!m_examiner_masters.ContainsKey(examiner_id))
        {
            m_examiner_masters.Add(examiner_id, AppDataUtil.QueryExaminerMasterData(examiner_id));
        }
        return m_examiner_masters[examiner_id];
    }
    
    /// <summary>
    /// 全ウェーブ分の試験官のマスターデータを取得する
    /// </summary>
    /// <returns>試験官のマスターデータ</returns>
    public static System.Collections.Generic.Dictionary<int, AppExaminerMasterData> GetExaminerMasterData()
    {
        if (m_examiner_masters == null)
        {
            m_examiner_masters = new Dictionary<int, AppExaminerMasterData>();
        }

        // Walks every wave, so the returned dictionary holds an entry for each distinct examiner
        // of the quest. It may also hold examiners cached earlier by ID.
        for ( int i = 0 ; i < GetWaveMasterData().Count ; i++ )
        {
            int examiner_id = GetWaveMasterData()[i].GetExaminerId();
            if ( !m_examiner_masters.ContainsKey( examiner_id ) )
            {
                m_examiner_masters.Add( examiner_id , AppDataUtil.QueryExaminerMasterData( examiner_id ) );
            }
        }
        return m_examiner_masters;
    }

    /// <summary>
    /// 指定した試験官IDの試験官のマスターデータを取得する
    /// </summary>
    /// <returns>試験官のマスターデータ</returns>
    public static AppExaminerMasterData GetExaminerMasterDataFromID(int examiner_id)
    {
        // Uses the same cache as the wave-based lookups, filled directly by ID. Whatever the query
        // returns is stored, including null.
        if (m_examiner_masters == null)
        {
            m_examiner_masters = new Dictionary<int, AppExaminerMasterData>();
        }

        if (!m_examiner_masters.ContainsKey(examiner_id))
        {
            m_examiner_masters.Add(examiner_id, AppDataUtil.QueryExaminerMasterData(examiner_id));
        }
        return m_examiner_masters[examiner_id];
    }

    /// <summary>
    /// 現在のウェーブのオーダーテーマのマスターデータを取得する
    /// </summary>
    /// <returns>オーダーテーマのマスターデータ</returns>
    public static AppCookthemeMasterData GetCookThemeMasterDataOfCurrentWave()
    {
        return GetCookThemeMasterData(GetWaveIndex());
    }

    /// <summary>
    /// 指定したウェーブのオーダーテーマのマスターデータを取得する
    /// </summary>
    /// <param name="wave_index">ウェーブ番号</param>
    /// <returns>オーダーテーマのマスターデータ</returns>
    public static AppCookthemeMasterData GetCookThemeMasterData(int wave_index)
    {
        // Cached by theme ID, so two waves with the same theme share one master row.
        int cook_theme_id = GetWaveMasterData(wave_index).GetCookthemeId();
        if (m_cook_theme_masters == null)
        {
            m_cook_theme_masters = new Dictionary<int, AppCookthemeMasterData>();
        }
        if (!m_cook_theme_masters.ContainsKey(cook_theme_id))
        {
            m_cook_theme_masters.Add(cook_theme_id, AppDataUtil.QueryCookthemeMasterData(cook_theme_id));
        }
        return m_cook_theme_masters[cook_theme_id];
    }

    /// <summary>
    /// 料理ジャンルのマスターデータを取得する
    /// </summary>
    /// <param name="genre_id">ジャンルのマスターデータID</param>
    /// <returns>ジャンルのマスターデータ</returns>
    public static AppDishgenreMasterData GetGenreMasterData(int genre_id)
    {
        // Creates the cache on first use and queries each genre once. The query result is stored
        // as returned, so a null result is also cached and returned on later calls.
        if (m_genre_masters == null)
        {
            m_genre_masters = new Dictionary<int, AppDishgenreMasterData>();
        }
        if (!m_genre_masters.ContainsKey(genre_id))
        {
            m_genre_masters.Add(genre_id, AppDataUtil.QueryDishgenreMasterData(genre_id));
        }
        return m_genre_masters[genre_id];
    }

    /// <summary>
    /// 料理のマスターデータを取得する
    /// </summary>
    /// <param name="dish_id">料理のマスターデータID</param>
    /// <returns>料理のマスターデータ</returns>
    public static AppDishMasterData GetDishMasterData(int dish_id)
    {
        // Same lazy cache as the genre lookup, keyed by dish ID and kept until Release.
        if (m_dish_masters == null)
        {
            m_dish_masters = new Dictionary<int, AppDishMasterData>();
        }
        if (!m_dish_masters.ContainsKey(dish_id))
        {
            m_dish_masters.Add(dish_id, AppDataUtil.QueryDishMasterData(dish_id));
        }
        return m_dish_masters[dish_id];
    }

    /// <summary>
    /// 食材のマスターデータを取得する
    /// </summary>
    /// <param name="food_id">食材のマスターデータID</param>
    /// <returns>食材のマスターデータ</returns>
    public static AppFoodMasterData GetFoodMasterData(int food_id)
    {
        // Same lazy cache, keyed by food ID.
        if (m_food_masters == null)
        {
            m_food_masters = new Dictionary<int, AppFoodMasterData>();
        }
        if (!m_food_masters.ContainsKey(food_id))
        {
            m_food_masters.Add(food_id, AppDataUtil.QueryFoodMasterData(food_id));
        }
        return m_food_masters[food_id];
    }

    /// <summary>
    /// Actorのマスターデータを取得する
    /// </summary>
    /// <param name="actor_id">Actorのマスターデータの疑似キー</param>
    /// <returns>Actorのマスターデータ</returns>
    public static AppActorMasterData GetActorMasterData(int actor_id)
    {
        // Same lazy cache, keyed by actor ID. GetActorIdInWave resolves actor IDs through the unit
        // data rather than through this cache.
        if (m_actor_masters == null)
        {
            m_actor_masters = new Dictionary<int, AppActorMasterData>();
        }
        if (!m_actor_masters.ContainsKey(actor_id))
        {
            m_actor_masters.Add(actor_id, AppDataUtil.QueryActorMasterData(actor_id));
        }
        return m_actor_masters[actor_id];
    }

    /// <summary>
    /// ユニットウェーブメッセージマスターデータを取得する
    /// </summary>
    /// <param name="unit_id">ユニットID</param>
    /// <returns></returns>
    public static AppWavemsgMasterData GetUnitWavemsgMasterData(int unit_id)
    {
        // The message master comes from the unit master's own query, so this may first load and
        // cache the unit master through GetUnitMasterData.
        if (m_unit_wavemsg_masters == null)
        {
            m_unit_wavemsg_masters = new Dictionary<int, AppWavemsgMasterData>();
        }
        if (!m_unit_wavemsg_masters.ContainsKey(unit_id))
        {
            AppUnitMasterData unit_master = GetUnitMasterData(unit_id);
            m_unit_wavemsg_masters.Add(unit_id, unit_master.QueryWavemsgMasterData());
        }
        return m_unit_wavemsg_masters[unit_id];
    }

    /// <summary>
    /// 試験官ウェーブメッセージマスターデータを取得する
    /// </summary>
    /// <param name="examiner_id">試験官ID</param>
    /// <returns></returns>
    public static AppWavemsgMasterData GetExaminerWavemsgMasterData(int examiner_id)
    {
        // The message master comes from the examiner master, which GetExaminerMasterDataFromID may
        // query and cache first.
        if (m_examiner_wavemsg_masters == null)
        {
            m_examiner_wavemsg_masters = new Dictionary<int, AppWavemsgMasterData>();
        }
        if (!m_examiner_wavemsg_masters.ContainsKey(examiner_id))
        {
            AppExaminerMasterData examiner_master = GetExaminerMasterDataFromID(examiner_id);
            m_examiner_wavemsg_masters.Add(examiner_id, examiner_master.QueryWavemsgMasterData());
        }
        return m_examiner_wavemsg_masters[examiner_id];
    }

    /// <summary>
    /// フレーズ情報マスターデータを取得する
    /// </summary>
    /// <param name="phrase_id">フレーズ情報ID</param>
    /// <returns></returns>
    public static AppPhraseDataMasterData GetPhraseMasterData(int phrase_id)
    {
        // Same lazy cache, keyed by phrase data ID.
        if (m_phrase_masters == null)
        {
            m_phrase_masters = new Dictionary<int, AppPhraseDataMasterData>();
        }
        if (!m_phrase_masters.ContainsKey(phrase_id))
        {
            m_phrase_masters.Add(phrase_id, AppDataUtil.QueryPhraseDataMasterData(phrase_id));
        }
        return m_phrase_masters[phrase_id];
    }

    /// <summary>
    /// ユニットのマスターデータを取得する
    /// </summary>
    /// <param name="unit_id">ユニットのマスターデータの疑似キー</param>
    /// <returns>ユニットのマスターデータ</returns>
    public static AppUnitMasterData GetUnitMasterData(int unit_id)
    {
        // Unit masters can also be seeded by SetUnitMasterData. An ID seeded that way is returned
        // without a query.
        if ( m_unit_masters == null )
        {
            m_unit_masters = new Dictionary<int, AppUnitMasterData>();
        }
        if ( !m_unit_masters.ContainsKey( unit_id ) )
        {
            m_unit_masters.Add( unit_id, AppDataUtil.QueryUnitMasterData( unit_id ) );
        }
        return m_unit_masters[unit_id];
    }

    /// <summary>
    /// Seeds the cache with a master obtained elsewhere. An existing entry for the ID wins and the
    /// passed master is not stored, so in that case it stays with the caller.
    /// </summary>
    public static void SetUnitMasterData(int unit_id, AppUnitMasterData master)
    {
        if ( m_unit_masters == null )
        {
            m_unit_masters = new Dictionary<int, AppUnitMasterData>();
        }
        if (!m_unit_masters.ContainsKey(unit_id))
        {
            m_unit_masters.Add(unit_id, master);
        }
    }

    /// <summary>
    /// Checks the cache only and never queries. Returns false before any unit master has been
    /// cached.
    /// </summary>
    public static bool IsExistUnitMasterData(int unit_id)
    {
        if ( m_unit_masters == null )
        {
            return false;
        }
        return m_unit_masters.ContainsKey(unit_id);
    }

    /// <summary>
    /// 能力のマスターデータを取得する
    /// </summary>
    /// <param name="ability_id">能力のマスターデータの疑似キー</param>
    /// <returns>能力のマスターデータ</returns>
    public static AppAbilityMasterData GetAbilityMasterData(int ability_id)
    {
        // Same lazy cache as units, keyed by ability ID. It can be seeded through
        // SetAbilityMasterData.
        if (m_ability_masters == null)
        {
            m_ability_masters = new Dictionary<int, AppAbilityMasterData>();
        }
        if (!m_ability_masters.ContainsKey(ability_id))
        {
            m_ability_masters.Add(ability_id, AppDataUtil.QueryAbilityMasterData(ability_id));
        }
        return m_ability_masters[ability_id];
    }

    /// <summary>
    /// Stores the given master only when the ID is not cached yet. An earlier entry is kept.
    /// </summary>
    public static void SetAbilityMasterData(int ability_id, AppAbilityMasterData master)
    {
        if (m_ability_masters == null)
        {
            m_ability_masters = new Dictionary<int, AppAbilityMasterData>();
        }
        if (!m_ability_masters.ContainsKey(ability_id))
        {
            m_ability_masters.Add(ability_id, master);
        }
    }

    /// <summary>
    /// Reports whether the cache holds the ID, without querying.
    /// </summary>
    public static bool IsExistAbilityMasterData(int ability_id)
    {
        if ( m_ability_masters == null )
        {
            return false;
        }
        return m_ability_masters.ContainsKey(ability_id);
    }

    /// <summary>
    /// アイテムのマスターデータを取得する
    /// </summary>
    /// <param name="item_id">アイテムのマスターデータの疑似キー</param>
    /// <returns>アイテムのマスターデータ</returns>
    public static AppItemMasterData GetItemMasterData(int item_id)
    {
        // Same lazy cache, keyed by item ID.
        if (m_item_masters == null)
        {
            m_item_masters = new Dictionary<int, AppItemMasterData>();
        }
        if (!m_item_masters.ContainsKey(item_id))
        {
            m_item_masters.Add(item_id, AppDataUtil.QueryItemMasterData(item_id));
        }
        return m_item_masters[item_id];
    }

    /// <summary>
    /// 欠片のマスターデータを取得する
    /// </summary>
    /// <param name="piece_id">欠片のマスターデータの疑似キー</param>
    /// <returns>欠片のマスターデータ</returns>
    public static AppPieceMasterData GetPieceMasterData(int piece_id)
    {
        // Same lazy cache, keyed by piece ID. It can be seeded through SetPieceMasterData.
        if (m_piece_masters == null)
        {
            m_piece_masters = new Dictionary<int, AppPieceMasterData>();
        }
        if (!m_piece_masters.ContainsKey(piece_id))
        {
            m_piece_masters.Add(piece_id, AppDataUtil.QueryPieceMasterData(piece_id));
        }
        return m_piece_masters[piece_id];
    }

    /// <summary>
    /// Stores the given piece master only when that ID is absent, leaving any earlier entry in
    /// place.
    /// </summary>
    public static void SetPieceMasterData(int piece_id, AppPieceMasterData master)
    {
        if (m_piece_masters == null)
        {
            m_piece_masters = new Dictionary<int, AppPieceMasterData>();
        }
        if (!m_piece_masters.ContainsKey(piece_id))
        {
            m_piece_masters.Add(piece_id, master);
        }
    }

    /// <summary>
    /// ユニット別料理のマスターデータを取得する
    /// </summary>
    /// <param name="unit_id">ユニットデータの疑似キー</param>
    /// <param name="cooktheme_id">オーダーデータの疑似キー</param>
    /// <returns>ユニット別料理データ</returns>
    public static AppUnitDishMasterData GetUnitDishMasterData(int unit_id, int cooktheme_id)
    {
        // Two-level cache keyed by unit and then theme. Only the first row of the query result is
        // kept for each pair.
        if ( m_unit_dish_masters == null )
        {
            m_unit_dish_masters = new Dictionary<int, Dictionary<int, AppUnitDishMasterData>>();
        }
        if ( !m_unit_dish_masters.ContainsKey( unit_id ) )
        {
            m_unit_dish_masters.Add(unit_id, new Dictionary<int, AppUnitDishMasterData>());
        }
        if (!m_unit_dish_masters[unit_id].ContainsKey(cooktheme_id))
        {
            List<AppUnitDishMasterData> unitdish_list = AppDataUtil.QueryUnitDishMasterDataList(-1 , unit_id, cooktheme_id);
            // When the query yields no rows, nothing is stored for the pair, and the indexer below
            // then throws KeyNotFoundException.
            if ( unitdish_list != null && unitdish_list.Count > 0 )
            {
                m_unit_dish_masters[unit_id].Add( cooktheme_id, unitdish_list[0]);
            }
        }
        return m_unit_dish_masters[unit_id][cooktheme_id];
    }

    /// <summary>
    /// 現在のウェーブがひとつ前のウェーブと試験官が同一かを返す
    /// </summary>
    /// <returns>真偽値</returns>
    public static bool IsBeforeSameExaminer()
    {
        // Wave 0 has no predecessor and returns false. The method reads m_wave_masters directly,
        // so the list must already have been loaded through GetWaveMasterData.
        if (GetWaveIndex() != 0)
        {
            if (m_wave_masters[GetWaveIndex() - 1].GetExaminerId() == GetCurrentWaveMasterData().GetExaminerId())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 選択キャラクター番号を取得する
    /// </summary>
    /// <returns>選択キャラクター番号</returns>
    public static int GetSelectUnitIndex()
    {
        return m_selet_unit_index;
    }

    /// <summary>
    /// 選択キャラクターを設定する
    /// </summary>
    /// <param name="index">選択キャラクター番号</param>
    public static void SetSelectUnitIndex(int index)
    {
        m_selet_unit_index = index;
    }

    /// <summary>
    /// ウェーブ番目を取得する
    /// </summary>
    /// <returns>ウェーブ番目</returns>
    public static int GetWaveIndex()
    {
        return m_wave_index;
    }

    /// <summary>
    /// ウェーブ番目を設定する
    /// </summary>
    /// <param name="wave">ウェーブ番目</param>
    public static void SetWaveIndex(int wave)
    {
        // Values past the last wave are pulled back to it. With 3 waves, setting 5 gives 2.
        // Negative values are stored as given.
        m_wave_index = wave;

        if (m_wave_index >= GetLastWaveIndex())
        {
            m_wave_index = GetLastWaveIndex();
        }
    }

    /// <summary>
    /// 次のウェーブにする
    /// </summary>
    public static void NextWaveIndex()
    {
        // Advancing the wave also restarts the process index at 0. At the last wave, SetWaveIndex
        // keeps the index in place.
        SetWaveIndex(GetWaveIndex() + 1);
        SetProcessIndex(0);
    }

    /// <summary>
    /// 最後のウェーブ番目を取得する
    /// </summary>
    /// <returns>最後のウェーブ番目</returns>
    public static int GetLastWaveIndex()
    {
        // Count minus one, so a single-wave quest has last index 0, which IsCoopBattle uses to
        // detect cooperative play.
        return GetWaveMasterData().Count - 1;
    }

    /// <summary>
    /// 現在のウェーブ番目が最後かどうか
    /// </summary>
    /// <returns>真偽値</returns>
    public static bool IsLastWaveIndex()
    {
        return GetWaveIndex() == GetLastWaveIndex();
    }

    /// <summary>
    /// プロセス番目を取得する
    /// </summary>
    /// <returns>プロセス番目</returns>
    public static int GetProcessIndex()
    {
        return m_process_index;
    }

    /// <summary>
    /// プロセス番目を設定する
    /// </summary>
    /// <param name="process">プロセス番目</param>
    public static void SetProcessIndex(int process)
    {
        // Clamped to GetLastProcessIndex, which returns the phrase count, so the index can reach
        // one past the final phrase. With 4 phrases, any value of 4 or more becomes 4.
        m_process_index = process;

        if ( m_process_index >= GetLastProcessIndex() )
        {
            m_process_index = GetLastProcessIndex();
        }
    }

    /// <summary>
    /// 次のプロセスにする
    /// </summary>
    public static void NextProcessIndex()
    {
        SetProcessIndex(GetProcessIndex() + 1);
    }

    /// <summary>
    /// 最後のプロセス番目を取得する
    /// </summary>
    /// <returns>最後のプロセス番目</returns>
    public static int GetLastProcessIndex()
    {
        // Returns 0 before a unit controller exists, so SetProcessIndex clamps every value to 0 at
        // that stage.
        if ( AppBattleObject.GetUnitController() == null )
        {
            return 0;
        }

        int cooktheme_id = GetCookThemeMasterDataOfCurrentWave().GetId();
        // The result is the number of phrases for the main unit in the current wave and theme, not
        // the position of the final phrase.
        AppBattleRackPhraseGenerator.stPhraseWorkData[] phrase_data = AppBattleObject.GetRackGenerator().GetPhraseData(AppBattleObject.GetUnitController().GetMainUnit() , cooktheme_id , GetWaveIndex());

        return phrase_data.Length;
    }

    /// <summary>
    /// 現在のプロセス番目が最後かどうか
    /// </summary>
    /// <returns>真偽値</returns>
    public static bool IsLastProcessIndex()
    {
        // True once the process index has reached the phrase count, the same value SetProcessIndex
        // clamps to.
        int last_process_index = GetLastProcessIndex();

        return (GetProcessIndex() == last_process_index);
    }

    /// <summary>
    /// ウェーブの勝利数を取得する
    /// </summary>
    /// <returns>ウェーブの勝利数</returns>
    public static int GetWaveWinCount()
    {
        // Counts wave entries whose win flag is set and skips entries without a process list.
        // m_battle_data must already exist, since there is no null check.
        int count = 0;
        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            if (battle.Value.process == null)
            {
                continue;
            }
            if (battle.Value.win == true)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// ウェーブの敗北数を取得する
    /// </summary>
    /// <returns>ウェーブの敗北数</returns>
    private static int GetWavLoseCount()
    {
        // Mirror of GetWaveWinCount that counts entries whose win flag is false. IsBattleLose
        // compares the result with BATTLE_LOSE_COUNT.
        int count = 0;
        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            if (battle.Value.process == null)
            {
                continue;
            }
            if (battle.Value.win == false)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// バトルの敗北しているか
    /// </summary>
    /// <returns>真偽値</returns>
    public static bool IsBattleLose()
    {
        // A cooperative battle has one shared wave entry, so its win flag alone decides the
        // result. Other battles are lost once BATTLE_LOSE_COUNT waves are lost.
        if ( IsCoopBattle() && m_battle_data != null )
        {
            // Needs the cooperative entry to exist. The indexer throws KeyNotFoundException if no
            // writer has created it yet.
            bool unit_result = m_battle_data[BATTLE_COOP_WAVE_INDEX].win;
            return ( unit_result == false );
        }

        return GetWavLoseCount() >= BATTLE_LOSE_COUNT;
    }

    /// <summary>
    /// 前回のウェーブのスコアを取得する
    /// </summary>
    /// <returns>前回のウェーブのスコア</returns>
    public static int GetContinuePreviousScore(int wave_index)
    {
      // Waves beyond the list length give 0. With saved scores [0, 800], wave 1 gives 800 and wave
      // 3 gives 0.
      return (m_continue_previous_scores.GetCount() <= wave_index) ? 0 : m_continue_previous_scores[wave_index];
    }

    /// <summary>
    /// 前回のウェーブのスコアを設定する
    /// </summary>
    /// <param name="wave_index">ウェーブ番目</param>
    /// <param name="score">スコア</param>
    private static void SetContinuePreviousScore(int wave_index, int score)
    {
        // Pads with zeros until wave_index is a valid position. For wave 2 on an empty list, three
        // zeros are added before the write.
        while (true)
        {
          if (m_continue_previous_scores.GetCount() > wave_index)
          {
            break;
          }
          m_continue_previous_scores.Add(0);
        }

        // In cooperative battles only three quarters of the score carries over. For example, 1000
        // is stored as MathfScore(750).
        if ( IsCoopBattle() )
        {
            // 0.75倍して小数点切り捨て
            m_continue_previous_scores[wave_index] = AppBattleRule.MathfScore(score * 0.75f);
        }
        else
        {
            m_continue_previous_scores[wave_index] = score;
        }
    }

    /// <summary>
    /// コンティニューされたか
    /// </summary>
    /// <returns>真偽値</returns>
    public static bool IsContinued()
    {
      return m_continued;
    }

    public static bool IsContinueCurrentWave()
    {
        // True when the saved pre-continue score for the current wave is positive. That holds
        // after OnContinue has run on a wave whose score was above 0.
        bool ret = false;
        int wave_index = AppBattleData.GetWaveIndex();
        if (m_continue_previous_scores != null)
        {
            if (m_continue_previous_scores.GetCount() > wave_index && m_continue_previous_scores[wave_index] > 0)
            {
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// クリアランクを取得する
    /// </summary>
    /// <returns>クリアランク</returns>
    public static AppDataConst.eClearRank GetClearRank()
    {
        // Starts at C. The thresholds come from the quest master and are tested in list order, so
        // the first threshold met decides the rank.
        AppDataConst.eClearRank clear_rank = AppDataConst.eClearRank.C;

        // 優 / 合計（優、良、ミス）の％ を算出
        AppBattleData.stInputInfo sum_input = GetTotalInputCountInGame();

        // Share of Excellent taps among all taps, in percent, passed through MathfClearRank. For
        // example, 30 Excellent, 15 Good and 5 Miss give 60.
        int result = AppBattleRule.MathfClearRank(((float)sum_input.excellent / (float)(sum_input.miss + sum_input.good + sum_input.excellent)) * 100.0f);
        {
            List<int> result_conds = GetQuestMasterData().GetResCondVals();

            // With thresholds [90, 70, 50, 0], a result of 60 fails positions 0 and 1 and meets
            // position 2, giving B. A threshold met at position 4 or later matches no case, so the
            // rank stays C.
            for (int i = 0; i < result_conds.Count; i++)
            {
                if (result >= result_conds[i])
                {
                    switch (i)
                    {
                        case 0:
                            {
                                clear_rank = AppDataConst.eClearRank.S;
                                break;
                            }
                        case 1:
                            {
                                clear_rank = AppDataConst.eClearRank.A;
                                break;
                            }
                        case 2:
                            {
                                clear_rank = AppDataConst.eClearRank.B;
                                break;
                            }
                        case 3:
                            {
                                clear_rank = AppDataConst.eClearRank.C;
                                break;
                            }
                    }
                    break;
                }
            }
        }

        return clear_rank;
    }

    /// <summary>
    /// ユーザークエストIDを取得する
    /// </summary>
    /// <returns>ユーザークエストID</returns>
    public static long GetUserQuestId()
    {
        return m_quest_response.user_quest_id;
    }

    /// <summary>
    /// ユーザーバトル管理IDを取得する
    /// </summary>
    /// <returns>ユーザーバトル管理ID</returns>
    public static long GetUserBattleManagementId()
    {
        return m_quest_response.user_battle_management_id;
    }
    
    /// <summary>
    /// 対戦相手ユーザーIDを取得
    /// </summary>
    /// <returns></returns>
    public static long GetOpponentsUserId()
    {
        return m_quest_response.opponents_user_id;
    }

    /// <summary>
    /// ドロップしたユニットのリストを取得する
    /// </summary>
    /// <returns>ドロップしたユニットのリスト</returns>
    public static aeList<int> GetDropUnitList()
    {
        // Returns a new list of distinct unit IDs with a positive count. The caller owns the
        // returned aeList and an empty list means no unit drop.
        aeList<int> drop_list = new aeList<int>(32);
        if (m_quest_response.drop_units != null)
        {
            for (int i = 0; i < m_quest_response.drop_units.Length; i++)
            {
                if (m_quest_response.drop_units[i].count <= 0)
                {
                    continue;
                }
                if (drop_list.Contains(m_quest_response.drop_units[i].index))
                {
                    continue;
                }
                drop_list.Add(m_quest_response.drop_units[i].index);
            }
        }
        return drop_list;
    }

    /// <summary>
    /// ドロップした能力のリストを取得する
    /// </summary>
    /// <returns>ドロップした能力のリスト</returns>
    public static aeList<int> GetDropAbilityList()
    {
        // Same as GetDropUnitList but over ability drops. Duplicate IDs and non-positive counts
        // are skipped.
        aeList<int> drop_list = new aeList<int>(32);
        if (m_quest_response.drop_abilities != null)
        {
            for (int i = 0; i < m_quest_response.drop_abilities.Length; i++)
            {
                if (m_quest_response.drop_abilities[i].count <= 0)
                {
                    continue;
                }
                if (drop_list.Contains(m_quest_response.drop_abilities[i].index))
                {
                    continue;
                }
                drop_list.Add(m_quest_response.drop_abilities[i].index);
            }
        }
        return drop_list;
    }

    /// <summary>
    /// ドロップ結果を取得する
    /// </summary>
    /// <returns>ドロップ結果</returns>
    public static string[] GetDropResult()
    {
        // Returns the response array itself rather than a copy, so callers see later changes and
        // must not modify it.
        return m_quest_response.drop_result;
    }

    /// <summary>
    /// 欠片ドロップ結果を取得する
    /// </summary>
    /// <returns>ドロップ結果</returns>
    public static string[] GetPieceResult()
    {
        return m_quest_response.piece_result;
    }

    /// <summary>
    /// ドロップした欠片を取得する
    /// </summary>
    /// <returns>欠片ID（-1の場合はドロップなし）</returns>
    public static int GetDropPieceId()
    {
        // Returns the ID of the first piece entry with a positive count, or -1 when there is no
        // such entry or no piece array.
        int ret = -1;
        if (m_quest_response.drop_pieces != null)
        {
            for (int i = 0; i < m_quest_response.drop_pieces.Length; i++)
            {
                if (m_quest_response.drop_pieces[i].count <= 0)
                {
                    continue;
                }
                ret = m_quest_response.drop_pieces[i].index;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// 使用したデッキIDを取得する
    /// </summary>
    /// <returns>デッキID</returns>
    public static int GetCurrentDeckIndex()
    {
        return m_quest_response.current_deck_index;
    }

    /// <summary>
    /// サポートユニットの情報を取得する
    /// </summary>
    /// <returns>サポートユニットのユーザー情報</returns>
    public static AppUnitUserData GetSupportUnitData()
    {
        // PvP battles have no support unit, so null is returned even if the response holds one.
        if (IsPVP())
        {
            return null;
        }
        return m_quest_response.support_unit_data;
    }

    /// <summary>
    /// サポートユニットがフレンドかを返す
    /// </summary>
    /// <returns>真偽値</returns>
    public static bool IsFriendOfSupportUnit()
    {
        // Compares the stored support type with 1. IsGuestOfSupportUnit and IsEventOfSupportUnit
        // use 2 and 3.
        return (m_quest_response.support_unit_type == 1);
    }

    /// <summary>
    /// サポートユニットがイベントかを返す
    /// </summary>
    /// <returns>真偽値</returns>
    public static bool IsEventOfSupportUnit()
    {
        return (m_quest_response.support_unit_type == 3);
    }

    /// <summary>
    /// サポートユニットがゲストかを返す
    /// </summary>
    /// <returns>真偽値</returns>
    public static bool IsGuestOfSupportUnit()
    {
        return (m_quest_response.support_unit_type == 2);
    }

    /// <summary>
    /// NPCかどうかを返す
    /// NPCは前回までのデータを破棄して0から戦うので0でないとき＝NPC
    /// </summary>
    /// <returns>真偽値</returns>
    public static bool IsNPCOfSupportUnit()
    {
        return ( m_quest_response.npc_flag != 0 );
    }

    public static void CreateEnemyInputPoints()
    {
        // Disposes the previous enemy inputs, then builds one list of judgements per phrase of the
        // enemy's main unit. The lists are keyed 0 to n-1 by process index, the layout
        // GetEnemyInputInfo and RelaseEnemyInputInfo rely on.
        RelaseEnemyInputInfo();

        m_enemy_input_info = new Dictionary<int, aeList<int>>();

        AppBattleRackPhraseGenerator.stPhraseWorkData[] phrase_data = AppBattleObject.GetRackGenerator().GetPhraseData(AppBattleObject.GetEnemyUnitController().GetMainUnit(), GetCookThemeMasterDataOfCurrentWave().GetId(), GetWaveIndex());

        for (int i = 0; i < phrase_data.Length; i++)
        {
            m_enemy_input_info.Add(i, GetEnemyPoint(phrase_data, i));
        }
    }

    /// <summary>
    /// Generates the enemy's results for one process as values 0 (miss), 1 (good) and 2
    /// (excellent), which index tmp. A first pass gives the longest lines a run of forced
    /// successes. A second pass fills the rest by weighted draws from the counts still left.
    /// </summary>
    private static aeList<int> GetEnemyPoint(AppBattleRackPhraseGenerator.stPhraseWorkData[] data, int process_index)
    {
        int total_count = 0;
        int line_num = 0;

        // total_count is the number of markers across all lines of the process. It sizes the
        // result and is the base for the percentage rolls.
        for (int i = 0; i < data[process_index].lines.Length; ++i)
        {
            total_count += data[process_index].lines[i].markers.Length;
        }

        aeList<int> point = new aeList<int>(total_count);

        // Each count is ceil(roll × markers / 100), with the roll drawn between the turn's minimum
        // and maximum. For 20 markers, a Good roll of 30 gives 6 and an Excellent roll of 50 gives
        // 10, leaving 4 misses.
        int[] tmp = new int[3];

        // 良
        tmp[1] = Mathf.CeilToInt(m_rand.Next(GetCurrentWaveMasterData().GetTurnList()[process_index].GetEnemyUnitGoodMin(), GetCurrentWaveMasterData().GetTurnList()[process_index].GetEnemyUnitGoodMax()) * total_count / 100.0f);
        // 優
        tmp[2] = Mathf.CeilToInt(m_rand.Next(GetCurrentWaveMasterData().GetTurnList()[process_index].GetEnemyUnitExcelMin(), GetCurrentWaveMasterData().GetTurnList()[process_index].GetEnemyUnitExcelMax()) * total_count / 100.0f);
        // 可能数より上にしない
        if (tmp[2] > total_count)
        {
            tmp[2] = total_count;
        }
        // Excellent is first capped at the marker count, then Good is cut so both fit. With 20
        // markers, 15 Excellent and 8 Good, Good drops to 5 and Miss becomes 0.
        if ((tmp[2] + tmp[1]) > total_count)
        {
            tmp[1] = total_count - tmp[2];
        }

        // ミス
        tmp[0] = total_count - tmp[2] - tmp[1];

        // Number of taps forced to be successes. They draw from the highest category still
        // available, Excellent first, then Good, then Miss.
        int success_num = GetCurrentWaveMasterData().GetTurnList()[process_index].GetEnemyUnitSuccessNum();
        line_num = 0;

        // Original line indices ordered from most to fewest markers, so the forced successes land
        // on the longest lines first.
        int[] rack_data_sorted = GetEnemyRackDataSort(data, process_index);

        for (int i = 0; i < data[process_index].lines.Length; i++)
        {
            if (success_num <= 0)
            {
                break;
            }
            int success_start = 0;
            // 1列当たり何回押すか抽選して大きい列から詰める
            if (data[process_index].lines[rack_data_sorted[i]].markers.Length > success_num)
            {
                // Moves where the forced run starts inside a long line. With 10 markers, 4 misses
                // and 3 forced successes, the range is 10-4-2-1=3 and the start is drawn from 1 up
                // to that range. A range of 0 or less starts the run at marker 0.
                int success_range = data[process_index].lines[rack_data_sorted[i]].markers.Length - tmp[0] - (success_num - 1) - 1;
                if (success_range > 0)
                {
                    success_start = (int)m_rand.Next(1u, (uint)success_range);
                }
            }
            for (int j = success_start; j < data[process_index].lines[rack_data_sorted[i]].markers.Length; j++)
            {
                if (success_num <= 0)
                {
                    break;
                }

                // Walks categories from Excellent down to Miss, so forced successes use up the
                // Excellent count before Good.
                for (int k = 2; k >= 0; k--)
                {
                    if (tmp[k] > 0)
                    {
                        point.Add(k);
                        tmp[k]--;
                        success_num--;
                        break;
                    }
                }
            }
            line_num += data[process_index].lines[rack_data_sorted[i]].markers.Length;
        }

        line_num = 0;

        // Second pass over the same sorted lines. Each marker without a success code yet draws a
        // category weighted by how many of each category remain.
        for (int i = 0; i < rack_data_sorted.Length; i++)
        {
            for (int j = 0; j < data[process_index].lines[rack_data_sorted[i]].markers.Length; j++)
            {
                if (point.GetCount() > j + line_num && point[j + line_num] != 0)
                {
                    continue;
                }

                // Cumulative pick over the remaining counts. With {2,1,3} and a draw of 2, Miss
                // covers 0 to 1 so the pick moves on, and Good covers 2, so 1 is added and Good's
                // remaining count drops.
                int lot = (int)m_rand.Next((uint)(tmp[0] + tmp[1] + tmp[2]));
                int add = 0;

                for (int k = 0; k < tmp.Length; k++)
                {
                    if (lot < (tmp[k] + add) && tmp[k] > 0)
                    {
                        tmp[k]--;
                        point.Add(k);
                        break;
                    }
                    add += tmp[k];
                }
            }
            line_num += data[process_index].lines[rack_data_sorted[i]].markers.Length;
        }
        return point;
    }

    public static void RelaseEnemyInputInfo()
    {
        // Disposes lists by key 0 to Count-1, which relies on the keys being contiguous from 0, as
        // CreateEnemyInputPoints and the resume loader write them.
        if (AppBattleData.m_enemy_input_info != null)
        {
            for (int i = 0; i < AppBattleData.m_enemy_input_info.Count; ++i)
            {
                AppBattleData.m_enemy_input_info[i].Dispose();
                AppBattleData.m_enemy_input_info[i] = null;
            }

            AppBattleData.m_enemy_input_info = null;
        }        
    }

    public static int[] GetEnemyInputInfo()
    {
        if(m_enemy_input_info == null)
        {
            return null;
        }
        // Returns an array copy for the current process. That key must exist, so
        // CreateEnemyInputPoints or a resume load must already have run for this wave.
        return m_enemy_input_info[GetProcessIndex()].ToArray();
    }

    private static int[] GetEnemyRackDataSort(AppBattleRackPhraseGenerator.stPhraseWorkData[] data, int process_index)
    {
        // result[i] becomes the original index of the i-th longest line. Every slot starts at -1
        // before the sorted lines are matched back to their positions.
        int[] result = new int[data[process_index].lines.Length];

        aeList<AppBattleRackPhraseGenerator.LineData> list = new aeList<AppBattleRackPhraseGenerator.LineData>(32);

        for (int i = 0; i < data[process_index].lines.Length; i++)
        {
            list.Add(data[process_index].lines[i]);
            result[i] = -1;
        }

        list.Sort(RackDataSort);
        AppBattleRackPhraseGenerator.LineData[] sorted_data = list.ToArray();
        for (int i = 0; i < sorted_data.Length; i++)
        {
            for (int j = 0; j < data[process_index].lines.Length; j++)
            {
                if (list[i] == data[process_index].lines[j] && result[i] == -1)
                {
                    result[i] = j;
                    break;
                }
            }

        }

        return result;
    }

    private static int RackDataSort(AppBattleRackPhraseGenerator.LineData a, AppBattleRackPhraseGenerator.LineData b)
    {
        // Orders by marker count, descending. A line with more markers sorts before one with
        // fewer, and equal lengths compare as 0.
        if (a.markers.Length < b.markers.Length)
        {
            return 1;
        }
        else if (a.markers.Length > b.markers.Length)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// プレイヤーのフレーズ入力情報の取得
    /// </summary>
    /// <returns></returns>
    public static AppBattleRackPhrase.SuspendData GetPlayerPhraseData()
    {
        return m_player_phrase_data;
    }

    /// <summary>
    /// プレイヤーのフレーズ入力情報の作成
    /// </summary>
    public static void CreatePlayerPhraseData()
    {
        //被り防止
        if (m_player_phrase_data == null)
        {
            m_player_phrase_data = new AppBattleRackPhrase.SuspendData();
        }
    }

    /// <summary>
    /// プレイヤーのフレーズ入力情報の破棄
    /// </summary>
    public static void ReleasePlayerPhraseData()
    {
        if (m_player_phrase_data != null)
        {
            m_player_phrase_data.Dispose();
            m_player_phrase_data = null;
        }
    }

    /// <summary>
    /// フレーズ情報の登録
    /// </summary>
    public static void RegistPhraseData()
    {
        // Ensures both holders exist, then lets each phrase controller fill its suspend data
        // through ref. Passing by ref also lets a controller replace the object.
        CreatePlayerPhraseData();
        CreateEnemyPhraseData();

        AppBattleObject.GetRackPhraseControllerForEnemy().CreateSuspendData(ref m_enemy_phrase_data);
        AppBattleObject.GetRackPhraseController().CreateSuspendData(ref m_player_phrase_data);
    }

    /// <summary>
    /// 敵のフレーズ入力情報の取得
    /// </summary>
    /// <returns></returns>
    public static AppBattleRackPhrase.SuspendData GetEnemyPhraseData()
    {
        return m_enemy_phrase_data;
    }

    /// <summary>
    /// 敵のフレーズ入力情報の作成
    /// </summary>
    public static void CreateEnemyPhraseData()
    {
        //被り防止
        if (m_enemy_phrase_data == null)
        {
            m_enemy_phrase_data = new AppBattleRackPhrase.SuspendData();
        }
    }

    /// <summary>
    /// 敵のフレーズ入力情報の破棄
    /// </summary>
    public static void ReleaseEnemyPhraseData()
    {
        if (m_enemy_phrase_data != null)
        {
            m_enemy_phrase_data.Dispose();
            m_enemy_phrase_data = null;
        }
    }

    /// <summary>
    /// Disposes each list and empties the dictionary but leaves the dictionary allocated, so
    /// Regist* can reuse it.
    /// </summary>
    private static void ClearSkillData(ref Dictionary<int, aeList<AppSkillBehaviorBase.stSuspendData>> dictionary)
    {
        if ( dictionary != null )
        {
            foreach ( KeyValuePair<int , aeList < AppSkillBehaviorBase.stSuspendData >> data in dictionary )
            {
                data.Value.Dispose();
            }
            dictionary.Clear();
        }
    }

    /// <summary>
    /// プレイヤーのスキルレジュームデータの生成
    /// </summary>
    public static void CreatePlayerSkillData()
    {
        //被り防止
        if (m_player_skill_info == null)
        {
            m_player_skill_info = new Dictionary<int, aeList<AppSkillBehaviorBase.stSuspendData>>();
        }
    }

    /// <summary>
    /// プレイヤーのスキルレジュームデータの破棄
    /// </summary>
    public static void ReleasePlayerSkillData()
    {
        // Clears first so the lists are disposed, then drops the dictionary so the next Create
        // call allocates a fresh one.
        ClearSkillData(ref m_player_skill_info);
        m_player_skill_info = null;
    }

    /// <summary>
    /// For each unit index not already present, stores the unit's invoked-skill suspend list when
    /// it holds at least one entry. Units without entries get no key. A null controller leaves the
    /// dictionary untouched.
    /// </summary>
    private static void RegistSkillData(ref Dictionary<int, aeList < AppSkillBehaviorBase.stSuspendData >> dictionary , AppBattleUnitController controller)
    {
        if ( controller == null )
        {
            return;
        }

        for ( int i = 0 ; i < controller.GetUnitCount() ; i++ )
        {
            if (dictionary.ContainsKey(i) == false)
            {
                AppBattleUnit unit = controller.GetUnit(i);

                if ( unit != null )
                {
                    aeList < AppSkillBehaviorBase.stSuspendData > data = unit.GetInvokeSkillSuspendData();

                    if ( data != null && data.GetCount() > 0 )
                    {
                        dictionary.Add(i, unit.GetInvokeSkillSuspendData());
                    }
                }
            }
        }
    }

    /// <summary>
    /// プレイヤーのスキルレジュームデータの登録
    /// </summary>
    public static void RegistPlayerSkillData()
    {
        // Clears before collecting, so the dictionary reflects only the player units' current
        // skill state.
        CreatePlayerSkillData();
        ClearSkillData(ref m_player_skill_info);

        RegistSkillData(ref m_player_skill_info, AppBattleObject.GetUnitController());
    }

    /// <summary>
    /// 敵のスキルレジュームデータの生成
    /// </summary>
    public static void CreateEnemySkillData()
    {
        //被り防止
        if (m_enemy_skill_info == null)
        {
            m_enemy_skill_info = new Dictionary<int, aeList<AppSkillBehaviorBase.stSuspendData>>();
        }
    }

    /// <summary>
    /// 敵のスキルレジュームデータの破棄
    /// </summary>
    public static void ReleaseEnemySkillData()
    {
        ClearSkillData(ref m_enemy_skill_info);
        m_enemy_skill_info = null;
    }

    /// <summary>
    /// 敵のスキルレジュームデータの登録
    /// </summary>
    public static void RegistEnemySkillData()
    {
        CreateEnemySkillData();
        ClearSkillData(ref m_enemy_skill_info);
        
        RegistSkillData(ref m_enemy_skill_info, AppBattleObject.GetEnemyUnitController());
    }

    //--------------------------------------------------------------------
    // ドロップ
    //--------------------------------------------------------------------

    /// <summary>
    /// ドロップアイテムを設定する
    /// </summary>
    public static void SetQuestGetItems()
    {
        // Coin comes straight from the response's gold. The event point is drawn between the quest
        // master's minimum and maximum.
        AppQuestMasterData quest_master = GetQuestMasterData();

        int coin = m_quest_response.gold;

        // Range is called with floats and the result is cast to int, so a draw of 12.7 becomes 12.
        m_event_point = (int)m_rand.Range((float)quest_master.GetResEventPtMin(), (float)quest_master.GetResEventPtMax());

        m_quest_drop_info = new stQuestDropItem(coin);
    }

    /// <summary>
    /// ウェーブドロップアイテムを設定する
    /// </summary>
    public static void SetWaveGetItems()
    {
        // ウェーブアイテム情報の解放
        RelaseWaveGetItems();

        // The current wave's phrase data decides how many markers receive a drop slot. Every
        // marker gets exactly one entry, and it is None when nothing drops.
        int cooktheme_id = GetCookThemeMasterDataOfCurrentWave().GetId();

        AppBattleRackPhraseGenerator.stPhraseWorkData[] phrase_data = AppBattleObject.GetRackGenerator().GetPhraseData(AppBattleObject.GetUnitController().GetMainUnit(), cooktheme_id, GetWaveIndex());

        bool is_tutorial = false;
        int item_drop_limit = GetCurrentWaveMasterData().GetDropItemNumMax();
        // Tutorial battles allow one unit drop and one ability drop whatever the wave master
        // limits say. The item limit always comes from the wave master.
        int unit_drop_limit = IsTutorial() ? 1 : GetCurrentWaveMasterData().GetDropUnitNumMax();
        int ability_drop_limit = IsTutorial() ? 1 : GetCurrentWaveMasterData().GetDropAbilityNumMax();

        if (AppBattleData.IsTutorial())
        {
            is_tutorial = true;
        }

        // Draw pools keyed 0 for items, 1 for units and 2 for abilities. Each ID is repeated once
        // per unit of count, so a count of 3 makes that ID three times as likely to be drawn.
        Dictionary<int, aeList<int>> droped_item = new Dictionary<int, aeList<int>>();

        droped_item.Add(0, new aeList<int>(32));
        droped_item.Add(1, new aeList<int>(32));
        droped_item.Add(2, new aeList<int>(32));

        if (m_quest_response.drop_items != null)
        {
            for (int i = 0; i < m_quest_response.drop_items.Length; i++)
            {
                for (int j = 0; j < m_quest_response.drop_items[i].count; j++)
                {
                    droped_item[0].Add(m_quest_response.drop_items[i].index);
                }
            }
        }
        if (m_quest_response.drop_units != null)
        {
            for (int i = 0; i < m_quest_response.drop_units.Length; i++)
            {
                for (int j = 0; j < m_quest_response.drop_units[i].count; j++)
                {
                    droped_item[1].Add(m_quest_response.drop_units[i].index);
                }
            }
        }
        if (m_quest_response.drop_abilities != null)
        {
            for (int i = 0; i < m_quest_response.drop_abilities.Length; i++)
            {
                for (int j = 0; j < m_quest_response.drop_abilities[i].count; j++)
                {
                    droped_item[2].Add(m_quest_response.drop_abilities[i].index);
                }
            }
        }

        m_wave_drop_info.drop_items = new aeList<stWaveDropItem.stProcessDropItem>(32);

        int line_count = 0;

        for (int j = 0; j < phrase_data.Length; j++)
        {
            // Chooses the drop result string for this unit and wave. For example, unit 1 in a
            // 3-wave quest at wave 2 uses index 5.
            int select_index = GetSelectUnitIndex() * GetWaveMasterData().Count + GetWaveIndex();

            if (IsCoopBattle())
            {
                // In cooperative battles each process j belongs to a different unit from
                // GetCoopBattleUnitIndexList, so the phrase data is fetched again for that unit
                // and the first drop result string is used.
                phrase_data = AppBattleObject.GetRackGenerator().GetPhraseData(AppBattleObject.GetUnitController().GetUnit(GetCoopBattleUnitIndexList()[j]), cooktheme_id, GetWaveIndex());
                select_index = 0;
            }

            if ( m_quest_response.drop_result == null )
            {
                // Without drop results the index is -1, so every marker's flags are 0 and nothing
                // drops outside the tutorial.
                select_index = -1;
            }
            // インデックス外参照を防ぐために最後の結果を使う
            else if (select_index >= m_quest_response.drop_result.Length)
            {
                select_index = m_quest_response.drop_result.Length - 1;
            }

            aeList<stWaveDropItem.stDropItem> drop_item_list = new aeList<stWaveDropItem.stDropItem>(32);

            for (int i = 0; i < phrase_data[j].lines.Length; i++)
            {
                for (int k = 0; k < phrase_data[j].lines[i].markers.Length; k++)
                {
                    bool will_rand = false;
                    // ウェーブ選出
                    if (!IsPVP())
                    {
                        int hex = 0;

                        if (select_index >= 0)
                        {

                            // Reads one character per marker, counting across all processes of the
                            // wave. Past the end of the string the flags are 0. The character is
                            // parsed as a decimal digit.
                            hex = m_quest_response.drop_result[select_index].Length <= line_count ? 0 : Int32.Parse(m_quest_response.drop_result[select_index].Substring(line_count, 1));
                        }

                        if (is_tutorial)
                        {
                            // アイテム、ユニット、能力すべて
                            hex = 1 + 2 + 4;
                        }

                        line_count++;

                        // 1:アイテム 2:ユニット 4:能力
                        bool[] flag = new bool[3] { ((hex & 1) != 0), ((hex & 2) != 0), ((hex & 4) != 0) };

                        // Only the first kind that is flagged, still under its limit and has a
                        // non-empty pool gives a drop. Flags of 6 try unit before ability. The
                        // drawn ID is removed from its pool.
                        for (int l = 0; l < flag.Length; l++)
                        {
                            if (((l == 0 && (item_drop_limit > 0)) || (l == 1 && unit_drop_limit > 0) || (l == 2 && ability_drop_limit > 0)) && flag[l] == true && droped_item[l].GetCount() > 0)
                            {
                                // Draws from AppBattleObject's random source rather than m_rand.
                                // The float result is truncated to a pool index.
                                int rand = (int)AppBattleObject.GetRandom().Next(0.0f, (float)droped_item[l].GetCount());
                                drop_item_list.Add(new stWaveDropItem.stDropItem((stWaveDropItem.eItemType)l, droped_item[l][rand]));
                                droped_item[l].RemoveAt(rand);


                                switch (l)
                                {
                                    case 0:
                                        item_drop_limit--;
                                        break;
                                    case 1:
                                        unit_drop_limit--;
                                        break;
                                    case 2:
                                        ability_drop_limit--;
                                        break;
                                }
                                will_rand = true;
                                break;
                            }
                        }
                    }
                    if (!will_rand)
                    {
                        // Keeps exactly one entry per marker, so GetDropItemInProcess can index by
                        // marker position.
                        drop_item_list.Add(new stWaveDropItem.stDropItem(stWaveDropItem.eItemType.None, 0));
                    }
                }
            }
            m_wave_drop_info.drop_items.Add(new stWaveDropItem.stProcessDropItem(drop_item_list));
        }
    }

    /// <summary>
    /// ドロップアイテムを取得する
    /// </summary>
    /// <param name="index">番目</param>
    public static stWaveDropItem.stDropItem GetDropItemInProcess(int index)
    {
        // index is the marker position within the current process, in the order SetWaveGetItems
        // filled the list.
        return m_wave_drop_info.drop_items[GetProcessIndex()].drop[index];
    }

    /// <summary>
    /// ドロップアイテムを解放する
    /// </summary>
    public static void RelaseWaveGetItems()
    {
        // Disposes each process list, then the outer list. Null inner lists are skipped.
        if (m_wave_drop_info.drop_items != null)
        {
            for (int i = 0; i < m_wave_drop_info.drop_items.GetCount(); i++)
            {
                stWaveDropItem.stProcessDropItem item = m_wave_drop_info.drop_items[i];
                if (item.drop == null)
                {
                    continue;
                }
                m_wave_drop_info.drop_items[i].drop.Dispose();
            }
            m_wave_drop_info.drop_items.Dispose();
            m_wave_drop_info.drop_items = null;
        }
    }

    /// <summary>
    /// 獲得したアイテムを追加する
    /// </summary>
    /// <param name="acquired_item">追加したいアイテム情報</param>
    public static void AddAcquiredItem(stWaveDropItem.stDropItem acquired_item)
    {
        // Acquired items are grouped under the wave index current at the call. Each is stored as a
        // new copy of its type and ID.
        if (m_acquired_items == null)
        {
            m_acquired_items = new Dictionary<int , aeList<stWaveDropItem.stDropItem>>();
        }
        if (!m_acquired_items.ContainsKey(GetWaveIndex()))
        {
            m_acquired_items.Add(GetWaveIndex(), new aeList<stWaveDropItem.stDropItem>(32));
        }
        m_acquired_items[GetWaveIndex()].Add(new stWaveDropItem.stDropItem( acquired_item.type , acquired_item.item_id ));
    }

    /// <summary>
    /// 獲得したアイテムを取得する
    /// </summary>
    /// <returns></returns>
    public static Dictionary<int, aeList<stWaveDropItem.stDropItem>> GetAcquiredItems()
    {
        return m_acquired_items;
    }

    /// <summary>
    /// 欠片ドロップ情報を取得
    /// </summary>
    /// <param name="wave_index"></param>
    /// <returns></returns>
    public static bool IsPieceDrop( int wave_index )
    {
        // True when the response holds a piece drop with a positive count, as GetDropPieceId
        // reports.
        if (AppBattleData.GetDropPieceId() == -1)
        {
            return false;
        }
        return true;
    }

    public static int GetPieceDropPreCount()
    {
        return m_quest_response.piece_drop_pre_count;
    }

    public static void AddPieceDropPreCount()
    {
        m_quest_response.piece_drop_pre_count++;
    }

    public static void ResetPieceDropPreCount()
    {
        m_quest_response.piece_drop_pre_count = 0;
    }

    public static int GetEventPoint()
    {
        return m_event_point;
    }

    // テスト用に外からも触れる用に追加
    public static void SetEventPoint( int event_point)
    {
        m_event_point = event_point;
    }

    /// <summary>
    /// ドロップコインを取得する
    /// </summary>
    /// <returns>ドロップコイン</returns>
    public static int GetDropCoin()
    {
        return m_quest_drop_info.coin;
    }

    public static int GetResultAcquiredCoin()
    {
        // Gold gained, computed as the user's current gold minus the gold snapshot from
        // SetBeforeBattleResultResumeData. The figure is meaningful only after the user data has
        // been updated.
        return AppApplicationManager.GetUserDataInstance().GetGold() - m_battle_result.player_data.coin;
    }

    /// <summary>
    /// 獲得コインを取得する
    /// </summary>
    /// <returns>獲得コイン</returns>
    public static int GetAcquiredCoin()
    {
        AppBattleData.stInputInfo input = AppBattleData.GetTotalInputCountInGame();
        // Coin scales with the share of successful taps. A drop of 1000 coins with 40 Excellent,
        // 10 Good and 50 Miss gives 0.5 and 500 coins, before the rule's bonus and MathfCoin
        // rounding.
        float good_rate = (float)(input.good + input.excellent) / (float)(input.miss + input.good + input.excellent);
        float add_coin = AppBattleData.GetDropCoin() * good_rate;
        add_coin += AppBattleObject.GetUnitController().GetBattleRule().GetCoinAdd(add_coin);
        return AppBattleRule.MathfCoin(add_coin);
    }

    /// <summary>
    /// プレイヤー経験値値を取得する
    /// </summary>
    /// <returns>プレイヤー経験値</returns>
    public static int GetPlayerExp()
    {
        int player_exp = m_quest_response.user_exp;
        // The rule's added experience is computed from the base experience and added to it before
        // MathfExp rounds.
        return AppBattleRule.MathfExp(player_exp + AppBattleObject.GetUnitController().GetBattleRule().GetPlayerAddExp(player_exp));
    }

    /// <summary>
    /// ユニット経験値値を取得する
    /// </summary>
    /// <returns>ユニット経験値</returns>
    public static int GetUnitExp(int index)
    {
        // サポートユニット
        if(index == 3)
            return 0;

        // The MVP is decided from the whole battle record, so this is meaningful only after every
        // wave has been stored.
        int mvp_index = GetMVPUnitIndex();
      
        float unit_exp = m_quest_response.unit_exp;
        float wave_score = GetWaveEnemyScoreTotalInGame();
        float score_reward = 0;

        if (wave_score > 0)
        {
            // Reward factor of 2 - exp(-0.06 × player total / enemy total). Equal totals give
            // about 1.058, so 100 experience becomes about 105.8 before bonuses. A large lead
            // approaches 2.
            score_reward = 2.0f - Mathf.Exp(-0.06f * GetTotalScoreInGame() / wave_score);
        }
        else
        {
            // With no enemy score the factor uses exp(-24), the value the formula gives at a
            // 400-fold lead, which is just under 2.
            score_reward = 2.0f - Mathf.Exp(-24);
        }

        unit_exp *= score_reward;
        float add_result = unit_exp + AppBattleObject.GetUnitController().GetBattleRule().GetUnitAddExp(unit_exp);

        if (mvp_index == index)
        {
            add_result *= MVP_BONUS;
        }
        return AppBattleRule.MathfExp(add_result);
    }

    /// <summary>
    /// ウェーブのスコア上昇率を設定する
    /// </summary>
    /// <param name="score_rate">
    /// 上昇率
    /// </param>
    public static void SetWaveAddScore(float score_rate)
    {
        // Every SetWave* writer keys by the selected unit, or by the cooperative slot, and creates
        // the entry with an empty process list on first use.
        int index = GetSelectUnitIndex();
        if ( IsCoopBattle() )
        {
            index = BATTLE_COOP_WAVE_INDEX;
        }

        if (!m_battle_data.ContainsKey(index))
        {
            WaveInfo info = new WaveInfo();
            info.process = new aeList<ProcessInfo>(32);
            m_battle_data.Add(index, info);
        }

        m_battle_data[index].SetAddScore(score_rate);
    }

    /// <summary>
    /// ウェーブの勝利フラグを設定する
    /// </summary>
    /// <param name="win">
    /// 勝利フラグ
    /// </param>
    public static void SetWaveWinFlag(bool win)
    {
        int index = GetSelectUnitIndex();
        if ( IsCoopBattle() )
        {
            index = BATTLE_COOP_WAVE_INDEX;
        }

        if (!m_battle_data.ContainsKey(index))
        {
            WaveInfo info = new WaveInfo();
            info.process = new aeList<ProcessInfo>(32);
            m_battle_data.Add(index, info);
        }

        m_battle_data[index].SetWinFlag(win);
    }

    /// <summary>
    /// ウェーブの敵のスコアを設定する
    /// </summary>
    /// <param name="enemy_score">
    /// スコア
    /// </param>
    public static void SetWaveEnemyScore(int enemy_score)
    {
        int index = GetSelectUnitIndex();

        if ( IsCoopBattle() )
        {
            index = BATTLE_COOP_WAVE_INDEX;
        }

        if ( !m_battle_data.ContainsKey( index ) )
        {
            WaveInfo info = new WaveInfo();
            info.process = new aeList<ProcessInfo>(32);
            m_battle_data.Add( index, info );
        }

        // The enemy's Excellent count and examiner gauge are read from the enemy phrase controller
        // at the same moment as the score.
        m_battle_data[index].SetEnemyScore( enemy_score );
        m_battle_data[index].SetEnemyTotalExcellentCount(AppBattleObject.GetRackPhraseControllerForEnemy().GetTotalExcellentCount());
        m_battle_data[index].SetEnemyExaminerValue(AppBattleObject.GetRackPhraseControllerForEnemy().GetExaminerValue());
        m_battle_data[index].SetEnemyExaminerValueCount(AppBattleObject.GetRackPhraseControllerForEnemy().GetExaminerValueCount());
    }

    /// <summary>
    /// ウェーブの敵のスキルボーナスを設定する
    /// </summary>
    /// <param name="enemy_score">
    /// スコア
    /// </param>
    public static void SetWaveEnemyBonusScore(int enemy_score)
    {
        int index = GetSelectUnitIndex();
        if ( IsCoopBattle() )
        {
            index = BATTLE_COOP_WAVE_INDEX;
        }
        if (!m_battle_data.ContainsKey(index))
        {
            WaveInfo info = new WaveInfo();
            info.process = new aeList<ProcessInfo>(32);
            m_battle_data.Add(index, info);
        }

        // The bonus is the enemy rule's added total points for this score, rounded by MathfScore.
        m_battle_data[index].SetEnemySkillBonus( AppBattleRule.MathfScore(AppBattleObject.GetEnemyUnitController().GetBattleRule().GetAddTotalPoint(enemy_score)));
    }

    /// <summary>
    /// ウェーブのテンションとフィーバーまでの残り回数を設定する
    /// </summary>
    /// <param name="tension">
    /// テンション
    /// </param>
    /// <param name="remain">
    /// フィーバーまでの残り回数
    /// </param>
    public static void SetWaveTensionAndFeverRemain(float tension, int remain)
    {
        int index = GetSelectUnitIndex();
        if ( IsCoopBattle() )
        {
            index = BATTLE_COOP_WAVE_INDEX;
        }

        if (!m_battle_data.ContainsKey(index))
        {
            WaveInfo info = new WaveInfo();
            info.process = new aeList<ProcessInfo>(32);
            m_battle_data.Add(index, info);
        }

        // Meant to run once per wave end. The bonus Add* calls accumulate, so a second call on the
        // same entry adds the bonuses again.
        m_battle_data[index].SetTension(tension);
        m_battle_data[index].SetFeverRemain(remain);

        // スキルボーナス情報
        m_battle_data[index].AddCoinBonusRate(AppBattleObject.GetUnitController().GetBattleRule().GetAddRateCoin());
        m_battle_data[index].AddCoinBonusConst(AppBattleObject.GetUnitController().GetBattleRule().GetAddCoin());

        m_battle_data[index].AddPlayerExpBonusRate(AppBattleObject.GetUnitController().GetBattleRule().GetAddRatePlayerExp());
        m_battle_data[index].AddPlayerExpBonusConst(AppBattleObject.GetUnitController().GetBattleRule().GetAddPlayerExp());

        m_battle_data[index].AddUnitExpBonusRate(AppBattleObject.GetUnitController().GetBattleRule().GetAddRateUnitExp());
        m_battle_data[index].AddUnitExpBonusConst(AppBattleObject.GetUnitController().GetBattleRule().GetAddUnitExp());

        m_battle_data[index].AddTotalPointBonusRate(AppBattleObject.GetUnitController().GetBattleRule().GetAddRateSumPoint());
        m_battle_data[index].AddTotalPointBonusConst(AppBattleObject.GetUnitController().GetBattleRule().GetAddSumPoint());

        // 試験官ゲージ
        m_battle_data[index].SetPlayerExaminerValue(AppBattleObject.GetRackPhraseController().GetExaminerValue());
        m_battle_data[index].SetPlayerExaminerValueCount(AppBattleObject.GetRackPhraseController().GetExaminerValueCount());

        // 敵スキルボーナス情報
        m_battle_data[index].AddEnemyTotalPointBonusRate(AppBattleObject.GetEnemyUnitController().GetBattleRule().GetAddRateSumPoint());
        m_battle_data[index].AddEnemyTotalPointBonusConst(AppBattleObject.GetEnemyUnitController().GetBattleRule().GetAddSumPoint());
    }

    /// <summary>
    /// 入力情報を追加する
    /// </summary>
    /// <param name="result">
    /// 入力情報（優・良・ミス）
    /// </param>
    public static void AddInputData(AppBattleRule.InputResult result)
    {
        int index = GetSelectUnitIndex();
        if ( IsCoopBattle() )
        {
            index = BATTLE_COOP_WAVE_INDEX;
        }  

        if (!m_battle_data.ContainsKey(index))
        {
            WaveInfo wave_info = new WaveInfo();
            wave_info.process = new aeList<ProcessInfo>(32);
            m_battle_data.Add(index, wave_info);
        }
        // A process record is appended only when the current index reaches the record count.
        // Records must therefore be added in process order for the indexer below to find one.
        if (GetProcessIndex() >= m_battle_data[index].process.GetCount())
        {
            ProcessInfo process_info = new ProcessInfo();
            process_info.input = new aeList<int>(32);
            m_battle_data[index].process.Add(process_info);
        }

        switch (result)
        {
            case AppBattleRule.InputResult.Excellent:
                {
                    // Excellent is stored as 31, Good as 21, and Miss as 11.
                    m_battle_data[index].process[GetProcessIndex()].input.Add(((int)AppBattleData.eTapState.Excellent + 1) * 10 + 1);
                    break;
                }
            case AppBattleRule.InputResult.Good:
                {
                    m_battle_data[index].process[GetProcessIndex()].input.Add(((int)AppBattleData.eTapState.Good + 1) * 10 + 1);
                    break;
                }
            // An input with no judgement counts the same as a miss.
            case AppBattleRule.InputResult.None:
            case AppBattleRule.InputResult.Miss:
                {
                    m_battle_data[index].process[GetProcessIndex()].input.Add(((int)AppBattleData.eTapState.Miss + 1) * 10 + 1);
                    break;
                }
        }
    }

    /// <summary>
    /// プロセスデータを追加する
    /// </summary>
    /// <param name="score">
    /// スコア
    /// </param>
    public static void AddProcessData(int score)
    {
        int index = GetSelectUnitIndex();
        if ( IsCoopBattle() )
        {
            index = BATTLE_COOP_WAVE_INDEX;
        } 

        if (!m_battle_data.ContainsKey(index))
        {
            WaveInfo wave_info = new WaveInfo();
            wave_info.process = new aeList<ProcessInfo>(32);
            m_battle_data.Add(index, wave_info);
        }

        if (GetProcessIndex() >= m_battle_data[index].process.GetCount())
        {
            ProcessInfo process_info = new ProcessInfo();
            process_info.input = new aeList<int>(32);
            m_battle_data[index].process.Add(process_info);
        }

        m_battle_data[index].process[GetProcessIndex()].score = score;
    }

    /// <summary>
    /// ゲーム中の現プロセスの入力回数を取得する
    /// </summary>
    /// <returns>入力回数</returns>
    public static stInputInfo GetProcessTotalInputCountInGame(int process_index)
    {
        stInputInfo total_input;

        total_input = new stInputInfo();

        int count = 0;
        // The wave is found by enumeration position, not by key. The matching entry needs a
        // process record at process_index.
        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (count == GetWaveIndex())
                {
                    for (int j = 0; j < battle.Value.process[process_index].input.GetCount(); j++)
                    {
                        switch (battle.Value.process[process_index].input[j])
                        {
                            case ((int)eTapState.Excellent + 1) * 10 + 1:
                                {
                                    total_input.excellent++;
                                    break;
                                }
                            case ((int)eTapState.Good + 1) * 10 + 1:
                                {
                                    total_input.good++;
                                    break;
                                }
                            case ((int)eTapState.Miss + 1) * 10 + 1:
                                {
                                    total_input.miss++;
                                    break;
                                }
                        }
                    }
                    break;
                }
                count++;
            }
        }

        return total_input;
    }


    /// <summary>
    /// ゲーム中のウェーブの入力回数を取得する
    /// </summary>
    /// <returns>入力回数</returns>
    public static stInputInfo GetWaveTotalInputCountInGame()
    {
        return GetWaveTotalInputCountInGame( GetWaveIndex() );
    }

    /// <summary>
    /// 全てのウェーブデータを取得する
    /// </summary>
    /// <returns>全てのウェーブデータ</returns>
    public static Dictionary<int, WaveInfo> GetBattleData()
    {
        return m_battle_data;
    }

    /// <summary>
    /// ゲーム中のウェーブの入力回数を取得する
    /// </summary>
    /// <returns>入力回数</returns>
    public static stInputInfo GetWaveTotalInputCountInGame( int wave_index )
    {
        stInputInfo total_input;

        total_input = new stInputInfo();

        int count = 0;
        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (count == wave_index)
                {
                    // Sums every tap of every process in the entry at this position. A position
                    // past the end returns all zeros.
                    for (int i = 0; i < battle.Value.process.GetCount(); i++)
                    {
                        for (int j = 0; j < battle.Value.process[i].input.GetCount(); j++)
                        {
                            switch (battle.Value.process[i].input[j])
                            {
                                case ((int)eTapState.Excellent + 1) * 10 + 1:
                                    {
                                        total_input.excellent++;
                                        break;
                                    }
                                case ((int)eTapState.Good + 1) * 10 + 1:
                                    {
                                        total_input.good++;
                                        break;
                                    }
                                case ((int)eTapState.Miss + 1) * 10 + 1:
                                    {
                                        total_input.miss++;
                                        break;
                                    }
                            }
                        }
                    }
                    break;
                }
                count++;
            }
        }

        return total_input;
    }

    /// <summary>
    /// ゲーム中の入力回数を取得する
    /// </summary>
    /// <returns>入力回数</returns>
    public static stInputInfo GetTotalInputCountInGame()
    {
        stInputInfo total_input;

        total_input = new stInputInfo();

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                // Counts every tap in every wave entry. Codes other than 11, 21 and 31 are
                // ignored.
                if (battle.Value.process == null)
                {
                    continue;
                }
                for (int i = 0; i < battle.Value.process.GetCount(); i++)
                {
                    for (int j = 0; j < battle.Value.process[i].input.GetCount(); j++)
                    {
                        switch (battle.Value.process[i].input[j])
                        {
                            case ((int)eTapState.Excellent + 1) * 10 + 1:
                                {
                                    total_input.excellent++;
                                    break;
                                }
                            case ((int)eTapState.Good + 1) * 10 + 1:
                                {
                                    total_input.good++;
                                    break;
                                }
                            case ((int)eTapState.Miss + 1) * 10 + 1:
                                {
                                    total_input.miss++;
                                    break;
                                }
                        }
                    }
                }
            }
        }

        return total_input;
    }

    public static void GetTotalInputCountInGame(ref float excellent, ref float good, ref float miss)
    {
        AppBattleData.stInputInfo result_input = GetTotalInputCountInGame();
        int total_count = result_input.excellent + result_input.good + result_input.miss;
        // Miss and Good percentages are rounded by MathfInputRate, and Excellent takes the
        // remainder. Taps of 30, 15 and 5 give 60% Excellent, 30% Good and 10% Miss.
        float rawScore_erase = (float)result_input.miss / (float)total_count * 100.0f;
        float rawScore_recover = (float)result_input.good / (float)total_count * 100.0f;
        int erase = AppBattleRule.MathfInputRate(rawScore_erase);
        int recover = AppBattleRule.MathfInputRate(rawScore_recover);
        // Rounding can push Miss plus Good past 100. Good is then reduced so the three values
        // always total 100.
        if (erase + recover > 100)
        {
            recover = 100 - erase;
        }

        int auto = 100 - recover - erase;

        excellent = auto;
        good = recover;
        miss = erase;
    }
    /// <summary>
    /// ゲーム中の最大コンボ数を取得する
    /// </summary>
    /// <returns>最大コンボ数</returns>
    public static stChainInfo GetTotalChainCountInGame()
    {
        stChainInfo total_chain;
        total_chain = new stChainInfo();

        // Reads only the player's chains. Both counts stay 0 when no player phrase data exists.
        if (m_player_phrase_data != null)
        {
            total_chain.excellent_chain = m_player_phrase_data.excellent_chain_max_count;
            total_chain.good_chain = m_player_phrase_data.good_chain_max_count;
        }

        return total_chain;
    }

    /// <summary>
    /// ウェーブの下駄値を取得する
    /// </summary>
    /// <param name="wave_index"> 
    /// ウェーブ番目
    /// </param>
    /// <returns>ウェーブの下駄値</returns>
    public static int GetWaveSkillBonusScoreInGame(int wave_index)
    {
        float total_score = 0;
        int count = 0;
        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (count == wave_index)
                {
                    // Add score of the entry at this enumeration position, rounded. Returns 0 when
                    // the position is past the end.
                    total_score = battle.Value.add_score;
                    break;
                }
                count++;
            }
        }
        return AppBattleRule.MathfScore(total_score);
    }

    /// <summary>
    /// ウェーブの属性ボーナスを取得する
    /// </summary>
    /// <param name="wave_index">ウェーブ番目</param>
    /// <returns>ウェーブの属性ボーナス値</returns>
    public static int GetWaveAttrBonusScoreInGame(int wave_index)
    {
        // Returns 0 for every wave, so it adds nothing to the sum in GetWaveScoreInGame.
        return 0;
    }

    /// <summary>
    /// ウェーブの好みボーナスを取得する
    /// </summary>
    /// <param name="wave_index">ウェーブ番目</param>
    /// <returns>ウェーブの好みボーナス値</returns>
    public static int GetWaveFavoriteBonusScoreInGame(int wave_index)
    {
        return 0;
    }

    /// <summary>
    /// ウェーブの上限解放ボーナスを取得する
    /// </summary>
    /// <param name="wave_index">ウェーブ番目</param>
    /// <returns>ウェーブの上限解放ボーナス値</returns>
    public static int GetWaveLvBonusScoreInGame(int wave_index)
    {
        return 0;
    }

    /// <summary>
    /// ウェーブの試験官ボーナスを取得する
    /// </summary>
    /// <param name="wave_index">ウェーブ番目</param>
    /// <param name="score">スコア</param>
    /// <returns>ウェーブの試験官ボーナス</returns>
    public static int GetWaveExaminerBonusScoreInGame(int wave_index, int score)
    {
        return 0;
    }

    /// <summary>
    /// ウェーブの総スコアを取得する
    /// </summary>
    /// <returns>
    /// ウェーブの総スコア
    /// </returns>
    public static int GetWaveScoreInGame()
    {
        return GetWaveScoreInGame( GetWaveIndex(), true);
    }

    /// <summary>
    /// Score of one process in the cooperative entry, or 0 when the index is past the recorded
    /// processes. The entry must exist.
    /// </summary>
    public static int GetProcessScoreInCoopBattle(int process_index)
    {
        int total_score = 0;
        if (m_battle_data != null)
        {
            int unit_index = BATTLE_COOP_WAVE_INDEX;

            for (int i = 0; i < m_battle_data[unit_index].process.GetCount(); i++)
            {
                if (i == process_index)
                {
                    total_score += m_battle_data[unit_index].process[i].score;
                    break;
                }
            }
        }
        return total_score;
    }



    /// <summary>
    /// Rounded score of one process in the wave at this position. The entry must hold a record at
    /// process_index.
    /// </summary>
    public static int GetProcessScoreInGame(int process_index, int wave_index)
    {
        float total_score = 0;
        int count = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (count == wave_index)
                {
                    total_score += battle.Value.process[process_index].score;
                    break;
                }
                count++;
            }
        }
        return AppBattleRule.MathfScore(total_score);
    }

    /// <summary>
    /// ウェーブの総スコアを取得する
    /// </summary>
    /// <param name="wave_index">
    /// ウェーブ番目
    /// </param>
    /// <returns>
    /// ウェーブの総スコア
    /// </returns>
    public static int GetWaveScoreInGame( int wave_index, bool add_bonus )
    {
        // Raw process scores and any carried pre-continue score are rounded together. With
        // add_bonus, the wave bonuses, the examiner bonus and the player rule's total-point bonus
        // are added after that.
        float total_score = 0;
        int count = 0;
        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (count == wave_index)
                {
                    for (int i = 0; i < battle.Value.process.GetCount(); i++)
                    {
                        total_score += battle.Value.process[i].score;
                    }
                    break;
                }
                count++;
            }
        }

        // コンティニュー前のスコアを足す
        total_score += GetContinuePreviousScore( wave_index );

        int ret_score = AppBattleRule.MathfScore(total_score);

        if (add_bonus == true)
        {
            // ウェーブボーナスを加算する
            int lv_bonus_score = GetWaveLvBonusScoreInGame(wave_index);
            int favorite_bonus_score = GetWaveFavoriteBonusScoreInGame(wave_index);
            int attr_bonus_score = GetWaveAttrBonusScoreInGame(wave_index);
            int skill_bonus_score = GetWaveSkillBonusScoreInGame(wave_index);

            ret_score += lv_bonus_score + favorite_bonus_score + attr_bonus_score + skill_bonus_score;

            // The examiner bonus sees the score after the other bonuses. The skill point is
            // computed from the raw, unrounded total.
            int examiner_bonus_score = GetWaveExaminerBonusScoreInGame(wave_index, ret_score);

            int skill_point = AppBattleRule.MathfScore(AppBattleObject.GetUnitController().GetBattleRule().GetAddTotalPoint(total_score));

            ret_score += examiner_bonus_score + skill_point;
        }
        return ret_score;
    }

    /// <summary>
    /// 総スコアを取得する
    /// </summary>
    /// <returns>
    /// 総スコア
    /// </returns>
    public static int GetTotalScoreInGame()
    {
        // Sums the bonus-included wave scores. idx advances only for entries with a process list.
        int total_score = 0;
        int idx = 0;
        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (battle.Value.process == null)
                {
                    continue;
                }
                total_score += GetWaveScoreInGame(idx ,true);
                idx++;
            }
        }

        return total_score;
    }

    /// <summary>
    /// MVPのユニットを取得する
    /// </summary>
    /// <returns>
    /// MVPのユニット番号
    /// </returns>
    public static int GetMVPUnitIndex()
    {
        int ret_index = -1;
        int score = 0;

        int idx = 0;

        // In cooperative battles the unit owning the highest-scoring process is chosen. Otherwise
        // it is the key of the won wave with the highest score. Ties keep the earlier entry, and 0
        // is returned when nothing scores above 0.
        if (AppBattleData.IsCoopBattle())
        {
            if (m_battle_data != null)
            {
                int unit_index = BATTLE_COOP_WAVE_INDEX;

                for (int i = 0; i < m_battle_data[unit_index].process.GetCount(); i++)
                {
                    int tmp = GetProcessScoreInCoopBattle(i);

                    if (tmp > score)
                    {
                        score = tmp;
                        // Processes map to units in reverse, so with 3 processes, process 0
                        // belongs to unit 2.
                        ret_index = GetUnitIndexInCoopBattle(i);
                    }
                }
            }

            if (ret_index == -1)
            {
                ret_index = 0;
            }
            return ret_index;
        }
        else
        {
            if (m_battle_data != null)
            {
                foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
                {
                    if (battle.Value.process == null)
                    {
                        continue;
                    }

                    int tmp = GetWaveScoreInGame(idx, true);
                    // Lost waves cannot produce the MVP, however high their score.
                    if (tmp > score && battle.Value.win)
                    {
                        score = tmp;
                        ret_index = battle.Key;
                    }

                    idx++;
                }
            }

            if (ret_index == -1)
            {
                ret_index = 0;
            }
            return ret_index;
        }
    }

    /// <summary>
    /// 対象ウェーブのActorIdを取得する
    /// </summary>
    /// <param name="wave_index">
    /// ウェーブ番目
    /// </param>
    /// <returns>
    /// Actor
    /// </returns>
    public static int GetActorIdInWave(int wave_index)
    {
        int ret_index = -1;

        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    // The entry's key is a unit index into the player controller, and that unit's
                    // actor ID is returned. A position past the end gives -1.
                    ret_index = AppBattleObject.GetUnitController().GetUnit(battle.Key).GetUnitUserData().GetMasterData().GetActorId();
                    break;
                }
                idx++;
            }
        }

        return ret_index;
    }


    /// <summary>
    /// ウェーブの終了時のテンションを取得する
    /// </summary>
    /// <param name="wave_index">ウェーブ番目</param>
    /// <returns>ウェーブの終了時のテンション</returns>
    public static float GetWaveTensionInGame(int wave_index)
    {
        // 0.5 is returned for a position with no entry.
        float ret_tension = 0.5f;

        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    ret_tension = battle.Value.tension;
                    break;
                }
                idx++;
            }
        }

        return ret_tension;
    }

    /// <summary>
    /// ウェーブの終了時のフィーバーまでの残り回数を取得する
    /// </summary>
    /// <param name="wave_index">ウェーブ番目</param>
    /// <returns>ウェーブの終了時のフィーバーまでの残り回数</returns>
    public static int GetWaveFeverRemainInGame(int wave_index)
    {
        int ret_tension = 0;

        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    ret_tension = battle.Value.fever_remain;
                    break;
                }
                idx++;
            }
        }

        return ret_tension;
    }

    /// <summary>
    /// ウェーブの相手のスコアを取得する
    /// </summary>
    /// <param name="wave_index"></param>
    /// <returns></returns>
    public static int GetWaveEnemyScoreInGame(int wave_index)
    {
        int enemy_score = 0;
        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    // Enemy score plus skill bonus, without the examiner bonus.
                    enemy_score = battle.Value.enemy_score + battle.Value.enemy_skill_bonus;
                    break;
                }
                idx++;
            }
        }

        return enemy_score;
    }

    /// <summary>
    /// ウェーブの相手の試験官ボーナスを取得する
    /// </summary>
    /// <param name="wave_index"></param>
    /// <returns></returns>
    public static int GetWaveEnemyExaminerBonusInGame(int wave_index)
    {
        int enemy_score = 0;
        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    enemy_score = battle.Value.enemy_score + battle.Value.enemy_skill_bonus;
                    // Returns what MathfExaminerBonus gives for the enemy's score and gauge.
                    // GetWaveEnemyScoreTotalInGame adds that same value on top of the score.
                    enemy_score = AppBattleRule.MathfExaminerBonus( enemy_score , battle.Value.enemy_examiner_value );
                    break;
                }
                idx++;
            }
        }

        return enemy_score;
    }

    /// <summary>
    /// ウェーブの相手の試験官ゲージの取得
    /// </summary>
    /// <param name="wave_index"></param>
    /// <returns></returns>
    private static float GetWaveEnemyExaminerValue(int wave_index)
    {
        float value = 0.0f;
        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    value = battle.Value.enemy_examiner_value;
                    break;
                }
                idx++;
            }
        }

        return value;
    }

    /// <summary>
    /// ウェーブの相手の試験官ゲージのカウント
    /// </summary>
    /// <param name="wave_index"></param>
    /// <returns></returns>
    private static int GetWaveEnemyExaminerValueCount(int wave_index)
    {
        int count = 0;
        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    count = battle.Value.enemy_examiner_value_count;
                    break;
                }
                idx++;
            }
        }

        return count;
    }

    /// <summary>
    /// ウェーブの相手の合計優点数の取得
    /// </summary>
    /// <param name="wave_index"></param>
    /// <returns></returns>
    private static int GetWaveEnemyTotalExcellentCount(int wave_index)
    {
        int count = 0;
        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    count = battle.Value.enemy_total_excellent;
                    break;
                }
                idx++;
            }
        }

        return count;
    }

    /// <summary>
    /// ウェーブの相手の総スコアを取得する
    /// </summary>
    /// <returns>
    /// ウェーブの相手の総スコア
    /// </returns>
    public static int GetWaveEnemyScoreTotalInGame()
    {
        int total_score = 0;
        int t = 0;
        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                // Per wave: the enemy score plus skill bonus, plus the examiner bonus on that sum.
                // GetUnitExp divides the player's total by this result.
                t = battle.Value.enemy_score + battle.Value.enemy_skill_bonus;
                t += AppBattleRule.MathfExaminerBonus( t , battle.Value.enemy_examiner_value);
                total_score += t;
            }
        }

        return total_score;
    }


    /// <summary>
    /// ウェーブのプレイヤーの試験官ゲージの取得
    /// </summary>
    /// <param name="wave_index"></param>
    /// <returns></returns>
    private static float GetWavePlayerExaminerValue(int wave_index)
    {
        float value = 0.0f;
        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    value = battle.Value.player_examiner_value;
                    break;
                }
                idx++;
            }
        }

        return value;
    }

    /// <summary>
    /// ウェーブのプレイヤーの試験官ゲージのカウント
    /// </summary>
    /// <param name="wave_index"></param>
    /// <returns></returns>
    private static int GetWavePlayerExaminerValueCount(int wave_index)
    {
        int count = 0;
        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    count = battle.Value.player_examiner_value_count;
                    break;
                }
                idx++;
            }
        }

        return count;
    }

    /// <summary>
    /// 欠片ドロップ抽選が終了しているか
    /// </summary>
    /// <param name="wave_index">ウェーブ番号</param>
    /// <returns>真偽値</returns>
    private static bool IsPieceDropPassedInWave(int wave_index)
    {
        // False for a position with no entry, the same as a judgement not yet made.
        bool result = false;

        if (m_battle_data != null)
        {
            int idx = 0;

            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    result = battle.Value.piece_drop_passed;
                    break;
                }

                idx++;
            }
        }

        return result;
    }

    /// <summary>
    /// 欠片ドロップしているか
    /// </summary>
    /// <param name="wave_index">ウェーブ番号</param>
    /// <returns>真偽値</returns>
    public static bool IsPieceDropInWave(int wave_index)
    {
        bool result = false;

        if (m_battle_data != null)
        {
            int idx = 0;

            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    result = battle.Value.piece_drop;
                    break;
                }

                idx++;
            }
        }

        return result;
    }

    /// <summary>
    /// 欠片ドロップ情報を設定する
    /// </summary>
    public static void JudgePieceDrop()
    {
        // Stores the piece drop result on the entry at the current wave's position. Nothing
        // happens if that wave has no entry yet.
        int wave_index = GetWaveIndex();
        bool is_drop   = IsPieceDrop(wave_index);

        if (m_battle_data != null)
        {
            int idx = 0;

            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    battle.Value.SetPieceDrop(is_drop);
                    break;
                }

                idx++;
            }
        }
    }

    /// <summary>
    /// Sums the bonus over all wave entries. Each Rate and Const getter below follows the same
    /// shape.
    /// </summary>
    public static float GetAddCoinConst()
    {
        float dst = 0.0f;
        if (m_battle_data == null)
        {
            return dst;
        }

        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            dst += battle.Value.coin_bonus_const;
        }


        return dst;
    }

    public static float GetAddCoinRate()
    {
        float dst = 0.0f;
        if (m_battle_data == null)
        {
            return dst;
        }

        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            dst += battle.Value.coin_bonus_rate;
        }

        return dst;
    }

    public static float GetAddPlayerExpConst()
    {
        float dst = 0.0f;
        if (m_battle_data == null)
        {
            return dst;
        }
        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            dst += battle.Value.player_exp_bonus_const;
        }
        return dst;
    }

    public static float GetAddPlayerExpRate()
    {
        float dst = 0.0f;
        if (m_battle_data == null)
        {
            return dst;
        }
        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            dst += battle.Value.player_exp_bonus_rate;
        }

        return dst;
    }

    public static float GetAddUnitExpConst()
    {
        float dst = 0.0f;
        if (m_battle_data == null)
        {
            return dst;
        }

        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            dst += battle.Value.unit_exp_bonus_const;
        }

        return dst;
    }

    public static float GetAddUnitExpRate()
    {
        float dst = 0.0f;
        if (m_battle_data == null)
        {
            return dst;
        }

        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            dst += battle.Value.unit_exp_bonus_rate;
        }

        return dst;
    }

    /// <summary>
    /// Only the entry at wave_index contributes. The result is 0 when the position is past the end.
    /// </summary>
    public static float GetAddTotalPointConst(int wave_index)
    {
        float dst = 0.0f;
        if (m_battle_data == null)
        {
            return dst;
        }

        int idx = 0;
        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            if (idx == wave_index)
            {
                dst += battle.Value.total_point_bonus_const;
            }
            idx++;
        }

        return dst;
    }

    /// <summary>
    /// ウェーブのスキルボーナスの倍率を取得する
    /// </summary>
    /// <param name="wave_index">
    /// ウェーブ番目
    /// </param>
    /// <returns>
    /// スキルボーナスの倍率
    /// </returns>
    public static float GetAddTotalPointRate(int wave_index)
    {
        float dst = 0;

        if (m_battle_data == null)
        {
            return dst;
        }

        int idx = 0;
        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            if (idx == wave_index)
            {
                dst += battle.Value.total_point_bonus_rate;
            }
            idx++;
        }

        return dst;
    }

    public static float GetAddTotalEnemyPointConst(int wave_index)
    {
        float dst = 0.0f;
        if (m_battle_data == null)
        {
            return dst;
        }

        int idx = 0;
        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            if (idx == wave_index)
            {
                dst += battle.Value.total_enemy_point_bonus_const;
            }
            idx++;
        }

        return dst;
    }

    /// <summary>
    /// ウェーブの敵スキルボーナスの倍率を取得する
    /// </summary>
    /// <param name="wave_index">
    /// ウェーブ番目
    /// </param>
    /// <returns>
    /// 敵スキルボーナスの倍率
    /// </returns>
    public static float GetAddTotalEnemyPointRate(int wave_index)
    {
        float dst = 0;

        if (m_battle_data == null)
        {
            return dst;
        }

        int idx = 0;
        foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
        {
            if (idx == wave_index)
            {
                dst += battle.Value.total_enemy_point_bonus_rate;
            }
            idx++;
        }

        return dst;
    }

    /// <summary>
    /// 指定したウェーブが勝利したか
    /// </summary>
    /// <param name="wave_index">
    /// ウェーブ番目
    /// </param>
    /// <returns>
    /// 真偽値
    /// </returns>
    public static bool IsWin(int wave_index)
    {
        int idx = 0;

        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (idx == wave_index)
                {
                    return battle.Value.win;
                }
                idx++;
            }
        }

        return false;
    }

    /// <summary>
    /// Looks up by key rather than by position. Returns whether the unit has an entry, and puts its
    /// win flag in result, which is false when absent.
    /// </summary>
    public static bool IsWinUnit(int unit_index, out bool result)
    {
        bool ret = false;

        result = false;

        if ( m_battle_data != null )
        {
            foreach ( KeyValuePair<int, WaveInfo> battle in m_battle_data )
            {
                if ( battle.Key == unit_index )
                {
                    ret = true;
                    result = battle.Value.win;
                    break;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns the key of the entry at the given enumeration position, or -1.
    /// </summary>
    public static int GetBattleUnitIndex( int wave_index )
    {
        int idx = 0;

        if ( m_battle_data != null )
        {
            foreach ( KeyValuePair<int , WaveInfo> battle in m_battle_data )
            {
                if ( idx == wave_index )
                {
                    return battle.Key;
                }
                idx++;
            }
        }

        return -1;
    }

    /// <summary>
    /// 指定したユニットのウェーブのインデックスを返す。
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    public static int GetWaveChargeIndex(AppBattleUnit unit)
    {
        // Inverse of GetBattleUnitIndex: the enumeration position of the entry for this unit.
        // Returns -1 when the unit has no entry or either input is null.
        int result = -1;

        if ((m_battle_data != null) && (unit != null))
        {
            int unit_index = AppBattleObject.GetUnitController().GetIndexInArray(unit);
            int count = 0;

            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (battle.Key == unit_index)
                {
                    result = count;
                    break;
                }
                count++;
            }
        }

        return result;
    }


    /// <summary>
    /// コンティニューした時のウェーブの情報を消す
    /// </summary>
    public static void OnContinue()
    {
        // Resets the process index. For the current wave's entry, it saves the bonus-included
        // score into the continue list, then removes the entry so the wave restarts from zero.
        SetProcessIndex(0);

        int count = 0;
        if (m_battle_data != null)
        {
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                if (count == GetWaveIndex())
                {
                    // The score is saved before Remove because GetWaveScoreInGame reads the entry
                    // being removed. The loop breaks right after Remove, since the enumerator
                    // cannot continue once the dictionary has changed.
                    SetContinuePreviousScore( count, GetWaveScoreInGame( count, true ) );
                    ResetPieceDropPreCount();
                    m_continued = true;
                    m_battle_data.Remove(battle.Key);
                    break;
                }
                count++;
            }
        }
    }

    public static stBattleResultData GetBattleResultResumeData()
    {
        return m_battle_result;
    }

    public static void SetBeforeBattleResultResumeData()
    {
        // Snapshots state before the result is applied: previous clear rank, pre-drop unit and
        // ability stats, tap totals, per-unit experience gains, player stats, and the item list
        // with new marks.
        m_battle_result.Dispose();

        m_battle_result.pre_quest_clear_rank = 0;

        List<AppQuestUserData> quest_list = AppApplicationManager.GetUserDataInstance().GetQuestList();
        if (quest_list != null)
        {
            for (int i = 0; i < quest_list.Count; i++)
            {
                if (quest_list[i].GetQuestId() == m_quest_response.quest_id)
                {
                    // Stays 0 when the quest is not in the user's list.
                    m_battle_result.pre_quest_clear_rank = quest_list[i].GetClearRank();
                    break;
                }
            }
        }

        // アイテム情報
        if (AppBattleData.GetAcquiredItems() != null)
        {
            foreach (KeyValuePair<int, aeList<stWaveDropItem.stDropItem>> wave_drop in AppBattleData.GetAcquiredItems())
            {
                for (int i = 0; i < wave_drop.Value.GetCount(); i++)
                {
                    switch (wave_drop.Value[i].type)
                    {
                        case stWaveDropItem.eItemType.Unit:
                            {
                                bool result = false;
                                List<AppUnitUserData> unit_list = AppApplicationManager.GetUserDataInstance().GetUnitList();
                                if (unit_list != null)
                                {
                                    for (int j = 0; j < unit_list.Count; j++)
                                    {
                                        if (unit_list[j].GetUnitId() == wave_drop.Value[i].item_id)
                                        {
                                            // A dropped unit the user already owns records its
                                            // current level, add count and ability slots. An
                                            // unowned one records level 1 and add 0.
                                            result = true;
                                            if (m_battle_result.pre_unit_data == null)
                                            {
                                                m_battle_result.pre_unit_data = new List<stBattleResultData.stPreUnit>();
                                            }

                                            stBattleResultData.stPreUnit pre_unit_data = new stBattleResultData.stPreUnit();
                                            pre_unit_data.unit_id = unit_list[j].GetUnitId();
                                            pre_unit_data.level = unit_list[j].GetLevel();
                                            pre_unit_data.add_num = unit_list[j].GetAddNum();

                                            List<AppSetAbilityUserData> ability_list = unit_list[j].GetSetAbilityList();

                                            if (ability_list != null)
                                            {
                                                if (ability_list.Count > 0)
                                                {
                                                    pre_unit_data.slot = new List<stBattleResultData.stPreAbility>();
                                                }

                                                for (int k = 0; k < ability_list.Count; k++)
                                                {
                                                    AppAbilityUserData ability = ability_list[k].GetAbilityFromRefOrRetain();
                                                    stBattleResultData.stPreAbility set_ability = new stBattleResultData.stPreAbility();
                                                    set_ability.ability_id = ability.GetAbilityId();
                                                    set_ability.add_num = ability.GetAddNum();
                                                    pre_unit_data.slot.Add(set_ability);
                                                }
                                            }

                                            // Compares the new snapshot with those already stored
                                            // before adding it.
                                            if (!m_battle_result.pre_unit_data.Contains(pre_unit_data))
                                            {
                                                m_battle_result.pre_unit_data.Add(pre_unit_data);
                                            }
                                            break;
                                        }
                                    }
                                }

                                if (!result)
                                {
                                    if (m_battle_result.pre_unit_data == null)
                                    {
                                        m_battle_result.pre_unit_data = new List<stBattleResultData.stPreUnit>();
                                    }
                                    stBattleResultData.stPreUnit pre_unit_data = new stBattleResultData.stPreUnit();
                                    pre_unit_data.unit_id = wave_drop.Value[i].item_id;
                                    pre_unit_data.level = 1;
                                    pre_unit_data.add_num = 0;

                                    if (!m_battle_result.pre_unit_data.Contains(pre_unit_data))
                                    {
                                        m_battle_result.pre_unit_data.Add(pre_unit_data);
                                    }
                                }
                            }
                            break;
                        case stWaveDropItem.eItemType.Ability:
                            {
                                bool result = false;
                                List<AppAbilityUserData> ability_list = AppApplicationManager.GetUserDataInstance().GetAbilityList();
                                if (ability_list != null)
                                {
                                    for (int j = 0; j < ability_list.Count; j++)
                                    {
                                        if (ability_list[j].GetAbilityId() == wave_drop.Value[i].item_id)
                                        {
                                            result = true;
                                            if (m_battle_result.pre_ability_data == null)
                                            {
                                                m_battle_result.pre_ability_data = new List<stBattleResultData.stPreAbility>();
                                            }

                                            stBattleResultData.stPreAbility pre_ability_data = new stBattleResultData.stPreAbility();
                                            pre_ability_data.ability_id = ability_list[j].GetAbilityId();
                                            pre_ability_data.add_num = ability_list[j].GetAddNum();

                                            if (!m_battle_result.pre_ability_data.Contains(pre_ability_data))
                                            {
                                                m_battle_result.pre_ability_data.Add(pre_ability_data);
                                            }
                                            break;
                                        }
                                    }
                                }
                                if (!result)
                                {
                                    if (m_battle_result.pre_ability_data == null)
                                    {
                                        m_battle_result.pre_ability_data = new List<stBattleResultData.stPreAbility>();
                                    }
                                    stBattleResultData.stPreAbility pre_ability_data = new stBattleResultData.stPreAbility();
                                    pre_ability_data.ability_id = wave_drop.Value[i].item_id;
                                    pre_ability_data.add_num = 0;

                                    if (!m_battle_result.pre_ability_data.Contains(pre_ability_data))
                                    {
                                        m_battle_result.pre_ability_data.Add(pre_ability_data);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        m_battle_result.input_data = new stBattleResultData.stInputData();
        m_battle_result.input_data.total_score = GetTotalScoreInGame();
        AppBattleData.stInputInfo total_tap_count = AppBattleData.GetTotalInputCountInGame();
        m_battle_result.input_data.excellent = total_tap_count.excellent;
        m_battle_result.input_data.good = total_tap_count.good;
        m_battle_result.input_data.miss = total_tap_count.miss;
        // The rank is computed from the same tap totals just stored.
        m_battle_result.input_data.rank = (int)AppBattleData.GetClearRank();

        m_battle_result.unit_data = new List<stBattleResultData.stUnit>();
        for (int i = 0; i < AppBattleObject.GetUnitController().GetUnitCount(); i++)
        {
            stBattleResultData.stUnit unit_data = new stBattleResultData.stUnit();
            unit_data.unit_id = AppBattleObject.GetUnitController().GetUnit(i).GetUnitUserData().GetMasterData().GetId();
            unit_data.level = AppBattleObject.GetUnitController().GetUnit(i).GetUnitUserData().GetLevel();
            unit_data.add_num = AppBattleObject.GetUnitController().GetUnit(i).GetUnitUserData().GetAddNum();
            unit_data.limit_break = AppBattleObject.GetUnitController().GetUnit(i).GetUnitUserData().GetLimitBreakNum();
            unit_data.exp = AppBattleObject.GetUnitController().GetUnit(i).GetUnitUserData().GetExp();
            unit_data.add_exp = AppBattleData.GetUnitExp(i);
            // GetMVPUnitIndex is recomputed for each unit and reads the same record every time.
            unit_data.is_mvp = (i == AppBattleData.GetMVPUnitIndex());

            m_battle_result.unit_data.Add(unit_data);
        }

        m_battle_result.player_data = new stBattleResultData.stPlayerData();
        m_battle_result.player_data.level = AppApplicationManager.GetUserDataInstance().GetLevel();
        m_battle_result.player_data.exp = AppApplicationManager.GetUserDataInstance().GetExp();
        m_battle_result.player_data.add_exp = AppBattleData.GetPlayerExp();
        // Gold before the reward. GetResultAcquiredCoin later subtracts this from the updated
        // gold.
        m_battle_result.player_data.coin = AppApplicationManager.GetUserDataInstance().GetGold();
        m_battle_result.player_data.add_coin = AppBattleData.GetAcquiredCoin();

        if (AppBattleData.GetAcquiredItems() != null)
        {
            // Flattens acquired items across waves in dictionary order.
            aeList <stWaveDropItem.stDropItem> result_drop_items = new aeList<stWaveDropItem.stDropItem>(32);

            foreach (KeyValuePair<int, aeList<stWaveDropItem.stDropItem>> wave_drop in AppBattleData.GetAcquiredItems())
            {
                for (int i = 0; i < wave_drop.Value.GetCount(); i++)
                {
                    result_drop_items.Add(wave_drop.Value[i]);
                }
            }

            if ( result_drop_items != null )
            {
                m_battle_result.item_data = new List<stBattleResultData.stItem>();
                for ( int i = 0 ; i < result_drop_items.GetCount() ; i++ )
                {
                    bool is_new = false;
                    switch (( result_drop_items[i].type ))
                    {
                        case stWaveDropItem.eItemType.Ability:
                            is_new = AppNewmarkDataContainer.GetInstance().IsNewAbility( result_drop_items[i].item_id );
                            break;
                        case stWaveDropItem.eItemType.Item:
                            is_new = AppNewmarkDataContainer.GetInstance().IsNewItem( result_drop_items[i].item_id );
                            break;
                        case stWaveDropItem.eItemType.Unit:
                            is_new = AppNewmarkDataContainer.GetInstance().IsNewUnit( result_drop_items[i].item_id );
                            break;
                        case stWaveDropItem.eItemType.Piece:
                            is_new = AppNewmarkDataContainer.GetInstance().IsNewPiece( result_drop_items[i].item_id );
                            break;
                    }

                    // Only the first occurrence of an ID and type keeps the new mark. Later
                    // duplicates go through CheckSameNewItem and come back false.
                    if (is_new)
                    {
                        is_new = CheckSameNewItem( result_drop_items , i , result_drop_items[i].item_id , result_drop_items[i].type );
                    }

                    stBattleResultData.stItem result_item = new stBattleResultData.stItem();

                    result_item.type = result_drop_items[i].type;
                    result_item.item_id = result_drop_items[i].item_id;
                    result_item.is_new = is_new;

                    m_battle_result.item_data.Add(result_item);
                }
            }
        }
    }
    public static void SetBattleResultResumeData( AppQuestEndRequest.Result result_param )
    {
        // Only the parts present in the result overwrite the snapshot. With a null result, the
        // condition IDs and pieces already there stay.
        if (result_param != null && result_param.get_item.add_cond_item != null)
        {
            m_battle_result.add_cond_id = new List<int>();

            for (int i = 0; i < result_param.get_item.add_cond_item.Count; i++)
            {
                m_battle_result.add_cond_id.Add(result_param.get_item.add_cond_item[i].addcond_id);
            }
        }

        // The friend point is read only when a result is given.
        if (result_param != null)
        {
            m_battle_result.player_data.add_friend_point = result_param.get_friend_point;
        }

        if (result_param != null && result_param.piece_list != null)
        {
            m_battle_result.piece_data = new List<stBattleResultData.stPiece>();
            for (int i = 0; i < result_param.piece_list.Count; i++)
            {
                stBattleResultData.stPiece piece_data = new stBattleResultData.stPiece();
                AppQuestEndRequest.Result.PieceList tmp = result_param.piece_list[i];
                piece_data.item_id = tmp.item_id;

                // The piece count from the server is stored in life.
                piece_data.life = result_param.piece_list[i].count;

                m_battle_result.piece_data.Add(piece_data);
            }
        }
    }

    public static void SetBattleResultResumeData( List<AppPvpSaveBattleResultRequest.ResultPiece> result_param )
    {
        if ( result_param != null )
        {
            m_battle_result.piece_data = new List<stBattleResultData.stPiece>();
            for (int i = 0; i < result_param.Count; i++)
            {
                stBattleResultData.stPiece piece_data = new stBattleResultData.stPiece();
                
                piece_data.item_id = result_param[i].GetItemId();

                piece_data.life = result_param[i].GetCount();

                m_battle_result.piece_data.Add(piece_data);
            }
        }
    }

    /// <summary>
    /// クエスト進捗が不正かを設定する
    /// </summary>
    public static void SetNonClearQuestProgress()
    {
        // -1 marks the quest progress as not cleared. GetQuestProgress returns this value and
        // CreateBattleResultResumeData saves it.
        m_battle_result.pre_quest_clear_rank = -1;
    }

    /// <summary>
    /// クエスト進捗を取得する
    /// </summary>
    public static int GetQuestProgress()
    {
        return m_battle_result.pre_quest_clear_rank;
    }

    public static List<stBattleResultData.stPreUnit> GetPreUnitList()
    {
        return m_battle_result.pre_unit_data;
    }

    public static List<stBattleResultData.stPreAbility> GetPreAbilityList()
    {
        return m_battle_result.pre_ability_data;
    }

    private static bool CheckSameNewItem(aeList<stWaveDropItem.stDropItem> items , int index , int item_id , stWaveDropItem.eItemType type )
    {
        // Only positions before index are compared, so the first occurrence of an ID and type
        // returns true.
        for (int j = 0; j < items.GetCount(); j++)
        {
            if ( index > j )
            {
                stWaveDropItem.stDropItem tmp = items[j];

                if ( tmp.item_id == item_id )
                {
                    if ( items[j].type == type )
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Turns a dotted version into major×10000+minor×100+revision, so "1.2.3" becomes 10203. A part
    /// that fails to parse counts as 0, and parts after the third are ignored.
    /// </summary>
    private static int GetVersion( string ver )
    {
        int major = 0;
        int minor = 0;
        int revision = 0;

        string[] words = ver.Split( '.');

        if ( words.Length > 0 && Int32.TryParse( words[0] , out major ) )
        {
            major *= 10000;
        }
        if ( words.Length > 1 && Int32.TryParse( words[1] , out minor ) )
        {
            minor *= 100;
        }
        if ( words.Length > 2 && Int32.TryParse( words[2] , out revision ) )
        {
            revision *= 1;
        }
        return major + minor + revision;
    }

    public static void CreateResumeData( AppBattleData.stQuestReponse quest_response )
    {
        // Copies the response, resets counters through Initialize, then writes a Start save. This
        // order makes the save hold the new quest's data.
        m_quest_response.Copy(quest_response);
        AppBattleData.Initialize();
        AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.Start);
    }

    public static void CreateResumeData(AppBattleResumeDataContainer.eResumeLocation location)
    {
        // 本体
        aeJsonData json = aeJsonData.NewObjectJsonData();

        // 本体の管理情報
        json["ver"] = m_quest_response.version;
        // A null time is saved as an empty string.
        json["tt"] = (m_quest_response.time == null) ? string.Empty : m_quest_response.time;
        json["lc"] = (int)location;

        // A Delete location saves only the header, which LoadResumeData recognises and stops on.
        if (location != AppBattleResumeDataContainer.eResumeLocation.Delete)
        {
            // バトルレジュームデータの作成
            AppBattleData.CreateResumeData(json);

            if (AppBattleResumeDataContainer.IsBattleResult(location))
            {
                // バトルリザルトレジュームデータの作成
                AppBattleData.CreateBattleResultResumeData(json);
            }
        }

        AppBattleResumeDataContainer.GetInstance().SaveData(json);
    }

    private static void CreateBattleResultResumeData(aeJsonData json)
    {
        // 遡及するドロップリスト
        json["rqpt"] = m_battle_result.pre_quest_clear_rank;
        // Result data is stored as flat keys and index-keyed objects. LoadBattleReusltResumeData
        // reads the same keys.
        if (m_battle_result.add_cond_id != null)
        {
            aeJsonData add_cond_ids = aeJsonData.NewArrayJsonData();
            for (int i = 0; i < m_battle_result.add_cond_id.Count; i++)
            {
                add_cond_ids.Add(m_battle_result.add_cond_id[i]);
            }

            string ser = add_cond_ids.Serialize();

            // Each sub-object is attached only when its serialised text is non-empty.
            if (ser != null && ser != string.Empty)
            {
                json["rait"] = add_cond_ids;
            }
        }

        if (m_battle_result.piece_data != null)
        {
            aeJsonData pieces = aeJsonData.NewObjectJsonData();
            for (int i = 0; i < m_battle_result.piece_data.Count; i++)
            {
                aeJsonData piece = aeJsonData.NewObjectJsonData();
                piece["rpit"] = m_battle_result.piece_data[i].item_id;
                piece["rplt"] = m_battle_result.piece_data[i].life;
                // Entries are keyed by their index as text. The loader walks 0, 1, 2 and so on
                // until an index is missing.
                pieces[i.ToString()] = piece;
            }
            string ser = pieces.Serialize();

            if (ser != null && ser != string.Empty)
            {
                json["rpt"] = pieces;
            }
        }

        // 前回結果
        if (m_battle_result.pre_unit_data != null)
        {
            aeJsonData pre_units = aeJsonData.NewObjectJsonData();
            for (int i = 0; i < m_battle_result.pre_unit_data.Count; i++)
            {
                aeJsonData pre_unit = aeJsonData.NewObjectJsonData();
                pre_unit["rpuit"] = m_battle_result.pre_unit_data[i].unit_id;
                pre_unit["rpult"] = m_battle_result.pre_unit_data[i].level;
                pre_unit["rpuat"] = m_battle_result.pre_unit_data[i].add_num;

                stBattleResultData.stPreUnit tmp = m_battle_result.pre_unit_data[i];

                if (tmp.slot != null)
                {
                    aeJsonData pre_slot = aeJsonData.NewObjectJsonData();
                    for (int j = 0; j < m_battle_result.pre_unit_data[i].slot.Count; j++)
                    {
                        aeJsonData pre_ability = aeJsonData.NewObjectJsonData();
                        pre_ability["rpusait"] = m_battle_result.pre_unit_data[i].slot[j].ability_id;
                        pre_ability["rpusaat"] = m_battle_result.pre_unit_data[i].slot[j].add_num;

                        pre_slot[j.ToString()] = pre_ability;
                    }

                    string slot_ser = pre_slot.Serialize();

                    if (slot_ser != null && slot_ser != string.Empty)
                    {
                        pre_unit["rpusat"] = pre_slot;
                    }
                }
                
                pre_units[i.ToString()] = pre_unit;
            }

            string ser = pre_units.Serialize();

            if (ser != null && ser != string.Empty)
            {
                json["rput"] = pre_units;
            }
        }

        // 前回結果のアイテム情報
        if (m_battle_result.pre_ability_data != null)
        {
            aeJsonData pre_items = aeJsonData.NewObjectJsonData();
            for (int i = 0; i < m_battle_result.pre_ability_data.Count; i++)
            {
                aeJsonData pre_item = aeJsonData.NewObjectJsonData();
                pre_item["rpait"] = m_battle_result.pre_ability_data[i].ability_id;
                pre_item["rpaat"] = m_battle_result.pre_ability_data[i].add_num;
                pre_items[i.ToString()] = pre_item;
            }
            
            string ser = pre_items.Serialize();

            if ( ser != null && ser != string.Empty )
            {
                json["rpat"] = pre_items;
            }
        }

        // 結果のスコア情報
        json["ritst"] = m_battle_result.input_data.total_score;
        json["riet"] = m_battle_result.input_data.excellent;
        json["rigt"] = m_battle_result.input_data.good;
        json["rimt"] = m_battle_result.input_data.miss;
        json["rirt"] = m_battle_result.input_data.rank;

        // 結果のユニット情報
        if (m_battle_result.unit_data != null)
        {
            aeJsonData units = aeJsonData.NewObjectJsonData();
            for (int i = 0; i < m_battle_result.unit_data.Count; i++)
            {
                aeJsonData unit = aeJsonData.NewObjectJsonData();
                unit["ruit"] = m_battle_result.unit_data[i].unit_id;
                unit["rult"] = m_battle_result.unit_data[i].level;
                unit["ruet"] = m_battle_result.unit_data[i].exp;
                unit["ruat"] = m_battle_result.unit_data[i].add_num;
                unit["rulbt"] = m_battle_result.unit_data[i].limit_break;
                unit["ruaet"] = m_battle_result.unit_data[i].add_exp;
                unit["rumt"] = m_battle_result.unit_data[i].is_mvp;

                units[i.ToString()] = unit;
            }
            string ser = units.Serialize();

            if (ser != null && ser != string.Empty)
            {
                json["rut"] = units;
            }
        }

        // 結果のプレイヤー情報
        json["rprt"] = m_battle_result.player_data.level;
        json["rpet"] = m_battle_result.player_data.exp;
        json["rpaet"] = m_battle_result.player_data.add_exp;
        json["rpct"] = m_battle_result.player_data.coin;
        json["rpact"] = m_battle_result.player_data.add_coin;
        json["rpft"] = m_battle_result.player_data.add_friend_point;

        // 結果のドロップ情報
        if (m_battle_result.item_data != null )
        {
            aeJsonData items = aeJsonData.NewObjectJsonData();
            for (int i = 0; i < m_battle_result.item_data.Count; i++)
            {
                aeJsonData item = aeJsonData.NewObjectJsonData();
                item["ritt"] = (int)m_battle_result.item_data[i].type;
                item["riit"] = m_battle_result.item_data[i].item_id;
                item["rint"] = m_battle_result.item_data[i].is_new;

                items[i.ToString()] = item;
            }

            string ser = items.Serialize();

            if( ser != null && ser != string.Empty )
            {
                json["rit"] = items;
            }
        }
    }

    private static void CreateResumeData(aeJsonData json)
    {
        // Main battle state. The keys must stay in step with LoadBattleResumeData, which reads
        // many of them without checking that they exist.
        json["btt"] = m_quest_response.type;

        json["uq"] = m_quest_response.user_quest_id;
        json["ub"] = m_quest_response.user_battle_management_id;

        if (m_quest_response.drop_result != null)
        {
            aeJsonData drop_result = aeJsonData.NewArrayJsonData();
            for (int i = 0; i < m_quest_response.drop_result.Length; i++)
            {
                drop_result.Add(m_quest_response.drop_result[i]);
            }
            json["drt"] = drop_result;
        }

        if (m_quest_response.piece_result != null)
        {
            aeJsonData piece_result = aeJsonData.NewArrayJsonData();
            for (int i = 0; i < m_quest_response.piece_result.Length; i++)
            {
                piece_result.Add(m_quest_response.piece_result[i]);
            }
            json["prt"] = piece_result;
        }

        if (m_quest_response.piece_prob_list != null && m_quest_response.piece_prob_list.Length != 0)
        {
            aeJsonData piece_drop_probability = aeJsonData.NewArrayJsonData();
            for (int i = 0; i < m_quest_response.piece_prob_list.Length; i++)
            {
                // Probabilities are saved as text and parsed back with float.Parse.
                piece_drop_probability.Add(m_quest_response.piece_prob_list[i].ToString());
            }
            json["pplt"] = piece_drop_probability;
        }

        json["gg"] = m_quest_response.gold;
        json["ue"] = m_quest_response.user_exp;
        json["ce"] = m_quest_response.unit_exp;
        json["ppc"] = m_quest_response.piece_drop_pre_count;

        json["sd"] = m_quest_response.current_deck_index;

        json["ept"] = m_event_point;
        json["si"] = m_selet_unit_index;
        json["wi"] = m_wave_index;
        json["pi"] = m_process_index;

        json["qi"] = m_quest_response.quest_id;

        json["cf"] = m_continued;

        json["c"] = m_quest_drop_info.coin;

        if (m_quest_response.drop_items != null && m_quest_response.drop_items.Length > 0)
        {
            aeJsonData drop_items = aeJsonData.NewArrayJsonData();

            for (int i = 0; i < m_quest_response.drop_items.Length; i++)
            {
                aeJsonData drop = aeJsonData.NewObjectJsonData();

                drop["ri"] = m_quest_response.drop_items[i].index;
                drop["rc"] = m_quest_response.drop_items[i].count;

                drop_items.Add(drop);
            }

            json["rid"] = drop_items;
        }

        if (m_quest_response.drop_units != null && m_quest_response.drop_units.Length > 0)
        {
            aeJsonData drop_units = aeJsonData.NewArrayJsonData();

            for (int i = 0; i < m_quest_response.drop_units.Length; i++)
            {
                aeJsonData drop = aeJsonData.NewObjectJsonData();

                drop["ri"] = m_quest_response.drop_units[i].index;
                drop["rc"] = m_quest_response.drop_units[i].count;

                drop_units.Add(drop);
            }

            json["rud"] = drop_units;
        }

        if (m_quest_response.drop_abilities != null && m_quest_response.drop_abilities.Length > 0)
        {
            aeJsonData drop_abilities = aeJsonData.NewArrayJsonData();

            for (int i = 0; i < m_quest_response.drop_abilities.Length; i++)
            {
                aeJsonData drop = aeJsonData.NewObjectJsonData();

                drop["ri"] = m_quest_response.drop_abilities[i].index;
                drop["rc"] = m_quest_response.drop_abilities[i].count;

                drop_abilities.Add(drop);
            }

            json["rad"] = drop_abilities;
        }

        if (m_quest_response.drop_pieces != null && m_quest_response.drop_pieces.Length > 0)
        {
            aeJsonData drop_pieces = aeJsonData.NewArrayJsonData();

            for (int i = 0; i < m_quest_response.drop_pieces.Length; i++)
            {
                aeJsonData drop = aeJsonData.NewObjectJsonData();

                drop["ri"] = m_quest_response.drop_pieces[i].index;
                drop["rc"] = m_quest_response.drop_pieces[i].count;

                drop_pieces.Add(drop);
            }

            json["rpd"] = drop_pieces;
        }

        json["sut"] = m_quest_response.support_unit_type;

        json["npc"] = m_quest_response.npc_flag;
        
        // Writes one array per process under the key prefix plus its index. The loader stops at
        // the first missing index.
        if (m_wave_drop_info.drop_items != null)
        {
            for (int i = 0; i < m_wave_drop_info.drop_items.GetCount(); i++)
            {
                aeJsonData drop_items = aeJsonData.NewArrayJsonData();

                for (int j = 0; j < m_wave_drop_info.drop_items[i].drop.GetCount(); j++)
                {
                    aeJsonData drop = aeJsonData.NewObjectJsonData();
                    drop["it"] = (int)m_wave_drop_info.drop_items[i].drop[j].type;
                    drop["id"] = m_wave_drop_info.drop_items[i].drop[j].item_id;

                    drop_items.Add(drop);
                }

                json["wpd" + i] = drop_items;
            }
        }

        if (m_battle_data != null)
        {
            aeJsonData info = aeJsonData.NewObjectJsonData();

            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                aeJsonData wave_info = aeJsonData.NewObjectJsonData();

                for (int i = 0; i < battle.Value.process.GetCount(); i++)
                {
                    aeJsonData process_info = aeJsonData.NewObjectJsonData();
                    for (int j = 0; j < battle.Value.process[i].input.GetCount(); j++)
                    {
                        // Each tap code goes under its own key with the tap index appended. The
                        // loader reads taps until one is missing.
                        process_info["i" + j] = battle.Value.process[i].input[j];
                    }
                    process_info["s"] = battle.Value.process[i].score;

                    wave_info["rp" + i] = process_info;
                }

                wave_info["sr"] = battle.Value.add_score;
                wave_info["w"] = battle.Value.win;
                wave_info["t"] = battle.Value.tension;
                wave_info["fr"] = battle.Value.fever_remain;

                wave_info["rcb1"] = battle.Value.coin_bonus_rate;
                wave_info["rcb2"] = battle.Value.coin_bonus_const;

                wave_info["peb1"] = battle.Value.player_exp_bonus_rate;
                wave_info["peb2"] = battle.Value.player_exp_bonus_const;

                wave_info["ueb1"] = battle.Value.unit_exp_bonus_rate;
                wave_info["ueb2"] = battle.Value.unit_exp_bonus_const;

                wave_info["utp2"] = battle.Value.total_point_bonus_const;
                wave_info["utp1"] = battle.Value.total_point_bonus_rate;

                wave_info["etp2"] = battle.Value.total_enemy_point_bonus_const;
                wave_info["etp1"] = battle.Value.total_enemy_point_bonus_rate;

                wave_info["tes"]   = battle.Value.enemy_score;
                wave_info["tesk"]  = battle.Value.enemy_skill_bonus;

                wave_info["tete"]  = battle.Value.enemy_total_excellent;
                wave_info["tev"]   = battle.Value.enemy_examiner_value;
                wave_info["tevc"]  = battle.Value.enemy_examiner_value_count;

                wave_info["tpv"]   = battle.Value.player_examiner_value;
                wave_info["tpvc"]  = battle.Value.player_examiner_value_count;

                // 欠片ドロップ関連
                wave_info["tpdp"] = battle.Value.piece_drop_passed;
                wave_info["tppd"] = battle.Value.piece_drop;

                // Wave entries are keyed by unit index as text. The loader parses the key back
                // with Int32.Parse.
                info[battle.Key.ToString()] = wave_info;
            }
            string ser = info.Serialize();

            if ( ser != null && ser != string.Empty )
            {
                json["bd"] = info;
            }
        }

        if (m_continue_previous_scores != null && m_continue_previous_scores.GetCount() > 0)
        {
            aeJsonData continue_previous_scores = aeJsonData.NewArrayJsonData();

            for (int i = 0; i < m_continue_previous_scores.GetCount(); ++i)
            {
                continue_previous_scores.Add(m_continue_previous_scores[i]);
            }

            json["cs"] = continue_previous_scores;
        }

        if (m_acquired_items != null)
        {
            aeJsonData get_item = aeJsonData.NewObjectJsonData();

            foreach (KeyValuePair<int, aeList<stWaveDropItem.stDropItem>> wave_drop in m_acquired_items)
            {
                aeJsonData wave_item = aeJsonData.NewArrayJsonData();

                for (int i = 0; i < wave_drop.Value.GetCount(); i++)
                {
                    aeJsonData acquired_drop = aeJsonData.NewObjectJsonData();
                    acquired_drop["it"] = (int)m_acquired_items[wave_drop.Key][i].type;
                    acquired_drop["id"] = m_acquired_items[wave_drop.Key][i].item_id;

                    wave_item.Add(acquired_drop);
                }

                get_item[wave_drop.Key.ToString()] = wave_item;
            }
            string ser = get_item.Serialize();

            if ( ser != null && ser != string.Empty )
            {
                json["ai"] = get_item;
            }
        }

        // Enemy inputs are read by keys 0 to Count-1. Processes with empty lists are not written,
        // and the loader stops at the first missing index.
        if (m_enemy_input_info != null)
        {
            for (int i = 0; i < m_enemy_input_info.Count; i++)
            {
                if (m_enemy_input_info[i].GetCount() > 0)
                {
                    aeJsonData input_point = aeJsonData.NewArrayJsonData();

                    for (int j = 0; j < m_enemy_input_info[i].GetCount(); j++)
                    {
                        aeJsonData input = aeJsonData.NewObjectJsonData();
                        input["ei"] = m_enemy_input_info[i][j];
                        input_point.Add(input);
                    }

                    json["ep" + i] = input_point;
                }
            }
        }

        // Saves -1 when no controller exists, and ReflectResumeData then skips setting the main
        // unit.
        json["pmi"] = (AppBattleObject.GetUnitController() == null) ? -1 : AppBattleObject.GetUnitController().GetMainUnitIndex();

        // Enemy score, tension and fever count are saved from the live controller, defaulting to 0
        // without one.
        json["es"] = (AppBattleObject.GetEnemyUnitController() == null) ? 0 : AppBattleObject.GetEnemyUnitController().GetScore();
        json["et"] = (AppBattleObject.GetEnemyUnitController() == null) ? 0 : AppBattleObject.GetEnemyUnitController().GetMainUnit().GetTension();
        json["er"] = (AppBattleObject.GetEnemyUnitController() == null) ? 0 : AppBattleObject.GetEnemyUnitController().GetMainUnit().GetFeverRemainCount();

        // フレーズレジュームデータをExport
        ExportPhraseResumeData("php", m_player_phrase_data, ref json);
        ExportPhraseResumeData("phe", m_enemy_phrase_data, ref json);

        // バトルスキルレジュームデータをExport
        ExportSkillResumeData("sdp", m_player_skill_info, ref json);
        ExportSkillResumeData("sde", m_enemy_skill_info, ref json);

        // サポートユニットの情報
        if (m_quest_response.support_unit_data != null)
        {
            json["sud"] = m_quest_response.support_unit_data.SerializeToJson();
        }

        // PVP
        if( IsPVP() )
        {
            // PvP-only keys, written only for PvP responses. The loader reads them under the same
            // condition.
            json["pot"] = m_quest_response.opponents_user_id;
            if ( m_quest_response.enemy_unit_list != null )
            {
                for ( int i = 0 ; i < m_quest_response.enemy_unit_list.Length ; i++ )
                {
                    json["pelt"+i] = m_quest_response.enemy_unit_list[i].SerializeToJson();
                }
            }
            if ( m_quest_response.cooktheme_id != null )
            {
                for ( int i = 0 ; i < m_quest_response.cooktheme_id.Length ; i++ )
                {
                    json["pct" + i] = m_quest_response.cooktheme_id[i];
                }
            }
            json["pdt"] = m_quest_response.difficult_id;
            json["pet"] = m_quest_response.examiner_id;
            json["ppt"] = m_quest_response.piece_id;
            json["piet"] = m_quest_response.excellent_rate;
            json["pigt"] = m_quest_response.good_rate;
            json["pimt"] = m_quest_response.miss_rate;
        }
    }

    public static AppBattleData.eResumeData IsExistResumeData()
    {
        // Convenience overload that discards every out value and returns only the resume kind.
        int type = 0;
        bool is_expiration = false;
        bool is_piece_robbed = false;
        long user_quest_id = 0;
        long user_battle_mng_id = 0;
        long opponents_user_id = 0;

        return IsExistResumeData(ref type, ref is_expiration, ref is_piece_robbed, ref user_quest_id, ref user_battle_mng_id, ref opponents_user_id);
    }

    public static AppBattleData.eResumeData IsExistResumeData( ref int type, ref bool is_expiration, ref bool is_piece_robbed, ref long user_quest_id, ref long user_battle_mng_id , ref long opponents_user_id)
    {
        aeJsonData json = AppBattleResumeDataContainer.GetInstance().LoadData();

        if (json == null)
        {
            return AppBattleData.eResumeData.None;
        }

        // The location key is read without an existence check. Every save written here, including
        // the delete header, contains it.
        AppBattleResumeDataContainer.eResumeLocation location = (AppBattleResumeDataContainer.eResumeLocation)(int)json["lc"];

        if (json.IsExistProperty("btt"))
        {
            type = (int)json["btt"];
        }
        else
        {
            type = 0;
        }

        // 欠片が盗まれてるか？
        if ( json.IsExistProperty( "ppt" ) )
        {
            int piece_id = (int)json["ppt"];
            is_piece_robbed = ( piece_id > 0 );
        }

        if (json.IsExistProperty("uq"))
        {
            // バージョン違いの 0.x.x だとunboxに失敗してInvalidCastException出る
            if ( json["uq"].GetJsonType() == aeJsonData.eType.Integer )
            {
                int _user_quest_id = (int)json["uq"];
                user_quest_id = _user_quest_id;
            }
            else
            {
                user_quest_id = (long)json["uq"];
            }
        }

        if (json.IsExistProperty("ub"))
        {
            // バージョン違いの 0.x.x だとunboxに失敗してInvalidCastException出る
            if ( json["ub"].GetJsonType() == aeJsonData.eType.Integer )
            {
                int _user_battle_mng_id = (int)json["ub"];
                user_battle_mng_id = _user_battle_mng_id;
            }
            else
            {
                user_battle_mng_id = (long)json["ub"];
            }
        }

        if ( json.IsExistProperty( "pot" ) )
        {
            if ( json["pot"].GetJsonType() == aeJsonData.eType.Integer )
            {
                int _opponents_user_id = (int)json["pot"];
                opponents_user_id = _opponents_user_id;
            }
            else
            {
                opponents_user_id = (long)json["pot"];
            }
        }

        if (json.IsExistProperty("ver"))
        {
            // Saves older than the fixed version literal are marked expired. For example, "1.9.0"
            // gives 10900, below 20000.
            if ( GetVersion("2.0.0") > GetVersion( (string)json["ver"] ) )
            {
                is_expiration = true;
            }
        }

        AppBattleData.eResumeData resume_data = AppBattleData.eResumeData.None ;
        // Mid-battle locations resume into the battle and result locations into the result screen.
        // PreResult and Delete resume nothing.
        switch (location)
        {
            case AppBattleResumeDataContainer.eResumeLocation.Start:
            case AppBattleResumeDataContainer.eResumeLocation.Continue:
            case AppBattleResumeDataContainer.eResumeLocation.VS:
            case AppBattleResumeDataContainer.eResumeLocation.ProcessStart:
            case AppBattleResumeDataContainer.eResumeLocation.PostSkill:
            case AppBattleResumeDataContainer.eResumeLocation.Operation:
            case AppBattleResumeDataContainer.eResumeLocation.WaveResult:
            case AppBattleResumeDataContainer.eResumeLocation.WaveResultOfError:
                {
                    resume_data = AppBattleData.eResumeData.Battle;
                    break;
                }
            case AppBattleResumeDataContainer.eResumeLocation.PreResult:
            case AppBattleResumeDataContainer.eResumeLocation.Delete:
                break;
            case AppBattleResumeDataContainer.eResumeLocation.Result:
            case AppBattleResumeDataContainer.eResumeLocation.DemoEnd:
                {
                    resume_data = AppBattleData.eResumeData.Result;
                    break;
                }
        }

        // Expiry by age and by quest is checked only when something is resumable. The version
        // check above runs either way.
        if(resume_data != AppBattleData.eResumeData.None)
        {
            // 期限切れの確認
            if (is_expiration == false)
            {
                if (json.IsExistProperty("tt"))
                {
                    string str_time = (string)json["tt"];
                    DateTime dateTime;
                    if (DateTime.TryParse(str_time, out dateTime))
                    {
                        TimeSpan timeSpan = AppNetDataContainer.GetInstance().GetPresumedServerTime() - dateTime;
                        int iDay = AppModuleConstHelper.GetExpireDayTime();
                        // The save expires when more whole days than the configured limit have
                        // passed. A limit of 0 or less disables this check.
                        if (iDay > 0 && timeSpan.Days > iDay)
                        {
                            is_expiration = true;
                        }
                    }
                }

                if (is_expiration == false)
                {
                    // ここで本体に記録されているクエストIDのクエストマスターが見つからなかったら期限切れとする
                    if (json.IsExistProperty("qi"))
                    {
                        int quest_id = (int)json["qi"];
                        // A quest ID with no master also counts as expired. The queried master is
                        // disposed right away.
                        AppQuestMasterData quest_master = AppDataUtil.QueryQuestMasterData(quest_id);
                        if (quest_master == null)
                        {
                            is_expiration = true;
                        }
                        else
                        {
                            AppDataUtil.DisposeData(quest_master);
                            quest_master = null;
                        }
                    }
                }
            }
        }

        return resume_data;
    }

    public static void DeleteResumeData()
    {
        // Overwrites the save with only a header whose location is Delete. IsExistResumeData maps
        // that to None, and LoadResumeData returns early on it.
        aeJsonData json = aeJsonData.NewObjectJsonData();

        // 本体の管理情報
        json["ver"] = "2.0.0";
        json["tt"] = AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString();
        json["lc"] = (int)AppBattleResumeDataContainer.eResumeLocation.Delete;

        AppBattleResumeDataContainer.GetInstance().SaveData(json);
    }

    private static void ExportPhraseResumeData( string tag , AppBattleRackPhrase.SuspendData suspend_data , ref aeJsonData json )
    {
        // Only valid suspend data is exported. A null or invalid holder writes no key, so the
        // importer returns null for it.
        if ( suspend_data != null && suspend_data.bValid )
        {
            aeJsonData dic = aeJsonData.NewObjectJsonData();

            dic["pht"] = suspend_data.play_time;
            dic["phg"] = suspend_data.ghost_data_ofs;
            dic["phm"] = suspend_data.marker_create_counter;
            dic["phc"] = suspend_data.cut_in_enemy;
            dic["phx"] = suspend_data.cut_in_examiner;
            dic["phts"] = suspend_data.total_success_count;
            dic["phec"] = suspend_data.excellent_count;
            dic["phgc"] = suspend_data.good_count;
            dic["phmc"] = suspend_data.miss_count;
            dic["phnc"] = suspend_data.not_input_count;
            dic["phcec"] = suspend_data.excellent_chain_count;
            dic["phcgc"] = suspend_data.good_chain_count;
            dic["phcmc"] = suspend_data.miss_chain_count;
            dic["phcemc"] = suspend_data.excellent_chain_max_count;
            dic["phcgmc"] = suspend_data.good_chain_max_count;
            dic["phcmmc"] = suspend_data.miss_chain_max_count;
            dic["phcs"] = suspend_data.score;
            dic["phct"] = suspend_data.tension;
            dic["phcc"] = (int)suspend_data.condition;
            dic["phpc"] = (int)suspend_data.prev_condition;
            dic["phfr"] = suspend_data.fever_remain;
            dic["phcbo"] = suspend_data.combo_tbl_ofs;

            dic["phte"] = suspend_data.total_excellent_count;

            dic["phev"] = suspend_data.examiner_value;
            dic["phevc"] = suspend_data.examiner_value_count;

            // Lists are written only when non-empty. When the key is missing, the importer leaves
            // the defaults.
            if (suspend_data.combo_log != null)
            {
                if (suspend_data.combo_log.GetCount() > 0)
                {
                    aeJsonData combo_log = aeJsonData.NewArrayJsonData();

                    foreach (int combo in suspend_data.combo_log)
                    {
                        combo_log.Add(combo);
                    }

                    dic["phcbl"] = combo_log;
                }
            }

            if (suspend_data.appear_uid_list != null)
            {
                if (suspend_data.appear_uid_list.GetCount() > 0)
                {
                    aeJsonData appear_uid_list = aeJsonData.NewArrayJsonData();
                    
                    foreach (int appear_id in suspend_data.appear_uid_list)
                    {
                        appear_uid_list.Add(appear_id);
                    }
                    
                    dic["pha"] = appear_uid_list;
                }
            }

            if (suspend_data.play_uid_list != null)
            {
                if (suspend_data.play_uid_list.GetCount() > 0)
                {
                    aeJsonData play_uid = aeJsonData.NewObjectJsonData();

                    for (int i = 0; i < suspend_data.play_uid_list.GetCount(); i++)
                    {
                        aeJsonData value = aeJsonData.NewObjectJsonData();

                        value["phmu"] = suspend_data.play_uid_list[i].uid;
                        value["phmt"] = suspend_data.play_uid_list[i].curve_timer;
                        value["phmd"] = suspend_data.play_uid_list[i].drop_id;
                        value["phma"] = suspend_data.play_uid_list[i].appear_id;
                        // The byte field is saved as an int and cast back to byte on import.
                        value["phmi"] = (int)suspend_data.play_uid_list[i].input_start_ofs;

                        play_uid[i.ToString()] = value;
                    }

                    dic["phr"] = play_uid;
                }
            }

            string ser = dic.Serialize();

            if ( ser != null && ser != string.Empty )
            {
                json[tag] = dic;
            }
        }
    }

    private static void ExportSkillResumeData( string tag , Dictionary<int , aeList < AppSkillBehaviorBase.stSuspendData>> suspend_data , ref aeJsonData json )
    {
        // An empty or null dictionary writes no key. ImportSkillResumeData then returns null,
        // which ReflectResumeData checks for.
        if (suspend_data != null && suspend_data.Count > 0 )
        {
            aeJsonData dic = aeJsonData.NewObjectJsonData();
            foreach (KeyValuePair<int, aeList<AppSkillBehaviorBase.stSuspendData>> skill in suspend_data)
            {
                aeJsonData skill_dic = aeJsonData.NewObjectJsonData();

                for (int i = 0; i < skill.Value.GetCount(); i++)
                {
                    aeJsonData value = aeJsonData.NewObjectJsonData();

                    // Only each skill's uid is saved. It is cast back to byte when imported.
                    value["sdu"] = (int)skill.Value[i].uid;

                    skill_dic["sdt" + i] = value;
                }
                dic[skill.Key.ToString()] = skill_dic;
            }
            string ser = dic.Serialize();

            if ( ser != null && ser != string.Empty )
            {
                json[tag] = dic;
            }
        }
    }

    public static AppBattleResumeDataContainer.eResumeLocation LoadResumeData( out aeJsonData json)
    {
        // Returns None without a save, and Delete for a deleted one without touching state.
        // Otherwise it loads the battle state and, for result locations, the result snapshot too.
        json = AppBattleResumeDataContainer.GetInstance().LoadData();

        if ( json == null)
        {
            return AppBattleResumeDataContainer.eResumeLocation.None;
        }

        // 削除済みなら他のデータは一切使わず終了
        AppBattleResumeDataContainer.eResumeLocation location = (AppBattleResumeDataContainer.eResumeLocation)(int)json["lc"];
        if (location == AppBattleResumeDataContainer.eResumeLocation.Delete)
        {
            return AppBattleResumeDataContainer.eResumeLocation.Delete;
        }

        // レジュームデータからのデータ取り出し
        LoadBattleResumeData( json );

        // バトルリザルトレジュメデータからのデータ取り出し
        if (AppBattleResumeDataContainer.IsBattleResult(location))
        {
            LoadBattleReusltResumeData(json);
        }

        return location;
    }

    private static void LoadBattleReusltResumeData(aeJsonData json)
    {
        // ロードしているサポートユニットの情報
        if ( m_quest_response.support_unit_data == null && json.IsExistProperty("sud") )
        {
            // Support unit data is restored here only if the battle loader left it null.
            m_quest_response.support_unit_data = new AppUnitUserData();
            m_quest_response.support_unit_data.UnserializeFrom((IDictionary)json["sud"], AppDataConst.eMustExists.False);
        }

        // Replaces the whole snapshot with empty lists, so every list is non-null after loading
        // whether or not its key was saved.
        m_battle_result = new stBattleResultData();
        m_battle_result.add_cond_id = new List<int>();
        m_battle_result.piece_data = new List<stBattleResultData.stPiece>();
        m_battle_result.pre_unit_data = new List<stBattleResultData.stPreUnit>();
        m_battle_result.pre_ability_data = new List<stBattleResultData.stPreAbility>();
        m_battle_result.input_data = new stBattleResultData.stInputData();
        m_battle_result.unit_data = new List<stBattleResultData.stUnit>();
        m_battle_result.player_data = new stBattleResultData.stPlayerData();
        m_battle_result.item_data = new List<stBattleResultData.stItem>();
        // ロードしているデータの内容反映
        {
            {
                // 遡及するドロップリスト
                m_battle_result.pre_quest_clear_rank = (int)json["rqpt"];
                // Required keys are cast without existence checks, while the optional lists are
                // guarded.
                if (json.IsExistProperty("rait"))
                {
                    for (int i = 0; i < json["rait"].GetCount(); i++)
                    {
                        m_battle_result.add_cond_id.Add((int)json["rait"][i]);
                    }
                }
                
                if (json.IsExistProperty("rpt"))
                {
                    for (int i = 0; json["rpt"].IsExistProperty(i); i++)
                    {
                        stBattleResultData.stPiece dictionary = new stBattleResultData.stPiece();

                        dictionary.item_id = (int)json["rpt"][i]["rpit"];
                        dictionary.life = (int)json["rpt"][i]["rplt"];
                        m_battle_result.piece_data.Add(dictionary);
                    }
                }
                // 前回結果
                if (json.IsExistProperty("rput"))
                {
                    for (int i = 0; json["rput"].IsExistProperty(i); i++)
                    {
                        stBattleResultData.stPreUnit dictionary = new stBattleResultData.stPreUnit();

                        dictionary.unit_id = (int)json["rput"][i]["rpuit"];
                        dictionary.level = (int)json["rput"][i]["rpult"];
                        dictionary.add_num = (int)json["rput"][i]["rpuat"];

                        if (json["rput"][i].IsExistProperty("rpusat"))
                        {
                            dictionary.slot = new List<stBattleResultData.stPreAbility>();

                            for (int j = 0; json["rput"][i]["rpusat"].IsExistProperty(j); j++)
                            {
                                stBattleResultData.stPreAbility ability = new stBattleResultData.stPreAbility();

                                ability.ability_id = (int)json["rput"][i]["rpusat"][j]["rpusait"];
                                ability.add_num = (int)json["rput"][i]["rpusat"][j]["rpusaat"];
                                dictionary.slot.Add(ability);
                            }
                        }
                        m_battle_result.pre_unit_data.Add(dictionary);
                    }
                }


                // 前回結果のアイテム情報
                if (json.IsExistProperty("rpat"))
                {
                    for (int i = 0; json["rpat"].IsExistProperty(i); i++)
                    {
                        stBattleResultData.stPreAbility dictionary = new stBattleResultData.stPreAbility();
                        dictionary.ability_id = (int)json["rpat"][i]["rpait"];
                        dictionary.add_num = (int)json["rpat"][i]["rpaat"];
                        m_battle_result.pre_ability_data.Add(dictionary);
                    }
                }

                // 結果のスコア情報
                m_battle_result.input_data.total_score = (int)json["ritst"];
                m_battle_result.input_data.excellent = (int)json["riet"];
                m_battle_result.input_data.good = (int)json["rigt"];
                m_battle_result.input_data.miss = (int)json["rimt"];
                m_battle_result.input_data.rank = (int)json["rirt"];
                // 結果のユニット情報
                if (json.IsExistProperty("rut"))
                {
                    for (int i = 0; json["rut"].IsExistProperty(i); i++)
                    {
                        stBattleResultData.stUnit dictionary = new stBattleResultData.stUnit();

                        dictionary.unit_id = (int)json["rut"][i]["ruit"];
                        dictionary.level = (int)json["rut"][i]["rult"];
                        dictionary.exp = (int)json["rut"][i]["ruet"];
                        dictionary.add_num = (int)json["rut"][i]["ruat"];
                        // A missing limit-break key loads as 0.
                        if (!json["rut"][i].IsExistProperty("rulbt"))
                        {
                            dictionary.limit_break = 0;
                        }
                        else
                        {
                            dictionary.limit_break = (int)json["rut"][i]["rulbt"];
                        }
                        dictionary.add_exp = (int)json["rut"][i]["ruaet"];
                        dictionary.is_mvp = (bool)json["rut"][i]["rumt"];
                        m_battle_result.unit_data.Add(dictionary);
                    }
                }

                // 結果のプレイヤー情報
                m_battle_result.player_data.level = (int)json["rprt"];
                m_battle_result.player_data.exp = (int)json["rpet"];
                m_battle_result.player_data.add_exp = (int)json["rpaet"];
                m_battle_result.player_data.coin = (int)json["rpct"];
                m_battle_result.player_data.add_coin = (int)json["rpact"];
                m_battle_result.player_data.add_friend_point = (int)json["rpft"] ;


                // 結果のドロップ情報
                if (json.IsExistProperty("rit"))
                {
                    for (int i = 0; json["rit"].IsExistProperty(i); i++)
                    {
                        stBattleResultData.stItem dictionary = new stBattleResultData.stItem();
                        dictionary.type = (stWaveDropItem.eItemType)(int)json["rit"][i]["ritt"];
                        dictionary.item_id = (int)json["rit"][i]["riit"];
                        dictionary.is_new = (bool)json["rit"][i]["rint"];
                        m_battle_result.item_data.Add(dictionary);
                    }
                }
            }
        }
    }

    private static void LoadBattleResumeData(aeJsonData json)
    {
        // Starts from an empty response, so every field missing from the save reverts to its
        // default.
        m_quest_response = new AppBattleData.stQuestReponse();

        if (json.IsExistProperty("ver"))
        {
            m_quest_response.version = (string)json["ver"];
        }
        else
        {
            // A missing version falls back to the same literal that DeleteResumeData writes.
            m_quest_response.version = "2.0.0";
        }

        if (json.IsExistProperty("tt"))
        {
            m_quest_response.time = (string)json["tt"];
        }
        else
        {
            m_quest_response.time = string.Empty;
        }

        if (json.IsExistProperty("btt"))
        {
            m_quest_response.type = (int)json["btt"];
        }
        else
        {
            m_quest_response.type = 0;
        }

        // バージョン違いの 0.x.x だとunboxに失敗してInvalidCastException出る
        if ( json["uq"].GetJsonType() == aeJsonData.eType.Integer )
        {
            int user_quest_id = (int)json["uq"];
            m_quest_response.user_quest_id = user_quest_id;
        }
        else
        {
            m_quest_response.user_quest_id = (long)json["uq"];
        }

        // バージョン違いの 0.x.x だとunboxに失敗してInvalidCastException出る
        if ( json["ub"].GetJsonType() == aeJsonData.eType.Integer )
        {
            int user_battle_management_id = (int)json["ub"];
            m_quest_response.user_battle_management_id = user_battle_management_id;
        }
        else
        {
            m_quest_response.user_battle_management_id = (long)json["ub"];
        }

        // ロードしているサポートユニットの情報
        if ( m_quest_response.support_unit_data == null && json.IsExistProperty("sud") )
        {
            m_quest_response.support_unit_data = new AppUnitUserData();
            m_quest_response.support_unit_data.UnserializeFrom((IDictionary)json["sud"], AppDataConst.eMustExists.False);
        }
        
        if (json.IsExistProperty("drt"))
        {
            List<string> drop_result = new List<string>();
            for (int i = 0; i < json["drt"].GetCount(); i++)
            {
                drop_result.Add((string)json["drt"][i]);
            }
            m_quest_response.drop_result = drop_result.ToArray();
        }

        if (json.IsExistProperty("prt"))
        {
            List<string> piece_result = new List<string>();
            for (int i = 0; i < json["prt"].GetCount(); i++)
            {
                piece_result.Add((string)json["prt"][i]);
            }
            m_quest_response.piece_result = piece_result.ToArray();
        }

        if (json.IsExistProperty("pplt"))
        {
            List<float> piece_prob_list = new List<float>();
            for ( int i = 0; i < json["pplt"].GetCount(); i++ )
            {
                piece_prob_list.Add(float.Parse((string)json["pplt"][i]));
            }
            m_quest_response.piece_prob_list = piece_prob_list.ToArray();
        }

        if (json.IsExistProperty("gg"))
        {
            m_quest_response.gold = (int)json["gg"];
        }

        if (json.IsExistProperty("ue"))
        {
            m_quest_response.user_exp = (int)json["ue"];
        }

        if (json.IsExistProperty("ce"))
        {
            m_quest_response.unit_exp = (int)json["ce"];
        }

        if (json.IsExistProperty("ppc"))
        {
            m_quest_response.piece_drop_pre_count = (int)json["ppc"];
        }

        // These keys are read unguarded, so any battle save must contain them.
        m_quest_response.current_deck_index = (int)json["sd"];

        m_event_point = (int)json["ept"];

        m_selet_unit_index = (int)json["si"];

        m_wave_index = (int)json["wi"];

        m_process_index = (int)json["pi"];

        m_quest_response.quest_id = (int)json["qi"];

        m_continued = (bool)json["cf"];

        m_quest_response.support_unit_type = (int)json["sut"];

        m_quest_response.npc_flag = (int)json["npc"];

        // Rebuilds the drop coin from the saved value rather than recomputing it.
        m_quest_drop_info = new stQuestDropItem((int)json["c"]);

        if (json.IsExistProperty("rid"))
        {
            m_quest_response.drop_items = new AppBattleData.stQuestDropReponse[json["rid"].GetCount()];
            for (int i = 0; i < json["rid"].GetCount(); i++)
            {
                m_quest_response.drop_items[i].index = (int)json["rid"][i]["ri"];
                m_quest_response.drop_items[i].count = (int)json["rid"][i]["rc"];
            }
        }

        if (json.IsExistProperty("rud"))
        {
            m_quest_response.drop_units = new AppBattleData.stQuestDropReponse[json["rud"].GetCount()];
            for (int i = 0; i < json["rud"].GetCount(); i++)
            {
                m_quest_response.drop_units[i].index = (int)json["rud"][i]["ri"];
                m_quest_response.drop_units[i].count = (int)json["rud"][i]["rc"];
            }
        }

        if (json.IsExistProperty("rad"))
        {
            m_quest_response.drop_abilities = new AppBattleData.stQuestDropReponse[json["rad"].GetCount()];
            for (int i = 0; i < json["rad"].GetCount(); i++)
            {
                m_quest_response.drop_abilities[i].index = (int)json["rad"][i]["ri"];
                m_quest_response.drop_abilities[i].count = (int)json["rad"][i]["rc"];
            }
        }

        if (json.IsExistProperty("rpd"))
        {
            m_quest_response.drop_pieces = new AppBattleData.stQuestDropReponse[json["rpd"].GetCount()];
            for (int i = 0; i < json["rpd"].GetCount(); i++)
            {
                m_quest_response.drop_pieces[i].index = (int)json["rpd"][i]["ri"];
                m_quest_response.drop_pieces[i].count = (int)json["rpd"][i]["rc"];
            }
        }

        // ウェーブアイテム情報の解放
        RelaseWaveGetItems();

        // Rebuilds the per-process drop lists until the first missing index.
        for (int i = 0; json.IsExistProperty("wpd" + i); i++)
        {
            if (m_wave_drop_info.drop_items == null)
            {
                m_wave_drop_info.drop_items = new aeList<stWaveDropItem.stProcessDropItem>(32);
            }
            aeList<stWaveDropItem.stDropItem> drop_item_list = new aeList<stWaveDropItem.stDropItem>(32);

            for (int j = 0; j < json["wpd" + i].GetCount(); j++)
            {
                drop_item_list.Add(new stWaveDropItem.stDropItem( ( stWaveDropItem.eItemType )(int)json["wpd" + i][j]["it"], (int)json["wpd" + i][j]["id"]));
            }
            m_wave_drop_info.drop_items.Add(new stWaveDropItem.stProcessDropItem(drop_item_list));
        }

        // An existing dictionary is reused, and Add requires that it holds none of the saved keys.
        if (m_battle_data == null)
        {
            m_battle_data = new Dictionary<int, WaveInfo>();
        }

        if (json.IsExistProperty("bd"))
        {
            foreach (DictionaryEntry wave in (IDictionary)json["bd"])
            {
                WaveInfo wave_info = new WaveInfo();
                wave_info.process = new aeList<ProcessInfo>(32);

                // Floats come back from the JSON as double and are narrowed to float.
                wave_info.add_score   = (float)(double)((aeJsonData)wave.Value)["sr"];
                wave_info.win         = (bool)((aeJsonData)wave.Value)["w"];
                wave_info.tension     = (float)(double)((aeJsonData)wave.Value)["t"];
                wave_info.fever_remain = (int)((aeJsonData)wave.Value)["fr"];

                wave_info.coin_bonus_rate = (float)(double)((aeJsonData)wave.Value)["rcb1"];
                wave_info.coin_bonus_const = (float)(double)((aeJsonData)wave.Value)["rcb2"];

                wave_info.player_exp_bonus_rate = (float)(double)((aeJsonData)wave.Value)["peb1"];
                wave_info.player_exp_bonus_const = (float)(double)((aeJsonData)wave.Value)["peb2"];

                wave_info.unit_exp_bonus_rate = (float)(double)((aeJsonData)wave.Value)["ueb1"];
                wave_info.unit_exp_bonus_const = (float)(double)((aeJsonData)wave.Value)["ueb2"];

                wave_info.total_point_bonus_const = (float)(double)((aeJsonData)wave.Value)["utp2"];
                wave_info.total_point_bonus_rate = (float)(double)((aeJsonData)wave.Value)["utp1"];

                wave_info.total_enemy_point_bonus_const = (float)(double)((aeJsonData)wave.Value)["etp2"];
                wave_info.total_enemy_point_bonus_rate = (float)(double)((aeJsonData)wave.Value)["etp1"];

                wave_info.enemy_score  = (int)((aeJsonData)wave.Value)["tes"];
                wave_info.enemy_skill_bonus = (int)((aeJsonData)wave.Value)["tesk"];

                wave_info.enemy_total_excellent = (int)((aeJsonData)wave.Value)["tete"];
                wave_info.enemy_examiner_value = (float)(double)((aeJsonData)wave.Value)["tev"];
                wave_info.enemy_examiner_value_count= (int)((aeJsonData)wave.Value)["tevc"];

                wave_info.player_examiner_value = (float)(double)((aeJsonData)wave.Value)["tpv"];
                wave_info.player_examiner_value_count = (int)((aeJsonData)wave.Value)["tpvc"];

                // 欠片ドロップが終了しているかを取得する
                wave_info.piece_drop_passed = (bool)((aeJsonData)wave.Value)["tpdp"];

                // 欠片をドロップするか
                wave_info.piece_drop = (bool)((aeJsonData)wave.Value)["tppd"];

                // Rebuilds process records until the first missing index. Each record's taps are
                // read until a tap key is missing.
                for (int i = 0; ((aeJsonData)wave.Value).IsExistProperty("rp" + i); i++)
                {
                    int j = 0;
                    AppBattleData.ProcessInfo process_info = new AppBattleData.ProcessInfo();

                    aeJsonData input_info = ((aeJsonData)wave.Value)["rp" + i];

                    aeList<int> input = new aeList<int>(32);

                    while (input_info.IsExistProperty("i" + j))
                    {
                        input.Add((int)input_info["i" + j]);
                        j++;
                    }
                    process_info.input = input;
                    process_info.score = (int)((aeJsonData)wave.Value)["rp" + i]["s"];
                    wave_info.process.Add(process_info);
                }
                m_battle_data.Add(Int32.Parse((string)wave.Key), wave_info);
            }
        }

        if ( json.IsExistProperty( "cs" ) )
        {
            if ( m_continue_previous_scores == null )
            {
                m_continue_previous_scores = new aeList<int>(32);
            }

            // Appends to any existing list rather than replacing it.
            for ( int i = 0 ; i < json["cs"].GetCount() ; ++i )
            {
                m_continue_previous_scores.Add((int)json["cs"][i]);
            }
        }

        if (json.IsExistProperty("ai"))
        {
            if (m_acquired_items == null)
            {
                m_acquired_items = new Dictionary<int, aeList<stWaveDropItem.stDropItem>>();
            }
            // Reads only wave keys 0 to wave count-1. This needs the wave masters, which may be
            // loaded here using the quest ID and type set above.
            for (int i = 0; i < AppBattleData.GetWaveMasterData().Count; i++)
            {
                if (!json["ai"].IsExistProperty(i.ToString()))
                {
                    continue;
                }

                aeList<stWaveDropItem.stDropItem> get_item_list = new aeList<stWaveDropItem.stDropItem>(32);

                for (int j = 0; j < json["ai"][i.ToString()].GetCount(); j++)
                {
                    get_item_list.Add(new stWaveDropItem.stDropItem((stWaveDropItem.eItemType)(int)json["ai"][i.ToString()][j]["it"], (int)json["ai"][i.ToString()][j]["id"]));
                }
                m_acquired_items.Add(i, get_item_list);
            }
        }

        AppBattleData.RelaseEnemyInputInfo();
        // 一旦処理しやすい形に直す
        for (int i = 0; json.IsExistProperty("ep" + i) ; i++)
        {
            // Each enemy input list is rebuilt in order, keeping the keys contiguous from 0.
            if (m_enemy_input_info == null)
            {
                m_enemy_input_info = new Dictionary< int , aeList<int>>();
            }

            aeList<int> point = new aeList<int>(32);

            for (int j = 0; j < json["ep" + i].GetCount(); j++)
            {
                point.Add((int)json["ep" + i][j]["ei"]);
            }

            m_enemy_input_info.Add(i, point);
        }


        // プレイヤーのフレーズ情報
        AppBattleData.ReleasePlayerPhraseData();
        // The previous holder is released before the imported one replaces it. An absent key
        // leaves the field null.
        m_player_phrase_data = AppBattleData.ImportPhraseResumeData("php", json);

        // 敵のフレーズ情報
        AppBattleData.ReleaseEnemyPhraseData();
        m_enemy_phrase_data = AppBattleData.ImportPhraseResumeData("phe", json);

        // プレイヤーのレジュームデータをImport
        AppBattleData.ReleasePlayerSkillData();
        m_player_skill_info = AppBattleData.ImportSkillResumeData("sdp", json);

        // 敵のレジュームデータをImport
        AppBattleData.ReleaseEnemySkillData();
        m_enemy_skill_info = AppBattleData.ImportSkillResumeData("sde", json);

        if( IsPVP() )
        {
            if ( json["pot"].GetJsonType() == aeJsonData.eType.Integer )
            {
                int opponents_user_id = (int)json["pot"];
                m_quest_response.opponents_user_id = opponents_user_id;
            }
            else
            {
                m_quest_response.opponents_user_id = (long)json["pot"];
            }

            // Counts consecutive keys first to size the array, then fills it in a second pass.
            int count = 0;
            while( json.IsExistProperty("pelt"+count) )
            {
                count++;
            }
            m_quest_response.enemy_unit_list = new AppUnitUserData[count];
            count = 0;
            while (json.IsExistProperty("pelt" + count) )
            {
                m_quest_response.enemy_unit_list[count] = new AppUnitUserData();
                m_quest_response.enemy_unit_list[count].UnserializeFrom((IDictionary)json["pelt" + count], AppDataConst.eMustExists.False);
                count++;
            }

            int cook_theme_num = 0;
            while(json.IsExistProperty("pct"+cook_theme_num))
            {
                cook_theme_num++;
            }
            m_quest_response.cooktheme_id = new int[cook_theme_num];
            cook_theme_num = 0;
            while(json.IsExistProperty("pct"+cook_theme_num))
            {
                m_quest_response.cooktheme_id[cook_theme_num] = (int)json["pct" + cook_theme_num];
                cook_theme_num++;
            }
            m_quest_response.difficult_id        = (int)json["pdt"];
            m_quest_response.examiner_id         = (int)json["pet"];
            // The piece ID is optional. When missing, it stays 0 from the fresh response.
            if( json.IsExistProperty("ppt"))
            {
                m_quest_response.piece_id = (int)json["ppt"];
            }
            m_quest_response.excellent_rate      = (float)(double)json["piet"];
            m_quest_response.good_rate           = (float)(double)json["pigt"];
            m_quest_response.miss_rate           = (float)(double)json["pimt"];
        }
    }

    private static AppBattleRackPhrase.SuspendData ImportPhraseResumeData( string tag , aeJsonData json)
    {
        // Returns null when the tag is absent. Otherwise it returns a new SuspendData with the
        // required fields read directly and the optional ones read only if present.
        AppBattleRackPhrase.SuspendData suspend_data = null;

        if (json.IsExistProperty(tag))
        {
            suspend_data = new AppBattleRackPhrase.SuspendData();

            suspend_data.play_time = (float)(double)json[tag]["pht"];
            suspend_data.ghost_data_ofs = (int)json[tag]["phg"];
            suspend_data.marker_create_counter = (int)json[tag]["phm"];
            suspend_data.cut_in_enemy = (bool)json[tag]["phc"];
            suspend_data.cut_in_examiner = (bool)json[tag]["phx"];
            suspend_data.total_success_count = (int)json[tag]["phts"];
            suspend_data.excellent_count = (int)json[tag]["phec"];
            suspend_data.good_count = (int)json[tag]["phgc"];
            suspend_data.miss_count = (int)json[tag]["phmc"];

            if (json[tag].IsExistProperty("phnc"))
            {
                suspend_data.not_input_count = (int)json[tag]["phnc"];
            }

            if (json[tag].IsExistProperty("phcec"))
            {
                suspend_data.excellent_chain_count = (int)json[tag]["phcec"];
            }

            if (json[tag].IsExistProperty("phcgc"))
            {
                suspend_data.good_chain_count = (int)json[tag]["phcgc"];
            }

            if (json[tag].IsExistProperty("phcmc"))
            {
                suspend_data.miss_chain_count = (int)json[tag]["phcmc"];
            }

            if (json[tag].IsExistProperty("phcemc"))
            {
                suspend_data.excellent_chain_max_count = (int)json[tag]["phcemc"];
            }

            if (json[tag].IsExistProperty("phcgmc"))
            {
                suspend_data.good_chain_max_count = (int)json[tag]["phcgmc"];
            }

            if (json[tag].IsExistProperty("phcmmc"))
            {
                suspend_data.miss_chain_max_count = (int)json[tag]["phcmmc"];
            }

            suspend_data.score = (int)json[tag]["phcs"];
            suspend_data.tension = (float)(double)json[tag]["phct"];
            suspend_data.condition = (AppBattleUnitCondition.eCondition)(int)json[tag]["phcc"];
            suspend_data.prev_condition = (AppBattleUnitCondition.eCondition)(int)json[tag]["phpc"];
            suspend_data.fever_remain = (int)json[tag]["phfr"];
            suspend_data.combo_tbl_ofs = (int)json[tag]["phcbo"];

            suspend_data.total_excellent_count = (int)json[tag]["phte"];

            suspend_data.examiner_value = (float)(double)json[tag]["phev"];
            suspend_data.examiner_value_count = (int)json[tag]["phevc"];

            if (json[tag].IsExistProperty("phcbl"))
            {
                aeJsonData combo_log = json[tag]["phcbl"];
                suspend_data.combo_log.Clear();

                for (int i = 0; i < combo_log.GetCount(); ++i)
                {
                    suspend_data.combo_log.Add((int)combo_log[i]);
                }
            }

            if (json[tag].IsExistProperty("pha"))
            {
                aeJsonData appear_list = json[tag]["pha"];

                suspend_data.appear_uid_list = new aeList<int>(appear_list.GetCount());

                for (int i = 0; i < appear_list.GetCount(); i++)
                {
                    suspend_data.appear_uid_list.Add((int)appear_list[i]);
                }
            }

            if (json[tag].IsExistProperty("phr"))
            {
                aeJsonData play_list = json[tag]["phr"];

                suspend_data.play_uid_list = new aeList<AppBattleRackPoint.stSuspend>(play_list.GetCount());

                // Walks index keys until one is missing. The list was presized from the object's
                // count.
                for (int i = 0; play_list.IsExistProperty(i); i++)
                {
                    AppBattleRackPoint.stSuspend real_value;

                    real_value.uid = (int)play_list[i]["phmu"];
                    real_value.curve_timer = (float)(double)play_list[i]["phmt"];
                    real_value.drop_id = (int)play_list[i]["phmd"];
                    real_value.appear_id = (int)play_list[i]["phma"];
                    real_value.input_start_ofs = (byte)(int)play_list[i]["phmi"];

                    suspend_data.play_uid_list.Add(real_value);
                }
            }
        }

        return suspend_data;
    }

    private static Dictionary<int, aeList<AppSkillBehaviorBase.stSuspendData>> ImportSkillResumeData( string tag , aeJsonData json)
    {
        Dictionary<int, aeList<AppSkillBehaviorBase.stSuspendData>> suspend_data = null;

        if (json.IsExistProperty(tag))
        {
            suspend_data = new Dictionary<int, aeList<AppSkillBehaviorBase.stSuspendData>>();

            foreach (DictionaryEntry skill in (IDictionary)json[tag])
            {
                // Unit indices come back from string keys. Each unit's skills are read until the
                // first missing index.
                int unit_index = Int32.Parse((string)skill.Key);

                suspend_data.Add(unit_index, new aeList<AppSkillBehaviorBase.stSuspendData>(32));

                for (int i = 0; ((aeJsonData)skill.Value).IsExistProperty("sdt" + i); i++)
                {
                    AppSkillBehaviorBase.stSuspendData value;

                    value.uid = (byte)(int)((aeJsonData)skill.Value)["sdt"+i]["sdu"];

                    suspend_data[unit_index].Add(value);
                }
            }
        }

        return suspend_data;
    }

    public static void ReflectResumeData(aeJsonData json)
    {
        // Restores the live battle objects from the loaded data: main unit, acquired item counts,
        // score, tension, gauges, skills, enemy state and chain counts.
        int wave_index = GetWaveIndex();

        if (!IsCoopBattle() && m_battle_data != null)
        {
            // Setting each key in turn leaves the last enumerated unit as main. The saved main
            // index below then overrides it when valid.
            foreach (KeyValuePair<int, WaveInfo> battle in m_battle_data)
            {
                AppBattleObject.GetUnitController().SetMainUnit(battle.Key);
            }
        }

        if (!IsCoopBattle())
        {
            int index = (int)json["pmi"];
            if (index >= 0)
            {
                AppBattleObject.GetUnitController().SetMainUnit(index);
            }
        }


        if (!IsTutorial())
        {
            if (m_acquired_items != null)
            {
                foreach (KeyValuePair<int, aeList<stWaveDropItem.stDropItem>> wave_drop in m_acquired_items)
                {
                    for (int i = 0; i < wave_drop.Value.GetCount(); i++)
                    {
                        // Each acquired item bumps the counter of its on-screen component.
                        // Tutorial battles skip this.
                        AppBattleGetItemComponent battle_item_component = AppBattleDropItemMoveComponent.GetItemComponent(wave_drop.Value[i]);

                        if (battle_item_component != null)
                        {
                            battle_item_component.GetCountComponent().AddCount();
                        }
                    }
                }
            }
        }

        // The score without bonuses is restored into both the controller and its display.
        int score = AppBattleData.GetWaveScoreInGame( GetWaveIndex() , false );

        AppBattleObject.GetUnitController().SetScore( score );
        AppBattleObject.GetPlayerScoreController().SetVal( score );

        if (m_battle_data != null && m_battle_data.Count > 0)
        {
            int remain = GetWaveFeverRemainInGame(GetWaveIndex());

            // Tension is stored as a rate and scaled by the max tension. A remaining count of 0 or
            // less resumes from the tension; more resumes in fever mode.
            AppBattleObject.GetUnitController().GetMainUnit().ResumeTension(
                AppBattleObject.GetMaxTension() * GetWaveTensionInGame(GetWaveIndex()),
                (remain <= 0) ? AppBattleUnitCondition.eCondition.FeverReady : AppBattleUnitCondition.eCondition.FeverMode,
                AppBattleUnitCondition.eCondition.Normal,
                remain
                );
        }

        AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount(AppBattleObject.GetUnitController().GetMainUnit().GetTensionRate(), true);

        AppBattleData.stInputInfo input_info = AppBattleData.GetWaveTotalInputCountInGame(GetWaveIndex());
        int total_data_num = 0;

        AppBattleRackPhraseGenerator.stPhraseWorkData[] phrase_data = AppBattleObject.GetRackGenerator().GetPhraseData(AppBattleObject.GetUnitController().GetMainUnit(), GetCookThemeMasterDataOfCurrentWave().GetId() , GetWaveIndex() );

        foreach (AppBattleRackPhraseGenerator.stPhraseWorkData data in phrase_data)
        {
            foreach (AppBattleRackPhraseGenerator.LineData line in data.lines)
            {
                total_data_num += line.markers.Length * line.inputs.Length;
            }
        }

        // Player gauges and the Excellent count come from the stored wave data, and the enemy's
        // from its entry.
        AppBattleObject.GetRackPhraseController().SetTotalExcellentCount(input_info.excellent);
        AppBattleObject.GetRackPhraseController().SetExaminerValue(AppBattleData.GetWavePlayerExaminerValue(wave_index));
        AppBattleObject.GetRackPhraseController().SetExaminerValueCount(AppBattleData.GetWavePlayerExaminerValueCount(wave_index));

        AppBattleObject.GetRackPhraseControllerForEnemy().SetTotalExcellentCount(AppBattleData.GetWaveEnemyTotalExcellentCount(wave_index));
        AppBattleObject.GetRackPhraseControllerForEnemy().SetExaminerValue(AppBattleData.GetWaveEnemyExaminerValue(wave_index));
        AppBattleObject.GetRackPhraseControllerForEnemy().SetExaminerValueCount(AppBattleData.GetWaveEnemyExaminerValueCount(wave_index));


        {
            // The number of taps taken in this wave is passed to ResumeSkill along with the saved
            // skills.
            int num = input_info.excellent + input_info.good + input_info.miss;
            if (m_enemy_skill_info != null && m_enemy_skill_info.Count > 0)
            {
                AppBattleObject.GetEnemyUnitController().ResumeSkill(m_enemy_skill_info , num);
            }

            if ( m_player_skill_info != null && m_player_skill_info.Count > 0 )
            {
                AppBattleObject.GetUnitController().ResumeSkill(m_player_skill_info , num);
            }

            // Enemy score and tension come from the keys saved from the live enemy controller, not
            // from the wave entry.
            score = (int)json["es"];

            AppBattleObject.GetEnemyUnitController().SetScore(score);
            AppBattleObject.GetEnemyScoreController().SetVal(score);

            {
                int remain = (int)json["er"];

                // Enemy tension is restored as saved, without scaling by the max tension.
                AppBattleObject.GetEnemyUnitController().GetMainUnit().ResumeTension(
                    (float)(double)json["et"],
                    (remain <= 0) ? AppBattleUnitCondition.eCondition.FeverReady : AppBattleUnitCondition.eCondition.FeverMode,
                    AppBattleUnitCondition.eCondition.Normal,
                    remain
                    );

                {
                    AppBattleRackPhraseController player_phrase_controller = AppBattleObject.GetRackPhraseController();
                    
                    if( player_phrase_controller != null && m_player_phrase_data != null )
                    {
                        // Restores the player's chain counts and refreshes the two chain displays
                        // from the controller.
                        player_phrase_controller.SetChainInfo(
                            m_player_phrase_data.excellent_chain_count,
                            m_player_phrase_data.good_chain_count,
                            m_player_phrase_data.miss_chain_count,
                            m_player_phrase_data.excellent_chain_max_count,
                            m_player_phrase_data.good_chain_max_count,
                            m_player_phrase_data.miss_chain_max_count
                            );

                        AppBattleObject.GetExcellentChain().SetVal( player_phrase_controller.GetChainInfo().GetExcellentChainCount());
                        AppBattleObject.GetGoodChain().SetVal( player_phrase_controller.GetChainInfo().GetGoodChainCount() );

                    }

                    AppBattleRackPhraseController enemy_phrase_controller = AppBattleObject.GetRackPhraseControllerForEnemy();

                    if ( enemy_phrase_controller != null && m_enemy_phrase_data != null )
                    {
                        enemy_phrase_controller.SetChainInfo(
                            m_enemy_phrase_data.excellent_chain_count,
                            m_enemy_phrase_data.good_chain_count,
                            m_enemy_phrase_data.miss_chain_count,
                            m_enemy_phrase_data.excellent_chain_max_count,
                            m_enemy_phrase_data.good_chain_max_count,
                            m_enemy_phrase_data.miss_chain_max_count
                            );
                    }
                }
            }
        }
    }

    /// <summary>
    /// チュートリアルかどうかを取得する
    /// </summary>
    public static bool IsTutorial()
    {
        // True until the tutorial helper reports the named step as finished.
        return !(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.Ig"));
    }

    //--------------------------------------------------------------------
    // 協力バトル
    //--------------------------------------------------------------------
    public static bool IsCoopBattle()
    {
        // A main quest (type 0) with exactly one wave counts as cooperative. The check reads the
        // wave master list, so it can trigger that load.
        bool result = false;

        // メインクエストでウェーブが1つのときのみ
        if ( m_quest_response.type == 0 && GetLastWaveIndex() == 0 )
        {   
            result = true;
        }

        return result;
    }

    public static int[] GetCoopBattleUnitIndexList()
    {
        // Unit order for processes: process 0 uses unit 2, then unit 1, then unit 0.
        return new int[] { 2, 1, 0 };
    }

    public static int GetUnitIndexInCoopBattle(int process_index)
    {
        // Reverse mapping. With 3 phrases, process 0 gives unit 2 and process 2 gives unit 0.
        return (GetLastProcessIndex() - 1) - process_index;
    }

    // 選択キャラクターの変更演出
    public static void ChangeCharacterInCoopBattle(bool unit_refresh)
    {
        if (!IsCoopBattle())
        {
            return;
        }

        int process_index = GetProcessIndex();

        // The process index may equal the phrase count after SetProcessIndex clamps it, so it is
        // pulled back to the last phrase before mapping to a unit.
        if (process_index >= GetLastProcessIndex())
        {
            process_index = GetLastProcessIndex() - 1;
        }

        int main_unit_index = GetUnitIndexInCoopBattle(process_index);

        SetSelectUnitIndex( main_unit_index );

        AppBattleObject.GetUnitController().SetMainUnit(main_unit_index);
        

        if (unit_refresh)
        {
            AppBattleObject.SetPlayerImage();
        }
        else
        {
            AppBattleObject.GetUnitComponent().SetPlayerImageActive(false);
        }

        AppBattleObject.GetUnitController().SetBattleImg( AppBattleData.GetSelectUnitIndex() );

        AppBattleObject.SetPlayerImageCutIn(true);
        AppBattleObject.SetPlayerImageDiactive(false);

        AppBattleObject.GetRackPhraseController().CreateSerifData();
        AppBattleObject.GetRackPhraseControllerForEnemy().CreateSerifData();
    }


    //--------------------------------------------------------------------
    // PVP
    //--------------------------------------------------------------------
    public static bool IsPVP()
    {
        return ( m_quest_response.type == 1 );
    }

    public static AppUnitUserData[] GetPvPEnemyUnitData()
    {
        return m_quest_response.enemy_unit_list;
    }

    public static int[] GetPvPCookThemeIdList()
    {
        return m_quest_response.cooktheme_id;
    }

    public static int GetPvPPieceId()
    {
        return m_quest_response.piece_id;
    }

    public static bool IsPiecePVP()
    {
        // Only PvP battles with a positive piece ID count.
        return ( IsPVP() && ( GetPvPPieceId() > 0 ) );
    }

    public static List<AppWaveMasterData> GetWaveMasterListPVP()
    {
        // Synthesises one wave master per PvP cook theme. The examiner and difficulty come from
        // the response, the theme message from a matching wave master if one exists, and there is
        // one turn per phrase.
        List<AppWaveMasterData> wave_master_list = new List<AppWaveMasterData>();

        if (AppBattleObject.GetRackGenerator() == null)
        {
            // The rack generator is created on demand because phrase lengths are needed below.
            AppBattleObject.CreateRackGenerator();
        }

        for ( int i = 0 ; i < m_quest_response.cooktheme_id.Length ; ++i )
        {
            AppWaveMasterData wave_master = new AppWaveMasterData();

            // The phrase key is the enemy unit's dish phrase ID for the theme, followed by the
            // difficulty number as text. enemy_unit_list needs an entry for each theme.
            string phrase = GetUnitDishMasterData(m_quest_response.enemy_unit_list[i].GetUnitId(), m_quest_response.cooktheme_id[i]).GetPhraseIdstr() + m_quest_response.difficult_id.ToString();
            int phrase_length = AppBattleObject.GetRackGenerator().GetPhraseData(phrase).Length;

            List<AppWaveTurnMasterData> turn_list = new List<AppWaveTurnMasterData>();
            for ( int j = 0 ; j < phrase_length ; j++ )
            {
                AppWaveTurnMasterData turn_master = new AppWaveTurnMasterData();
                // Minimum and maximum get the same rate, so the enemy's roll range collapses to
                // one value.
                turn_master.SetEnemyUnitExcelMin( m_quest_response.excellent_rate );
                turn_master.SetEnemyUnitExcelMax( m_quest_response.excellent_rate );
                turn_master.SetEnemyUnitGoodMin( m_quest_response.good_rate );
                turn_master.SetEnemyUnitGoodMax( m_quest_response.good_rate );
                turn_list.Add( turn_master );
            }

            AppWaveMasterData tmp_wave_master = AppDataUtil.QueryWaveMasterData(m_quest_response.examiner_id, m_quest_response.cooktheme_id[i]);
            if (tmp_wave_master != null)
            {
                wave_master.SetCookthemeMsg(tmp_wave_master.GetCookthemeMsg());
                // The queried master only supplies its message and is disposed right after.
                AppDataUtil.DisposeData(tmp_wave_master);
            }

            wave_master.SetExaminerId( m_quest_response.examiner_id );
            wave_master.SetDifficultyNum( m_quest_response.difficult_id );
            wave_master.SetCookthemeId( m_quest_response.cooktheme_id[i] );
            wave_master.SetTurnList( turn_list );

            wave_master_list.Add( wave_master );
        }

        return wave_master_list;
    }

    public static void PrepareVS()
    {
        // Disables touch colliders and hides player units, then prepares lines for both sides.
        AppBattleObject.GetUnitController().SetEnableBoxCollider2D(false);
        AppBattleObject.GetUnitController().SetUnitActive(false);
        AppBattleObject.GetRackPhraseController().CreateSerifData();
        AppBattleObject.GetRackPhraseControllerForEnemy().CreateSerifData();
    }

    // 背景アニメの進行情報（背景アニメ制御が読み書きする）
    private static AppBattleBGAnimationCtrlComponent.stInfo m_bg_animation_info;

    /// <summary>
    /// Stored as given, with no checks. The background animation component reads and writes it.
    /// </summary>
    public static AppBattleBGAnimationCtrlComponent.stInfo GetBGAnimationInfo()
    {
        return m_bg_animation_info;
    }

    public static void SetBGAnimationInfo(AppBattleBGAnimationCtrlComponent.stInfo info)
    {
        m_bg_animation_info = info;
    }
}
