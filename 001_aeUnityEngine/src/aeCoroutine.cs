////////////////////////////////////////////////////////////////////////////////
//
//  aeCoroutine
//
////////////////////////////////////////////////////////////////////////////////
public class aeCoroutine : aeMonoBehaviourBase
{
//======================================== 定数・構造体定義
    private enum eFlag
    {
        /// <summary>
        /// These values are flag indices passed to aeFlag. Run stays on while the wrapped routine
        /// is being driven.
        /// </summary>
        Run,
        Pause,
        Abort,
        AutoDelete,
    }

//======================================== メンバ変数宣言

    private UnityEngine.GameObject  m_object = null;
    private System.Collections.IEnumerator  m_coroutine = null;
    private aeFlag  m_flag = new aeFlag();

//======================================== メンバ関数定義

//----------------------------------------  create
    private static aeCoroutine Create()
    {
        // Each coroutine gets its own host GameObject, so deleting that object stops only this
        // routine.
        UnityEngine.GameObject  obj = aeGameObject.Create( "__aeCoroutine" );
        aeCoroutine co = aeGameObject.AddComponent<aeCoroutine>( obj );
        // SetCoroutine returns early while m_object is null, so the object must be stored before
        // SetCoroutine is called.
        co.SetGameObject( obj );
        return  co;
    }

//----------------------------------------  
    public static aeCoroutine Execution( System.Collections.IEnumerator routine )
    {
        return  Execution( routine, true );
    }
    public static aeCoroutine Execution( System.Collections.IEnumerator routine, bool auto_del )
    {
        aeCoroutine co = Create();
        co.SetCoroutine( routine, auto_del );
        return  co;
    }

//----------------------------------------  
    public void Delete()
    {
        // Deactivating and deleting the host object ends the Unity coroutine. Clearing Run also
        // makes the Execution loop exit at its next check.
        if( m_object != null )
        {
            aeGameObject.SetActive( m_object, false );
            aeGameObject.Delete( m_object );
            m_object = null;
        }
        m_coroutine = null;
        m_flag.Off( (int)eFlag.Run );
    }

//----------------------------------------  
    public bool Regist( System.Collections.IEnumerator routine )
    {
        return  Regist( routine, true );
    }
    public bool Regist( System.Collections.IEnumerator routine, bool auto_del )
    {
        bool result = false;

        // Only an instance with no host object and no running routine can register, so a running
        // routine is never replaced.
        if( ( m_object == null ) && ( m_flag.Check( (int)eFlag.Run ) == false ) && ( routine != null ) )
        {
            aeCoroutine co = Create();
            // The new worker shares this instance's aeFlag object, so IsEnd, IsPause and Abort
            // called here observe and control the worker's state.
            co.m_flag = m_flag;
            co.SetCoroutine( routine, auto_del );
            // Keeping the worker's object lets Delete on this instance destroy the worker's host.
            m_object = co.m_object;
            result = true;
        }
        return  result;
    }

//----------------------------------------  
    public bool IsEnd()
    {
        return  m_flag.Check( (int)eFlag.Run ) == false;
    }
    public bool IsRunning()
    {
        return  m_flag.Check( (int)eFlag.Run );
    }
    public bool IsAbort()
    {
        return  m_flag.Check( (int)eFlag.Abort );
    }
    public bool IsPause()
    {
        return  m_flag.Check( (int)eFlag.Pause );
    }

//----------------------------------------  
    public bool Abort()
    {
        bool result = false;

        if( IsRunning() )
        {
            // Abort also clears Run, so IsEnd reports true at once and the Execution loop stops at
            // its next check.
            m_flag.On( (int)eFlag.Abort );
            m_flag.Off( (int)eFlag.Run );
            result = true;
        }
        return  result;
    }

//----------------------------------------  
    private void SetGameObject( UnityEngine.GameObject obj )
    {
        m_object = obj;
    }


//----------------------------------------  auto delete
    private void SetAutoDelete( bool flag )
    {
        if( flag   ) 
        { 
            m_flag.On( (int)eFlag.AutoDelete ); 
        }
        else        
        { 
            m_flag.Off( (int)eFlag.AutoDelete ); 
        }
    }

//----------------------------------------  coroutine
    private void SetCoroutine( System.Collections.IEnumerator routine, bool auto_del )
    {
        if( m_object == null )
        {
            return;
        }
        m_coroutine = routine;
        // Pause and Abort flags left over from an earlier run are cleared before the routine
        // starts.
        m_flag.On( (int)eFlag.Run );
        m_flag.Off( (int)eFlag.Pause );
        m_flag.Off( (int)eFlag.Abort );
        SetAutoDelete( auto_del );
        StartCoroutine( this.Execution() );
    }
    private System.Collections.IEnumerator Execution()
    {
        // Waiting one frame first means the routine's first step runs on the frame after it is
        // started.
        yield return null;

        System.Collections.IEnumerator  routine = m_coroutine;

        while( m_flag.Check( (int)eFlag.Run ) )
        {
            if( m_flag.Check( (int)eFlag.Pause ) )
            {
                // 一時停止中
                yield return null;
            }
            else if( m_flag.Check( (int)eFlag.Abort ) == false && routine != null && routine.MoveNext() )
            {
                // Whatever the routine yields, such as a wait instruction or a nested enumerator,
                // is handed to Unity unchanged.
                yield return  routine.Current;
            }
            else
            {
                // This branch is reached when the routine was aborted, when no routine was given,
                // or when MoveNext returns false.
                m_flag.Off( (int)eFlag.Run );
            }
        }

        // Without AutoDelete, the host object stays after the routine ends until Delete is called.
        if( m_flag.Check( (int)eFlag.AutoDelete ) )
        {
            Delete();
        }
    }
}
