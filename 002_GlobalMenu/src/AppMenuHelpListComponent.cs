/*
 * Lists the help entries of one level of a tree read from the help master data, where each record
 * has an id, a parent id, a name and a node type. The root level has id 0. Opening a category
 * rebuilds the list with that category's children, and opening an Attainment entry asks
 * AppMenuHelpComponent to show the detail menu with its text. Back moves up to the parent level,
 * or to the Etc list menu from the root. m_cur_help_id is the shared state that
 * ChangeHelpHierarcy, Initialize, OnBackMenu, OnHide and OnDestroy read or reset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チュートリアルメニュー一覧.
/// </summary>
public class AppMenuHelpListComponent : AppMonoBehaviourBaseMenuBaseExtend
{

	private enum eHelpID
	{

		Soma,
		Quest,
		Battle,
		Level,
		Exp,
		MainSkill,
		SupportSkill,
		Ability,
		Coin,
		Specialty,
		Max,

	}

	#region variable

	public const string REQUEST_NAME = "AppMenuHelpListComponent";

	//オブジェクト
	[SerializeField] private GameObject ROOT_OBJ = null;
	[SerializeField] private GameObject LIST_OBJ = null;			///< アイテムリスト
	[SerializeField] private GameObject TITLE_OBJ = null;

	private aeUITableViewComponent m_table_view_com = null;			///< リストコンポーネント

	private AppMenuEtcListInterface m_interface = null;

	private AppMenuHelpDetailComponent.sTextInfo m_help_detail_text_info = new AppMenuHelpDetailComponent.sTextInfo();

	private List<AppHelpMasterData> m_help_master = null;
	/// <summary>
	/// Id of the level shown. At 0, the root, the rows are the records whose parent id is 0.
	/// </summary>
	private int m_cur_help_id = 0;

	/// <summary>
	/// Parallel lists: index i holds the name and id of the same child record, in master data
	/// order.
	/// </summary>
	private List<string> m_cur_hierarcy_category = new List<string>();
	private List<int> m_cur_hierarcy_category_id = new List<int>();

	#endregion

	#region static method

	public void InitializeButtonEventGroup()
	{
		int groupID;
		// The same group id is passed to the list items as btnGpPri in Initialize.
		groupID = (int)AppBtnEventGpPri.ePri.EtcHelp;

		if (AppButtonEventManager.Instance().IsRegistGroupPri(groupID))
		{
			AppButtonEventManager.Instance().DeleteGroup(groupID);
		}

		AppButtonEventManager.Instance().CreateGroup(groupID, OnListEvent);
	}

	public void DeleteButtonEventGroup()
	{
		int groupID;
		groupID = (int)AppBtnEventGpPri.ePri.EtcHelp;

		AppButtonEventManager.Instance().DeleteGroup(groupID);
	}

	private void OnListEvent(GameObject obj)
	{
		AppMenuEtcListBtnItem item = obj.GetComponent<AppMenuEtcListBtnItem>();

		if (item == null)
		{
			return;
		}
	}

	private void ChangeHelpHierarcy(int nextHelpID)
	{
		// The id is stored before the lookup. A Category record becomes the current level and the
		// list is rebuilt in place by calling Initialize with no data. An Attainment record fills
		// the detail info, including the parent id used to return, and requests DetailMenu.
		this.m_cur_help_id = nextHelpID;

		AppHelpMasterData masterData = GetHelpMaster(this.m_cur_help_id);
		if(masterData==null)
		{
			return;
		}
		if(masterData.GetNodeType() == (int)AppDataConst.eNodeType.Category)
		{

			this.m_help_detail_text_info.title = masterData.GetName();
			this.m_help_detail_text_info.fontSize = 64;
			Initialize();

        }
		else if(masterData.GetNodeType() == (int)AppDataConst.eNodeType.Attainment)
		{
			m_help_detail_text_info.title = masterData.GetName();
			m_help_detail_text_info.text = masterData.GetDescription();
			m_help_detail_text_info.fontSize = 64;
			m_help_detail_text_info.parentID = masterData.GetParentHelpId();

			AppMenuHelpComponent.RequestChangeMenu(AppMenuHelpComponent.eMenuID.DetailMenu, REQUEST_NAME, m_help_detail_text_info);
		}
	}

	AppHelpMasterData GetHelpMaster(int helpID)
	{
		AppHelpMasterData data = null;
		// Returns the first record whose id equals m_cur_help_id, or null when none does. Callers
		// set m_cur_help_id before calling.
		for (int i = 0; i < this.m_help_master.Count; i++)
		{
			if (this.m_cur_help_id == this.m_help_master[i].GetId())
			{
				data = this.m_help_master[i];
				break;
			}
		}

		return data;

	}

	#endregion

	#region main

	public override void InitFirst( object data = null )
	{
		if (m_interface == null)
		{
			m_interface = new AppMenuEtcListInterface();
		}

		InitializeButtonEventGroup();

		//ここDB
		this.m_help_master = AppDataUtil.QueryHelpMasterDataList();
	}

	public override void Initialize( object data = null, cCallbackInfo callback = null )
	{
		// With data, as when the detail menu returns a parent id, only the current level is
		// restored and the list already built stays as it was. The title and list are rebuilt only
		// when data is null.
		if (data != null)
		{
			m_cur_help_id = (int)data;
		}
		else
		{
			// Title
			if (TITLE_OBJ != null)
			{
				aeNGUILabelExtend titleLabel;
				titleLabel = TITLE_OBJ.GetComponent<aeNGUILabelExtend>();

				if (titleLabel == null)
				{
					// A missing title label or an unknown current id returns before the list is
					// rebuilt.
					return;
				}

				if (m_cur_help_id == 0)
				{
					titleLabel.text = string.Empty;
					titleLabel.SetDimensions();
				}
				else
				{
					AppHelpMasterData masterData;
					masterData = GetHelpMaster(m_cur_help_id);
					if (masterData == null)
					{
						return;
					}
					titleLabel.text = masterData.GetName();
					titleLabel.SetDimensions();
				}
			}
			if (m_help_master != null)
			{
				m_cur_hierarcy_category.Clear();
				m_cur_hierarcy_category_id.Clear();
				// Example: at the root, every record with parent id 0 becomes a row.
				for (int i = 0; i < m_help_master.Count; i++)
				{
					if (m_cur_help_id == m_help_master[i].GetParentHelpId())
					{

						m_cur_hierarcy_category.Add(m_help_master[i].GetName());
						m_cur_hierarcy_category_id.Add(m_help_master[i].GetId());
					}
				}
			}


			// 汎用リストの初期化
			AppMenuEtcListInterface.sSettingInfo infoTable = new AppMenuEtcListInterface.sSettingInfo();
			infoTable.btnPri = 0;
			infoTable.btnGpPri = (int)AppBtnEventGpPri.ePri.EtcHelp;
			infoTable.strList = m_cur_hierarcy_category.ToArray();
			infoTable.idList = m_cur_hierarcy_category_id.ToArray();
			infoTable.type = AppMenuEtcListBtnItem.eBtnType.Text;

			infoTable.path = "Prefabs/Menu/Etc/Help/EtcHelpListItem";
			m_interface.Initialize(infoTable);

			// 汎用リストの初期化
			aeUITableViewComponent.stSetting info_table_view = new aeUITableViewComponent.stSetting();
			info_table_view.target = m_interface;

			//UITableViewComponent
			if (LIST_OBJ == null)
			{
				return;
			}
			m_table_view_com = LIST_OBJ.GetComponent<aeUITableViewComponent>();

			if (m_table_view_com != null)
			{
				m_table_view_com.Initialize(info_table_view, true);

			}
		}
	}

	public override void OnHide()
	{
		m_cur_help_id = 0;
	}

	public override void OnDestroy()
	{
		DeleteButtonEventGroup();
		m_cur_help_id = 0;

		if (m_help_master != null)
		{
			for (int i = 0; i < m_help_master.Count; i++)
			{
				AppDataUtil.DisposeData(m_help_master[i]);
				m_help_master[i] = null;
			}
			m_help_master.Clear();
			m_help_master = null;
		}
		m_cur_hierarcy_category.Clear();
		m_cur_hierarcy_category_id.Clear();
	}

	void Update()
	{
		if (this.gameObject.activeSelf)
		{
			AppMenuCheckDateLine.Check(false);
		}
	}

	public override void OnBackMenu()
	{
		// マスターデータを取得ができなかったら、処理を戻る
		if (m_help_master == null)
		{
			return;
		}

		// ヘルプID.
		if (m_cur_help_id != 0)
		{
			// Moving up makes the current record's parent the current level and rebuilds the list.
			// From the root, the Etc menu takes over instead.
			AppHelpMasterData masterData = GetHelpMaster(m_cur_help_id);

			// 親
			this.m_cur_help_id = masterData.GetParentHelpId();
			Initialize();
		}
		else
		{
			AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.List);
		}
	}

	#endregion
}
