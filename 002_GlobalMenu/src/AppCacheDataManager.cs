/*
 * Keeps a process-wide map from string keys to arbitrary objects, each paired with a reference
 * count. StoreObject and GrabObject raise the count, DropObject lowers it and removes the entry at
 * zero or below, and GetObject reads without changing it. Whenever an entry leaves the map, its
 * value is disposed if it implements IDisposable. ClearCache and Dispose remove every entry
 * regardless of its count.
 */
using System;
using System.Collections.Generic;

//----------------------------------------------------------------------------
/*
	キャッシュ情報管理
*/
//----------------------------------------------------------------------------
public class AppCacheDataManager : aeBase {

	/** 内部キャッシュ管理値. */
	private struct stInnerCacheDataValue {
		/// <summary>
		/// The struct is copied on every read from the dictionary. Each method that changes refcnt
		/// therefore writes the copy back with m_cache_data[key] = ...; without that step the
		/// change would be lost.
		/// </summary>
		public int refcnt;						// リファレンスカウント
		public object target_val;				// 値
	}

	//----------------------------------------------------------------------------
	// 各種変数群

	/** キャッシュデータ管理値. */
	private Dictionary<string, stInnerCacheDataValue> m_cache_data;

	//----------------------------------------------------------------------------
	// ライフサイクル

	//--------------------------------------------------------------------
	/**
		コンストラクタ.
	*/
	public AppCacheDataManager()
	{
		m_cache_data = new Dictionary<string, stInnerCacheDataValue>();
	}

	//--------------------------------------------------------------------
	// シングルトンアクセス用

	/** 唯一のインスタンス. */
	private static AppCacheDataManager s_instance = new AppCacheDataManager();

	//--------------------------------------------------------------------
	/**
		インスタンスの取得.
	*/
	public static AppCacheDataManager GetInstance()
	{
		return s_instance;
	}


	//--------------------------------------------------------------------
	/**
		後始末.
	*/
	public override void Dispose()
	{
		// メンバを見て後始末を行う
		InnerClearCache();
		// After this, every instance member, including Dispose itself, throws
		// NullReferenceException because each one reads m_cache_data. GetInstance still returns
		// this object.
		m_cache_data = null;
	}


	//--------------------------------------------------------------------
	/**
		キャッシュクリア.
	*/
	public void ClearCache()
	{
		InnerClearCache();
	}

	//--------------------------------------------------------------------
	/**
		キャッシュクリア（内部）.
	*/
	private void InnerClearCache()
	{
		// Keys are copied to an array first because removing entries while enumerating the
		// dictionary's Keys would throw InvalidOperationException.
		string[] keys = new string[m_cache_data.Count];
		m_cache_data.Keys.CopyTo(keys, 0);

		// キャッシュ情報を破棄する（強制破棄）
		foreach (string key in keys)
		{
			if (m_cache_data.ContainsKey(key))
			{
				stInnerCacheDataValue rm_val = m_cache_data[key];
				m_cache_data.Remove(key);
				// Values are disposed even when their count is above zero, so objects still held
				// by other callers are disposed here too.
				InnerValueDispose(rm_val);
			}
		}

		m_cache_data.Clear();
	}

	//--------------------------------------------------------------------
	/**
		キー存在確認.
		@param key キー.
		@retval true=存在/false=存在しない.
	*/
	public bool IsExists(string key)
	{
		// A null key makes ContainsKey throw ArgumentNullException, here and in the other lookups.
		if (m_cache_data.ContainsKey(key))
		{
			return true;
		}
		return false;
	}

	//--------------------------------------------------------------------
	/**
		キーから値を取得.
		@param key キー.
		@retval 存在しない場合はnullを返す.
	*/
	public object GetObject(string key)
	{
		object target = null;
		if (m_cache_data.ContainsKey(key))
		{
			target = m_cache_data[key].target_val;
		}
		return target;
	}

	//--------------------------------------------------------------------
	/**
		情報を格納する.
		@param key キー.
		@param val 格納する値.
	*/
	public void StoreObject(string key, object val)
	{
		stInnerCacheDataValue inner_val;
		// Storing under an existing key adds one to the count and replaces the value; the previous
		// value is not disposed. For example, StoreObject("k", a) gives count 1, then
		// StoreObject("k", b) gives count 2 holding b, so two DropObject calls are needed before b
		// is disposed.
		if (m_cache_data.ContainsKey(key))
		{
			inner_val = m_cache_data[key];
			// 既に登録されているデータは格納
			inner_val.refcnt++;
		}
		else
		{
			// 登録無し
			inner_val = new stInnerCacheDataValue();
			inner_val.refcnt = 1;// 初回格納
		}
		inner_val.target_val = val;
		m_cache_data[key] = inner_val;
	}

	//--------------------------------------------------------------------
	/**
		キーから値を取得して、リファレンスカウントを上げる.
		@param key キー.
		@retval 存在しない場合はnullを返す.
	*/
	public object GrabObject(string key)
	{
		object target = null;
		if (m_cache_data.ContainsKey(key))
		{
			stInnerCacheDataValue inner_val = m_cache_data[key];
			inner_val.refcnt++;

			m_cache_data[key] = inner_val;
			target = inner_val.target_val;
		}
		return target;
	}

	//--------------------------------------------------------------------
	/**
		キーから値を取得して、リファレンスカウントを下げる.
		リファレンスカウントは減算する、0以下になったら情報破棄
		@param key キー.
	*/
	public void DropObject(string key)
	{
		if (m_cache_data.ContainsKey(key))
		{
			stInnerCacheDataValue inner_val = m_cache_data[key];
			// For example, after one StoreObject and one GrabObject the count is 2. The first
			// DropObject leaves 1; the second reaches 0, removes the key and disposes the value.
			// Dropping a missing key does nothing.
			inner_val.refcnt--;

			// リファレンスカウントが0以下になったら情報を破棄する
			if (inner_val.refcnt <= 0)
			{
				m_cache_data.Remove(key);
				InnerValueDispose(inner_val);
			}
			else
			{
				m_cache_data[key] = inner_val;
			}
		}
	}

	//--------------------------------------------------------------------
	/**
		キャッシュ情報の開放処理.
		@param inner_val 内部管理値.
	*/
	private void InnerValueDispose(stInnerCacheDataValue inner_val)
	{
		// 開放可能であれば処理をする
		IDisposable dispose = inner_val.target_val as IDisposable;
		if (dispose != null)
		{
			dispose.Dispose();
		}
	}
}
