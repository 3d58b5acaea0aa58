/*
 * Static helpers for fitting a fixed-size design area into the actual screen. They compute margins
 * scaled with letterbox bars, a world position as pixels from the screen centre, and a matrix that
 * scales and centres drawing to fit.
 */
using UnityEngine;
using aeUnityEngine;

public class aeScreenHelper
{
	/// <summary>
	/// ビューポート領域をステレッチした際のマージンを取得する
	/// </summary>
	/// <param name="application_screen_width"></param>
	/// <param name="application_screen_height"></param>
	/// <param name="viewport_width"></param>
	/// <param name="viewport_height"></param>
	/// <param name="margins"></param>
	/// <returns></returns>
	public static Rect GetStretchedMargins( float application_screen_width, float application_screen_height, float viewport_width, float viewport_height, Rect margins = new Rect() )
	{
		float applicationWidthToHeightRatio = application_screen_width / application_screen_height;
		float viewportWidthToHeightRatio = viewport_width / viewport_height;

		float margin_y = margins.y;
		float margin_height = margins.height;
		float margin_x = margins.x;
		float margin_width = margins.width;

		// If the screen is no wider than the viewport, width fits and the bars go top and bottom.
		// Otherwise height fits and the bars go left and right.
		if (applicationWidthToHeightRatio <= viewportWidthToHeightRatio)
		{
			float scale		= application_screen_width / viewport_width;		// アプリケーションのビューポートに拡張した比率
			float screen_hh	= Mathf.Abs(application_screen_height - viewport_height * scale) * 0.5f;

			float height = margin_height * scale + screen_hh;
			float y		 = margin_y * scale + screen_hh;
			float x		 = margin_x * scale;
			float width	 = margin_width * scale;

			return new Rect( x, y, width, height );
		}
		else
		{
			float scale		= application_screen_height / viewport_height;		// アプリケーションのビューポートに拡張した比率
			// Example: a 1136x640 screen and a 960x640 viewport give scale 1 and a bar of
			// (1136-960)/2 = 88, which is added to both x and width.
			float screen_hw = Mathf.Abs(application_screen_width - viewport_width * scale) * 0.5f;

			float height	= margin_height * scale;
			float y			= margin_y * scale;
			float x			= margin_x * scale + screen_hw;
			float width		= margin_width * scale + screen_hw;

			return new Rect( x, y, width, height );
		}
	}

	public static Vector3 GetPositionToScreen(Camera camera, Vector3 world_position)
	{
		if (camera == null)
		{
			// Without a camera, the input is returned unchanged.
			return world_position;
		}

		Vector3 screen_pos = camera.WorldToViewportPoint(world_position);

		// The viewport range 0..1 is shifted to -0.5..0.5 and scaled by aeViewPort's size, so
		// (0,0) is the screen centre. z is kept as WorldToViewportPoint returns it.
		return new Vector3((screen_pos.x - 0.5f) * aeViewPort.GetScreenWidth(), (screen_pos.y - 0.5f) * aeViewPort.GetScreenHeight(), screen_pos.z);
	}
	
	public static Matrix4x4 GetScreenMatrix( float width, float height )
	{
		float scale = 1.0f;
		float offset_x = 0;
		float offset_y = 0;

		// Fits the area on whichever axis is tighter and centres it on the other. Example: 960x640
		// on a 1136x640 screen gives scale 1 and offset_x 88.
		if (width / aeScreen.GetWidth() > height / aeScreen.GetHeight() )
		{
			scale = (aeScreen.GetWidth() / width);
			offset_y = (aeScreen.GetHeight() - height * scale) * 0.5f;
		}
		else
		{
			scale = (aeScreen.GetHeight() / height);
			offset_x = (aeScreen.GetWidth() - width * scale) * 0.5f;
		}

		return Matrix4x4.TRS(new Vector3(offset_x, offset_y, 0), Quaternion.identity, new Vector3(scale, scale, 1.0f));
	}
}
