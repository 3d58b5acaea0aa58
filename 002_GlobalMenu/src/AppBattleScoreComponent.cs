using UnityEngine;

/// <summary>
/// スコア表示コンポーネント.
/// 数字を並べる表示オブジェクトと再生時間など、AppBattleScore の生成に渡す値をインスペクタから持つ.
/// </summary>
public class AppBattleScoreComponent : aeMonoBehaviourBase
{
	/***** OBJECT参照宣言 *****/
	[SerializeField] private GameObject[]	GAUGE_OBJECTS;			// 数字の表示オブジェクト（桁順）
	[SerializeField] private GameObject		PLUS;					// プラス記号
	[SerializeField] private GameObject		MINUS;					// マイナス記号

	/***** 値 *****/
	[SerializeField] private float			PLAY_TIME;				// カウントアニメーション時間[秒]
	[SerializeField] private bool			USE_COMMA;				// カンマを使用するか
	[SerializeField] private string			SPRITE_NAME;			// スプライト名

	/// <summary>
	/// These return the serialized values themselves. Changes made to the array by a caller change
	/// this component.
	/// </summary>
	public GameObject[] GetGaugeObjects()
	{
		return GAUGE_OBJECTS;
	}

	public GameObject GetPlus()
	{
		return PLUS;
	}

	public GameObject GetMinus()
	{
		return MINUS;
	}

	public float GetPlayTime()
	{
		return PLAY_TIME;
	}

	public bool IsComma()
	{
		return USE_COMMA;
	}

	public string GetSpriteName()
	{
		return SPRITE_NAME;
	}
}
