/// <summary>
/// UI構成すモジュールのインターフェイス.
/// </summary>
public interface aeUIComponent
{
    /// <summary>
    /// 動作時の処理(一時停止用)
    /// </summary>
    void SetPauseStatus( bool pause );
}
