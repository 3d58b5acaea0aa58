/*
    TitleScene
*/

/// <summary>
/// TitleScene
/// </summary>
public class AppTitleScene : aeSceneBase {
    //=========================================================================
	// 関数
	//=========================================================================
    /// <summary>
    /// 実行前の呼び出し
    /// </summary>
    public override void StartExecution() {
        base.StartExecution();

        // The app's room manager must be installed before the calls to GetInstance here and in
        // Execution and EndExecution, which all use this instance.
        aeRoomManager.SetInstance(new AppRoomManager());
        aeRoomManager.GetInstance().Initialize();
    }
    //-------------------------------------------------------------------------
    /// <summary>
    /// 実行中の呼び出し
    /// </summary>
    public override void Execution() {
        base.Execution();
        // Runs on every execution call, after the base scene's own work.
        aeRoomManager.GetInstance().Execution();
    }
    //-------------------------------------------------------------------------
    /// <summary>
    /// 実行後の呼び出し
    /// </summary>
    public override void EndExecution() {
        base.EndExecution();
        // The room manager is released after the base scene finishes.
        aeRoomManager.GetInstance().Release();
    }
}
