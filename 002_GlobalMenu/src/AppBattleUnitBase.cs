/// <summary>
/// Base class for a battle unit task that creates an AppSkillManager and binds it to this object
/// cast to AppBattleUnit, so the runtime type must be AppBattleUnit or a subclass or the
/// constructor throws InvalidCastException. Dispose releases the skill manager and drops both atlas
/// references. ParamInitialize zeroes the work fields. SetFunc maps a state number to its handler,
/// and only Wait has one, so any other value stores that state with a null m_func.
/// </summary>
public class AppBattleUnitBase : aeObjectTaskExtend
{
    protected enum eState
    {
        Wait
    }

    protected AppBattleUnitBase.eState m_state;

    protected int m_rno1;

    protected int m_rno2;

    protected float m_fro1;

    protected UnityEngine.Vector3 m_vec1;

    protected AppSkillManager m_skill_manager;

    protected UIAtlas m_atlas;

    protected UIAtlas m_icon_atlas;

    public AppBattleUnitBase()
    {
        this.m_skill_manager = new AppSkillManager();
        this.m_skill_manager.SetUnit((AppBattleUnit)(object)this);
    }

    public override void Dispose()
    {
        base.Dispose();
        if (this.m_skill_manager != null)
        {
            this.m_skill_manager.Dispose();
            this.m_skill_manager = null;
        }
        if (this.m_atlas != null)
        {
            this.m_atlas = null;
        }
        if (this.m_icon_atlas != null)
        {
            this.m_icon_atlas = null;
        }
    }

    protected override void ParamInitialize()
    {
        this.m_rno1 = 0;
        this.m_rno2 = 0;
        this.m_fro1 = 0f;
        this.m_vec1 = UnityEngine.Vector3.zero;
    }

    protected override void StateInitialize()
    {
        base.StateInitialize();
    }

    protected override void SetFunc(int state)
    {
        aeObjectTaskExtend.StateFunc func = null;
        if (state == (int)eState.Wait)
        {
            func = new aeObjectTaskExtend.StateFunc(this.StateWait);
        }
        this.m_state = (AppBattleUnitBase.eState)state;
        this.m_func = func;
    }

    protected virtual void StateWait(aeObjectTaskExtend.eStateMsg msg)
    {
    }
}
