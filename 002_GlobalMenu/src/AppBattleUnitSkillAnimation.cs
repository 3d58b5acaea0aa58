/*
 * Drives one unit's skill cut-in on the shared skill panel as a per-frame state machine. SetupData
 * splits the given skills into main and support lists. Execution then creates the panel, plays the
 * intro with the first batch of up to two support skills, and waits in InPlaying until the panel
 * calls NextPlay or EndPlay. Each NextPlay plays a change animation while another batch remains,
 * and otherwise plays the outro. EndSkillOut then applies the owner's invoked skills to the
 * tension gauge, hides the panel and reaches End.
 */
using UnityEngine;

public class AppBattleUnitSkillAnimation : aeBase {
    /// <summary>
    /// Batch size: how many support skills go to the panel at once, and how far m_step advances per
    /// batch.
    /// </summary>
    private int   MAX_SIMULTANEOUSLY_INVOKE_COUNT = 2;

    private enum eState
    {
        Create,
        InPlay,
        InPlaying,
        NextPlay,
        EndPlay,
        ChangePlay,
        OutPlay,
        End,
    }

    private AppBattleUnit m_owner;
    
    private aeList<AppSkillBehaviorBase>  m_main_skills;

    private aeList<AppSkillBehaviorBase>  m_support_skills;

    private eState                                  m_state;
    
    /// <summary>
    /// Index of the next support skill not yet handed to the panel; it moves in steps of the batch
    /// size.
    /// </summary>
    private int                                     m_step;

    public AppBattleUnitSkillAnimation()
    {
        
    }

    public override void Dispose()
    {
        base.Dispose();

        Clear();
    }

    public void Clear()
    {
        if (this.m_support_skills != null) {
            this.m_support_skills.Dispose();
            this.m_support_skills = null;
        }

        if (this.m_main_skills != null) {
            this.m_main_skills.Dispose();
            this.m_main_skills = null;
        }

        if (m_owner != null)
        {
            m_owner = null;
        }
    }

    /// <summary>
    /// Earlier lists are disposed first, and the state returns to Create with m_step 0, so the same
    /// instance can be set up again.
    /// </summary>
    public void SetupData( AppBattleUnit unit, aeList<AppSkillBehaviorBase> skills )
    {
        this.Clear();

        this.m_owner        = unit;

        this.m_main_skills = new aeList<AppSkillBehaviorBase>(32);
        this.m_support_skills = new aeList<AppSkillBehaviorBase>(32);

        if (skills != null)
        {
            for (int i = 0; i < skills.GetCount(); ++i)
           {
                if (skills[i].IsMainSkill() == true)
                {
                    this.m_main_skills.Add(skills[i]);
                }
                else
                {
                    this.m_support_skills.Add(skills[i]);
                }
            }
        }

        this.m_state = eState.Create;

        this.m_step = 0;
    }

    /// <summary>
    /// Fetches the batch at m_step and then advances m_step, so the next call sees the following
    /// batch even when this one is empty.
    /// </summary>
    private aeList<AppSkillBehaviorBase> TryNextSupportSkill()
    {
        var skills = GetSupportSkill();

        m_step += MAX_SIMULTANEOUSLY_INVOKE_COUNT;

        return  skills;
    }

    private aeList<AppSkillBehaviorBase>  GetSupportSkill()
    {
        var ret = new aeList<AppSkillBehaviorBase>(32);
        
        for (int i = m_step; i < m_support_skills.GetCount(); ++i)
        {
            if (ret.GetCount() >= MAX_SIMULTANEOUSLY_INVOKE_COUNT)
            {
                break;
            }
            ret.Add(this.m_support_skills[i]);
        }
        
        return  ret;        
    }
    
    /// <summary>
    /// Returns the batch that starts one batch before m_step, which after TryNextSupportSkill is
    /// the batch that was just fetched.
    /// </summary>
    private aeList<AppSkillBehaviorBase>  GetBeforetSupportSkill()
    {
        var ret = new aeList<AppSkillBehaviorBase>(32);
        var idx = m_step - MAX_SIMULTANEOUSLY_INVOKE_COUNT;

        if (idx < 0)
        {
            idx = 0;
        }

        for (int i = m_step - MAX_SIMULTANEOUSLY_INVOKE_COUNT; i < m_support_skills.GetCount(); ++i)
        {
            if (ret.GetCount() >= MAX_SIMULTANEOUSLY_INVOKE_COUNT)
            {
                break;
            }
            ret.Add(this.m_support_skills[i]);
        }

        return  ret;      
    }

    void NextPlay()
    {
        this.m_state = eState.NextPlay;
    }

    /// <summary>
    /// Worked example with five support skills: the intro took 0 and 1 and left m_step at 2. This
    /// call plays Change with 0 and 1 while fetching 2 and 3. The next call plays Change with 2 and
    /// 3 while fetching 4. The last finds nothing after 4 and plays Out with 4.
    /// </summary>
    void EndSkillIn()
    {
        var s           = GetBeforetSupportSkill();

        var next_s      = TryNextSupportSkill();

        if (0 < next_s.GetCount())
        {
            AppBattleObject.GetPanelSSComponent().PlaySkill(
                AppBattleSSViewComponent.eSkillType.Change,
                this.m_owner,
                this.m_main_skills,
                s,
                this.NextPlay,
                FunctionCallBackUserData);

            this.m_state        = eState.InPlaying;
        }
        else
        {
            AppBattleObject.GetPanelSSComponent().PlaySkill(
                AppBattleSSViewComponent.eSkillType.Out,
                this.m_owner,
                this.m_main_skills,
                s,
                EndPlay,
                null);

            this.m_state        = eState.InPlaying;
        }
    }

    /// <summary>
    /// Passed to the panel with the change animation; by the time it fires, m_step has already
    /// moved on, so the panel gets the batch that was fetched as next_s. A skipped event changes
    /// nothing.
    /// </summary>
    void FunctionCallBackUserData(
        Script_SpriteStudio_Root    root,
        string                      parts_name,
        int                         parts_index,
        int                         animation_no,
        int                         frame_no_decode,
        int                         frame_no_key_data,
        Library_SpriteStudio.Data.AttributeUserData data,
        bool                        flag_way_back,
        bool                        is_skip
        )
    {
        if (is_skip == false)
        {
            AppBattleObject.GetPanelSSComponent().SetSkill(this.m_owner,
                this.m_main_skills,
                GetBeforetSupportSkill(),
                this.NextPlay,
                this.FunctionCallBackUserData);
        }
    }

    void EndPlay()
    {
        this.m_state    = eState.EndPlay;
    }
    
    /// <summary>
    /// Applies the owner's invoke list, not the main and support lists held here, to the tension
    /// gauge before hiding the panel.
    /// </summary>
    void EndSkillOut()
    {
        AffectSkill();

        if (AppBattleObject.GetPanelSSComponent()) {

            AppBattleObject.GetPanelSSComponent().SetActiveSkill(false);
        }

        this.m_state    = eState.End;
    }

    void AffectSkill()
    {
        if (this.m_owner != null && this.m_owner.GetInvokeSkillList() != null)
        {
            for (int i = 0; i < m_owner.GetInvokeSkillList().GetCount(); ++i)
            {
                AffectSkill(m_owner.GetInvokeSkillList()[i]);
            }
        }
    }

    void AffectSkill(AppSkillBehaviorBase skill)
    {
        if (skill != null)
        {
            skill.AffectTensionGauge();
        }
    }

    public bool IsPlayEnd()
    {
        return  this.m_state == eState.End;
    }

    public void Execution()
    {
        // Checked each frame before the switch: while effects are skipped, an animation that is
        // playing gets the current batch set directly and is then skipped.
        if (AppBattleObject.IsEffectSkip() && this.m_state == eState.InPlaying && AppBattleObject.GetPanelSSComponent()) {
            AppBattleObject.GetPanelSSComponent().SetSkill(this.m_owner,
                this.m_main_skills,
                GetBeforetSupportSkill(),
                this.NextPlay,
                this.FunctionCallBackUserData);
            AppBattleObject.GetPanelSSComponent().SkipSkill();
        }

        // NextPlay and EndPlay only change m_state from the panel's callbacks, so their work
        // happens on the next Execution.
        switch (this.m_state)
        {
            case eState.Create:
                AppBattleObject.GetPanelSSComponent().CreateSkill();
                this.m_state = eState.InPlay;
                break;
            case eState.InPlay:
                AppBattleObject.GetPanelSSComponent().PlaySkill(
                    AppBattleSSViewComponent.eSkillType.In,
                    this.m_owner,
                    this.m_main_skills,
                    TryNextSupportSkill(),
                    NextPlay,
                    null);
                this.m_state = eState.InPlaying;
                break;
            case eState.NextPlay:
                EndSkillIn();
                break;
            case eState.EndPlay:
                EndSkillOut();
                break;
        }
    }
}
