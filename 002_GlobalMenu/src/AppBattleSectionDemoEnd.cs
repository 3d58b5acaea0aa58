/**
*	@file	AppBattleSectionDemoEnd.cs
*	2013-08-23
*/

using UnityEngine;

using GlobalMenu;

/**
*	エンドデモセクションクラス
*/
public class AppBattleSectionDemoEnd : AppBattleSectionBase {

	//	デモ表示中フラグ
	private bool		m_show;
	
	/**
	*	コンストラクタ
	*/
	public AppBattleSectionDemoEnd() 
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
		
		// m_show records whether the end demo has loaded. Until it has, the loading animation
		// stays on screen.
		m_show = AppBattleObject.IsLoadEndStartDemo();

		if( m_show == true )
		{
			ShowDemo();
		}
		else
		{
	        // ローディングアニメを表示
   	     	AppGlobalMenu.Instance().ShowLoading( eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading );
		}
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

		if( m_show == true )
		{
			// When playback ends, the resume point is set to Result and the Result section is
			// requested. The demo component is released after that request.
			if( AppBattleObject.GetEndDemoComponent().IsPlayEnd() == true )
			{
				AppBattleData.CreateResumeData( AppBattleResumeDataContainer.eResumeLocation.Result );
				RequestChangeSection( (int)AppBattleSectionController.eSection.Result );
				
	            AppBattleObject.ReleaseEndDemoComponent();
			}
		}
		else
		{
			// 途中で呼び出される場合がある
			m_show = AppBattleObject.IsLoadEndStartDemo();
			// While the demo is not shown, this check runs on every frame, so the demo starts on
			// the first frame it becomes ready.
			if( m_show == true )
			{	
				ShowDemo();
			}
		}
	}
	
	/**
	 * 	動画表示
	 */
	private void ShowDemo()
	{
		// The demo component is created first, and then every overlay is hidden, including the
		// loading animation shown on entry.
		AppBattleObject.CreateEndDemoComponent();
		AppGlobalMenu.Instance().HideFrontFilterAll();
		AppGlobalMenu.Instance().HideAll();
		AppMessageBox.HideTips();
		AppMessageBox.HideIndicator();
		AppMessageBox.HidePurposeTips();
		AppMessageBox.Hide();
	}
}
