/*
 * Drives the quest departure screen's team carousel, a row of deck panels the player rotates with
 * arrow buttons or horizontal flicks to pick a team. Initialize stores the callbacks and current
 * team, and InitializeButtonEvent registers the buttons and the flick handler. Request rebuilds
 * the per-team unit lists and starts one icon load per unit. When no load is pending, OnLoadEnd
 * calls Show, which fills the panels and enters View state. A move loads data into the hidden row
 * and plays a slide, and Update returns to Idling when the slide ends; Release restores row
 * positions and frees lists, buttons and callbacks.
 */
using UnityEngine; 

using System.Collections.Generic;


public class AppMenuQuestDepartureComponent : aeMonoBehaviourBase
{
	public delegate void OnDepartureTap(GameObject obj);
	public delegate void OnItemLongTap(GameObject obj);
	public delegate void OnStandby();
	public enum eViewState
	{
		Status,			// ステータス
		MainSkill,		// メインスキル
	};
	/// <summary>
	/// None lasts one frame before Update turns it into Idling, and only Idling accepts moves. Move
	/// waits for the list animation to finish. Update never leaves DontMove, so the carousel stays
	/// fixed.
	/// </summary>
	public enum eAnimState
	{
		None,
		DontMove,
		Idling,
		Move,
	}
	/// <summary>
	/// Button priorities within the group; Item is the base that each deck row offsets per unit
	/// panel.
	/// </summary>
	private enum eButtonPrio
	{
		BtnDeparture,
		BtnCondition,
		LeftArrow,
		RightArrow,
		Item,
	}
	/// <summary>
	/// WaitResponse runs from Request until Show; arrow taps and flicks are ignored until View.
	/// </summary>
	private enum eState
	{
		WaitResponse,
		View,
	}
	/// <summary>
	/// The buttons and unit panels all share this group, so DeleteButtonEvent removes them in one
	/// call and SetActiveObect enables or disables them together.
	/// </summary>
	private const int BUTTON_EVENT_GROUP = (int)AppBtnEventGpPri.ePri.QuestDeparture;
	[SerializeField] private GameObject				DECK_PARENT;		// デッキのデータが入る。未ロード中の表示が動的でないためオブジェクトごと隠す
	[SerializeField] private GameObject				BTN_DEPARTURE;		// 出撃ボタン
	[SerializeField] private GameObject				BTN_CONDITION;		// 出撃条件ボタン
	[SerializeField] private aeAnimationEngine.ae2DAnimatorComponent	CURSOR;				// カーソル
	[SerializeField] private GameObject				LEFT_ARROW;			// ←
	[SerializeField] private GameObject				RIGHT_ARROW;		// →
	[SerializeField] private aeNGUILabelExtend		HEADLINE_TEXT;		// 見出し
	[SerializeField] private aeNGUILabelExtend		DECK_TEXT;			// デッキ（●/4）
	[SerializeField] private AppMenuDeckSelIcon		DECK_SEL_ICON;		// デッキ選択アイコン
	[SerializeField] private aeAnimationEngine.ae2DAnimatorComponent	LIST;				// リスト（アニメーションで切り替える）
	[SerializeField] private AppMenuQuestDepartureDeckComonent[]	DECK_ITEM;			// デッキ
	[SerializeField] private BoxCollider			FLICK_AREA;

	// 設定情報
	public struct stSettingInfo 
	{
		public OnStandby			func_standby;	// 出撃出来ない時に呼ばれるFunc
		public OnDepartureTap		func_departure;	// 出撃タップ時
		public OnItemLongTap		func_longtap;	// ユニットアイテムのロングタップ時
		public Camera				camera;
		public void Set( stSettingInfo info )
		{
			func_standby	= info.func_standby;
			func_departure	= info.func_departure;
			func_longtap	= info.func_longtap;
			camera			= info.camera;
		}
		public void Clear()
		{
			func_standby	= null;
			func_departure	= null;
			func_longtap	= null;
			camera			= null;
		}
	}
	// デッキ情報
	public struct stDeckInfo
	{
		/// <summary>
		/// Load request id. OnLoadEnd finds entries by it and sets it to -1 when no atlas arrives;
		/// Clear leaves it unchanged.
		/// </summary>
		public long					handle;		//	ハンドル
		public AppUserData			user_data;	//	プレイヤーデータ
		public AppUnitUserData		unit_data;	//	ユニットデータ
		public GameObject			atlas;		//	画像	
		public void Set( stDeckInfo info )
		{
			handle		= info.handle;
			user_data 	= info.user_data;
			unit_data 	= info.unit_data;
			atlas		= info.atlas;
		}
		public void Clear()
		{
			user_data	= null;
			unit_data	= null;
			atlas		= null;
		}
  	};
	private stSettingInfo										m_setting_info;	// 設定情報
	private eState												m_state;		// ステート
	/// <summary>
	/// Keyed by team index in the user's deck list; each value holds that team's set units followed
	/// by the helper unit as the last entry.
	/// </summary>
	private Dictionary<int, aeList<stDeckInfo>>					m_list;			// デッキリスト		
	private int													m_selDeckIndex;	// AppApplicationManager.GetUserDataInstance().GetCurDeckIndex()がバグってるので
	/// <summary>
	/// Index into DECK_ITEM of the row showing the selected team; it starts at 1, so InitDeckPanel
	/// puts the previous team in row 0.
	/// </summary>
	private int													m_selDeckItemIndex;
	/// <summary>
	/// Static, so every deck row reads it through GetViewType and checks it in its own Update.
	/// </summary>
	private static eViewState									m_viewState;	// ビューステート
	private eAnimState											m_anim_state;	// アニメーション
	/// <summary>
	/// Local positions of the rows, captured once in Awake; Release moves the rows back so the next
	/// showing starts from the scene layout.
	/// </summary>
	private Vector3[]											m_default_deck_pos;

	public void Awake()
	{
		if( m_default_deck_pos == null ) {
			m_default_deck_pos = new Vector3[DECK_ITEM.Length];
			for( int i = 0; i < m_default_deck_pos.Length; i++) {
				ref Vector3 pos = ref m_default_deck_pos[i];
				pos = aeGameObject.GetLocalPosition(DECK_ITEM[i].gameObject);
			}
		}
	}

	//! 破棄
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	//! 解放
	public void Release()
	{
		// Same row default as Initialize; the team index drops to 0 until Initialize reads the
		// user's current team again.
		m_selDeckItemIndex = 1;
		m_selDeckIndex		= 0;
		DECK_SEL_ICON.Release();
		if( m_default_deck_pos != null ) {
			for( int i = 0; i < m_default_deck_pos.Length; i++) {
				aeGameObject.SetLocalPosition(DECK_ITEM[i].gameObject, m_default_deck_pos[i]);
			}
		}
		if(CURSOR!=null)
		{
			CURSOR.SetActive(false);
		}
		// Each team list is cleared and disposed and the dictionary is dropped, so Request must
		// rebuild it before Show or InitDeckPanel use it.
		if(m_list!=null)
		{
			foreach(var p in m_list)
			{
				for(int i=0; i<p.Value.GetCount(); i++)
				{
					p.Value[i].Clear();
				}
				p.Value.Dispose();
			}
			m_list.Clear(); 
			m_list = null;
		}
		for( int i=0; i<DECK_ITEM.Length; i++)
		{
			DECK_ITEM[i].DeleteButton();
		}
		AppMenuInput.Instance().ReleaseFlickCallback();		
		m_setting_info.Clear();
	} 
	
	//! 初期化
	public void Initialize(stSettingInfo info)
	{
		aeGameObject.SetActive(DECK_PARENT, false);
		m_selDeckItemIndex	= 1; // Itemで使用されている
		m_selDeckIndex 		= AppApplicationManager.GetUserDataInstance().GetCurDeckIdx();
		m_viewState 		= eViewState.Status;
		m_anim_state		= eAnimState.None; 
		m_setting_info.Clear();
		m_setting_info.Set(info);
	
		// The selector gets one icon per deck slot up to the maximum, with the current team
		// marked.
		DECK_SEL_ICON.CreateIconList(AppApplicationManager.GetUserDataInstance().GetDeckNumMax(), m_selDeckIndex);
	}
	
	//! ボタンイベント初期化
	public void InitializeButtonEvent()
	{
		// OnFlick receives every flick and filters by FLICK_AREA itself; the group sends taps to
		// OnButtonEvent and long presses to OnLongButtonEvent.
		AppMenuInput.Instance().RegistFlickCallback(OnFlick);
		AppButtonEventManager.Instance().CreateGroup(
			BUTTON_EVENT_GROUP, 
			OnButtonEvent, 
			OnLongButtonEvent,
			0.6f);

		AppButtonEventManager.Instance().RegistButton(
			BUTTON_EVENT_GROUP, 
			(int)eButtonPrio.BtnDeparture,
			BTN_DEPARTURE);

		AppButtonEventManager.Instance().RegistButton(
			BUTTON_EVENT_GROUP, 
			(int)eButtonPrio.BtnCondition,
			BTN_CONDITION);

		AppButtonEventManager.Instance().RegistButton(
			BUTTON_EVENT_GROUP, 
			(int)eButtonPrio.LeftArrow,
			LEFT_ARROW);

		AppButtonEventManager.Instance().RegistButton(
			BUTTON_EVENT_GROUP, 
			(int)eButtonPrio.RightArrow,
			RIGHT_ARROW);

		// Each row registers its unit panels under Item plus an offset from the row index, giving
		// each panel its own priority.
		for(int i=0; i<DECK_ITEM.Length; i++)
		{
			DECK_ITEM[i].RegistButton((int)eButtonPrio.Item, i);
		}
	}
	public void DeleteButtonEvent()
	{
		AppButtonEventManager.Instance().DeleteGroup(BUTTON_EVENT_GROUP);
	}
	private void OnButtonEvent( GameObject obj )
	{
		// Departure is handled before any state check, so it responds while icons load and during
		// slides.
		if(obj == BTN_DEPARTURE)
		{
			if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
					AppModuleNavi.HideStayNavi();
			m_setting_info.func_departure(obj);
		}
		else if(obj == BTN_CONDITION)
		{
			// Only flips the static view state; the rows pick up the change in their Update.
			ChangeViewType();
		}
		else
		{
			// Arrow taps count only when the carousel is shown and idle, no filter, character
			// popup or sub-menu is open, and the forced first story quest is not active.
			if(m_state != eState.View)
				return ;
			if(m_anim_state != eAnimState.Idling)
				return ;
			if(GlobalMenu.AppGlobalMenu.IsShowFrontFilter())
				return ;
			if(GlobalMenu.AppGlobalMenu.Instance().IsShowCharacterPopupWin())
				return ;
			if(GlobalMenu.AppGlobalMenu.Instance().IsOpenSubMenuWindow())
				return ;
			if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
				return ;
				
			// The left arrow rotates right and the right arrow rotates left, matching OnFlick,
			// where a rightward flick calls MoveRight.
			if(obj == LEFT_ARROW) 	MoveRight();
			else if(obj == RIGHT_ARROW) MoveLeft();
		}
	}
	private void OnLongButtonEvent( GameObject obj )
	{
		if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
			return ;
	
		if( m_setting_info.func_longtap != null ) {
			m_setting_info.func_longtap(obj);
		}
	}
	
	/**
	 * @brief Activeの設定
	 * @note 同時に自身の所属するボタンイベントグループの設定も行う
	 */
	public void SetActiveObect(bool active)
	{
		base.SetActive(active);
		AppButtonEventManager.Instance().SetEnableGroup(BUTTON_EVENT_GROUP, active);
	}
	
	//! リクエスト
	public void Request()
	{
		// The filter shown here stays until load callbacks hide it; OnLoadEnd and Show both hide
		// it.
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		InvisiblePanel();
		AppUserData userData = AppApplicationManager.GetUserDataInstance();
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Normal);

		// サバイバルはクエスト名が変わるため、上書きする
		HEADLINE_TEXT.text 	= AppStateInfo.Instance().m_questInfo.master.GetName();
		HEADLINE_TEXT.SetDimensions();
		// Message 201 is formatted with the one-based current team number and the number of teams.
		DECK_TEXT.text 		= string.Format(AppLocalize.GetInstance().GetMsg(201), userData.GetCurDeckIdx() + 1, userData.GetDeckList().Count);
		DECK_TEXT.SetDimensions();
		InitDeckSelIcon();
		m_state	= eState.WaitResponse;
		
		// The dictionary is reused across requests; each old team list is cleared and disposed
		// before the new lists are added.
		if(m_list!=null)
		{
			foreach(var p in m_list)
			{
				for(int i=0; i<p.Value.GetCount(); i++)
				{
					p.Value[i].Clear();
				}
				p.Value.Dispose();
			}
			m_list.Clear(); 
		}
		else
		{
			m_list	= new Dictionary<int, aeList<stDeckInfo>>();
		}
		// One list per team, keyed by its index, with a fixed starting capacity of 32.
		for(int i=0; i<userData.GetDeckList().Count; i++)
		{
			m_list.Add(i, new aeList<stDeckInfo>(32));	// treeIconの最大数	treeIconコンポーネントに依存しちゃってるかも
			AppDeckUserData deckData = userData.GetDeckList()[i];
			for(int j=0; j<deckData.GetSetUnitList().Count; j++)
			{
				stDeckInfo info = new stDeckInfo();	
				info.user_data 	= userData;
				info.unit_data	= deckData.GetSetUnitList()[j].GetRefUnit();
				// Either loader returns a handle that OnLoadEnd matches to find this entry; which
				// loader runs depends on the icon download setting.
				if( AppModuleConstHelper.IsChangeDownLoadCIconUrl() )
				{
					info.handle = AppAssetBundleManager.RequestUnitIcon<GameObject>(
						info.unit_data.GetMasterData(), 
						OnLoadEnd<GameObject>, 
						false,
						false);
				}
				else
				{
					info.handle = AppAssetBundleManager.RequestUnit<GameObject>(
							info.unit_data.GetMasterData(),
							OnLoadEnd<GameObject>,
							false, 
							false);
				}
				m_list[i].Add(info);
			}
			 
			// ヘルプユニット
			stDeckInfo helpeInfo 	= new stDeckInfo();
			helpeInfo.user_data	 	= AppStateInfo.Instance().m_selHelperInfo.unitInfo.playerData;
			helpeInfo.unit_data		= AppStateInfo.Instance().m_selHelperInfo.unitInfo.unitData;
			if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
			{
				helpeInfo.handle = AppAssetBundleManager.RequestUnitIcon<GameObject>(
					helpeInfo.unit_data.GetMasterData(),
					OnLoadEnd<GameObject>,
					false, 
					false);

			}
			else
			{
				helpeInfo.handle = AppAssetBundleManager.RequestUnit<GameObject>(
					helpeInfo.unit_data.GetMasterData(),
					OnLoadEnd<GameObject>,
					false, 
					false);
			}

			m_list[i].Add(helpeInfo);
		}

		AppAssetBundleManager.GetInstance().RunningLocalCache();
	}
	
	/// <summary>
	/// Runs once per load request. Each call hides the front filter. A load that fails or brings
	/// no atlas drops its entry's handle, and the unit shows without an icon, so Show runs once
	/// every entry of every team has its atlas or has dropped its handle.
	/// </summary>
	private void OnLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
	{
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		if(state != aeAssetBundleManager.eDownLoadState.Success)
		{
			// A failed load is treated like one that brought no data, so below the entry's handle
			// becomes -1.
			data = default(T);
		}	
		bool all = true; 
		foreach(var deck in m_list)
		{
			for(int i=0;i<deck.Value.GetCount(); i++)
			{
				if(m_list[deck.Key][i].handle == handle_id)
				{
					stDeckInfo info = new stDeckInfo();
					info.Set(m_list[deck.Key][i]);
					info.atlas = data as GameObject;
					if(info.atlas == null)	info.handle = -1;
					m_list[deck.Key][i] = info;
					if(all==false) break;
				}
				// An entry counts as pending while it has no atlas and a handle other than -1.
				if(m_list[deck.Key][i].atlas == null && m_list[deck.Key][i].handle != -1)	all = false; 
			}
			 
		}
		if(all)
		{ 
			Show();
		}  
	}
	
	//! 表示
	private void Show()
	{
		VisiblePanel();
		// With one team there is nothing to rotate, so the cursor is hidden and DontMove locks
		// moves; the forced first story quest locks them as well.
		if(m_list.Count>1)
		{	
			if (!AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
			{	
				m_anim_state = eAnimState.None;
				CURSOR.SetActive(true);
				// The cursor's Idling animation restarts from its first frame only when its last
				// play has finished.
				if(CURSOR.IsPlayEnd())
				{
					CURSOR.RePlay("Idling");
					CURSOR.Sampling(0.0f);
				}
			}
			else
			{
				m_anim_state = eAnimState.DontMove;
			}
		}
		else
		{
			m_anim_state = eAnimState.DontMove;
			CURSOR.SetActive(false);
		}
		// The arrows and the condition button are greyed and disabled while the forced first story
		// quest is active.
		InitButtonStyleEnable(!AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest(), LEFT_ARROW);
		InitButtonStyleEnable(!AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest(), RIGHT_ARROW);		
		
		InitDeckPanel();
		InitDeckSelIcon();
		InitDeckText();
		if(BTN_CONDITION != null)  
		{
			InitButtonStyleEnable(!AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest(), BTN_CONDITION);
		}
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
			ShowDepartureNavi();
		
		// コールバック
		if( m_setting_info.func_standby != null )
		{
			m_setting_info.func_standby();
		}
		// Input is accepted only from here on.
		m_state	= eState.View;
	}
	/**
	 * @brief ButtonStyleの有効の設定
	 */
	private void InitButtonStyleEnable(bool state, GameObject obj)
	{
		if(obj ==  null) 			return ;
		AppButtonStyleComponent style = obj.GetComponent<AppButtonStyleComponent>();  
		if(style == null) 			return ;
		// Normal colour when enabled, Negative when disabled; the style's enable flag follows
		// state.
		if(state)					style.SetSpriteColor(AppButtonStyleComponent.eButtonMode.Normal, false);
		else						style.SetSpriteColor(AppButtonStyleComponent.eButtonMode.Negative, false);
		style.SetEnableButton(state);
	}

	//! 非表示
	private void InvisiblePanel()
	{
		if(DECK_PARENT != null)
		{
			DECK_PARENT.SetActive(false);
		}
		if(DECK_SEL_ICON != null)
		{
			DECK_SEL_ICON.SetActive(false);
		}
		if(LIST!=null)
		{
			LIST.SetActive(false);
		}
		if(DECK_TEXT != null)
		{
			DECK_TEXT.gameObject.SetActive(false);
		}
		if(BTN_DEPARTURE != null)
		{
			BTN_DEPARTURE.SetActive(false);
		}
		if(BTN_CONDITION != null)
		{
			BTN_CONDITION.SetActive(false);
		}
		if(CURSOR != null)
		{
			CURSOR.SetActive(false);
		}
	}
	
	//! 表示
	private void VisiblePanel()
	{
		if(DECK_PARENT != null)
		{
			DECK_PARENT.SetActive(true);
		}
		if(DECK_SEL_ICON != null)
		{
			DECK_SEL_ICON.SetActive(true);
		}
		if(LIST!=null)
		{
			LIST.SetActive(true);
		}
		if(DECK_TEXT != null)
		{
			DECK_TEXT.gameObject.SetActive(true);
		}
		if(BTN_DEPARTURE != null)
		{
			BTN_DEPARTURE.SetActive(true);
		}
		if(BTN_CONDITION != null)
		{
			BTN_CONDITION.SetActive(true);
		}
		if(CURSOR != null)
		{
			CURSOR.SetActive(true);
		}
	}

	//! デッキパネル初期化
	private void InitDeckPanel()
	{
		// デッキ
		int index 		= CountDown(m_selDeckIndex, 1, m_list.Count);
		// Row item_index+k shows team index+k, both wrapping. Example with three rows, four teams,
		// selected team 0 in row 1: index is 3 and item_index 0, so row 0 shows team 3, row 1 team
		// 0 and row 2 team 1.
		int item_index 	= CountDown(m_selDeckItemIndex, 1, DECK_ITEM.Length);
		for(int i=0; i < DECK_ITEM.Length; i++)
		{
			int value_deck = CountUp(index, i, m_list.Count);
			int value_item = CountUp(item_index, i, DECK_ITEM.Length);
			DECK_ITEM[value_item].SetData(m_list[value_deck]);
		}
	}

	//! デッキテキストの更新
	private bool InitDeckText()
	{
		if(DECK_TEXT == null)	return false;
		// Shows the one-based selected team number against the maximum deck count.
		DECK_TEXT.text		= string.Format(AppLocalize.GetInstance().GetMsg(201), m_selDeckIndex + 1, AppApplicationManager.GetUserDataInstance().GetDeckNumMax());
		DECK_TEXT.SetDimensions();
		DECK_TEXT.gameObject.SetActive(true);
		return true;
	}
	//! デッキアイコン 
	private bool InitDeckSelIcon()
	{
		if(DECK_SEL_ICON == null)	return false;
		DECK_SEL_ICON.SetDeckSprite(m_selDeckIndex);
		return true;
	}

	//! ビュータイプ変更
	private void ChangeViewType()
	{
		if(m_viewState == eViewState.MainSkill) 	m_viewState = eViewState.Status;
		else 										m_viewState = eViewState.MainSkill;
	}
	//! ビュータイプ取得
	public static eViewState GetViewType()
	{
		return m_viewState;
	}
	
	private void Update()
	{
		// Both animators advance here each frame, and the Move case below relies on LIST.IsPlayEnd
		// after this step.
		CURSOR.Execution();
		LIST.Execution(); 

 		switch(m_anim_state)
		{
		// A move can start no earlier than one Update after Show, because None becomes Idling only
		// here.
		case eAnimState.None:			m_anim_state = eAnimState.Idling;			break;
		case eAnimState.Idling:			break;
		// Deck icon and text refresh only when the slide ends, not when the move starts.
		case eAnimState.Move:			if(LIST.IsPlayEnd())
										{
											InitDeckSelIcon();
											InitDeckText();
											m_anim_state = eAnimState.Idling;
										} 
			break;
		} 
	}

	public int GetSelDeckIndex()
	{
		return m_selDeckIndex;
	}
	
	public aeList<stDeckInfo>	GetSelDeckUnitList()
	{
		// Needs the lists built by Request; the returned list ends with the helper unit entry.
		return m_list[m_selDeckIndex];
	}
	
	/**
	 * @brief カウントダウン
	 * @param[in] start	開始地点
	 * @param[in] down	value減算
	 * @param[in] length	配列の長さ
	 * @return	0を下回った場合は配列の長さ分戻した値を返す
	 */
	private int CountDown(int start, int down, int length)
	{
		// Adds length until the value is non-negative; for example start 0, down 2, length 4 gives
		// -2, then 2.
		int index = start - down;
		for(; index < 0; index = length + index);
		return index;
	}
	/**
	 * @brief カウントアップ
	 * @param[in] start	開始地点
	 * @param[in] up	value加算
	 * @param[in] length	配列の長さ
	 * @return	配列の長さ以上になった場合は配列の長さ分戻した値を返す
	 */
	private int CountUp(int start, int up, int length)
	{
		// Subtracts length until the value is below it; for example start 3, up 2, length 4 gives
		// 5, then 1.
		int index = start + up;
		for(; index >= length; index -= length);
		return index;
	}
	/**
	 * @brief 1つ右へ移動
	 */
	public void MoveRight()
	{
		if(LIST==null)
			return ; 
		if(m_anim_state != eAnimState.Idling)
			return ;
		aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

		// アニメーションで見えない部分をデータを入れ替える
		int item_value_index= CountUp(	m_selDeckItemIndex, 1, DECK_ITEM.Length);
		int deck_value_index= CountDown(m_selDeckIndex, 2, m_list.Count)	; 
		DECK_ITEM[item_value_index].SetData(m_list[deck_value_index]);
		// The animation name uses the row index from before the shift.
		LIST.RePlay("ChangeRight_" + m_selDeckItemIndex);
		LIST.Sampling(0);

		m_anim_state 		= eAnimState.Move;
		// Row and team indices move down together, and the new selected row is refilled with its
		// team.
		m_selDeckItemIndex	= CountDown(	m_selDeckItemIndex	, 1, DECK_ITEM.Length);
		m_selDeckIndex		= CountDown(	m_selDeckIndex		, 1, m_list.Count);
		DECK_ITEM[m_selDeckItemIndex].SetData(m_list[m_selDeckIndex]);
	}
	/**
	 * @brief 1つ左へ移動
	 */
	public void MoveLeft()
	{
		if(LIST==null)
			return ; 
		if(m_anim_state != eAnimState.Idling)
			return ; 
		aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

		// アニメーションで見えない部分をデータを入れ替える
		int item_value_index= CountDown(m_selDeckItemIndex	, 1, DECK_ITEM.Length);
		int deck_value_index= CountUp(	m_selDeckIndex		, 2, m_list.Count)	;
		DECK_ITEM[item_value_index].SetData(m_list[deck_value_index]);
		LIST.RePlay("ChangeLeft_" + m_selDeckItemIndex);
		LIST.Sampling(0); 

		m_anim_state 		= eAnimState.Move;
		m_selDeckItemIndex	= CountUp(		m_selDeckItemIndex	, 1, DECK_ITEM.Length);
		m_selDeckIndex		= CountUp(		m_selDeckIndex		, 1, m_list.Count);
		DECK_ITEM[m_selDeckItemIndex].SetData(m_list[m_selDeckIndex]);
	}
	/**=========================================================================================*/
	/*! @name Touch Event Handler */
	//@{
	private void OnFlick(int touch_id, float flick_time, Vector2 position, Vector2 dir, float length)
	{
		// 操作不能状態であれば終了
		if(m_state != eState.View)			return ;
		if(m_anim_state != eAnimState.Idling)
			return ;
		if(GlobalMenu.AppGlobalMenu.IsShowFrontFilter())
			return ;
		if(GlobalMenu.AppGlobalMenu.Instance().IsShowCharacterPopupWin())
			return ;
		if(GlobalMenu.AppGlobalMenu.Instance().IsOpenSubMenuWindow())
			return ;
		if(Mathf.Abs(dir.x) < 0.5f)						return ;	// 横方向のフリックでなければ取得しない 

		// The flick position must hit FLICK_AREA among all colliders on the ray from the
		// configured camera, so other colliders in front do not block it.
		Ray ray						= m_setting_info.camera.ScreenPointToRay(position);
		RaycastHit[] hit			= Physics.RaycastAll(ray);
		bool can_flick				= false;
		for( int i=0; i < hit.Length; i++)
		{
			if(hit[i].collider.Equals(FLICK_AREA))
			{
				can_flick = true;
				break;
			}
		}
		if(can_flick == false)		return ;


		if(dir.x > 0.0f )			MoveRight();
		else						MoveLeft();
	}
	//@}
	
	public void ShowDepartureNavi()
	{
		//ナビ Show 
		aeList<string> wordList = new aeList<string>(32);
		wordList.Add(AppLocalize.GetInstance().GetMsg(35));
		AppModuleNavi.stNaviInfo stNaviInfo = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right,wordList.ToArray(),new Vector3(-330, -310, 0));
		AppModuleNavi.stArrowInfo stArrowInfo= new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, new Vector3(0, -540, 0), new Vector3(0, 0, -90));
		AppModuleNavi.ShowStayNavi(stNaviInfo,new AppModuleNavi.stFilterInfo(false),stArrowInfo);
	}
}
