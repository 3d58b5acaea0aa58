/// <summary>
/// UIイベントの情報.
/// </summary>
public class aeUIEventData
{
	/// <summary> 遷移先のシーン名. </summary>
	public string SCENE_NAME;
}
