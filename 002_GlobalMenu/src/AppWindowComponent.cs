/*
 * Shows a popup window built from a settings struct. Initialize copies the settings and attaches
 * the root panel to the global menu's popup layer. It can reskin the buttons from parallel atlas
 * and sprite-name arrays, then registers each non-null button in an AppButtonEventManager group
 * keyed by btnGpPri. It fills the message labels and icon layout before calling Open. A press
 * reaches OnSelButton, which turns the pressed object back into its array index for the caller's
 * callback, while Open and Close toggle the panels and attach or detach the root panel.
 */
using UnityEngine;

public class AppWindowComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private GameObject			ROOT_PANEL_OBJ;
	[SerializeField]
	private GameObject			WINDOW_PANEL_OBJ;
	[SerializeField]
	private GameObject			FILTER_PANEL_OBJ;
	[SerializeField]
	private GameObject[]		BUTTON_LIST_OBJ;
	[SerializeField]
	private GameObject			MESSAGE_WINDOW;
	[SerializeField]
	private GameObject[]		SUB_MESSAGE_LIST;
	[SerializeField]
	private GameObject			ICON_LIST_OBJ;

	/// <summary>
	/// Caller-supplied window setup. The arrays and the callback are references, so Set shares them
	/// with the caller rather than cloning them.
	/// </summary>
	public struct sSettingInfo
	{
		public int						btnGpPri;								// ボタングループ登録優先度
		public int						btnPri;									// ボタン登録優先度
		public string					message;								// メッセージ
		public string[]					subMessageList;							// サブメッセージリスト
		public OnSelectButton			callback;								// コールバック
		public UIAtlas[]				atlasList;								// アトラスリスト
		public string[]					uiNameList;								// 制御UIリスト
		public GameObject[]				iconList;

		public void Set(sSettingInfo info)
		{
			this.btnGpPri		= info.btnGpPri;
			this.btnPri			= info.btnPri;
			this.message		= info.message;
			this.subMessageList = info.subMessageList;
			this.callback		= info.callback;
			this.atlasList		= info.atlasList;
			this.uiNameList		= info.uiNameList;
			this.iconList		= info.iconList;
		}
	}
	public delegate void OnSelectButton(int index);

	private sSettingInfo m_setting_info;

	public AppWindowComponent()
	{
	}

	public void Initialize(sSettingInfo data)
	{
		m_setting_info.Set(data);
		//-------
		if (ROOT_PANEL_OBJ != null)
		{
			GlobalMenu.AppGlobalMenu.Instance().AttachPopupPanel(ROOT_PANEL_OBJ, true, true, true);
		}
		// With no buttons configured the method stops here, so group registration, messages, icons
		// and Open are all skipped and the window is not opened.
		if (BUTTON_LIST_OBJ.Length == 0)
		{
			return;
		}
		// UIリスト更新
		if (m_setting_info.uiNameList != null)
		{
			// A length mismatch also returns early and leaves the window unopened. Button i is
			// paired with name i and atlas i, so three buttons need exactly three names.
			if (BUTTON_LIST_OBJ.Length != m_setting_info.uiNameList.Length)
			{
				return;
			}
			//----
			if (m_setting_info.atlasList != null)
			{
				if (BUTTON_LIST_OBJ.Length != m_setting_info.atlasList.Length)
				{
					return;
				}
				//----
				for (int i = 0; i < BUTTON_LIST_OBJ.Length; i++)
				{
					aeNGUISpriteExtend com = BUTTON_LIST_OBJ[i].GetComponent<aeNGUISpriteExtend>();
					if (com == null)
					{
						continue;
					}
					com.atlas = m_setting_info.atlasList[i];
					com.name  = m_setting_info.uiNameList[i];
				}
			}
			else
			{
				// Without atlases only the sprite names change, and each button keeps its current
				// atlas.
				for (int i = 0; i < BUTTON_LIST_OBJ.Length; i++)
				{
					aeNGUISpriteExtend com = BUTTON_LIST_OBJ[i].GetComponent<aeNGUISpriteExtend>();
					if (com == null)
					{
						continue;
					}
					com.name  = m_setting_info.uiNameList[i];
				}
			}
		}
		// グループ登録
		if (AppButtonEventManager.Instance().IsRegistGroupPri(m_setting_info.btnGpPri) == true)
		{// 削除
			AppButtonEventManager.Instance().DeleteGroup(m_setting_info.btnGpPri);
		}
		AppButtonEventManager.Instance().CreateGroup(m_setting_info.btnGpPri, OnSelButton, null, 0.6f);
		// The button id given to the manager is the array index. Null slots are skipped without
		// renumbering, so the ids match BUTTON_LIST_OBJ positions.
		for (int i = 0; i < BUTTON_LIST_OBJ.Length; i++)
		{
			if (BUTTON_LIST_OBJ[i] != null)
			{
				AppButtonEventManager.Instance().RegistButton(m_setting_info.btnGpPri, i, BUTTON_LIST_OBJ[i]);
			}
		}
		// アイコンリスト更新
		if (m_setting_info.iconList != null)
		{
			InitIconList();
		}
		// ウィンドウメッセージ更新
		if (m_setting_info.message != string.Empty)
		{
			aeNGUILabelExtend com = MESSAGE_WINDOW.GetComponent<aeNGUILabelExtend>();
			if (com != null)
			{
				com.text = m_setting_info.message;
				com.SetDimensions();
			}
		}
		// サブメッセージリスト更新
		if (m_setting_info.subMessageList != null && SUB_MESSAGE_LIST != null)
		{
			for (int i = 0; i < m_setting_info.subMessageList.Length; i++)
			{
				// This is checked on every pass. With more messages than labels, for example four
				// messages for three labels, the loop breaks at once and no label is written.
				// Fewer messages than labels leave the extra labels untouched.
				if (m_setting_info.subMessageList.Length > SUB_MESSAGE_LIST.Length)
				{// リストサイズ不足
					break;
				}
				aeNGUILabelExtend com = SUB_MESSAGE_LIST[i].GetComponent<aeNGUILabelExtend>();
				if (com == null)
				{
					continue;
				}
				com.text = m_setting_info.subMessageList[i];
			}
		}
		Open();
	}
	public void Open()
	{
		if (WINDOW_PANEL_OBJ != null)
		{
			WINDOW_PANEL_OBJ.SetActive(true);
		}
		if (FILTER_PANEL_OBJ != null)
		{
			FILTER_PANEL_OBJ.SetActive(true);
		}
		if (ROOT_PANEL_OBJ != null)
		{
			GlobalMenu.AppGlobalMenu.Instance().AttachPopupPanel(ROOT_PANEL_OBJ, true, true, true);
		}
	}
	public void Close()
	{
		if (WINDOW_PANEL_OBJ != null)
		{
			WINDOW_PANEL_OBJ.SetActive(false);
		}
		if (FILTER_PANEL_OBJ != null)
		{
			FILTER_PANEL_OBJ.SetActive(false);
		}
		if (ROOT_PANEL_OBJ != null)
		{
			GlobalMenu.AppGlobalMenu.Instance().DetachPopupPanel(ROOT_PANEL_OBJ, null, true);
		}
	}
	//----
	private void InitIconList()
	{
		// An empty icon list changes nothing.
		if (m_setting_info.iconList.Length <= 0)
		{
			return;
		}
		GameObject[] obj_list = m_setting_info.iconList;
		AppMenuIconRect rect = ICON_LIST_OBJ.GetComponent<AppMenuIconRect>();
		if (rect == null)
		{
			return;
		}
		// The layout follows the type set on the AppMenuIconRect; any other type leaves the icons
		// where they are.
		if (rect.m_type == AppMenuIconRectBase.eType.Rect)
		{
			rect.SetIconRectPosition(obj_list, ICON_LIST_OBJ.transform, Vector2.one);
		}
		else if (rect.m_type == AppMenuIconRectBase.eType.XLine)
		{// x方向
			rect.SetIconXLinePosition(obj_list, ICON_LIST_OBJ.transform, Vector2.one);
		}
		else if (rect.m_type == AppMenuIconRectBase.eType.YLine)
		{// y方向
			rect.SetIconYLinePosition(obj_list, ICON_LIST_OBJ.transform, Vector2.one);
		}
	}
	//----
	// 選択
	private void OnSelButton(GameObject button)
	{
		// Each matching slot fires the callback, so an object listed twice reports both indices. A
		// press on an unlisted object fires nothing.
		for (int i = 0; i < BUTTON_LIST_OBJ.Length; i++)
		{
			if (BUTTON_LIST_OBJ[i].Equals(button) == false)
			{
				continue;
			}
			// コールバック動作
			if (m_setting_info.callback != null)
			{
				m_setting_info.callback.Invoke(i);
			}
		}
	}
}
