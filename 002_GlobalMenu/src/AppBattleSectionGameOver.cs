/**
*	@file	AppBattleSectionGameOver.cs
*	2013-09-04
*/


using UnityEngine;
using GlobalMenu;


/**
*	ゲームオーバーセクションクラス
*/
public class AppBattleSectionGameOver : AppBattleSectionBase {
	
	/**
	*	コンストラクタ
	*/
	public AppBattleSectionGameOver() 
	{
	}
	
	/**
	 *	実行開始時の初期化処理
	 */
	public override void InitializeExecution()
	{
		base.InitializeExecution();
		
		// The resume data is deleted on entry, so a lost battle leaves no point to resume from.
		AppBattleData.CreateResumeData( AppBattleResumeDataContainer.eResumeLocation.Delete );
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
		
		// The Exit section is requested on the first Execution call after entry.
		RequestChangeSection( (int)AppBattleSectionController.eSection.Exit );
	}
}
