/*
 * Computes the UI root size: the width stays at the default width, and the height scales with the
 * screen's aspect ratio.
 */
using UnityEngine;

/// <summary>
/// 端末画面の情報.
/// </summary>
public static class aeNativeDisplay
{
	/// <summary>
	/// UIルートの内容サイズを取得する.
	/// 幅は基準画面の幅に固定し、高さは端末画面の縦横比で伸縮させる.
	/// </summary>
	public static void GetViewRootContentSize( out int width, out int height )
	{
		float default_width = aeViewPort.GetDefaultScreenWidth();

		width	= Mathf.RoundToInt( default_width );
		// Max guards against a zero width. For example, width 640 on a 1080x1920 screen gives
		// height 1138.
		height	= Mathf.RoundToInt( default_width * Screen.height / Mathf.Max( 1, Screen.width ) );
	}
}
