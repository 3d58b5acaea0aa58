/*
 * Loads the atlases for pieces a battle can drop and looks them up by piece master data. The
 * public Load overloads build a list of piece ids, either the PvP piece, the quest's drop piece,
 * or every piece id across the given waves, and hand it to the private Load. That method queries
 * the piece master data, registers each row with AppBattleData, and creates one AppBattlePieceData
 * per distinct resource id. Each entry requests a GameObject and keeps its UIAtlas when the
 * callback fires, and IsLoadEnd polls them all.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アプリの分軟関係
/// </summary>
public class AppBattlePiece : aeBase
{
	private aeList< AppBattlePieceData >		m_data;

	/**
	 * Constructor
	 */
	public AppBattlePiece()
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
		aeList< int >		list = new aeList< int >( 32 );
		if( AppBattleData.IsPiecePVP() == true )
		{
			list.Add( AppBattleData.GetPvPPieceId() );
		}
		else
		{
			int piece_id = AppBattleData.GetDropPieceId();
			// -1 means no drop piece, leaving the list empty; the private Load then creates an
			// empty m_data and IsLoadEnd returns true.
			if( piece_id != -1 )
			{
				list.Add( piece_id );
			}
		}

		Load( list );
	}

	/**
	 * ロード
	 */
	public void Load( System.Collections.Generic.List< AppWaveMasterData > list )
	{
		aeList< int >		drop_list = new aeList< int >( 32 );
		for( int i = 0; i < list.Count; i ++ )
		{
			for( int j = 0; j < list[ i ].GetResPieceIds().Length; j ++ )
			{
				// Example: waves with piece ids {5, 7} and {7, 9} give drop_list {5, 7, 9}; the
				// repeated 7 is skipped here.
				if( drop_list.Contains( list[ i ].GetResPieceIds()[ j ] ) == true )
				{
					continue;
				}
				drop_list.Add( list[ i ].GetResPieceIds()[ j ] );
			}
		}

		Load( drop_list );
	}
	
	/**
	 * ロード
	 */
	private void Load( aeList< int > drop_list )
	{
		m_data = new aeList< AppBattlePieceData >( 32 );
		
		// An empty id list skips the query, leaving m_data empty but non-null.
		if( drop_list.GetCount() > 0 )
		{
			System.Collections.Generic.List< AppPieceMasterData >	piece_master = AppDataUtil.QueryPieceMasterData( drop_list.ToArray() );
			for( int i = 0; i < piece_master.Count; i ++ )
			{
				if( piece_master[ i ] == null )
				{
					continue;
				}
				// Registered before the duplicate check, so every returned row reaches
				// AppBattleData even when its atlas is already requested.
				AppBattleData.SetPieceMasterData( piece_master[ i ].GetId(), piece_master[ i ] );
				
				bool	is_exist = false;
				for( int j = 0; j < m_data.GetCount(); j ++ )
				{
					// Matching is by resource id string, so different piece ids sharing one
					// resource load a single atlas.
					if( m_data[ j ].IsRequest( piece_master[ i ] ) == true )
					{
						is_exist = true;
						break;
					}
				}
				
				if( is_exist == true )
				{
					continue;
				}

				AppBattlePieceData data = new AppBattlePieceData();
				data.Load( piece_master[ i ] );
				m_data.Add( data );
			}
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
	 * アトラスの取得
	 */
	public UIAtlas GetAtlas( AppPieceMasterData piece_master )
	{
		if( m_data == null )
		{
			return null;
		}
		
		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			if( m_data[ i ].IsRequest( piece_master ) == true )
			{
				// Returns null while the entry's callback has not run, since its atlas is still
				// unset.
				return m_data[ i ].GetAtlas();
			}
		}
		
		return null;
	}
}

/// <summary>
/// 分軟のデータ
/// </summary>
public class AppBattlePieceData : aeBase
{
	private	string	m_index;
	private	UIAtlas	m_atlas;
	private	bool	m_is_load_end;
	
	/**
	 * コンストラクタ
	 */
	public AppBattlePieceData()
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
	public bool IsRequest( AppPieceMasterData piece )
	{
		return ( m_index == piece.GetDlrIdstr() );
	}

	/**
	 * ロード終了チェック
	 */
	public bool IsLoadEnd()
	{
		return m_is_load_end;
	}
	
	/**
	 * ロード
	 */
	public void Load( AppPieceMasterData piece )
	{
		m_index	= piece.GetDlrIdstr();

		AppAssetBundleManager.RequestPiece< GameObject >( piece, OnLoadEnd< GameObject >, false );
	}
	
	/**
	 * ロード終了
	 */
	private void OnLoadEnd< T >( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// Marks completion before the atlas is read, so IsLoadEnd turns true however the
		// callback's data turns out.
		m_is_load_end = true;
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
