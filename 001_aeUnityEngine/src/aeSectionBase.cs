/*
 * Holds the flags a section controller polls for one section: whether the one-time
 * InitializeExecution step has run, and whether a change to another section was requested, and to
 * which index. Initialize must run before the flag methods, since it creates the flag set. Reset
 * clears the flags and sets the next section to -1. An override of InitializeExecution that skips
 * the base call leaves the flag unset, so the controller calls it again on every Execution.
 */
using UnityEngine;

public class aeSectionBase : aeBase
{
    private aeFlag      m_flag           = null;
    private int         m_next_section   = 0;

    public aeSectionBase()
    {

    }
    
    public override void Dispose()
    {
        base.Dispose();

        if(m_flag != null)
        {
            m_flag = null;
        }
    }

    public void Reset()
    {
        m_flag.Clear();

        m_next_section = -1;
    }

    public bool IsInitializeExecution()
    {
        return m_flag.Check((int)eFlag.InitializeExecution);
    }

    public virtual void Initialize()
    {
        m_flag = new aeFlag();

        Reset();
    }

    public virtual void Terminate()
    {

    }

    public virtual void InitializeExecution()
    {
        m_flag.On((int)eFlag.InitializeExecution);
    }

    public virtual void PreExecution()
    {
             
    }

    public virtual void Execution()
    {
        
    }

    public virtual void PostExecution()
    {
        
    }

    public void RequestChangeSection(int section)
    {
        m_next_section = section;

        m_flag.On((int)eFlag.ChangeSection);
    }

    public int GetNextSection()
    {
        return m_next_section;
    }

    public bool IsChangeSection()
    {
        return m_flag.Check((int)eFlag.ChangeSection);
    }
        
    private enum eFlag
    {
        InitializeExecution,
        ChangeSection,
    }
}
