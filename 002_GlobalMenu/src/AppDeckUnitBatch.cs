/*
 * Shows a numbered deck badge sprite: SetCountAndSprite turns the sprite back on, stores the index
 * that GetCount returns, and picks the sprite whose name ends in that index.
 */
using UnityEngine;

public class AppDeckUnitBatch : aeMonoBehaviourBase
{
	/// <summary>
	/// バッチ番号の値.
	/// </summary>
	int m_batch_count = -1;

	/// <summary>
	/// バッチ番号を設定し、表示.
	/// </summary>
	public void SetCountAndSprite( int index )
	{
		//表示OFFにしていたら表示ONにする.
		aeNGUISpriteExtend own_sprite = this.GetComponent<aeNGUISpriteExtend>();
		if( own_sprite != null )
		{
			own_sprite.enabled = true;
		}
		this.m_batch_count = index;
		aeNGUISpriteExtend temp_str = aeGameObject.GetComponent<aeNGUISpriteExtend>(base.GetGameObject());
		if( temp_str == null )
		{
			return;
		}
		// An index of 3 gives the sprite name "uic_deck3"; the stored count is kept even when no
		// sprite component is found.
		temp_str.spriteName = "uic_deck" + index;
	}

	/// <summary>
	/// バッチ番号を返す.
	/// </summary>
	/// <returns>The count.</returns>
	public int GetCount()
	{
		return this.m_batch_count;
	}
}
