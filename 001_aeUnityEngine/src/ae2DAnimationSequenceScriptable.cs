/*
 * Asset that holds one sequence of 2D commands, and GetLength reports how long that sequence runs.
 */
using UnityEngine;

/// <summary>
/// 2Dアニメーションシーケンススクリプタブル
/// </summary>
public class ae2DAnimationSequenceScriptable : aeScriptableBase
{
    #region 変数

    /// <summary>
    /// コマンド実行情報
    /// </summary>
    public ae2DAnimationSequenceCommand[]	SEQUENCES;

    /// <summary>
    /// コマンド名リスト
    /// </summary>
    public ae2DAnimationSequenceCommand.eCommand[]	COMMANDS = null;

    #endregion

    #region 関数

    /// <summary>
    /// アニメ時間取得
    /// </summary>
    public float GetLength()
    {
        float ret = 0;

        // A missing or empty sequence has length 0.
        if (SEQUENCES == null || SEQUENCES.Length == 0) {
            return (ret);
        }

        // Otherwise the length is at least 0.01 and equals the latest BEGIN_TIME, where a
        // CameraShake counts until its shake ends. For example, a command at 0.5 and a shake at
        // 1.0 lasting 0.3 give 1.3.
        ret = 0.01f;
        for (int i = 0; i < SEQUENCES.Length; i++)
        {
            float timing = SEQUENCES[i].BEGIN_TIME;

            if (SEQUENCES[i].COMMAND == ae2DAnimationSequenceCommand.eCommand.CameraShake)
                timing += SEQUENCES[i].SHAKE_TIME;

            if (timing > ret)
                ret = timing;
        }

        return (ret);
    }

    #endregion
}
