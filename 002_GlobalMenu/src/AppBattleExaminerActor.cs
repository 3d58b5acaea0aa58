/*
 * Loads one examiner actor asset for each distinct examiner across the battle's waves, then
 * returns the UIAtlas of the current wave's examiner. Load walks the waves, skips examiners
 * already requested, and starts one AppBattleExaminerActorData for each new one. Callers poll
 * IsLoadEnd until every entry has answered, then call GetCurrentAtlas. Dispose releases the
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppBattleExaminerActor : aeBase
{
	//============================================================================
	// public method.
	//============================================================================
	//! @name public method.
	//! @{

	public override void Dispose()
	{
		base.Dispose();

		if( null != m_data ) {
			for( int i = 0; i < m_data.GetCount(); i++ ) {
				m_data[ i ].Dispose();
				m_data[ i ] = null;
			}
			m_data.Dispose();
			m_data = null;
		}
	}

	public void Load()
	{
		m_data = new aeList<AppBattleExaminerActorData>( 32 );
		List<AppWaveMasterData> wmd_list = AppBattleData.GetWaveMasterData();
		for( int i = 0; i < wmd_list.Count; i++ ) {
			bool b = false;
			// Examiner data is looked up by wave index, and a wave with no examiner is skipped.
			AppExaminerMasterData emd = AppBattleData.GetExaminerMasterData( i );
			if( null == emd ) {
				continue;
			}
			// Entries are matched by actor id, so two waves that share an examiner cause one
			// request, not two.
			for( int j = 0; j < m_data.GetCount(); j++ ) {
				if( m_data[ j ].IsRequest( emd ) ) {
					b = true;
					break;
				}
			}
			if( b ) {
				continue;
			}
			AppBattleExaminerActorData d = new AppBattleExaminerActorData();
			d.Load( emd );
			m_data.Add( d );
		}
	}

	public bool IsLoadEnd()
	{
		// Before Load or after Dispose nothing is pending, so the load counts as finished.
		if( null == m_data ) {
			return true;
		}
		for( int i = 0; i < m_data.GetCount(); i++ ) {
			// A bundle that holds no UIAtlas still ends its load, with a null atlas.
			if( !m_data[ i ].IsLoadEnd() ) {
				return false;
			}

		}
		return true;
	}

	public UIAtlas GetCurrentAtlas()
	{
		if( null == m_data ) {
			return null;
		}
		AppExaminerMasterData emd = AppBattleData.GetExaminerMasterDataOfCurrentWave();
		for( int i = 0; i < m_data.GetCount(); i++ ) {
			if( m_data[ i ].IsRequest( emd ) ) {
				return m_data[ i ].GetAtlas();
			}
		}
		return null;
	}
	//! @}

	//============================================================================
	// member variable.
	//============================================================================
	//! @name member variable.
	//! @{
	private aeList<AppBattleExaminerActorData> m_data = null;
	//! @}
}
