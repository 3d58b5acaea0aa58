/*
 * Sets the process indicator sprite to the battle process index plus one, so index 0 selects
 * process1, and shows it.
 */
using UnityEngine;

public class AppBattleProcessInfoComponent : aeMonoBehaviourBase
{
	// 表示するスプライト.
	[SerializeField]
	protected aeNGUISpriteExtend CURRENT_INDEX = null;

	/// <summary>
	/// セットアップ.
	/// </summary>
	public void Setup()
	{
		CURRENT_INDEX.spriteName = string.Format( "process{0}", AppBattleData.GetProcessIndex() + 1 );
		this.SetActive( true );
	}
}
