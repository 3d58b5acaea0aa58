/*
 * Extends UILabel with a lazily cached transform and a SetDimensions overload that sizes the
 * widget from NGUI's pixel-perfect measurement.
 */
using UnityEngine;

public class aeNGUILabelExtend : UILabel
{
	private Transform	m_transform = null;

	public Transform GetTransform()
	{
		if(m_transform == null) {
			m_transform = transform;
		}
		return m_transform;
	}

	public void SetDimensions()
	{
		SetDimensions(GetPrintSize());
	}

	// 大きさセット
	public void SetDimensions (Vector2 dimensions)
	{
		width	= (int)dimensions.x;
		height	= (int)dimensions.y;
	}
	
	// 大きさ取得
	private Vector2 GetPrintSize ()
	{
		// Resets to 2x2 so that MakePixelPerfect decides the size read back below.
		width	= 2;
		height	= 2;
		this.MakePixelPerfect();
		return new Vector2(width, height);
	}
}
