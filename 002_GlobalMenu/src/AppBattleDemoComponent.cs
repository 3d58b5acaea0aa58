/*
 * Holds an Inspector-editable array of demo entries, each pairing a flag index with multiline text
 * and a speed.
 */
using UnityEngine;
using System;

public class AppBattleDemoComponent : aeMonoBehaviourBase
{
	[Serializable]
	public class Info
	{
		public int FLAG_INDEX;
		[Multiline(6)]
		public string TEXT;
		public float SPEED;
	}

	[SerializeField]
	public Info[] DATA;
}
