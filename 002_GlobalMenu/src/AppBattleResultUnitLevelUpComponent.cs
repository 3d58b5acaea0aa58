/*
 * Plays the "LvUp" animation on one level-up effect object; Update advances its animator each
 * frame, while the owning row polls IsPlayEnd and may call PlaySkip.
 */
using UnityEngine;
using aeAnimationEngine;

/// <summary>
/// バトルリザルトのLevelUpコンポーネント.
/// </summary>
public class AppBattleResultUnitLevelUpComponent : aeMonoBehaviourBase 
{
	private const string ANIMATOR_LEVEL_UP = "LvUp";		// レベルアップアニメーション名

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		GetComponentObject<ae2DAnimatorComponent>().Execution();		// アニメーション更新.
	}

	/// <summary>
	/// 再生.
	/// </summary>
	public void Play()
	{
		SetActive(true);
		// Activates the object first, so IsPlayEnd checks the animator rather than the inactive
		// shortcut.
		GetComponentObject<ae2DAnimatorComponent>().RePlay(ANIMATOR_LEVEL_UP);
	}

	/// <summary>
	/// 再生終了チェック.
	/// </summary>
	public bool IsPlayEnd()
	{
		// An inactive object always counts as finished.
		bool ret= (aeGameObject.IsActive(GetGameObject()) == false);
		if( ret == false )
		{
			ret = GetComponentObject<ae2DAnimatorComponent>().IsPlayEnd();
		}
		return ret;
	}

	/// <summary>
	/// スキップ再生.
	/// </summary>
	public void PlaySkip()
	{
		// Skips only while the effect is still playing.
		if( IsPlayEnd() == false )
		{
			GetComponentObject<ae2DAnimatorComponent>().Skip();
		}
	}
}
