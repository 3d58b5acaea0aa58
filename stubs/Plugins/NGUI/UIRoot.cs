// Stand-in for NGUI's UIRoot and UICamera. UIRoot keeps its scaling settings. UICamera reads the
// engine's Input (touches, else the mouse) each frame, finds the collider under the touch with
// its camera and sends it NGUI's messages: OnPress(true/false), OnDrag(delta) and OnClick.
using System.Reflection;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles,
	}

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;

	protected virtual void Awake()
	{
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Touch,
		Controller,
	}

	public enum EventType
	{
		World_3D,
		UI_3D,
		World_2D,
		UI_2D,
	}

	public static ControlScheme currentScheme = ControlScheme.Touch;

	public EventType eventType = EventType.UI_3D;
	public LayerMask eventReceiverMask = -1;
	public float rangeDistance = -1f;

	/// <summary>A press that moves less than this many pixels before release is a click.</summary>
	private const float CLICK_THRESHOLD = 10f;

	private Camera mCam;
	private bool mTouchDown = false;
	private GameObject mPressed;
	private Vector2 mPressPos;
	private Vector2 mLastPos;
	private float mTotalDelta;

	void Update()
	{
		bool down;
		Vector2 pos;
		if (Input.touchCount > 0) {
			Touch t = Input.GetTouch(0);
			pos = t.position;
			down = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
			currentScheme = ControlScheme.Touch;
		} else {
			Vector3 mp = Input.mousePosition;
			pos = new Vector2(mp.x, mp.y);
			down = Input.GetMouseButton(0);
			if (down || mTouchDown) {
				currentScheme = ControlScheme.Mouse;
			}
		}

		if (down && !mTouchDown) {
			mTouchDown = true;
			mPressPos = pos;
			mLastPos = pos;
			mTotalDelta = 0f;
			mPressed = Raycast(pos);
			if (mPressed != null) {
				Send(mPressed, "OnPress", true);
			}
		} else if (down && mTouchDown) {
			Vector2 delta = pos - mLastPos;
			mLastPos = pos;
			if (delta.sqrMagnitude > 0f) {
				mTotalDelta += delta.magnitude;
				if (mPressed != null) {
					Send(mPressed, "OnDrag", delta);
				}
			}
		} else if (!down && mTouchDown) {
			mTouchDown = false;
			GameObject pressed = mPressed;
			mPressed = null;
			if (pressed != null) {
				Send(pressed, "OnPress", false);
				if (mTotalDelta < CLICK_THRESHOLD && Raycast(pos) == pressed) {
					Send(pressed, "OnClick", null);
				}
			}
		}
	}

	/// <summary>
	/// Calls the method of that name (with the argument, or with none when arg is null) on each
	/// enabled behaviour of go, as the engine's messages do; behaviours without it are skipped.
	/// </summary>
	private static void Send(GameObject go, string name, object arg)
	{
		MonoBehaviour[] behaviours = go.GetComponents<MonoBehaviour>();
		foreach (MonoBehaviour mb in behaviours) {
			if (mb == null || !mb.enabled) {
				continue;
			}
			for (System.Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = FindMethod(t, name, arg);
				if (m != null) {
					m.Invoke(mb, arg == null ? null : new object[] { arg });
					break;
				}
			}
		}
	}

	private static MethodInfo FindMethod(System.Type t, string name, object arg)
	{
		foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
			if (m.Name != name) {
				continue;
			}
			ParameterInfo[] ps = m.GetParameters();
			if (arg == null ? ps.Length == 0 : (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg))) {
				return m;
			}
		}
		return null;
	}

	/// <summary>The object whose collider is under the screen point, seen by this camera.</summary>
	private GameObject Raycast(Vector2 screenPos)
	{
		if (mCam == null) {
			mCam = GetComponent<Camera>();
			if (mCam == null) {
				return null;
			}
		}
		Ray ray = mCam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
		float dist = rangeDistance > 0f ? rangeDistance : mCam.farClipPlane - mCam.nearClipPlane;
		int mask = mCam.cullingMask & (int)eventReceiverMask;
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, dist, mask)) {
			return hit.collider.gameObject;
		}
		return null;
	}
}
