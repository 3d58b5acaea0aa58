/*
 * Builds the enemy side's units when the controller is created, from PvP opponent data in PvP
 * battles or from one wave master record per wave otherwise. Each unit built here is bound to this
 * controller and is not a ghost, and only the one whose index equals the current wave index is
 * marked main. The battle rule is created last, after the unit array is filled.
 */
using System.Collections.Generic;

public class AppBattleEnemyUnitController : AppBattleUnitController
{
    override public void OnCreate()
    {
        aeObjectTaskManager.GetInstance().RegistTask(this, 11, false, "emunits");
        Create();
    }

    override protected void OnLoadInitializeProcess()
    {
    }

    override protected void Create()
    {
        if (AppBattleData.IsPVP())
        {
            m_units = new AppBattleEnemyUnit[AppBattleData.GetPvPEnemyUnitData().Length];
            for (int i = 0; i < m_units.Length; ++i)
            {
                m_units[i] = new AppBattleEnemyUnit();
                // The first three slots take the PvP data in reverse order: slot 0 gets entry 2,
                // slot 1 entry 1 and slot 2 entry 0.
                switch (i)
                {
                    case 0:
                        m_units[i].Create(AppBattleData.GetPvPEnemyUnitData()[i + 2], i, this);
                        break;
                    case 1:
                        m_units[i].Create(AppBattleData.GetPvPEnemyUnitData()[i], i, this);
                        break;
                    case 2:
                        m_units[i].Create(AppBattleData.GetPvPEnemyUnitData()[i - 2], i, this);
                        break;
                }
                m_units[i].SetMainUnit((i == AppBattleData.GetWaveIndex()));
                m_units[i].SetGhostUnit(false, false);
            }
        }
        else
        {
            int length = AppBattleData.GetWaveMasterData().Count;
            m_units = new AppBattleEnemyUnit[length];
            for (int i = 0; i < length; ++i)
            {
				AppUnitUserData user_data = new AppUnitUserData();
				user_data.SetUnitId(AppBattleData.GetWaveMasterData()[i].GetEnemyUnitId());
				user_data.SetLevel(AppBattleData.GetWaveMasterData()[i].GetEnemyUnitLevel());
				user_data.SetAddNum(AppBattleData.GetWaveMasterData()[i].GetEnemyUnitAddNum());
                user_data.SetOverrideSkillId(AppBattleData.GetWaveMasterData()[i].GetEnemyUnitSkillId());
				List<AppSetAbilityUserData> list = user_data.GetSetAbilityList();
				List<int> ids = AppBattleData.GetWaveMasterData()[i].GetEnemyAbilityIds();
				List<int> nums = AppBattleData.GetWaveMasterData()[i].GetEnemyAbilityAddNums();
                for (int j = 0; j < ids.Count; ++j)
				{
                    int aid = ids[j];
                    // Ability ids of zero or less are skipped, but the uid still follows the slot
                    // position, so ids [5, 0, 7] give uids 1 and 3.
                    if (aid > 0)
                    {
						long uid = j + 1;
                        AppSetAbilityUserData u_data = new AppSetAbilityUserData();
                        u_data.SetUserAbilityId(uid);
                        AppAbilityUserData main = u_data.GetRetainAbility();
                        main.SetUserAbilityId(uid);
                        main.SetUnitSeq(j);
                        main.SetAbilityId(aid);
                        main.SetAddNum(nums[j]);
                        list.Add(u_data);
				    }
                }
                // Runs after the id, level, add count, override skill and every ability have been
                // set on the user data.
                user_data.ReflectFromMasterData();
                m_units[i] = new AppBattleEnemyUnit();
				m_units[i].Create(user_data, i, this);
				m_units[i].SetMainUnit((i == AppBattleData.GetWaveIndex()));
                m_units[i].SetGhostUnit(false, false);
            }
        }

        // Runs only after every slot of m_units has been filled by one of the two branches.
        m_rule.Create(this);
    }

    public override bool  IsEnemyUnitController()
    {
        return true;
    }
}
