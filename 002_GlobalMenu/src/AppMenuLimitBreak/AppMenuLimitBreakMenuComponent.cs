/*
 * Drives the limit-break screen for one unit. Requests queued under REQUEST_NAME are read each
 * frame and drive a status kept in m_rno0: InitFirst sets up buttons and callbacks and moves
 * Invalid to Standby. Initialize then loads the unit and icon assets, and the counter group's
 * callback fills the item, icon and parameter panels and enters Action. Confirming the limit break
 * sends an HTTP request, snapshots the unit first, and on success hands the before and after data
 * to the limit-over gimmick, whose end callback returns to Standby. A long press on the face icon
 * hands off to a detail view and comes back through OnSelBackDetail. Release undoes all of this.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace AppMenuLimitBreak
{
	public class AppMenuLimitBreakMenuComponent : AppMonoBehaviourBaseMenuExtend
	{
		/// <summary>
		/// The LimitBreak and Character values are the IDs under which the two buttons are
		/// registered in the LimitBreakMenu button group.
		/// </summary>
		public enum eButtonID
		{
			LimitBreak = 0,
			Character,
			
			PopUp = 100
		}
		
		private enum eAssetsLoadID
		{
			FaceIcon = 0
		}
		
		/// <summary>
		/// InitFirst and Initialize are acted on when received. BackMenu is ignored when received,
		/// but it is the ID this class sends when it hands off to the root component for the
		/// character detail view.
		/// </summary>
		public enum eRequestID
		{
			InitFirst = 0,
			Initialize,
			BackMenu
		}
		
		/// <summary>
		/// Stored in m_rno0. Every handler checks it first, so input that arrives in the wrong
		/// state is ignored.
		/// </summary>
		public enum eStatusID
		{
			Invalid = 0,
			Standby,
			WaitAssetsLoad,
			Action,
			
			PopUpAction,
			WaitSendTransmission,
			WaitDirection,
			ActionDetail,
			
			// 終了
			MenuEnd
		}
		
		/// <summary>
		/// Serves as both the request-queue key read in UpdateRequest and the name of the
		/// asset-load counter group.
		/// </summary>
		public const string REQUEST_NAME = "AppMenuLimitBreakMenuComponent";
		
		[SerializeField]
		private GameObject	m_rootPanelObj;
		
		[SerializeField]
		private GameObject	m_limitBreakBtn;
		
		[SerializeField]
		private GameObject	m_iconParentObj;
		[SerializeField]
		private GameObject	m_parameterParentObj;
		[SerializeField]
		private GameObject	m_itemParentObj;
		
		/// <summary>
		/// Item slots filled in order from m_itemInfoList. There must be at least as many slots as
		/// items, and any extra slots are hidden.
		/// </summary>
		[SerializeField]
		private GameObject[]	m_itemObj;
		
		// 外部情報
		private sSettingInfo	m_settingInfo;
		
		private sUnitDetailInfo	m_unitInfo;
		
		
		private int				m_isFirstInit;
		
		/// <summary>
		/// Holds one entry per item that the unit's current cap entry requires. It is rebuilt by
		/// Initialize and nulled by Release.
		/// </summary>
		private sItemDetailInfo[]	m_itemInfoList;
		
		// 現在のユニットの限界突破情報
		private AppUnitUserData	m_prevUnit;
		
		#region MonoBehaviour methods

		private void Start()
		{

		}
		
		private void Update()
		{
			UpdateRequest();
			
			switch( (eStatusID)m_rno0 )
			{
			case eStatusID.WaitSendTransmission:
				break;
			case eStatusID.WaitDirection:
				break;
			}
		}
		
		public override void OnDestroy()
		{
			base.OnDestroy();
		}
		#endregion
		
		/// <summary>
		/// Makes the component ready for a fresh InitFirst by clearing m_isInitialized and setting
		/// the status to Invalid. It also drops the button group, the counter group, the
		/// back-button hook and the gimmick.
		/// </summary>
		public void Release()
		{
			m_isInitialized	= false;
			
			SetRno();
			SetMenuStatusID( eMenuStatusID.Invalid );
			
			m_prevUnit	= null;
			
			DeleteButtonEventGroup();
			
			if( AppCounterReport.Instance().IsExistGroup( REQUEST_NAME ) )
			{
				AppCounterReport.Instance().DeleteGroup( REQUEST_NAME );
			}
			
			if( m_itemInfoList != null )
			{
				for( int i = 0 ; i < m_itemInfoList.Length ; i ++ )
				{
					// Indexing the array calls Clear on the stored struct itself, not on a copy,
					// so each element really is cleared before the array is dropped.
					m_itemInfoList[i].Clear();
				}
				m_itemInfoList	= null;
			}
			
			m_unitInfo.Clear();
			m_settingInfo.Clear();
			
			GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent( OnSelBackButton );
			
			// ギミック
			if( AppModuleGimmickLimitOverComponent.IsExistInstance() )
			{
				AppModuleGimmickLimitOverComponent.GetInstance().Release();
			}
		}
		
		/// <summary>
		/// Drains every queued request for this component in the same frame, handling them in the
		/// order Get returns them.
		/// </summary>
		private void UpdateRequest()
		{
			AppRequestInfoFactory.stRequestInfo	data = new AppRequestInfoFactory.stRequestInfo();
			while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref data ) )
			{
				eRequestID	req_id = (eRequestID)data.detail.req_id;
				switch( req_id )
				{
				case eRequestID.InitFirst:
					InitFirst( data.detail.data );
					break;
				case eRequestID.Initialize:
					Initialize( data.detail.data );
					break;
				case eRequestID.BackMenu:
					break;
				}
			}
		}
		
		/// <summary>
		/// Does nothing if the component is already initialized or has left Invalid, so a repeated
		/// InitFirst is harmless until Release.
		/// </summary>
		public override void InitFirst( object data = null )
		{
			if( m_isInitialized )
			{
				return ;
			}
			
			if( m_rno0 != (int)eStatusID.Invalid )
			{
				return ;
			}
			
			GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent( OnSelBackButton );
			
			InitButtonEventGroup();
			
			// data must be a boxed sSettingInfo. Unboxing null or another type throws.
			m_settingInfo.Set( (sSettingInfo)data );
			// パネルの生成
			AppCounterReport.Instance().CreateGroup( REQUEST_NAME, OnEndAssetsLoad );
			// The counter group has to exist before Initialize calls Add on it. Its callback,
			// OnEndAssetsLoad, is the only path into the Action state.
			if( !InitFirstRootMenu() )
			{
				throw new ApplicationException();
			}

			// standbyPrg is invoked before the status becomes Standby, so the caller sees this
			// component while it is still in Invalid.
			if( m_settingInfo.standbyPrg != null )
			{
				m_settingInfo.standbyPrg.Invoke( this );
			}
			
			SetRno( (int)eStatusID.Standby );
			SetMenuStatusID( eMenuStatusID.Standby );
		}
		
		private bool InitFirstRootMenu()
		{
			if( m_rootPanelObj == null )
			{
				return false;
			}
			// 落下してくるので
			m_rootPanelObj.SetActive( false );
			return true;
		}
		
		// 初回
		public override void Initialize( object data = null, cCallbackInfo callback = null )
		{
			// Runs only from Standby. Initialize does not change m_rno0 directly; RequestAssets
			// moves it to WaitAssetsLoad.
			if( m_rno0 != (int)eStatusID.Standby )
			{
				return ;
			}
			
			// 呼び元でハイド設定されているため復活させる処理
			GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.MSG_ID_0616 ) );
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			GlobalMenu.AppGlobalMenu.Instance().HideMainButton();
			
			// Setting this now makes any later InitFirst return early until Release clears it.
			m_isInitialized	= true;
			
			m_unitInfo.Set( (sUnitDetailInfo)data );
			
			m_unitInfo.unitInfo.unitData.DropUnitNew();
			
			// The cap list is indexed by the current limit-break count. For example, a unit at
			// count 2 takes its required items from cap entry 2, so the list must have an entry at
			// that index.
			List<AppItemMasterData>	capItem	= m_unitInfo.unitInfo.unitData.GetMasterData().GetCapList()[m_unitInfo.unitInfo.unitData.GetLimitBreakNum()].QueryItemMasterDataList();
			
			m_itemInfoList	= new sItemDetailInfo[capItem.Count];
			
			for( int i = 0 ; i < m_itemInfoList.Length ; i ++ )
			{
				m_itemInfoList[i]	= new sItemDetailInfo();
				m_itemInfoList[i].playerData	= AppApplicationManager.GetUserDataInstance();
				m_itemInfoList[i].itemData		= capItem[i];
			}
			
			// Panels are filled only after the loads report back. Until then the front filter
			// blocks input.
			RequestAssets();
			
			SetMenuStatusID( eMenuStatusID.Active );
		}
		
		// 初回以外
		private void InitializeAssetsComp()
		{
			// Each Init call returns false and stops early if a required object is missing. The
			// root panel is shown and Action is entered either way.
			InitItemPanel();
			InitIconPanel();
			InitParameterPanel();
			InitButtonActive();
			
			m_rootPanelObj.SetActive( true );
			
			SetRno( (int)eStatusID.Action );
		}
		
		private bool InitItemPanel()
		{
			if( m_itemParentObj == null )
			{
				return false;
			}
			if( m_itemObj == null )
			{
				return false;
			}
			// Example: with 4 slots and 3 items, slots 0 to 2 are filled and shown and slot 3 is
			// hidden. With 2 slots and 3 items, nothing is filled.
			if( m_itemObj.Length < m_itemInfoList.Length )
			{
				return false;
			}
			
			for( int i = 0 ; i < m_itemObj.Length ; i ++ )
			{
				if( i < m_itemInfoList.Length )
				{
					AppMenuLimitBreakMenuItemComponent	com	= m_itemObj[i].GetComponent<AppMenuLimitBreakMenuItemComponent>();
					if( com == null )
					{
						return false;
					}
					AppMenuLimitBreakMenuItemComponent.sSettingInfo	info	= new AppMenuLimitBreakMenuItemComponent.sSettingInfo();
					info.itemMasterData	= m_itemInfoList[i].itemData;
					info.iconObj		= (GameObject)m_itemInfoList[i].assetInfo.data;
					info.unitData		= m_unitInfo.unitInfo.unitData;
					
					// Scans the player's items for the same ID. If none matches, isHave stays
					// false; if several match, the last one wins.
					for( int j = 0 ; j < m_unitInfo.unitInfo.playerData.GetItemList().Count ; j ++ )
					{
						if( m_unitInfo.unitInfo.playerData.GetItemList()[j].GetItemId() == m_itemInfoList[i].itemData.GetId() )
						{
							info.isHave			= true;
							info.itemUserData	= m_unitInfo.unitInfo.playerData.GetItemList()[j];
						}
					}
					
					// The item's position in the cap's list is passed to the item component as its
					// index.
					info.itemCapIndex	= i;
					if( !com.InitItem( info ) )
					{
						return false;
					}
					m_itemObj[i].SetActive( true );
				}
				else
				{
					m_itemObj[i].SetActive( false );
				}
			}
			return true;
		}
		
		private bool InitIconPanel()
		{
			if( m_iconParentObj == null )
			{
				return false;
			}
			
			AppMenuUnitFaceIcon	com	= m_iconParentObj.GetComponent<AppMenuUnitFaceIcon>();
			if( com == null )
			{
				return false;
			}
			
			AppMenuUnitFaceIcon.sSettingInfo	info	= new AppMenuUnitFaceIcon.sSettingInfo();
			info.unitInfo	= m_unitInfo.unitInfo;
			info.iconObj	= (GameObject)m_unitInfo.iconAssetInfo.data;
			
			if( !com.InitItem( info ) )
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Reads m_itemObj[i] for every item without a length check, so it relies on
		/// InitItemPanel's check having passed.
		/// </summary>
		private bool InitParameterPanel()
		{
			if( m_parameterParentObj == null )
			{
				return false;
			}
			
			AppMenuLBParameterComponent	com	= m_parameterParentObj.GetComponent<AppMenuLBParameterComponent>();
			if( com == null )
			{
				return false;
			}
			
			AppMenuUnitParameterBase.sSettingInfo	info	= new AppMenuUnitParameterBase.sSettingInfo();
			info.unitInfo	= m_unitInfo.unitInfo;
			
			// Stays true only when every item reports enough. With zero items it stays true, so 1
			// is passed.
			bool	isForcedBefore	= true;
			for( int i = 0 ; i < m_itemInfoList.Length ; i ++ )
			{
				AppMenuLimitBreakMenuItemComponent	item	= m_itemObj[i].GetComponent<AppMenuLimitBreakMenuItemComponent>();
				if( !item.IsEnough() )
				{
					isForcedBefore	= false;
				}
			}
			com.InitParameter( info,( isForcedBefore ? 1 : 0 ) );
			
			return true;
		}
		
		/// <summary>
		/// The button is enabled only when three things hold: every item is enough, gold is at
		/// least the cap cost, and the level has reached GetLevelMaxWithCap. Example: a cap cost of
		/// 5000 with 4999 gold disables the button and sets it to the half colour.
		/// </summary>
		private void InitButtonActive()
		{
			// 不足解消フラグ
			bool	isAmendment	= true;
			for( int i = 0 ; i < m_itemInfoList.Length ; i ++ )
			{
				AppMenuLimitBreakMenuItemComponent	item	= m_itemObj[i].GetComponent<AppMenuLimitBreakMenuItemComponent>();
				if( !item.IsEnough() )
				{
					isAmendment	= false;
				}
			}
			
			if( m_unitInfo.unitInfo.unitData.GetMasterData().GetCapList()[m_unitInfo.unitInfo.unitData.GetLimitBreakNum()].GetCapCost() > AppApplicationManager.GetUserDataInstance().GetGold() )
			{
				isAmendment	= false;
			}
			
			// レベル不足の時は 非アクティブにする
			if( m_unitInfo.unitInfo.unitData.GetLevel() < m_unitInfo.unitInfo.unitData.GetLevelMaxWithCap() )
			{
				isAmendment	= false;
			}
			
			AppModuleSpriteHelper.SetButtonActive( m_limitBreakBtn, isAmendment );
			if( !isAmendment )
			{
				AppModuleSpriteHelper.SetButtonColor( m_limitBreakBtn, AppModuleSpriteHelper.eButtonColor.HalfColor );
			}
			else
			{
				AppModuleSpriteHelper.SetButtonColor( m_limitBreakBtn, AppModuleSpriteHelper.eButtonColor.ClearColor );
			}
		}
		
		// ボタンイベントの登録
		private void InitButtonEventGroup()
		{
			// The group is created only once, so a second call still registers the buttons into
			// the existing group.
			if( !AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.LimitBreakMenu ) )
			{
				AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.LimitBreakMenu, OnSelectButton, OnLongPressButton, 0.6f );
			}
			
			if( m_limitBreakBtn != null )
			{
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.LimitBreakMenu, (int)eButtonID.LimitBreak, m_limitBreakBtn );
			}
			if( m_iconParentObj != null )
			{
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.LimitBreakMenu, (int)eButtonID.Character, m_iconParentObj );
			}
		}
		
		private void DeleteButtonEventGroup()
		{
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.LimitBreakMenu );
		}
		
		/// <summary>
		/// Acts only in Action. Only the limit-break button has a tap action; the icon is used
		/// through a long press.
		/// </summary>
		private void OnSelectButton( GameObject button )
		{
			if( m_rno0 != (int)eStatusID.Action )
			{
				return ;
			}
			
			if( button == null )
			{
				return ;
			}
			
			if( m_parameterParentObj == null )
			{
				return ;
			}
			
			if( m_limitBreakBtn.Equals( button ) )
			{
				// The status is set to PopUpAction before any check. This way the OK on the
				// shortage boxes, which calls OnSelPopUpNo, returns to Action.
				SetRno( (int)eStatusID.PopUpAction );
				
				// Items are checked before gold, so when both are short only the item message
				// (0614) is shown.
				for( int i = 0 ; i < m_itemInfoList.Length ; i ++ )
				{
					AppMenuLimitBreakMenuItemComponent	item	= m_itemObj[i].GetComponent<AppMenuLimitBreakMenuItemComponent>();
					if( !item.IsEnough() )
					{
						AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.MSG_ID_0614 ), new AppMessageBox.stButton( OnSelPopUpNo, AppMessageBox.stButton.eType.OK ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
						return ;
					}
				}
				
				// Uses the same cap entry and cost comparison as InitButtonActive.
				if( m_unitInfo.unitInfo.unitData.GetMasterData().GetCapList()[m_unitInfo.unitInfo.unitData.GetLimitBreakNum()].GetCapCost() > AppApplicationManager.GetUserDataInstance().GetGold() )
				{
					AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.MSG_ID_0613 ), new AppMessageBox.stButton( OnSelPopUpNo, AppMessageBox.stButton.eType.OK ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
					return ;
				}
				
				// The loaded prefab gets the unit's face icon and is passed as the extra content
				// of the wide Yes/No box.
				GameObject	obj	= aeResource.Load<GameObject>( "Prefabs/UI/MessageBoxUnitItem", true );
				
				AppMenuUnitFaceIcon.sSettingInfo	info	= new AppMenuUnitFaceIcon.sSettingInfo();
				info.iconObj	= (GameObject)m_unitInfo.iconAssetInfo.data;
				info.unitInfo	= m_unitInfo.unitInfo;
				
				AppMenuUnitFaceIcon	controller	= obj.GetComponent<AppMenuUnitFaceIcon>();
				controller.InitItem( info );
				
				AppMessageBox.ShowWide( string.Empty, AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.MSG_ID_0605 ), new AppMessageBox.stButton[] { new AppMessageBox.stButton( OnSelPopUpYes, AppMessageBox.stButton.eType.Yes ), new AppMessageBox.stButton( OnSelPopUpNo, AppMessageBox.stButton.eType.No ) }, new AppMessageBox.stBoxState( "ScaleStart", true ), obj );
			}
		}
		
		/// <summary>
		/// Acts only in Action, and only when the pressed object is the face icon that carries an
		/// AppMenuUnitFaceIcon.
		/// </summary>
		private void OnLongPressButton( GameObject button )
		{
			if( m_rno0 != (int)eStatusID.Action )
			{
				return ;
			}
			
			if( button == null )
			{
				return ;
			}
			
			if( m_parameterParentObj == null )
			{
				return ;
			}
			
			if( m_iconParentObj.Equals( button ) )
			{
				AppMenuUnitFaceIcon	com	= button.GetComponent<AppMenuUnitFaceIcon>();
				if( com != null )
				{
					// Hides this menu and enters ActionDetail. OnSelBackDetail accepts the return
					// only in that state.
					SetActive( false );
					SetRno( (int)eStatusID.ActionDetail, 0, 0 );
					
					AppMenuLimitBreakRootComponent.sCharacterDetailInfo	info	= new AppMenuLimitBreakRootComponent.sCharacterDetailInfo();
					info.unit	= com.GetUnitInfo();
			
					info.callback	= new cCallbackInfo();
					info.callback.onSelBackEnd	= OnSelBackDetail;
			
					// Queues a BackMenu request carrying the unit and the OnSelBackDetail
					// callback, addressed by the root component's type name.
					AppRequestInfo.Instance().Add( REQUEST_NAME, typeof(AppMenuLimitBreakRootComponent).Name, (int)eRequestID.BackMenu, info );
				}
			}
		}
		
		/// <summary>
		/// Hides the root panel if there is one and always returns true.
		/// </summary>
		public bool SetDefault()
		{
			if( m_rootPanelObj != null )
			{
				m_rootPanelObj.SetActive( false );
			}
			
			return true;
		}
		
		/// <summary>
		/// Back is honoured only in Action. During pop-ups, transmission, the direction and the
		/// detail view it is ignored.
		/// </summary>
		private void OnSelBackButton()
		{
			eStatusID	status	= (eStatusID)m_rno0;
			
			switch( status )
			{
			case eStatusID.Action:
				break;
			default:
				return ;
			}
			
			SetRno( (int)eStatusID.Standby, 0, 0 );
			SetMenuStatusID( eMenuStatusID.Standby );
			SetDefault();
			
			// Brings back the main button that Initialize hid, before backEndPrg runs.
			GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
			
			if( m_settingInfo.backEndPrg != null )
			{
				m_settingInfo.backEndPrg.Invoke( this );
			}
		}
		
		/// <summary>
		/// Restores the global-menu items the detail view had hidden, shows this menu again and
		/// resumes Action.
		/// </summary>
		private void OnSelBackDetail( object data = null )
		{
			eStatusID	status	= (eStatusID)m_rno0;
			
			switch( status )
			{
			case eStatusID.ActionDetail:
				break;
			default:
				return ;
			}
			
			// 呼び元でハイド設定されているため復活させる処理
			GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.MSG_ID_0616 ) );
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			GlobalMenu.AppGlobalMenu.Instance().HideMainButton();
			
			SetActive( true );
			
			SetRno( (int)eStatusID.Action );
		}
		
		/// <summary>
		/// Called by the gimmick as func_end. It returns to Standby like the back path, but it
		/// calls endPrg and does not show the main button.
		/// </summary>
		private void OnDirectionEnd()
		{
			SetRno( (int)eStatusID.Standby, 0, 0 );
			SetMenuStatusID( eMenuStatusID.Standby );
			SetDefault();
			
			if( m_settingInfo.endPrg != null )
			{
				m_settingInfo.endPrg.Invoke( this );
			}
		}
		
		/// <summary>
		/// The PopUpAction guard makes a Yes that comes after the state has changed do nothing.
		/// </summary>
		private void OnSelPopUpYes()
		{
			if( m_rno0 != (int)eStatusID.PopUpAction )
			{
				return ;
			}
			
			RequestDataTransmission();
		}
		/// <summary>
		/// Returns to Action, whether from the confirm box's No or from a shortage box's OK.
		/// </summary>
		private void OnSelPopUpNo()
		{
			if( m_rno0 != (int)eStatusID.PopUpAction )
			{
				return ;
			}
			
			SetRno( (int)eStatusID.Action );
			SetMenuStatusID( eMenuStatusID.Active );
		}
		
		/// <summary>
		/// The Http filter blocks input while the request is in flight. WaitSendTransmission keeps
		/// every button handler inactive.
		/// </summary>
		private void RequestDataTransmission()
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );
			SetRno( (int)eStatusID.WaitSendTransmission );
		
			AppLimitBreakRequest	request	= new AppLimitBreakRequest();
			request.SetUserUnitId( m_unitInfo.unitInfo.unitData.GetUserUnitId() );
			
			// A copy of the unit is taken before sending. It later becomes the gimmick's
			// before_data.
			m_prevUnit = null;
			m_prevUnit = new AppUnitUserData();
			m_prevUnit.CopyFrom( m_unitInfo.unitInfo.unitData );
			
			// m_rno1 holds the sequencer's request ID, which OnDataTransmissionComp uses to fetch
			// the result.
			m_rno1	= AppMenuReqHttpSequencer.Instance().Request( request, AppHttpSequencer.eSequenceType.Default, OnDataTransmissionComp );
		}
		
		/// <summary>
		/// データ送信コールバック
		/// </summary>
		private void OnDataTransmissionComp()
		{
			// The Http filter is hidden on both the error path and the success path.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );
			
			// データ解析
			AppMenuReqHttpSequencer.sReqInfo	data;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo( m_rno1, out data );
			
			// E0423 and E0422 each have their own message; any other code is shown through the
			// generic message. Every OK leads to CommonErrorPopUpSelOK.
			if( data.httpInfo.httpSeq.IsError() )
			{
				if( CheckCommonErrorCode( data ) )
				{
					return ;
				}
				
				// 礼装レベル突破失敗
				if( data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E0423.ToString() )
				{
					AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.MSG_ID_1625 ), new AppMessageBox.stButton( CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
				}
				// ユニットの限界突破チェックエラー
				else if( data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E0422.ToString() )
				{
					AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.MSG_ID_0612 ), new AppMessageBox.stButton( CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
				}
				// 不明なエラー
				else
				{					
					CommonErrorPopUp( data );
				}
				
				// After an error the status stays WaitSendTransmission, so this menu takes no
				// further input.
				return ;
			}
			
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
			
			// ユニットの限界突破演出ステートに
			SetRno( (int)eStatusID.WaitDirection );
			
			m_rootPanelObj.SetActive( false );
			
			AppModuleGimmickLimitOverComponent.stLimitOverInfo	info	= new AppModuleGimmickLimitOverComponent.stLimitOverInfo();
			info.func_end	= OnDirectionEnd;
			// One gimmick entry per item, in slot order. An entry whose slot has no item component
			// is skipped and left at its default.
			info.items		= new AppModuleGimmickLimitOverComponent.stItemInfo[m_itemInfoList.Length];
			for( int i = 0 ; i < info.items.Length ; i ++ )
			{
				AppMenuLimitBreakMenuItemComponent	item	= m_itemObj[i].GetComponent<AppMenuLimitBreakMenuItemComponent>();
				if( item == null )
				{
					continue;
				}
				info.items[i]		= new AppModuleGimmickLimitOverComponent.stItemInfo();
				info.items[i].atlas	= item.GetIcon().GetComponent<aeNGUISpriteExtend>().atlas;
				info.items[i].item_master	= item.GetItemMasterData();
				info.items[i].count	= item.GetItemNum();
			}
			
			info.unit	= new AppModuleGimmickLimitOverComponent.stUnitInfo();
			info.unit.atlas				= ((GameObject)m_unitInfo.assetInfo.data).GetComponent<UIAtlas>();
			// before_data is the snapshot taken before sending, while after_data is fetched again
			// from the unit's master data after the response.
			info.unit.before_data		= m_prevUnit;
			info.unit.after_data		= AppModuleUnitHelper.GetUnitUserData( m_unitInfo.unitInfo.unitData.GetMasterData() );
			
			AppModuleGimmickLimitOverComponent.GetInstance().Prepare( info );
		}
		
		/// <summary>
		/// エラーの場合の共通エラーがあるかどうか
		/// </summary>
		private bool CheckCommonErrorCode( AppMenuReqHttpSequencer.sReqInfo data )
		{
			// エラー引き分け
			// タイトルに戻る処理
			if( data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() )
			{
				// A title-return code changes the room at once, and the caller then shows no
				// pop-up.
				aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION );
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// 共通エラーポップアップ表示
		/// </summary>
		private void CommonErrorPopUp( AppMenuReqHttpSequencer.sReqInfo data )
		{
			// The generic message 1901 is formatted with the error code string.
			AppMessageBox.ShowOK( string.Empty, string.Format( AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.MSG_ID_1901 ), data.httpInfo.httpSeq.GetErrCode () ), new AppMessageBox.stButton( CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
		}
		
		/// <summary>
		/// 共通エラーポップアップはいボタン処理
		/// </summary>
		private void CommonErrorPopUpSelOK()
		{
			// Every error OK leaves this menu by changing the room.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
			
			aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION );
		}
	
		/// <summary>
		/// Counts two loads: the unit asset and its icon.
		/// </summary>
		private void RequestAssets()
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
			
			// Both Add calls and the switch to WaitAssetsLoad happen between SetNotReport(true)
			// and SetNotReport(false).
			AppCounterReport.Instance().SetNotReport( REQUEST_NAME, true );
			{
				AppCounterReport.Instance().Add( REQUEST_NAME );
				m_unitInfo.assetInfo.handle	= AppAssetBundleManager.RequestUnit<GameObject>( m_unitInfo.unitInfo.unitData.GetMasterData(), OnIconLoadEnd<GameObject> );
				
				AppCounterReport.Instance().Add( REQUEST_NAME );
				m_unitInfo.iconAssetInfo.handle	= AppAssetBundleManager.RequestUnitIcon<GameObject>( m_unitInfo.unitInfo.unitData.GetMasterData(), OnIconLoadEnd<GameObject> );
			}
			SetRno( (int)eStatusID.WaitAssetsLoad );
			AppCounterReport.Instance().SetNotReport( REQUEST_NAME, false );
			
			AppAssetBundleManager.GetInstance().RunningLocalCache();
		}
		
		/// <summary>
		/// Each load makes exactly one Sub, whether it succeeds or fails. On failure its data slot
		/// stays unset.
		/// </summary>
		private void OnIconLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
		{
			if( state != aeAssetBundleManager.eDownLoadState.Success )
			{
				aeDebug.Log( error );
				
				AppCounterReport.Instance().Sub( REQUEST_NAME );
				return ;
			}
			
			// コード上で指定するキーを使う
			if( AppModuleConstHelper.IsChangeDownLoadCIconUrl() )
			{
				// The result is stored in whichever slot's handle matches handle_id.
				if( handle_id == m_unitInfo.assetInfo.handle )
				{
					m_unitInfo.assetInfo.data	= data as GameObject;
				}
				else if( handle_id == m_unitInfo.iconAssetInfo.handle )
				{
					m_unitInfo.iconAssetInfo.data	= data as GameObject;
				}
			}
			else
			{
				// When the flag is off, only the unit asset is stored. The icon load is still
				// counted down, but its data is not kept.
				if( handle_id == m_unitInfo.assetInfo.handle )
				{
					m_unitInfo.assetInfo.data	= data as GameObject;
				}
			}
			
			AppCounterReport.Instance().Sub( REQUEST_NAME );
		}
		
		/// <summary>
		/// The counter group's callback. It removes the load filter and fills the panels.
		/// </summary>
		private void OnEndAssetsLoad()
		{
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
			InitializeAssetsComp();
		}

	
		// 外部情報
		public struct sSettingInfo
		{
			public Camera	cam;
			public GameObject	parent;
			public int	panelDepth;
			/// <summary>
			/// standbyPrg runs at the end of InitFirst, backEndPrg on Back from Action, and endPrg
			/// when the limit-over direction ends.
			/// </summary>
			public OnStandby	standbyPrg;
			public OnInitialized	initializedPrg;
			public OnSelectBackEnd backEndPrg;
			public OnSelectEnd endPrg;
			
			/// <summary>
			/// Copies all seven fields from info.
			/// </summary>
			public void Set( sSettingInfo info )
			{
				cam	= info.cam;
				parent	= info.parent;
				panelDepth	= info.panelDepth;
				standbyPrg	= info.standbyPrg;
				initializedPrg = info.initializedPrg;
				backEndPrg = info.backEndPrg;
				endPrg = info.endPrg;
			}
			
			public void Clear()
			{
				cam	= null;
				parent	= null;
				panelDepth	= 0;
				standbyPrg	= null;
				initializedPrg = null;
				backEndPrg = null;
				endPrg = null;
			}
		}

		/// <summary>
		/// Carries the unit plus two load slots. assetInfo supplies the UIAtlas for the gimmick,
		/// and iconAssetInfo supplies the face icon.
		/// </summary>
		public struct sUnitDetailInfo
		{
			public AppStateInfo.stUnitInfo			unitInfo;
			
			public AppMenuAssets.sAssetsLoadInfo	assetInfo;
			public AppMenuAssets.sAssetsLoadInfo	iconAssetInfo;
			
			/// <summary>
			/// Copies the three members from info. Clear empties each of them in place.
			/// </summary>
			public void Set( sUnitDetailInfo info )
			{
				unitInfo		= info.unitInfo;
				assetInfo		= info.assetInfo;
				iconAssetInfo	= info.iconAssetInfo;
			}
			
			public void Clear()
			{
				unitInfo.Clear();
				assetInfo.Clear();
				iconAssetInfo.Clear();
			}
		}
		
		/// <summary>
		/// One required item: its master data, the player data assigned from the user-data
		/// instance, and a load slot.
		/// </summary>
		public struct sItemDetailInfo
		{
			public AppUserData					playerData;
			public AppItemMasterData			itemData;
			
			public AppMenuAssets.sAssetsLoadInfo	assetInfo;
			
			public void Set( sItemDetailInfo info )
			{
				playerData	= info.playerData;
				itemData	= info.itemData;
				assetInfo	= info.assetInfo;
			}
			
			public void Clear()
			{
				playerData	= null;
				assetInfo.Clear();
				itemData	= null;
			}
		}
	}
}
