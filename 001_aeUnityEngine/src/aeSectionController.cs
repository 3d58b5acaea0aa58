/// <summary>
/// Drives an array of sections, filled by subclasses, one at a time. Each Execution runs the
/// current section's InitializeExecution while its flag is unset, then its Pre, main and Post
/// steps. When that section has requested a change, it is terminated, the index moves to its
/// requested next section, and the new section is Reset. Reset clears its flags, so it initializes
/// again on its next Execution.
/// </summary>
public class aeSectionController : aeBase
{
    protected aeSectionBase[] m_section = null;

    protected int m_current_section = 0;
    
    public override void Dispose()
    {
        base.Dispose();

        if(m_section != null)
        {
            for(int i = 0 ; i < m_section.Length;i++)
            {
                m_section[i].Dispose();
                m_section[i] = null;
            }
            m_section = null;
        }
    }

	public virtual void Initialize()
    {

    }

    public virtual void Execution()
    {
        if(m_section == null)
        {
            return;
        }
        if (!m_section[m_current_section].IsInitializeExecution())
        {
            m_section[m_current_section].InitializeExecution();
        }
     

        m_section[m_current_section].PreExecution();

        m_section[m_current_section].Execution();

        m_section[m_current_section].PostExecution();

        if (m_section[m_current_section].IsChangeSection())
        {
            m_section[m_current_section].Terminate();

            m_current_section = m_section[m_current_section].GetNextSection();

            m_section[m_current_section].Reset();
        }
    }

	public virtual void Terminate()
    {
        Dispose();
    }
}
