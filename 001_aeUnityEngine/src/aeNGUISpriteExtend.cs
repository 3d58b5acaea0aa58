/*
 * Extends UISprite with click and press flags, a press timer based on Time.time, a cached
 * transform and self-sizing from its atlas sprite data. A click clears any press, and Reset clears
 * both.
 */
using UnityEngine;

public class aeNGUISpriteExtend : UISprite
{
	// クリックトリガー
	protected bool m_click = false;
	
	// プレストリガー
	protected bool m_press = false;
	/// <summary>
	/// Time.time at the last press; zero when not pressed.
	/// </summary>
	protected float m_press_start_time = 0.0f;

	private Transform	m_transform = null;
	
	public Transform GetTransform()
	{
		if(m_transform == null) {
			m_transform = transform;
		}
		return m_transform;
	}
	
	// クリックがトリガーされた
	public virtual void OnClickTrigger()
	{
		m_click = true;
		
		ResetPressTrigger();
	}
	
	// クリックのトリガーがオンかどうか
	public virtual bool IsClickTrigger()
	{
		return m_click;
	}
	
	// クリックのトリガーをリセットする
	public virtual void ResetClickTrigger()
	{
		m_click = false;
	}
	
	// プレスがトリガーされた
	public virtual void OnPressTrigger()
	{
		m_press = true;
		m_press_start_time = Time.time;
	}

	// プレスが話されたらプレスをキャンセル
	public virtual void OnReleaseTrigger()
	{
		// Time.time does not change within a frame, so a release in the same frame as the press
		// keeps the press set.
		if (m_press_start_time != Time.time) {
			ResetPressTrigger();
		}
	}
	
	// プレスのトリガーをリセットする
	public virtual void ResetPressTrigger()
	{
		m_press = false;
		m_press_start_time = 0.0f;
	}
	
	// プレスのトリガーがオンかどうか
	public virtual bool IsPress()
	{
		return m_press;
	}
	
	// プレスの経過時間を取得
	public virtual float GetPressTime()
	{
		if (!m_press) {
			return 0.0f;
		}
		
		// For example, a press at 2.0 s read at 3.5 s gives 1.5 s.
		return Time.time - m_press_start_time;
	}
	
	// 状態リセット
	public virtual void Reset()
	{
		ResetClickTrigger();
		ResetPressTrigger();
	}

	// スプライトデータ取得
	private UISpriteData GetSpriteData()
	{
		// 初期化されていなければ何も返さない
		if (spriteName == "" || atlas == null || atlas.GetSprite(spriteName) == null) {
			return null;
		}
		
		return atlas.GetSprite(spriteName);
	}

	// 大きさセット
	public void SetDimensions (float scale)
	{
		UISpriteData spriteData = GetSpriteData();
		if (spriteData == null) {
			return;
		}
		
		// Truncates toward zero: a 33-pixel sprite at scale 0.5 gives 16.
		width	= (int)(spriteData.width * scale);
		height	= (int)(spriteData.height * scale);
	}
}
