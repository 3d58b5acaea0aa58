/*
 * Builds on NGUI's UIRoot: after the base Awake it switches to ConstrainedOnMobiles scaling, with
 * the manual width and height taken from the native view root's content size.
 */
using UnityEngine;


/// <summary>
/// ルートオブジェクトのUIサイズの更新
/// </summary>

public class AppGridRoot : UIRoot
{
	///////////////////////////////////
	///<summary>
	///コンストラクタ
	///</summary>
	///////////////////////////////////
	public AppGridRoot()
	{

	}

	/// <summary>
	/// オブジェクトの開始通知
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		int	width, height;

		aeNativeDisplay.GetViewRootContentSize( out width, out height );

		scalingStyle	= UIRoot.Scaling.ConstrainedOnMobiles;

		manualWidth		= width;
		manualHeight	= height;
	}
};
