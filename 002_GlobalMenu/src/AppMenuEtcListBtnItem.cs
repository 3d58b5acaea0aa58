/*
 * Holds one list button's index and label text and reports its size for layout. InitItem copies
 * the setting, writes the text into label 0 and runs SetDimensions on that label. GetIndex returns
 * the stored index to click handlers.
 */
using UnityEngine;

public class AppMenuEtcListBtnItem : aeMonoBehaviourBase
{
	[SerializeField]
	private AppButtonStyleComponent BUTTON;

	private sSettingInfo m_setting_info;

	public void InitItem(sSettingInfo data)
	{
		this.m_setting_info.Set(data);
		this.BUTTON.SetLabelText(0, this.m_setting_info.strList);
		this.BUTTON.GetLabel(0).SetDimensions();
	}

	public int GetIndex()
	{
		return this.m_setting_info.btnIndex;
	}

	public Vector2 GetSize()
	{
		if (this.BUTTON == null)
		{
			return Vector2.zero;
		}
		BoxCollider component = this.BUTTON.GetSprite(0).GetComponent<BoxCollider>();
		if (component != null)
		{
			return component.size;
		}
		BoxCollider2D boxCollider2D = this.BUTTON.GetSprite(0).GetComponent<BoxCollider2D>();
		if (boxCollider2D != null)
		{
			return boxCollider2D.size;
		}
		aeNGUISpriteExtend sprite = this.BUTTON.GetSprite(0).GetComponent<aeNGUISpriteExtend>();
		if (sprite != null)
		{
			return new Vector2((float)sprite.width, (float)sprite.height);
		}
		return Vector2.zero;
	}

	public struct sSettingInfo
	{
		public int btnIndex;

		public string strList;

		public void Set(AppMenuEtcListBtnItem.sSettingInfo info)
		{
			this.btnIndex = info.btnIndex;
			this.strList = info.strList;
		}
	}

	public enum eBtnType
	{
		Sprite,
		Text
	}
}
