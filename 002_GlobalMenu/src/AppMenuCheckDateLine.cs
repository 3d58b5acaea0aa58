/*
 * Watches for the game day rolling over, and when it has, shows a one-time message box whose OK
 * button sends the player to another room. Check is polled; SetNow resets the day reference and
 * clears the latched flag.
 */
using GlobalMenu;

public class AppMenuCheckDateLine
{
	private const float UPDATE_TIME = 30.0f;

	private static bool m_isChange;
	private static float m_checkTime;

	public static void SetNow()
	{
		AppNetDataContainer.GetInstance().ResetTimeForDayChange();
		m_checkTime = UnityEngine.Time.time;
		m_isChange = false;
	}
	
	/// <summary>
	/// Once a change is found, it stays latched and returns true until SetNow is called. Otherwise
	/// it waits while overlays, the keyboard, a message box or a room change are active.
	/// </summary>
	public static bool Check(bool isForce = false)
	{
		bool isSkip = false;

		if (m_isChange)
		{
			return true;
		}
		
		if (AppGlobalMenu.IsShowFrontFilter())
		{
			return false;
		}
		
		if (UnityEngine.TouchScreenKeyboard.visible)
		{
			return false;
		}
		
		if (AppMessageBox.IsShow())
		{
			return false;
		}

		AppRoomManager room_mgr = (AppRoomManager)aeRoomManager.GetInstance();
		if (room_mgr != null && room_mgr.IsChangeRoom())
		{
			return false;
		}

		if (!isSkip)
		{
			if (!isForce)
			{
				// Limits day-change checks to one every 30 seconds unless forced. With m_checkTime
				// at 100, a call at 120 returns false and a call at 131 checks; a negative
				// difference also checks.
				float diff_time = UnityEngine.Time.time - m_checkTime;
				if (diff_time >= 0.0f && diff_time < UPDATE_TIME)
				{
					return false;
				}
			}
			m_checkTime = UnityEngine.Time.time;
			if (!AppNetDataContainer.GetInstance().IsDayChanged())
			{
				return false;
			}
		}
		m_isChange = true;
		
		AppMessageBox.ShowOK(string.Empty,
		                     AppLocalize.GetInstance().GetMsg(2201),
		                     new AppMessageBox.stButton(OnEndPopup, AppMessageBox.stButton.eType.OK, false),
		                     new AppMessageBox.stBoxState("ScaleStart", true)
		                     );
		AppApplicationManager.SetActiveBackKey(false);
		
		return true;
	}

	private static void OnEndPopup()
	{
		AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.DateLine);
		AppGlobalMenu.Instance().ChangeRoom(2);
	}
};
