/*
 * Wraps a group of chapter tabs and ties it to the button event manager under the chapter-tab
 * priority, with TabButtonEvent as the handler. InitializeButtonEventGroup creates the group and
 * registers each tab, and DeleteButtonEventGroup removes it. The other methods force a tab event,
 * grey out tabs, or toggle each tab's BoxCollider to allow or block selection.
 */
using UnityEngine;

/**
 * クエスト章タブコンポーネント
 * ※ScrollViewの中にはMaskを使うと表示できないのでそれ用に作成したクラス
 */
public class AppMenuQuestChapterTabGroupComponent : AppModuleTabGroup
{
	public int GetTabCount() { return TAB_GROUP.Length; }

	public void InitializeButtonEventGroup()
	{
		AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.QuestSelChapterTab,TabButtonEvent, null, 0.6f );
		for( int i = 0;i < TAB_GROUP.Length;i++ )
		{
			// Each tab's priority within the group equals its index in TAB_GROUP.
			AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.QuestSelChapterTab, 
														   i,
														   TAB_GROUP[i].GetGameObject() );
		}
	}

	public void DeleteButtonEventGroup()
	{
		AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.QuestSelChapterTab );
	}

	public void SetButtonEnableGroup( bool active )
	{
		AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.QuestSelChapterTab,active );
	}

	public override void Initialize( AppModuleTabGroup.stSettingInfo info )
	{
		base.Initialize( info );
	}

	/**
	 * タブイベント強制呼び出し
	 */
	public bool TabButtonEventForce( int index )
	{
		// An index past the end returns false without raising the event.
		if( index >= TAB_GROUP.Length ) { return false; }

		TabButtonEvent( TAB_GROUP[index].GetGameObject() );

		return true;
	}

	/**
	 * タブボタンの有効状態を通常状態にする
	 */
	public void SetTabActiveNormal()
	{
		for( int i = 0;i < TAB_GROUP.Length;i++ )
		{
			// Only the first eTab.Max tabs are touched, and any extra tabs keep their state.
			if( i >= (int)AppMenuQuestChapterComponent.eTab.Max ) { break; }

			AppMenuQuestChapterTabButtonComponent tab = (AppMenuQuestChapterTabButtonComponent)TAB_GROUP[i];
			if( tab == null ) { continue; }
			tab.ButtonActive( true );
		}
	}

	/**
	 * タブボタンの有効状態をFirstStoryだけ通常状態にする
	 */
	public void SetTabActiveForceFirstStoryQuest()
	{
		for( int i = 0;i < TAB_GROUP.Length;i++ )
		{
			if( i >= (int)AppMenuQuestChapterComponent.eTab.Max ) { break; }

			AppMenuQuestChapterTabButtonComponent tab = (AppMenuQuestChapterTabButtonComponent)TAB_GROUP[i];
			if( tab == null ) { continue; }

			AppMenuQuestChapterComponent.eTab id = (AppMenuQuestChapterComponent.eTab)i;
			// Story stays usable, and every other tab is greyed out and disabled.
			if( id == AppMenuQuestChapterComponent.eTab.Story ) {	tab.ButtonActive( true ); continue; }
			tab.ButtonActive( false );
		}
	}
	
	/**
	 * 指定タブの選択状態を変更する
	 * [ Warning ] TogleButtonとして使用した場合のみ有効
	 */
	public bool SetActiveSelect( int index, bool state )
	{
		if( index >= TAB_GROUP.Length ) { return false; }

		GameObject obj = TAB_GROUP[index].GetGameObject();
		if( obj == null ) { return false; }

		BoxCollider col = obj.GetComponent<BoxCollider>();
		if( col == null ) { return false; }

		col.enabled = state;

		return true;
	}

	/**
	 * 全てのタブの選択状態の変更
	 */
	public bool SetActiveSelectAll( bool state )
	{
		int result = 1;
		for( int i = 0;i < TAB_GROUP.Length;i++ )
		{
			// Every tab is processed even after one fails. The result is true only when all of
			// them succeed, and it is also true for an empty group.
			result &= SetActiveSelect( i, state ) ? 1 : 0;
		}

		return ( result == 1 ) ? true : false;
	}
}
