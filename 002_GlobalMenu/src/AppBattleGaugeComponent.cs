/*
 * Base for the battle gauge components, exposing a serialized gauge object and its play time
 * through getters.
 */
using UnityEngine;
using aeNGUI;

public class AppBattleGaugeComponent : aeMonoBehaviourBase {

	/***** OBJECT参照宣言 *****/
	[SerializeField] protected GameObject GAUGE;						//ゲージ

	/***** 値 *****/
	[SerializeField]
	protected float PLAY_TIME;											//再生時間

	public GameObject GetGaugeObject() { 
		return GAUGE;
	}

	public float GetPlayTime() {
		return PLAY_TIME;
	}
}
