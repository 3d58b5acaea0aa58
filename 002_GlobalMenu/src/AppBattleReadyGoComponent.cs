/*
 * Plays five non-looping 2D animations in a fixed order, moving to the next each time the current
 * one ends, then hides its own object. PlayStart shows the object and restarts at the first clip.
 * Update advances the animator and the step counter, and IsComplete treats an inactive object as
 * finished.
 */
using UnityEngine;

/// <summary>
/// READY-GOメニュー.
/// </summary>
public class AppBattleReadyGoComponent : aeMonoBehaviourBase {
	// 2Dアニメーションの名前
	private const string ANIMATOR_READY   = "Ready";
	private const string ANIMATOR_IDLING  = "Idling";
	private const string ANIMATOR_SWITCH  = "Switch";
	private const string ANIMATOR_GO	  = "Go";
	private const string ANIMATOR_GOSCALE = "GoScale";
	private aeAnimationEngine.ae2DAnimatorComponent m_animator;
	// 遷移用の番号.
	private int m_rno = 0;

	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{
		m_animator = GetComponent<aeAnimationEngine.ae2DAnimatorComponent>();
		m_animator.SetSpeedType(aeSpeedRate.eType.BATTLE);

		// 遷移処理を開始
		m_rno = 0;
	}

	/// <summary>
	/// 削除.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		// 2Dアニメーション削除
		if(m_animator != null)
		{
			m_animator.OnDestroy();
			m_animator = null;
		}
	}

	/// <summary>
	/// 演出の再生開始.
	/// </summary>
	public void PlayStart()
	{
		// アクティブに
		SetActive(true);

		m_rno = 0;
		// 登場アニメ再生
		m_animator.RePlay( ANIMATOR_READY, /*bLoop*/false );
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		if(m_animator != null)
		{
			AppBattleObject.ExecuteAnimator( m_animator );

			// Read once before the switch, so each step tests the end state this frame's
			// ExecuteAnimator call produced.
			bool bPlayEnd = m_animator.IsPlayEnd();
			switch(m_rno) {
			case 0:
				if(bPlayEnd)
				{
					m_animator.RePlay( ANIMATOR_IDLING, /*bLoop*/false );
					m_rno++;
				}
				break;
			case 1:
				if(bPlayEnd)
				{
					m_animator.RePlay( ANIMATOR_SWITCH, /*bLoop*/false );
					m_rno++;
				}
				break;
			case 2:
				if(bPlayEnd)
				{
					m_animator.RePlay( ANIMATOR_GO, /*bLoop*/false );
					m_rno++;
				}
				break;
			case 3:
				if(bPlayEnd)
				{
					m_animator.RePlay( ANIMATOR_GOSCALE, /*bLoop*/false );
					m_rno++;
				}
				break;
			// Step 4 ends the sequence. m_rno becomes 5, which matches no case, so later frames
			// only advance the animator until PlayStart resets the counter.
			case 4:
				if(bPlayEnd)
				{
					m_rno++;
					// 完了処理に入る
					SetActive(false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// 演出が完了しているかどうか.
	/// </summary>
	public bool IsComplete()
	{
		// Completion is read from the active flag, which the final step clears.
		return !IsActive();
	}

	/// <summary>
	/// 再生中かの確認
	/// </summary>
	private bool IsPlaying()
	{
		// アニメーションで判定
		return !m_animator.IsPlayEnd();
	}
}
