// Stand-in for NGUI's NGUIMath and NGUITools: the arithmetic the scripts call (angles, bounds of
// widgets under a transform, fitting a rectangle into an area) and object helpers.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>An angle brought into -180..180.</summary>
	public static float WrapAngle(float angle)
	{
		while (angle > 180f) {
			angle -= 360f;
		}
		while (angle < -180f) {
			angle += 360f;
		}
		return angle;
	}

	/// <summary>
	/// Bounds, in relativeTo's local space, of the active widgets on content and below it.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		if (content == null || relativeTo == null) {
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		bool any = false;
		Vector3 vMin = Vector3.zero;
		Vector3 vMax = Vector3.zero;
		Matrix4x4 toLocal = relativeTo.worldToLocalMatrix;
		for (int i = 0; i < widgets.Length; ++i) {
			UIWidget w = widgets[i];
			if (!w.enabled) {
				continue;
			}
			Vector3[] corners = w.worldCorners;
			for (int j = 0; j < 4; ++j) {
				Vector3 v = toLocal.MultiplyPoint3x4(corners[j]);
				if (!any) {
					vMin = v;
					vMax = v;
					any = true;
				} else {
					vMin = Vector3.Min(vMin, v);
					vMax = Vector3.Max(vMax, v);
				}
			}
		}
		if (!any) {
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Bounds b = new Bounds(vMin, Vector3.zero);
		b.Encapsulate(vMax);
		return b;
	}

	/// <summary>Offset that moves the rectangle min..max into the area areaMin..areaMax.</summary>
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float contentX = maxRect.x - minRect.x;
		float contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x;
		float areaY = maxArea.y - minArea.y;
		if (contentX > areaX) {
			float diff = contentX - areaX;
			minArea.x -= diff;
			maxArea.x += diff;
		}
		if (contentY > areaY) {
			float diff = contentY - areaY;
			minArea.y -= diff;
			maxArea.y += diff;
		}
		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}
}

public static class NGUITools
{
	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) {
			Object.DestroyImmediate(obj);
		}
	}
}
