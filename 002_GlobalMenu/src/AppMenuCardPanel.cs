/*
 * Builds a card display for either a unit or an ability from a settings struct. InitItem stores
 * the settings, then runs scale-rate, frame, icon, rarity and parameter setup in that fixed order,
 * and stops at the first step that returns false. Last, it can register the frame with the button
 * event manager. The frame's authored size compared with the requested picture size gives a scale
 * rate, which later positions the rarity badge. After setup, callers use OnSelButton to test
 * button hits, and can toggle a skill panel or a zoomed picture layout.
 */
using UnityEngine;

public class AppMenuCardPanel : aeMonoBehaviourBaseExtend
{
	public enum eCardType 
	{
		Unit,
		Ability,
	};

	public enum eParameterType 
	{
		Detail,
		DetailAdd,
	};

	/// <summary>
	/// Input for InitItem. Only the data field that matches m_cardType is read, and btnGpPri and
	/// btnPri matter only when isBtnEvent is true.
	/// </summary>
	public struct sSettingInfo 
	{
		public AppUnitUserData unitData;
		public AppAbilityUserData abilityData;
		public Vector2 pictureSize;
		public Vector2 raritySize;
		public eParameterType parameterType;
		public GameObject iconObj;
		public bool isBtnEvent;
		public int btnGpPri;
		public int btnPri;
	};

	/// <summary>
	/// Selects which branch InitItem, InitFrame, InitRarity, InitParameter and SetSkillPanelActive
	/// take; this class never changes it.
	/// </summary>
	public eCardType m_cardType;
	[SerializeField]
	private GameObject m_picturePanelObj;

	[SerializeField]
	private GameObject m_framePanelObj;
	[SerializeField]
	private GameObject m_frameObj;
	[SerializeField]
	private GameObject m_frameEdgePanelObj;
	[SerializeField]
	private GameObject m_frameEdgeObj;

	[SerializeField]
	private GameObject m_mainPanelObj;
	[SerializeField]
	private AppMenuUnitFaceIcon m_faceIcon;
	[SerializeField]
	private AppMenuAbilityIcon m_abilityIcon;

	[SerializeField]
	private GameObject m_rarityPanelObj;
	[SerializeField]
	private aeNGUISpriteExtend m_rarity;


	[SerializeField]
	private GameObject m_parameterPanelObj;
	[SerializeField]
	private AppMenuUnitParameterComponent[] m_parameterList;

	/// <summary>
	/// Local position and scale applied to the picture panel by SetPicturePanelZoom(true); the
	/// defaults captured in Awake restore it.
	/// </summary>
	[SerializeField]
	private Vector3 PICTURE_ZOOM_POSITION;
	[SerializeField]
	private Vector3 PICTURE_ZOOM_SCALE;
	private sSettingInfo m_settingInfo;

	private Transform m_rarityPanelBaseTrans;
	/// <summary>
	/// Picture size divided by the frame sprite's size before InitFrame resizes it; set by InitRate
	/// and used by InitRarity to move the rarity panel.
	/// </summary>
	private Vector2 m_rate;
	private Vector3 m_picture_default_pos;
	private Vector3 m_picture_default_scale;

	/// <summary>
	/// Captures the picture panel's starting transform so that SetPicturePanelZoom(false) can
	/// return to it.
	/// </summary>
	private void Awake()
	{
		if(m_rarityPanelObj != null)
		{
			m_rarityPanelBaseTrans = m_rarityPanelObj.transform;
		}

		if(m_picturePanelObj != null)
		{
			m_picture_default_pos = m_picturePanelObj.transform.localPosition;
			m_picture_default_scale = m_picturePanelObj.transform.localScale;
		}
	}

	private void Update () 
	{
	
	}

	/// <summary>
	/// Stores info before any check, so a card that fails setup still keeps it. The picture size
	/// must be positive on both axes. Returns false at the first failing step, and steps that
	/// already ran stay applied.
	/// </summary>
	public bool InitItem(sSettingInfo info)
	{
		m_settingInfo = info;

		if(m_picturePanelObj == null)
		{
			return false;
		}

		if(m_settingInfo.pictureSize.x <= 0)
		{
			return false;
		}

		if(m_settingInfo.pictureSize.y <= 0)
		{
			return false;
		}

		// InitRate must run before InitFrame, because InitFrame sets the frame sprite to
		// pictureSize, after which the rate would always be 1.
		if(!InitRate())
		{
			return false;
		}


		switch(m_cardType)
		{
		case eCardType.Unit:

			if(m_settingInfo.unitData == null)
			{
				return false;
			}

			if(!InitFrame())
			{
				return false;
			}

			if(!InitUnit())
			{
				return false;
			}

			if(!InitRarity())
			{
				return false;
			}

			if(!InitParameter())
			{
				return false;
			}
			break;

		case eCardType.Ability:

			if(m_settingInfo.abilityData == null)
			{
				return false;
			}

			if(!InitFrame())
			{
				return false;
			}

			if(!InitAbility())
			{
				return false;
			}

			if(!InitRarity())
			{
				return false;
			}

			if(!InitParameter())
			{
				return false;
			}
			break;

		}

		// Runs for both card types after content setup; when isBtnEvent is false it succeeds
		// without touching the button manager.
		if(!InitButtonEvent())
		{
			return false;
		}

		return true;
	}

	private bool InitRate()
	{
		if(m_frameObj == null)
		{
			return false;
		}
		
		aeNGUISpriteExtend aeSprite = m_frameObj.GetComponent<aeNGUISpriteExtend>();
		if(aeSprite == null)
		{
			return false;
		}

		// For example, a frame authored at 200x300 with a pictureSize of 100x150 gives a rate of
		// (0.5, 0.5).
		m_rate.x = m_settingInfo.pictureSize.x / aeSprite.width;
		m_rate.y = m_settingInfo.pictureSize.y / aeSprite.height;

		return true;
	}

	/// <summary>
	/// Loads the frame atlas for the card type and takes both frame and edge sprite names from the
	/// master data. Fails if the atlas lacks the chosen frame sprite.
	/// </summary>
	private bool InitFrame()
	{
		if(m_frameObj == null)
		{
			return false;
		}

		aeNGUISpriteExtend aeSprite = m_frameObj.GetComponent<aeNGUISpriteExtend>();
		if(aeSprite == null)
		{
			return false;
		}

		if(m_frameEdgeObj == null)
		{
			return false;
		}
		
		aeNGUISpriteExtend aeSpriteEdge = m_frameEdgeObj.GetComponent<aeNGUISpriteExtend>();
		if(aeSpriteEdge == null)
		{
			return false;
		}

		switch(m_cardType)
		{
		case eCardType.Unit:
			aeSprite.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas,"NGUI/UI/CardFrame/CardFremeCharacter");
			aeSprite.spriteName = AppModuleUnitHelper.GetFrameSpriteName(m_settingInfo.unitData.GetMasterData());
			aeSpriteEdge.spriteName = AppModuleUnitHelper.GetFrontFrameSpriteName(m_settingInfo.unitData.GetMasterData());
			m_frameEdgeObj.SetActive(true);
			break;
		case eCardType.Ability:
			aeSprite.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas,"NGUI/UI/CardFrame/CardFremeAbility");
			aeSprite.spriteName = AppModuleAbilityHelper.GetFrameSpriteName(m_settingInfo.abilityData.GetMasterData());
			aeSpriteEdge.spriteName = AppModuleAbilityHelper.GetFrontFrameSpriteName(m_settingInfo.abilityData.GetMasterData());
			m_frameEdgeObj.SetActive(true);
			break;

		}

		UISpriteData spriteData = aeSprite.atlas.GetSprite(aeSprite.spriteName);
		if(spriteData == null)
		{
			return false;
		}

		// Casting truncates, so a picture size of 99.7 gives a width of 99.
		aeSprite.width =(int) m_settingInfo.pictureSize.x;
		aeSprite.height = (int)m_settingInfo.pictureSize.y;

		aeSpriteEdge.width =(int) m_settingInfo.pictureSize.x;
		aeSpriteEdge.height = (int)m_settingInfo.pictureSize.y;

		// Keeping the collider the same size as the frame keeps the touch area matched to the
		// visible card; a frame without a collider is still accepted.
		BoxCollider collider = m_frameObj.GetComponent<BoxCollider>();
		if(collider != null)
		{
			collider.size = new Vector3(aeSprite.width,aeSprite.height,0);
		}
	
		return true;
	}

	/// <summary>
	/// Hands the unit and the current user data to the face icon, then stretches its face sprite to
	/// the picture size so that it fills the frame.
	/// </summary>
	private bool InitUnit()
	{
		if(m_faceIcon == null)
		{
			return false;
		}

		AppMenuUnitFaceIcon.sSettingInfo info = new AppMenuUnitFaceIcon.sSettingInfo();

		info.unitInfo.playerData = AppApplicationManager.GetUserDataInstance();
		info.unitInfo.unitData = m_settingInfo.unitData;
		info.iconObj = m_settingInfo.iconObj;

		if(!m_faceIcon.InitItem(info))
		{
			return false;
		}

		GameObject faceObj = m_faceIcon.GetFaceIcon();
		if(faceObj == null)
		{
			return false;
		}

		aeNGUISpriteExtend aeSprite = faceObj.GetComponent<aeNGUISpriteExtend>();
		if(aeSprite == null)
		{
			return false;
		}

		aeSprite.width =(int) m_settingInfo.pictureSize.x;
		aeSprite.height = (int)m_settingInfo.pictureSize.y;

		return true;
	}

	/// <summary>
	/// Same pattern as InitUnit, for abilities: the icon is initialised from the ability data, then
	/// its sprite is sized to the picture size.
	/// </summary>
	private bool InitAbility()
	{
		if(m_abilityIcon == null)
		{
			return false;
		}
		
		AppMenuAbilityIcon.sSettingInfo info = new AppMenuAbilityIcon.sSettingInfo();
		
		info.abilityData = m_settingInfo.abilityData;
		info.iconObj = m_settingInfo.iconObj;

		if(!m_abilityIcon.InitItem(info))
		{
			return false;
		}
		
		GameObject faceObj = m_abilityIcon.GetAbiIconObj();
		if(faceObj == null)
		{
			return false;
		}
		
		aeNGUISpriteExtend aeSprite = faceObj.GetComponent<aeNGUISpriteExtend>();
		if(aeSprite == null)
		{
			return false;
		}
		
		aeSprite.width =(int) m_settingInfo.pictureSize.x;
		aeSprite.height = (int)m_settingInfo.pictureSize.y;

		return true;
	}

	private bool InitRarity()
	{
		if(m_rarityPanelObj == null)
		{
			return false;
		}
		
		if(m_rarity == null)
		{
			return false;
		}
		
		aeNGUISpriteExtend aeSprite = m_rarity.GetComponent<aeNGUISpriteExtend>();
		if(aeSprite == null)
		{
			return false;
		}
		
		// Unit and ability rarity sprites come from different atlases; the chosen sprite name must
		// exist there or the step fails.
		switch(m_cardType)
		{
		case eCardType.Unit:
			aeSprite.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas,"NGUI/UI/CardFrame/CardFremeCharacter2");
			aeSprite.spriteName = AppModuleUnitHelper.GetRaritySpriteName(m_settingInfo.unitData.GetMasterData());
			break;
		case eCardType.Ability:
			aeSprite.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas,"NGUI/UI/CardFrame/CardFremeAbility");
			aeSprite.spriteName = AppModuleAbilityHelper.GetRaritySpriteName(m_settingInfo.abilityData.GetMasterData());
			break;
			
		}
		
		UISpriteData spriteData = aeSprite.atlas.GetSprite(aeSprite.spriteName);
		if(spriteData == null)
		{
			return false;
		}
		
		aeSprite.width =(int) m_settingInfo.raritySize.x;
		aeSprite.height = (int)m_settingInfo.raritySize.y;

		// Scales only x and y by m_rate, so the badge keeps its relative place on a resized card.
		// For example, (80, -120, 5) with a rate of (0.5, 0.5) becomes (40, -60, 5).
		m_rarityPanelObj.transform.localPosition = new Vector3(m_rarityPanelBaseTrans.localPosition.x * m_rate.x,
		                                                 m_rarityPanelBaseTrans.localPosition.y * m_rate.y,
		                                                 m_rarityPanelBaseTrans.localPosition.z);

		return true;
	}

	/// <summary>
	/// parameterType doubles as an index into m_parameterList, so the list needs more entries than
	/// that value: Detail needs at least 1 entry, DetailAdd at least 2.
	/// </summary>
	private bool InitParameter()
	{
		if(m_parameterList == null)
		{
			return false;
		}

		if(m_parameterList.Length <= (int)m_settingInfo.parameterType)
		{
			return false;
		}

		// Hides every entry first so that only the chosen one is shown; if the chosen one fails to
		// initialise, all of them stay hidden.
		for(int ii=0; ii<m_parameterList.Length; ii++)
		{
			if(m_parameterList[ii] == null)
			{
				continue;
			}

			m_parameterList[ii].gameObject.SetActive(false);
		}


		AppMenuUnitParameterComponent.sSettingInfo info = new AppMenuUnitParameterComponent.sSettingInfo();

		AppMenuUnitParameterComponent component = m_parameterList[(int)m_settingInfo.parameterType];
		if(component == null)
		{
			return false;
		}

		// The display mode is set on the component before its InitItem runs, and only the part of
		// info that matches the card type is filled.
		switch(m_cardType)
		{
		case eCardType.Unit:

			component.m_parameterType = AppMenuUnitParameterComponent.eParameterType.UnitNameAddNew;
			info.unitInfo.playerData = AppApplicationManager.GetUserDataInstance();
			info.unitInfo.unitData = m_settingInfo.unitData;

			break;
		case eCardType.Ability:

			component.m_parameterType = AppMenuUnitParameterComponent.eParameterType.AbilityNameAddNew;
			info.abilityInfo.abilityData = m_settingInfo.abilityData;
		
			break;
		}

		if(!component.InitItem(info))
		{
			return false;
		}
		component.gameObject.SetActive(true);
		return true;
	}

	/// <summary>
	/// Registration is skipped when the frame is already registered in the group, so calling
	/// InitItem again does not add it twice. A group that is not registered fails the whole
	/// InitItem.
	/// </summary>
	private bool InitButtonEvent()
	{
		if(m_settingInfo.isBtnEvent == false)
		{
			return true;
		}
		
		// グループ番号が無い場合は帰る
		if(AppButtonEventManager.Instance().IsRegistGroupPri(m_settingInfo.btnGpPri) == false)
		{
			return false;
		}

		// 設定されていない場合は設定する
		if(AppButtonEventManager.Instance().IsRegistButton(m_settingInfo.btnGpPri,m_frameObj) == false)
		{
			AppButtonEventManager.Instance().RegistButton(
				m_settingInfo.btnGpPri,
				m_settingInfo.btnPri,
				m_frameObj
				);
		}
		
		return true;
	}

	/// <summary>
	/// True when button is this card's frame object, the same object that InitButtonEvent
	/// registers.
	/// </summary>
	public  bool OnSelButton(GameObject button)
	{
		if(m_frameObj == null)
		{
			return false;
		}

		return m_frameObj.Equals(button);
	}

	/// <summary>
	/// Only ability cards pass the flag on; unit cards ignore it. Uses the same parameterType index
	/// as InitParameter.
	/// </summary>
	public void SetSkillPanelActive(bool active)
	{
		AppMenuUnitParameterComponent component = m_parameterList[(int)m_settingInfo.parameterType];
		if(component == null)
		{
			return;
		}
		
		switch(m_cardType)
		{
		case eCardType.Unit:
			break;
		case eCardType.Ability:
			component.SetSkillPanelActive(active);
			
			break;
		}
	}

	/// <summary>
	/// Nothing happens when there is no picture panel.
	/// </summary>
	public void SetPicturePanelZoom(bool is_zoom)
	{
		if(m_picturePanelObj != null)
		{
			if(is_zoom)
			{
				aeGameObject.SetLocalPosition(m_picturePanelObj,PICTURE_ZOOM_POSITION);
				aeGameObject.SetLocalScale(m_picturePanelObj,PICTURE_ZOOM_SCALE);
			}
			else
			{
				aeGameObject.SetLocalPosition(m_picturePanelObj,m_picture_default_pos);
				aeGameObject.SetLocalScale(m_picturePanelObj,m_picture_default_scale);
			}
		}
	}
}
