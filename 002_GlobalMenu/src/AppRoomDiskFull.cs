using UnityEngine;

/// <summary>
/// Room shown when storage is full; it only displays a message and moves to the caution room.
/// </summary>
public class AppRoomDiskFull : AppRoomBaseExtend
{
	public const string REQUEST_NAME		= "AppRoomDiskFull";

	public AppRoomDiskFull()
	{
	}

    /// <summary>
    /// Dispose()
    /// </summary>
	public override void Dispose()
	{
		base.Dispose();
	}

    /// <summary>
    /// Execution()
    /// </summary>
    public override void Execution()
    {
		base.Execution();
    }

	/// <summary>
	/// OnSelMessage()
	/// </summary>
	private void OnSelMessage()
	{
		// Leaving is driven solely by the OK press on the message box.
		AppRoomManager.ChangeScene( AppApplicationManager.eRoom.Caution );
	}

    /// <summary>
    /// OnFadeInStart()
    /// </summary>
    /// <param name="con"></param>
    /// <param name="reverse"></param>
    public override void OnFadeInStart(aeRoomConnector con, bool reverse) {
		AppBGComponent.Hide();

		AppMessageBox.ShowOK(
			string.Empty,
			AppLocalize.GetInstance().GetMsg( 1909 ),
			new AppMessageBox.stButton( this.OnSelMessage, AppMessageBox.stButton.eType.OK, false ),
			new AppMessageBox.stBoxState( "ScaleStart", true )
		);
    }

    /// <summary>
    /// IsFadeInEnd()
    /// </summary>
    public override bool IsFadeInEnd() {
        // Fade-in reports done at once; the message box is shown in OnFadeInStart instead.
        return true;
    }

    /// <summary>
    /// OnFadeOutStart()
    /// </summary>
    /// <param name="con"></param>
    /// <param name="reverse"></param>
    public override void OnFadeOutStart(aeRoomConnector con, bool reverse) {
		base.OnFadeOutStart( con, reverse );
    }

    /// <summary>
    /// OnFadeOutExec()
    /// </summary>
    /// <param name="con"></param>
    /// <param name="reverse"></param>
    public override void OnFadeOutExec(aeRoomConnector con, bool reverse) {
		base.OnFadeOutExec( con, reverse );
	}

    /// <summary>
    /// OnFadeOutEnd()
    /// </summary>
    /// <param name="con"></param>
    /// <param name="reverse"></param>
    public override void OnFadeOutEnd(aeRoomConnector con, bool reverse) {
    }
	public override bool IsFadeOutEnd() {
		return true;
	}
}
