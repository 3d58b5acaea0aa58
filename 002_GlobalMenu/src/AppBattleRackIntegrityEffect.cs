/*
 * Flies a glowing sprite with a colour trail from a rack position to a chain display, then credits
 * that chain with one point. StartMove records the chain index, raises that chain's effect
 * counter, picks the target and a randomised opening heading, and enters the Move state. Each
 * frame in Move, the sprite steers toward the target and sine easing speeds it up. If the chain
 * index changes before arrival, the flight is cancelled and the counter is lowered again. Arriving
 * within 8 units adds the point, lowers the counter, and lets the easing run out before the sprite
 * hides and returns to Wait; the derived class does the same against the excellent chain with its
 * own tint and speed scale.
 */
using System;
using UnityEngine;

/// <summary>
/// @file AppBattleRackIntegrityEffect.cs
/// <summary>手の甲エフェクト</summary>

public class AppBattleRackIntegrityEffect : aeObjectTaskExtend
{
    //// 固定パラメータ ////////
    //! 倍率
    protected const float DRAW_SCALE = 1.0f;
    //! 残像時間
    protected const float TRAIL_TIME = 0.8f;

    //// パラメータ ////////
    //! 表示オブジェクト
    protected aeNGUISprite m_sprite;
    //! 行番号
    protected int m_rno;
    //! チェインのINDEXの移動先
    protected int m_chain_index;
    //! 状態
    protected eState m_state = eState.Wait;
    //! 位置
    protected Vector3 m_position;
    //! 向き
    protected Quaternion m_quat;
    //! 移動先の位置
    protected Vector3 m_target_pos;
    //! フラグ管理
    protected aeFlag m_flag;
    //! タイマー
    protected float m_timer;
    //! 距離率
    protected float m_len_rate;
    //! イージング
    protected AppModuleValueInterSin m_inter_sin = new AppModuleValueInterSin();
    //! 残像エフェクト
    protected AppBattleRackTrail m_trail;

    //// 初期化&終了化 ////

    //! コンストラクタ
    public AppBattleRackIntegrityEffect()
    {
        //タスク登録
        aeObjectTaskManager.GetInstance().RegistTask((aeObjectTask)this, 21, false, "IntegrityEff");
        // Created here rather than in Create because Create, SetActive and Dispose all read it.
        m_flag = new aeFlag();
    }

    /// <summary>
    /// Must run once before StartMove: it builds the sprite under the rack object and attaches the
    /// trail to that sprite's GameObject, so both move together.
    /// </summary>
    public virtual void Create()
    {
        long msk = aeLayerManager.Regist("__aeUIRoot", "__aeCamera2D", AppBattleObject.INGAME_PANEL_NAME);//!< 描画レイヤー

        //トレイス設定
        m_sprite = new aeNGUISprite();
        m_sprite.Create("integrity", "NGUI/Battle/Console/Mark", "eff_wo1");
        m_sprite.SetSpriteType(UIBasicSprite.Type.Filled);
        m_sprite.SetFillDirection(UIBasicSprite.FillDirection.Horizontal);
        m_sprite.SetFillAmount(1.0f);
        m_sprite.SetPanelLayer(msk);
        aeGameObject.AddChild(AppBattleObject.GetRackObject(), m_sprite.GetGameObject());
        m_sprite.SetDepth((int)AppBattleRackPhrase.eSpriteDepth.EffLight);
        aeGameObject.SetLocalScale(m_sprite.GetGameObject(), new Vector3(1.0f * DRAW_SCALE, 1.0f * DRAW_SCALE, 1f));
        m_sprite.SetActive(true);

        m_trail = new AppBattleRackTrail();
        // The trail keeps TRAIL_TIME of history, narrows from 0.040 to 0.020, and its tail colour
        // fades to alpha 0.
        m_trail.Create(m_sprite.GetGameObject(), 1f, (int)AppBattleRackPhrase.eSpriteDepth.EffLightTrail);
        m_trail.SetLifeTime(TRAIL_TIME);
        m_trail.SetStorePeriodLen(5f);
        m_trail.SetWidth(0.040f, 0.020f);
        m_trail.SetColors(new Color(1, 0.75f, 0, 1), new Color(0.70f, 0.40f, 0, 0));

        // Forces the flag on so the next SetActive(false) is not skipped by its no-change check,
        // and really parks the sprite off screen and disables the trail.
        m_flag.On((int)eFlag.Active);
        SetActive(false);
        SetState((int)eState.Wait);
    }

    //// セットアップ ////
    protected override void ParamInitialize()
    {
        m_rno = 0;
    }

    //// セットアップ ////
    protected override void StateInitialize()
    {
        base.StateInitialize();
    }


    //! タスクの登録解除
    public void UnRegist()
    {
        aeObjectTaskManager.GetInstance().UnRegist(GetTaskId());
    }

    //! 廃棄
    public override void Dispose()
    {
        base.Dispose();

        if (m_trail != null)
        {
            m_trail.Dispose();
            m_trail = null;
        }

        if (m_sprite != null)
        {
            m_sprite.Dispose();
            m_sprite = null;
        }

        if (m_flag != null)
        {
            m_flag.Clear();
            m_flag = null;
        }

        m_inter_sin = null;
    }

    //! データ取得
    public bool IsUsed()
    {
        // Only the Move state counts as in use, so StartMove refuses to restart an effect already
        // in flight, while a finished, hidden effect can be started again.
        return (m_state == eState.Move);
    }

    //! エフェクト開始
    public virtual void StartMove(int chain_index,Vector3 position)
    {
        if (IsUsed())
        {
            return;
        }

        // Paired with exactly one SubEffect, either in TryChainIndex when the flight is cancelled
        // or in AddChainVal on arrival.
        AppBattleObject.GetGoodChain().AddEffect();
        m_chain_index = chain_index;
        m_sprite.SetColorA(1.0f);
        m_position = position;
        SetLocalPosition(position);

        //移動先の位置
        Vector3 target_pos = AppBattleObject.GetExcellentChain().GetPosion();
        target_pos.x += 318f;
        target_pos.y += 18f;
        // The base effect flies to the good chain position offset by (388, 24).
        Vector3 target_pos_good = AppBattleObject.GetGoodChain().GetPosion();
        target_pos_good.x += 388f;
        target_pos_good.y += 24f;
        m_target_pos = target_pos_good;

        // A rate of 1 gives the full speed range in StateMove; the derived class replaces it with
        // a distance ratio.
        m_len_rate = 1f;
        // The opening heading points away from the target, turned by up to ±10 degrees at random,
        // minus 90 because headings treat local +Y as forward. Example: with the target straight
        // to the right, vec points left, atan2 gives 180, the rotation becomes 90±10, StateMove
        // moves along 180 degrees (leftward), then steers back.
        Vector3 vec = (m_target_pos - m_position) * -1f;
        float add_rot = (Mathf.Atan2(vec.y, vec.x) * (180.0f / Mathf.PI));
        add_rot += UnityEngine.Random.Range(-10f, 10f);
        m_quat = Quaternion.Euler(new Vector3(0f, 0f, add_rot - 90f));

        SetState((int)eState.Move);
    }

    //! 座標移動
    protected void SetLocalPosition(Vector3 pos)
    {
        m_sprite.SetLocalPosition(pos);
    }

    //! 表示切り替え
    public bool SetActive(bool bActive)
    {
        //現在の設定と変更予定の設定を比較し、変更の必要がない場合はfalseで返します。
        bool flg = m_flag.Check((int)eFlag.Active);
        if (flg == bActive)
        {
            return false;
        }

        if (!bActive)
        {//!< 非表示
            // Hiding parks the sprite at the off-screen position instead of deactivating its
            // GameObject.
            m_sprite.SetLocalPosition(AppBattleRackPhrase.OFF_SCREEN_POS);
        }

        m_trail.SetActive(bActive);

        m_flag.Set((int)eFlag.Active, bActive);
        return true;
    }

    public void SetHide()
    {
        SetActive(false);
    }

    //! デルタタイムの取得
    private float GetDeltaTime()
    {
        return aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.GAME);
    }

    //! 座標取得
    public Vector3 GetPosition()
    {
        return m_position;
    }

    //マルチチェイン崩れチェック
    protected virtual bool TryChainIndex()
    {
        // Compares the index captured at StartMove with the chain's current one. On a mismatch it
        // hides the sprite, returns to Wait, releases the counter, and returns true so StateMove
        // stops for this frame. StateMove calls it only in phase 0, so once a point is credited it
        // can no longer cancel.
        if (m_chain_index != AppBattleObject.GetGoodChain().GetChainIndex())
        {
            //表示切り替え

            SetActive(false);
            SetState((int)eState.Wait);
            AppBattleObject.GetGoodChain().SubEffect();
            return true;
        }

        return false;
    }

    protected virtual void AddChainVal()
    {
        // Credits one to the captured chain index and releases the counter taken in StartMove.
        AppBattleObject.GetGoodChain().AddVal(m_chain_index, 1);
        AppBattleObject.GetGoodChain().SubEffect();
    }

    //! エントリーポイント ※基本は変更しない
    public override void Execution()
    {
        base.Execution();
    }

    //! ステートの設定
    protected override void SetFunc(int state)
    {
        //ステートに遷移した瞬間に１度だけ呼び出される関数
        StateFunc func = null;
        // Runs once when a state is entered. It also updates m_state, which IsUsed reads; any
        // value other than Wait or Move leaves no handler.
        switch ((eState)state)
        {
            case eState.Wait:           func = new StateFunc(StateWait);            break;
            case eState.Move:           func = new StateFunc(StateMove);            break;
        }

        m_state = (eState)state;

        m_func = func;
    }

    //! ステート：待機
    protected virtual void StateWait(eStateMsg msg)
    {
        switch (msg)
        {
            case eStateMsg.Initialize:
                {
                }
                break;

            case eStateMsg.Execution:
                {
                }
                break;
        }
    }

    //! ステート：移動
    protected virtual void StateMove(eStateMsg msg)
    {
        switch (msg)
        {
            case eStateMsg.Initialize:
                {
                    // Entering Move starts phase 0, sets the easing to 0.5 seconds, clears the
                    // flight timer and shows the sprite and trail.
                    m_rno = 0;
                    m_inter_sin.Reset(0.50f,aeSpeedRate.eType.GAME);
                    m_timer = 0f;

                    SetActive(true);
                }
                break;

            case eStateMsg.Execution:
                {
                    //マルチチェイン崩れチェック
                    if (m_rno == 0 && TryChainIndex())
                    {
                        return;
                    }

                    switch (m_rno)
                    {//フェーズ分け

                        case 0:
                            {
                                m_inter_sin.Execution();
                                m_timer += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.GAME);

                                var diff_vec = m_target_pos - m_position;

                                float dis = diff_vec.magnitude;

                                // Arrival radius is 8 units. The easing is reset to the flight
                                // time capped at TRAIL_TIME, which is how long phase 1 waits while
                                // the trail catches up. Example: arriving after 0.3 s gives a 0.3
                                // s wait, and arriving after 1.2 s gives 0.8 s.
                                if (dis < 8f)
                                {
                                    m_rno++;
                                    m_inter_sin.Reset((m_timer < TRAIL_TIME) ? m_timer : TRAIL_TIME, aeSpeedRate.eType.GAME);
                                    AddChainVal();
                                }
                                else
                                {
                                    //角度
                                    float base_len_rate = m_inter_sin.GetRate();
                                    // FromToRotation from Vector3.up matches the +Y-forward
                                    // convention. Slerping by the easing rate makes the turn
                                    // tighter as the rate approaches 1.
                                    var ang_quat = Quaternion.FromToRotation(Vector3.up, diff_vec.normalized);
                                    m_quat = Quaternion.Slerp(m_quat, ang_quat, base_len_rate);

                                    float speed_base = 200;
                                    // Speed runs from 200 up to 200 + 1800 × len_rate units per
                                    // second. Example: rate 0.5 with len_rate 1 gives 200 + 1800 ×
                                    // 0.5 = 1100.
                                    float speed = speed_base + (speed_base * 9) * base_len_rate * m_len_rate;
                                    float move_len = speed * aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.GAME);
                                    // Adding 90 degrees turns the heading, stored with +Y forward,
                                    // back into a travel direction on the X axis.
                                    float angle = (m_quat.eulerAngles.z + 90) * Mathf.Deg2Rad;
                                    m_position.x += Mathf.Cos(angle) * move_len;
                                    m_position.y += Mathf.Sin(angle) * move_len;

                                    // When this step is longer than the remaining distance, the
                                    // position is pulled toward the target by 1 − rate/move_len.
                                    // Example: rate 1 and move_len 20 give a factor of 0.95.
                                    if (dis < move_len)
                                    {
                                        float ban_rate = 1.0f - (base_len_rate * (1f / move_len));
                                        m_position = Vector3.Lerp(m_position, m_target_pos, ban_rate);
                                    }

                                    SetLocalPosition(m_position);
                                }
                            }
                            break;

                        case 1:
                            {
                                // Phase 1 only waits for the easing to finish. The sprite stays
                                // where it arrived while the trail shortens.
                                m_inter_sin.Execution();

                                if (m_inter_sin.IsComplete())
                                {
                                    SetActive(false);
                                    SetState((int)eState.Wait);
                                }
                            }
                            break;
                    }
                }
                break;
        }

        // Updated after every state message, in both phases, so the trail keeps following the
        // sprite.
        if (m_trail != null)
        {
            m_trail.Execution();
        }
    }

    //// enum ////////////////////
    //! フラグ
    protected enum eFlag
    {
        Setup,
        Active,
    }

    //! ステート
    protected enum eState
    {
        Wait,
        Move,
    }
}


/// <summary>
/// @file AppBattleRackIntegrityEffect.cs
/// <summary>手の甲エフェクトの派生クラス</summary>
/// 
public class AppBattleRackExcellentIntegrityEffect : AppBattleRackIntegrityEffect
{
    /// <summary>
    /// Task registration and flag creation come from the base constructor.
    /// </summary>
    public AppBattleRackExcellentIntegrityEffect()
    {

    }

    public override void Create()
    {
        long msk = aeLayerManager.Regist("__aeUIRoot", "__aeCamera2D", AppBattleObject.INGAME_PANEL_NAME);//!< 描画レイヤー

        //トレイス設定
        m_sprite = new aeNGUISprite();
        m_sprite.Create("integrity", "NGUI/Battle/Console/Mark", "eff_wo1");
        m_sprite.SetSpriteType(UIBasicSprite.Type.Filled);
        m_sprite.SetFillDirection(UIBasicSprite.FillDirection.Horizontal);
        m_sprite.SetFillAmount(1.0f);
        m_sprite.SetPanelLayer(msk);
        // Uses the same setup as the base except for this orange tint and a darker trail.
        m_sprite.SetColor(new Color(1f, 0.61960787f, 0.043137256f));
        aeGameObject.AddChild(AppBattleObject.GetRackObject(), m_sprite.GetGameObject());
        m_sprite.SetDepth((int)AppBattleRackPhrase.eSpriteDepth.EffLight);
        aeGameObject.SetLocalScale(m_sprite.GetGameObject(), new Vector3(1.0f * DRAW_SCALE, 1.0f * DRAW_SCALE, 1f));
        m_sprite.SetActive(true);

        m_trail = new AppBattleRackTrail();
        m_trail.Create(m_sprite.GetGameObject(), 1f, (int)AppBattleRackPhrase.eSpriteDepth.EffLightTrail);
        m_trail.SetLifeTime(TRAIL_TIME);
        m_trail.SetStorePeriodLen(5f);
        m_trail.SetWidth(0.040f, 0.020f);
        m_trail.SetColors(new Color(0.70f, 0.40f, 0, 1), new Color(0.40f, 0.20f, 0, 0));

        m_flag.On((int)eFlag.Active);
        SetActive(false);
        SetState((int)eState.Wait);
    }

    //! エフェクト開始
    public override void StartMove(int chain_index,Vector3 position)
    {
        if (IsUsed())
        {
            return;
        }

        // Uses the excellent chain's counter, released by this class's TryChainIndex or
        // AddChainVal overrides.
        AppBattleObject.GetExcellentChain().AddEffect();
        m_chain_index = chain_index;
        m_sprite.SetColorA(1.0f);
        m_position = position;
        SetLocalPosition(position);

        //移動先の位置
        Vector3 target_pos = AppBattleObject.GetExcellentChain().GetPosion();
        target_pos.x += 318f;
        target_pos.y += 18f;
        Vector3 target_pos_good = AppBattleObject.GetGoodChain().GetPosion();
        target_pos_good.x += 388f;
        target_pos_good.y += 24f;
        // Flies to the excellent chain position offset by (318, 18). The good-chain target is
        // still computed because the speed ratio below needs it.
        m_target_pos = target_pos;

        // Scales top speed by how far the excellent target is compared with the good one. Example:
        // distances of 600 and 400 give 1.5, so the top speed is 200 + 1800 × 1.5 = 2900.
        m_len_rate = (position - target_pos).magnitude / (position - target_pos_good).magnitude;
        Vector3 vec = (m_target_pos - m_position) * -1f;
        float add_rot = (Mathf.Atan2(vec.y, vec.x) * (180.0f / Mathf.PI));
        add_rot += UnityEngine.Random.Range(-10f, 10f);
        m_quat = Quaternion.Euler(new Vector3(0f, 0f, add_rot - 90f));

        SetState((int)eState.Move);
    }

    //マルチチェイン崩れチェック
    protected override bool TryChainIndex()
    {
        // Same cancel rule as the base, checked against the excellent chain's current index.
        if (m_chain_index != AppBattleObject.GetExcellentChain().GetChainIndex())
        {
            //表示切り替え

            SetActive(false);
            SetState((int)eState.Wait);
            AppBattleObject.GetExcellentChain().SubEffect();
            return true;
        }

        return false;
    }

    protected override void AddChainVal()
    {
        // Credits the excellent chain instead of the good chain.
        AppBattleObject.GetExcellentChain().AddVal(m_chain_index, 1);
        AppBattleObject.GetExcellentChain().SubEffect();
    }
}
