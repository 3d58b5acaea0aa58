using UnityEngine;

/// <summary>
/// ボタン. クリックをトリガーとして記録し, ゲーム側が毎フレーム問い合わせる.
/// </summary>
public class aeButtonComponent : UIButton
{
	/// <summary> 押したときのアニメーションの終了を待ってから選択を通知するか. </summary>
	public bool WAIT_ANIMATION_END = false;

	/// <summary> 通常時のスプライト名. </summary>
	public string normalSprite;

	// クリックトリガー
	protected bool m_click = false;

	// 押したときのアニメーション中か
	protected bool m_animation = false;

	// クリックされた
	void OnClick()
	{
		if (isEnabled) {
			m_click = true;
		}
	}

	// クリックのトリガーがオンかどうか
	public bool IsClickTrigger()
	{
		return m_click;
	}

	// クリックのトリガーをリセットする
	public void Reset()
	{
		m_click = false;
	}

	// 押したときのアニメーションが始まった
	public void OnAnimationStart()
	{
		m_animation = true;
	}

	// 押したときのアニメーション中かどうか
	public bool IsAnimation()
	{
		if (m_animation) {
			Animation anim = GetComponent<Animation>();
			m_animation = (anim != null && anim.isPlaying);
		}
		return m_animation;
	}
}
