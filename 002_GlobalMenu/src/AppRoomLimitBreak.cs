/*
 * Runs the limit-break room through its fade lifecycle. Fade-in start loads the room's prefab from
 * the shared cache, shows the global menu, and queues an InitFirst request with three callbacks
 * for the menu component. Fade-in then polls the component until it reports initialized. Both
 * selection callbacks hide the help and phone info and move to my page. Fade-out and Dispose
 * release the component and delete the object through the cache, after which IsFadeOutEnd is
 * satisfied.
 */
using GlobalMenu;
using UnityEngine;

public class AppRoomLimitBreak : AppRoomBaseExtend
{
	public AppRoomLimitBreak()
	{
		this.m_initialized = false;
		aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMListScene, 0.33f);
	}

	public override void Dispose()
	{
		this.Release();
		base.Dispose();
	}

	public override void Execution()
	{
		base.Execution();
		if (!this.m_initialized)
		{
			return;
		}
	}

	/// <summary>
	/// Releases the component before deleting the object, and resets m_initialized so a later
	/// fade-in runs InitFirst again.
	/// </summary>
	private void Release()
	{
		if (this.m_component != null)
		{
			this.m_component.Release();
		}
		AppShareCacheObject.Instance().DeleteObject(this.m_object);
		this.m_object = null;
		this.m_component = null;
		this.m_initialized = false;
	}

	private void InitFirst()
	{
		this.m_object = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/LimitBreak/LimitBreakRoot");
		if (this.m_object == null)
		{
			return;
		}
		this.m_object.SetActive(true);
		AppMenuLimitBreak.AppMenuLimitBreakComponent component = aeGameObject.GetComponent<AppMenuLimitBreak.AppMenuLimitBreakComponent>(this.m_object);
		// If the prefab or the component is missing, m_component stays null and OnFadeInExec never
		// sets m_initialized.
		if (component == null)
		{
			return;
		}
		this.m_component = component;
		AppMenuBackProgress.stProgInfo stProgInfo = AppMenuBackProgress.Instance().Peek();
		// When the top back-progress entry leads into this room, it is popped, so the back stack
		// holds no entry for the room now shown.
		if (stProgInfo.connector.GetToRoomId() == AppRoomManager.ROOM_ID_LIMIT_BREAK)
		{
			AppMenuBackProgress.Instance().Pop();
		}
		this.InitGlobalMenu();
		this.m_component.SetDefault();
		AppMenuLimitBreak.AppMenuLimitBreakComponent.sSettingInfo info = default(AppMenuLimitBreak.AppMenuLimitBreakComponent.sSettingInfo);
		info.standbyPrg = new AppMenuLimitBreak.AppMenuLimitBreakComponent.OnStandby(this.OnStandbyFunction);
		info.backEndPrg = new AppMenuLimitBreak.AppMenuLimitBreakComponent.OnSelectBackEnd(this.OnSelBackEndFunction);
		info.endPrg = new AppMenuLimitBreak.AppMenuLimitBreakComponent.OnSelectEnd(this.OnSelEndFunction);
		// The component is set to defaults first. The settings then reach it through
		// AppRequestInfo, keyed by this room's name, the component's name and the InitFirst
		// request ID, rather than by a direct call.
		AppRequestInfo.Instance().Add("AppRoomLimitBreak", "AppMenuLimitBreakComponent", (int)AppMenuLimitBreak.AppMenuLimitBreakComponent.eRequestID.InitFirst, info);
	}

	private void Initialize()
	{
		if (this.m_initialized)
		{
			return;
		}
	}

	private void InitGlobalMenu()
	{
		AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(601));
		AppGlobalMenu.Instance().ShowPhoneInfo();
		AppGlobalMenu.Instance().Show();
		AppGlobalMenu.Instance().SetRootActive(true);
	}

	private void OnStandbyFunction()
	{
	}

	private void OnSelBackEndFunction()
	{
		AppGlobalMenu.Instance().HideHelp();
		AppGlobalMenu.Instance().HidePhoneInfo();
		AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
	}

	private void OnSelEndFunction()
	{
		AppGlobalMenu.Instance().HideHelp();
		AppGlobalMenu.Instance().HidePhoneInfo();
		AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
	}

	public override void OnFadeInStart(aeRoomConnector con, bool reverse)
	{
		if (!this.m_initialized)
		{
			this.InitFirst();
		}
	}

	public override void OnFadeInExec(aeRoomConnector con, bool reverse)
	{
		if (this.m_component == null)
		{
			return;
		}
		// Copies the component's state on each fade-in step. IsFadeInEnd returns this value, so
		// fade-in finishes when the component does.
		this.m_initialized = this.m_component.IsInitialized();
	}

	public override bool IsFadeInEnd()
	{
		return this.m_initialized;
	}

	public override void OnFadeOutStart(aeRoomConnector con, bool reverse)
	{
		this.Release();
		base.OnFadeOutStart(con, reverse);
	}

	public override void OnFadeOutExec(aeRoomConnector con, bool reverse)
	{
		base.OnFadeOutExec(con, reverse);
	}

	public override bool IsFadeOutEnd()
	{
		return this.m_object == null;
	}

	public const string REQUEST_NAME = "AppRoomLimitBreak";

	private bool m_initialized;

	private GameObject m_object;

	private AppMenuLimitBreak.AppMenuLimitBreakComponent m_component;
}
