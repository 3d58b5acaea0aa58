/*
 * Registers a new AppMaintenanceScene with the scene manager after the base setting
 * initialization.
 */
using UnityEngine;

//============================================================================
/**
 *	@brief	メンテナンスシーン設定
 */
//============================================================================
public class AppMaintenanceSceneSetting : AppSceneSetting
{
	//=========================================================================
	// メソッド
	//=========================================================================
	public AppMaintenanceSceneSetting()
	{
	}

	//------------------------------------------------------------------------
	/** @brief	シーンクラスの初期化
	*/
	//------------------------------------------------------------------------
	protected override void Initialize()
	{
		base.Initialize();

		// Runs after base.Initialize, so the scene is added last.
		aeSceneManager.GetInstance().RegistSceneClass( new AppMaintenanceScene() );
	}
};
