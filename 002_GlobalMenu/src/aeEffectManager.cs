/*
 * Exposes one shared effect controller through static calls and creates the singleton on first
 * use. When the singleton is created it registers itself as a task on the graphic-effect layer, so
 * the task system's update, pause and resume callbacks drive the controller. The Regist overloads
 * fill in default arguments and return the controller's handle, or -1. The other static members
 * pass a handle straight to the controller.
 */
using aeEffect;
using UnityEngine;

public class aeEffectManager : aeObjectTask
{
	/// <summary>
	/// Effect slots requested from the controller, which adds two sentinel slots on top.
	/// </summary>
	private const uint CREATE_COUNT = 50;
	/// <summary>
	/// Created lazily by GetInstance and cleared by Dispose.
	/// </summary>
	private static aeEffectManager m_instance = null;
	private aeEffect.aeEffectController m_controller;
	/// <summary>
	/// Private so the only instance comes from GetInstance; the controller is built after the task
	/// is registered.
	/// </summary>
	private aeEffectManager()
	{
		aeObjectTaskManager.GetInstance().RegistTask( this, aeObjectTaskLayer.GRAPHIC_EFFECT );
		SetAutoDeleteFlg( false );
		m_controller = new aeEffect.aeEffectController( CREATE_COUNT );
	}
	/// <summary>
	/// Every static member goes through here, so the first call to any of them creates and
	/// registers the manager.
	/// </summary>
	private static aeEffectManager GetInstance()
	{
		if( m_instance == null )
		{
			m_instance = new aeEffectManager();
		}
		return m_instance;
	}
	private static aeEffect.aeEffectController GetController()
	{
		return GetInstance().m_controller;
	}
	/// <summary>
	/// Releases the controller's active effects and drops both references; because m_instance
	/// becomes null, the next static call builds a new manager and controller and registers again.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		GetController().Dispose();
		if( m_controller != null )
		{
			m_controller = null;
		}
		if( m_instance != null )
		{
			m_instance = null;
		}
	}
	public static int GetActiveCount()
	{
		return GetController().GetActiveCount();
	}
	/// <summary>
	/// Overloads taking the enum use its ToString() name as the file name. Arguments left out
	/// default to no root object, panel handle -1, zero position and rotation, unit scale and no
	/// release callback. The result is a handle for the other calls, or -1 if the file has no data
	/// or no slot could be freed.
	/// </summary>
	public static long Regist( aeEffectFileName.eList file_name )
	{
		return GetController().Create( file_name.ToString(), null, -1, Vector3.zero, Vector3.zero, Vector3.one, null );
	}
	public static long Regist( aeEffectFileName.eList file_name, GameObject root_object )
	{
		return GetController().Create( file_name.ToString(), root_object, -1, Vector3.zero, Vector3.zero, Vector3.one, null );
	}
	public static long Regist( aeEffectFileName.eList file_name, Vector3 position, Vector3 rotation, Vector3 scale )
	{
		return GetController().Create( file_name.ToString(), null, -1, position, rotation, scale, null );
	}
	public static long Regist( aeEffectFileName.eList file_name, GameObject root_object, aeEffect.aeEffectObject.CallBack release_call_back )
	{
		return GetController().Create( file_name.ToString(), root_object, -1, Vector3.zero, Vector3.zero, Vector3.one, release_call_back );
	}
	public static long Regist( aeEffectFileName.eList file_name, long panel_handle_id, aeEffect.aeEffectObject.CallBack release_call_back )
	{
		return GetController().Create( file_name.ToString(), null, panel_handle_id, Vector3.zero, Vector3.zero, Vector3.one, release_call_back );
	}
	public static long Regist( aeEffectFileName.eList file_name, Vector3 position, Vector3 rotation, Vector3 scale, aeEffect.aeEffectObject.CallBack release_call_back )
	{
		return GetController().Create( file_name.ToString(), null, -1, position, rotation, scale, release_call_back );
	}
	/// <summary>
	/// String overloads use the same defaults but take the file name as given.
	/// </summary>
	public static long Regist( string file_name )
	{
		return GetController().Create( file_name, null, -1, Vector3.zero, Vector3.zero, Vector3.one, null );
	}
	public static long Regist( string file_name, GameObject root_object )
	{
		return GetController().Create( file_name, root_object, -1, Vector3.zero, Vector3.zero, Vector3.one, null );
	}
	public static long Regist( string file_name, long panel_handle_id )
	{
		return GetController().Create( file_name, null, panel_handle_id, Vector3.zero, Vector3.zero, Vector3.one, null );
	}
	public static long Regist( string file_name, Vector3 position, Vector3 rotation, Vector3 scale )
	{
		return GetController().Create( file_name, null, -1, position, rotation, scale, null );
	}
	public static long Regist( string file_name, GameObject root_object, aeEffect.aeEffectObject.CallBack release_call_back )
	{
		return GetController().Create( file_name, root_object, -1, Vector3.zero, Vector3.zero, Vector3.one, release_call_back );
	}
	public static long Regist( string file_name, long panel_handle_id, aeEffect.aeEffectObject.CallBack release_call_back )
	{
		return GetController().Create( file_name, null, panel_handle_id, Vector3.zero, Vector3.zero, Vector3.one, release_call_back );
	}
	public static long Regist( string file_name, Vector3 position, Vector3 rotation, Vector3 scale, aeEffect.aeEffectObject.CallBack release_call_back )
	{
		return GetController().Create( file_name, null, -1, position, rotation, scale, release_call_back );
	}
	/// <summary>
	/// Removing an unknown or already finished handle does nothing.
	/// </summary>
	public static void Delete( long handle_id )
	{
		GetController().Delete( handle_id );
	}
	/// <summary>
	/// Releases every active effect but keeps the singleton and its slots.
	/// </summary>
	public static void Delete()
	{
		GetController().Delete();
	}
	/// <summary>
	/// Removes only effects whose auto-delete flag is set and empties the billboard cache; other
	/// effects carry across the scene change.
	/// </summary>
	public static void OnChangeScene()
	{
		GetController().OnChangeScene();
	}
	public override void Execution()
	{
		base.Execution();
		GetController().Execution();
	}
	/// <summary>
	/// Steps the controller just as Execution does, so effects keep being advanced while the task
	/// is in its paused state.
	/// </summary>
	public override void PauseExecution()
	{
		base.PauseExecution();
		GetController().Execution();
	}
	public override void InitializeProcess()
	{
		base.InitializeProcess();
	}
	/// <summary>
	/// Pause and resume reach every active slot through an array scan, not only listed effects.
	/// </summary>
	public override void PauseInitializeProcess()
	{
		base.PauseInitializeProcess();
		GetController().PauseInitializeProcess();
	}
	public override void PauseTerminateProcess()
	{
		base.PauseTerminateProcess();
		GetController().PauseTerminateProcess();
	}
	/// <summary>
	/// Handle-based queries return false, Vector3.zero or alpha 0 when the handle is not found, and
	/// setters then do nothing.
	/// </summary>
	public static bool IsActive( long handle_id )
	{
		return GetController().IsActive( handle_id );
	}
	public static Vector3 GetLocalPosition( long handle_id )
	{
		return GetController().GetLocalPosition( handle_id );
	}
	public static void SetLocalPosition( long handle_id,Vector3 position )
	{
		GetController().SetLocalPosition( handle_id, position );
	}
	/// <summary>
	/// Overloads without a material name pass string.Empty to the full overload.
	/// </summary>
	public static void SetColor( long handle_id, Color color )
	{
		SetColor( handle_id, color, string.Empty );
	}
	public static void SetColor( long handle_id, Color color, string serch_material_name )
	{
		GetController().SetColor( handle_id, color, serch_material_name );
	}
	public static float GetAlpha( long handle_id )
	{
		return GetAlpha( handle_id, string.Empty );
	}
	public static float GetAlpha( long handle_id, string serch_material_name )
	{
		return GetController().GetAlpha( handle_id, serch_material_name );
	}
	public static void SetAlpha( long handle_id, float alpha )
	{
		SetAlpha( handle_id, alpha, string.Empty );
	}
	public static void SetAlpha( long handle_id, float alpha, string serch_material_name  )
	{
		GetController().SetAlpha( handle_id, alpha, serch_material_name );
	}
	/// <summary>
	/// Time and start and end alpha go to the effect unchanged; an unknown handle makes the call do
	/// nothing.
	/// </summary>
	public static void FadeIn( long handle_id, float time, float start_alpha, float end_alpha )
	{
		FadeIn( handle_id, time, start_alpha, end_alpha, string.Empty );
	}
	public static void FadeIn( long handle_id, float time, float start_alpha, float end_alpha, string serch_material_name )
	{
		GetController().FadeIn( handle_id, time, start_alpha, end_alpha, serch_material_name );
	}
	public static void FadeOut( long handle_id, float time, float start_alpha, float end_alpha )
	{
		FadeOut( handle_id, time, start_alpha, end_alpha, string.Empty );
	}
	public static void FadeOut( long handle_id, float time, float start_alpha, float end_alpha, string serch_material_name )
	{
		GetController().FadeOut( handle_id, time, start_alpha, end_alpha, serch_material_name );
	}
	/// <summary>
	/// Stops any running fade on the effect with this handle; an unknown handle is ignored.
	/// </summary>
	public static void FadeStop( long handle_id )
	{
		GetController().FadeStop( handle_id );
	}
	public static bool IsFadeIn( long handle_id )
	{
		return GetController().IsFadeIn( handle_id );
	}
	public static bool IsFadeOut( long handle_id )
	{
		return GetController().IsFadeOut( handle_id );
	}
}
