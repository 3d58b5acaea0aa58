/*
 * Fills one list item for a piece: an icon sprite chosen by id from the given atlas, a name label
 * made of a localized message plus a letter taken from the id, and a life number whose sprite set
 * depends on whether life is above zero. GetSize and GetColliderObj expose the panel sprite's size
 * and object.
 */
using System.Text;
using UnityEngine;

public class AppMenuPvpBtlPieceListItemComponent : aeMonoBehaviourBaseExtend
{
	public struct sSettingInfo
	{
		public int id;

		public AppPieceUserData data;

		public GameObject atlas;

		public string name;

		public void Set(AppMenuPvpBtlPieceListItemComponent.sSettingInfo info)
		{
			this.id = info.id;
			this.data = info.data;
			this.atlas = info.atlas;
			this.name = info.name;
		}
	}

	[SerializeField]
	private GameObject m_pieceIconObj;

	[SerializeField]
	private GameObject m_pieceNameTextObj;

	[SerializeField]
	private AppMenuNumberSpriteComponent m_pieceLifeNumCom;

	[SerializeField]
	private aeNGUISpriteExtend m_panelSpCom;

	private AppMenuPvpBtlPieceListItemComponent.sSettingInfo m_settingInfo;

	/// <summary>
	/// Setup stops at the first step that fails and logs one warning; the later steps are skipped.
	/// </summary>
	public void InitItem(AppMenuPvpBtlPieceListItemComponent.sSettingInfo info)
	{
		this.m_settingInfo.Set(info);
		if (this.InitIconObj())
		{
			if (this.InitPieceName())
			{
				if (this.InitPieceLife())
				{
					return;
				}
			}
		}
		aeDebug.Warning(new object[]
		{
			"ピースパネル作成失敗"
		});
	}

	private bool InitIconObj()
	{
		if (this.m_pieceIconObj == null)
		{
			return false;
		}
		if (this.m_settingInfo.atlas == null)
		{
			return false;
		}
		aeNGUISpriteExtend component = this.m_pieceIconObj.GetComponent<aeNGUISpriteExtend>();
		if (component == null)
		{
			return false;
		}
		component.atlas = this.m_settingInfo.atlas.GetComponent<UIAtlas>();
		component.spriteName = AppModulePieceHelper.GetSpriteName(this.m_settingInfo.id);
		return true;
	}

	private bool InitPieceName()
	{
		if (this.m_pieceNameTextObj == null)
		{
			return false;
		}
		// name must be non-empty, though the label text below is built from the message and the
		// id.
		if (this.m_settingInfo.name == null || this.m_settingInfo.name == string.Empty)
		{
			return false;
		}
		aeNGUILabelExtend component = this.m_pieceNameTextObj.GetComponent<aeNGUILabelExtend>();
		if (component == null)
		{
			return false;
		}
		component.text = AppLocalize.GetInstance().GetMsg(3110);
		// Adds id to the single byte of "A", so id 0 gives A and id 2 gives C.
		byte[] bytes = Encoding.UTF8.GetBytes("A");
		bytes[0] += (byte)this.m_settingInfo.id;
		component.text += Encoding.UTF8.GetString(bytes);
		return true;
	}

	private bool InitPieceLife()
	{
		if (this.m_pieceLifeNumCom == null)
		{
			return false;
		}
		// Life above zero uses one sprite set, and zero life or missing data uses the other;
		// missing data shows 0.
		if (this.m_settingInfo.data != null)
		{
			if (this.m_settingInfo.data.GetLife() > 0)
			{
				this.m_pieceLifeNumCom.SPRITE_NAME = "uco_shn";
			}
			else
			{
				this.m_pieceLifeNumCom.SPRITE_NAME = "uco_pl";
			}
			this.m_pieceLifeNumCom.CreateSprite((float)this.m_settingInfo.data.GetLife());
		}
		else
		{
			this.m_pieceLifeNumCom.SPRITE_NAME = "uco_pl";
			this.m_pieceLifeNumCom.CreateSprite(0f);
		}
		return true;
	}

	public Vector2 GetSize()
	{
		if (this.m_panelSpCom == null)
		{
			// Returns zero size when no panel sprite is assigned.
			return Vector3.zero;
		}
		return new Vector2((float)this.m_panelSpCom.width, (float)this.m_panelSpCom.height);
	}

	public GameObject GetColliderObj()
	{
		return this.m_panelSpCom.gameObject;
	}

	public AppMenuPvpBtlPieceListItemComponent.sSettingInfo GetSettingInfo()
	{
		return this.m_settingInfo;
	}
}
