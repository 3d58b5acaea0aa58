/*
 * Exposes one shared aeLayer through static calls: a lazily created singleton owns the layer, and
 * each public method forwards to it with the same arguments and result. Callers register a root,
 * camera and panel triple to get a long handle, then use that handle for later changes.
 * OnSenseChange drops entries still marked for auto deletion, while Release tears everything down
 * so the next call starts with an empty layer.
 */
using UnityEngine;
using System.Collections.Generic;
using aeLayerSystem;

public class aeLayerManager : aeBase
{
	static private aeLayerManager m_instance;

	private aeLayer m_layer;
	
	private aeLayerManager() : base()
	{
		m_layer = new aeLayer();
	}
	
	/// <summary>
	/// Created on first use; any static call, Release included, creates an instance if none exists.
	/// </summary>
	private static aeLayerManager GetInstance()
	{
		if(m_instance == null)
		{
			m_instance = new aeLayerManager();
		}
		
		return m_instance;
	}
	
	private static aeLayer GetLayer()
	{
		return GetInstance().m_layer;
	}
	
	/// <summary>
	/// Leaves m_layer null, so static calls on this instance would fail afterwards; Release drops
	/// the instance at once.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		
		m_layer.Dispose();
		m_layer = null;
	}
	
	/// <summary>
	/// A fresh aeLayer restarts handle numbering at 1, so handles kept from before Release can name
	/// new registrations.
	/// </summary>
	public static void Release()
	{
		GetInstance().Dispose();
		m_instance = null;
	}
	
	/// <summary>
	/// Only registrations not passed to DontAutoDelete are removed, and their handles stop
	/// resolving.
	/// </summary>
	public static void OnSenseChange()
	{
		GetLayer().Remove();
	}
	
	//------------------------------------------------------------------------------//
	
	public static bool IsRegist( string root_name, string camera_name, string panel_name )
	{
		return GetLayer().IsRegist(root_name, camera_name, panel_name);
	}
	
	/// <summary>
	/// Registering the same triple twice returns the first handle instead of a new one.
	/// </summary>
	public static long Regist( string root_name, string camera_name, string panel_name )
	{
		return GetLayer().Regist(root_name, camera_name, panel_name);
	}
	
	//------------------------------------------------------------------------------//
	
	public static bool Delete( long handle_id )
	{
		return GetLayer().Delete(handle_id);
	}
	
	public static bool DontAutoDelete( long handle_id )
	{
		return GetLayer().DontAutoDelete(handle_id);
	}
	
	//------------------------------------------------------------------------------//
	
	public static bool SetRootPosition( long handle_id, Vector3 position )
	{
		return GetLayer().SetRootPosition(handle_id, position);
	}

	public static bool SetCameraDepth( long handle_id, float depth )
	{
		return GetLayer().SetCameraDepth(handle_id, depth);
	}
	
	public static bool SetCameraPosition( long handle_id, Vector3 position )
	{
		return GetLayer().SetCameraPosition(handle_id, position);
	}
	
	public static aeCamera2D GetCamera( long handle_id )
	{
		return GetLayer().GetCamera(handle_id);
	}

	public static GameObject[] GetChildObejctsOfPanel( long handle_id )
	{
		return GetLayer().GetChildObejctsOfPanel(handle_id);
	}
	
	public static List<GameObject> GetAllChildObejctsOfPanel( long handle_id )
	{
		return GetLayer().GetAllChildObejctsOfPanel(handle_id);
	}

	public static bool SetPanelDepth( long handle_id, int depth )
	{
		return GetLayer().SetPanelDepth(handle_id, depth);
	}
	
	public static bool SetGameObjectToPanel( long handle_id, GameObject obj )
	{
		return GetLayer().SetGameObjectToPanel(handle_id, obj);
	}

	public static bool SetGameObjectToPanel( long handle_id, aeNGUISprite sprite )
	{
		return GetLayer().SetGameObjectToPanel(handle_id, sprite);
	}

	/// <summary>
	/// Labels are placed through their GameObject, unlike sprites, which have their own overload on
	/// the layer.
	/// </summary>
	public static bool SetGameObjectToPanel( long handle_id, aeNGUILabel label )
	{
		return SetGameObjectToPanel(handle_id, label.GetGameObject());
	}

	public static bool SetPanelPosition( long handle_id, Vector3 position )
	{
		return GetLayer().SetPanelPosition(handle_id, position);
	}
	
	public static bool SetPanelStaticFlag( long handle_id, bool flag )
	{
		return GetLayer().SetPanelStaticFlag(handle_id, flag);
	}

	public static bool SetPanelActiveFlag( long handle_id, bool flag )
	{
		return GetLayer().SetPanelActiveFlag(handle_id, flag);
	}

	public static Vector3 GetPanelLocalPosition( long handle_id )
	{
		return GetLayer().GetPanelLocalPosition(handle_id);
	}

	public static Vector3 GetPanelLocalEulerAngle( long handle_id )
	{
		return GetLayer().GetPanelLocalEulerAngle(handle_id);
	}

	public static Vector3 GetPanelLocalScale( long handle_id )
	{
		return GetLayer().GetPanelLocalScale(handle_id);
	}
}
