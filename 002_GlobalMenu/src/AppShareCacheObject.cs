/*
 * Lazily creates one shared AppCacheObject, initialized with (10, 10) on the first Instance call.
 * Every other method forwards to it. After Release they do nothing or return null or false until
 * Instance is called again.
 */
using UnityEngine;

public class AppShareCacheObject
{
	private static AppShareCacheObject m_instance;

	private static AppCacheObject m_cacheObject;

	private AppShareCacheObject()
	{
	}

	public static AppShareCacheObject Instance()
	{
		if (m_instance == null)
		{
			m_instance = new AppShareCacheObject();
			m_cacheObject = new AppCacheObject();
			m_cacheObject.Initialize(10, 10);
		}
		return m_instance;
	}

	/// <summary>
	/// Releases the shared cache, so the next Instance call builds a fresh one.
	/// </summary>
	public void Release()
	{
		if (m_instance != null)
		{
			m_cacheObject.Release();
			m_cacheObject = null;
			m_instance = null;
		}
	}

	public void DeleteAll()
	{
		if (!(m_instance == null))
		{
			m_cacheObject.DeleteAll();
		}
	}

	public GameObject GetObject(string path)
	{
		if (m_instance == null)
		{
			return null;
		}
		return m_cacheObject.GetObject(path);
	}

	public GameObject GetMenuObject(string path)
	{
		if (m_instance == null)
		{
			return null;
		}
		return m_cacheObject.GetMenuObject(path);
	}

	public bool SetStaticResources(string[] list)
	{
		if (m_instance == null)
		{
			return false;
		}
		return m_cacheObject.SetStaticResources(list);
	}

	public bool SetStaticResource(string path)
	{
		if (m_instance == null)
		{
			return false;
		}
		return m_cacheObject.SetStaticResources(path);
	}

	public void DeleteObject(GameObject obj)
	{
		if (!(m_instance == null))
		{
			m_cacheObject.DeleteObject(obj);
		}
	}
}
