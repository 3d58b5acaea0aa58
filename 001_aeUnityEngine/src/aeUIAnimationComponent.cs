using UnityEngine;

/// <summary>
/// UIアニメーションコンポーネント
/// 表示・非表示を切り替え、切り替わったら呼び出し元に知らせる.
/// </summary>
public class aeUIAnimationComponent : aeMonoBehaviourBase
{
    public delegate void OnAnimationEnd(aeUIAnimationComponent ui_animation);

    /// <summary>
    /// 表示・非表示を切り替え、終わったら call_back を呼ぶ
    /// </summary>
    public void SetActiveAnimation(bool active, OnAnimationEnd call_back)
    {
        // The callback runs at once in the same call. Nothing waits for an animation.
        aeGameObject.SetActive(gameObject, active);
        if (call_back != null)
        {
            call_back(this);
        }
    }
}
