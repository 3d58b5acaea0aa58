/*
 * Shows the current wave number as a sprite and makes the panel visible. The zero-based wave index
 * is shifted by one, so index 0 selects the sprite name "uco_wa10".
 */
using UnityEngine;

public class AppBattleWaveInfoComponent : aeMonoBehaviourBase 
{
	// 現在のウエーブインデックスを表示するイメージ.
	[SerializeField]
	protected aeNGUISpriteExtend CURRENT_INDEX = null;

	//-------------------------------------------------------------
	// Public Method.
	//-------------------------------------------------------------
	/// <summary>
	/// セットアップ.
	/// </summary>
	public void Setup()
	{
		// 現在のウエーブ表示を行う.
		CURRENT_INDEX.spriteName = string.Format ("uco_wa{0}0", AppBattleData.GetWaveIndex () + 1);

		// 表示状態にする.
		base.SetActive(true);
	}
}
