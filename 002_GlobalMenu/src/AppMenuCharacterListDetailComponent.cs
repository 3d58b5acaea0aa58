/*
 * Coordinates a character list screen made of a root list menu and two sub-menus, a character
 * detail menu and an ability-set menu, all driven through the shared request queue. Each frame
 * Update drains the requests addressed to REQUEST_NAME. InitFirst posts InitFirst requests to the
 * root and to whichever sub-menus transMenuId needs, then waits in WaitStandby until each of them
 * reports through OnStandbyMenu. Initialize starts the root menu, and the root's initialized
 * report moves the state to Action; transition requests hand control to a sub-menu and disable
 * this camera until that sub-menu's back report restores it. The owner's delegates in
 * m_settingInfo hear of standby, initialization, back and end, and Release returns the cached
 * sub-menu objects and unregisters the back button.
 */
using GlobalMenu;
using UnityEngine;
using System;

public class AppMenuCharacterListDetailComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Ids read from req_id of queued requests; senders post the value cast to int, so reordering
	/// members changes which handler a posted id reaches.
	/// </summary>
	public enum eRequestID
	{
		InitFirst,
		Initialize,
		TransCharacterDetail,
		TransAbilitySet,
		BackMenu,
	}

	public enum eMenuID
	{
		RootMenu,
		CharacterDetailMenu,
		AbilitySetMenu,

		MaxMenu,
	}

	public enum eTransMenuID
	{
		CharacterDetail,
		AbilitySet,
	}

	/// <summary>
	/// State kept in m_rno0 through SetRno: Invalid before InitFirst or after Release, WaitStandby
	/// until all needed menus report standby, Standby until Initialize, WaitInitialize until the
	/// root reports initialized, Action for the list, an Action* value while a sub-menu is shown,
	/// and MenuEnd after the end notice.
	/// </summary>
	public enum eStatusID
	{
		Invalid,
		WaitStandby,
		Standby,             // イベント用
		WaitInitialize,
		Action,              // アクション
		ActionCharacterDetail,
		ActionAbilitySet,
		MenuEnd,             // 完全終了
	}

	/// <summary>
	/// Name of this component's request inbox; it is also passed as the sender name on every
	/// request this class posts.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuCharacterListDetailComponent";


	/// <summary>
	/// List screen camera; enabled in InitFirst, disabled while a sub-menu is in front, and
	/// re-enabled when a sub-menu reports back.
	/// </summary>
	[SerializeField] private Camera		m_cam;
	[SerializeField] private GameObject	m_rootPanelObj;
	[SerializeField] private GameObject	m_rootMenuPanelObj;

	/// <summary>
	/// Owner settings copied in InitFirst; transMenuId decides which sub-menus are created and
	/// waited for.
	/// </summary>
	private sSettingInfo m_settingInfo;

	/// <summary>
	/// Assigned only when the root reports standby, so Initialize and the back handlers depend on
	/// that report having arrived.
	/// </summary>
	private AppMenuCharacterListDetailRootComponent m_rootComponent;
	private GameObject m_characterDetailMenuObj;
	private AppMenuCharacterDetailComponent m_characterDetailMenuCom;
	private GameObject m_abilitySetMenuObj;
	private AppMenuAbilitySet.AppMenuAbilitySetStepComponent m_abilitySetMenuCom;

	/// <summary>
	/// Bitmask of menus that have reported standby: bit 0 root, bit 1 character detail, bit 2
	/// ability set; cleared in InitFirst.
	/// </summary>
	private int m_isFirstInit;

	//============================================================================================================================
	/*
	 * @brief	パラメータ初期化
	 */
	private void Start()
	{
	}
	
	//============================================================================================================================
	/*
	 * @brief	更新処理
	 */
	private void Update()
	{
		// リクエストチェック
		this.UpdateRequest();
	}

	//============================================================================================================================
	/*
	 * @brief	削除処理
	 */
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	//============================================================================================================================
	/*
	 * @brief	解放処理
	 */
	public void Release()
	{
		// Returning the state to Invalid and clearing the initialized flag lets InitFirst pass its
		// guards again.
		m_isInitialized = false;
		this.SetRno((int)eStatusID.Invalid);					// 処理番号
		this.SetMenuStatusID(eMenuStatusID.Invalid);	// ステータスID

		// The root component is released but its reference is kept, while the sub-menus are
		// released, handed back to the shared cache and cleared.
		if(m_rootComponent != null)
		{
			m_rootComponent.Release();
		}
		if(m_characterDetailMenuCom != null)
		{
			m_characterDetailMenuCom.Release();
			m_characterDetailMenuCom = null;
		}
		if(m_characterDetailMenuObj != null)
		{
			AppShareCacheObject.Instance().DeleteObject(m_characterDetailMenuObj);
			m_characterDetailMenuObj = null;
		}
		if(m_abilitySetMenuCom != null)
		{
			m_abilitySetMenuCom.Release();
			m_abilitySetMenuCom = null;
		}
		if(m_abilitySetMenuObj != null)
		{
			AppShareCacheObject.Instance().DeleteObject(m_abilitySetMenuObj);
			m_abilitySetMenuObj = null;
		}

		// Removes the button group and the back-button handler; the handler is released even if
		// the tutorial check kept it from being registered.
		DeleteButtonEventGroup();
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(OnSelBackButton);
	}
	
	//============================================================================================================================
	//============================================================================================================================
	//============================================================================================================================
	/*
	 * @brief	リクエストチェック
	 */
	private void UpdateRequest()
	{
		// One struct is reused for every request; Get overwrites it by ref.
		AppRequestInfoFactory.stRequestInfo requestInfo = new AppRequestInfoFactory.stRequestInfo();

		// Drains every pending request for this name in one Update call; ids outside eRequestID
		// fall to default and are dropped.
		while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref requestInfo))
		{
			eRequestID reqId = (eRequestID)requestInfo.detail.req_id;
			switch(reqId)
			{
			// 初期化
			case eRequestID.InitFirst:
				this.InitFirst(requestInfo.detail.data);
				break;
			case eRequestID.Initialize:
				this.Initialize();
				break;
			case eRequestID.TransCharacterDetail:
				// Transition requests carry the selected unit as an AppStateInfo.stUnitInfo in
				// data.
				this.TransCharacterDetailMenu((AppStateInfo.stUnitInfo)requestInfo.detail.data);
				break;
			case eRequestID.TransAbilitySet:
				this.TransAbilitySetMenu((AppStateInfo.stUnitInfo)requestInfo.detail.data);
				break;
			case eRequestID.BackMenu:
				this.OnSelEndMenu(requestInfo.detail.data);
				break;
			default:
				break;
			}
		}
	}

	//============================================================================================================================
	/*
	 * @brief	初期化
	 */
	public override void InitFirst(System.Object data=null)
	{
		// Runs once between Releases: it returns early when already initialized or when the state
		// has left Invalid.
		if(m_isInitialized == true)
		{
			return;
		}
		if(this.m_rno0 != (int)eStatusID.Invalid)
		{
			return;
		}

		//-----------------------------------------------
		// チュートリアル終了済みならば有効化
		//-----------------------------------------------
		if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == true)
		{
			// Registered only once the named tutorial has ended, so before that this registration
			// does not route the global back button to OnSelBackButton.
			AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);
		}

		// Without a camera the setup is abandoned and Release undoes what was done so far.
		if (m_cam == null)
		{
			goto Error;
		}
		
		m_cam.enabled = true;
		m_cam.gameObject.SetActive(true);

		// Clears any button group left over before the menus are built.
		DeleteButtonEventGroup();

		//-----------------------------------------------
		// 初期化
		//-----------------------------------------------
		m_settingInfo.Set((sSettingInfo)data);
		// Must be reset here because OnStandbyMenu compares the mask with the required set; stale
		// bits could complete standby before every menu has reported.
		m_isFirstInit = 0;

		if(this.CreateSortMenu() == false)	// ソートメニュー
		{
			goto Error;
		}
		if(this.InitFirstRootMenu() == false)
		{
			goto Error;
		}

		// The root is always created; CharacterDetail adds the detail menu and AbilitySet adds
		// both sub-menus, matching the masks built in OnStandbyMenu.
		switch(m_settingInfo.transMenuId)
		{
		case eTransMenuID.CharacterDetail:
			if(this.InitFirstCharacterDetailMenu() == false)
			{
				goto Error;
			}
			break;
		case eTransMenuID.AbilitySet:
			if(this.InitFirstCharacterDetailMenu() == false)
			{
				goto Error;
			}
			if(this.InitFirstAbilitySetMenu() == false)
			{
				goto Error;
			}
			break;
		}
		// From here the state waits for the standby reports of the menus requested above.
		this.SetRno((int)eStatusID.WaitStandby);		// 処理番号更新

		return;

		// Every failed step lands here, and Release tears down the partial setup, leaving the
		// state Invalid.
		Error:;
		Release();
	}


	//============================================================================================================================
	/*
	 * @brief	ルートメニュー初期化
	 */
	private bool InitFirstRootMenu()
	{
		// The root menu is not built here; an InitFirst request carries the camera, parent panel,
		// transMenuId and this class's callbacks, and the root is only known once OnStandbyMenu
		// stores it.
		if(m_rootPanelObj == null)
		{
			return false;
		}
		
		//-----------------------------------------------
		// メニュー初期化済みイベント
		//-----------------------------------------------
		AppMenuCharacterListDetailRootComponent.sSettingInfo settingInfo = new AppMenuCharacterListDetailRootComponent.sSettingInfo();
		{
			settingInfo.cam					= m_cam;
			settingInfo.transMenuId			= m_settingInfo.transMenuId;
			settingInfo.parent				= m_rootPanelObj;
			settingInfo.standbyPrg 			= this.OnStandbyMenu;
			settingInfo.initializedPrg		= this.OnInitializedMenu;
			settingInfo.backEndPrg			= this.OnSelBackMenu;
			settingInfo.endPrg				= this.OnSelEndMenu;
		}
		AppRequestInfo.Instance().Add(
			REQUEST_NAME, AppMenuCharacterListDetailRootComponent.REQUEST_NAME, 
			(int)AppMenuCharacterListDetailRootComponent.eRequestID.InitFirst, 
			settingInfo
		);
		return true;
	}

	/*
	 * @brief	キャラクター詳細メニュー初期化
	 */
	private bool InitFirstCharacterDetailMenu()
	{
		// Loaded from the shared cache only when not already held; when held, no new InitFirst is
		// posted and the method simply succeeds.
		if(m_characterDetailMenuObj == null)
		{
			m_characterDetailMenuObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");
			if(m_characterDetailMenuObj == null)
			{
				goto Error;
			}

			m_characterDetailMenuCom = m_characterDetailMenuObj.GetComponent<AppMenuCharacterDetailComponent>();
			if(m_characterDetailMenuCom == null)
			{
				goto Error;
			}

			m_characterDetailMenuCom.SetDefault();

			{
				AppMenuCharacterDetailComponent.sSettingInfo settingInfo = new AppMenuCharacterDetailComponent.sSettingInfo();
				{
					settingInfo.standbyPrg 			= this.OnStandbyMenu;
					settingInfo.initializedPrg		= this.OnInitializedMenu;
					settingInfo.backEndPrg			= this.OnSelBackMenu;
					settingInfo.endPrg				= this.OnSelEndMenu;
				}
				m_characterDetailMenuObj.SetActive(true);

				// Standby from the detail menu comes back through the standbyPrg given here, which
				// is OnStandbyMenu.
				AppRequestInfo.Instance().Add(
					REQUEST_NAME, AppMenuCharacterDetailComponent.REQUEST_NAME, 
					(int)AppMenuCharacterDetailComponent.eRequestID.InitFirst, 
					settingInfo
				);
			}
		}
		return true;

		Error:;
		return false;
	}

	/*
	 * @brief	パッシブスキル設定メニュー
	 */
	private bool InitFirstAbilitySetMenu()
	{
		// Same lazy load as the detail menu, but callbacks go in a cCallbackInfo object, and only
		// standby, initialized and back-end are set.
		if(m_abilitySetMenuObj == null)
		{
			m_abilitySetMenuObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/AbilitySet/AbilitySetMenuRoot");
			if(m_abilitySetMenuObj == null)
			{
				goto Error;
			}

			m_abilitySetMenuCom = m_abilitySetMenuObj.GetComponent<AppMenuAbilitySet.AppMenuAbilitySetStepComponent>();
			if(m_abilitySetMenuCom == null)
			{
				goto Error;
			}

			m_abilitySetMenuCom.SetDefault();
			m_abilitySetMenuObj.SetActive(true);

			{
				AppMenuAbilitySet.AppMenuAbilitySetStepComponent.sSettingInfo settingInfo = new AppMenuAbilitySet.AppMenuAbilitySetStepComponent.sSettingInfo();
				{
					settingInfo.callback					= new cCallbackInfo();
					settingInfo.callback.onStandby			= this.OnStandbyMenu;
					settingInfo.callback.onInitialized		= this.OnInitializedMenu;
					settingInfo.callback.onSelBackEnd		= this.OnSelBackMenu;
				}
				m_abilitySetMenuObj.SetActive(true);

				AppRequestInfo.Instance().Add(
					REQUEST_NAME, AppMenuAbilitySet.AppMenuAbilitySetStepComponent.REQUEST_NAME, 
					(int)AppMenuAbilitySet.AppMenuAbilitySetStepComponent.eRequestID.InitFirst, 
					settingInfo
				);
			}
		}
		return true;

		Error:;
		return false;
	}

	/*
	 * @brief	ソートメニュー
	 */
	private bool CreateSortMenu()
	{
		// Only touches the AppSortMenu singleton accessor; it always reports success.
		AppSortMenu.Instance();
		return true;
	}

	//============================================================================================================================
	/*
	 * @brief	初期化
	 */
	public override void Initialize(System.Object data=null, cCallbackInfo callback=null)
	{
		// Initialize is accepted from Standby and from MenuEnd (so the menu can be reopened after
		// ending). m_rootComponent is assigned only in
		// OnStandbyMenu, so this call requires standby to have completed.
		if(m_rno0 != (int)eStatusID.Standby  &&
		   m_rno0 != (int)eStatusID.MenuEnd)
		{
			return;
		}
		// 処理番号
		this.SetRno((int)eStatusID.WaitInitialize);

		// The state stays WaitInitialize until OnInitializedMenu is called with the root
		// component, which moves it to Action; the menu status becomes Active right away.
		m_rootComponent.Initialize();

		// ステータスID
		this.SetMenuStatusID(eMenuStatusID.Active);
	}

	//============================================================================================================================
	/*
	 * @brief	キャラクター詳細メニューへの遷移処理
	 */
	private void TransCharacterDetailMenu(AppStateInfo.stUnitInfo data)
	{
		// The unit is looked up again from the player's user data through its master data, and the
		// detail menu is opened in Normal mode.
		AppMenuCharacterDetailComponent.sDetailInfo detailInfo = new AppMenuCharacterDetailComponent.sDetailInfo();
		{
			detailInfo.unitDetailInfo.unitInfo.playerData = AppApplicationManager.GetUserDataInstance();
			detailInfo.unitDetailInfo.unitInfo.unitData = AppModuleUnitHelper.GetUnitUserData(data.unitData.GetMasterData());
			detailInfo.unitDetailInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
			detailInfo.mode = AppMenuCharacterDetailComponent.eMode.Normal;
		}
		AppRequestInfo.Instance().Add(
			REQUEST_NAME, AppMenuCharacterDetailComponent.REQUEST_NAME, 
			(int)AppMenuCharacterDetailComponent.eRequestID.Initialize, 
			detailInfo
		);
		
		// This camera stays off while the detail menu is shown; OnSelBackMenu turns it back on.
		m_cam.enabled = false;
		// Shows the detail menu's root object; the ability-set transition has no matching step.
		m_characterDetailMenuCom.GetRootObject().SetActive(true);

		// 処理番号
		this.SetRno((int)eStatusID.ActionCharacterDetail);
	}


	/*
	 * @brief	パッシブスキル選択メニューへの遷移処理
	 */
	private void TransAbilitySetMenu(AppStateInfo.stUnitInfo data)
	{
		// Same unit lookup as the detail transition, plus fresh callbacks so the ability-set menu
		// reports back to this class.
		AppMenuAbilitySet.AppMenuAbilitySetStepComponent.sInitializeInfo settingInfo = new AppMenuAbilitySet.AppMenuAbilitySetStepComponent.sInitializeInfo();
		{
			settingInfo.unitInfo.unitInfo.playerData	= AppApplicationManager.GetUserDataInstance();
			settingInfo.unitInfo.unitInfo.unitData		= AppModuleUnitHelper.GetUnitUserData(data.unitData.GetMasterData());
			settingInfo.unitInfo.abilityList			= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
			settingInfo.callback						= new cCallbackInfo();
			settingInfo.callback.onStandby				= this.OnStandbyMenu;
			settingInfo.callback.onInitialized			= this.OnInitializedMenu;
			settingInfo.callback.onSelBackEnd			= this.OnSelBackMenu;
		}
		AppRequestInfo.Instance().Add(
			REQUEST_NAME, AppMenuAbilitySet.AppMenuAbilitySetStepComponent.REQUEST_NAME, 
			(int)AppMenuAbilitySet.AppMenuAbilitySetStepComponent.eRequestID.Initialize, 
			settingInfo
		);

		m_cam.enabled = false;

		// 処理番号
		this.SetRno((int)eStatusID.ActionAbilitySet);
	}

	//============================================================================================================================
	/*
	 * @brief	ボタンイベントグループ削除
	 */
	private void DeleteButtonEventGroup()
	{
		// Removes every button registered under the CharacterListDetail priority group at once.
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.CharacterListDetail);
	}

	//============================================================================================================================
	/*
	 * @brief	メニューを戻る
	 */
	private void ReqBackMenu()
	{
		// Ignored until the root has reported initialized; afterwards the state returns to Standby
		// and the owner's back delegate receives null.
		if(m_isInitialized == false)
		{
			return;
		}

		// 処理番号
		this.SetRno((int)eStatusID.Standby);

		if(m_settingInfo.backEndPrg != null)
		{
			m_settingInfo.backEndPrg(null);
		}
	}

	//============================================================================================================================
	/*
	 * @brief	デフォルト設定
	 */
	public bool SetDefault()
	{
		// Hides the root menu panel; returns false only when that panel is not assigned.
		if(m_rootMenuPanelObj == null)
		{
			return false;
		}

		m_rootMenuPanelObj.SetActive(false);

		return true;
	}
	//============================================================================================================================
	//============================================================================================================================
	//============================================================================================================================
	/*
	 * @brief	GlobalMenu.AppGlobalMenu.OnSelBackButton
	 */
	private void OnSelBackButton()
	{
		// Acts only in Action, by asking the root menu to go back; in every other state, including
		// while a sub-menu is open, the press is ignored here.
		switch((eStatusID)m_rno0)
		{
		case eStatusID.Action:
			AppRequestInfo.Instance().Add(REQUEST_NAME, AppMenuCharacterListDetailRootComponent.REQUEST_NAME, (int)AppMenuCharacterListDetailRootComponent.eRequestID.BackMenu);
			break;
		}
	}

	//============================================================================================================================
	//============================================================================================================================
	//============================================================================================================================
	/*
	 * @brief	メニュー準備完了通知
	 */
	private void OnStandbyMenu(System.Object obj)
	{
		// Null reports and reports outside WaitStandby are ignored, so repeated standby calls
		// after setup leave the state alone.
		if(obj == null)
		{
			return;
		}
		if(m_rno0 != (int)eStatusID.WaitStandby)
		{
			return;
		}

		// 相手を見て
		if(m_characterDetailMenuCom != null && m_characterDetailMenuCom.Equals(obj) == true)
		{
			m_isFirstInit |= (1 << 1);
		}
		else if(m_abilitySetMenuCom != null && m_abilitySetMenuCom.Equals(obj) == true)
		{
			m_isFirstInit |= (1 << 2);
		}
		else
		{
			// Any sender other than the two sub-menus is taken as the root and stored for
			// Initialize and the back handlers.
			m_rootComponent = (AppMenuCharacterListDetailRootComponent)obj;
			m_isFirstInit |= (1 << 0);
		}

		// Required mask: CharacterDetail needs bits 0 and 1, giving 3; AbilitySet needs bits 0, 1
		// and 2, giving 7. For AbilitySet, after root and detail report the mask is 3, so the
		// method returns until the ability-set menu reports too.
		int operand = 0;
		switch(m_settingInfo.transMenuId)
		{
		case eTransMenuID.CharacterDetail:
			operand |= (1 << 1);
			operand |= (1 << 0);
			break;
		case eTransMenuID.AbilitySet:
			operand |= (1 << 1);
			operand |= (1 << 2);
			operand |= (1 << 0);
			break;
		}

		//-----------------------------------------------
		// 初期化完了チェック
		//-----------------------------------------------
		if(m_isFirstInit != operand)
		{
			return;
		}

		// 処理番号
		this.SetRno((int)eStatusID.Standby);

		// ステータスID
		this.SetMenuStatusID(eMenuStatusID.Standby);

		// The owner is notified with this component after the state is already Standby, so
		// Initialize will be accepted from this point.
		if(m_settingInfo.standbyPrg != null)
		{
			m_settingInfo.standbyPrg(this);
		}
	}

	/*
	 * @brief	初期化完了
	 */
	private void OnInitializedMenu(System.Object obj)
	{
		// Only the root's report changes state, and only in WaitInitialize; sub-menu reports are
		// accepted and ignored.
		if(m_rootComponent.Equals(obj) == true)
		{
			if(m_rno0 != (int)eStatusID.WaitInitialize)
			{
				return;
			}
			// 処理番号
			this.SetRno((int)eStatusID.Action);

			// Setting the flag here enables ReqBackMenu and blocks a second InitFirst until
			// Release.
			m_isInitialized = true;

			if(m_settingInfo.initializedPrg != null)
			{
				m_settingInfo.initializedPrg(this);
			}
		}
		else if(m_characterDetailMenuCom != null && m_characterDetailMenuCom.Equals(obj) == true)
		{
			// なし
		}
		else if(m_abilitySetMenuCom != null && m_abilitySetMenuCom.Equals(obj) == true)
		{
			// なし
		}
	}

	/*
	 * @brief	バックで終了完了
	 */
	private void OnSelBackMenu(System.Object obj)
	{
		// 戻ってきた時のおまじない
		if(m_characterDetailMenuCom != null && m_characterDetailMenuCom.Equals(obj) == true)
		{
			// Returning from either sub-menu restores the list camera, refreshes the root menu's
			// unit display and goes back to Action, so the back button acts again.
			m_cam.enabled = true;
			m_rootComponent.UpdateUnitAndShow();
			this.SetRno((int)eStatusID.Action);	// 処理番号
		}
		else if(m_abilitySetMenuCom != null && m_abilitySetMenuCom.Equals(obj) == true)
		{
			m_cam.enabled = true;
			m_rootComponent.UpdateUnitAndShow();
			this.SetRno((int)eStatusID.Action);	// 処理番号
		}
		else
		{
			// なし
		}
	}

	//============================================================================================================================
	/*
	 * @brief	メニュー終了完了
	 */
	private void OnSelEndMenu(System.Object obj)
	{
		// 処理番号
		this.SetRno((int)eStatusID.MenuEnd);

		// ステータスID
		this.SetMenuStatusID(eMenuStatusID.Standby);

		// The state is already MenuEnd when the owner hears of the end, so Initialize can reopen
		// the menu; the menu status is set to Standby again after the callback returns.
		if(m_settingInfo.endPrg != null)
		{
			m_settingInfo.endPrg(null);
		}

		// ステータスID
		this.SetMenuStatusID(eMenuStatusID.Standby);
	}

	//============================================================================================================================
	//============================================================================================================================
	//============================================================================================================================
	public struct sSettingInfo
	{
		/// <summary>
		/// The standby and initialized delegates are invoked with this component, the back and end
		/// delegates with null.
		/// </summary>
		public eTransMenuID						transMenuId;			// 遷移メニューID
	
		public OnStandby						standbyPrg;				// 準備完了通知
		public OnInitialized					initializedPrg;			// 初期化完了通知
		public OnSelectBackEnd					backEndPrg;				// 戻る終了
		public OnSelectEnd						endPrg;					// 終了通知

		/// <summary>
		/// Copies all five fields, so settings from a previous InitFirst are fully replaced.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			this.transMenuId	= info.transMenuId;

			this.standbyPrg		= info.standbyPrg;
			this.initializedPrg	= info.initializedPrg;
			this.backEndPrg		= info.backEndPrg;
			this.endPrg			= info.endPrg;
		}
	}

}
