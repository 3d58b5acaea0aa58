/*
 * Data source for a table view that lists news records. Each row is either a freshly loaded
 * InfoList prefab or a cached object. The row is bound to the record at its index, renamed with
 * that index, and registered as a MessageList button. Its button priority is the stored offset
 * plus the index. SetInfo must give a list before the table asks for the count. Every row has the
 * same size and a scale of 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuInfoListInterface : aeBase, aeTableViewDataInterface
{
	private const string OBJECT_NAME = "InfoList";

	private List<AppNewsMasterData>	m_data;
	private int m_prio_offset;

	public override void Dispose()
	{
		base.Dispose();

		if (this.m_data != null)
		{
			this.m_data = null;
		}
	}

	public GameObject	GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
		GameObject	object_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Message/List/InfoList", true);

		// A failed load gives the table null. A row that fails to bind is deleted rather than
		// returned half set up.
		if (object_obj == null) return null; 

		if (!this.InitItem(index, object_obj))
		{
			aeGameObject.Delete(object_obj);
			return null;
		}
        
        // Priority example: with offset 100, row index 3 is registered at 103.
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
		return m_data.Count;
	}

	public int		GetTableItemCacheType(int index, aeUITableViewComponent table_view)
	{
		// Every row reports the same cache name, so any cached row can be reused at any index.
		// InitTableItemCacheObject rebinds and re-registers it.
		return (int)aeGameObjectCache.eTag.Max;
	}

	public string	GetTableItemCacheName(int index, aeUITableViewComponent table_view)
	{
		return OBJECT_NAME;
	}

	public void	InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		this.InitItem(index, obj);
        
        AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.MessageList, m_prio_offset + index, obj);
	}

	public void	OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
        // Unregisters the row when the table removes it, so the button manager does not keep stale
        // rows.
        AppButtonEventManager.Instance().DeleteButton((int)AppBtnEventGpPri.ePri.MessageList, obj);
	}

	private bool	InitItem(int index, GameObject obj)
	{
        if (obj == null)
        {
			return false;
        }

		aeGameObject.GetComponent<AppMenuInfoListComponent>(obj).SetData(m_data[index]);
		aeGameObject.SetName(obj, OBJECT_NAME + index);

		return true;
	}

	/// <summary>
	/// Each record in the old list is disposed through AppDataUtil before the new list is taken.
	/// The list passed in then belongs to this object.
	/// </summary>
	public void		SetInfo(int prio_offset, List<AppNewsMasterData> data)
	{
		if (this.m_data != null)
		{
			for (int i = 0; i < this.m_data.Count; ++i)
			{
				AppDataUtil.DisposeData(this.m_data[i]);
				this.m_data[i] = null;
			}
			
			m_data.Clear();
			m_data = null;
		}

		m_prio_offset = prio_offset;
		m_data = data;
	}
}
