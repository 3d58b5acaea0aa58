/*
 * Plain data holders for menu layout: stButtonInfo pairs a button id with a position, and
 * stMenuInfo holds an array of them, storing the array reference rather than a copy.
 */
using UnityEngine;

namespace GlobalMenu {

/// <summary>
/// 各ボタンのxml座標を格納している構造体
/// </summary>
public struct stButtonInfo
{
	public eButtonTypeID id;
	public Vector3 pos;

    public void Set( stButtonInfo info )
	{
		id   = info.id;
		pos = info.pos;
	}

	public void Clear()
	{
		id = eButtonTypeID.Invalid;
		pos = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
	}
}	
	
public struct stMenuInfo
{
	public stButtonInfo[]  list;

	public void Set( stMenuInfo info )
	{
		list = info.list;
	}

	public void Set( stButtonInfo[] btnList )
	{
		Clear();
		list = btnList;
	}

	public void Clear()
	{
		list = null;
	}
}

}
