/// <summary>
/// Runs the friend menu as a room whose step is held in m_rno0 and follows the eStatusID values.
/// When fade-in starts, InitFirst loads the friend menu prefab from the shared object cache and
/// hands four callbacks to its component through a queued InitFirst request. It then sets up the
/// global menu and waits for standby. The standby callback queues the one-time Initialize request,
/// and the initialized callback moves the room to Action. Fade-out releases the component and
/// returns the object to the cache, and the end callback switches to the my-page room.
/// </summary>
public class AppRoomFriend : AppRoomBaseExtend
{
	public const string REQUEST_NAME = "AppRoomFriend";
	private enum eStatusID
	{
		Invalid,
		WaitStanby,
		WaitInitialize,
		Action,
		EndMenu
	}
	private bool				m_initialized;
	private UnityEngine.GameObject				m_friend_obj;
	private AppMenuFriendComponent				m_friend_com;

	public AppRoomFriend()
	{
	}
	public override void Dispose()
	{
		base.Dispose();
	}
	public override void Execution()
	{
		base.Execution();
	}
	private void Release()
	{
		m_initialized = false;

		// フレンドコンポーネント削除
		if (m_friend_com != null)
		{
			m_friend_com.Release();
			m_friend_com = null;
		}
		if (m_friend_obj != null)
		{
			AppShareCacheObject.Instance().DeleteObject(m_friend_obj);
			m_friend_obj = null;
		}
	}
	//---------------------------------------
	private void InitFirst()
	{
		// Setup runs only while the state is still Invalid, so a repeated fade-in start neither
		// reloads the prefab nor queues a second request.
		if (m_rno0 != (int)eStatusID.Invalid)
		{
			return;
		}
		aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMListScene, 0.33f);
		m_friend_obj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Friend/FriendMenuRoot");
		// If the prefab or its component is missing, the state stays Invalid and m_initialized
		// stays false, so IsFadeInEnd keeps returning false.
		if (m_friend_obj == null)
		{
			return;
		}
		m_friend_com = m_friend_obj.GetComponent<AppMenuFriendComponent>();
		if (m_friend_com == null)
		{
			return;
		}
		m_friend_obj.SetActive(true);
		// 登録時も重ねて削除しておく
		AppMenuBackProgress.stProgInfo prog_info = AppMenuBackProgress.Instance().Peek();
		// When the back stack's top entry leads to the friend menu room it is popped here, so
		// going back from this menu does not return to that room.
		if (prog_info.connector.GetToRoomId() == AppRoomManager.ROOM_ID_FRIEND_MENU)
		{
			AppMenuBackProgress.Instance().Pop();
		}
		AppMenuFriendComponent.sSettingInfo settingInfo = new AppMenuFriendComponent.sSettingInfo();
		settingInfo.standbyPrg		= OnStandbyFunc;
		settingInfo.initializePrg	= OnInitializedFunc;
		settingInfo.backEndPrg		= OnBackEndFunc;
		settingInfo.endPrg			= OnEndFunc;
		// The request is queued under this room's request name. The WaitStanby state set just
		// after is what OnStandbyFunc checks before it reacts.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuFriendComponent", (int)AppMenuFriendComponent.eRequestID.InitFirst, settingInfo);
		InitGlobalMenu();
		SetRno((int)eStatusID.WaitStanby);
	}
	// 初期化1回限り
	private void Initialize()
	{
		if (m_initialized == true)
		{
			return;
		}
		// This is set before the request is queued, so a second standby callback cannot queue
		// Initialize again.
		m_initialized = true;
		//-------
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuFriendComponent", (int)AppMenuFriendComponent.eRequestID.Initialize);
		//-------
		SetRno((int)eStatusID.WaitInitialize);
	}
	private void InitGlobalMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilterAll(false, true);// サブメニューの追加登録解除
		// This runs after the blanket SetSubBtnFilterAll call, so the Friend setting is the last
		// one applied.
		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter(GlobalMenu.eButtonTypeID.Friend, true, true);
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);
	}
	//---------------------------------------
	private void OnStandbyFunc(object obj)
	{
		// 初期化処理
		if (m_rno0 != (int)eStatusID.WaitStanby)
		{// リクエスト順序の為
			return;
		}
		if (m_initialized == false)
		{
			Initialize();
		}
	}
	/// <summary>
	/// This completion callback from the component is the only place the room enters Action.
	/// </summary>
	private void OnInitializedFunc(object obj)
	{
		// 初期化完了
		SetRno((int)eStatusID.Action);
	}
	/// <summary>
	/// This is left empty, so a back-end notice from the component changes no room state.
	/// </summary>
	private void OnBackEndFunc(object obj)
	{
	}
	private void OnEndFunc(object obj)
	{
		// シーン移行
		aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
	}
	//---------------------------------------
	public override void OnFadeInStart(aeRoomConnector con, bool reverse)
	{
		// リクエストチェック
		InitFirst();
	}
	public override void OnFadeInExec(aeRoomConnector con, bool reverse)
	{
		base.OnFadeInExec(con, reverse);
	}
	/// <summary>
	/// This becomes true as soon as Initialize queues its request, not when that request completes.
	/// It turns false again after Release.
	/// </summary>
	public override bool IsFadeInEnd()
	{
		// フェード終了
		return m_initialized;
	}
	public override void OnFadeOutStart(aeRoomConnector con, bool reverse)
	{
		// 削除リクエスト
		Release();

		// This undoes the Friend filter that InitGlobalMenu turned on.
		GlobalMenu.AppGlobalMenu.Instance().SetSubBtnFilter(GlobalMenu.eButtonTypeID.Friend, false, true);
		// Leaving WaitStanby here also turns any late standby callback into a no-op.
		SetRno((int)eStatusID.EndMenu);
		base.OnFadeOutStart(con, reverse);
	}
	public override void OnFadeOutExec(aeRoomConnector con, bool reverse)
	{
		base.OnFadeOutExec(con, reverse);
	}
	public override bool IsFadeOutEnd()
	{
		// Release clears this reference in OnFadeOutStart, so fade-out ends the first time this is
		// checked after that.
		return (m_friend_com == null);
	}
}
