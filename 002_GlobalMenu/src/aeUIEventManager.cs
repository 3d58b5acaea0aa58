/// <summary>
/// UIイベント管理.
/// </summary>
public class aeUIEventManager : aeBase
{
	private static aeUIEventManager m_instance = null;

	/// <summary> シーン遷移の要求. 要求が無ければ null. </summary>
	private aeUIEventData m_scene_change_data = null;

	/// <summary>
	/// インスタンスを取得する.
	/// </summary>
	public static aeUIEventManager GetInstance()
	{
		if (m_instance == null)
		{
			m_instance = new aeUIEventManager();
		}
		return m_instance;
	}

	/// <summary>
	/// シーン遷移の要求を取得する.
	/// </summary>
	/// <returns>要求. 無ければ null.</returns>
	public aeUIEventData GetSceneChangeData()
	{
		return m_scene_change_data;
	}
}
