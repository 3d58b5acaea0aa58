/*
 * Serializable lists, one Info for each tutorial, in which each Data entry picks an atlas and an
 * inclusive from-to sprite range.
 */
using UnityEngine;

// ロケーションにアトラスを持たせるクラス
public class AppModuleTutorialAtlasLocation : MonoBehaviour
{
	[System.Serializable]
	public class Data
	{
		public UIAtlas	ATLAS;
		public int		from;
		public int		to;
	}

	[System.Serializable]
	public class Info
	{
		public Data[]	DATA;
	}

	// どのチュートリアルでどのアトラスをどの部分使うか
	public Info[]	INFO_LIST;
}
