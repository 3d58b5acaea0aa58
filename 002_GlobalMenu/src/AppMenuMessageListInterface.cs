/*
 * Table view data source for present messages. It follows the same row flow as the news list but
 * binds AppMenuInfoMessageComponent. Rows are loaded or taken from the cache, bound by index,
 * named with the index, and registered in the MessageList button group at offset plus index.
 * SetMessage keeps the caller's list and does not dispose the previous one. GetMsgData lets
 * callers read an entry by row index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMenuMessageListInterface : aeBase, aeTableViewDataInterface
{
	private const string OBJECT_NAME = "MessageList";

	private List<AppMenuMessageListComponent.stPresentInfo>	m_data;
	private int m_prio_offset;

	public override void Dispose()
	{
		base.Dispose();

		// Listのクリア
		if (this.m_data != null)
		{
			this.m_data = null;
		}
	}

	public GameObject	GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
		GameObject	object_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Message/List/MessageList", true);

		if (object_obj == null) return null; 

		if (!this.InitItem(index, object_obj))
		{
			aeGameObject.Delete(object_obj);
			return null;
		}

        // Priority is the offset plus the index. For example, offset 50 and index 2 give 52.
        AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.MessageList, m_prio_offset + index, object_obj);

		return object_obj;
	}

	public Vector2	GetTableItemSize(int index, aeUITableViewComponent table_view)
	{
        return new Vector2(948, 252);
	}

	public Vector2	GetTableItemScale(int index, aeUITableViewComponent table_view)
	{
		return new Vector2(1.0f, 1.0f);
	}

	public int		GetTableItemCount(aeUITableViewComponent table_view)
	{
		// No list yet means an empty table instead of a null access.
		return (this.m_data == null) ? 0 : this.m_data.Count;
	}

	public int		GetTableItemCacheType(int index, aeUITableViewComponent table_view)
	{
		return (int)aeGameObjectCache.eTag.Max;
	}

	public string	GetTableItemCacheName(int index, aeUITableViewComponent table_view)
	{
		return OBJECT_NAME;
	}

	public void	InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		// Recycled rows are rebound to their new index and registered again under its priority.
		this.InitItem(index, obj);

        AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.MessageList, m_prio_offset + index, obj);
	}

	public void	OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
        // Removes the row's button when the table drops it.
        AppButtonEventManager.Instance().DeleteButton((int)AppBtnEventGpPri.ePri.MessageList, obj);
	}

	private bool	InitItem(int index, GameObject obj)
	{
		if (obj == null) return false;

		aeGameObject.GetComponent<AppMenuInfoMessageComponent>(obj).SetData(this.m_data[index]);
		aeGameObject.SetName(obj, OBJECT_NAME + index);

		return true;
	}

	private GameObject	CreateItem()
	{
		return aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Message/List/MessageList", true);
	}

	public void		SetMessage(int prio_offset, List<AppMenuMessageListComponent.stPresentInfo> data)
	{
		// Only the reference is kept, so later changes to the caller's list show up in later row
		// queries.
		m_prio_offset = prio_offset;
		this.m_data = data;
	}

	public AppMenuMessageListComponent.stPresentInfo GetMsgData(int index)
	{
		// An index at or past the end gives a default struct instead of throwing.
		if (this.m_data == null || this.m_data.Count <= index)
		{
			return new AppMenuMessageListComponent.stPresentInfo();
		}

		return this.m_data[index];
    }
}
