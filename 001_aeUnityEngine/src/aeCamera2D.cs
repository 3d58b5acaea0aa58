/*
 * Turns a GameObject into an orthographic 2D camera. The base Create finds or adds its Camera.
 * Initialize then sets orthographic size 1 and gets or adds a UICamera and an aeCamera2DComponent
 * on the same object. Dispose drops these references before the base deletes the object.
 */
using UnityEngine;

//==============
// 2Dカメラクラス
//==============
public class aeCamera2D : aeCameraBase
{
	private const string DEFAULT_CAMERA_NAME_2D = "Camera2D";

	protected UICamera m_ui_camera = null;
	protected aeCamera2DComponent m_camera_2d = null;

	public override void Dispose()
	{
		m_ui_camera		= null;
		m_camera_2d		= null;

		base.Dispose();
	}

	public UICamera GetUICamera()
	{
		return m_ui_camera;
	}

	/// <summary>
	/// Create
	/// </summary>
	/// <param name="object_name">カメラオブジェクトの名前</param>
	public override void Create(string object_name)
	{
		base.Create(object_name);

		// base.Create(string) calls the overridden Create(GameObject), so Initialize has already
		// run once by here. The get-or-add lookups keep this second pass from adding duplicate
		// components.
		Initialize();
	}

	/// <summary>
	/// Create
	/// </summary>
	/// <param name="obj">カメラオブジェクト</param>
	public override void Create(GameObject obj)
	{
		base.Create(obj);

		Initialize();
	}

	/// <summary>
	/// Create
	/// カメラオブジェクトをデフォルトの名前で作る。
	/// </summary>
	public void Create()
	{
		Create(DEFAULT_CAMERA_NAME_2D);
	}

	/// <summary>
	/// カメラ初期化
	/// </summary>
	private void Initialize()
	{
		// アスペクト比を生成時のｙ反映値から設定
		m_camera.orthographicSize = 1f;
		// 平行投影
		m_camera.isOrthoGraphic = true;

		{
			m_ui_camera = aeGameObject.GetComponent<UICamera>(m_game_object);

			if( m_ui_camera == null )
			{
				m_ui_camera = aeGameObject.AddComponent<UICamera>(m_game_object);
			}
		}

		{
			m_camera_2d = aeGameObject.GetComponent<aeCamera2DComponent>( m_game_object );
			
			if( m_camera_2d == null )
			{
				m_camera_2d = aeGameObject.AddComponent<aeCamera2DComponent>( m_game_object );
			}
		}
	}
}
