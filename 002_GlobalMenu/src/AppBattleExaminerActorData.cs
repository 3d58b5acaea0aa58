using UnityEngine;

public class AppBattleExaminerActorData : aeBase
{
	//============================================================================
	// public method.
	//============================================================================
	//! @name public method.
	//! @{

	public override void Dispose()
	{
		base.Dispose();

		// AtlasはAssetBundleManagerが管理しているので解放不要.
		if( null != m_atlas ) {
			m_atlas = null;
		}
	}

	public bool IsRequest( AppExaminerMasterData examiner )
	{
		// Compares four-digit id strings, for example "0003". A null examiner maps to "9999", so
		// two null examiners are treated as a match.
		return ( m_index == GetActorId( examiner ) );
	}

	public bool IsLoadEnd()
	{
		return m_load_end;
	}

	private string GetActorId( AppExaminerMasterData examiner )
	{
		// Takes the second character of GetGenPersonType()'s name as a single digit. int.Parse
		// throws if that character is not a digit, and Substring throws if the name is shorter
		// than 2 characters.
		return string.Format( "{0:D4}", ( null != examiner ) ? int.Parse( examiner.GetGenPersonType().ToString().Substring( 1, 1 ) ) : int.Parse( "9999" ) );
	}

	public void Load( AppExaminerMasterData examiner )
	{
		m_index = GetActorId( examiner );
		// The request is asynchronous, so IsLoadEnd stays false until OnLoadEnd runs.
		AppAssetBundleManager.RequestExaminerActor<GameObject>( examiner, OnLoadEnd<GameObject>, false );
	}

	private void OnLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		m_load_end = true;
		GameObject go = data as GameObject;
		// The state and error arguments are ignored: any answer ends the load, and null data or
		// an object without an atlas leaves m_atlas null.
		m_atlas = aeGameObject.GetComponent<UIAtlas>( go );
	}

	public UIAtlas GetAtlas()
	{
		return m_atlas;
	}
	//! @}

	//============================================================================
	// member variable.
	//============================================================================
	//! @name member variable.
	//! @{
	private string m_index = null;
	private UIAtlas m_atlas = null;
	private bool m_load_end = false;
	//! @}
}
