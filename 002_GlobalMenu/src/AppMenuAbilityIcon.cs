/*
 * Sets up one ability icon cell for several menu screens. InitItem copies the caller's settings,
 * resets the shared badges (new, lock, marker, add-value counter, filter), then runs the setup
 * chosen by m_type. Most of those setups go through InitAbilityIcon, which picks the atlas and
 * sprite for a filled slot, or an empty-slot sprite when there is no ability, and then copies that
 * sprite into the filter overlay. The stored settings are read back by GetSettingInfo and
 * CallClickFunc, which passes the ability to the click callback. GetSize and the marker and frame
 * helpers serve whatever list holds the icons.
 */
using UnityEngine;

public class AppMenuAbilityIcon : aeMonoBehaviourBaseExtend
{
	public delegate	void	OnClickBtn( AppAbilityUserData info , AppMenuAbilityIcon icon );

	public enum eType{
		abilityList = 0,
		characterDetail,
		abilityEdit,
		deckEdit,
		abilitySell,
		UnitPicture,
		GashaItem
	}

	/// <summary>
	/// Chooses which setup InitItem runs and also changes behaviour inside InitAbilityIcon,
	/// InitNewIcon and InitLockObj, so it must be set before InitItem is called.
	/// </summary>
	public	eType			m_type = eType.abilityList;
	public GameObject		m_iconObj;
	public GameObject		m_addValue;
	public GameObject		m_newObj;
	public GameObject		m_lockObj;
	public GameObject		m_filterObj;
	public GameObject		m_frameObj;
	public GameObject		m_colliderObj;
	public GameObject		m_markerParentObj;

	/// <summary>
	/// Settings for one icon. Set overwrites every field, so the int.MaxValue depth left by Clear
	/// only survives when the caller itself starts from Clear(). A default-constructed value has
	/// depth 0, which InitAbilityEditType then applies as a real depth.
	/// </summary>
	public	struct	sSettingInfo
	{
		public	AppAbilityUserData		abilityData;
		public	int						depth;
		public	GameObject				iconObj;
		public	bool					isLock;
		public	int						limitNum;
		public	OnClickBtn				btnPrg;
		public	UIAtlas					atlas;

		public void Set( sSettingInfo info )
		{
			abilityData	= info.abilityData;
			depth		= info.depth;
			iconObj		= info.iconObj;
			isLock		= info.isLock;
			limitNum	= info.limitNum;
			btnPrg		= info.btnPrg;
			atlas		= info.atlas;
		}
		public void Clear()
		{
			abilityData	= null;
			depth		= int.MaxValue;
			iconObj		= null;
			isLock		= false;
			limitNum	= 0;
			btnPrg		= null;
			atlas		= null;
		}
	};

	/// <summary>
	/// Copy of the settings last passed to InitItem. Because it is a struct, GetSettingInfo returns
	/// a copy, and changes made to that copy do not reach the icon.
	/// </summary>
	private sSettingInfo	m_settingInfo;

	/// <summary>
	/// Worked example for UnitPicture mode: a 120×80 atlas sprite at 0.5 gives 60×40, and the int
	/// cast truncates any fraction.
	/// </summary>
	public	float			m_unitPictureRate = 1.0f;						//!< アビリティ背景の倍率
	void Awake() {
	}
	
	void Update() {
	}
	
	/// <summary>
	/// Returns false when m_iconObj is unset or the type setup fails; the results of the badge
	/// setups are ignored. The badges are reset before the type setup so a reused icon carries
	/// nothing over from its previous ability. The filter is hidden here so that each type only has
	/// to show it. An m_type outside the enum leaves the result false.
	/// </summary>
	public bool InitItem( sSettingInfo info )
	{
		if( m_iconObj == null )		{ return false; }
		
		m_settingInfo.Clear();
		m_settingInfo.Set( info );
		bool	IsRet = false;
		
		InitBaseIcon();
		InitMarker();
		InitAddValueObj();
		
		if( m_filterObj != null )	{ m_filterObj.SetActive(false); }

		
		switch( m_type )
		{
			case eType.abilityList:
				IsRet = InitAbilityListType();
			break;
			
			case eType.characterDetail:
				IsRet = InitCharacterDetailType();
			break;
			
			case eType.abilityEdit:
				IsRet = InitAbilityEditType();
			break;
			
			case eType.deckEdit:
				IsRet = InitDeckEditType();
			break;
			
			case eType.abilitySell:
				IsRet = InitAbilitySellType();
			break;

			case eType.UnitPicture:
				IsRet = InitunitPicture();
			break;

			case eType.GashaItem:
				IsRet = InitGashaItem();
			break;
		}
		return IsRet;
	}
	
	/// <summary>
	/// The ability list and character detail setups are identical: build the icon and keep the
	/// filter hidden.
	/// </summary>
	private bool InitAbilityListType()
	{
		if( !InitAbilityIcon() )	{ return false; }

		if( m_filterObj != null )	{ m_filterObj.SetActive(false); }
		
		return true;
	}
	
	private bool InitCharacterDetailType()
	{
		if( !InitAbilityIcon() )	{ return false; }

		if( m_filterObj != null )	{ m_filterObj.SetActive(false); }
		
		return true;
	}
	
	/// <summary>
	/// For edit slots, any depth other than the int.MaxValue sentinel is applied to the icon, and
	/// depth+1 to the frame so the frame draws above it. A missing sprite component then fails the
	/// setup.
	/// </summary>
	private bool InitAbilityEditType()
	{
		if( !InitAbilityIcon() )	{ return false; }
		
		aeNGUISpriteExtend	abilityComp = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		
		if( m_settingInfo.depth != int.MaxValue )
		{
			if( abilityComp == null )	{ return false; }
			
			abilityComp.depth = m_settingInfo.depth;
			
			if( m_frameObj != null )
			{
				aeNGUISpriteExtend	frameSprite = m_frameObj.GetComponent<aeNGUISpriteExtend>();
				if( frameSprite != null )	{ frameSprite.depth = m_settingInfo.depth + 1; }
			}
		}
		
		if( m_iconObj != null && m_settingInfo.abilityData != null )
		{
			// A locked ability is shown under the filter, and its press and release handlers are
			// cleared, so the icon no longer reacts to them.
			if( m_settingInfo.isLock == true )
			{
				if( m_filterObj != null )	{ m_filterObj.SetActive(true); }
				
				UIEventTrigger	trig = m_iconObj.GetComponent<UIEventTrigger>();
				if( trig != null )
				{
					trig.onPress.Clear();
					trig.onRelease.Clear();
				}
			}else
			if((AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") ||
				 AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd()) ||
				m_settingInfo.abilityData.GetAbilityId() == AppApplicationManager.TUTORIAL_SET_ABILITY_ID){

				// An unlocked ability stays unfiltered once either tutorial check passes, or when
				// it is the tutorial's own ability; otherwise it is shown under the filter.
				if( m_filterObj != null )	{ m_filterObj.SetActive(false); }
			}else{
				if( m_filterObj != null )	{ m_filterObj.SetActive(true); }
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Requires the icon sprite component up front, even for an empty slot, then builds the icon
	/// with the filter hidden.
	/// </summary>
	private bool InitDeckEditType()
	{
		aeNGUISpriteExtend	abilityComp = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if( abilityComp == null )	{ return false; }
		
		if( !InitAbilityIcon() )	{ return false; }
	
		if( m_filterObj != null )	{ m_filterObj.SetActive(false);	}

		return true;
	}
	
	private bool InitAbilitySellType()
	{
		aeNGUISpriteExtend	abilityComp = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if( abilityComp == null )	{ return false; }
		
		// An empty sell slot is shown under the filter. A filled slot is filtered only when it is
		// a favourite, matching the lock badge that InitLockObj shows for favourites.
		if( m_settingInfo.abilityData == null )
		{
			if( m_filterObj != null )	{ m_filterObj.SetActive(true);	}
		}else
		{
			if( !InitAbilityIcon() )	{ return false; }
			
			if( m_filterObj != null )
			{
				if( m_settingInfo.abilityData.IsFavorite() == true )	{ m_filterObj.SetActive(true); }
				else													{ m_filterObj.SetActive(false); }
			}
		}
		
		return true;
	}

	/// <summary>
	/// Unit pictures never show the selection frame after setup.
	/// </summary>
	private bool InitunitPicture()
	{
		if( !InitAbilityIcon() )	{ return false; }
		
		HideSelectFrameObj();
		return true;
	}
	
	/// <summary>
	/// Returns false only when m_iconObj lacks aeNGUISpriteExtend. A null m_iconObj, or a missing
	/// atlas and icon source (which hides the icon), still counts as success.
	/// </summary>
	private bool InitAbilityIcon()
	{
		if( m_iconObj != null )
		{
			aeNGUISpriteExtend	abilityComp = m_iconObj.GetComponent<aeNGUISpriteExtend>();
			if( abilityComp == null )	{ return false; }

			if( m_settingInfo.abilityData != null )
			{
				if( m_settingInfo.atlas != null || m_settingInfo.iconObj != null)
				{
					// An explicitly given atlas takes priority over the UIAtlas found on the given
					// icon object.
					if( m_settingInfo.atlas != null )
					{
						abilityComp.atlas = m_settingInfo.atlas;
					}else
					{
						abilityComp.atlas = aeGameObject.GetComponent<UIAtlas>( m_settingInfo.iconObj );
					}
					
					switch( m_type )
					{
						case eType.UnitPicture:
							abilityComp.spriteName = AppModuleAbilityHelper.GetUnitBGSpriteName( m_settingInfo.abilityData.GetMasterData() );
								
							// The sprite is sized from its atlas size times m_unitPictureRate. If
							// the atlas lacks that sprite, the current width and height are kept.
							UISpriteData	spData = abilityComp.atlas.GetSprite( abilityComp.spriteName );
							if( spData != null )
							{
								abilityComp.width  = (int)( spData.width  * m_unitPictureRate );
								abilityComp.height = (int)( spData.height * m_unitPictureRate );
							}
						break;
						
						default:
							abilityComp.spriteName = AppModuleAbilityHelper.GetIconSpriteName( m_settingInfo.abilityData.GetMasterData() );
						break;
					}

					
				}else
				{
					m_iconObj.SetActive(false);
					return true;													//!< アイコンアトラスが与えらてないが正常終了
				}

				// The filter copies the icon's atlas, sprite and size, so the overlay has exactly
				// the icon's shape.
				SetFilterSprite( m_iconObj );
				
				m_iconObj.SetActive(true);
			}else
			{
				switch( m_type )
				{
					case eType.characterDetail:
					case eType.abilityEdit:

						string[]	split = { "/" };
						string[]	spliteBuf = null;

						// For an empty slot, the shared atlas is loaded only when the current
						// atlas's name differs from the last path segment, so icons already on
						// that atlas are not reloaded.
						if( m_settingInfo.isLock == false )
						{
							spliteBuf = "NGUI/UI/CharacterDetail/ComAbility".Split( split , System.StringSplitOptions.None );
							if( abilityComp.atlas == null || abilityComp.atlas.name.Equals( spliteBuf[spliteBuf.Length - 1] ) == false )
							{
								abilityComp.atlas = aeResource.Load<UIAtlas>( (int)aeResource.eTag.UIAtlas , "NGUI/UI/CharacterDetail/ComAbility" );
							}
							
							abilityComp.spriteName = "uic_avic_empty";
						}else
						{
							spliteBuf = "NGUI/UI/CharacterDetail/ComAbility".Split( split , System.StringSplitOptions.None );
							if( abilityComp.atlas == null || abilityComp.atlas.name.Equals( spliteBuf[spliteBuf.Length - 1] ) == false )
							{
								abilityComp.atlas = aeResource.Load<UIAtlas>( (int)aeResource.eTag.UIAtlas , "NGUI/UI/CharacterDetail/ComAbility" );
							}
							
							// The slot limit picks the locked-slot sprite. Any value other than 2
							// or 3, including 0, falls back to the one-slot sprite.
							switch( m_settingInfo.limitNum )
							{
								default:
								case 1:		//	１枠
									abilityComp.spriteName = "uic_emav_lim1";
								break;
								case 2:		//	２枠
									abilityComp.spriteName = "uic_emav_lim2";
								break;
								case 3:		//	３枠
									abilityComp.spriteName = "uic_emav_lim3";
								break;
							}
						}
					break;
				
					case eType.deckEdit:
						// An empty deck slot always reloads the atlas and uses a fixed 136×136
						// size; a locked one hides the icon instead.
						if( m_settingInfo.isLock == false )
						{
							abilityComp.atlas = aeResource.Load<UIAtlas>( (int)aeResource.eTag.UIAtlas , "NGUI/UI/CharacterDetail/ComAbility" );
							abilityComp.spriteName = "uic_avic_empty";
							abilityComp.width  = 136;
							abilityComp.height = 136;

							m_iconObj.SetActive(true);
						}else
						{
							m_iconObj.SetActive(false);
						}
					break;
					
					// Other types show nothing for an empty slot, although the filter below still
					// copies the hidden icon's sprite.
					default:
						m_iconObj.SetActive(false);
					break;
				}
				
				SetFilterSprite( m_iconObj );
			}
		}
		return true;
	}
	
	/// <summary>
	/// For gasha items the isLock flag drives the new badge. InitNewIcon skips this type, so this
	/// is the only setup that sets the badge for it.
	/// </summary>
	private bool InitGashaItem()
	{
		if( !InitAbilityIcon() )	{ return false; }
		
		if( m_newObj != null )	{ m_newObj.SetActive( m_settingInfo.isLock ); }
		return true;
	}
	
	private bool InitMarker()
	{
		HideMarker();
		return true;
	}
	
	/// <summary>
	/// Returns false only when there is no counter object, and InitItem ignores the result. The
	/// counter shows the ability's add number, using a line-connect label in preference to a number
	/// sprite. A zero or negative number, a missing ability, or neither component being present
	/// hides the counter.
	/// </summary>
	private bool InitAddValueObj()
	{
		if( m_addValue == null )		{ return false; }
		
		if( m_settingInfo.abilityData != null && m_settingInfo.abilityData.GetAddNum() <= 0 )
		{
			m_addValue.SetActive(false);
			return true;											//!< アビリティは与えらてたがアドバリュー０で正常終了
		}
		
		AppLabelLineConnectComponent modeLabel = m_addValue.GetComponent<AppLabelLineConnectComponent>();
		if( modeLabel != null )
		{
			if( m_settingInfo.abilityData != null )
			{
				modeLabel.SetText( m_settingInfo.abilityData.GetAddNum().ToString() );
				m_addValue.SetActive(true);
			}else
			{
				m_addValue.SetActive(false);
			}
		}else
		{
			AppMenuNumberSpriteComponent spComp = m_addValue.GetComponent<AppMenuNumberSpriteComponent>();
			if( spComp != null )
			{
				// As in the label branch, the counter is hidden when no ability is given.
				if( m_settingInfo.abilityData != null )
				{
					spComp.CreateSprite( m_settingInfo.abilityData.GetAddNum() );
					m_addValue.SetActive(true);
				}else
				{
					m_addValue.SetActive(false);
				}
			}else
			{
				m_addValue.SetActive(false);
			}
		}
		
		return true;
	}

	public bool InitBaseIcon()
	{
		InitNewIcon();
		InitLockObj();
	
		return true;
	}
	
	private bool InitNewIcon()
	{
		if( m_newObj != null && m_type != eType.GashaItem )
		{
			// Empty slots show no badge. Favourited abilities clear their "new" state on display,
			// so the badge never reappears for them.
			if( m_settingInfo.abilityData == null )
			{
				m_newObj.SetActive(false);
			}else if( m_settingInfo.abilityData.GetFavFlg() == (int)AppDataConst.eFavFlg.Favorite )
			{
				m_newObj.SetActive(false);
				m_settingInfo.abilityData.DropAbilityNew();
			}else
			{
				m_newObj.SetActive( m_settingInfo.abilityData.IsNewAbility() );
				aeGameObject.SetLocalPosition( m_newObj , new Vector3( 0.0f , -44.0f , 0.0f ) );
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// The lock badge starts hidden. List and edit icons show it when isLock is set, sell icons
	/// show it for favourites, and other types never show it. After that the badge is moved to a
	/// fixed local position.
	/// </summary>
	private bool InitLockObj()
	{
		if( m_lockObj == null )	{ return true; }
		
		m_lockObj.SetActive(false);
		
		switch( m_type )
		{
			case eType.abilityList:
			case eType.abilityEdit:
				if( m_settingInfo.isLock == true )
				{
					m_lockObj.SetActive(true);
				}
			break;
			
			case eType.abilitySell:
				m_lockObj.SetActive( m_settingInfo.abilityData != null && m_settingInfo.abilityData.IsFavorite() );
			break;
		}
		
		aeGameObject.SetLocalPosition( m_lockObj , new Vector3( -76.0f , 16.0f , 0.0f ) );
		
		return true;
	}

	/// <summary>
	/// Hides each direct child of the icon object; the icon object itself stays active.
	/// </summary>
	private void SetChildHide()
	{
		for( int i = 0 ; i < m_iconObj.transform.childCount ; i++ )
		{
			m_iconObj.transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	private void SetFilterSprite( GameObject obj )
	{
		if( obj == null )		{ return; }
		if( m_filterObj == null )	{ return; }
		
		aeNGUISpriteExtend	filterComp = m_filterObj.GetComponent<aeNGUISpriteExtend>();
		aeNGUISpriteExtend	comp = obj.GetComponent<aeNGUISpriteExtend>();
		
		if( comp != null && filterComp != null )
		{
			filterComp.atlas		= comp.atlas;
			filterComp.spriteName	= comp.spriteName;
			filterComp.width		= comp.width;
			filterComp.height		= comp.height;
		}
	}
	
	/// <summary>
	/// A zero result from the tap area falls back to the icon's own size, whether it came from no
	/// object, no matching component or a zero-sized one.
	/// </summary>
	public Vector2 GetSize()
	{
		if( m_iconObj == null )		{ return Vector2.zero; }
	
		// タップエリアが設定されていたら優先する
		Vector2 AreaSize = GetColliderSize( m_colliderObj );
		if( AreaSize == Vector2.zero ){
			AreaSize = GetColliderSize( m_iconObj );
		}
		return AreaSize;
	}
	
	/// <summary>
	/// Checks a 3D box collider first (its depth is dropped), then a 2D box collider, then the
	/// sprite's pixel size, and returns the first one found or zero.
	/// </summary>
	private Vector2 GetColliderSize( GameObject obj ){
		
		if( obj == null )				{ return Vector2.zero; }

		BoxCollider		box	 = obj.GetComponent<BoxCollider>();
		if( box != null )				{ return new Vector2(box.size.x,box.size.y); }
		
		BoxCollider2D	box2 = obj.GetComponent<BoxCollider2D>();
		if( box2 != null )				{	return box2.size; }
		
		
		aeNGUISpriteExtend	sprite = obj.GetComponent<aeNGUISpriteExtend>();
		if( sprite != null )			{ return new Vector2( (float)sprite.width , (float)sprite.height ); }

		return Vector2.zero;
	}
	
	public sSettingInfo GetSettingInfo()
	{
		return m_settingInfo;
	}

	public GameObject GetAbiIconObj()
	{
		return m_iconObj;
	}
	
	/// <summary>
	/// Passes the stored ability (null for an empty slot) and this icon to the callback from the
	/// settings. With no callback, nothing happens.
	/// </summary>
	public void CallClickFunc()
	{ 
		if( m_settingInfo.btnPrg != null )
		{
			m_settingInfo.btnPrg( m_settingInfo.abilityData , this );
		}
	}
	
	public void ShowSelectFrameObj()
	{
		if( m_frameObj != null )	{ m_frameObj.SetActive(true); }
	}
	
	public void HideSelectFrameObj()
	{
		if( m_frameObj != null )	{ m_frameObj.SetActive(false); }
	}
	
	public void ShowFilterObj()
	{
		if( m_filterObj != null )	{ m_filterObj.SetActive(true)	; }
	}
	
	public void HideFilterObj()
	{
		if( m_filterObj != null )	{ m_filterObj.SetActive(false); }
	}
	
	/// <summary>
	/// Reads activeSelf, so the frame counts as active even when one of its parents is inactive.
	/// </summary>
	public bool IsActiveFrame()
	{
		const	bool	activeOn = true;
		
		if( m_frameObj == null )	{ return false;	}
		if( m_frameObj.activeSelf == activeOn )	{ return true; }
		
		return false;
	}
	
	/// <summary>
	/// The marker is shown only if its parent carries AppBatchSettingComponent; otherwise the call
	/// does nothing.
	/// </summary>
	public void ShowMarker( int num )
	{
		if( m_markerParentObj != null )
		{
			AppBatchSettingComponent batchComponent = m_markerParentObj.GetComponent<AppBatchSettingComponent>();
			if( batchComponent == null )	{ return; }
			
			m_markerParentObj.SetActive(true);
			batchComponent.SetCount( num );
		}
	}
	
	public void HideMarker()
	{
		if( m_markerParentObj != null )		{ m_markerParentObj.SetActive(false); }
	}
	
	/// <summary>
	/// Returns the marker count while the marker is shown, and -1 otherwise. Since InitItem hides
	/// the marker, a re-initialised icon reports -1 until ShowMarker runs again.
	/// </summary>
	public int GetMarkerIndex()
	{
		if( m_markerParentObj != null )
		{
			if( m_markerParentObj.activeSelf == true )
			{
				AppBatchSettingComponent batchComponent = m_markerParentObj.GetComponent<AppBatchSettingComponent>();
				if( batchComponent == null )	{ return -1; }
				
				return batchComponent.GetCount();
			}
		}
		
		return -1;
	}
}
