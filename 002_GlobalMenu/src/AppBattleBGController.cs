using UnityEngine;

/// <summary>
/// バトル背景の制御タスク.
/// 背景オブジェクトを持ち、バトル速度のタスクとしてタスクマネージャに登録される.
/// </summary>
public class AppBattleBGController : aeObjectTask
{
	private GameObject	m_bg_obj;			// 背景オブジェクト

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppBattleBGController()
	{
	}

	/// <summary>
	/// 生成.
	/// </summary>
	public void Create()
	{
		aeObjectTaskManager.GetInstance().RegistTask( this, 1000, false, "bg" );
		SetSpeedType( aeSpeedRate.eType.BATTLE );

		m_bg_obj = AppBattleObject.GetBgObject();
	}

	/// <summary>
	/// 登録解除.
	/// </summary>
	public void UnRegist()
	{
		aeObjectTaskManager.GetInstance().UnRegist( this.GetTaskId() );
		m_bg_obj = null;
	}
}
