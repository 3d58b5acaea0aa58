/*
 * Makes a perspective camera. Create(string) runs the base setup, which finds or adds a Camera on
 * a new object, then Initialize turns off orthographic mode and adds an aeCamera3DComponent.
 * Create(GameObject) is not overridden, so that path skips Initialize.
 */
using UnityEngine;

//==============
// 3Dカメラクラス
//==============
public class aeCamera3D : aeCameraBase
{
	public const string DEFAULT_CAMERA_NAME = "Camera3D";

	protected aeCamera3DComponent m_camera_3d = null;

	public override void Dispose()
	{
		m_camera_3d = null;

		base.Dispose();
	}

	/// <summary>
	/// Create
	/// カメラオブジェクトをデフォルトの名前で作る。
	/// </summary>
	public void Create()
	{
		Create(DEFAULT_CAMERA_NAME);
	}

	/// <summary>
	/// Create
	/// </summary>
	/// <param name="object_name">カメラオブジェクトの名前</param>
	public override void Create(string object_name)
	{
		base.Create(object_name);

		Initialize();
	}
	
	/// <summary>
	/// カメラ初期化
	/// </summary>
	private void Initialize()
	{
		// 透視投影
		m_camera.isOrthoGraphic = false;

		m_camera_3d = aeGameObject.AddComponent<aeCamera3DComponent>( m_game_object );
	}
}
