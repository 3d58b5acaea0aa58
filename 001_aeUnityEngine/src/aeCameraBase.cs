using System;
using UnityEngine;

//==============
// カメラ基底クラス
//==============
public class aeCameraBase : aeBase
{
	protected Camera m_camera = null;
	protected GameObject m_game_object = null;
	protected Transform m_transform = null;

	/// <summary>
	/// Create
	/// </summary>
	/// <param name="object_name">カメラオブジェクトの名前</param>
	public virtual void Create(string object_name)
	{
		// The string overload funnels into the GameObject overload, which reuses an existing
		// Camera or adds one.
		Create(aeGameObject.Create(object_name));
	}

	/// <summary>
	/// Create
	/// </summary>
	/// <param name="obj">カメラオブジェクト</param>
	public virtual void Create(GameObject obj)
	{
		m_game_object	= obj;
		m_transform		= m_game_object.transform;
		m_camera		= m_game_object.GetComponent<Camera>();

		if( m_camera == null )
		{
			m_camera = m_game_object.AddComponent<Camera>();
		}
	}

	public override void Dispose()
	{
		base.Dispose();

		m_camera		= null;
		m_transform		= null;

		// Deletes the whole camera object, so components added by subclasses go with it.
		if (m_game_object != null)
		{
			aeGameObject.Delete( m_game_object );
			m_game_object = null;
		}
	}

	public GameObject GetGameObject()
	{
		return m_game_object;
	}

	public Camera GetCamera()
	{
		return m_camera;
	}

	public void SetPosition( Vector3 position )
	{
		if (m_transform != null)
		{
			m_transform.position = position;
		}
	}

	public void SetAngle( Vector3 angles )
	{
		if( m_transform != null )
		{
			m_transform.eulerAngles = angles;
		}
	}

	/// <summary>
	/// ワールド座標をスクリーン座標に変換する
	/// </summary>
	/// <param name="world_pos"></param>
	/// <returns></returns>
	public Vector2 GetScreenPoint( Vector3 world_pos )
	{
		// The screen z depth is dropped by the conversion to Vector2.
		return m_camera.WorldToScreenPoint( world_pos );
	}

	/// <summary>
	/// Get Far Clip
	/// </summary>
	/// <returns></returns>
	public float GetFarClip()
	{
		return m_camera.farClipPlane;
	}
	
	/// <summary>
	/// Set Far Clip
	/// </summary>
	public void SetFarClip( float far )
	{
		m_camera.farClipPlane = far;
	}

	/// <summary>
	/// Get Near Clip
	/// </summary>
	/// <returns></returns>
	public float GetNearClip()
	{
		return m_camera.nearClipPlane;
	}

	/// <summary>
	/// Set Near Clip
	/// </summary>
	public void SetNearClip( float near )
	{
		m_camera.nearClipPlane = near;
	}

	/// <summary>
	/// Get Depth
	/// </summary>
	/// <returns></returns>
	public float GetDepth()
	{
		return m_camera.depth;
	}
	
	/// <summary>
	/// Set Depth
	/// </summary>
	/// <param name="depth"></param>
	public void SetDepth( float depth )
	{
		// -100 ~ 100にクリップする。
		if( depth < -100 )
		{
			depth = -100;
		}

		if( depth > 100 )
		{
			depth = 100;
		}
		m_camera.depth = depth;
	}

	/// <summary>
	/// Get Field Of View.
	/// </summary>
	/// <returns></returns>
	public float GetFieldOfView()
	{
		return m_camera.fieldOfView;
	}

	/// <summary>
	/// Set Field Of View.
	/// 1～179でクランプする。
	/// </summary>
	/// <param name="field_of_view"></param>
	public void SetFieldOfView( float field_of_view )
	{
		if( field_of_view < 1 )
		{
			field_of_view = 1;
		}

		if( field_of_view > 179 )
		{
			field_of_view = 179;
		}
		m_camera.fieldOfView = field_of_view;
	}

	/// <summary>
	/// Get Camera Rect
	/// </summary>
	/// <returns></returns>
	public Rect GetCameraRect()
	{
		return m_camera.rect;
	}

	/// <summary>
	/// Set Camera Rect.
	/// </summary>
	/// <param name="rect"></param>
	public void SetCameraRect( Rect rect )
	{
		m_camera.rect = rect;
	}

	/// <summary>
	/// Get Clear Flags.
	/// </summary>
	/// <returns></returns>
	public CameraClearFlags GetCameraClearFlags()
	{
		return m_camera.clearFlags;
	}

	/// <summary>
	/// Set Clear Flags.
	/// </summary>
	/// <param name="camera_clear_flags"></param>
	public void SetCameraClearFlags( CameraClearFlags camera_clear_flags )
	{
		m_camera.clearFlags = camera_clear_flags;
	}

	/// <summary>
	/// Scene空間での座標からレイを作成する
	/// </summary>
	/// <param name="position"></param>
	/// <returns></returns>
	public Ray GetScreenPointToRay( Vector3 position )
	{
		return m_camera.ScreenPointToRay( position );
	}
}
