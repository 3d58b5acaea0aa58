/*
 * Ghost variant of the enemy unit that takes its atlas from the unit's asset bundle prefab instead
 * of the card atlas. Unlike its base, Create leaves fever mode untouched.
 */
using UnityEngine;

public class AppBattleGhostUnit : AppBattleEnemyUnit
{
	public AppBattleGhostUnit()
	{
        m_flag.On((int)eFlag.EnemyUnit);
        m_flag.On((int)eFlag.GhostUnit);
    }

	override public void Dispose()
	{
		base.Dispose();

		if (m_atlas != null)
		{
			m_atlas = null;
		}
	}

	override public void Create(AppUnitUserData user_data, int index, AppBattleUnitController controller)
	{
		InitializeFromUserData(user_data);
		m_controller = controller;
		SetState((int)eState.Wait);
	}

	override public UIAtlas GetAtlas()
	{
        return m_atlas;
	}

	override public void LoadInitializeProcess()
	{
		switch (m_rno1)
		{
			case 0:
				AppAssetBundleManager.RequestUnit<GameObject>(m_unit_user_data.GetMasterData(), OnLoadEndEnemy, false, false);
                // Advancing m_rno1 makes later calls skip the request, so it is sent once, and
                // OnLoadEndEnemy finishes the load.
                ++m_rno1;
                break;
		}
	}

	void OnLoadEndEnemy<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
    {
        GameObject main = data as GameObject;
        m_atlas = aeGameObject.GetComponent<UIAtlas>(main);
        LoadCompleted();
        SetState((int)eState.Wait);
    }
}
