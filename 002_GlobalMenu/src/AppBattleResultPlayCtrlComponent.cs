/// @file AppBattleResultPlayCtrlComponent.cs
/// @brief 戦闘リザルト制御コンポーネント.

using UnityEngine;

// ============================================================================
// [Header部] ここから
// ============================================================================

//----------------------------
// [Header部] クラス定義.
//----------------------------
/// 戦闘リザルト制御コンポーネント.
public class AppBattleResultPlayCtrlComponent : aeMonoBehaviourBase
{
    /// 入力コンポーネント.
    [SerializeField]
    private AppBattleResultInputComponent INPUT;
    /// クリア評価コンポーネント.
    [SerializeField]
    private AppBattleResultClearRankComponent CLEAR_RANK;

    //============================== [Header部] ここまで ==============================//

    /// オブジェクトを作る.
    public void SetObject()
    {
        // SetObject must run first, because it computes the input rates and sets the rank sprite
        // that the later calls animate.
        INPUT.SetObject();
        CLEAR_RANK.SetObject();
    }

    /// 入力終了したか.
    public bool IsInputPlayEnd()
    {
        // The input part and the clear rank finish separately. This reports only the input side,
        // while IsPlayEnd reports only the rank side.
        return INPUT.IsPlayEnd();
    }

    /// インプットオブジェクトをactive.
    public void OnActiveInputObject()
    {
        INPUT.SetActive( true );
    }

    /// Mark再生.
    public void OnPlayMark()
    {
        CLEAR_RANK.OnPlayMark();
    }

    /// 再生完了したか.
    public bool IsPlayEnd()
    {
        return CLEAR_RANK.IsPlayEnd();
    }

    /// スキップ.
    public void Skip()
    {
        // Skip ends both parts at once, each through its own Skip.
        INPUT.Skip();
        CLEAR_RANK.Skip();
    }
}
