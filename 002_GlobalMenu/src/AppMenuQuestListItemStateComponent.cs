/*
 * Shows the progress badge of a quest list item. The two public SetState overloads map chapter or
 * section progress onto one private eState, which turns on at most one of the new, complete and
 * clear sprites and remembers that state. SetStateActive(true) applies the remembered state again,
 * and SetStateActive(false) hides all three sprites without changing it, so a badge can be hidden
 * and later restored.
 */
using UnityEngine;

/// <summary>
/// クエストリストの状態を表示するコンポーネント
/// </summary>
public class AppMenuQuestListItemStateComponent : aeMonoBehaviourBase
{
	[SerializeField] public aeNGUISpriteExtend					CLEAR_SPRITE;			// クリアスプライト
	[SerializeField] public aeNGUISpriteExtend					COMPLETE_SPRITE_1;			// コンプリートスプライト
	[SerializeField] public aeNGUISpriteExtend					NEW_SPRITE;				// NEWスプライト

	//---------------------------------------------------------
	// 状態
	private eState							m_state = eState.New;		// 状態

	/// <summary>
	/// 状態
	/// </summary>
	private enum eState
	{
		New			= 0,	// 新着
		Clear		= 1,	// クリア済み
		Complete	= 2,	// 金枠
		/// <summary>
		/// Etc shows none of the three sprites.
		/// </summary>
		Etc			= 3
	};

	//==========================================================================
	// Unity側から呼び出されるメソッド
	//==========================================================================

	void Awake()
	{
	}

	//デストラクタ
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	// 状態表示
	public void SetState(AppMenuQuestChapterComponent.stQuestChapterUserInfo info)
	{
		// A progress value outside the four listed cases matches no branch and leaves both the
		// sprites and the stored state unchanged.
		switch ( info.progress )
		{
			case AppMenuQuestChapterComponent.stQuestChapterUserInfo.eProgress.New:			// 新着
				{
					SetState(eState.New);
				}
				break;
			case AppMenuQuestChapterComponent.stQuestChapterUserInfo.eProgress.Clear:		// クリア済み
				{
					SetState(eState.Clear);
				}
				break;
			case AppMenuQuestChapterComponent.stQuestChapterUserInfo.eProgress.Complete:	// コンプリート
				{
					SetState(eState.Complete);
				}
				break;
			case AppMenuQuestChapterComponent.stQuestChapterUserInfo.eProgress.Etc:			// その他
				{
					SetState(eState.Etc);
				}
				break;
		}
	}

	public void SetState( AppMenuQuestSectionComponent.stQuestSectionUserInfo info )
	{
		// Section progress maps onto eState the same way as chapter progress.
		switch ( info.progress )
		{
			case AppMenuQuestSectionComponent.stQuestSectionUserInfo.eProgress.New:			// 新着
				{
					SetState(eState.New);
				}
				break;
			case AppMenuQuestSectionComponent.stQuestSectionUserInfo.eProgress.Clear:		// クリア済み
				{
					SetState(eState.Clear);
				}
				break;
			case AppMenuQuestSectionComponent.stQuestSectionUserInfo.eProgress.Complete:	// コンプリート
				{
					SetState(eState.Complete);
				}
				break;
			case AppMenuQuestSectionComponent.stQuestSectionUserInfo.eProgress.Etc:			// その他
				{
					SetState(eState.Etc);
				}
				break;
		}
		
	}
	
	// 状態設定
	private void SetState( eState state )
	{
		// 状態別の処理
		switch( state )
		{
			case eState.New:
				// Each case sets all three sprites, so changing from any state never leaves an
				// earlier sprite visible.
				aeGameObject.SetActive( NEW_SPRITE.gameObject, true );		// 新着を表示
				aeGameObject.SetActive( COMPLETE_SPRITE_1.gameObject, false );	// 金枠を非表示
				aeGameObject.SetActive( CLEAR_SPRITE.gameObject, false );	// クリアを非表示
				break;
			case eState.Clear:
				aeGameObject.SetActive( NEW_SPRITE.gameObject, false );	// 新着を非表示
				aeGameObject.SetActive( COMPLETE_SPRITE_1.gameObject, false );	// 金枠を非表示
				aeGameObject.SetActive( CLEAR_SPRITE.gameObject, true );		// クリアを表示
				break;
			case eState.Complete:
				aeGameObject.SetActive( NEW_SPRITE.gameObject, false );	// 新着を非表示
				aeGameObject.SetActive( COMPLETE_SPRITE_1.gameObject, true );	// 金枠を表示
				aeGameObject.SetActive( CLEAR_SPRITE.gameObject, false );	// クリアを非表示
				break;
			case eState.Etc:
				aeGameObject.SetActive( NEW_SPRITE.gameObject, false );	// 新着を非表示
				aeGameObject.SetActive( COMPLETE_SPRITE_1.gameObject, false );	// 金枠を非表示
				aeGameObject.SetActive( CLEAR_SPRITE.gameObject, false );	// クリアを非表示
				break;
		}
		
		// 現在の状態保存
		m_state = state;
	}
	
	// 状態表示
	public void SetStateActive( bool flag )
	{
		// This branch repeats the private SetState table for m_state without storing anything, so
		// the two tables have to be changed together when a sprite is added.
		if ( flag ) {
			// 状態別の処理
			switch( m_state )
			{
				case eState.New:
					aeGameObject.SetActive( NEW_SPRITE.gameObject, true );		// 新着を表示
					aeGameObject.SetActive( COMPLETE_SPRITE_1.gameObject, false );	// 金枠を非表示
					aeGameObject.SetActive( CLEAR_SPRITE.gameObject, false );	// クリアを非表示
					break;
				case eState.Clear:
					aeGameObject.SetActive( NEW_SPRITE.gameObject, false );	// 新着を非表示
					aeGameObject.SetActive( COMPLETE_SPRITE_1.gameObject, false );	// 金枠を非表示
					aeGameObject.SetActive( CLEAR_SPRITE.gameObject, true );		// クリアを表示
					break;
				case eState.Complete:
					aeGameObject.SetActive( NEW_SPRITE.gameObject, false );	// 新着を非表示
					aeGameObject.SetActive( COMPLETE_SPRITE_1.gameObject, true );	// 金枠を表示
					aeGameObject.SetActive( CLEAR_SPRITE.gameObject, false );	// クリアを非表示
					break;
				case eState.Etc:
					aeGameObject.SetActive( NEW_SPRITE.gameObject, false );	// 新着を非表示
					aeGameObject.SetActive( COMPLETE_SPRITE_1.gameObject, false );	// 金枠を非表示
					aeGameObject.SetActive( CLEAR_SPRITE.gameObject, false );	// クリアを非表示
					break;
			}
		}
		else {
			// Hiding leaves m_state as it is, which lets a later call with true restore the badge.
			aeGameObject.SetActive( NEW_SPRITE.gameObject, false );	// 新着を非表示
			aeGameObject.SetActive( COMPLETE_SPRITE_1.gameObject, false );	// 金枠を非表示
			aeGameObject.SetActive( CLEAR_SPRITE.gameObject, false );	// クリアを非表示
		}
	}
	// 処理実行
	public void Execution(float time)
	{
	}
}
