/*
 * Fills one row of a friend list or a received-applications list. InitItem copies the setting
 * info, takes the player and unit from its face-icon data, then sets the background, face icon,
 * name, rank, last-login text, leader skill and unit level in that order. Each Init step returns
 * false when a reference it needs is missing, and InitItem stops at the first false, so the
 * widgets after it keep their old contents. The other public methods return the stored data, give
 * the row's size for list layout, and register or remove the face icon and the background as
 * buttons with AppButtonEventManager.
 */
using UnityEngine;

public class AppMenuFriendListItem : aeMonoBehaviourBaseExtend
{
	//各ボタンの識別用Enum
	public enum eButtonID
	{
		/// <summary>
		/// Icon and BG are the two buttons each row registers; RegistButtonEvent spaces rows two
		/// priorities apart to match this count.
		/// </summary>
		Icon=0,
		BG,
		Max
	}
	/// <summary>
	/// Only InitBGObj reads this value, to pick the row's background sprite.
	/// </summary>
	public enum eType
	{
		FriendList = 0,
		FriendAppliedList
	}
	public struct sSettingInfo
	{
		public AppMenuUnitFaceIcon.sSettingInfo faceIconInfo;
		public eType type;	//!< タイプ
		
		/// <summary>
		/// Copies the face-icon info through that struct's own Set, then copies type.
		/// </summary>
		public void Set( sSettingInfo info )
		{
			faceIconInfo.Set( info.faceIconInfo );
			type = info.type;
		}
		
		/// <summary>
		/// Only the face-icon info is reset; type keeps its old value until Set overwrites it.
		/// </summary>
		public void Clear()
		{
			faceIconInfo.Clear();
		}
	}
	
	
	[SerializeField]
	private GameObject ITEM_OBJ;	//!< リストアイテム全体のオブジェクトを取得しています。※ドラッグパネル用

	[SerializeField]
	private AppMenuUnitFaceIcon FACE_ICON;	//!< ユーザーアイコンの表示
	[SerializeField]
	private aeNGUILabelExtend NAME_OBJ;	//!< リーダー名を表示しているオブジェクトです。
	[SerializeField]
	private AppLabelLineConnectComponent RANK_NUM;	//!< リーダーのランク番号を表示しているオブジェクトです。
	[SerializeField]
	private aeNGUILabelExtend LOGIN_TIME_OBJ;	//!< リーダーがログインした最終時刻を表示しているオブジェクトです。
	[SerializeField]
	private aeNGUILabelExtend SKILL_NAME;	//!< リーダーのスキル名を表示しているオブジェクトです。
	[SerializeField]
	private aeNGUILabelExtend SKILL_DETAIL;	//!< リーダーのスキル詳細を表示しているオブジェクトです。
	[SerializeField]
	private aeNGUISpriteExtend BG_OBJ;	//!< 背景オブジェクトです。
	[SerializeField]
	private AppMenuNumberSpriteComponent LV_COM;	//!< ユニットレベル数字スプライトコンポーネント
	
	
	
	
	
	
	//non inspactor variable
	private sSettingInfo m_setting_info;

	private AppUserData m_user_data = null;
	private AppUnitUserData m_unit_data = null;

	/// <summary>
	/// float.MinValue means the size has not been captured yet. InitSkill records SKILL_DETAIL's
	/// size on its first run and restores that size on every later run, so a reused row starts from
	/// its first-seen size rather than the size left by the previous text.
	/// </summary>
	private Vector2 m_skill_label_size = new Vector2( float.MinValue, float.MinValue );


	//==================================================
	// FriendListから、リーダー一覧を1件設定する
	//--------------------------------------------------
	public void InitItem(sSettingInfo data)
	{
		// Clear runs before Set so the face-icon info is reset before the new values are copied
		// in.
		m_setting_info.Clear();
		m_setting_info.Set(data);
		m_user_data = m_setting_info.faceIconInfo.unitInfo.playerData;
		m_unit_data = m_setting_info.faceIconInfo.unitInfo.unitData;
		// The result of InitBGObj is ignored, so a missing background does not stop the other
		// steps; InitFaceIcon always returns true.
		InitBGObj();
		if( !InitFaceIcon() )
		{
			return;
		}
		if( !InitName() )
		{
			return;
		}
		if( !InitRankObj() )
		{
			return ;
		}
		if( !InitLoginTimeObj() )
		{
			return ;
		}
		if( !InitSkill() )
		{
			return ;
		}
		if( !InitLvObj() )
		{
			return ;
		}
	}
	//==================================================
	// 表示初期化
	// ユニットの表示,アイコン画像読み込み,SettingInfoの保持データを望む形で表示
	//--------------------------------------------------
	private bool InitFaceIcon()
	{
		if( FACE_ICON != null )
		{
			FACE_ICON.InitItem(m_setting_info.faceIconInfo);
		}
		return true;
	}
	//==================================================
	// 表示初期化
	// 名前の表示(ユーザー)
	//--------------------------------------------------
	private bool InitName()
	{
		if( NAME_OBJ == null )
		{
			return false;
		}
		if( m_user_data == null )
		{
			return false;
		}
		NAME_OBJ.text = m_user_data.GetPlayerName();
		return true;
	}
	//==================================================
	// 表示初期化
	// ランクの表示(ユーザー)
	//--------------------------------------------------
	private bool InitRankObj()
	{
		if( RANK_NUM == null )
		{
			return false;
		}
		if( m_user_data == null )
		{
			return false;
		}
		RANK_NUM.SetText( m_user_data.GetLevel().ToString() );
		return true;
	}
	//==================================================
	// 表示初期化
	// 最終ログイン日時の表示
	//--------------------------------------------------
	private bool InitLoginTimeObj()
	{
		if( LOGIN_TIME_OBJ == null )
		{
			return false;
		}

		// m_user_data is not null-checked here. When this runs from InitItem, a null user has
		// already stopped the chain at InitName.
		System.DateTime dt = AppModuleDateTimeHelper.GetDateTime( m_user_data.GetLastLoginDatetime() );
		string strCurTime = string.Empty;
		
		{	
			// Only the message text of the helper's result is kept, built from dt and message id
			// 1005.
			strCurTime = AppModuleDateTimeHelper.GetMsgCalcDiff( dt, true, 1005 ).message;
		}
		LOGIN_TIME_OBJ.text = strCurTime;
		LOGIN_TIME_OBJ.SetDimensions();
		return true;
	}
	//==================================================
	// 表示初期化
	// スキルを表示
	//--------------------------------------------------
	private bool InitSkill()
	{
		if( m_unit_data == null )
		{
			return false;
		}
		if( SKILL_NAME == null )
		{
			return false;
		}
		if( SKILL_DETAIL == null )
		{
			return false;
		}
		if( m_skill_label_size.x == float.MinValue )
		{
			m_skill_label_size = new Vector2( SKILL_DETAIL.width, SKILL_DETAIL.height );
		}
		// The size is restored before TextAdjust, so line breaks are computed against the same
		// label size on every call.
		SKILL_DETAIL.width = (int)m_skill_label_size.x;
		SKILL_DETAIL.height = (int)m_skill_label_size.y;
		
		AppSkillMasterData skill_master=m_unit_data.GetMainSkillMasterData();
		if( skill_master != null )
		{
			SKILL_NAME.text = skill_master.GetName();
			SKILL_NAME.SetDimensions();
			//１行あたりのスキル説明文字数を考慮した改行処理.
			AppModuleTextAdjustHelper adjust = SKILL_DETAIL.GetComponent<AppModuleTextAdjustHelper>();
			if( adjust == null )
			{
				// Returning false here leaves SKILL_NAME already updated but the detail text
				// unchanged, and InitItem then skips the level.
				return false;
			}
			SKILL_DETAIL.gameObject.SetActive(true);
			SKILL_DETAIL.text = adjust.TextAdjust( SKILL_DETAIL, AppModuleSkillHelper.GetDescription(skill_master) );
		}
		else
		{
			// With no main skill, message 23 is used as the name and the detail label is hidden.
			// The skill branch above activates the label again, so a reused row shows it once
			// more.
			SKILL_NAME.text = AppLocalize.GetInstance().GetMsg( 23 );	//リーダースキルがないとき
			SKILL_DETAIL.gameObject.SetActive(false);
		}
		return true;
	}
	//==================================================
	// 表示初期化
	// 行の背景を表示
	//--------------------------------------------------
	private bool InitBGObj()
	{
		if( BG_OBJ == null )
		{
			return false;
		}
		// Any other type leaves the previous sprite name in place.
		if( m_setting_info.type == eType.FriendList)
		{
			BG_OBJ.spriteName = "ufr_fifr";
		}
		else if(m_setting_info.type == eType.FriendAppliedList)
		{
			BG_OBJ.spriteName = "ufr_fige";
		}
		
		return true;
	}
	//==================================================
	// 表示初期化
	// ユニットのレベル番号を表示
	//--------------------------------------------------
	private bool InitLvObj()
	{
		if( LV_COM == null )
		{
			return false;
		}
		// Checks m_unit_data, which the level is read from.
		if( m_unit_data == null )
		{
			return false;
		}
		
		int level = m_unit_data.GetLevel();
		
		// The level is written as digit sprites into LV_COM's sprites, using LV_COM's own
		// zero-fill and alignment settings.
		AppModuleSpriteHelper.SetDigitsSpriteName(
			level,
			LV_COM.GetSprites(),
			LV_COM.GetSpriteName(),
			LV_COM.GetIsZeroFill(),
			LV_COM.GetIsLeftAligned(),
			true,
			false);

		return true;
	}
	//==================================================
	// リストアイテムの位置指定
	// リストの位置組み換え時に呼ぶ
	//--------------------------------------------------
	public Vector2 GetItemSize()
	{
		// The size comes from the first match: a BoxCollider, then a BoxCollider2D, then the
		// sprite's width and height. It is Vector2.zero if none of these exists or BG_OBJ is
		// unset. A BoxCollider's size is a Vector3 and is narrowed to its x and y.
		if( BG_OBJ == null )
		{
			return Vector2.zero;
		}
		BoxCollider collider = BG_OBJ.GetComponent<BoxCollider>();
		if( collider != null )
		{
			return collider.size;
		}
		BoxCollider2D collider2 = BG_OBJ.GetComponent<BoxCollider2D>();
		if( collider2 != null )
		{
			return collider2.size;
		}
		aeNGUISpriteExtend sprite = BG_OBJ.GetComponent<aeNGUISpriteExtend>();
		if( sprite != null )
		{
			return new Vector2( sprite.width, sprite.height );
		}
		return Vector2.zero;
	}
	//==================================================
	// FriendListItemオブジェクトを返す
	// 現在は、AppDragPaneクラスのSetListItems()関数の引数で代入するために使用されている
	//--------------------------------------------------
	public GameObject GetFriendListItem()
	{
		return ITEM_OBJ;
	}

	//==================================================
	// FaceIconオブジェクトを返す
	//--------------------------------------------------
	public AppMenuUnitFaceIcon GetFaceIcon()
	{
		return (this.FACE_ICON);
	}

	//==================================================
	// 選択されたプレイヤー情報を返す
	//--------------------------------------------------
	public AppUserData GetFriendInfo()
	{
		return this.m_setting_info.faceIconInfo.unitInfo.playerData;
	}
	//==================================================
	// 選択されたユニット情報を返す
	//--------------------------------------------------
	public AppUnitUserData GetUnitInfo()
	{
		return this.m_setting_info.faceIconInfo.unitInfo.unitData;
	}

	//==================================================
	// ユニットの設定情報を返す
	//--------------------------------------------------
	public sSettingInfo GetSettingInfo()
	{
		return m_setting_info;
	}

	//==================================================
	// リストアイテムのコライダーオブジェクトを返す
	//--------------------------------------------------
	public GameObject GetColliderObject()
	{
		// Unlike GetItemSize, this has no null check, so BG_OBJ must be assigned before it is
		// called.
		return BG_OBJ.gameObject;
	}

	//==================================================
	// ボタンイベント登録
	//--------------------------------------------------
	public void RegistButtonEvent(int gp_pri, int pri, int index)
	{
		// The icon gets priority pri + 2*index and the background one more. With pri 10, row 0
		// takes 10 and 11 and row 1 takes 12 and 13. The IsRegistButton check stops a repeated
		// call from registering the same object twice.
		if( !AppButtonEventManager.Instance().IsRegistButton( gp_pri, FACE_ICON.GetFaceIcon() ) ) {
			AppButtonEventManager.Instance().RegistButton( gp_pri, pri + (2 * index), FACE_ICON.GetFaceIcon() );
		}
		if( !AppButtonEventManager.Instance().IsRegistButton( gp_pri, BG_OBJ.gameObject ) ) {
			AppButtonEventManager.Instance().RegistButton( gp_pri, pri + (2 * index) + 1, BG_OBJ.gameObject );
		}
	}

	//==================================================
	// ボタンイベント登録解除
	//--------------------------------------------------
	public void DeleteButtonEvent(int gp_pri, int pri)
	{
		// Only objects currently registered under gp_pri are removed; pri is not used.
		if( AppButtonEventManager.Instance().IsRegistButton( gp_pri, FACE_ICON.GetFaceIcon() ) ) {
			AppButtonEventManager.Instance().DeleteButton( gp_pri, FACE_ICON.GetFaceIcon() );
		}
		if( AppButtonEventManager.Instance().IsRegistButton( gp_pri, BG_OBJ.gameObject ) ) {
			AppButtonEventManager.Instance().DeleteButton( gp_pri, BG_OBJ.gameObject );
		}
	}

}
