/**
*	@file	AppBattleSectionExit.cs
*	2013-07-12
*/

using UnityEngine;
using GlobalMenu;


/**
*	終了セクションクラス
*/
public class AppBattleSectionExit : AppBattleSectionBase {
	
	/// <summary>
	/// This is the key under which the AppMenuScene settings for returning to the menu are
	/// registered.
	/// </summary>
	public const string REQUEST_NAME = "AppBattleSectionExit";
	
	/**
	*	コンストラクタ
	*/
	public AppBattleSectionExit() 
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
		
		// The PvP flag is read before the resume data is deleted, and it selects which menu
		// settings are registered.
		bool IsPvP=AppBattleData.IsPVP();;
		
		// The resume data is deleted because the battle has ended.
		AppBattleData.CreateResumeData( AppBattleResumeDataContainer.eResumeLocation.Delete );
		
		AppGlobalMenu.Instance().UpdatePlayerInfo();
		
		if( IsPvP == true )
		{
			// 戻る前のシーンデータ作成
			AppMenuScene.sSettingInfo sceneInfo = new AppMenuScene.sSettingInfo();
			sceneInfo.connectorType = AppMenuScene.eConnectorType.PvpRestore;
			// A PvP battle returns through the PvpRestore connector with rno1 set to 4.
			sceneInfo.rno1 = 4;
			
			AppRequestInfo.Instance().Add(REQUEST_NAME , "AppMenuScene" , 0 ,sceneInfo );
		}
		else
		{
			// 戻る前のシーンデータ作成
			AppMenuScene.sSettingInfo sceneInfo = new AppMenuScene.sSettingInfo();
			
			// A tutorial battle returns through the end-tutorial connector; any other battle returns
			// through the quest-restore one.
			sceneInfo.connectorType = ( AppBattleData.IsTutorial() == true ) ? AppMenuScene.eConnectorType.EndTutorial : AppMenuScene.eConnectorType.QuestRestore;
			
			// A quest battle passes its quest id and progress, so the menu scene can restore that
			// quest.
			sceneInfo.rno1 = AppBattleData.GetQuestMasterData().GetId();
			sceneInfo.rno2 = AppBattleData.GetQuestProgress();
			
			AppRequestInfo.Instance().Add(REQUEST_NAME , "AppMenuScene" , 0 ,sceneInfo );
		}
		
		// 共通ロードバックアップ削除
		AppApplicationManager.ClearComChangeData();

		
		// Only the pause value 2, which SkipBattle sets, is cleared. Any other pause value is
		// kept.
		if( aeObjectTaskManager.GetInstance().GetPause() == 2 )
		{
			// ポーズ中の解除
			aeObjectTaskManager.GetInstance().SetPause( 0 );
		}
		
        AppBGComponent.RequestAssetBg(); // 使用済みのアセットを破棄し、リサイクルビンの内容を確保する。

        // ローディングアニメを表示
        AppGlobalMenu.Instance().ShowLoading( GlobalMenu.eFilterType.Board, AppGlobalMenuLoadingComponent.eAnimID.Loading );
        // The board-type loading animation and tips stay visible while IsExit waits for the
        // background asset request.
        AppMessageBox.ShowTips(true);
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
	}
	
	/**
	*	終了チェック
	*/
	public override bool IsExit()
	{
		// The controller's IsExit becomes true only after the background asset request started
		// above has finished.
		return !AppBGComponent.IsNowAssetsRequest(); // リクエスト中でないこと。
	}

}
