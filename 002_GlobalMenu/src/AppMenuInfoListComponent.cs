/*
 * List row that holds one news master record and shows its title. The label is resized to fit the
 * text, and the record is dropped on destroy.
 */
using UnityEngine;

public class AppMenuInfoListComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private aeNGUILabelExtend TITLE;

	private AppNewsMasterData	m_data;

	public override void OnDestroy()
	{
		base.OnDestroy();
		this.m_data = null;
	}

	public void SetData(AppNewsMasterData data)
	{
		this.m_data = data;

		TITLE.text = data.GetTitle();
		TITLE.SetDimensions();
	}

	public AppNewsMasterData GetNewsData()
	{
		return this.m_data;
	}
}
