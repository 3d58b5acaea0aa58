/*
 * Drives the per-unit result rows. SetObject fills the MVP portrait, which is hidden after a PvP
 * loss, sets up one UNITS entry per battle unit and hides the unused entries. Update then calls
 * every row's Execution once 0.2 seconds of in-game time have passed. IsAnimationEnd, Skip and
 * OnEndMvp each loop over the same unit count and forward the call to the rows.
 */
using UnityEngine;

/// <summary>
/// 各ユニットの詳細のコントローラー.
/// </summary>
public class AppBattleResultUnitCtrlComponent : aeMonoBehaviourBase 
{
	[SerializeField] private AppBattleResultMVPComponent MVP_UNIT 			= null;		// MVPユニット.
	[SerializeField] private GameObject MVP_BG 								= null;		// MVP背景
	[SerializeField] private AppBattleResultUnitComponent[] UNITS	 	 	= null;		// ユニットリスト.
	
	private float	m_timer			= 0;
	
	/// <summary>
	/// オブジェクトの設定.
	/// </summary>
	public void SetObject(bool pvp_lose)
	{
		
		//　敗北していたらMVPの表示をしない
		if(AppBattleData.IsPVP() && pvp_lose){
			aeGameObject.SetActive(MVP_BG,false);
			aeGameObject.SetActive(MVP_UNIT.GetGameObject(),false);
		} else {
			// MVP
			for( int i = 0;i < AppBattleObject.GetUnitController().GetUnitCount();i++ )
			{
				// The first unit flagged as MVP is used; if none is flagged, the portrait is left
				// unset.
				if( AppBattleData.GetBattleResultResumeData().unit_data[i].is_mvp )
				{
					MVP_UNIT.SetUnit( AppBattleObject.GetUnitController().GetUnit(i) );
					break;
				}
			}
		}
		
		int unit_idx = 0;
		// ユニット.
		for(; unit_idx < AppBattleObject.GetUnitController().GetUnitCount();++unit_idx )
		{
			UNITS[unit_idx].SetUnit(unit_idx);
			
			// PvPだったら、ユニットの詳細位置を調整する
			if( AppBattleData.IsPVP() ){
				// Rows are shifted right by 130 in PvP, and also up by 400 after a loss.
				UNITS[unit_idx].SetLocalPosition(
					UNITS[unit_idx].GetLocalPosition() +
					new Vector3( 130.0f, (!pvp_lose) ? 0.0f : 400.0f, 0.0f )
				);
			}
			
		}
		
		// ユニット数が2体以下だった場合、のこりのゲームオブジェクトを非アクティブにする
		for(; unit_idx < UNITS.Length;++unit_idx )
		{
			UNITS[unit_idx].SetActive(false);
		}
		
	}
	/// <summary>
	/// 更新処理.
	/// </summary>
	private void Update()
	{
		m_timer += aeSpeedRate.GetDeltaTime (aeSpeedRate.eType.Ingame);
		// Rows start animating only after this delay; the timer keeps growing afterwards.
		if( m_timer > 0.2f )
		{
			for( int i = 0;i < AppBattleObject.GetUnitController().GetUnitCount();i++ )
			{
				UNITS[i].Execution();
			}
		}
	}
	
	/// <summary>
	/// アニメーションが終了しているかどうか.
	/// </summary>
	public bool IsAnimationEnd()
	{
		for( int i = 0;i < AppBattleObject.GetUnitController().GetUnitCount();i++ )
		{
			if( UNITS[i].IsAnimationEnd() == false ) return false;
		}
		return true;
	}
	
	/// <summary>
	/// スキップする.
	/// </summary>
	public void Skip()
	{
		for( int i = 0;i < AppBattleObject.GetUnitController().GetUnitCount();i++ )
		{
			UNITS[i].Skip();
		}
	}
	
	/// <summary>
	/// MVPの再生終了.
	/// </summary>
	public void OnEndMvp()
	{
		for( int i = 0;i < AppBattleObject.GetUnitController().GetUnitCount();i++ )
		{
			UNITS[i].PlaySkipLvUp();
		}
	}
}
