/*
 * Fills the unit slots of one carousel panel and switches them between status and main-skill
 * display. Each slot GameObject is looked up for an AppMenuQuestDepartureUnitItemComponent, and
 * slots without one are skipped. SetData applies a view type at once, while ReqViewType only
 * records it and Update applies it on a later frame.
 */
using UnityEngine;

/// <summary>
/// デッキビューのパネル内制御クラス
/// </summary>
public class AppMenuDeckViewGroupComponent : aeMonoBehaviourBaseExtend
{
	/// <summary>
	/// デッキのキャラ情報
	/// </summary>
	[SerializeField]
	private GameObject[] m_deckItem;
	/// <summary>
	/// 現在の表示
	/// </summary>
	private AppMenuDeckViewComponent.ePanelViewType m_viewType = AppMenuDeckViewComponent.ePanelViewType.Status;
	/// <summary>
	/// リクエスト
	/// </summary>
	private AppMenuDeckViewComponent.ePanelViewType m_reqViewType = AppMenuDeckViewComponent.ePanelViewType.Status;

	//==============================================================

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// Comparing with the last applied type means slots are reapplied only once per change.
		if (m_viewType != m_reqViewType)
		{
			m_viewType = m_reqViewType;
			for (int i = 0; i < m_deckItem.Length; ++i)
				SetViewType(i, m_viewType);
		}
	}

	//==============================================================

	/// <summary>
	/// データセット
	/// </summary>
	public void SetData(aeList<AppStateInfo.stUnitDispInfo> list, AppMenuDeckViewComponent.ePanelViewType type)
	{
		// Setting both fields stops Update from applying the same type a second time.
		m_reqViewType = m_viewType = type;
		int maxNum = m_deckItem.Length;
		int setNum = list.GetCount();
		for (int i = 0; i < maxNum; ++i)
		{
			// Slots past the end of the list are hidden, so they show nothing from the deck shown
			// before.
			m_deckItem[i].SetActive(setNum > i);
			if (setNum > i)
			{
				SetDeckData(i, list[i]);
				SetViewType(i, type);
			}
		}
	}

	/// <summary>
	/// デッキの情報を更新
	/// </summary>
	private bool SetDeckData(int index, AppStateInfo.stUnitDispInfo deckInfo)
	{
		if (m_deckItem.Length <= index)
			return false;
		AppMenuQuestDepartureUnitItemComponent deckItem = m_deckItem[index].GetComponent<AppMenuQuestDepartureUnitItemComponent>();
		if (deckItem == null)
			return false;
		AppMenuQuestDepartureComponent.stDeckInfo setInfo = new AppMenuQuestDepartureComponent.stDeckInfo();
		setInfo.user_data = deckInfo.unitInfo.playerData;
		setInfo.unit_data = deckInfo.unitInfo.unitData;
		setInfo.handle = deckInfo.assetInfo.handle;
		setInfo.atlas = deckInfo.assetInfo.data as GameObject;

		// Only slot 0 gets true.
		deckItem.SetData(setInfo, (index == 0));
		return true;
	}

	/// <summary>
	/// 表示タイプセット
	/// </summary>
	private bool SetViewType(int index, AppMenuDeckViewComponent.ePanelViewType type)
	{
		AppMenuQuestDepartureUnitItemComponent deckItem = m_deckItem[index].GetComponent<AppMenuQuestDepartureUnitItemComponent>();
		if (deckItem == null)
			return false;
		AppMenuQuestDepartureComponent.eViewState setType = AppMenuQuestDepartureComponent.eViewState.Status;
		// Any type other than MainSkill, MaxType included, leaves the Status display.
		switch (type)
		{
		case AppMenuDeckViewComponent.ePanelViewType.Status:
			setType = AppMenuQuestDepartureComponent.eViewState.Status;
			break;
		case AppMenuDeckViewComponent.ePanelViewType.MainSkill:
			setType = AppMenuQuestDepartureComponent.eViewState.MainSkill;
			break;
		}
		deckItem.ChangeViewType(setType);
		return true;
	}

	/// <summary>
	/// ボタンを登録
	/// </summary>
	public void RegistButton(int btnPri, int deckIndex)
	{
		for (int cnt = 0; cnt < m_deckItem.Length; ++cnt)
		{
			AppMenuQuestDepartureUnitItemComponent comp = m_deckItem[cnt].GetComponent<AppMenuQuestDepartureUnitItemComponent>();
			if (comp == null)
				continue;
			// Spacing by 4 per panel keeps priorities distinct across panels when a panel has at
			// most four slots: btnPri 100, panel 2, slot 1 gives 109.
			int deck_num = 4;
			comp.RegistButton(btnPri + (deckIndex * deck_num) + cnt);
		}
	}

	/// <summary>
	/// ボタンを削除
	/// </summary>
	public void DeleteButton()
	{
		for (int cnt = 0; cnt < m_deckItem.Length; ++cnt)
		{
			AppMenuQuestDepartureUnitItemComponent comp = m_deckItem[cnt].GetComponent<AppMenuQuestDepartureUnitItemComponent>();
			if (comp == null)
				continue;
			comp.DeleteButton();
		}
	}

	/// <summary>
	/// 表示状態を変更する
	/// </summary>
	public void ReqViewType(AppMenuDeckViewComponent.ePanelViewType type)
	{
		// Not applied here; the next Update applies it to every slot.
		m_reqViewType = type;

	}
}
