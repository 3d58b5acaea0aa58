/*
 * Hosts the help screens as child menus under PANEL_OBJ and switches between a list (Top) and a
 * detail menu (DetailMenu). Other code queues requests with RequestChangeMenu, and Update drains
 * them each frame, dispatching them to InitFirst, Initialize, ChangeMenu or OnBackMenu. ChangeMenu
 * creates each child prefab lazily and calls its InitFirst once. It then hides the previous child,
 * shows the next one and passes it the data held in m_menu_info. Back presses are forwarded to
 * whichever child is current.
 */
using UnityEngine;

public class AppMenuHelpComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	#region enum

	/// <summary>
	/// メニューID.
	/// </summary>
	public enum eMenuID
	{
		Top,
		DetailMenu,
		/* const */ Max,
		/* const */ Invalid,
	};

	/// <summary>
	/// リクエストID.
	/// </summary>
	public enum eRequestID
	{
		InitFirst,
		Initialize,
		ChangeMenu,
		BackMenu,
	};

	private enum eStatusID
	{
		Invalid,
		Standby,
		WaitInitialize,
		ActionBase,
		MenuEnd,
	};

	#endregion


	#region class,struct

	/// <summary>
	/// リクエストに必要な情報.
	/// </summary>
	public struct sMenuInfo
	{
		public eMenuID menuID;
		public object data;

		public void Set(sMenuInfo info)
		{
			this.menuID = info.menuID;
			this.data = info.data;
		}

		public void Clear()
		{
			this.menuID = eMenuID.Top;
			this.data = null;
		}
	};

	#endregion


	#region variable

	public const string REQUEST_NAME = "AppMenuHelpComponent";
	/// <summary>
	/// Indexed by eMenuID: entry 0 is loaded for Top and entry 1 for DetailMenu, so this order must
	/// match the enum.
	/// </summary>
	private readonly string[] PREFABS_PATH = { "Prefabs/Menu/Etc/Help/HelpList", "Prefabs/Menu/Etc/Help/HelpDetailMenu" };

	[SerializeField] private GameObject PANEL_OBJ = null;

	private sMenuInfo m_menu_info;

	/// <summary>
	/// Invalid lies past Max, so the range checks in ChangeMenu and OnBackMenu treat it as no child
	/// being shown.
	/// </summary>
	private int m_cur_menu_id = (int)eMenuID.Invalid;
	private int m_next_menu_id = (int)eMenuID.Invalid;

	//メニュー
	private AppMonoBehaviourBaseMenuBaseExtend[] m_menu_list = new AppMonoBehaviourBaseMenuBaseExtend[(int)eMenuID.Max];

	#endregion


	#region main

	public override void InitFirst( object data = null )
	{
		base.SetRno((int)eStatusID.Standby, 0, 0);

		SetMenuStatusID( eMenuStatusID.Standby );
	}

	public override void Initialize( object data = null, cCallbackInfo callback = null )
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2006 ));
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		// Always opens on Top. ChangeMenu gets no data here, so the child receives
		// m_menu_info.data, which is null after OnHide cleared it.
		m_next_menu_id = (int)eMenuID.Top;
		ChangeMenu();

		base.SetRno((int)eStatusID.ActionBase, 0, 0);
		SetMenuStatusID( eMenuStatusID.Active );
	}

	public override void OnHide()
	{
		if (m_menu_list != null)
		{
			for (int i = 0; i < m_menu_list.Length; i++)
			{
				if (m_menu_list[i] == null)
				{
					continue;
				}
				m_menu_list[i].OnHide();
			}
		}
		m_menu_info.Clear();
	}

	public override void OnDestroy()
	{
		DeleteButtonEvent();
	}

	public override void OnBackMenu()
	{
		if (m_cur_menu_id < (int)eMenuID.Max)
		{
			if( m_menu_list[m_cur_menu_id] == null )
			{
				return;
			}

			m_menu_list[m_cur_menu_id].OnBackMenu();
		}
	}

	public void DeleteButtonEvent()
	{
		AppButtonEventManager.Instance().DeleteGroup(175);
	}

	void Update()
	{
		UpdateRequest();

		switch ((eStatusID)m_rno0)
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
		AppRequestInfoFactory.stRequestInfo work;

		work = new AppRequestInfoFactory.stRequestInfo();
		// Get returns false once nothing is queued for REQUEST_NAME, so every pending request is
		// handled within this one Update.
		while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref work))
		{
			eRequestID requestID = (eRequestID)work.detail.req_id;
			switch (requestID)
			{
			case eRequestID.InitFirst:
				InitFirst( work.detail.data );
				break;
			case eRequestID.Initialize:
				Initialize( work.detail.data );
				break;
			case eRequestID.ChangeMenu:
				ChangeMenu( work.detail.data );
				break;
			case eRequestID.BackMenu:
				OnBackMenu();
				break;
			}
		}
	}

	private void ChangeMenu( object data = null )
	{
		// With data, the stored menu info is replaced and its menuID becomes the target. Without
		// data, the target set beforehand and the last stored data are used.
		if (data != null)
		{
			m_menu_info.Set((sMenuInfo)data);
			m_next_menu_id = (int)m_menu_info.menuID;
		}

		// Asking for the menu already shown does nothing, even with new data. Example: the first
		// change goes from Invalid (3) to Top (0). Since 3 is not below Max (2), nothing is
		// hidden, the list prefab is created and initialized, and m_cur_menu_id becomes 0.
		if (m_cur_menu_id != m_next_menu_id)
		{
			if (m_cur_menu_id < (int)eMenuID.Max)
			{
				m_menu_list[m_cur_menu_id].SetActive(false);
			}
			if (m_next_menu_id < (int)eMenuID.Max)
			{
				if (m_menu_list[m_next_menu_id] == null)
				{
					m_menu_list[m_next_menu_id] = CreatePrefab(PREFABS_PATH[m_next_menu_id]);
					m_menu_list[m_next_menu_id].InitFirst();
				}

				m_menu_list[m_next_menu_id].SetActive(true);

				// Initialize runs on every switch, not only on creation, so the child rebuilds
				// from the passed data each time it is shown.
				m_menu_list[m_next_menu_id].Initialize(m_menu_info.data);
			}

			m_cur_menu_id = m_next_menu_id;
		}
	}

	private AppMonoBehaviourBaseMenuBaseExtend CreatePrefab(string path)
	{
		GameObject prefab;
		AppMonoBehaviourBaseMenuBaseExtend monoBehaviour;
		Vector3 pos, scale;

		prefab = aeResource.Load<GameObject>((int)aeResource.eTag.None, path );
		monoBehaviour = aeGameObject.GetComponent<AppMonoBehaviourBaseMenuBaseExtend>(prefab);
		// The local position and scale are read before AddChild and written back after it, so the
		// child keeps its prefab's transform once it is parented under PANEL_OBJ.
		pos = monoBehaviour.GetLocalPosition();
		scale = monoBehaviour.GetLocalScale();

		aeGameObject.AddChild(PANEL_OBJ, prefab);

		monoBehaviour.SetLocalPosition(pos);
		monoBehaviour.SetLocalScale(scale);

		return monoBehaviour;
	}

	#endregion


	#region static method

	/// <summary>
	/// メニュー遷移リクエストを生成します.
	/// </summary>
	/// <param name="menuID">切り替え後のメニューID.</param>
	/// <param name="data">必要な情報</param>
	public static void RequestChangeMenu( eMenuID menuID, string request_name = REQUEST_NAME, object data = null )
	{
		// The menu id and data travel together in an sMenuInfo, which ChangeMenu unboxes. Callers
		// pass their own REQUEST_NAME as request_name.
		sMenuInfo work = new sMenuInfo();

		work.menuID = menuID;
		work.data = data;

		AppRequestInfo.Instance().Add( request_name, REQUEST_NAME, (int)eRequestID.ChangeMenu, work );
	}

	#endregion
}
