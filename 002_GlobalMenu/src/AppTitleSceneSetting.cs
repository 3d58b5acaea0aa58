/*
    TitleSceneSetting
*/

/// <summary>
/// TitleSceneSetting
/// </summary>
public class AppTitleSceneSetting : AppSceneSetting {
	//=========================================================================
	// 関数
	//=========================================================================
    protected override void Initialize() {
        base.Initialize();
        // Registers a new AppTitleScene with the scene manager, after the base setup has run.
        aeSceneManager.GetInstance().RegistSceneClass( new AppTitleScene() );
    }
}
