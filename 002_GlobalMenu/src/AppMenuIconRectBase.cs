/*
 * Lays out menu icon positions, as a grid filled line by line along x or as one line along x or y,
 * and sizes a panel for such a grid. m_rowMax sets icons per line, m_pad the inner border,
 * m_direction the sign of each axis and m_contentOrigin whether the layout is centred on the
 * origin.
 */
using UnityEngine;

public class AppMenuIconRectBase : aeMonoBehaviourBaseExtend
{
	public enum eType
	{
		Rect,	// 四角形
		XLine,	// X方向並列
		YLine,	// Y方向並列
	}
	public AppMenuIconRectBase.eType m_type;

	public enum eContentOrigin
	{
		Center,			// 中心
		Top,			// 開始場所が上

		MaxType,
	}
	public AppMenuIconRectBase.eContentOrigin m_contentOrigin;	// パネル開始場所

	public Vector2 m_pad;
	public int m_rowMax;
	public Vector3 m_offset;		// 座標オフセット
	public Vector2 m_direction;	// 方向 デフォルトは左上スタート
	
	/**
	*	四角形
	*/
	public Vector3[] CreateRectPosition(int max, Vector2 panelSize, Vector2 iconSize)
	{
		// Worked example: max 5, m_rowMax 3, panel 300x200, m_pad 10, icon 80x80, direction (1,1),
		// centred. This gives row 3, col 2, a usable area of 280x180 and gaps of 20 and 20. The
		// positions before m_offset are (-100,50), (0,50), (100,50), (-100,-50) and (0,-50).
		if(max <= 0)
		{
			return null;
		}
		
		Vector3[] retval = new Vector3[max];
		
		int row = m_rowMax;
		if(row <= 0)
		{
			row = max;
		}
		
		int col = max / row;
		if((max % row) != 0)
		{
			col += 1;
		}
		
		// パネル計算
		Vector2 p = panelSize;
		// A zero panelSize takes the size from this object's sprite; with no sprite every returned
		// position stays zero.
		if(Vector2.zero == p)
		{
			aeNGUISpriteExtend sprite = this.gameObject.GetComponent<aeNGUISpriteExtend>();
			if(null == sprite)
			{
				return retval;
			}
			
			p.x = sprite.width;
			p.y = sprite.height;
		}
		p.x = p.x - (m_pad.x * 2);
		p.y = p.y - (m_pad.y * 2);
		
		// 余白計算
		Vector2 space = Vector2.zero;
		space.x = p.x - (iconSize.x * row);
		space.y = p.y - (iconSize.y * col);
		
		space.x = space.x / (row -1);
		space.y = space.y / (col -1);
		
		// 開始座標計算
		Vector3 start = Vector3.zero;
		if(this.m_contentOrigin == eContentOrigin.Center)
		{
			start.x -= (p.x * 0.5f) * m_direction.x;
			start.y += (p.y * 0.5f) * m_direction.y;
			
			// With a single line, the vertical offsets are zeroed so that line sits on y = 0.
			if(col == 1)
			{
				// 整列方向がないので…
				start.y = 0.0f;
				iconSize.y = 0.0f;
			}
		}
		
		float orgX = start.x;
		int idx = 0;
		for(int y = 0; y < col; ++y)
		{
			start.y -= (iconSize.y * 0.5f) * m_direction.y;
			
			for(int x = 0; x < row; ++x)
			{
				if(idx >= max)
				{
					break;
				}
				start.x += (iconSize.x * 0.5f) * m_direction.x;
				
				retval[idx] = start + m_offset;
				
				start.x += (iconSize.x * 0.5f) * m_direction.x;
				start.x += (space.x * m_direction.x);
				
				idx += 1;
			}
			
			start.x = orgX;
			start.y -= (iconSize.y * 0.5f + space.y) * m_direction.y;
		}
		
		return retval;
	}
	
	/**
	*	Ｘ方向並列
	*/
	public Vector3[] CreateXLinePosition(int max, float iconSizeX, float space)
	{
		return this.CreateLinePosition(max, iconSizeX, space, new Vector2(1.0f, 0.0f));
	}
	/**
	*	Ｙ方向並列
	*/
	public Vector3[] CreateYLinePosition(int max, float iconSizeY, float space)
	{
		return this.CreateLinePosition(max, iconSizeY, space, new Vector2(0.0f, 1.0f));
	}
	
	/**
	*	並べかた
	*/
	public Vector3[] CreateLinePosition(int max, float iconSize, float space, Vector2 rate)
	{
		if(max <= 0)
		{
			return null;
		}
		
		Vector3[] retval = new Vector3[max];
		
		// wd is the line's full length. Example: 3 icons of 100 with a gap of 10 give 320, so the
		// centred positions along the axis are -110, 0 and 110.
		float wd = ((iconSize * max) + (space * (max - 1)));
		
		Vector3 start = Vector3.zero;
		float half = wd * 0.5f;
		
		if(this.m_contentOrigin == eContentOrigin.Center)
		{
			start.x -= (half * rate.x) * m_direction.x;
			start.y -= (half * rate.y) * m_direction.y;
		}
		
		float iconHalf = iconSize * 0.5f;
		
		Vector3 stepOffset = new Vector3((iconHalf * rate.x) * m_direction.x, (iconHalf * rate.y) * m_direction.y);
		Vector3 spaceOffset = new Vector3((space * rate.x) * m_direction.x, (space * rate.y) * m_direction.y);
		
		start += stepOffset;
		for(int i = 0; i < max; ++i)
		{
			retval[i] = start;
			
			start += stepOffset * 2.0f;
			start += spaceOffset;
		}
		
		return retval;
	}
	
	/**
	*	パネルサイズ
	*/
	public Vector2 CreatePanelSize(int max, Vector2 iconSize, Vector2 pad, Vector2 space)
	{
		// This reverses CreateRectPosition's layout: m_rowMax 3, max 5, icon 80, space 20 and
		// m_pad 10 give 300x200, the panel used in that example.
		int row = m_rowMax;
		if(row <= 0)
		{
			row = max;
		}
		
		int col = max / row;
		if((max % row) != 0)
		{
			col += 1;
		}
		
		Vector2 p = new Vector2(0.0f, 0.0f);
		p.x += (m_pad.x * 2);
		p.y += (m_pad.y * 2);
		
		p.x += (iconSize.x * row);
		p.y += (iconSize.y * col);
		
		p.x += (space.x * (row - 1));
		p.y += (space.y * (col - 1));
		
		return p;
	}
}
