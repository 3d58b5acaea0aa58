/*
 * Sets up one menu item icon from a copied settings record. InitItem stores the record and then
 * branches on the icon type. For LimitBreak it assigns the sprite atlas and sprite name from the
 * item's master data and, when item data is present, fills the count label. For All it does no
 * setup and reports success. Callers can then read back the icon object, the stored item data, and
 * a size taken from a collider or sprite.
 */
using UnityEngine;

public class AppMenuItemIcon : aeMonoBehaviourBaseExtend
{
	public AppMenuItemIcon.eIconType m_iconType;

	public GameObject m_colObj;

	public GameObject m_iconObj;

	public GameObject m_filterObj;

	public GameObject m_itemNumText;

	private AppMenuItemIcon.sSettingInfo m_settingInfo;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Returns false for any icon type that is neither LimitBreak nor All. The settings are copied
	/// before this branch, so GetItemInfo reflects them even then.
	/// </summary>
	public bool InitItem(AppMenuItemIcon.sSettingInfo info)
	{
		bool result = false;
		this.m_settingInfo.Set(info);
		AppMenuItemIcon.eIconType iconType = this.m_iconType;
		if (iconType != AppMenuItemIcon.eIconType.LimitBreak)
		{
			if (iconType == AppMenuItemIcon.eIconType.All)
			{
				result = this.InitAll();
			}
		}
		else
		{
			result = this.InitLimitBreakIcon();
		}
		return result;
	}

	private bool InitLimitBreakIcon()
	{
		if (!this.InitIcon())
		{
			return false;
		}
		if (this.m_settingInfo.itemData != null)
		{
			this.InitItemNumText();
		}
		else
		{
			this.SetHide(false);
		}
		return true;
	}

	private bool InitAll()
	{
		return true;
	}

	private bool InitIcon()
	{
		// When m_iconObj is unset, this step is skipped and the method still returns true. False
		// only means the object lacks the sprite component.
		if (this.m_iconObj != null)
		{
			aeNGUISpriteExtend component = this.m_iconObj.GetComponent<aeNGUISpriteExtend>();
			if (component == null)
			{
				return false;
			}
			component.atlas = aeResource.Load<UIAtlas>(8, AppModuleItemHelper.GetAtlasName(this.m_settingInfo.itemData.GetMasterData()));
			component.spriteName = AppModuleItemHelper.GetSpriteName(this.m_settingInfo.itemData.GetMasterData());
		}
		return true;
	}

	private bool InitFilter()
	{
		return true;
	}

	private bool InitItemNumText()
	{
		if (this.m_itemNumText != null)
		{
			aeNGUILabelExtend component = this.m_itemNumText.GetComponent<aeNGUILabelExtend>();
			if (component == null)
			{
				return false;
			}
			// The label shows localized message 210 followed by the item count, so a count of 3 is
			// appended as "3". SetDimensions runs after the text is set, so the label is sized
			// from the new text.
			component.text = AppLocalize.GetInstance().GetMsg(210) + this.m_settingInfo.itemData.GetItemNum().ToString();
			component.SetDimensions();
			this.m_itemNumText.SetActive(true);
		}
		return true;
	}

	/// <summary>
	/// Deactivates the icon object only when isIcon is true and the object exists. A false argument
	/// leaves everything as it is.
	/// </summary>
	private void SetHide(bool isIcon)
	{
		if (isIcon && this.m_iconObj != null)
		{
			this.m_iconObj.SetActive(false);
		}
	}

	public GameObject GetIcon()
	{
		return this.m_iconObj;
	}

	public AppItemUserData GetItemInfo()
	{
		return this.m_settingInfo.itemData;
	}

	/// <summary>
	/// Prefers the collider object's size. A zero result, including an unset m_colObj, falls back
	/// to the icon object: with no collider object and a 64 by 64 sprite on the icon, the result is
	/// (64, 64).
	/// </summary>
	public Vector2 GetIconSize()
	{
		Vector2 colSize = this.GetColSize(this.m_colObj);
		if (colSize == Vector2.zero)
		{
			colSize = this.GetColSize(this.m_iconObj);
		}
		return colSize;
	}

	/// <summary>
	/// Checks a 3D box collider, then a 2D box collider, then the sprite's pixel width and height,
	/// and returns the first one found. A 3D size loses its z part when converted to Vector2.
	/// </summary>
	private Vector2 GetColSize(GameObject obj)
	{
		if (obj == null)
		{
			return Vector2.zero;
		}
		BoxCollider component = obj.GetComponent<BoxCollider>();
		if (component != null)
		{
			return component.size;
		}
		BoxCollider2D boxCollider2D = obj.GetComponent<BoxCollider2D>();
		if (boxCollider2D != null)
		{
			return boxCollider2D.size;
		}
		aeNGUISpriteExtend sprite = obj.GetComponent<aeNGUISpriteExtend>();
		if (sprite != null)
		{
			return new Vector2((float)sprite.width, (float)sprite.height);
		}
		return Vector2.zero;
	}

	public enum eIconType
	{
		LimitBreak,
		All = 100
	}

	public struct sSettingInfo
	{
		public void Set(AppMenuItemIcon.sSettingInfo info)
		{
			this.itemData = info.itemData;
			this.playerData = info.playerData;
			this.iconObj = info.iconObj;
		}

		public AppItemUserData itemData;

		public AppUserData playerData;

		public GameObject iconObj;
	}
}
