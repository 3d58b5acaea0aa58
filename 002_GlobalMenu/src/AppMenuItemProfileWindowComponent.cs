/*
 * Shows a popup for one item, with its icon, count, name and description, plus a list of the
 * quests whose waves drop it. Show fills the labels, builds the list and starts the "ScaleStart"
 * animation. Update drives the animator, shows the list once the animation ends, and then closes
 * the popup on a short tap. Close runs either from that tap or from the back key registered in
 * Show. It resets the list, restores its recorded position and calls the caller's callback once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using aeInput;
using aeAnimationEngine;

public class AppMenuItemProfileWindowComponent : aeMonoBehaviourBase
{
	public enum eStatus
	{
		Invalid,
		Show,
		Close
	}

	public enum eAnimStatus
	{
		None,
		Start,
		Idling,
		End
	}

	public delegate void OnClose();

	[SerializeField]
	private GameObject BASE;

	[SerializeField]
	private aeUITableViewComponent LIST;

	[SerializeField]
	private aeNGUISpriteExtend ITEM_ICON;

	[SerializeField]
	private aeNGUILabelExtend ITEM_COUNT;

	[SerializeField]
	private aeNGUILabelExtend ITEM_NAME;

	[SerializeField]
	private aeNGUILabelExtend ITEM_DETAIL;

	[SerializeField]
	private ae2DAnimatorComponent WINDOW;

	private AppMenuItemDropQuestInfoListInterface m_interface;

	private eStatus m_state;

	private eAnimStatus m_anim_state;

	private OnClose m_callback;

	/// <summary>
	/// Built on the first InitList and kept for later Show calls; only Release disposes it.
	/// </summary>
	private List<AppWaveMasterData> m_wave_list;

	/// <summary>
	/// Recorded in Awake, before any scrolling moves the list, so Close can put it back.
	/// </summary>
	private Vector3 m_record_list_pos;

	private void Update()
	{
		WINDOW.Execution();
		switch (m_anim_state)
		{
		case eAnimStatus.Start:
			if (WINDOW.IsPlayEnd())
			{
				// InitList left the list inactive; turning it off and on once the opening
				// animation ends makes it appear only after the window has finished scaling.
				aeGameObject.SetActive(LIST.gameObject, false);
				aeGameObject.SetActive(LIST.gameObject, true);
				m_anim_state = eAnimStatus.Idling;
			}
			break;
		case eAnimStatus.Idling:
			if (CheckTouch())
			{
				Close();
			}
			break;
		}
	}

	private void Awake()
	{
		m_record_list_pos = LIST.transform.localPosition;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Release()
	{
		m_state = eStatus.Invalid;
		m_anim_state = eAnimStatus.None;
		if (m_wave_list != null)
		{
			for (int i = 0; i < m_wave_list.Count; i++)
			{
				AppDataUtil.DisposeData(m_wave_list[i]);
				m_wave_list[i] = null;
			}
			m_wave_list.Clear();
			m_wave_list = null;
		}
		SetDefault();
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);
	}

	/// <summary>
	/// Hides the window and clears the table and interface rows, but keeps the wave cache.
	/// </summary>
	public void SetDefault()
	{
		LIST.Reset(true);
		if (m_interface != null)
		{
			m_interface.Reset();
		}
		SetActive(false);
		BASE.SetActive(false);
	}

	public void InitFirst()
	{
		SetDefault();
		if (m_interface == null)
		{
			m_interface = new AppMenuItemDropQuestInfoListInterface();
		}
	}

	private void RegistButtonEvent()
	{
	}

	private void DeleteButtonEvent()
	{
	}

	/// <summary>
	/// A second call while shown is ignored. A null item calls the callback at once and shows
	/// nothing, so the caller is never left waiting.
	/// </summary>
	public void Show(AppItemUserData item, OnClose callback)
	{
		if (m_state == eStatus.Show)
		{
			return;
		}
		m_callback = callback;
		if (item == null)
		{
			if (m_callback != null)
			{
				callback();
			}
			return;
		}
		InitItemIcon(item);
		InitItemCount(item);
		InitItemName(item);
		InitItemDetail(item);
		SetActive(true);
		BASE.SetActive(true);
		InitList(item);
		m_anim_state = eAnimStatus.Start;
		m_state = eStatus.Show;
		WINDOW.RePlay("ScaleStart", false);
		// Samples the animation at time zero so the first frame shows its starting pose, not the
		// popup's full size.
		WINDOW.Sampling(0f);
		AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.Popup, Close);
		aeSoundManager.GetSE().Play(aeSoundFileName.eList.SePwinShow);
	}

	private void InitItemIcon(AppItemUserData item)
	{
		if (!(ITEM_ICON == null))
		{
			ITEM_ICON.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas, AppModuleItemHelper.GetAtlasName(item.GetMasterData()));
			ITEM_ICON.spriteName = AppModuleItemHelper.GetSpriteName(item.GetMasterData());
		}
	}

	private void InitItemCount(AppItemUserData item)
	{
		if (!(ITEM_COUNT == null))
		{
			ITEM_COUNT.text = item.GetItemNum().ToString();
			ITEM_COUNT.SetDimensions();
		}
	}

	private void InitItemName(AppItemUserData item)
	{
		if (!(ITEM_NAME == null))
		{
			ITEM_NAME.text = item.GetMasterData().GetName();
			ITEM_NAME.SetDimensions();
		}
	}

	private void InitItemDetail(AppItemUserData item)
	{
		if (!(ITEM_DETAIL == null))
		{
			ITEM_DETAIL.text = item.GetMasterData().GetDescription();
		}
	}

	/// <summary>
	/// The wave cache holds the waves of every quest returned by the query with arguments -1, 2,
	/// -1, and each quest record is disposed once its waves are taken. A quest is listed once, in
	/// the order its first matching wave is found. For example, waves of quest 10 dropping [5, 7]
	/// and [5], plus quest 12 dropping [7], give [10] for item 5.
	/// </summary>
	private void InitList(AppItemUserData item)
	{
		if (!(LIST == null) && m_interface != null)
		{
			if (m_wave_list == null)
			{
				var val = AppDataUtil.QueryQuestMasterDataList(-1, 2, -1);
				m_wave_list = new List<AppWaveMasterData>();
				for (int i = 0; i < val.Count; i++)
				{
					m_wave_list.AddRange(AppDataUtil.QueryWaveMasterDataList(-1, val[i].GetId()));
					AppDataUtil.DisposeData(val[i]);
				}
			}
			List<int> list = new List<int>();
			List<AppQuestMasterData> questList = new List<AppQuestMasterData>();
			for (int j = 0; j < m_wave_list.Count; j++)
			{
				for (int k = 0; k < m_wave_list[j].GetDropItemIds().Length; k++)
				{
					int num = m_wave_list[j].GetDropItemIds()[k];
					if (num == item.GetItemId() && !list.Contains(m_wave_list[j].GetQuestId()))
					{
						list.Add(m_wave_list[j].GetQuestId());
						questList.Add(AppDataUtil.QueryQuestMasterData(m_wave_list[j].GetQuestId()));
					}
				}
			}
			// The scroll bar is hidden at the start, and the list is left inactive until the
			// opening animation ends.
			aeGameObject.GetComponent<UIScrollView>(LIST.gameObject).verticalScrollBar.alpha = 0f;
			AppMenuItemDropQuestInfoListInterface.sSettingInfo sSetting = default(AppMenuItemDropQuestInfoListInterface.sSettingInfo);
			sSetting.quest_list = questList.ToArray();
			m_interface.Initialize(sSetting);
			aeUITableViewComponent.stSetting tableSetting = default(aeUITableViewComponent.stSetting);
			tableSetting.target = m_interface;
			LIST.Initialize(tableSetting, true);
			aeGameObject.SetActive(LIST.gameObject, false);
		}
	}

	/// <summary>
	/// Does nothing unless idling, so a tap or back key during the opening animation cannot close
	/// the window half-scaled.
	/// </summary>
	private void Close()
	{
		if (m_anim_state == eAnimStatus.Idling)
		{
			m_state = eStatus.Close;
			m_anim_state = eAnimStatus.End;
			AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);
			SetDefault();
			SpringPanel component = aeGameObject.GetComponent<SpringPanel>(LIST.gameObject);
			if (component != null)
			{
				((Behaviour)component).enabled = false;
				component.target = Vector3.zero;
			}
			aeGameObject.GetComponent<UIPanel>(LIST.gameObject).clipOffset = new Vector2(0f, 0f);
			aeGameObject.SetLocalPosition(LIST.gameObject, m_record_list_pos);
			if (m_callback != null)
			{
				m_callback();
			}
			// The callback is cleared after it runs, so it cannot fire twice for one Show.
			m_callback = null;
		}
	}

	/// <summary>
	/// Uses the first touch whose phase is Ended or Canceled; the loop breaks on the pass after it
	/// finds one. The touch counts as a tap only if its tap time is at most 0.5 and its largest
	/// movement is at most 50. A hold of 0.6 or a drag of 60 returns false.
	/// </summary>
	public bool CheckTouch()
	{
		int num = -1;
		for (int i = 0; i < aeTouch.GetCount(); i++)
		{
			if (num != -1)
			{
				break;
			}
			switch (aeTouch.GetTouches()[i].phase)
			{
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				num = i;
				break;
			}
		}
		if (num == -1)
		{
			return false;
		}
		if (AppMenuInput.Instance().GetCurrentTapTime(num) > 0.5f)
		{
			return false;
		}
		if (AppMenuInput.Instance().GetCurrentMaxMagnitude(num) > 50f)
		{
			return false;
		}
		return true;
	}
}
