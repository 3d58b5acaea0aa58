/*
 * Caches assets loaded by path with Resources.Load and returns either the loaded asset or a fresh
 * Instantiate copy of it. There are two lists. The static list is filled through SetStaticData, is
 * never evicted and is searched first. The bounded list is filled on demand by GetData and drops
 * its oldest entry when full. Initialize must run first to create the lists and set the bound.
 */
using System;
using UnityEngine;

public class AppCacheResources
{
	private struct sDataInfo
	{
		public string path;

		public UnityEngine.Object obj;

		public void Clear()
		{
			path = null;
			obj = null;
		}
	}

	/// <summary>
	/// First-in first-out, because lookups never reorder entries. Example: with a bound of 10,
	/// loading an eleventh path drops the first one loaded.
	/// </summary>
	private aeList<sDataInfo> m_list;

	private aeList<sDataInfo> m_staticList;

	private int m_cacheMax;

	public AppCacheResources()
	{
	}

	public bool Initialize(int cacheMax = 10)
	{
		if (cacheMax <= 0)
		{
			return false;
		}
		m_cacheMax = cacheMax;
		if (m_list == null)
		{
			m_list = new aeList<sDataInfo>(32);
		}
		m_list.Clear();
		if (m_staticList == null)
		{
			m_staticList = new aeList<sDataInfo>(32);
		}
		m_staticList.Clear();
		return true;
	}

	public void Release()
	{
		DeleteAll();
	}

	/// <summary>
	/// On a miss the asset is loaded; if the load fails, default is returned and nothing is cached.
	/// </summary>
	public Type GetData<Type>(string path, bool isInstance = true)
	{
		int dataIndex = GetDataIndex(m_staticList, path);
		if (dataIndex == -1)
		{
			dataIndex = GetDataIndex(m_list, path);
			if (dataIndex == -1)
			{
				return Add<Type>(m_list, path, m_cacheMax, isInstance);
			}
			if (!isInstance)
			{
				return (Type)(object)m_list[dataIndex].obj;
			}
			return (Type)(object)UnityEngine.Object.Instantiate(m_list[dataIndex].obj);
		}
		if (!isInstance)
		{
			return (Type)(object)m_staticList[dataIndex].obj;
		}
		return (Type)(object)UnityEngine.Object.Instantiate(m_staticList[dataIndex].obj);
	}

	/// <summary>
	/// Tries every path even after a failure and returns false if any of them failed.
	/// </summary>
	public bool SetStaticData<Type>(string[] list)
	{
		if (list == null)
		{
			return false;
		}
		bool result = true;
		int num = 0;
		while (true)
		{
			if (num < list.Length)
			{
				if (!SetStaticData<Type>(list[num]))
				{
					result = false;
				}
				num++;
				continue;
			}
			return result;
		}
	}

	/// <summary>
	/// A path that is already static succeeds without reloading, and a bound of -1 disables
	/// eviction.
	/// </summary>
	public bool SetStaticData<Type>(string path)
	{
		if (GetDataIndex(m_staticList, path) >= 0)
		{
			return true;
		}
		return Add<Type>(m_staticList, path, -1, false) != null;
	}

	private int GetDataIndex(aeList<sDataInfo> list, string path)
	{
		for (int i = 0; i < list.GetCount(); i++)
		{
			if (!list[i].path.Equals(path))
			{
				continue;
			}
			return i;
		}
		return -1;
	}

	private Type Add<Type>(aeList<sDataInfo> list, string path, int cacheMax, bool isInstance = true)
	{
		UnityEngine.Object @object = UnityEngine.Resources.Load(path, typeof(Type));
		if (@object == null)
		{
			return default(Type);
		}
		sDataInfo item = default(sDataInfo);
		item.path = path;
		item.obj = @object;
		// Evicts before adding, so the list never grows beyond cacheMax.
		if (cacheMax >= 0 && list.GetCount() > 0 && list.GetCount() >= cacheMax)
		{
			Delete(list, 0);
		}
		list.Add(item);
		if (!isInstance)
		{
			return (Type)(object)@object;
		}
		return (Type)(object)UnityEngine.Object.Instantiate(@object);
	}

	private void Delete(aeList<sDataInfo> list, int index)
	{
		if (list != null && index >= 0 && list.GetCount() > index)
		{
			list.RemoveAt(index);
		}
	}

	private void DeleteAll()
	{
		m_list.Clear();
		m_staticList.Clear();
	}
}
