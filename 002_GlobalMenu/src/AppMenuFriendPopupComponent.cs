/*
 * Builds a popup for one friend or one pending request: face icon, player name, rank, unit name
 * and the unit's GetAtk value, plus either the list buttons (unit detail, remove) or the approve
 * buttons (deny, agree), and a close button. Initialize copies the settings, registers the buttons
 * for the chosen type in the caller's group and fills every field, leaving the popup inactive in
 * Hide. OnShow activates it and enters Show, where Update registers the close button as back-key
 * target; OnHide deactivates it and unregisters its buttons and back key. GetButtonType maps a
 * pressed object back to eButtonTypeID.
 */
using UnityEngine;

public class AppMenuFriendPopupComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public const string REQUEST_NAME = "AppMenuFriendPopupComponent";

	// ボタンのタイプ
	public enum eButtonTypeID
	{
		ListCharDetail = 0,
		ListFriendDel,
		ApproveDeny,
		ApproveAgree,
		Close,
		Max,
	}

	// 入力データのタイプ
	public enum eTypeID
	{
		FriendList = 0,
		FriendApprove,
	}

	// 内部ステータス
	private enum eStatusID
	{
		Hide		= 0,
		Show		= 1,
	}

	/// <summary>
	/// gpPri is the caller's button group, btnPri the base ID the buttons are numbered from, and
	/// type picks which button pair is used.
	/// </summary>
	public struct sSettingInfo
	{
		public eTypeID				type;
		public int					gpPri;
		public int					btnPri;
		public AppUserData			userData;
		public AppUnitUserData		unitData;
		public AppMenuUnitFaceIcon.sSettingInfo faceIconSetting;

		public void Set( sSettingInfo info )
		{
			type		= info.type;
			gpPri		= info.gpPri;
			btnPri		= info.btnPri;
			userData	= info.userData;
			unitData	= info.unitData;
			faceIconSetting.Set( info.faceIconSetting );
		}
	}

	// ===== UI情報
	[SerializeField]
	private GameObject					ICON_PARENT = null;
	[SerializeField]
	private aeNGUILabelExtend			PLAYER_NAME = null;
	[SerializeField]
	private aeNGUILabelExtend			RANK_NUMBER = null;
	[SerializeField]
	private aeNGUILabelExtend			UNIT_NAME = null;
	[SerializeField]
	private aeNGUILabelExtend			COOK_POWER = null;
	[SerializeField]
	private GameObject					LIST_BTN_PARENT = null;
	[SerializeField]
	private AppButtonStyleComponent		LIST_CHAR_DETAIL_BTN = null;
	[SerializeField]
	private AppButtonStyleComponent		LIST_FRIEND_DEL_BTN = null;
	[SerializeField]
	private GameObject					APPROVE_BTN_PARENT = null;
	[SerializeField]
	private AppButtonStyleComponent		APPROVE_DENY_BTN = null;
	[SerializeField]
	private AppButtonStyleComponent		APPROVE_AGREE_BTN = null;
	[SerializeField]
	private AppButtonStyleComponent		CLOSE_BTN = null;

	private sSettingInfo				m_setting_info;		// 設定情報
	private GameObject					m_face_icon_obj = null;

	/// <summary>
	/// Only resets the status and destroys the face icon; registered buttons and the back key are
	/// removed by OnHide, not here.
	/// </summary>
	public void Release()
	{
		SetRno( (int)eStatusID.Hide );

		if( m_face_icon_obj != null )
		{
			Object.Destroy( m_face_icon_obj );
			m_face_icon_obj = null;
		}

		return;
	}

	private void Update()
	{
		switch( (eStatusID)m_rno0 )
		{
		case eStatusID.Hide:
			break;

		case eStatusID.Show:
			// m_rno1 counts steps inside Show: the back key is registered while it is 0 and then
			// it is advanced, so later frames do not register again; it is skipped when the close
			// button is missing or inactive.
			if( m_rno1 == 0 )
			{
				//  戻るボタンHandler登録
				if( CLOSE_BTN != null && CLOSE_BTN.gameObject.activeSelf == true )
				{
					AppApplicationManager.RegistBackKeyCallbackButton( AppBackKey.eProcessPriId.Popup , false , m_setting_info.gpPri , CLOSE_BTN.gameObject );
				}
				
				m_rno1++;
			}
			break;
		}
	}

	public bool Initialize( sSettingInfo info )
	{
		// Settings are copied before any check because InitButtonEvent reads type, gpPri and
		// btnPri from m_setting_info. Each step returns false at the first failure without undoing
		// earlier ones, so buttons may already be registered and the icon loaded.
		m_setting_info.Set( info );

		if( m_setting_info.userData == null )	// フレンド情報
		{
			return false;
		}

		if( m_setting_info.unitData == null )	// 選択ユニット情報
		{
			return false;
		}

		if( InitButtonEvent() != true )
		{
			return false;
		}

		if( InitFaceIcon( m_setting_info.faceIconSetting ) != true )
		{
			return false;
		}

		if( InitPlayerName( m_setting_info.userData ) != true )
		{
			return false;
		}

		if( InitRank( m_setting_info.userData ) != true )
		{
			return false;
		}

		if( InitUnitName( m_setting_info.unitData ) != true )
		{
			return false;
		}

		if( InitCookPower( m_setting_info.unitData ) != true )
		{
			return false;
		}

		// The popup starts inactive and marked initialized, which DeleteButtonEvent needs before
		// it removes anything.
		gameObject.SetActive( false );
		m_isInitialized = true;

		SetRno( (int)eStatusID.Hide );

		return true;
	}
	
	/// <summary>
	/// Returns false only when a button parent is unset; ShowButton runs first so the visible set
	/// matches the type, and the IsRegistButton checks keep a repeated Initialize from registering
	/// an object twice.
	/// </summary>
	private bool InitButtonEvent()
	{
		if( LIST_BTN_PARENT == null )
		{
			return false;
		}

		if( APPROVE_BTN_PARENT == null )
		{
			return false;
		}

		ShowButton();

		//---------------------

		if( m_setting_info.type == eTypeID.FriendList ) 
		{
			// 選択ユニット詳細
			if( LIST_CHAR_DETAIL_BTN != null )
			{
				if( !AppButtonEventManager.Instance().IsRegistButton( m_setting_info.gpPri , LIST_CHAR_DETAIL_BTN.gameObject ) )
				{
					// IDs are btnPri plus the button's eButtonTypeID value: with btnPri 100,
					// detail is 100, remove 101, deny 102, agree 103 and close 104.
					AppButtonEventManager.Instance().RegistButton( m_setting_info.gpPri, m_setting_info.btnPri + 0, LIST_CHAR_DETAIL_BTN.gameObject );
				}
			}
			
			// フレンド削除
			if( LIST_FRIEND_DEL_BTN != null )
			{
				if( !AppButtonEventManager.Instance().IsRegistButton( m_setting_info.gpPri , LIST_FRIEND_DEL_BTN.gameObject ) )
				{
					AppButtonEventManager.Instance().RegistButton( m_setting_info.gpPri, m_setting_info.btnPri + 1, LIST_FRIEND_DEL_BTN.gameObject );
				}
			}
		}
		// 承認
		else if( m_setting_info.type == eTypeID.FriendApprove ) 
		{
			// 申請取消
			if( APPROVE_DENY_BTN != null )
			{
				if( !AppButtonEventManager.Instance().IsRegistButton( m_setting_info.gpPri , APPROVE_DENY_BTN.gameObject ) )
				{
					AppButtonEventManager.Instance().RegistButton( m_setting_info.gpPri, m_setting_info.btnPri + 2, APPROVE_DENY_BTN.gameObject );
				}
			}

			// 申請
			if( APPROVE_AGREE_BTN != null )
			{
				if( !AppButtonEventManager.Instance().IsRegistButton( m_setting_info.gpPri , APPROVE_AGREE_BTN.gameObject ) )
				{
					AppButtonEventManager.Instance().RegistButton( m_setting_info.gpPri, m_setting_info.btnPri + 3, APPROVE_AGREE_BTN.gameObject );
				}
			}
		}

		// 閉じる
		if( !AppButtonEventManager.Instance().IsRegistButton( m_setting_info.gpPri , CLOSE_BTN.gameObject ) )
		{
			// The close button is registered for either type and for any other type value.
			AppButtonEventManager.Instance().RegistButton( m_setting_info.gpPri, m_setting_info.btnPri + (int)eButtonTypeID.Close, CLOSE_BTN.gameObject );
		}

		return true;
	}

	private void DeleteButtonEvent()
	{
		// Removes the same buttons InitButtonEvent registered for the current type, and does
		// nothing before Initialize has succeeded.
		if( IsInitialized() != true )
		{
			return;
		}

		// 選択ユニット詳細
		if( m_setting_info.type == eTypeID.FriendList ) 
		{
			AppButtonEventManager.Instance().DeleteButton( m_setting_info.gpPri, LIST_CHAR_DETAIL_BTN.gameObject );
			AppButtonEventManager.Instance().DeleteButton( m_setting_info.gpPri, LIST_FRIEND_DEL_BTN.gameObject );
		}
		else if( m_setting_info.type == eTypeID.FriendApprove)
		{
			AppButtonEventManager.Instance().DeleteButton( m_setting_info.gpPri, APPROVE_DENY_BTN.gameObject );
			AppButtonEventManager.Instance().DeleteButton( m_setting_info.gpPri, APPROVE_AGREE_BTN.gameObject );
		}

		AppButtonEventManager.Instance().DeleteButton( m_setting_info.gpPri, CLOSE_BTN.gameObject );

		// Drops the Popup back-key entry that Update adds in Show.
		AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.Popup );

		return;
	}

	private bool InitFaceIcon( AppMenuUnitFaceIcon.sSettingInfo setting )
	{
		AppMenuUnitFaceIcon face_icon = null;

		// The icon object is loaded once and reused by later Initialize calls; only its settings
		// are reapplied below.
		if( m_face_icon_obj == null )
		{
			m_face_icon_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Common/CharacterListItem" );
			if( m_face_icon_obj == null )
			{
				return false;
			}

			// Parented under ICON_PARENT with zero local position and unit scale, so it sits at
			// the parent's origin at the parent's size.
			m_face_icon_obj.transform.parent		= ICON_PARENT.transform;
			m_face_icon_obj.transform.localPosition	= Vector3.zero;
			m_face_icon_obj.transform.localScale	= Vector3.one;
		}

		face_icon = m_face_icon_obj.GetComponent<AppMenuUnitFaceIcon>();
		if( face_icon == null )
		{
			Object.Destroy( m_face_icon_obj );
			return false;
		}
		face_icon.m_iconType = AppMenuUnitFaceIcon.eIconType.FriendList;
		face_icon.InitItem( setting );
		
		return true;
	}

	private bool InitPlayerName( AppUserData user )
	{
		// user is non-null here because Initialize returns earlier on null userData; false only
		// means the label is unset, and the same holds for the rank, unit name and cook power
		// setters.
		if( PLAYER_NAME == null )
		{
			return false;
		}
		
		PLAYER_NAME.text = user.GetPlayerName();
		return true;
	}

	private bool InitRank( AppUserData user )
	{
		if( RANK_NUMBER == null )
		{
			return false;
		}
		
		RANK_NUMBER.text = user.GetLevel().ToString();
		return true;
	}
	
	private bool InitUnitName( AppUnitUserData unit )
	{
		if( UNIT_NAME == null )
		{
			return false;
		}

		// Also fails when the unit has no master data, since the displayed name comes from it.
		AppUnitMasterData master_data = unit.GetMasterData();
		if( master_data == null )
		{
			return false;
		}
		
		UNIT_NAME.text = master_data.GetName();
		return true;
	}

	private bool InitCookPower( AppUnitUserData unit )
	{
		if( COOK_POWER == null )
		{
			return false;
		}
	
		COOK_POWER.text = unit.GetAtk().ToString();
		return true;
	}
	
	public eButtonTypeID GetButtonType( GameObject button )
	{
		// Max is the no-match result, for null and for any object that is none of the five
		// buttons; every button is checked whatever the type.
		if( button == null )
		{
			return eButtonTypeID.Max;
		}

		// 選択ユニット詳細
		if( LIST_CHAR_DETAIL_BTN != null && LIST_CHAR_DETAIL_BTN.gameObject.Equals( button ) )
		{
			return eButtonTypeID.ListCharDetail;
		}
		// フレンド削除
		if( LIST_FRIEND_DEL_BTN != null && LIST_FRIEND_DEL_BTN.gameObject.Equals( button ) )
		{
			return eButtonTypeID.ListFriendDel;
		}
		// 申請取消
		if( APPROVE_DENY_BTN != null && APPROVE_DENY_BTN.gameObject.Equals( button ) )
		{
			return eButtonTypeID.ApproveDeny;
		}
		// 申請
		if( APPROVE_AGREE_BTN != null && APPROVE_AGREE_BTN.gameObject.Equals( button ) )
		{
			return eButtonTypeID.ApproveAgree;
		}
		// 閉じる
		if( CLOSE_BTN != null && CLOSE_BTN.gameObject.Equals( button ) )
		{
			return eButtonTypeID.Close;
		}

		return eButtonTypeID.Max;
	}

	private void ShowButton()
	{
		// FriendList turns the list parent and its two buttons on and the approve set off,
		// FriendApprove the reverse; any other type leaves both sets as they were.
		if( m_setting_info.type == eTypeID.FriendList ) 
		{
			LIST_BTN_PARENT.SetActive( true );
			APPROVE_BTN_PARENT.SetActive( false );
			
			if( LIST_CHAR_DETAIL_BTN != null )
			{
				LIST_CHAR_DETAIL_BTN.SetActive( true );
			}
			if( LIST_FRIEND_DEL_BTN != null )
			{
				LIST_FRIEND_DEL_BTN.SetActive( true );
			}
			if( APPROVE_DENY_BTN != null )
			{
				APPROVE_DENY_BTN.SetActive( false );
			}
			if( APPROVE_AGREE_BTN != null )
			{
				APPROVE_AGREE_BTN.SetActive( false );
			}
		}
		else if( m_setting_info.type == eTypeID.FriendApprove)
		{
			LIST_BTN_PARENT.SetActive( false );
			APPROVE_BTN_PARENT.SetActive( true );
			
			if( LIST_CHAR_DETAIL_BTN != null )
			{
				LIST_CHAR_DETAIL_BTN.SetActive( false );
			}
			if( LIST_FRIEND_DEL_BTN != null )
			{
				LIST_FRIEND_DEL_BTN.SetActive( false );
			}
			if( APPROVE_DENY_BTN != null )
			{
				APPROVE_DENY_BTN.SetActive( true );
			}
			if( APPROVE_AGREE_BTN != null )
			{
				APPROVE_AGREE_BTN.SetActive( true );
			}
		}

		if( CLOSE_BTN != null )
		{
			CLOSE_BTN.SetActive( true );
		}
	}

	// ==================================================
	// アクセサ

	// ポップアップが表示中かどうか
	public bool isShow()
	{
		// Reads activeSelf, so it stays true even when a parent object is inactive.
		return gameObject.activeSelf;
	}

	// ==================================================
	// オーバーライド

	public override void OnShow()
	{
		base.OnShow();

		// Only activates and refreshes button visibility; buttons removed by OnHide are not
		// registered again here, so Initialize must run again before presses on a reshown popup
		// reach the group.
		gameObject.SetActive( true );
		ShowButton();

		SetRno( (int)eStatusID.Show );
	}

	public override void OnHide()
	{
		base.OnHide();

		gameObject.SetActive( false );
		DeleteButtonEvent();

		SetRno( (int)eStatusID.Hide );
	}
}
