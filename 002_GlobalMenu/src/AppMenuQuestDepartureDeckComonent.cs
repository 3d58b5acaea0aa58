/*
 * Fills one carousel row with up to m_deckItem.Length unit panels from a team list, hiding the
 * panels past the team's size. When the screen adjust offset is non-zero, Awake moves each panel
 * to its Y from m_4by3YPosList, if that list has at least as many entries. Update checks the
 * screen's static view type and passes any change to every panel's unit component.
 */
using UnityEngine;

public class AppMenuQuestDepartureDeckComonent : aeMonoBehaviourBase
{
	[SerializeField]	GameObject[]	m_deckItem;				// デッキパネル
	/// <summary>
	/// Y positions used only when aeViewPort reports a screen adjustment, indexed like m_deckItem.
	/// </summary>
	[SerializeField]	float[]			m_4by3YPosList;
	private AppMenuQuestDepartureComponent.eViewState	m_viewState;	// ビューステート
	
	private void Awake ()
	{
		if ( aeViewPort.GetScreenAdjust() != Vector2.zero )
		{
			if ( m_4by3YPosList != null && m_deckItem.Length <= m_4by3YPosList.Length )
			{
				for( int i = 0 ; i < m_deckItem.Length ; ++i )
				{
					if ( m_deckItem[i] !=null )
					{
						Vector3 newPos = m_deckItem[i].transform.localPosition;
						newPos.y = m_4by3YPosList[i];
						m_deckItem[i].transform.localPosition = newPos;
					}
				} // next item
			}
		}
	} // Awake()
	
	/**
	 * @brief データセット
	 */
	public void SetData(aeList<AppMenuQuestDepartureComponent.stDeckInfo> data)
	{
		m_viewState = AppMenuQuestDepartureComponent.GetViewType();
		for( int i=0; i < m_deckItem.Length; i++)
		{
			// Panels beyond the team's unit count are hidden, so a reused row shows none of the
			// units it showed before.
			aeGameObject.SetActive(m_deckItem[i], data.GetCount() > i);
			if(data.GetCount() > i)
			{
				// Only the first panel gets true as the second argument, and each filled panel
				// also receives the current view type.
				aeGameObject.GetComponent<AppMenuQuestDepartureUnitItemComponent>(m_deckItem[i]).SetData(data[i], i == 0);
				aeGameObject.GetComponent<AppMenuQuestDepartureUnitItemComponent>(m_deckItem[i]).ChangeViewType(m_viewState);
			}
		}
	}
	
	/**
	 * @brief ボタンイベント登録
	 */
	public void RegistButton(int btn_prio, int deck_index)
	{
		for( int i=0; i < m_deckItem.Length; i++)
		{
			AppMenuQuestDepartureUnitItemComponent comp = m_deckItem[i].GetComponent<AppMenuQuestDepartureUnitItemComponent>();
			if(comp == null)
				continue ;
			// Priority is base + row × 4 + panel; for example base 4, row 1, panel 2 gives 10.
			int num = 4; // 生成数
			comp.RegistButton(btn_prio + (deck_index * num) + i);
		}
	}
	/**
	 * @brief ボタンイベント削除
	 */
	public void DeleteButton()
	{
		for( int i=0; i < m_deckItem.Length; i++)
		{
			AppMenuQuestDepartureUnitItemComponent comp = m_deckItem[i].GetComponent<AppMenuQuestDepartureUnitItemComponent>();
			if(comp == null)
				continue ;
			comp.DeleteButton();
		}
	}
	private void Update()
	{
		// Compares with the last value seen, so panels are updated only when the view type
		// changes.
		if(m_viewState != AppMenuQuestDepartureComponent.GetViewType())
		{
			// ビュー変更
			m_viewState = AppMenuQuestDepartureComponent.GetViewType();
			for( int i=0; i < m_deckItem.Length; i++)
			{
				AppMenuQuestDepartureUnitItemComponent comp = m_deckItem[i].GetComponent<AppMenuQuestDepartureUnitItemComponent>();
				if(comp == null)
					continue ;
					
				comp.ChangeViewType(m_viewState);
			}
		}
	}
	
	public static Vector2 GetSize()
	{
		return new Vector2(1065.0f, 1100.0f);
	}
	
}
