/*
 * Loads one atlas per examiner in the battle's examiner master data and returns the atlas for the
 * current wave's examiner. AppBattleExaminer creates an AppBattleExaminerData for each distinct
 * examiner id at in-game locations; each entry asks the asset bundle manager for a GameObject and
 * keeps its UIAtlas when the callback fires. IsLoadEnd polls all entries until each callback has
 * run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アプリの審査員関係
/// </summary>
public class AppBattleExaminer : aeBase
{
	private aeList< AppBattleExaminerData >		m_data;

	/**
	 * Constructor
	 */
	public AppBattleExaminer()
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
	public void Load( AppBattleResumeDataContainer.eResumeLocation location )
	{
		m_data = new aeList< AppBattleExaminerData >( 32 );
		
		Dictionary< int, AppExaminerMasterData >	examiner_master_data = AppBattleData.GetExaminerMasterData();
		// Lookups later scan the list by id, so the dictionary's enumeration order only affects
		// list order.
		foreach( KeyValuePair< int, AppExaminerMasterData > pair in examiner_master_data )
		{
			Request( location, pair.Value );
		}
	}

	public void Load()
	{
		// Uses location None, so whether anything loads depends on IsInGame(None).
		Load( AppBattleResumeDataContainer.eResumeLocation.None );
	}

	/**
	 * リクエスト
	 */
	private void Request( AppBattleResumeDataContainer.eResumeLocation location, AppExaminerMasterData examiner_master )
	{
		// Outside in-game locations nothing is requested and IsLoadEnd reports done immediately.
		if( AppBattleResumeDataContainer.IsInGame( location ) == true )
		{
			// リクエスト済み
			for( int i = 0; i < m_data.GetCount(); i ++ )
			{
				// Entries are matched by examiner id, so an id already in the list is not
				// requested again.
				if( m_data[ i ].IsRequest( examiner_master ) == true )
				{
					return;
				}
			}
			
			AppBattleExaminerData data = new AppBattleExaminerData();
			data.Load( examiner_master );
			m_data.Add( data );
		}
	}
	
	/**
	 * ロード終了チェック
	 */
	public bool IsLoadEnd()
	{
		// データがなければＯＫ
		if( m_data == null )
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
	 * 現在アトラスの取得
	 */
	public UIAtlas GetCurrentAtlas()
	{
		if( m_data == null )
		{
			return null;
		}
		// The current wave's examiner must be one of the master entries loaded earlier, otherwise
		// the loop finds nothing and null is returned.
		AppExaminerMasterData examiner_master = AppBattleData.GetExaminerMasterDataOfCurrentWave();
		
		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			if( m_data[ i ].IsRequest( examiner_master ) == true )
			{
				return m_data[ i ].GetAtlas();
			}
		}
		
		return null;
	}
}

/**
 * 審査員のデータ
 */
public class AppBattleExaminerData : aeBase
{
	private	int		m_index;
	private	UIAtlas	m_atlas;
	private	bool	m_load_end;
	
	/**
	 * コンストラクタ
	 */
	public AppBattleExaminerData()
	{
	}
	
	/**
	 * 破棄
	 */
	public override void Dispose()
	{
		// 破棄通知
		base.Dispose();

		// アトラス
		if( m_atlas != null )
		{
			m_atlas = null;
		}
	}

	/**
	 * リクエストチェック
	 */
	public bool IsRequest( AppExaminerMasterData examiner )
	{
		// Compares the stored int id with the examiner's id; this is the only key used for
		// lookups.
		return ( m_index == examiner.GetId() );
	}

	/**
	 * ロード終了チェック
	 */
	public bool IsLoadEnd()
	{
		// Loading ends once the request has reported back, whether or not a UIAtlas was found.
		return m_load_end;
	}
	
	/**
	 * ロード
	 */
	public void Load( AppExaminerMasterData examiner )
	{
		m_index	= examiner.GetId();

		AppAssetBundleManager.RequestExaminer< GameObject >( examiner, OnLoadEnd< GameObject >, false );
	}
	
	/**
	 * ロード終了
	 */
	private void OnLoadEnd< T >( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		m_load_end = true;
		GameObject atlas = data as GameObject;
		m_atlas = aeGameObject.GetComponent< UIAtlas >( atlas );
	}

	/**
	 * アトラス取得
	 */
	public UIAtlas GetAtlas()
	{
		return m_atlas;
	}
}
