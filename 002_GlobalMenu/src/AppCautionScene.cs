/// <summary>
/// A scene that installs a new AppRoomManager on start, forwards each Execution to it, and releases
/// it when the scene ends.
/// </summary>
public class AppCautionScene : aeSceneBase
{
	public AppCautionScene()
	{
	}
	public override void StartExecution()
	{
		base.StartExecution();
		aeRoomManager.SetInstance(new AppRoomManager());
		aeRoomManager.GetInstance().Initialize();
	}
	public override void Execution()
	{
		base.Execution();
		aeRoomManager.GetInstance().Execution();
	}
	public override void EndExecution()
	{
		base.EndExecution();
		aeRoomManager.GetInstance().Release();
	}
}
