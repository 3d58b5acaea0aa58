/*
 * On Awake, gets or adds a Camera on its own object and sets its viewport rect to the full screen
 * or to aeViewPort's rect. OnDestroy drops that reference.
 */
using UnityEngine;

public class aeCameraComponentBase : aeMonoBehaviourBase
{
	protected Camera m_camera;

	protected virtual void Awake()
	{
		m_camera = aeGameObject.GetComponent<Camera>( GetGameObject() );

		if( m_camera == null )
		{
			m_camera = aeGameObject.AddComponent<Camera>( GetGameObject() );
		}

		m_camera.rect = aeViewPort.IsFullScreen() ? new Rect( 0, 0, 1, 1 ) : aeViewPort.GetViewPortRect();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_camera = null;
	}
}
