/**
*	@file	AppBattleSectionDemoStart.cs
*	2013-08-23
*/

using UnityEngine;
using GlobalMenu;

/**
*	スタートデモセクションクラス
*/
public class AppBattleSectionDemoStart : AppBattleSectionBase {
	
	/**
	*	コンストラクタ
	*/
	public AppBattleSectionDemoStart() 
	{
	}
	
	public override void Initialize()
	{
		base.Initialize();
	}
	
	
	/**
	 *	実行開始時の初期化処理
	 */
	public override void InitializeExecution()
	{
		base.InitializeExecution();
		
		// The fade panel is switched off and the start demo is created. Then front filters, menus,
		// tips, the indicator and message boxes are all hidden.
		AppBattleObject.GetPanelSSComponent().SetFadeActive( false );
		AppBattleObject.CreateStartDemoComponent();
		AppGlobalMenu.Instance().HideFrontFilterAll();
		AppGlobalMenu.Instance().HideAll();
		AppMessageBox.HideTips();
		AppMessageBox.HideIndicator();
		AppMessageBox.HidePurposeTips();
		AppMessageBox.Hide();
	}
	
	/**
	 *	破棄時の処理
	 */
	public override void Dispose()
	{
		base.Dispose();
	}
	
	/**
	 *	実行
	 */
	public override void Execution()
	{
		base.Execution();

		// This is polled every frame. The demo component is released before the Theme section is
		// requested.
		if( AppBattleObject.GetStartDemoComponent().IsPlayEnd() == true )
		{
            AppBattleObject.ReleaseStartDemoComponent();
			RequestChangeSection( (int)AppBattleSectionController.eSection.Theme );
		}
	}
}
