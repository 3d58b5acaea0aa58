using UnityEngine;

/// <summary>
/// Starts with both win and lose objects shown, and hides the set that does not apply.
/// </summary>
public class AppBattleWaveResultMakerComponent : aeMonoBehaviourBase
{
	// 勝ちオブジェクト.
	[SerializeField]
	private GameObject[]	WIN_OBJECTS;
	// 負けオブジェクト.
	[SerializeField]
	private GameObject[]	LOSE_OBJECTS;

	/// <summary>
	/// 勝ち設定.
	/// </summary>
	public void SetupWin()
	{
		// 負けオブジェクトを隠す.
		for (int i = 0; i < this.LOSE_OBJECTS.Length; i++)
		{
			// 非表示.
			aeGameObject.SetActive(this.LOSE_OBJECTS[i], false);
		}
	}

	/// <summary>
	/// 負け設定.
	/// </summary>
	public void SetupLose()
	{
		// 勝ちオブジェクトを隠す.
		for (int i = 0; i < this.WIN_OBJECTS.Length; i++)
		{
			// 非表示.
			aeGameObject.SetActive(this.WIN_OBJECTS[i], false);
		}
	}
}
