using UnityEngine;

/// <summary>
/// かけ声系UIクラス
/// </summary>
public class AppBattleSerifComponent : aeMonoBehaviourBase
{
    /// <summary>
    /// プレイヤー側かけ声UIクラス
    /// </summary>
    [SerializeField]
    private AppBattleUnitSerifComponent PLAYER_SERIF;

    /// <summary>
    /// 敵側かけ声UIクラス
    /// </summary>
    [SerializeField]
    private AppBattleUnitSerifComponent ENEMY_SERIF;

    /// <summary>
    /// 料理人かけ声UIクラス
    /// </summary>
    [SerializeField]
    private AppBattleUnitSerifComponent EXAMINER_SERIF;

	// Use this for initialization
	void Awake () {
	}

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// プレイヤー用のUIクラスのインスタンスを取得
    /// </summary>
    /// <returns>プレイヤー用UIクラス</returns>
    public AppBattleUnitSerifComponent GetPlayerSerifComponent()
    {
        return this.PLAYER_SERIF;
    }

    /// <summary>
    /// 敵側用UIクラスのインスタンスを取得
    /// </summary>
    /// <returns>敵側用UIクラス</returns>
    public AppBattleUnitSerifComponent GetEnemySerifComponent()
    {
        return this.ENEMY_SERIF;
    }

    /// <summary>
    /// 料理人用かけ声UIクラス
    /// </summary>
    public AppBattleUnitSerifComponent GetExaminerSerifComponent()
    {
        return this.EXAMINER_SERIF;
    }
}
