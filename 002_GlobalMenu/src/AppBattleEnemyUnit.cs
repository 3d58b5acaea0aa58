/*
 * Enemy-side battle unit: Create binds it to its controller, fills it from user data, turns fever
 * mode off and puts it in Wait. LoadInitializeProcess then fetches the card atlas that GetAtlas
 * returns, and GetAbilityMaster maps a skill UID onto the unit's set abilities.
 */
using System.Collections.Generic;

public class AppBattleEnemyUnit : AppBattleUnit
{
	public AppBattleEnemyUnit()
	{
		// Enemy units are always flagged as enemy.
		m_flag.On((int)eFlag.EnemyUnit);
    }

	override public void Dispose()
	{
		base.Dispose();

        if(m_atlas != null)
        {
            m_atlas = null;
        }
	}

	override public void Create(AppUnitUserData user_data, int index, AppBattleUnitController controller)
	{
		m_controller = controller;
		InitializeFromUserData(user_data);
        m_condition.SetDisableFeverMode(true);
		SetState((int)eState.Wait);
	}

    override public UIAtlas GetAtlas()
    {
        return m_atlas;
    }

	override public AppAbilityMasterData GetAbilityMaster(AppSkillBehaviorBase skill)
	{
        // Matching UIDs start at 0 when a main skill exists and at 1 otherwise, so UID 2 gives
        // list[2] with a main skill, and UID 1 gives list[0] without one.
        int index = ((m_unit_user_data.GetMainSkillUserData() != null) ? 0 : 1);
        List<AppSetAbilityUserData> list = GetUnitUserData().GetSetAbilityList();
        for (int i = 0; i < list.Count; ++i)
        {
			if (skill.GetUID() == index)
			{
                return list[i].GetRetainAbility().GetMasterData();
			}
            ++index;
        }
		return null;
	}

    override public void LoadInitializeProcess()
    {
        switch (m_rno1)
        {
            case 0:
                if (m_unit_user_data != null)
				{
				    m_atlas = AppBattleObject.GetCardAtlas(m_unit_user_data.GetMasterData());
                    // A null atlas leaves m_rno1 at 0, so the next call repeats the lookup.
                    if (m_atlas != null)
                    {
                        LoadCompleted();
                        SetState((int)eState.Wait);
                    }
                }
                break;
        }
    }
}
