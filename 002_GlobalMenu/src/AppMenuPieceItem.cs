/*
 * Fills one list row for an ability: its face icon, its skill name, six piece slots marked
 * obtained or not, and an obtained/total count label. InitItem stores the settings and leaves the
 * row unfilled when pieceList is null or longer than PIECE_TYPE_MAX. The Normal and Pvp list types
 * differ only in which object serves as the background: BG for Normal and the item's own
 * GameObject for Pvp. GetColliderSize, RegistButtonEvent, DeleteButtonEvent and GetBgObject all
 * use that same choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuPieceItem : aeMonoBehaviourBase
{
	/// <summary>
	/// Number of piece slots in a row; InitPieceIconList reads exactly this many entries of
	/// PIECE_ICON_LIST.
	/// </summary>
	public const int PIECE_TYPE_MAX = 6;

	public struct sSettingInfo
	{
		public AppMenuPieceListComponent.eListTypeID type;
		public AppAbilityMasterData abilityMaster;
		public int abilityId;
		public GameObject abilityAtlasObj;
		public List<AppPieceUserData> pieceList;
		public List<GameObject> pieceAtlasList;

		public void Set( AppMenuPieceItem.sSettingInfo info )
		{
			this.type = info.type;
			this.abilityMaster = info.abilityMaster;
			this.abilityId = info.abilityId;
			this.abilityAtlasObj = info.abilityAtlasObj;
			this.pieceList = info.pieceList;
			this.pieceAtlasList = info.pieceAtlasList;
		}
	}

	/// <summary>
	/// Max is the stride for button IDs, giving each item two consecutive IDs.
	/// </summary>
	public enum eButtonID
	{
		Icon,
		BG,
		Max// ボタン数
	}

	[SerializeField]	private GameObject					BG;
	[SerializeField]	private GameObject					FACE_ICON_OBJ;
	[SerializeField]	private GameObject[]				PIECE_ICON_LIST;			//ボタン6個が固定なので無理くり配列化
	[SerializeField]	private GameObject					PEACE_TEXT;
	[SerializeField]	private aeNGUILabelExtend			PIECE_COUNT_OBJ;
	[SerializeField]	private GameObject					NOTICE_OBJ;

	private AppMenuPieceItem.sSettingInfo m_setting_info;


	// Use this for initialization
	public void InitItem( AppMenuPieceItem.sSettingInfo data )
	{
		this.m_setting_info.Set(data);
		if( this.m_setting_info.pieceList == null )
			return;

		if( this.m_setting_info.pieceList.Count > PIECE_TYPE_MAX )
			return;

		this.InitPieceText();
		this.InitPieceIconList();
		this.InitAbilityIcon();
		this.InitPieceCount();
		this.InitNoticeIcon();
	}

	private void InitAbilityIcon()
	{
		if( this.FACE_ICON_OBJ == null )
			return;

		aeNGUISpriteExtend iconSprite = this.FACE_ICON_OBJ.GetComponent<aeNGUISpriteExtend>();
		if( iconSprite == null )
			return;
		if( this.m_setting_info.abilityAtlasObj == null )
			return;

		iconSprite.atlas  = aeGameObject.GetComponent<UIAtlas>( this.m_setting_info.abilityAtlasObj );
		iconSprite.spriteName = AppModuleAbilityHelper.GetIconSpriteName( this.m_setting_info.abilityMaster );
	}

	private void InitPieceIconList()
	{
		if( this.PIECE_ICON_LIST == null )
			return;
		if( this.PIECE_ICON_LIST.Length <= 0 )
			return;
		if( this.m_setting_info.pieceList == null )
			return;

		// A slot counts as obtained when any live piece's master GetRelItemSeq equals the slot
		// index. For example, live pieces with seq 0 and 3 light slots 0 and 3, and the other four
		// slots get the not-obtained sprite.
		for( int icon_idx=0; icon_idx < PIECE_TYPE_MAX; ++icon_idx )
		{
			if( this.PIECE_ICON_LIST[icon_idx] == null )
				continue;

			//チェック欄は６個固定なので３０個近くあったら全部回していくと遅い
			//アビリティで所持しているピースは６種類以下なので、最大６回チェックを回せばOK
			bool is_get_piece = false;
			for( int pieceIdx=0; pieceIdx < this.m_setting_info.pieceList.Count; pieceIdx++ )
			{
				AppPieceUserData pieceData = this.m_setting_info.pieceList[pieceIdx];
				if( pieceData == null )
					continue;
				// A piece with life 0 or less is treated as not obtained.
				if( pieceData.GetLife() <= 0 )		//残り少なすぎて未取得表示
					continue;
				{
					AppPieceMasterData pieceMaster = pieceData.GetMasterData();
					if( pieceMaster == null )
						continue;
					if( pieceMaster.GetRelItemSeq() == icon_idx )
					{
						is_get_piece = true;
						break;
					}
				}
			}

			aeNGUISpriteExtend iconSprite = this.PIECE_ICON_LIST[icon_idx].GetComponent<aeNGUISpriteExtend>();
			if( iconSprite == null )
				continue;
			// Every slot that has a sprite component is activated; only the sprite name differs
			// between obtained and not obtained.
			iconSprite.spriteName = this.GetPieceSpriteName( is_get_piece );
			this.PIECE_ICON_LIST[icon_idx].SetActive( true );
		}
	}

	private void InitPieceText()
	{
		if( this.PEACE_TEXT == null )
			return;
		if( this.m_setting_info.pieceList == null )
			return;

		// The name comes from the ability found through the first piece's GetRelItemId, not from
		// abilityMaster in the settings. The queried data is disposed once its name has been read.
		aeNGUILabelExtend pieceText = this.PEACE_TEXT.GetComponent<aeNGUILabelExtend>();
		AppAbilityMasterData abilityMaster = AppDataUtil.QueryAbilityMasterData(
			this.m_setting_info.pieceList[0].GetMasterData().GetRelItemId() );
		pieceText.text = abilityMaster.QuerySkillMasterData().GetName();

		AppDataUtil.DisposeData( abilityMaster );
	}

	private void InitPieceCount()
	{
		if( this.PIECE_COUNT_OBJ == null )
			return;
		if( this.m_setting_info.pieceList == null )
			return;
		// Counts distinct piece IDs that have life above 0. For example, live pieces with IDs 5, 5
		// and 7 give 2. The total shown after the localized message is PIECE_ICON_LIST.Length.
		int getCnt = 0;
		aeList<int> inserCTlist = new aeList<int>(32);
		for( int idx = 0; idx < this.m_setting_info.pieceList.Count; idx++ )
		{
			if( !inserCTlist.Contains( this.m_setting_info.pieceList[ idx ].GetPieceId() ) && this.m_setting_info.pieceList[ idx ].GetLife() > 0 )
			{
				inserCTlist.Add( this.m_setting_info.pieceList[ idx ].GetPieceId() );
				getCnt++;
			}
		}
		
		( (UILabel)this.PIECE_COUNT_OBJ ).text = getCnt + AppLocalize.GetInstance().GetMsg(213) + this.PIECE_ICON_LIST.Length;
		
		this.PIECE_COUNT_OBJ.SetDimensions();
	}

	private void InitNoticeIcon()
	{
		if( this.NOTICE_OBJ == null )
			return;

		bool myPage = false;
		if( myPage )
		{
			this.NOTICE_OBJ.SetActive( true );
		}
		else
		{
			this.NOTICE_OBJ.SetActive( false );
		}
	}

	/// <summary>
	/// Returns null for a null or empty list; any other index goes straight to the List indexer,
	/// which throws when it is out of range.
	/// </summary>
	public AppPieceUserData GetPieceData( int index = 0 )
	{
		if( this.m_setting_info.pieceList == null )
			return null;
		if( this.m_setting_info.pieceList.Count <= 0 )
			return null;

		return this.m_setting_info.pieceList[index];
	}

	public AppMenuPieceItem.sSettingInfo GetSettingInfo()
	{
		return this.m_setting_info;
	}

	public GameObject GetAtlasObj()
	{
		return this.m_setting_info.abilityAtlasObj;
	}

	private string GetPieceSpriteName( bool isGet )
	{
		if( isGet )
		{
			return "uic_pip1";
		}
		else
		{
			return "uic_pip0";
		}
	}

	public void HideNoticeInfo()
	{
		if( this.NOTICE_OBJ == null )
			return;
		this.NOTICE_OBJ.SetActive( false );
	}

	//!< 指定サイズ取得
	public Vector2 GetColliderSize( AppMenuPieceListComponent.eListTypeID type )
	{
		BoxCollider collider = null;
		switch( type )
		{
		case AppMenuPieceListComponent.eListTypeID.Normal:
			if( this.BG == null )
				return Vector2.zero;
			collider = this.BG.GetComponent<BoxCollider>();
			break;

		case AppMenuPieceListComponent.eListTypeID.Pvp:
			collider = this.gameObject.GetComponent<BoxCollider>();
			break;
		}
		if( collider == null )
		{
			return Vector2.zero;
		}

		return collider.size;
	}

	//!< ボタンイベントのUI登録
	public void RegistButtonEvent( int gp_pri, int index )
	{
		switch( this.m_setting_info.type )
		{
		case AppMenuPieceListComponent.eListTypeID.Normal:
			if( this.FACE_ICON_OBJ == null )
				return;
			if( this.BG == null )
				return;

			// IDs are index*Max plus the button, so item 3 registers its icon as 6 and its
			// background as 7.
			AppButtonEventManager.Instance().RegistButton( gp_pri, index*(int)AppMenuPieceItem.eButtonID.Max + (int)AppMenuPieceItem.eButtonID.Icon, this.FACE_ICON_OBJ );
			AppButtonEventManager.Instance().RegistButton( gp_pri, index*(int)AppMenuPieceItem.eButtonID.Max + (int)AppMenuPieceItem.eButtonID.BG, this.BG );
			break;

		case AppMenuPieceListComponent.eListTypeID.Pvp:
			if( this.FACE_ICON_OBJ == null )
				return;

			AppButtonEventManager.Instance().RegistButton( gp_pri, index*(int)AppMenuPieceItem.eButtonID.Max + (int)AppMenuPieceItem.eButtonID.Icon, this.FACE_ICON_OBJ );
			AppButtonEventManager.Instance().RegistButton( gp_pri, index*(int)AppMenuPieceItem.eButtonID.Max + (int)AppMenuPieceItem.eButtonID.BG, this.gameObject );
			break;
		}
	}

	//!< ボタンイベントのUI登録削除
	public void DeleteButtonEvent( int gp_pri, int index )
	{
		// Removes by object, so index is not used; each object is removed only if it is still
		// registered under gp_pri.
		switch( this.m_setting_info.type )
		{
		case AppMenuPieceListComponent.eListTypeID.Normal:
			if( this.FACE_ICON_OBJ == null )
				return;
			if( this.BG == null )
				return;

			if( AppButtonEventManager.Instance().IsRegistButton( gp_pri, this.FACE_ICON_OBJ ) )
			{
				AppButtonEventManager.Instance().DeleteButton( gp_pri, this.FACE_ICON_OBJ );
			}
			if( AppButtonEventManager.Instance().IsRegistButton( gp_pri, this.BG ) )
			{
				AppButtonEventManager.Instance().DeleteButton( gp_pri, this.BG );
			}
			break;

		case AppMenuPieceListComponent.eListTypeID.Pvp:
			if( this.FACE_ICON_OBJ == null )
				return;

			if( AppButtonEventManager.Instance().IsRegistButton( gp_pri, this.FACE_ICON_OBJ ) )
			{
				AppButtonEventManager.Instance().DeleteButton( gp_pri, this.FACE_ICON_OBJ );
			}
			if( AppButtonEventManager.Instance().IsRegistButton( gp_pri, this.gameObject ) )
			{
				AppButtonEventManager.Instance().DeleteButton( gp_pri, this.gameObject );
			}
			break;
		}
	}

	//!< アイコンオブジェクト取得
	public GameObject GetIconObject()
	{
		// Both known types return FACE_ICON_OBJ; any other type returns null.
		switch( this.m_setting_info.type )
		{
		case AppMenuPieceListComponent.eListTypeID.Normal:
			return this.FACE_ICON_OBJ;

		case AppMenuPieceListComponent.eListTypeID.Pvp:
			return this.FACE_ICON_OBJ;

		default:
			return null;
		}
	}

	//!< 背景オブジェクト取得
	public GameObject GetBgObject()
	{
		switch( this.m_setting_info.type )
		{
		case AppMenuPieceListComponent.eListTypeID.Normal:
			return this.BG;

		case AppMenuPieceListComponent.eListTypeID.Pvp:
			return this.gameObject;

		default:
			return null;
		}
	}
}
