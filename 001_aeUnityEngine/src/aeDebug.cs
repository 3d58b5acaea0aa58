using UnityEngine;

/// <summary>
/// Logging front end. Every method discards its arguments and writes nothing.
/// </summary>
public class aeDebug : aeBase
{
    #region 列挙型

    /// <summary>
    /// 出力指定
    /// </summary>
    public enum eType
    {
        Log,                        ///< ログ
        Warning,                    ///< 警告
        Error,                      ///< エラー
    } 

    #endregion

    #region アプリケーション

    public override void Dispose()
    {

    }

    #endregion

    #region 静的関数

    /// <summary>
    /// デバッグログ出力
    /// </summary>
    /// <param name="type">出力指定</param>
    /// <param name="texts">配列で渡した文字列</param>
    public static void Log(eType type, params object[] texts)
    {
    }

    /// <summary>
    /// デバッグログ出力
    /// </summary>
    /// <param name="texts">配列で渡した文字列</param>
    public static void Log(params object[] texts)
    {
    }

    /// <summary>
    /// ワーニング出力
    /// </summary>
    /// <param name="type">出力指定</param>
    /// <param name="texts">配列で渡した文字列</param>
    public static void Warning(eType type, params object[] texts)
    {
    }

    /// <summary>
    /// ワーニング出力
    /// </summary>
    /// <param name="texts">配列で渡した文字列</param>
    public static void Warning(params object[] texts)
    {
    }

    /// <summary>
    /// アサーション出力
    /// </summary>
    /// <param name="type">出力指定</param>
    /// <param name="texts">配列で渡した文字列</param>
    public static void Error(eType type, params object[] texts)
    {
    }

    /// <summary>
    /// アサーション出力
    /// </summary>
    /// <param name="texts">配列で渡した文字列</param>
    public static void Error(params object[] texts)
    {
    }
    #endregion
}
