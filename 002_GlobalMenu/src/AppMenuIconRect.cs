/*
 * Places a set of icon objects under a parent, either in a grid or in a single row or column,
 * using the layout type, padding and offset held by AppMenuIconRectBase. Each overload only picks
 * sizes, spacing and direction before handing off to one of two placement loops, which take their
 * positions from CreateRectPosition or CreateLinePosition. Null icons are skipped but still use up
 * their position slot.
 */
using UnityEngine;

public class AppMenuIconRect : AppMenuIconRectBase
{
	public Vector2 m_iconSize;
	public Vector2 m_panelSize;

	/// <summary>
	/// Chooses the layout by m_type; a type outside the three cases leaves the result false and
	/// moves nothing.
	/// </summary>
	public bool SetIcon( GameObject[] iconList, Transform parent, Vector2 scale )
	{
		bool ret = false;
		switch( m_type ) {
			case eType.Rect:
				ret = SetIconRectPosition( iconList, parent, scale );
				break;
			case eType.XLine:
				ret = SetIconXLinePosition( iconList, parent, scale );
				break;
			case eType.YLine:
				ret = SetIconYLinePosition( iconList, parent, scale );
				break;
		}
		return ret;
	}

	/// <summary>
	/// Reparents, positions and scales each icon, failing only when the list is null.
	/// </summary>
	public bool SetIconRectPosition(GameObject[] iconList, Transform parent, Vector2 panelSize, Vector2 iconSize, Vector2 scale)
	{
		if( iconList == null ) {
			return false;
		}
		
		Vector3[] posList = CreateRectPosition(iconList.Length, panelSize, iconSize);
		for(int i = 0;i < iconList.Length;++i) {
			if(iconList[i] == null) continue;;
			iconList[i].transform.parent = parent;
			iconList[i].transform.localPosition = posList[i];
			iconList[i].transform.localScale = scale;
		}
		return true;
	}


	public bool SetIconRectPosition(GameObject[] iconList, Transform parent, Vector2 scale)
	{
		return SetIconRectPosition(iconList, parent, m_panelSize, m_iconSize, scale);
	}


	/// <summary>
	/// Recomputes m_panelSize from the icon count, icon size, padding and space, and keeps it, so
	/// later calls without sizes use the new value.
	/// </summary>
	public bool SetIconRectPosition(GameObject[] iconList, Transform parent, Vector2 scale, Vector2 space)
	{
		m_panelSize = CreatePanelSize(iconList.Length, m_iconSize, m_pad, space );
		return SetIconRectPosition(iconList, parent, scale);
	}

	public bool SetIconXLinePosition(GameObject[] iconList, Transform parent, Vector2 scale)
	{
		return SetIconLinePosition(iconList, parent, m_iconSize.x, scale, m_pad.x, new Vector2(1,0), m_offset);
	}
	public bool SetIconYLinePosition(GameObject[] iconList, Transform parent, Vector2 scale)
	{
		return SetIconLinePosition(iconList, parent, m_iconSize.y, scale, m_pad.y, new Vector2(0,1), m_offset);
	}
	public bool SetIconXLinePosition(GameObject[] iconList, Transform parent, float iconSize, Vector3 scale)
	{
		return SetIconLinePosition(iconList, parent, iconSize, scale, m_pad.x, new Vector2(1,0), m_offset);
	}
	public bool SetIconYLinePosition(GameObject[] iconList, Transform parent, float iconSize, Vector3 scale)
	{
		return SetIconLinePosition(iconList, parent, iconSize, scale, m_pad.y, new Vector2(0,1), m_offset);
	}
	public bool SetIconXLinePosition(GameObject[] iconList, Transform parent, float iconSize, Vector3 scale, float space)
	{
		return SetIconLinePosition(iconList, parent, iconSize, scale, space, new Vector2(1,0), m_offset);
	}
	public bool SetIconYLinePosition(GameObject[] iconList, Transform parent, float iconSize, Vector3 scale, float space)
	{
		return SetIconLinePosition(iconList, parent, iconSize, scale, space, new Vector2(0,1), m_offset);
	}

	/// <summary>
	/// Shared row and column loop: rate (1,0) lays icons out along x and (0,1) along y, and each
	/// position also gets the offset. The X overloads default space to m_pad.x and the Y overloads
	/// to m_pad.y.
	/// </summary>
	private bool SetIconLinePosition(GameObject[] iconList, Transform parent, float iconSize, Vector3 scale, float space, Vector2 rate, Vector3 offset )
	{
		Vector3[] posList = CreateLinePosition(iconList.Length, iconSize, space, rate );

		for(int i = 0;i < iconList.Length;++i) {
			if(iconList[i] == null) continue;;
			iconList[i].transform.parent = parent;
			iconList[i].transform.localPosition = posList[i] + offset;
			iconList[i].transform.localScale = scale;
		}
		return true;
	}
}
