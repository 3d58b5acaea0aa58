using UnityEngine;

/// <summary>
/// メモリ使用量描画コンポーネント
/// </summary>
public class aeDebugAllocation : aeMonoBehaviourBase
{
    #region 関数
    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
    }

    /// <summary>
    /// 描画設定
    /// </summary>
    public void SetView(bool flag)
    {
    }

    /// <summary>
    /// 描画設定取得
    /// </summary>
    public bool IsView()
    {
        return (false); 
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
    }

    #endregion
}
