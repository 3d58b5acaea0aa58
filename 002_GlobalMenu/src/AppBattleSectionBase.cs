/**
*	@file	AppBattleSectionBase.cs
*	2013-07-09
*/

using UnityEngine;


/**
*	バトルセクションベースクラス
*/
public class AppBattleSectionBase : aeSectionBase {
	
	/**
	*	コンストラクタ
	*/
	public AppBattleSectionBase() 
	{
	}
	
	/**
	*	バトルスキップをリクエスト
	*/
	public void SkipBattle()
	{
		// The base OnSkipBattle returns false, so a section that does not override it ignores the
		// skip request entirely: nothing is paused and no section change is requested.
		if( OnSkipBattle() == false ) return;
		
		// Pause is set to 2 only when nothing is paused yet, and any existing pause value is kept.
		// The exit sections clear exactly the value 2 back to 0 when they are entered.
		if( aeObjectTaskManager.GetInstance().GetPause() == 0 )
		{
			aeObjectTaskManager.GetInstance().SetPause( 2 );
		}
		
		RequestChangeSection( (int)AppBattleSectionController.eSection.RequestSkipBattle );
	}
	
	/**
	*	次のウェーブをリクエスト
	*/
	public void SkipWave()
	{
		if( OnSkipWave() == false ) return;
		
		// Unlike SkipBattle, this branch is empty, so the pause state is left unchanged before the
		// request for the wave result section.
		if( aeObjectTaskManager.GetInstance().GetPause() == 0 )
		{
		}
		
		// This goes only as far as the wave result section. SkipBattle instead requests
		// RequestSkipBattle.
		RequestChangeSection( (int)AppBattleSectionController.eSection.WaveResult );
	}
	
	/**
	*	バトルスキップをリクエスト時の挙動を規定する
	*	@retval	skip_flag	true:スキップする false:スキップしない
	*/
	public virtual bool OnSkipBattle()
	{
		return false;
	}
	
	/**
	*	次のウェーブをリクエスト時の挙動を規定する
	*	@retval	skip_flag	true:スキップする false:スキップしない
	*/
	public virtual bool OnSkipWave()
	{
		return false;
	}
	
	/**
	*	リタイアチェック
	*/
	protected bool ChkRetireSelect()
	{
		bool ret = false;
		// A retire choice counts only while the menu button object is active. On success, the
		// button's box collider is disabled so the button cannot be pressed again while the
		// section changes.
		if( aeGameObject.IsActive( AppBattleObject.GetMenuButtonObject() ) == true )
		{
			if( AppBattleObject.GetMenuController().IsRetire() == true )
			{
				RequestChangeSection( (int)AppBattleSectionController.eSection.Retire );
				AppBattleObject.SetMenuButtonBoxColliderEnable( false );
				ret = true;
			}
		}
		return ret;
	}
	
	/**
	*	メニューチェック
	*/
	protected bool ChkPauseMenu()
	{
		// This only reports the battle object's pause-menu flag. The caller decides what to do
		// with it.
		return AppBattleObject.IsPauseMenu();
	}
	
	/**
	*	戦闘スキップチェック
	*/
	protected bool ChkSkipBattleSelect()
	{
		// This reads the same IsRetire flag as ChkRetireSelect but routes through SkipBattle. It
		// returns true and disables the collider whenever the flag is set, whether or not
		// OnSkipBattle let the skip go ahead.
		bool ret = false;
		if( aeGameObject.IsActive( AppBattleObject.GetMenuButtonObject() ) == true )
		{
			if( AppBattleObject.GetMenuController().IsRetire() == true )
			{
				SkipBattle();
				AppBattleObject.SetMenuButtonBoxColliderEnable( false );
				ret = true;
			}
		}
		return ret;
	}
	
	
	/// <summary>
	/// These touch handlers are empty defaults. The controller forwards every input event from its
	/// AppInput to the current section, so only sections that override them react.
	/// </summary>
	public virtual void OnTouchStart( int touch_id, Vector2 position )
	{
	}

	public virtual void OnTouch( int touch_id, Vector2 position )
	{
	}
	
	public virtual void OnTouchEnd( int touch_id, Vector2 position )
	{
	}
	
	public virtual void OnTap( int touch_id, float tap_time, Vector2 position )
	{
	}
	
	public virtual void OnFlick( int touch_id, float flick_time, Vector2 position, Vector2 dir, float length )
	{
	}
	
	public virtual void OnLongTapStart( int touch_id, float long_tap_time, Vector2 position )
	{
	}
		
	/// <summary>
	/// The default is true. The controller's IsExit returns this value for the current section, and
	/// AppBattleSectionExit overrides it to wait for a background asset request.
	/// </summary>
	public virtual bool IsExit()
	{
		return true;
	}
}
