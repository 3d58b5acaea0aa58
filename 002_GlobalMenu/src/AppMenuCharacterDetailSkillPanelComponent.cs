/*
 * Fills one skill row with a title, an optional add-count number, a description and, for non-Main
 * skills, an ability icon. InitItem copies the settings, then runs the title, description and icon
 * steps in that order and stops at the first one that fails. The same object can be filled again
 * with other data, so the description label's size is captured once and restored on every fill.
 * GetSize reports the row size from the base panel's collider. RegistButtonEvent and
 * DeleteButtonEvent add and remove the icon and the panel as buttons in a given group.
 */
using UnityEngine;

public class AppMenuCharacterDetailSkillPanelComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public enum eSkillType
	{
		Main,
		Support
	}

	/// <summary>
	/// Per-row data: a null data marks an empty slot, and isLock with limitNum is passed on to the
	/// ability icon for locked slots.
	/// </summary>
	public struct sSettingInfo
	{
		public AppMenuCharacterDetailSkillPanelComponent.eSkillType type;

		public AppSkillUserData data;

		public bool isInvisibleSkillAdd;

		public AppStateInfo.stAbilityInfo abilityInfo;

		public bool isLock;

		public int limitNum;

		public void Set(AppMenuCharacterDetailSkillPanelComponent.sSettingInfo info)
		{
			this.type = info.type;
			this.data = info.data;
			this.isInvisibleSkillAdd = info.isInvisibleSkillAdd;
			this.abilityInfo = info.abilityInfo;
			this.isLock = info.isLock;
			this.limitNum = info.limitNum;
		}

		public void Clear()
		{
			this.type = AppMenuCharacterDetailSkillPanelComponent.eSkillType.Main;
			this.data = null;
			this.isInvisibleSkillAdd = false;
			this.abilityInfo.Clear();
			this.isLock = false;
			this.limitNum = 0;
		}
	}

	public enum eButtonID
	{
		Icon,
		Panel,
		Max
	}

	[SerializeField]
	private GameObject m_rootPanelObj;

	[SerializeField]
	private GameObject m_basePanelObj;

	[SerializeField]
	private GameObject m_detailPanelObj;

	[SerializeField]
	private GameObject m_skillTypeObj;

	[SerializeField]
	private GameObject m_skillTitleTextObj;

	[SerializeField]
	private GameObject m_skillAddObj;

	[SerializeField]
	private GameObject m_detailTextObj;

	[SerializeField]
	private AppMenuAbilityIcon m_abilityIcon;

	private AppMenuCharacterDetailSkillPanelComponent.sSettingInfo m_settingInfo;

	/// <summary>
	/// Negative float max is a marker meaning the description label has not been measured yet.
	/// </summary>
	private Vector2 m_skill_label_size = new Vector2(-3.40282347E+38f, -3.40282347E+38f);

	private void Start()
	{
	}

	private void Update()
	{
	}

	public bool InitItem(AppMenuCharacterDetailSkillPanelComponent.sSettingInfo info)
	{
		if (this.m_rootPanelObj == null)
		{
			return false;
		}
		this.m_settingInfo.Set(info);
		// Only a filled slot switches on the detail panel; both branches then run the same three
		// steps.
		if (this.m_settingInfo.data != null)
		{
			this.m_rootPanelObj.SetActive(true);
			this.m_detailPanelObj.SetActive(true);
			if (!this.InitSkillTitle())
			{
				return false;
			}
			if (!this.InitDetailText())
			{
				return false;
			}
			if (!this.InitAbilityIcon())
			{
				return false;
			}
		}
		else
		{
			this.m_rootPanelObj.SetActive(true);
			if (!this.InitSkillTitle())
			{
				return false;
			}
			if (!this.InitDetailText())
			{
				return false;
			}
			if (!this.InitAbilityIcon())
			{
				return false;
			}
		}
		return true;
	}

	private bool InitSkillType()
	{
		if (this.m_skillTypeObj == null)
		{
			return false;
		}
		aeNGUISpriteExtend component = this.m_skillTypeObj.GetComponent<aeNGUISpriteExtend>();
		if (component == null)
		{
			return false;
		}
		// Main gets one badge sprite, and every other type gets the other.
		if (this.m_settingInfo.type == AppMenuCharacterDetailSkillPanelComponent.eSkillType.Main)
		{
			component.spriteName = "ufr_dama";
		}
		else
		{
			component.spriteName = "ufr_dasp";
		}
		return true;
	}

	private bool InitSkillTitle()
	{
		if (this.m_skillTitleTextObj == null)
		{
			return false;
		}
		if (this.m_skillAddObj == null)
		{
			return false;
		}
		aeNGUILabelExtend component = this.m_skillTitleTextObj.GetComponent<aeNGUILabelExtend>();
		if (component == null)
		{
			return false;
		}
		if (this.m_settingInfo.data != null)
		{
			component.text = this.m_settingInfo.data.GetName();
			// printedSize is read right after the text is set, so it reflects the new name.
			Vector2 vector = component.printedSize;
			if (!this.m_settingInfo.isInvisibleSkillAdd)
			{
				if (this.m_settingInfo.data.GetAddNum() > 0)
				{
					Vector3 localPosition = this.m_skillTitleTextObj.transform.localPosition;
					// The add-count sits 50 units right of the title's end. A title at x 100
					// printing 200 wide puts it at x 350.
					localPosition.x += vector.x + 50f;
					this.m_skillAddObj.transform.localPosition = localPosition;
					AppMenuNumberSpriteComponent appMenuNumberSpriteComponent = this.m_skillAddObj.GetComponent<AppMenuNumberSpriteComponent>();
					appMenuNumberSpriteComponent.CreateSprite(this.m_settingInfo.data.GetAddNum());
					this.m_skillAddObj.SetActive(true);
				}
				else
				{
					this.m_skillAddObj.SetActive(false);
				}
			}
			else
			{
				this.m_skillAddObj.SetActive(false);
			}
		}
		else
		{
			// An empty slot shows a localized message by id and never shows the add-count.
			component.text = AppLocalize.GetInstance().GetMsg(0x17);
			this.m_skillAddObj.SetActive(false);
		}
		return true;
	}

	private bool InitDetailText()
	{
		if (this.m_detailTextObj == null)
		{
			return false;
		}
		aeNGUILabelExtend component = this.m_detailTextObj.GetComponent<aeNGUILabelExtend>();
		if (component == null)
		{
			return false;
		}
		// The size is captured on the first fill only. Each fill then restores the label to that
		// size, so a size change made during an earlier fill does not carry over when the panel is
		// reused.
		if (this.m_skill_label_size.x == -3.40282347E+38f)
		{
			this.m_skill_label_size = new Vector2
			{
				x = (float)component.width,
				y = (float)component.height
			};
		}
		component.width = (int)this.m_skill_label_size.x;
		component.height = (int)this.m_skill_label_size.y;
		if (this.m_settingInfo.data != null)
		{
			AppModuleTextAdjustHelper textAdjust = this.m_detailTextObj.GetComponent<AppModuleTextAdjustHelper>();
			if (textAdjust == null)
			{
				return false;
			}
			// The text-adjust helper is required for a filled slot; without it the fill fails.
			component.text = textAdjust.TextAdjust(component, AppModuleSkillHelper.GetDescription(this.m_settingInfo.data));
		}
		else
		{
			component.text = string.Empty;
		}
		return true;
	}

	private bool InitAbilityIcon()
	{
		// Main rows hide the icon and still succeed; any other type needs the icon reference.
		if (this.m_settingInfo.type == AppMenuCharacterDetailSkillPanelComponent.eSkillType.Main)
		{
			if (this.m_abilityIcon != null)
			{
				this.m_abilityIcon.SetActive(false);
			}
			return true;
		}
		if (this.m_abilityIcon == null)
		{
			return false;
		}
		AppMenuAbilityIcon.sSettingInfo settingInfo = default(AppMenuAbilityIcon.sSettingInfo);
		settingInfo.depth = 1;
		settingInfo.abilityData = this.m_settingInfo.abilityInfo.abilityData;
		// The as cast gives null when the loaded asset is not a GameObject.
		settingInfo.iconObj = (this.m_settingInfo.abilityInfo.assetsInfo.data as GameObject);
		settingInfo.isLock = this.m_settingInfo.isLock;
		settingInfo.limitNum = this.m_settingInfo.limitNum;
		return this.m_abilityIcon.InitItem(settingInfo);
	}

	public Vector2 GetSize()
	{
		if (this.m_basePanelObj == null)
		{
			return Vector2.zero;
		}
		BoxCollider component = this.m_basePanelObj.GetComponent<BoxCollider>();
		if (component == null)
		{
			return Vector2.zero;
		}
		// The collider size is a Vector3 and its z is dropped in the conversion to Vector2.
		return component.size;
	}

	public bool RegistButtonEvent(int gpPri, int pri)
	{
		if (this.m_abilityIcon != null)
		{
			// The icon takes pri and the panel takes pri + 1. The method returns true even if
			// neither object is set.
			AppButtonEventManager.Instance().RegistButton(gpPri, pri, this.m_abilityIcon.gameObject);
		}
		if (this.m_basePanelObj != null)
		{
			AppButtonEventManager.Instance().RegistButton(gpPri, pri + 1, this.m_basePanelObj);
		}
		return true;
	}

	public void DeleteButtonEvent(int gpPri)
	{
		// Removes the same two objects from the group, passing the objects rather than their
		// priorities.
		if (this.m_abilityIcon != null)
		{
			AppButtonEventManager.Instance().DeleteButton(gpPri, this.m_abilityIcon.gameObject);
		}
		if (this.m_basePanelObj != null)
		{
			AppButtonEventManager.Instance().DeleteButton(gpPri, this.m_basePanelObj);
		}
	}
}
