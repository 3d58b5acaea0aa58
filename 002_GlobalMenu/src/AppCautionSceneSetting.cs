/// <summary>
/// A scene setting that registers an AppCautionScene with the scene manager when it initializes.
/// </summary>
public class AppCautionSceneSetting : AppSceneSetting
{
	public AppCautionSceneSetting()
	{
	}
	protected override void Initialize()
	{
		base.Initialize();
		aeSceneManager.GetInstance().RegistSceneClass(new AppCautionScene());
	}
}
