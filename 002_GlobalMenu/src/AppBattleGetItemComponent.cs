/*
 * Marks one HUD item counter and hands out its count component, which the flying drop icon
 * increments on arrival.
 */
using UnityEngine;
using UnityEngine.Assertions;


public class AppBattleGetItemComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private AppBattleGetIteCountComponent COUNT;
	public AppBattleGetIteCountComponent GetCountComponent()
	{
		return this.COUNT;
	}
}
