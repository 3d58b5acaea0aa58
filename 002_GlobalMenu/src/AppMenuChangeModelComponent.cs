/*
 * Hosts the change-model screens as child menus under one panel and switches between them by
 * index. Other code queues a ChangeMenu request through RequestChangeMenu, and UpdateRequest
 * drains that queue every frame. ChangeMenu then hides the current child, loads the next one from
 * PREFABS_PATH on its first visit, and activates and initializes it. Children are created once and
 * cached in m_menu_list, so a later visit reuses the instance and runs only Initialize again.
 * Initialize opens the top menu, and back presses go to whichever child is current.
 */
using UnityEngine;
using GlobalMenu;

public class AppMenuChangeModelComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Key under which UpdateRequest reads queued requests for this component; it equals the
	/// default request_name of RequestChangeMenu.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuChangeModelComponent";

	public enum eRequestID
	{
		InitFirst = 0,
		Initialize,
		ChangeMenu,
		BackMenu
	}

	/// <summary>
	/// Values 0 to 4 index both PREFABS_PATH and m_menu_list; Max (5) and Invalid (6) lie outside
	/// both, so ChangeMenu treats them as showing no child.
	/// </summary>
	public enum eMenuID
	{
		Top = 0,
		AboutMode,
		ChangeModel,
		Password,
		DataTakeover,
		Max,
		Invalid
	}

	public struct sMenuInfo
	{
	    public AppMenuChangeModelComponent.eMenuID menuID;
        public object data;

	    public void Set(sMenuInfo info)
	    {
	        this.menuID = info.menuID;
            this.data = info.data;
	    }
	}

	private enum eStatusID
	{
		Invalid = 0,
		Standby,
		WaitInitialize,
		ActionBase,
		MenuEnd
	}

	/// <summary>
	/// Last payload received; a ChangeMenu call with null keeps it and passes the old data to the
	/// child's Initialize again.
	/// </summary>
	private AppMenuChangeModelComponent.sMenuInfo m_menu_info;
    
	[SerializeField]
	private GameObject PANEL_OBJ;

    /// <summary>
    /// Indexed by eMenuID, so entry 0 is the top menu and entry 4 the data takeover menu; the order
    /// must stay in step with the enum.
    /// </summary>
    private readonly string[] PREFABS_PATH =
    {
        "Prefabs/Menu/Etc/ChangeModel/ChangeModelTop",
        "Prefabs/Menu/Etc/ChangeModel/AboutModeMenu",
        "Prefabs/Menu/Etc/ChangeModel/CautionChangeModel",
        "Prefabs/Menu/Etc/ChangeModel/PasswordMenu",
        "Prefabs/Menu/Etc/ChangeModel/DataTakeoverMenu"
    };

	/// <summary>
	/// Starts at 6, eMenuID.Invalid, so the first ChangeMenu sees a change and has no current child
	/// to hide.
	/// </summary>
	private int m_cur_menu_id = 6;

	private int m_next_menu_id = 6;

	/// <summary>
	/// One slot per eMenuID below Max; a slot stays null until that menu is first opened.
	/// </summary>
	private AppMonoBehaviourBaseMenuBaseExtend[] m_menu_list = new AppMonoBehaviourBaseMenuBaseExtend[5];

	public override void InitFirst(object data = null)
	{
		base.SetRno((int)eStatusID.Standby, 0, 0);
		base.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);
	}

	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2010));
		AppGlobalMenu.Instance().ShowPhoneInfo();

		// ChangeMenu(null) leaves m_next_menu_id as it is, so it must be set to Top first. First
		// run: current 6, next 0, nothing is hidden, the top prefab is created and initialized,
		// and current becomes 0.
		this.m_next_menu_id = 0;
		this.ChangeMenu(null);

		base.SetRno((int)eStatusID.ActionBase, 0, 0);
		base.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);
	}

	public override void OnDestroy()
	{
		this.DeleteButtonEvent();
	}

    public override void OnBackMenu()
    {
        // An index at or past Max means no child is shown, and a slot never opened is null; in
        // both cases the back press is dropped.
        if (m_cur_menu_id < (int)eMenuID.Max)
        {
            if (m_menu_list[m_cur_menu_id] == null) return;
            m_menu_list[m_cur_menu_id].OnBackMenu();
        }
    }

    public void DeleteButtonEvent()
    {
        AppButtonEventManager.Instance().DeleteGroup(169);
    }

    private void Update()
    {
        // Requests are drained here every frame; the status switch below takes no action in any
        // state.
        this.UpdateRequest();
        switch ((eStatusID)this.m_rno0)
        {
            case eStatusID.Invalid:
                break;
            case eStatusID.Standby:
                break;
            case eStatusID.WaitInitialize:
                break;
            case eStatusID.ActionBase:
                break;
            case eStatusID.MenuEnd:
                break;
        }
    }

    private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo stRequestInfo = default(AppRequestInfoFactory.stRequestInfo);
		// Get keeps returning true while entries remain, so every request queued since the last
		// frame is handled within one Update; unknown IDs are ignored.
		while (AppRequestInfo.Instance().Get("AppMenuChangeModelComponent", ref stRequestInfo))
		{
			AppMenuChangeModelComponent.eRequestID req_id = (AppMenuChangeModelComponent.eRequestID)stRequestInfo.detail.req_id;
			switch (req_id)
			{
				case AppMenuChangeModelComponent.eRequestID.InitFirst:
					this.InitFirst(stRequestInfo.detail.data);
					break;
				case AppMenuChangeModelComponent.eRequestID.Initialize:
					this.Initialize(stRequestInfo.detail.data, null);
					break;
				case AppMenuChangeModelComponent.eRequestID.ChangeMenu:
					this.ChangeMenu(stRequestInfo.detail.data);
					break;
				case AppMenuChangeModelComponent.eRequestID.BackMenu:
					OnBackMenu();
					break;
			}
		}
	}

	private void ChangeMenu(object data = null)
	{
		// Data must be a boxed sMenuInfo, as RequestChangeMenu builds it; any other type makes the
		// unboxing cast throw.
		if (data != null)
		{
		    this.m_menu_info.Set((AppMenuChangeModelComponent.sMenuInfo)data);
		    this.m_next_menu_id = (int)this.m_menu_info.menuID;
		}

		// Asking for the menu already shown does nothing, not even a fresh Initialize with the new
		// data.
		if (this.m_cur_menu_id != this.m_next_menu_id)
		{
			if (this.m_cur_menu_id < 5)
			{
				this.m_menu_list[this.m_cur_menu_id].SetActive(false);
			}
			if (this.m_next_menu_id < 5)
			{
				// On the first visit only, the prefab is loaded and InitFirst runs. Example:
				// moving from Top (0) to DataTakeover (4) hides slot 0, creates slot 4 from the
				// fifth path, then activates it and passes the payload data to Initialize.
				if (this.m_menu_list[this.m_next_menu_id] == null)
				{
					this.m_menu_list[this.m_next_menu_id] = this.CreatePrefab(this.PREFABS_PATH[this.m_next_menu_id]);
					this.m_menu_list[this.m_next_menu_id].InitFirst(null);
				}
				this.m_menu_list[this.m_next_menu_id].SetActive(true);
				this.m_menu_list[this.m_next_menu_id].Initialize(this.m_menu_info.data, null);
			}
			// Also recorded for Max or Invalid, which leaves no child visible until the next
			// change.
			this.m_cur_menu_id = this.m_next_menu_id;
		}
	}

	private AppMonoBehaviourBaseMenuBaseExtend CreatePrefab(string path)
	{
		GameObject original = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIMenu, path, true);
		AppMonoBehaviourBaseMenuBaseExtend componentT = aeGameObject.GetComponent<AppMonoBehaviourBaseMenuBaseExtend>(original);
		// Position and scale are read before AddChild and written back after it, so the values
		// stored in the prefab are the ones left once it sits under PANEL_OBJ.
		Vector3 localPosition = componentT.GetLocalPosition();
		Vector3 localScale = componentT.GetLocalScale();
		aeGameObject.AddChild(this.PANEL_OBJ, original);
		componentT.SetLocalPosition(localPosition);
		componentT.SetLocalScale(localScale);
		return componentT;
	}

	public static void RequestChangeMenu(AppMenuChangeModelComponent.eMenuID menuID, string request_name = "AppMenuChangeModelComponent", object data = null)
	{
		// Builds the payload that ChangeMenu unboxes, and queues it as a ChangeMenu request for
		// this component's UpdateRequest to handle.
		AppMenuChangeModelComponent.sMenuInfo sMenuInfo = default(AppMenuChangeModelComponent.sMenuInfo);
		sMenuInfo.menuID = menuID;
		sMenuInfo.data = data;
		AppRequestInfo.Instance().Add(request_name, "AppMenuChangeModelComponent", (int)AppMenuChangeModelComponent.eRequestID.ChangeMenu, sMenuInfo);
	}
}
