/*
 * Holds the parts of the battle unit selector: the unit reels, the player and enemy unit cards, a
 * cursor animator and the detail button, and exposes them through getters. Update drives the
 * cursor animator by hand and follows the task manager's pause count. It pauses the animator once
 * when the count becomes positive and restarts it once when the count returns to zero.
 */
using UnityEngine;

/// <summary>
/// ユニット選択コンポーネント.
/// </summary>
public class AppBattleUnitSelectorComponent : aeMonoBehaviourBase 
{
    // ユニットリール.
    [SerializeField]
    private AppBattleRellUnitComponent[] RELLS = null;

    // リールに入るカーソル(プレイヤー側).
    [SerializeField]
    private AppBattleUnitSelectComponent PLAYER = null;

    // リールに入るカーソル(敵側).
    [SerializeField]
    private AppBattleUnitSelectComponent ENEMY = null;

    // カーソルに入っているポーズ.
    [SerializeField]
    private aeAnimationEngine.ae2DAnimatorComponent CURSOUL_ANIMATOR = null;

    // 対決ボタン.
    [SerializeField]
    private GameObject DETAIL_BUTTON = null;

    // ポーズフラグ.
    private bool is_pause = false;

    /// <summary>
    /// ユニットリールを取得する.
    /// </summary>
    public AppBattleRellUnitComponent GetCurrentReelUnits()
    {
        // Index 0 is the reel for non-PVP battles and index 1 the reel for PVP, so RELLS needs at
        // least two entries when PVP is possible.
        return RELLS[(AppBattleData.IsPVP() == false) ? 0 : 1];
    }
    
    /// <summary>
    /// プレイヤーを取得する.
    /// </summary>
    public AppBattleUnitSelectComponent GetPlayer()
    {
        return PLAYER;
    }
    
    /// <summary>
    /// 敵を取得する.
    /// </summary>
    public AppBattleUnitSelectComponent GetEnemy()
    {
        return ENEMY;
    }

    /// <summary>
    /// 詳細ボタンを取得する.
    /// </summary>
    public GameObject GetDetailButton()
    {
        return DETAIL_BUTTON;
    }

    /// <summary>
    /// アニメーターを再生する.
    /// </summary>
    public void PlayAnimator()
    {
        CURSOUL_ANIMATOR.RePlay("Idling");
    }

    /// <summary>
    /// 再生する.
    /// </summary>
    void Update()
    {
        // is_pause records whether Pause was already issued, so Pause and ReStart each run once
        // per transition rather than every frame.
        if (aeObjectTaskManager.GetInstance().GetPause() > 0) {
            if (is_pause == false) {
                // カーソールアニメーターを止める.
                CURSOUL_ANIMATOR.Pause();
                is_pause = true;
            }

            // 処理を終了する.
            return;
        }

        if (is_pause) {
            CURSOUL_ANIMATOR.ReStart();
            is_pause = false;
        }

        // カーソールアニメーターを実行する.
        CURSOUL_ANIMATOR.Execution();
    }
}
