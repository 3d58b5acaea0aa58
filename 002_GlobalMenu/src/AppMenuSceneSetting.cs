/*
 * Registers AppMenuScene with the scene manager after base setting initialization.
 */
using UnityEngine;

// メニューシーン設定クラス.
public class AppMenuSceneSetting : AppSceneSetting
{
	protected override void Initialize()
	{
		base.Initialize();

		// メニューシーンクラスの登録
		aeSceneManager.GetInstance().RegistSceneClass( new AppMenuScene() );
		}
};
