/*
 * Fills one row of a list of quests. InitItem stores the given quest and writes its label as the
 * chapter name, a space, then the quest name. GetIconSize reports the row's size, read from
 * whichever collider or sprite sits on its collider object.
 */
using aeInput;
using UnityEngine;

public class AppMenuItemDropQuestInfoListItemComponent : aeMonoBehaviourBaseExtend
{
	public struct sSettingInfo
	{
		public AppQuestMasterData quest;

		public void Set(sSettingInfo info)
		{
			quest = info.quest;
		}

		public void Clear()
		{
			quest = null;
		}
	}

	[SerializeField]
	private GameObject COLLIDER;

	[SerializeField]
	private aeNGUILabelExtend QUEST_LABEL;

	private sSettingInfo m_settingInfo;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// The label is written from m_settingInfo, so Set must run before InitQuestLabel; the label's
	/// result is ignored and result stays at its initial value.
	/// </summary>
	public bool InitItem(sSettingInfo info)
	{
		bool result = false;
		m_settingInfo.Set(info);
		InitQuestLabel();
		return result;
	}

	private bool InitQuestLabel()
	{
		if (QUEST_LABEL == null)
		{
			return false;
		}
		// Needs a non-null quest. The chapter record is looked up by the quest's chapter id and is
		// only needed for its name, so it is disposed once the text is built.
		AppQuestChMasterData appQuestChMasterData = AppDataUtil.QueryQuestChMasterData(m_settingInfo.quest.GetQuestChId());
		QUEST_LABEL.text = appQuestChMasterData.GetName() + " " + m_settingInfo.quest.GetName();
		QUEST_LABEL.SetDimensions();
		AppDataUtil.DisposeData(appQuestChMasterData);
		return true;
	}

	public UnityEngine.Vector2 GetIconSize()
	{
		return GetColSize(COLLIDER);
	}

	/// <summary>
	/// Checks a 3D BoxCollider first, then a BoxCollider2D, then the sprite's pixel width and
	/// height. A 3D size drops its z. A missing object, or none of the three components, gives
	/// zero.
	/// </summary>
	private UnityEngine.Vector2 GetColSize(UnityEngine.GameObject obj)
	{
		if (obj == null)
		{
			return UnityEngine.Vector2.zero;
		}
		UnityEngine.BoxCollider component = obj.GetComponent<UnityEngine.BoxCollider>();
		if (component != null)
		{
			return (UnityEngine.Vector2)component.size;
		}
		UnityEngine.BoxCollider2D boxCollider2D = obj.GetComponent<UnityEngine.BoxCollider2D>();
		if (boxCollider2D != null)
		{
			return boxCollider2D.size;
		}
		aeNGUISpriteExtend sprite = obj.GetComponent<aeNGUISpriteExtend>();
		if (sprite != null)
		{
			return new UnityEngine.Vector2((float)((UIWidget)sprite).width, (float)((UIWidget)sprite).height);
		}
		return UnityEngine.Vector2.zero;
	}
}
