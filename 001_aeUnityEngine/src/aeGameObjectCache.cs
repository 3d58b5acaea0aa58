/*
 * Keeps GameObjects for reuse in fixed-size slot arrays, one array per integer tag, behind a
 * lazily created singleton reached through the static methods. Regist fills the first empty slot
 * of a tag, or evicts the oldest-positioned entry when all slots are full, and returns a handle.
 * GetGameObject hands back the first object stored under a key and clears that slot without
 * destroying the object. The Delete overloads destroy cached objects for every tag, one tag or one
 * handle. A tag's capacity must be known, from the constructor or AddCacheDirectory, before the
 * tag is used.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 一度使用したGameObjectをキャッシュし、再利用するためのクラス
/// </summary>
public class aeGameObjectCache : aeBase
{
    // ディレクトリのキャッシュ数
    public enum eCacheCount
    {
        /// <summary>
        /// Slot counts per tag; the constructor pairs each value with the eTag member of the same
        /// name.
        /// </summary>
        Effect = 10,
        UIAnimation = 5,
    };

    // ディレクトリのTag
    public enum eTag
    {
        Effect = 0,
        UIAnimation,
        Max,
    }

    /// <summary>
    /// One cache slot; an empty slot has handle_id -1 and a null obj.
    /// </summary>
    private struct stObjectChache
    {
        public long handle_id;
        public UnityEngine.GameObject obj;
        public string key_name;
    };
    
    /// <summary>
    /// Shared counter that increases with every registration in any tag, so each handle is distinct
    /// across tags.
    /// </summary>
    private static long m_handle_id = 0;
    private static aeGameObjectCache m_instance;

    /// <summary>
    /// Maps tag to slot capacity; PrepareChache reads it to size a tag's array.
    /// </summary>
    private Dictionary<int, int> m_cache_maxima;
    /// <summary>
    /// Maps tag to its slot array; the arrays are created lazily on first use of the tag.
    /// </summary>
    private Dictionary <int, stObjectChache[]> m_caches;

    private aeGameObjectCache () {
        // キャッシュする上限数の登録
        m_cache_maxima = new Dictionary<int, int>();
        m_cache_maxima.Add((int)eTag.Effect, (int)eCacheCount.Effect);
        m_cache_maxima.Add((int)eTag.UIAnimation, (int)eCacheCount.UIAnimation);

        if (m_caches == null)
        {
            m_caches = new Dictionary <int, stObjectChache[]>();
        }
    }

    private static aeGameObjectCache GetInstance ()
    {
        if (m_instance == null)
        {
            m_instance = new aeGameObjectCache ();
        }

        return m_instance;
    }

    public static long Regist (int tag, string key_name, UnityEngine.GameObject obj)
    {
        return GetInstance ().RegistCache (tag, key_name, obj);
    }

    /// <summary>
    /// キャッシュの準備 
    /// </summary>
    /// <param name="tag">Tag.</param>
    private void PrepareChache (int tag)
    {
        // 不正な値が入っていた時用
        if (tag <= -1) 
        {
            return;
        }

        // 初期化
        if (m_caches.ContainsKey (tag) == false) 
        {
            // A tag missing from m_cache_maxima makes this indexer throw KeyNotFoundException.
            m_caches.Add (tag, new stObjectChache [m_cache_maxima [tag]]);

            for (int i = 0; i < m_caches [tag].Length; i++)
            {
                Initialize (tag, i, true);
            }
        } 
    }

    private void Initialize (int tag, int index, bool delete)
    {
        // When delete is false, only the slot is cleared and the object stays alive, because the
        // caller has taken it or it has been copied to another slot.
        if (m_caches [tag] [index].obj != null)
        {
            if (delete)
            {
                aeGameObject.Delete (m_caches [tag] [index].obj);
            }
        }

        m_caches [tag] [index].handle_id = -1;
        m_caches [tag] [index].obj = null;
        m_caches [tag] [index].key_name = "";
    }

    public static void AddCacheDirectory (Dictionary<int ,int> data)
    {
        foreach (KeyValuePair<int, int> pair in data)
        {
            if (GetInstance  ().m_cache_maxima.ContainsKey (pair.Key) == false)
            {
                // Tags that are already known are skipped, so an existing capacity is never
                // changed.
                GetInstance ().m_cache_maxima.Add (pair.Key, pair.Value);
                GetInstance ().m_caches.Add (pair.Key, new stObjectChache [pair.Value]);

                for (int i = 0; i < GetInstance ().m_caches [pair.Key].Length; i++)
                {
                    GetInstance ().Initialize (pair.Key, i, true);
                }
            }
        }
    }

    /// <summary>
    /// GameObjectのCache登録処理 
    /// </summary>
    /// <param name="tag">Tag.</param>
    /// <param name="key_name">Key name.</param>
    /// <param name="obj">Object.</param>
    public long RegistCache (int tag, string key_name, UnityEngine.GameObject obj)
    {
        // 不正な値が入っていた時用
        if (tag <= -1)
        {
            return -1; 
        }

        PrepareChache (tag);

        // 空いているインデックスを探す
        int index = GetEmptyIndex (tag);

        // Full cache: DeleteLastIndex frees the final slot, and the new entry goes there.
        if (index == -1)
        {
            // 見つからなかった時は、0番のインデックス先を空にしてから、次に空いているインデックスとする
            index = DeleteLastIndex (tag);
        }

        // キャシュの更新
        return SetChache (tag, key_name, obj, index);
    }

    private long SetChache (int tag, string key_name, UnityEngine.GameObject obj, int index)
    {
        // Post-increment, so the first registration returns 0 and the next returns 1.
        m_caches [tag] [index].handle_id = m_handle_id++;
        m_caches [tag] [index].obj = obj;
        m_caches [tag] [index].key_name = key_name;

        return m_caches [tag] [index].handle_id;
    }

    /// <summary>
    /// モード変更時などの切り替え時にキャッシュしておく必要がないものを張っていた場合Cacheの削除を行う
    /// モードを切り替える時に、アプリを閉じる時 (OnDestroyなどで処理をすること) に呼び出すこと。
    /// </summary>
    public static void Delete ()
    {
        // Clears every tag and destroys each cached object.
        GetInstance ().Remove ();
    }

    public static void Delete (int tag)
    {
        GetInstance ().Remove (tag);
    }

    public static void Delete (long handle_id)
    {
        GetInstance ().Remove (handle_id);
    }

    private void Remove ()
    {
        if (m_caches == null)
        {
            return;
        }
            
        foreach (KeyValuePair<int, stObjectChache[]> caches in m_caches)
        {
            Remove (caches.Key);
        }
    }

    private void Remove (int tag)
    {
        if (m_caches == null || m_caches.ContainsKey (tag) == false)
        {
            return;
        }

        for (int i = 0; i < m_caches [tag].Length; i++)
        {
            Initialize (tag, i, true);
        }
    }

    private void Remove (long handle_id)
    {
        if (m_caches == null)
        {
            return;
        }

        foreach (KeyValuePair<int, stObjectChache[]> caches in m_caches)
        {
            for (int i = 0; i < m_caches [caches.Key].Length; i++)
            {
                // Stops at the first match, and only that slot's object is destroyed.
                if (handle_id == m_caches [caches.Key] [i].handle_id)
                {
                    Initialize (caches.Key, i, true);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 先頭の要素を削除し、各インデックスを１ずらす 
    /// </summary>
    /// <returns>The last index.</returns>
    /// <param name="tag">Tag.</param>
    private int DeleteLastIndex (int tag)
    {
        // 0インデックスの削除
        int i = 0;
        Initialize (tag, i, true);

        // 0インデックス以外の要素をずらす
        i = 0;

        // Example with capacity 5 and slots A B C D E: A is destroyed, B C D E move to slots 0 to
        // 3, and slot 4 is cleared without destroying E, since E now also sits in slot 3. The
        // method then returns 4.
        for (; i < m_caches [tag].Length - 1; i++)
        {
            m_caches [tag] [i] = m_caches [tag] [i + 1];
        }

        // 最後のインデックスは初期化するが、GameObject削除はおこなわない
        Initialize (tag, i, false);

        // インデックスを１つ前にずらす
        return m_caches [tag].Length - 1;
    }

    private int GetEmptyIndex (int tag)
    {
        for (int i = 0; i < m_caches [tag].Length; i++)
        {
            // A UnityEngine.Object destroyed elsewhere compares equal to null, so its slot also
            // counts as empty.
            if (m_caches [tag] [i].obj == null)
            {
                return i;
            }
        }

        return -1;
    }

    public static UnityEngine.GameObject GetGameObject (int tag, string key_name)
    {
        return GetInstance ().GetObject (tag, key_name);
    }

    /// <summary>
    /// GameObjectの取得 
    /// </summary>
    /// <param name="tag">Tag.</param>
    /// <param name="key_name">Key name.</param>
    private UnityEngine.GameObject GetObject (int tag, string key_name)
    {
        // 不正な値が入っていた時用
        if (tag <= -1)
        {
            return null;
        }

        PrepareChache (tag);

        for (int i = 0; i < m_caches [tag].Length; i++)
        {
            // The first slot with this key wins. Its object is returned and the slot is cleared,
            // so a second lookup with the same key finds nothing unless another slot holds that
            // key.
            if (m_caches [tag] [i].key_name == key_name)
            {
                UnityEngine.GameObject obj = m_caches [tag] [i].obj;
                Initialize (tag, i, false);
                return obj;
            }
        }

        return null;
    }
}
