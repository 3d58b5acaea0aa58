/*
 * Loads one tutorial asset for each location in LOCATIONS and keeps the
 * AppModuleTutorialAtlasLocation component of each one that arrives, then serves its image data by
 * location and info index. Load sends every request at once. Each callback, successful or failed,
 * bumps a counter, so IsLoadEnd becomes true once all locations have answered. A location that
 * failed simply yields null from GetImageDataArray.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バトルチュートリアルの演出画像データ.
/// バトル中に表示するチュートリアル（ロケーション番号ごとのアセット）を読み込み、
/// ロケーションと情報番号から画像データ配列を返す.
/// </summary>
public class AppBattleTutorialData : aeBase
{
	/// <summary>
	/// バトル中に使うチュートリアルのロケーション番号.
	/// </summary>
	private static readonly int[] LOCATIONS = { 8, 9, 10, 11, 12 };

	private Dictionary< int, AppModuleTutorialAtlasLocation >	m_data;			// ロケーション番号 → 画像位置情報
	private int													m_load_count;	// 応答を受けた数

	/**
	 * コンストラクタ
	 */
	public AppBattleTutorialData()
	{
	}

	/**
	 * 破棄
	 */
	public override void Dispose()
	{
		base.Dispose();

		if( m_data != null )
		{
			m_data.Clear();
			m_data = null;
		}
	}

	/**
	 * ロード
	 */
	public void Load()
	{
		m_data = new Dictionary< int, AppModuleTutorialAtlasLocation >();
		m_load_count = 0;

		for( int i = 0; i < LOCATIONS.Length; i ++ )
		{
			// Copied into a loop-local so each callback captures its own location instead of the
			// single shared loop variable.
			int location = LOCATIONS[ i ];
			AppAssetBundleManager.RequestTutorial< GameObject >(
				location,
				( GameObject data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error ) =>
				{
					OnLoadEnd( location, data, state );
				},
				false );
		}
	}

	/**
	 * ロード終了
	 */
	private void OnLoadEnd( int location, GameObject data, aeAssetBundleManager.eDownLoadState state )
	{
		// The count is raised before the disposed check, so responses that arrive after Dispose
		// still count toward IsLoadEnd.
		m_load_count ++;

		// 破棄済み
		if( m_data == null )
		{
			return;
		}

		// 失敗したロケーションは画像なしとして扱う
		if( state == aeAssetBundleManager.eDownLoadState.Success && data != null )
		{
			AppModuleTutorialAtlasLocation com = aeGameObject.GetComponent< AppModuleTutorialAtlasLocation >( data );
			if( com != null )
			{
				m_data[ location ] = com;
			}
		}
	}

	/**
	 * ロード終了チェック
	 */
	public bool IsLoadEnd()
	{
		return ( m_load_count >= LOCATIONS.Length );
	}

	/**
	 * 画像データ配列の取得（無ければnull）
	 */
	public AppModuleTutorialAtlasLocation.Data[] GetImageDataArray( int location, int info_no )
	{
		if( m_data == null )
		{
			return null;
		}

		AppModuleTutorialAtlasLocation com;
		if( m_data.TryGetValue( location, out com ) == false || com == null )
		{
			return null;
		}

		// An info_no outside INFO_LIST, for example 3 when it holds 3 entries, returns null
		// instead of throwing.
		if( com.INFO_LIST == null || info_no < 0 || info_no >= com.INFO_LIST.Length )
		{
			return null;
		}
		return com.INFO_LIST[ info_no ].DATA;
	}
}
