/*
 * Loads the dish atlases a battle needs and picks the one for the current wave. AppBattleDish
 * walks waves and units, resolves each unit's dish for the wave's cooking theme through the master
 * data, and creates one AppBattleDishData per distinct dish resource id. Each data entry requests
 * a GameObject from the asset bundle manager and keeps its UIAtlas component when the callback
 * fires. IsLoadEnd polls every entry; GetCurrentAtlas matches the main unit's dish for the current
 * wave against the loaded entries.
 */
using UnityEngine;

/// <summary>
/// アプリのバトル料理関係
/// </summary>
public class AppBattleDish : aeBase
{
	/// <summary>
	/// One entry per distinct dish resource id; each Load overload replaces it with a new list.
	/// </summary>
	private aeList< AppBattleDishData >		m_data;

	/**
	 * Constructor
	 */
	public AppBattleDish()
	{
	}

	/**
	 * Dispose
	 */
	public override void Dispose()
	{
		// 破棄通知
		base.Dispose();

		// 料理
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
		m_data = new aeList< AppBattleDishData >( 32 );

		for( int i = 0; i < AppBattleData.GetWaveMasterData().Count; i ++ )
		{
			for( int j = 0; j < AppBattleObject.GetUnitController().GetUnitCount(); j ++ )
			{
				// In a co-op battle only unit index 0 is requested. Example: three waves and four
				// units give twelve Request calls outside co-op and three in co-op, with repeated
				// dishes dropped inside Request.
				if( AppBattleData.IsCoopBattle() == true && j != 0 )
				{
					continue;
				}
				Request( location, AppBattleObject.GetUnitController().GetUnit( j ).GetUnitID(), i );
			}
		}
	}

	/// <summary>
	/// Same as Load(location) but takes unit ids directly, loops units outside waves, and passes
	/// location None, so IsInGame(None) decides whether anything loads.
	/// </summary>
	public void Load( aeList< int > unit_list )
	{
		m_data = new aeList< AppBattleDishData >( 32 );
		
		for( int j = 0; j < unit_list.GetCount(); j ++ )
		{
			if( AppBattleData.IsCoopBattle() == true && j != 0 )
			{
				continue;
			}
			for( int i = 0; i < AppBattleData.GetWaveMasterData().Count; i ++ )
			{
				Request( AppBattleResumeDataContainer.eResumeLocation.None, unit_list[ j ], i );
			}
		}
	}

	/// <summary>チュートリアル用Load</summary>  
	public void TutorialLoad( aeList< int > unit_list )
	{
		m_data = new aeList< AppBattleDishData >( 32 );
		
		// Unlike Load(unit_list) there is no co-op filter, so every listed unit is requested.
		for( int j = 0; j < unit_list.GetCount(); j ++ )
		{
			for( int i = 0; i < AppBattleData.GetWaveMasterData().Count; i ++ )
			{
				Request( AppBattleResumeDataContainer.eResumeLocation.None, unit_list[ j ], i );
			}
		}
	}
	/**
	 * リクエスト
	 */
	private void Request( AppBattleResumeDataContainer.eResumeLocation location, int unit_id, int wave_index )
	{
		// Only in-game locations load dishes; for any other location the list stays empty and
		// IsLoadEnd reports done at once.
		if( AppBattleResumeDataContainer.IsInGame( location ) == true )
		{
			int					dish_theme_id	= AppBattleData.GetCookThemeMasterData( wave_index ).GetId();
			AppUnitDishMasterData	unit_dish		= AppBattleData.GetUnitDishMasterData( unit_id, dish_theme_id );
			AppDishMasterData		dish			= ( unit_dish == null ) ? null : AppBattleData.GetDishMasterData( unit_dish.GetDishId() );
			// A unit with no dish for this theme, or a dish id missing from the master data, is
			// skipped.
			if( dish == null )
			{
				return;
			}
			
			// リクエスト済み
			for( int i = 0; i < m_data.GetCount(); i ++ )
			{
				// Matching is by the dish's resource id string, so two units or waves sharing a
				// dish load it once.
				if( m_data[ i ].IsRequest( dish ) == true )
				{
					return;
				}
			}
			
			AppBattleDishData data = new AppBattleDishData();
			data.Load( dish );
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
		// Looks up by the main unit and the current wave's cooking theme; an atlas is found only
		// if that dish was among those requested in Load.
		AppUnitDishMasterData	unit_dish	= AppBattleObject.GetUnitController().GetMainUnit().GetUnitDishMasterData( AppBattleData.GetCookThemeMasterDataOfCurrentWave().GetId() );
		AppDishMasterData		dish		= ( unit_dish == null ) ? null : AppBattleData.GetDishMasterData( unit_dish.GetDishId() );
		if( dish == null )
		{
			return null;
		}
		
		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			if( m_data[ i ].IsRequest( dish ) == true )
			{
				return m_data[ i ].GetAtlas();
			}
		}
		
		return null;
	}
}

/**
 * 料理のデータ
 */
public class AppBattleDishData : aeBase
{
	private	string	m_index;
	private	UIAtlas	m_atlas;
	private	bool	m_load_end;
	
	/**
	 * コンストラクタ
	 */
	public AppBattleDishData()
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
	public bool IsRequest( AppDishMasterData dish )
	{
		// A null dish matches only an entry whose index Load set to the empty string.
		return ( ( dish == null ) ? m_index == string.Empty : m_index == dish.GetDlrIdstr() );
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
	public void Load( AppDishMasterData dish )
	{
		m_index = ( dish == null ) ? string.Empty : dish.GetDlrIdstr();

		AppAssetBundleManager.RequestDish< GameObject >( dish, OnLoadEnd< GameObject >, false );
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
