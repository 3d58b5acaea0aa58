/*
 * Item master record that adds only the class name "Item" and a cache key to its base; the key is
 * the inherited override identifier when it is not null, otherwise "Item_" plus the id.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////
//! ゲーム内で入手可能なアイテムのマスターデータ.
public class AppItemMasterData : AppAbstractItemMasterData , AppIMasterData
{
	//----------------------------------
	// 関数.
	//----------------------------------
	//! constructor.
	public AppItemMasterData() : base()
	{
	}

	//! destructor.
	override public void Dispose()
	{
		base.Dispose();
	}

	//! AppIMasterData から継承したデータをクラスに戻すための名前.
	public string GetClassName()
	{
		return "Item";
	}

	//! AppIMasterData から継承した、キャッシュのキーを返す関数.
	public string GetCacheIdentifier()
	{
		return (m_ow_cache_identifier != null) ? m_ow_cache_identifier : (this.GetClassName() + "_" + this.GetId());	// キャッシュは左記の識別子を使用.
	}
	
}
