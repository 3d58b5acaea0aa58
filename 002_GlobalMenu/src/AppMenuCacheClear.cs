// ------------------------------
// キャッシュクリア
// ------------------------------
using UnityEngine;

/// <summary>
/// Singleton that runs a full cache clear as a coroutine and receives completion through
/// CacheClearDone, which forwards it to the callback given to Start.
/// </summary>
public class AppMenuCacheClear : AppCacheClearCallback
{
	public delegate void OnEndClear();

	private enum	eStatus
	{
		Stay,
		WaitClear
	}

	private static AppMenuCacheClear	m_instance = null;
	/// <summary>
	/// Status is static; it is WaitClear from Start until AppCacheClear reports completion.
	/// </summary>
	private static eStatus				m_status;

	private AppMenuCacheClear.OnEndClear m_callback = null;

	private AppMenuCacheClear()
	{
	}

	public static AppMenuCacheClear Instance()
	{
		if( m_instance == null )
		{
			m_instance = new AppMenuCacheClear();
			m_status = AppMenuCacheClear.eStatus.Stay;
		}
		
		return m_instance;
	}
	
	/// <summary>
	/// Drops the singleton only while idle; during a clear it returns false and keeps the instance.
	/// </summary>
	public	bool	Release()
	{
		if( m_instance == null )						{ return true; }
		if( m_status != AppMenuCacheClear.eStatus.Stay ){ return false; }
		
		m_instance = null;
	
		return true;
	}

	
	/// <summary>
	/// Needs an existing instance, idle status and a callback, and returns false otherwise, so a
	/// second Start during a clear is refused.
	/// </summary>
	public bool Start( AppMenuCacheClear.OnEndClear prg )
	{
		if( m_instance == null )			{ return false; }
		if( m_status != eStatus.Stay )		{ return false; }
		if( prg == null )					{ return false; }
		
		m_callback = prg;
		m_status = eStatus.WaitClear;
		
		aeCoroutine.Execution(
			AppCacheClear.CacheClearWithCoroutine(
					this ,
					AppCacheClear.CDFLG_ALL
					)
				);

		return true;
	}

	/// <summary>
	/// Status returns to Stay first; the callback runs only if the singleton still exists.
	/// </summary>
	public void CacheClearDone()
	{
		m_status = eStatus.Stay;
		if( m_instance == null )	{ return; }
		
		if( m_callback != null)
		{
			m_callback();
		}
	}
}
