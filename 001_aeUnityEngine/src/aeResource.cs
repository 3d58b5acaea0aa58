/*
 * Caches assets from Resources.Load in per-tag dictionaries behind a lazily created static
 * instance, evicting the oldest entry when a tag reaches its cap. Each tag pairs a name-to-object
 * dictionary in m_caches with a fixed-size name array in m_cache_keys that records insertion
 * order; AddCache, DelCache, AddKey and RemoveKey keep the two in step. Static Load calls go
 * through GetFile, which returns a cached object or loads, caches and returns a new one,
 * optionally through aeGameObject.Copy. Release drops both maps, and Initialize must run before
 * they are used again.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using aeUnityEngine;

/// <summary>
/// リソースマネージャ
/// </summary>
public class aeResource : aeBase {
  /// <summary>
  /// キャッシュ数上限
  /// </summary>
  enum eCacheCount {
    /// <summary>
    /// The constructor copies Bgm through UIFont into m_cache_maxima but not None, so GetMaxCount
    /// for the None tag returns 0. Se's value also serves as the load count that triggers auto
    /// unload in GetFile.
    /// </summary>
    Bgm       = 10,
    Se        = 40,
    Voice     = 40,
    UIAtlas   = 5,
    Effect    = 10,
    AnimSprite= 10,
    UIFont    = 2,
    None      = 0,
  }

  /// <summary>
  /// ステック種別
  /// </summary>
  public enum eTag {
    Bgm,              //!< BGM
    Se,               //!< 効果音
    Voice,            //!< 台詞
    UIAtlas,          //!< UI用アトラス
    Effect,           //!< エフェクト
    AnimSprite,       //!< アニメーション用スプライト
    UIFont,           //!< UI用フォント
    None,             //!< なし
    Max,
  };

  private static aeResource   m_instance          = null;

  Dictionary<int, int>                              m_cache_maxima;           //!< キャッシュ数上限
  /// <summary>
  /// Per tag, a name array as long as the cap, filled from index 0 in insertion order with empty or
  /// null slots after the last name; index 0 is the next eviction.
  /// </summary>
  Dictionary<int, string[]>                         m_cache_keys;             //!< キャッシュリソース名
  Dictionary<int, Dictionary<string, UnityEngine.Object>>      m_caches;                 //!< リソースキャッシュ
  int                               m_load_count;             //!< ロード数
  bool                              m_auto_unload_flag;       //!< リソース自動アンロードフラグ

  /// <summary>
  /// コンストラクタ
  /// </summary>
  public aeResource() {
    m_cache_maxima= new Dictionary<int, int>();
    m_cache_maxima.Add( (int)eTag.Bgm,        (int)eCacheCount.Bgm );
    m_cache_maxima.Add( (int)eTag.Se,         (int)eCacheCount.Se );
    m_cache_maxima.Add( (int)eTag.Voice,      (int)eCacheCount.Voice );
    m_cache_maxima.Add( (int)eTag.UIAtlas,    (int)eCacheCount.UIAtlas );
    m_cache_maxima.Add( (int)eTag.Effect,     (int)eCacheCount.Effect );
    m_cache_maxima.Add( (int)eTag.AnimSprite, (int)eCacheCount.AnimSprite );
    m_cache_maxima.Add( (int)eTag.UIFont,     (int)eCacheCount.UIFont );

    // 初期化
    this.Initialize();
  }
  public override void Dispose() {
    // Releases the shared static instance, whichever object Dispose is called on, and clears
    // m_instance so the next static call builds a new one.
    if( m_instance != null ) {
      m_instance.Release();
      m_instance = null;
    }
  }

  /// <summary>
  /// リソース解放
  /// </summary>
  public void Release() {
    if( m_caches != null ) {
      m_caches.Clear();
      m_caches = null;
      m_cache_keys.Clear();
      m_cache_keys = null;
      // HACK: リソースの解放
      Resources.UnloadUnusedAssets();
    }
  }

  /// <summary>
  /// リフレッシュ
  /// </summary>
  public static void Reflash() {
    // DelCache(tag) changes only the inner dictionaries, so the outer dictionary can be enumerated
    // while entries are removed.
    foreach( KeyValuePair<int, Dictionary<string, UnityEngine.Object>> data in m_instance.m_caches ) {
      m_instance.DelCache( data.Key );
    }
    // リソースの解放
    Resources.UnloadUnusedAssets();
  }

  /// <summary>
  /// アセットのアンロード
  /// </summary>
  public static void UnloadAsset( UnityEngine.Object obj ) {
    GetInstance().Release( obj );
  }
  public void Release( UnityEngine.Object obj ) {
    Resources.UnloadAsset( obj );
  }

  /// <summary>
  /// インスタンス取得
  /// </summary>
  /// <returns></returns>
  static aeResource GetInstance() {
    if( m_instance == null ) {
      m_instance = new aeResource();
    }
    return m_instance;
  }

  /// <summary>
  /// 初期化
  /// </summary>
  void Initialize() {
    if( m_caches == null ) {
      // キャッシュ初期化
      m_caches      = new Dictionary<int, Dictionary<string, UnityEngine.Object>>();
      m_cache_keys    = new Dictionary<int, string[]>();

      // Every eTag except Max gets a cache, including None with capacity 0 and an empty key array.
      // The second loop adds tags that exist only in m_cache_maxima.
      foreach( eTag _tag in Enum.GetValues(typeof( eTag )) ) {
        if( _tag == eTag.Max ) continue;
        m_caches.Add( (int)_tag, new Dictionary<string, UnityEngine.Object>( this.GetMaxCount( (int)_tag ) ) );
        m_cache_keys.Add( (int)_tag,  new string[ this.GetMaxCount( (int)_tag ) ] );
      }
      foreach( KeyValuePair<int, int> _max in m_cache_maxima ) {
        if( m_caches.ContainsKey( _max.Key ) ) continue;
        m_caches.Add( _max.Key, new Dictionary<string, UnityEngine.Object>( _max.Value ) );
        m_cache_keys.Add( _max.Key, new string[ _max.Value ] );
      }
    }

    // ロードカウント設定
    m_load_count = 0;
    // リソースの自動アンロードを有効に
    m_auto_unload_flag = true;
  }

  /// <summary>
  /// キャッシュ数ディレクトリの設定
  /// </summary>
  public static void AddCacheDirectory( Dictionary<int, int> data ) {
    foreach( KeyValuePair<int, int> _data in data ) {
      // Tags already present are skipped, so built-in caps cannot be changed here.
      if( GetInstance().m_cache_maxima.ContainsKey( _data.Key ) ) continue;
      GetInstance().m_cache_maxima.Add( _data.Key, _data.Value );
      GetInstance().m_caches.Add( _data.Key, new Dictionary<string, UnityEngine.Object>( _data.Value ) );
      GetInstance().m_cache_keys.Add( _data.Key, new string[ _data.Value ] );
    }
  }

  /// <summary>
  /// 最大キャッシュ数取得
  /// </summary>
  int GetMaxCount( int tag ) {
    if( !m_cache_maxima.ContainsKey( tag ) ) {
      return 0;
    }
    return m_cache_maxima[ tag ];
  }

  /// <summary>
  /// 読み込み
  /// </summary>
  public static T Load<T>( string file_path ) where T : UnityEngine.Object {
    // Loads under eTag.None, whose cap is 0, so AddCache refuses the object and every call reaches
    // Resources.Load again.
    return Load<T>( file_path, false );
  }
  public static T Load<T>( string file_path, bool require_cloned ) where T : UnityEngine.Object {
    return GetInstance().GetFile<T>( (int)eTag.None, file_path, require_cloned );
  }
  public static T Load<T>( int tag, string file_path ) where T : UnityEngine.Object {
    return Load<T>( tag, file_path, false );
  }
  public static T Load<T>( int tag, string file_path, bool require_cloned ) where T : UnityEngine.Object {
    return GetInstance().GetFile<T>( tag, file_path, require_cloned );
  }

  /// <summary>
  /// ファイル取得
  /// </summary>
  T GetFile<T>( int tag, string file_path, bool require_cloned ) where T : UnityEngine.Object {
    if( HasCaching( tag, file_path ) ) {
      if( !require_cloned ) {
        // A direct cast, so a path cached earlier under this tag as an unrelated type throws
        // InvalidCastException.
        return (T)m_caches[ tag ][ file_path ];
      } else {
        return aeGameObject.Copy<T>( m_caches[ tag ][ file_path ] );
      }
    }

    // 新規読み込み
    var _object = (UnityEngine.Object)Resources.Load<T>( file_path );

    // HACK: リソースの解放
    if( ++m_load_count >= (int)eCacheCount.Se && m_auto_unload_flag ) {
      m_load_count = 0;
      Resources.UnloadUnusedAssets();
    }

    // A failed load returns null and caches nothing.
    if( _object != null ) {
      AddCache( tag, file_path, _object );
      if( !require_cloned ) {
        return (T)_object;
      } else {
        return aeGameObject.Copy<T>( _object );
      }
    }
    return null;
  }

  /// <summary>
  /// プールに入れる
  /// </summary>
  bool AddCache( int tag, string file_path, UnityEngine.Object obj ) {
    if( HasCaching( tag, file_path ) || GetMaxCount( tag ) <= 0 ) {
      return false;
    }

    // 古いのを消す
    if( m_caches[ tag ].Count >= GetMaxCount( tag ) ) {
      this.DelCache( tag, m_cache_keys[ tag ][ 0 ] );
    }

    m_caches[ tag ].Add( file_path, obj );
    // keyリストにも追加するよ！
    this.AddKey( tag, file_path );
    return true;
  }

  /// <summary>
  /// キャッシュ削除
  /// </summary>
  public bool DelCache() {
    this.Release();
    // This rebuilds the eTag categories and the caches added through AddCacheDirectory.
    this.Initialize();
    return true;
  }
  public bool DelCache( int tag ) {
    int _ret = 0;
    // Works on a copy because each DelCache(tag, path) shifts the live array left; walking [a, b,
    // c] in place would move b to index 0 after deleting a and skip it.
    string[] _keys = new string[ m_cache_keys[ tag ].Length ];

    for( int i = 0; i < _keys.Length; i++ ) {
      _keys[ i ] = m_cache_keys[ tag ][ i ];
    }

    for( int i = 0; i < _keys.Length; i++ ) {
      // Bit 0 records a success and the sign bit a failure. Empty slots fail the IsNullOrEmpty
      // check, so 3 names in a cap of 10 return false.
      _ret |= this.DelCache( tag, _keys[ i ] ) ? (1 << 0) : int.MinValue;
    }
    return ( ( _ret & int.MinValue ) == 0 );
  }
  public bool DelCache( int tag, string file_path ) {
    if( String.IsNullOrEmpty( file_path ) )
      return false;

    if( !HasCaching( tag, file_path ) )
      return false;

    // 消して!!
    m_caches[ tag ].Remove( file_path );
    // key配列からも消す!!
    this.RemoveKey( tag, file_path );
    return true;
  }

  /// <summary>
  /// キャッシュしているかのチェック
  /// </summary>
  public static bool IsCache( int tag, string file_path ) {
    return GetInstance().HasCaching( tag, file_path );
  }
  bool HasCaching( int tag, string file_path ) {

    if( !m_caches.ContainsKey( tag ) )
      return false;

    if( !m_caches[ tag ].ContainsKey( file_path ) )
      return false;

    return true;
  }

  /// <summary>
  /// ステックリソース名を追加
  /// </summary>
  void AddKey( int tag, string file_path ) {
    for( int i = 0; i < m_cache_keys[ tag ].Length; i++ ) {
      // 空なら追加
      if( string.IsNullOrEmpty( m_cache_keys[ tag ][ i ] ) ) {
        m_cache_keys[ tag ][ i ] = file_path;
        // AddCache evicts before calling this, so a slot is free whenever the dictionary is below
        // its cap.
        break;
      }
    }
  }

  /// <summary>
  /// ステックリソース名を削除
  /// </summary>
  void RemoveKey( int tag, string file_path ) {
    int _target_index = -1;

    for( int i = 0; i < m_cache_keys[ tag ].Length; i++ ) {
      // 削除するキーを検索
      if( m_cache_keys[ tag ][ i ] == file_path ) {
        _target_index = i;
        break;
      }
    }

    // 消せないよん
    if( _target_index == -1 )
      return;

    for( int i = _target_index; i < ( m_cache_keys[ tag ].Length - 1 ); i++ ) {
      m_cache_keys[ tag ][ i ] = m_cache_keys[ tag ][ i + 1 ];
    }
    // Shifting keeps names contiguous from index 0 so index 0 stays the oldest, and the freed last
    // slot is left empty for AddKey.
    m_cache_keys[ tag ][ m_cache_keys[ tag ].Length - 1 ] = "";
  }

  /// <summary>
  /// リソースの自動アンロード有効/無効設定
  /// </summary>
  public static void SetAutoUnloadFlag( bool auto_unload_flag ) {
    GetInstance().SetAutoUnload( auto_unload_flag );
  }
  /// <summary>
  /// リソースの自動アンロード有効/無効設定
  /// </summary>
  void SetAutoUnload( bool auto_unload_flag ) {
    m_auto_unload_flag = auto_unload_flag;
  }
}
