/*
 * Hands out GameObjects by resource path with a reference count per record, and keeps released
 * objects inactive for reuse instead of destroying them. Objects in use live in m_list. When
 * DeleteObject drops a record's count to zero, DeleteInfo moves it into m_menuCacheList if it
 * carries an AppMonoBehaviourBaseMenuExtend component, or into m_cacheList otherwise, and evicts
 * the oldest entry once that list grows past its limit. GetObject reuses from m_cacheList and
 * otherwise loads through AppCacheResources; GetMenuObject first shares a non-active menu object
 * already in m_list, then tries m_menuCacheList, then loads. Initialize must run before any other
 * call, since the lists and the resource store are created there.
 */
using System;
using UnityEngine;

/// <summary>
/// メモリキャッシュ用データ
/// </summary>
public class AppCacheObject
{
    /// <summary>
    /// キャッシュデータ
    /// </summary>
    private struct sObjectInfo
    {
        /// <summary>
        /// データクリア
        /// </summary>
        public void Clear( bool isDestroy = true )
        {
            // With isDestroy false the object survives the reset, which DeleteObjectToCache relies
            // on after handing the object to a cache list.
            path = null;
            if ( isDestroy && obj != null ) {
                UnityEngine.Object.Destroy( obj );
            }
            obj = null;
            counter = 0;
        }

        /// <summary>
        /// データ登録
        /// </summary>
        public GameObject SetObject( string pathStr, GameObject data )
        {
            // The object is stored even when null, but path and counter are set only for a
            // non-null object, so a failed load leaves the record without a path.
            obj = data;
            if ( obj == null ) {
                return null;
            }

            path = pathStr;
            counter = 0;

            return obj;
        }

        /// <summary>
        /// データ削除
        /// </summary>
        public void DeleteObject()
        {
            Clear();
        }

        /// <summary>
        /// キャッシュ属性
        /// 参照が無いことを条件に動作させる
        /// </summary>
        public void DeleteObjectToCache( aeList<AppCacheObject.sObjectInfo> cacheList )
        {
            // A copy of this record, with the object deactivated and count 0, is appended to
            // cacheList, and this record is then cleared without destroying anything; the caller
            // sees obj become null and drops the record from m_list. A record with no object adds
            // nothing.
            if ( cacheList == null ) {
                return;
            }

            //  非表示にして、キャッシュリストへ突っ込む
            if ( obj != null ) {
                obj.SetActive( false );
                counter = 0;
                cacheList.Add( this );
            }

            //  登録情報削除
            Clear(false);
        }

        /// <summary>
        /// カウンター加算
        /// </summary>
        public int AddCounter()
        {
            // Counts the holders sharing the object; GetMenuObject can raise it above 1 by handing
            // out the same object again.
            return counter += 1;
        }

        /// <summary>
        /// カウンター減算
        /// </summary>
        public int SubCounter()
        {
            return counter -= 1;
        }

        public string path;
        public GameObject obj;
        public int counter;
    };

/** 変数 */
    private AppCacheResources m_memResources;
    /// <summary>
    /// Records handed out and not yet fully released; the same path can appear several times.
    /// </summary>
    private aeList<sObjectInfo> m_list;
    /// <summary>
    /// Released non-menu objects, oldest first, capped at m_cacheMax.
    /// </summary>
    private aeList<sObjectInfo> m_cacheList;
    /// <summary>
    /// Released menu objects, oldest first, capped at m_menuCacheMax.
    /// </summary>
    private aeList<sObjectInfo> m_menuCacheList;
    private bool m_isInitialized = false;
    private int m_cacheMax = 0;
    private int m_menuCacheMax = 0;

/** 関数 */

    /// <summary>
    /// 初期化
    /// </summary>
	public bool Initialize( int cacheMax = 10, int menuCacheMax = 10 )
    {
        // A negative cacheMax fails; menuCacheMax is used as given.
        if ( cacheMax < 0 ) {
            return false;
        }


        //  キャッシュリソース初期化
        if ( m_memResources == null ) {
            // The resource store is created and sized only on the first call; later calls only
            // release its contents.
            m_memResources = new AppCacheResources();
            m_memResources.Initialize( cacheMax );
        }
        m_memResources.Release();

        //  リスト更新
        m_list = new aeList<sObjectInfo>( 32 );

        //  非表示になったオブジェクトを格納するためのキャッシュリスト作成
        m_cacheList = new aeList<sObjectInfo>( 32 );

        //  メニュー専用のキャッシュリストを作る
        m_menuCacheList = new aeList<sObjectInfo>( 32 );

        //  キャッシュリストの数の格納
        m_cacheMax = cacheMax;

        //  メニュー用キャッシュリストの数
        m_menuCacheMax = menuCacheMax;

        m_isInitialized = true;
        return true;
    }

    /// <summary>
    /// 廃棄
    /// </summary>
    public void Release()
    {
        //  登録してあるリストデータを全て削除
        this.DeleteAll();

        //  キャッシュリソースの削除
        m_memResources.Release();

        // DeleteAll runs first and needs the lists, so Release must follow Initialize; afterwards
        // every getter returns null until Initialize runs again.
        m_list = null;
        m_cacheList = null;
        m_menuCacheList = null;
        m_cacheMax = 0;
        m_menuCacheMax = 0;
        m_isInitialized = false;
    }

    /// <summary>
    /// 一時保持データ全削除
    /// </summary>
    public void DeleteAll()
    {
        //  本データ
        for ( int i = 0; i < m_list.GetCount(); i++ ) {
            // Every object in all three lists is destroyed, including objects still handed out,
            // and the lists are then emptied.
            sObjectInfo info = m_list[i];
            info.Clear();
        }
        m_list.Clear(); //  リスト削除

        //  キャッシュデータ
        for ( int i = 0; i < m_cacheList.GetCount(); ++i ) {
            sObjectInfo info = m_cacheList[i];
            info.Clear();
        }
        m_cacheList.Clear(); //  リスト削除

        //  メニュー用キャッシュデータ
        for ( int i = 0; i < m_menuCacheList.GetCount(); ++i) {
            m_menuCacheList[i].Clear();
        }
        m_menuCacheList.Clear(); //  リスト削除
    }

    /// <summary>
    /// オブジェクト取得
    /// </summary>
    public GameObject GetObject( string path )
    {
        if ( m_isInitialized == false ) {
            return null;
        }

        //	取得したパスのデータを検査して以下のように処理する
        //	リストにデータが無い場合はロードして取得して扱う
        //	リスト内のデータがキャッシュリストに無い場合はそのまま参照を加算して返す
        //	リスト内のデータがキャッシュリストにある場合はそちらから呼び出し参照を加えて返す

        sObjectInfo info = new sObjectInfo();
        info.Clear();

        // Only the cache list is searched, so a path already held in m_list is requested again
        // from AppCacheResources rather than shared.
        int index = this.GetEqualsObjectIndex( m_cacheList, path );
        if ( index == -1 ) {
            info.SetObject( path, m_memResources.GetData<GameObject>( path, true ) );
            if ( info.obj != null ) {
                info.AddCounter();
                m_list.Add( info );
            }
            //	ロードで取ったものなのでパスを格納しておく必要がある
        }
        else {
            // A cached record whose object was destroyed is discarded and replaced by a fresh
            // load.
            info = m_cacheList[index];
            if ( info.obj != null ) {
                m_cacheList.RemoveAt( index );
            }
            else {
                m_cacheList.RemoveAt( index );
                info.Clear();
                info.SetObject( path, m_memResources.GetData<GameObject>( path, true ) );
            }

            //  ロードで取ったものなのでパスを格納しておく必要がある
            if ( info.obj != null ) {
                info.AddCounter();
                m_list.Add( info );
            }
        }

        // Objects taken from the cache were deactivated when cached and are returned without being
        // reactivated here.
        return info.obj;
    }

    /// <summary>
    /// オブジェクト取得
    /// メニューではキャッシュの仕組みが違うのでこちらから取得
    /// </summary>
    public GameObject GetMenuObject( string path )
    {
        if ( m_isInitialized == false ) {
            return null;
        }

        //	取得したパスのデータを検査して以下のように処理する
        //	リストにデータが無い場合はロードして取得して扱う
        //	リスト内のデータがメニューキャッシュリストに無い場合はそのまま参照を加算して返す
        //	リスト内のデータがメニューキャッシュリストにある場合はそちらから呼び出し参照を加えて返す

        sObjectInfo info = new sObjectInfo();
        info.Clear();
        
        //	リストデータを検査します
        int[] retList = this.GetEqualsObjectIndexList( m_list, path );
        // First pass: find a same-path menu object in m_list whose status is not Active and share
        // it by raising its count. Records whose object is gone are removed, and because RemoveAt
        // shifts later indices, the index list is rebuilt and the scan restarts.
        if ( retList != null && retList.Length > 0 ) {
            int index = -1;
            while ( retList != null && retList.Length > 0 ) {
                ++index;
                if ( index >= retList.Length ) {
                    break;
                }

                //  ヌルチェック
                if ( m_list[ retList[ index ] ].obj == null ) {
                    m_list.RemoveAt( retList[ index ] );
                    retList = this.GetEqualsObjectIndexList( m_list, path );
                    index = -1;
                    continue;
                }

                //  メニューの状態を調べます-------------------------------
                sObjectInfo list_info = m_list[ retList[ index ] ];
                AppMonoBehaviourBaseMenuExtend component = list_info.obj.GetComponent<AppMonoBehaviourBaseMenuExtend>();

                //  コンポーネント無ければ次へ
                if ( component == null ) {
                    // Objects without the menu component are never shared from m_list.
                    continue;
                }

                //  表示中エラー
                if ( component.GetMenuStatusID() == AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active ) {
                    // An Active menu is in view and is not handed out a second time.
                    continue;
                }

                //  ここまできたら本リストに非表示状態で見つかったデータがある
                //  ここでの参照カウント加算は必要無いかもしれないが格納して戻る
                info = m_list[ retList[ index ] ];
                info.AddCounter();
                // The record is a struct copy, so the raised count is written back.
                m_list[ retList[ index ] ] = info;
                break;
            }
        }

        //  Nullチェック。ここまで来ているということは以下のどちらかの状態
        //  本リストにそもそも何も登録されていない
        //  本リストにはデータはあるがすべて表示中
        if ( info.obj == null ) {
            //	取得したパスのデータを検査して以下のように処理する
            //	メニューキャッシュリストにデータが無い場合はロードして取得して扱う
            //	メニューキャッシュリストにない場合はエラー
            //	メニューキャッシュリストにある場合はそちらから呼び出し参照を加えて返す

            retList = this.GetEqualsObjectIndexList( m_menuCacheList, path );
            // Second pass over m_menuCacheList with the same cleanup and status checks; a match is
            // moved back into m_list with its count raised from 0 to 1.
            if ( retList != null && retList.Length > 0 ) {
                int index = -1;
                while ( retList != null && retList.Length > 0 ) {
                    ++index;
                    if ( index >= retList.Length ) {
                        break;
                    }

                    //  ヌルチェック
                    if ( m_menuCacheList[ retList[ index ] ].obj == null ) {
                        m_menuCacheList.RemoveAt( retList[ index ] );
                        retList = this.GetEqualsObjectIndexList( m_menuCacheList, path );
                        index = -1;
                        continue;
                    }

                    //  メニューステータスを見つける-----------------------------------
                    sObjectInfo cache_info = m_menuCacheList[ retList[ index ] ];
                    AppMonoBehaviourBaseMenuExtend component = cache_info.obj.GetComponent<AppMonoBehaviourBaseMenuExtend>();
                    
                    //  コンポーネントが無ければ次へ
                    if ( component == null ) {
                        continue;
                    }
                    //  非表示状態をチェックする
                    if ( component.GetMenuStatusID() == AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active ) {
                        continue;
                    }

                    //  ここでキャッシュリストから取ったリストを本リストへ入れ直し-----------
                    //  格納
                    info = m_menuCacheList[ retList[ index ] ];

                    //  キャッシュリストから削除
                    m_menuCacheList.RemoveAt( retList[ index ] );
                    
                    //  ここでの参照加算は必要か不明だが入れておく
                    info.AddCounter();

                    //  本リストへ戻す
                    m_list.Add( info );
                    break;
                }
            }

            //  Nullチェック。ここまで来ているということは読み込みからやり直しの処理が必要
            if ( info.obj == null ) {
                //	ロードで取ったものなのでパスを格納しておく必要がある
                info.SetObject( path, m_memResources.GetData<GameObject>( path, true ) );
                // Last resort is a fresh load; if it fails, nothing is added and null is returned.
                if ( info.obj != null ) {
                    info.AddCounter();
                    m_list.Add( info );
                }
            }
        }

        return info.obj;
    }

    /// <summary>
    /// 特定データの切り離し
    /// </summary>
    public bool SetStaticResources( string[] list )
    {
        // Both overloads refuse before Initialize and otherwise pass the paths unchanged to
        // AppCacheResources.SetStaticData.
        if ( m_isInitialized == false ) {
            return false;
        }

        if ( list == null ) {
            return false;
        }

        //	リソースに対して切り離し希望のファイルリストを与えて、切り離し、保存リストに格納してもらう
        return m_memResources.SetStaticData<UnityEngine.GameObject>( list );
    }

    /// <summary>
    /// 特定データの切り離し
    /// </summary>
    public bool SetStaticResources( string path )
    {
        if ( m_isInitialized == false ) {
            return false;
        }

        return m_memResources.SetStaticData<GameObject>( path );
    }

    /// <summary>
    /// オブジェクト削除
    /// </summary>
    public void DeleteObject( GameObject obj )
    {
        if ( m_isInitialized == false ) {
            return;
        }

        if ( obj == null ) {
            return;
        }
        
        // Only the first record holding obj is decremented, and objects not handed out by this
        // cache are ignored. For example, an object shared twice by GetMenuObject has count 2, so
        // the first DeleteObject leaves it at 1 and only the second moves it to a cache list.
        int index = this.GetEqualsObjectIndex( m_list, obj );
        if ( index < 0 || index >= m_list.GetCount() ) {
            return;
        }

        //  リストリンク
        sObjectInfo info = m_list[index];

        //  減算
        info.SubCounter();

        //  リスト更新
        m_list[index] = info;

        if ( info.counter <= 0 ) {
            this.DeleteInfo(index);
        }
    }

    /// <summary>
    /// キャッシュデータ削除
    /// </summary>
    private void DeleteInfo( int index )
    {
        if ( index < 0 ) {
            return;
        }

        if ( index >= m_list.GetCount() ) {
            return;
        }

        sObjectInfo info = m_list[index];
        aeList<sObjectInfo> cacheList = null;
        int cacheMax = 0;
        // The target list and its limit depend on whether the object has the menu component.
        if ( this.IsMenuObject(info) == false ) {
            cacheList = m_cacheList;
            cacheMax = m_cacheMax;
        }
        else {
            cacheList = m_menuCacheList;
            cacheMax = m_menuCacheMax;
        }

        //  キャッシュ情報へ更新
        info.DeleteObjectToCache( cacheList );
            
        m_list[index] = info;

        //  ヌルの場合削除
        if ( m_list[index].obj == null ) {
            m_list.RemoveAt( index );
            // At most one eviction per call: once the list exceeds its limit, the oldest entry at
            // index 0 is destroyed and removed. With a limit of 10, caching an 11th object evicts
            // the first.
            if ( cacheList.GetCount() > cacheMax ) {
                cacheList[0].Clear();
                cacheList.RemoveAt( 0 );
            }
        }
    }

    /// <summary>
    /// 指定データのリスト上の番号を返す
    /// </summary>
    private int GetEqualsObjectIndex( aeList<sObjectInfo> list, GameObject obj )
    {
        // Returns the first record whose object equals obj, or -1 for a null obj, an empty list or
        // no match.
        if ( obj == null ) {
            return -1;
        }

        if ( list.GetCount() <= 0 ) {
            return -1;
        }

        for ( int i = 0; i < list.GetCount(); i++ ) {
            if ( list[i].obj.Equals( obj ) == false ) {
                continue;
            }

            return i;
        }

        return -1;
    }

    /// <summary>
    /// リストから指定パスを検索し、見つからない場合-1、見つかれば番号を返す
    /// </summary>
    private int GetEqualsObjectIndex( aeList<sObjectInfo> list, string path )
    {
        // Exact string match on path; the first match wins.
        if ( path == null ) {
            return -1;
        }

        if ( list.GetCount() <= 0 ) {
            return -1;
        }

        for ( int i = 0; i < list.GetCount(); i++ ) {
            if ( list[i].path.Equals( path ) == false ) {
                continue;
            }

            return i;
        }

        return -1;
    }

    /// <summary>
    /// リストから指定パスを検索し、見つかった数字の配列を返す
    /// </summary>
    private int[] GetEqualsObjectIndexList( aeList<sObjectInfo> list, string path )
    {
        //  パスが無い場合はヌル
        if ( string.IsNullOrEmpty( path ) ) {
            // Returns every matching index in ascending order, or null for an empty path or a null
            // or empty list; callers also treat a zero-length array as no match.
            return null;
        }

        //  リストがヌルだから何も見つかりません
        if ( list == null ) {
            return null;
        }

        //  リストが空だから何も見つかりません
        if ( list.GetCount() <= 0 ) {
            return null;
        }

        //  リストに見つかったデータを格納する
        aeList<int> retList = new aeList<int>( 32 );

        for ( int i = 0; i < list.GetCount(); i++ ) {
            if ( list[i].path.Equals( path ) == false ) {
                continue;
            }

            retList.Add( i );
        }

        return retList.ToArray();
    }

    /// <summary>
    /// リストデータがメニュー用か判定
    /// </summary>
    private bool IsMenuObject( sObjectInfo info )
    {
        // A record counts as a menu object exactly when its object carries
        // AppMonoBehaviourBaseMenuExtend; a record with no object counts as non-menu.
        if ( info.obj == null ) {
            return false;
        }
        AppMonoBehaviourBaseMenuExtend component = info.obj.GetComponent<AppMonoBehaviourBaseMenuExtend>();

        if ( component == null ) {
            return false;
        }
        return true;
    }
};
