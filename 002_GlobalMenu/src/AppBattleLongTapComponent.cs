/*
 * Loops a long-press effect at a touch position until that touch is released. The instances are
 * pooled and share one static list of released touch indices. AddReleaseTouchList posts an index,
 * and each active instance's Update looks for its own index, removes it and parks itself
 * off-screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class AppBattleLongTapComponent : aeMonoBehaviourBase
{
	private const string ANIMATOR_LOOP = "Loop";
	
	private aeAnimationEngine.ae2DAnimatorComponent m_animator;
	private bool m_deactive;
	private int m_touch_index;
	/// <summary>
	/// Shared by every instance. Each Awake replaces it with a fresh list, dropping any pending
	/// entries, and any instance's OnDestroy disposes it and sets it to null.
	/// </summary>
	private static aeList<int> m_release_touch_list;
	
	public static void AddReleaseTouchList(int touch_index)
	{
		// Posts are ignored while no list exists.
		if (m_release_touch_list != null)
		{
			m_release_touch_list.Add(touch_index);
		}
	}
	
	//プレハブからインスタンス生成された最初に呼び出される処理.
	private void Awake()
	{
		this.m_animator = base.GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>();
		m_animator.SetSpeedType( aeSpeedRate.eType.BATTLE );
		// int.MinValue marks an instance that has no touch assigned.
		this.m_touch_index = int.MinValue;
		AppBattleLongTapComponent.m_release_touch_list = new aeList<int>(1);
	}
	
	//終了処理.
	public override void OnDestroy()
	{
		base.OnDestroy();
		if (this.m_animator != null) {
			this.m_animator.OnDestroy();
			this.m_animator = null;
		}
		if (AppBattleLongTapComponent.m_release_touch_list != null)
		{
			AppBattleLongTapComponent.m_release_touch_list.Dispose();
			AppBattleLongTapComponent.m_release_touch_list = null;
		}
	}
	
	//エフェクト使用状況を参照.
	public bool IsUsed()
	{
		return (!this.m_deactive);
	}
	
	//初期化処理.
	public void Setup()
	{
		aeGameObject.AddChild(AppBattleObject.GetRackObject(), this.GetGameObject());
		this.SetLocalScale(Vector3.one);
		this.SetActive(true);
		this.SetDeactive();
	}
	
	//非アクティブ化.
	public void SetDeactive()
	{
		this.SetLocalPosition(AppBattleRackPhrase.OFF_SCREEN_POS);
		this.m_deactive = true;
		// Removes only this instance's release entry, leaving entries posted for other instances.
		if (AppBattleLongTapComponent.m_release_touch_list != null)
		{
			AppBattleLongTapComponent.m_release_touch_list.Remove(this.m_touch_index);
		}
		this.m_touch_index = int.MinValue;
	}
	
	//更新情報.
	private void Update()
	{
		if (this.m_deactive) return;
		
		if (this.m_animator != null)
		{
			AppBattleObject.ExecuteAnimator(this.m_animator);
			if (this.m_animator.IsPlayEnd()) {
				// Replaying Loop each time it ends keeps the effect running until the touch is
				// released.
				this.m_animator.RePlay(ANIMATOR_LOOP, false);
			}

			// Once the list is gone, an active instance parks itself on its next update.
			if (AppBattleLongTapComponent.m_release_touch_list == null)
			{
				this.SetDeactive();
			}
			else if (AppBattleLongTapComponent.m_release_touch_list.Contains(this.m_touch_index))
			{
				AppBattleLongTapComponent.m_release_touch_list.Remove(this.m_touch_index);
				this.SetDeactive();
			}
		}
	}
	
	public void PlayStart(Vector3 position, int touch_id)
	{
		this.m_deactive = false;
		this.m_touch_index = touch_id;
		this.SetLocalPosition(position);
		if (this.m_animator != null)
		{
			this.m_animator.RePlay(ANIMATOR_LOOP, false);
		}
	}
}
