/*
 * Shows a hint icon after a stretch with no touch, and plays its "Flick" animation a set number of
 * times. The state is one of Standby, Wait or Play, and SetRno stores it in m_rno0. PlayStart
 * resets the timer and the loop counter, then enters Wait. Each frame in Wait, Update adds time,
 * but only once the tutorial key is complete. When the wait time is reached, Play shows the icon
 * and replays the animation. A touch, a call to PlayEnd, or reaching the loop count hides the icon
 * and returns to Standby.
 */
using UnityEngine;
using aeAnimationEngine;

public class AppMenuFlickIconAnimComponent : aeMonoBehaviourBaseExtend
{
    [SerializeField]
    private ae2DAnimatorComponent m_animatorCom;
    [SerializeField]
    private GameObject m_icon;

    enum eStatus
    {
        Standby,
        Wait,
        Play,
    }

    private float m_timer;
    private float m_waitTime;
    /// <summary>
    /// Number of times the animation plays before stopping. With 0 or 1, the first finished play
    /// ends it, because the pre-incremented counter already reaches the maximum.
    /// </summary>
    private int m_animLoopMax;
    private int m_animLoopCounter;

	private void Awake()
	{
        // The icon stays hidden until Play shows it.
        m_icon.SetActive(false);
        SetRno((int)eStatus.Standby, 0, 0);
	}

    public void PlayStart(float waitTime, int loopMax)
    {
        m_timer = 0;
        m_waitTime = waitTime;
        m_animLoopMax = loopMax;
        m_animLoopCounter = 0;

        m_icon.SetActive(false);
        SetRno((int)eStatus.Wait, 0, 0);
    }

    public void PlayEnd()
    {
        // From Wait, only the state changes, because PlayStart already hid the icon. From Play,
        // the running animation is skipped and the icon is hidden.
        switch ((eStatus)m_rno0)
        {
            case eStatus.Standby:
                break;
            case eStatus.Wait:
                SetRno((int)eStatus.Standby, 0, 0);
                break;
            case eStatus.Play:
                PlayAnimEnd();
                break;
        }
    }

	private void Update()
	{
        switch ((eStatus)m_rno0)
        {
            case eStatus.Standby:
                break;
            case eStatus.Wait:
                // A touch while waiting cancels the hint before any time is counted.
                if (AppMenuInput.Instance().IsTouch(0))
                {
                    PlayEnd();
                }
                else
                {
                    // アニメーションが演出を邪魔してしまう現象が発生しているので
                    // 初回起動演出時まで会話パートを行った時のみ表示。
                    if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false)
                    {
                        return;
                    }

                    // 一定時間操作がない場合にアニメーション再生
                    m_timer += Time.deltaTime;  
                    // Frame times add up. With waitTime 5, the animation starts on the first frame
                    // where the total reaches 5 seconds.
                    if (m_timer < m_waitTime)
                    {
                        return;
                    }
                    Play();
                }
                break;
            case eStatus.Play:
                // The animator is advanced here before its end is checked, so the end is seen on
                // the same frame it happens.
                m_animatorCom.Execution();
                if (AppMenuInput.Instance().IsTouch(0))
                {
                    // アニメーション中に押された場合は終了
                    PlayEnd();
                }
                else if (m_animatorCom.IsPlayEnd())
                {
                    // アニメーション終了
                    if (++m_animLoopCounter >= m_animLoopMax)
                    {
                        // 指定回数を超えたので終わり
                        m_icon.SetActive(false);
                        SetRno((int)eStatus.Standby, 0, 0);
                    }
                    else
                    {
                        // Replays from the start. With loopMax 3, the counter goes 1, 2, 3, and
                        // the third finished play ends in Standby.
                        Play();
                    }
                }
                break;
        }
	}

    private void Play()
    {
        // With no animator, the state stays Wait, so Play is tried again on each later frame.
        if(m_animatorCom == null)
        {
            return;
        }

        m_icon.SetActive(true);
        m_animatorCom.RePlay("Flick");
        SetRno((int)eStatus.Play, 0, 0);
    }

    private void PlayAnimEnd()
    {
        if (m_animatorCom == null)
        {
            return;
        }

        // アニメーションを強制終了させて非表示。
        m_animatorCom.Skip();
        m_icon.SetActive(false);
        SetRno((int)eStatus.Standby, 0, 0);
    }
}
