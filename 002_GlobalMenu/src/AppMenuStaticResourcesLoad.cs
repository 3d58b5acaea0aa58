/*
 * Loads a fixed list of menu prefab paths into the shared cache object ahead of time, spreading
 * the work over several frames. Load starts a coroutine that hands each path to SetStaticResource
 * and yields to the next frame whenever the time spent since the last yield goes over half a
 * frame. The caller polls IsLoadEnd and then calls LoadEnd, which deletes the coroutine and clears
 * the handle.
 */
using UnityEngine;
using System.Collections;
using aeUnityEngine;

/*
	AppMenuSt 静的リソース読み込み
	
	説明：よくメニューにつかうResourcesのものを前もって読んでおく
*/
public class AppMenuStaticResourcesLoad : BehaviourAppBase
{

	//=========================================================================
	// 変数宣言
	//=========================================================================
	private aeCoroutine m_coroutine = null;
	//------------------------------------------------
	// 処理
	//------------------------------------------------
	public AppMenuStaticResourcesLoad( )
	{
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief 読み込みを開始
	 */
	//-------------------------------------------------------------------------
	public void Load( )
	{
		// The handle is kept so that IsLoadEnd can poll it and LoadEnd can delete it.
		m_coroutine = aeCoroutine.Execution( Loading( ), false );
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief 読み込み中処理
	 */
	//-------------------------------------------------------------------------
	private IEnumerator Loading( )
	{
		// The time budget is half of one frame at the target rate. For example, at 30 fps it is
		// 1/30 × 0.5 ≈ 0.0167 s. If the target rate were 0, the float division would give infinity
		// and the loop would never yield.
		float limitTime = 1.0f / aeApplication.GetTargetFrameRate() * 0.5f;
		
		string [] list = {
			"Prefabs/Menu/MyPage/MyPageRoot",
			"Prefabs/Menu/CharacterList/CharacterListRoot",
			"Prefabs/Menu/CharacterDetail/CharacterDetailRoot",
			"Prefabs/Menu/CharacterDetail/AbilitySet/AbilitySetMenuRoot",
			"Prefabs/Menu/Quest/Quest",
			"Prefabs/Menu/AbilityList/AbilityListDetail/AbilityListDetailRoot",
			"Prefabs/Menu/AbilityList/AbilityListDetail/AbilityDetail",
			// ガチャページ
			"Prefabs/Menu/Gasha/Gasha"
		};
		
		float time = aeTime.GetRealtimeSinceStartup();
		
		for ( int i  = 0 ; i < list.Length ; i ++ )
		{
			// Each path is handed to the shared cache in list order.
			AppShareCacheObject.Instance().SetStaticResource( list[ i ] );
			
			// The time is checked after each item, so at least one item loads per frame even when
			// a single item takes longer than the whole budget.
			if ( aeTime.GetRealtimeSinceStartup() - time > limitTime )
			{
				yield return 0;
				// The timer restarts after the yield, so the time spent waiting for the frame is
				// not counted.
				time = aeTime.GetRealtimeSinceStartup();
			}
		}
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief 読み込みが終わったか？
	 * @result 終わっていたらtrueを通知
	 */
	//-------------------------------------------------------------------------
	public bool IsLoadEnd( )
	{
		if ( m_coroutine == null )
		{
			// If the load was never started, or LoadEnd already cleared the handle, loading counts
			// as finished.
			return true;
		}
		
		// An aborted coroutine also counts as finished, so callers cannot tell it apart from a
		// completed one.
		return m_coroutine.IsEnd() || m_coroutine.IsAbort();
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief 読み込みが終わったので後処理
	 */
	//-------------------------------------------------------------------------
	public void LoadEnd( )
	{
		if ( m_coroutine == null )
		{
			return ;
		}
		
		m_coroutine.Delete();
		// After the handle is cleared, IsLoadEnd returns true and a second call to LoadEnd does
		// nothing.
		m_coroutine = null;
	}
}
