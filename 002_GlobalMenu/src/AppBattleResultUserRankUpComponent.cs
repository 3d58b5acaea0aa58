/*
 * Drives a rank-up animation: Play shows the object and restarts the clip, Update advances it each
 * frame, and IsPlayEnd and PlaySkip check or shorten it.
 */
using UnityEngine;


/*
 * 	リザルトシーンで経験値UIのランクが変わった際に反応させるコンポーネント.
 */
public class AppBattleResultUserRankUpComponent : aeMonoBehaviourBase 
{
	// 定数 =================================
	
	/** NGUI用アニメーションオブジェクト名.*/
	private const string ANIMATOR_RANK_UP = "RankUp";
	

	// インスタンスメソッド ===================

	void Update()
	{
		// アニメーションの実行.
		GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().Execution();
	}

	/**
	 *  プレイ.
	 */
	public void Play()
	{
		// 表示状態に変更.
		SetActive(true);

		// アニメーション実行
		GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().RePlay(ANIMATOR_RANK_UP);
	}

	/**
	 *  プレイ終了.
	 */
	public bool IsPlayEnd()
	{
		// A hidden object counts as finished, so the animator is only queried while the object is
		// active.
		bool is_play_end = !aeGameObject.IsActive(GetGameObject());

		if(!is_play_end)
		{
			is_play_end = GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().IsPlayEnd();
		}
		
		return is_play_end;
	}

	/**
	 *  スキップ.
	 */
	public void PlaySkip()
	{
		// Skip is sent only while the animation is still running.
		if(!IsPlayEnd())
		{
			GetComponent<aeAnimationEngine.ae2DAnimationComponent>().Skip();
		}
	}
}
