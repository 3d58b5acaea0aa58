/*
 * Lays out a centred row of deck-selection indicators cloned from a hidden template, and marks the
 * selected deck with the on sprite. CreateIconList builds the row once, SetDeckSprite moves the
 * highlight, and Release deletes the clones so the row can be built again.
 */
using UnityEngine;

public class AppMenuDeckSelIcon : aeMonoBehaviourBase {
	/// <summary>
	/// Template that is hidden in Awake and copied once for each icon; DISTANCE is the gap between
	/// neighbouring icons.
	/// </summary>
	[SerializeField] private GameObject DECK_SEL_ICON;
	[SerializeField] private GameObject CENTER_POS;
	[SerializeField] private float DISTANCE;
    [SerializeField] private string ON_SPRITE_NAME;
    [SerializeField] private string OFF_SPRITE_NAME;

	private GameObject[] m_icon_list;
    private int m_sel_deck_index;

	// Use this for initialization
	private void Awake()
	{
		DECK_SEL_ICON.SetActive(false);
	}
    
    public override void OnDestroy()
    {
		base.OnDestroy();
	}

	/// <summary>
	/// Deletes every clone and resets the selection, which allows CreateIconList to run again.
	/// </summary>
	public void Release()
    {
		if (m_icon_list != null)
        {
			for (int ii = 0; ii < m_icon_list.Length; ii++)
            {
				aeGameObject.Delete(m_icon_list[ii]);
				m_icon_list[ii] = null;
			}
			m_icon_list = null;
		}
		m_sel_deck_index = 0;
	}

	/// <summary>
	/// Refuses to rebuild while a list exists (call Release first) and needs at least one icon; the
	/// selected index is clamped into range.
	/// </summary>
	public bool CreateIconList(int create_num, int sel_deck_index)
    {
		if (m_icon_list != null)
        {
			return false;
		}
		if (create_num <= 0)
        {
			return false;
		}

		m_icon_list = new GameObject[create_num];

		// SetIndex reads m_icon_list.Length, so it must come after the allocation above.
		SetIndex(sel_deck_index);

		for (int ii = 0; ii < m_icon_list.Length; ii++)
        {
            m_icon_list[ii] = aeGameObject.Copy<GameObject>(DECK_SEL_ICON);
			aeGameObject.AddChild(CENTER_POS, m_icon_list[ii]);
			aeGameObject.SetLocalScale(m_icon_list[ii], Vector3.one);
			m_icon_list[ii].transform.localScale = Vector3.one;

            aeNGUISpriteExtend aeSprite = aeGameObject.GetComponent<aeNGUISpriteExtend>(m_icon_list[ii]);
            if (ii != m_sel_deck_index)
            {
                aeSprite.spriteName = OFF_SPRITE_NAME;
            } else {
                aeSprite.spriteName = ON_SPRITE_NAME;
            }

            // The first icon is placed half the row width left of CENTER_POS, and each next one
            // DISTANCE to the right. For example, 4 icons with DISTANCE 20 and pos.x 0 give -30,
            // -10, 10, 30.
            if (ii == 0)
            {
                Vector3 pos = aeGameObject.GetLocalPosition(CENTER_POS);
                aeGameObject.SetLocalPosition(m_icon_list[ii], new Vector3(pos.x - ((create_num - 1) / 2.0f) * DISTANCE, pos.y, pos.z));
            }else {
                Vector3 pos = aeGameObject.GetLocalPosition(m_icon_list[ii-1]);
                aeGameObject.SetLocalPosition(m_icon_list[ii], new Vector3(pos.x+DISTANCE, pos.y, pos.z));
            }
			aeGameObject.SetActive(m_icon_list[ii], true);
		}

		return true;
	}

    /// <summary>
    /// Does nothing before CreateIconList; otherwise it lights only the clamped index.
    /// </summary>
    public void SetDeckSprite(int sel_deck_index)
    {
        if (m_icon_list == null)
        {
            return;
        }
        SetIndex(sel_deck_index);

        for (int ii = 0; ii < m_icon_list.Length; ii++)
        {
            aeNGUISpriteExtend aeSprite = aeGameObject.GetComponent<aeNGUISpriteExtend>(m_icon_list[ii]);
            if (ii == m_sel_deck_index)
            {
                aeSprite.spriteName = ON_SPRITE_NAME;
            } else {
                aeSprite.spriteName = OFF_SPRITE_NAME;
            }
        }
    }
    /// <summary>
    /// Clamps into the list range, so -2 becomes 0, and 7 with five icons becomes 4. Requires
    /// m_icon_list to be set.
    /// </summary>
    private void SetIndex(int sel_deck_index)
    {
        if (sel_deck_index < 0)
        {
            sel_deck_index = 0;
        }else if (sel_deck_index >= m_icon_list.Length)
        {
            sel_deck_index = m_icon_list.Length - 1;
        }
        m_sel_deck_index = sel_deck_index;
    }

}

//EOF
