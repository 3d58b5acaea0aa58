/// <summary>
/// Runs a state machine whose current state is a handler delegate. SetState sends Terminate to the
/// old handler and lets the overridable SetFunc choose a new one from an int. It then runs
/// ParamInitialize and sends Initialize to the new handler. The Pre, main and Post execution
/// overrides call the base step first, then pass the matching eStateMsg to the handler, and do
/// nothing while no handler is set. A second, independent handler slot, with its own SetPauseState,
/// SetPauseFunc and ParamPauseInitialize, gets the same messages during the pause phases.
/// </summary>
public class aeObjectTaskExtend : aeObjectTask
{
    protected delegate void StateFunc(eStateMsg msg);

    /// <summary>
    /// The current state's handler. The execution overrides skip their dispatch while it is null,
    /// and SetState reads it to decide whether to send Terminate and Initialize.
    /// </summary>
    protected StateFunc m_func = null;

    protected delegate void StatePauseFunc(eStateMsg msg);

    protected StatePauseFunc m_pause_func = null;

    public aeObjectTaskExtend()
    {

    }
    
    public override void Dispose()
    {
        base.Dispose();

        m_func = null;
        
        m_pause_func = null;
    }

    protected virtual void ParamInitialize()
    {

    }

    protected virtual void StateInitialize()
    {
        ParamInitialize();
        
        m_func(eStateMsg.Initialize);
    }

    protected virtual void SetState(int state)
    {
        if (m_func != null)
        {
            m_func(eStateMsg.Terminate);
        }

        // The base SetFunc does nothing, so unless an override assigns m_func, the same handler
        // stays in place and is sent Initialize right after its own Terminate.
        SetFunc(state);

        if (m_func != null)
        {
            StateInitialize();
        }
    }

    protected virtual void SetFunc(int state)
    {

    }

    protected virtual void ParamPauseInitialize()
    {

    }

    protected virtual void StatePauseInitialize()
    {
        ParamPauseInitialize();

        m_pause_func(eStateMsg.Initialize);
    }

    protected virtual void SetPauseState(int state)
    {
        if (m_pause_func != null)
        {
            m_pause_func(eStateMsg.Terminate);
        }

        SetPauseFunc(state);

        if (m_pause_func != null)
        {
            StatePauseInitialize();
        }
    }

    protected virtual void SetPauseFunc(int state)
    {

    }

    public override void PreExecution()
    {
        base.PreExecution();

        if(m_func != null)
        {
            m_func(eStateMsg.PreExecution);
        }
    }

    public override void Execution()
    {
        base.Execution();

        if (m_func != null)
        {
            m_func(eStateMsg.Execution);
        }
    }

    public override void PostExecution()
    {
        base.PostExecution();

        if (m_func != null)
        {
            m_func(eStateMsg.PostExecution);
        }
    }

    public override void PrePauseExecution()
    {
        base.PrePauseExecution();

        if (m_pause_func != null)
        {
            m_pause_func(eStateMsg.PreExecution);
        }
    }

    public override void PauseExecution()
    {
        base.PauseExecution();

        if (m_pause_func != null)
        {
            m_pause_func(eStateMsg.Execution);
        }
    }

    public override void PostPauseExecution()
    {
        base.PostPauseExecution();

        if (m_pause_func != null)
        {
            m_pause_func(eStateMsg.PostExecution);
        }
    }

    protected enum eStateMsg
    {
        Initialize,
        PreExecution,
        Execution,
        PostExecution,
        Terminate,
    }
}
