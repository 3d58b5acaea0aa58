/*
 * Adds a Camera if the object has none. On Awake it sets the camera's viewport to the x position
 * and width of aeViewPort's rect, while spanning the full height (y 0, height 1).
 */
using UnityEngine;

/// <summary>
/// カメラビューポートの更新用コンポーネント
/// </summary>
public class AppGridCameraViewPort : MonoBehaviour
{
	///////////////////////////////////
	///<summary>
	///コンストラクタ
	///</summary>
	///////////////////////////////////
	public AppGridCameraViewPort()
	{

	}

	/// <summary>
	/// 起動処理
	/// </summary>
	protected virtual void Awake()
	{
		Camera csCamera = aeGameObject.GetComponent<Camera>(gameObject);

		// カメラが生成されていない場合は追加する
		if( csCamera == null )
		{
			csCamera = aeGameObject.AddComponent<Camera>( gameObject );
		}

		csCamera.rect	= new Rect( aeViewPort.GetViewPortRect().x, 0, aeViewPort.GetViewPortRect().width, 1.0f );
	}
};
