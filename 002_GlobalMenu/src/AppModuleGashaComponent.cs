/*
 * Holds Inspector-set display data with no behaviour of its own: one title atlas plus an array of
 * atlas and sprite-name pairs, which other code reads.
 */
using System;
using UnityEngine;

public class AppModuleGashaComponent : MonoBehaviour {

	//==============================================================================
	// 定数宣言
	//==============================================================================
	[System.Serializable]
	public class View 
	{		
		public UIAtlas ATLAS;
		public string SPRITE_NAME;
	}

	//==============================================================================
	// 変数宣言
	//==============================================================================
	public UIAtlas TITLE_ATLAS; 

	public View[] VIEW_DATA;
}
