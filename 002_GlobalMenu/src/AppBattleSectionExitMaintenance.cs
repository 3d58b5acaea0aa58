/**
*	@file	AppBattleSectionExitMaintenance.cs
*	2013-07-12
*/

using UnityEngine;


/**
*	エラー終了セクションクラス
*/
public class AppBattleSectionExitMaintenance : AppBattleSectionBase {

	/**
	*	コンストラクタ
	*/
	public AppBattleSectionExitMaintenance()
	{
	}
	
	/**
	 *	初期化処理
	 */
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

		// The pause value 2 set by SkipBattle is cleared on entry. Any other pause value is kept
		// as it is.
		if( aeObjectTaskManager.GetInstance().GetPause() == 2 )
		{
			// ポーズ中の解除
			aeObjectTaskManager.GetInstance().SetPause( 0 );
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
		// Execution adds nothing here, and IsExit keeps the base default of true.
		base.Execution();
	}

}
