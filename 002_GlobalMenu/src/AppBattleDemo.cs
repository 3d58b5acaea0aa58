/*
 * Loads the battle end and start demo assets and reports when they are ready. Each controller
 * reads a demo id string from the quest master data, wraps it in one AppDemoData kept in its list,
 * and answers load checks by polling that entry. AppDemoData asks the asset bundle manager for a
 * GameObject plus attached atlases; callbacks fill in the instance and the atlas list, and its
 * IsLoadEnd turns true once both are present. Load must run before GetCurrentObject or GetAltas
 * return anything but null, and Dispose releases the entries and the copied object.
 */
using UnityEngine;

/// <summary>
/// アプリのバトルデモ関係
/// </summary>
public class AppBattleEndDemo : aeBase
{
	/// <summary>
	/// Null until a Load call runs; each Load replaces it with a new list holding one entry, which
	/// GetCurrentObject and GetAltas read at index 0.
	/// </summary>
	private aeList< AppDemoData >		m_data;

	/**
	 * Constructor
	 */
	public AppBattleEndDemo()
	{
	}

	/**
	 * Dispose
	 */
	public override void Dispose()
	{
		// 破棄通知
		base.Dispose();

		// データ
		if( m_data != null )
		{
			for( int i = 0; i < m_data.GetCount(); i ++ )
			{
				m_data[ i ].Dispose();
				m_data[ i ] = null;
			}
			m_data.Dispose();
			m_data = null;
		}
	}

	/**
	 * ロード
	 */
	public void Load()
	{
		// With no end demo id in the quest master data, m_data stays null, so IsLoadEnd reports
		// done and both getters return null.
		if( IsExistDemo() == false )
		{
			return;
		}

		m_data = new aeList< AppDemoData >( 32 );
		string path = AppBattleData.GetQuestMasterData().GetDemoEndIdstr();
		AppDemoData data = new AppDemoData();
		data.Load( path );
		m_data.Add( data );
	}

	/// <summary>
	/// Loads the given id without the IsExistDemo check; pair it with IsLoadEndCallFromOutGame,
	/// since IsLoadEnd still answers true when the quest master data has no end demo id.
	/// </summary>
	public void Load( string resource_id )
	{
		m_data = new aeList< AppDemoData >( 32 );
		AppDemoData data = new AppDemoData();
		data.Load( resource_id );
		m_data.Add( data );
	}

	/**
	 * ロード終了チェック
	 */
	public bool IsLoadEnd()
	{
		// データがなければＯＫ
		if( m_data == null || IsExistDemo() == false )
		{
			return true;
		}

		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			if( m_data[ i ].IsLoadEnd() == false )
			{
				return false;
			}
		}
		return true;
	}

	/**
	 * ロード終了チェック : OutGame 側から呼び出す用
	 */
	public bool IsLoadEndCallFromOutGame()
	{
		// データがなければＯＫ
		if( m_data == null )
		{
			return true;
		}

		// Unlike IsLoadEnd this ignores the quest master data, so a demo loaded by id is waited on
		// even when the quest has no end demo.
		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			if( m_data[ i ].IsLoadEnd() == false )
			{
				return false;
			}
		}
		return true;
	}

	/**
	 * 現在のデータ有無
	 */
	public bool IsExistDemo()
	{
		if ( AppBattleData.GetQuestMasterData().GetDemoEndIdstr() != string.Empty &&
			 AppBattleData.GetQuestMasterData().GetDemoEndIdstr() != null )
		{
			return true;
		}
		return false;
	}

	/**
	 * 現在のオブジェクト取得
	 */
	public GameObject GetCurrentObject()
	{
		if( m_data == null )
		{
			return null;
		}
		// Every Load adds exactly one entry, so index 0 exists whenever m_data is set; the first
		// call copies the loaded instance.
		return m_data[ 0 ].GetObject();
	}

	/**
	 * アトラス取得
	 */
	public aeList< UIAtlas > GetAltas()
	{
		if( m_data == null )
		{
			return null;
		}
		return m_data[ 0 ].GetAltas();
	}
}

/// <summary>
/// Same pattern as AppBattleEndDemo but reads the start demo id, and IsExistDemo is false during
/// tutorials, so tutorial battles load no start demo.
/// </summary>
public class AppBattleStartDemo : aeBase
{
	private aeList< AppDemoData >		m_data;

	/**
	 * Constructor
	 */
	public AppBattleStartDemo()
	{
	}

	/**
	 * Dispose
	 */
	public override void Dispose()
	{
		// 破棄通知
		base.Dispose();

		// データ
		if( m_data != null )
		{
			for( int i = 0; i < m_data.GetCount(); i ++ )
			{
				m_data[ i ].Dispose();
				m_data[ i ] = null;
			}
			m_data.Dispose();
			m_data = null;
		}
	}

	/**
	 * ロード
	 */
	public void Load()
	{
		if( IsExistDemo() == false )
		{
			return;
		}

		m_data = new aeList< AppDemoData >( 32 );
		string path = AppBattleData.GetQuestMasterData().GetDemoStartIdstr();
		AppDemoData data = new AppDemoData();
		data.Load( path );
		m_data.Add( data );
	}
	
	/**
	 * ロード終了チェック
	 */
	public bool IsLoadEnd()
	{
		// データがなければＯＫ
		if( m_data == null || IsExistDemo() == false )
		{
			return true;
		}

		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			if( m_data[ i ].IsLoadEnd() == false )
			{
				return false;
			}
		}
		return true;
	}

	/**
	 * 現在のデータ有無
	 */
	public bool IsExistDemo()
	{
		// チュートリアル中は無し
		if( AppBattleData.IsTutorial() == true )
		{
			return false;
		}
		
		if ( AppBattleData.GetQuestMasterData().GetDemoStartIdstr() != string.Empty && 
			 AppBattleData.GetQuestMasterData().GetDemoStartIdstr() != null )
		{
			return true;
		}
		return false;
	}
	
	/**
	 * 現在のオブジェクト取得
	 */
	public GameObject GetCurrentObject()
	{
		if( m_data == null )
		{
			return null;
		}
		return m_data[ 0 ].GetObject();
	}

	/**
	 * アトラス取得
	 */
	public aeList< UIAtlas > GetAltas()
	{
		if( m_data == null )
		{
			return null;
		}
		return m_data[ 0 ].GetAltas();
	}
}

/**
 * 現在のデモデータ
 */
public class AppDemoData : aeBase
{
	private	string					m_index;
	
	/// <summary>
	/// The loaded asset as delivered by the callback; GetObject hands out a copy of it rather than
	/// the asset itself.
	/// </summary>
	private	GameObject				m_object_instance;
	/// <summary>
	/// Copy of m_object_instance made on first GetObject call; only this copy is deleted in
	/// Dispose, the loaded instance is just released.
	/// </summary>
	private	GameObject				m_object;
	
	private aeList< UIAtlas >		m_atlas;
	/// <summary>
	/// Number of atlases the demo request expects; passed by ref to RequestDemo and compared with
	/// the size of m_atlas in IsLoadEnd.
	/// </summary>
	private	int						m_load_atlas_count;

	/**
	 * Constructor
	 */
	public AppDemoData()
	{
	}
	
	/**
	 * Dispose
	 */
	public override void Dispose()
	{
		// 破棄通知
		base.Dispose();

		// オブジェクト
		if( m_object_instance != null )
		{
			m_object_instance = null;
		}
		
		if( m_object != null )
		{
			aeGameObject.Delete( m_object );
			m_object = null;
		}
		
		// アトラス
		if( m_atlas != null )
		{
			for( int i = 0; i < m_atlas.GetCount(); i ++ )
			{
				m_atlas[ i ] = null;
			}
			m_atlas.Clear();
			m_atlas.Dispose();
			m_atlas = null;
		}
	}

	/**
	 * リクエストチェック
	 */
	public bool IsRequest( string index )
	{
		return m_index == index;
	}

	/**
	 * ロード終了チェック
	 */
	public bool IsLoadEnd()
	{
		// インスタンス作成待ち
		if( m_object_instance == null )
		{
			return false;
		}
		
		// 全アトラスが読み込まれるまで待つ
		if( m_load_atlas_count != m_atlas.GetCount() )
		{
			// Example: if the request left the count at 2, loading stays pending after the first
			// OnAttachedLoadEnd adds one atlas and ends after the second.
			return false;
		}
		
		return true;
	}

	/**
	 * ロード
	 */
	public void Load( string index )
	{
		m_index = index;
		
		if( m_atlas == null )
		{
			m_atlas	= new aeList< UIAtlas >( 32 );
		}

		// Reset before the request so the value RequestDemo leaves here, not one from an earlier
		// load, is what IsLoadEnd compares against.
		m_load_atlas_count = 0;
		
		AppAssetBundleManager.RequestDemo< GameObject >(
			index,
			OnLoadEnd< GameObject >,
			OnAttachedLoadEnd< GameObject >,
			ref m_load_atlas_count,
			false
		);
	}
	
	/**
	 * ロード終了
	 */
	private void OnLoadEnd< T >( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// The as cast yields null for anything but a GameObject, in which case IsLoadEnd keeps
		// returning false.
		m_object_instance = data as GameObject;
	}

	/**
	 * ロード終了
	 */
	private void OnAttachedLoadEnd< T >( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		GameObject atlas	= data as GameObject;
		// Each call adds one entry, moving the atlas count toward m_load_atlas_count.
		m_atlas.Add( aeGameObject.GetComponent< UIAtlas >( atlas ) );
	}

	/**
	 * オブジェクト取得
	 */
	public GameObject GetObject()
	{
		if( m_object == null )
		{
			// Copied once and cached; later calls return the same copy until Dispose deletes it.
			m_object = aeGameObject.Copy< GameObject >( m_object_instance );
		}
		
		return m_object;
	}

	/**
	 * アトラス取得
	 */
	public aeList< UIAtlas > GetAltas()
	{
		return m_atlas;
	}
}
