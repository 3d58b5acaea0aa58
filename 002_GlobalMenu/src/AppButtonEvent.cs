/*
 * Tracks a priority-ordered set of UI buttons and, once per Execution call, polls them for taps
 * and long presses. It then invokes the select or long-press callback given to Initialize. Each
 * registered GameObject is wrapped in an stButtonInfo holding either an aeButtonComponent or an
 * aeNGUISpriteExtend. The list is kept sorted ascending by priority, so lower values are checked
 * first. A state machine in m_status decides each frame whether to scan for new clicks, wait for a
 * click animation to end before firing the select callback, or hold until a long press ends.
 * Initialize must run before Regist or Execution, which otherwise return early.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppButtonEvent : aeBase
{
	/// <summary>
	/// Receives the button GameObject when a tap is accepted, either at once or after its click
	/// animation ends.
	/// </summary>
	public delegate void OnSelect(GameObject target);

	public delegate void OnLongPress(GameObject target);

	public enum eButtonType
	{
		Button,
		Sprite
	}

	/// <summary>
	/// State of the machine driven by Execution: WaitClick scans all buttons, WaitClickAnimEnd
	/// holds until the clicked button's animation stops, and NowLongPress holds until the long
	/// press ends.
	/// </summary>
	public enum eStatus
	{
		WaitClick,
		WaitClickAnimEnd,
		NowLongPress
	}

	/// <summary>
	/// How the current click was accepted: NoWait fired the select callback immediately, Anim
	/// defers it until the animation ends, and LongPress fired the long-press callback.
	/// </summary>
	public enum eClickType
	{
		NoWait,
		Anim,
		LongPress
	}

	/// <summary>
	/// Per-button record stored by value in m_list. Regist sets exactly one of buttonCom or
	/// spriteCom, and only the sprite long-press path uses touchId and blurred.
	/// </summary>
	public struct stButtonInfo
	{
		public int priority;

		public eButtonType type;

		public Camera cam;

		public GameObject button;

		public aeButtonComponent buttonCom;

		public aeNGUISpriteExtend spriteCom;

		public AppButtonStyleComponent styleCom;

		/// <summary>
		/// -1 means no touch has been bound to the current press yet.
		/// </summary>
		public int touchId;

		/// <summary>
		/// Absolute x and y drift, in display units, between where the bound touch started and its
		/// farthest recorded point; it is compared against m_long_press_blurred.
		/// </summary>
		public Vector2 blurred;

		/// <summary>
		/// Copies every field, because m_click_info holds its own copy of the clicked button's
		/// record.
		/// </summary>
		public void set(stButtonInfo info)
		{
			priority = info.priority;
			type = info.type;
			cam = info.cam;
			button = info.button;
			buttonCom = info.buttonCom;
			spriteCom = info.spriteCom;
			styleCom = info.styleCom;
			touchId = info.touchId;
			blurred = info.blurred;
		}

		/// <summary>
		/// A priority and touchId of -1 mark the record as empty.
		/// </summary>
		public void clear()
		{
			priority = -1;
			type = eButtonType.Button;
			cam = null;
			button = null;
			buttonCom = null;
			spriteCom = null;
			styleCom = null;
			touchId = -1;
			blurred = Vector2.zero;
		}

		public void clearTouchId()
		{
			touchId = -1;
			blurred = Vector2.zero;
		}

		/// <summary>
		/// Recomputes blurred only while the bound touch is still down; otherwise the previous
		/// value is kept. The camera is resolved lazily from the button's parents, and the method
		/// returns unchanged if none is found. Example: a start that maps to (100,200) and a
		/// farthest point that maps to (106,195) give blurred (6,5).
		/// </summary>
		public void updateBlurred()
		{
			if (!AppMenuInput.Instance().IsTouch(touchId))
			{
				return;
			}
			if (cam == null)
			{
				if (button == null)
				{
					return;
				}
				cam = button.GetComponentInParent<Camera>();
				if (cam == null)
				{
					return;
				}
			}
			Vector2 vector = AppMenuInput.Instance().GetStartPosition(touchId);
			Vector2 b = ScreenToDispPosition(vector);
			Vector2 longestPos = new Vector2(AppMenuInput.Instance().GetTouchStartLongestPositionX(touchId), AppMenuInput.Instance().GetTouchStartLongestPositionY(touchId));
			// If the touch never moved from its start, the drift is zero and no conversion is
			// needed.
			if (longestPos == vector)
			{
				blurred = Vector2.zero;
				return;
			}
			Vector2 longestDispPos = ScreenToDispPosition(longestPos);
			// Only the farthest point is clamped to non-negative display coordinates; the start
			// position is not clamped.
			if (longestDispPos.x < 0f)
			{
				longestDispPos.x = 0f;
			}
			if (longestDispPos.y < 0f)
			{
				longestDispPos.y = 0f;
			}
			Vector2 drift = b - longestDispPos;
			float x = Mathf.Abs(drift.x);
			float y = Mathf.Abs(drift.y);
			blurred = new Vector2(x, y);
		}

		/// <summary>
		/// Converts a screen pixel position to display coordinates with a top-left origin. The
		/// camera's viewport point is scaled by either the full screen size or the aeViewPort size,
		/// and y is flipped. Example: viewport (0.25, 0.75) on an 800x600 display gives (200, 150).
		/// Returns zero when no camera is set.
		/// </summary>
		public Vector2 ScreenToDispPosition(Vector2 pos)
		{
			if (cam == null)
			{
				return Vector2.zero;
			}
			Vector2 vector;
			if (aeViewPort.IsFullScreen())
			{
				vector = new Vector2(aeUnityEngine.aeScreen.GetWidth(), aeUnityEngine.aeScreen.GetHeight());
			}
			else
			{
				vector = new Vector2(aeViewPort.GetScreenWidth(), aeViewPort.GetScreenHeight());
			}
			Vector3 viewportPos = cam.ScreenToViewportPoint(pos);
			return new Vector2(viewportPos.x * vector.x, vector.y - viewportPos.y * vector.y);
		}
	}

	/// <summary>
	/// The one click accepted in the latest pass. It is cleared at the start of each WaitClick
	/// pass, when a deferred or long-press click completes, or when its button is deleted.
	/// </summary>
	public struct stClickInfo
	{
		public bool isClick;

		public eClickType type;

		public stButtonInfo buttonInfo;

		public void clear()
		{
			isClick = false;
			type = eClickType.NoWait;
			buttonInfo.clear();
		}
	}

	private List<stButtonInfo> m_list;

	private OnSelect m_on_sel_function;

	private OnLongPress m_on_long_press_function;

	private float m_long_press_time;

	private float m_long_press_blurred;

	private bool m_is_initialized;

	private eStatus m_status;

	private stClickInfo m_click_info;

	/// <summary>
	/// Button set by SetForcePressButton that is treated as clicked on the next WaitClick pass even
	/// without a trigger; it is cleared after every such pass.
	/// </summary>
	private stButtonInfo m_forcePressInfo;

	/// <summary>
	/// Reusable buffer for the 2D overlap test in GetNowTouchId, so at most 10 colliders per tap
	/// point are examined.
	/// </summary>
	private Collider2D[] m_hit_list_2d;

	public AppButtonEvent()
	{
		m_list = new List<stButtonInfo>();
		m_is_initialized = false;
		m_hit_list_2d = new Collider2D[10];
	}

	/// <summary>
	/// Resets the registry and state, so buttons must be registered again. longPressTime is the
	/// press time a sprite must reach, and longPressBlurred is the largest drift allowed on either
	/// axis for a long press. Always returns true.
	/// </summary>
	public bool Initialize(OnSelect prg, OnLongPress pressPrg, float longPressTime, float longPressBlurred)
	{
		m_list.Clear();
		m_on_sel_function = prg;
		m_on_long_press_function = pressPrg;
		m_long_press_time = longPressTime;
		InitLongPressBlurred(longPressBlurred);
		m_is_initialized = true;
		m_status = eStatus.WaitClick;
		m_click_info.clear();
		m_forcePressInfo.clear();
		return true;
	}

	private void InitLongPressBlurred(float blurred)
	{
		m_long_press_blurred = blurred;
	}

	/// <summary>
	/// Afterwards, Execution and Regist do nothing until Initialize is called again.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		m_list.Clear();
		m_is_initialized = false;
		m_on_sel_function = null;
	}

	/// <summary>
	/// Meant to be called once per frame; it dispatches to the handler for the current state.
	/// </summary>
	public void Execution()
	{
		if (!m_is_initialized)
		{
			return;
		}
		switch (m_status)
		{
		case eStatus.WaitClick:
			UpdateWaitClick();
			break;
		case eStatus.WaitClickAnimEnd:
			UpdateWaitClickAnimationEnd();
			break;
		case eStatus.NowLongPress:
			UpdateNowLongPress();
			break;
		}
	}

	/// <summary>
	/// Checks every registered button in priority order. The first button to accept a click sets
	/// m_click_info, and every later button in the same pass is reset instead of checked. Entries
	/// whose button is null, including destroyed Unity objects, are skipped but stay in the list.
	/// </summary>
	private void UpdateWaitClick()
	{
		m_click_info.clear();
		for (int i = 0; i < m_list.Count; i++)
		{
			stButtonInfo value = m_list[i];
			if (value.button == null)
			{
				continue;
			}
			// The list indexer returns a copy, so the record is changed through ref and written
			// back below; without the write-back, touchId and blurred changes would be lost.
			value = m_list[i];
			// A null buttonCom sends the entry down the sprite path, which returns false itself if
			// spriteCom is also null.
			if (m_list[i].buttonCom != null)
			{
				CheckClickButtonComponent(ref value);
			}
			else
			{
				CheckClickSpriteComponent(ref value);
			}
			m_list[i] = value;
		}
		// A forced press lasts for only one pass.
		m_forcePressInfo.clear();
	}

	/// <summary>
	/// Waits for the clicked button's animation to stop, then resets the button, fires the select
	/// callback, returns to WaitClick and resets the trigger state of every button. A record
	/// without a buttonCom cannot be waited on, so it falls straight back to WaitClick without
	/// firing.
	/// </summary>
	private void UpdateWaitClickAnimationEnd()
	{
		if (m_click_info.buttonInfo.button == null)
		{
			m_click_info.clear();
			m_status = eStatus.WaitClick;
			return;
		}
		bool flag = false;
		if (m_click_info.buttonInfo.buttonCom != null)
		{
			flag = (!m_click_info.buttonInfo.buttonCom.IsAnimation());
			if (flag)
			{
				m_click_info.buttonInfo.buttonCom.Reset();
			}
		}
		else
		{
			m_click_info.clear();
			m_status = eStatus.WaitClick;
		}
		if (flag)
		{
			if (AppUIHelper.IsActiveDelegate(m_on_sel_function))
			{
				m_on_sel_function(m_click_info.buttonInfo.button);
			}
			m_status = eStatus.WaitClick;
			m_click_info.clear();
			ResetTriggerFlagAll();
		}
	}

	/// <summary>
	/// Holds after a long press fired, since no WaitClick scan runs in this state. It stays until
	/// the sprite is released, goes inactive, or reports a press time below the threshold. Then
	/// every button's trigger state is reset and scanning resumes.
	/// </summary>
	private void UpdateNowLongPress()
	{
		if (m_click_info.buttonInfo.button == null)
		{
			m_click_info.clear();
			m_status = eStatus.WaitClick;
			return;
		}
		bool flag = false;
		if (m_click_info.buttonInfo.spriteCom != null)
		{
			if (m_click_info.buttonInfo.spriteCom.gameObject.activeInHierarchy)
			{
				if (!m_click_info.buttonInfo.spriteCom.IsPress())
				{
					flag = true;
				}
				else if (m_click_info.buttonInfo.spriteCom.GetPressTime() < m_long_press_time)
				{
					flag = true;
				}
			}
			else
			{
				flag = true;
			}
		}
		else
		{
			flag = true;
		}
		if (flag)
		{
			m_status = eStatus.WaitClick;
			m_click_info.clear();
			ResetTriggerFlagAll();
		}
	}

	/// <summary>
	/// Accepts a click when the component reports a trigger, or when this is the forced-press
	/// button and it is active in the hierarchy. An enabled UIPlayAnimation plays forward. If
	/// WAIT_ANIMATION_END is set, the select callback is deferred to UpdateWaitClickAnimationEnd
	/// (type Anim); otherwise it fires now (NoWait) and the component is reset. A sound component,
	/// if found, plays in both cases.
	/// </summary>
	private bool CheckClickButtonComponent(ref stButtonInfo info)
	{
		if (info.buttonCom == null)
		{
			return false;
		}
		// Another button already took this pass's click, so this button's trigger is discarded.
		if (m_click_info.isClick)
		{
			info.buttonCom.Reset();
			return false;
		}
		if (!info.buttonCom.IsClickTrigger() && (!info.button.Equals(m_forcePressInfo.button) || !info.button.activeInHierarchy))
		{
			return false;
		}
		// When GetComponent finds nothing, the first result of GetComponents is used instead.
		UIPlayAnimation uIPlayAnimation = aeGameObject.GetComponent<UIPlayAnimation>(info.button);
		if (uIPlayAnimation == null)
		{
			UIPlayAnimation[] components = aeGameObject.GetComponents<UIPlayAnimation>(info.button);
			if (components != null && components.Length > 0)
			{
				uIPlayAnimation = components[0];
			}
		}
		if (uIPlayAnimation != null && uIPlayAnimation.enabled)
		{
			uIPlayAnimation.Play(true, false);
			info.buttonCom.Reset();
			info.buttonCom.OnAnimationStart();
			if (info.buttonCom.WAIT_ANIMATION_END)
			{
				m_status = eStatus.WaitClickAnimEnd;
			}
		}
		aeUIPlaySoundComponent aeUIPlaySoundComponent = aeGameObject.GetComponent<aeUIPlaySoundComponent>(info.button);
		if (aeUIPlaySoundComponent == null)
		{
			aeUIPlaySoundComponent[] soundComponents = aeGameObject.GetComponents<aeUIPlaySoundComponent>(info.button);
			if (soundComponents != null && soundComponents.Length > 0)
			{
				soundComponents[0].Play();
			}
		}
		else
		{
			aeUIPlaySoundComponent.Play();
		}
		m_click_info.isClick = true;
		m_click_info.buttonInfo.set(info);
		// m_status was changed above only when the click must wait for the animation.
		if (m_status != eStatus.WaitClickAnimEnd)
		{
			m_click_info.type = eClickType.NoWait;
			if (AppUIHelper.IsActiveDelegate(m_on_sel_function))
			{
				m_on_sel_function(m_click_info.buttonInfo.button);
			}
			m_click_info.buttonInfo.buttonCom.Reset();
		}
		else
		{
			m_click_info.type = eClickType.Anim;
		}
		return true;
	}

	/// <summary>
	/// A trigger or forced press counts as a tap and fires the select callback at once; otherwise a
	/// held press may become a long press. A long press needs a bound touch, a press time of at
	/// least m_long_press_time, a long-press callback, and drift no larger than
	/// m_long_press_blurred on either axis. Example: with a limit of 10, drift (4,12) is rejected
	/// and (4,9) is accepted.
	/// </summary>
	private bool CheckClickSpriteComponent(ref stButtonInfo info)
	{
		if (info.spriteCom == null)
		{
			return false;
		}
		if (m_click_info.isClick)
		{
			info.spriteCom.Reset();
			info.clearTouchId();
			return false;
		}
		if (!info.spriteCom.IsClickTrigger() && !info.button.Equals(m_forcePressInfo.button))
		{
			if (!info.spriteCom.IsPress())
			{
				info.clearTouchId();
				return false;
			}
			// The touch id is only taken once per press and is cleared on release. With
			// multi-touch input, the id of the tap over the button is used.
			if (info.touchId == -1)
			{
				// A negative id means no current tap hit this button, so no long press can start
				// this frame.
				UpdateLongTapTouchId(ref info);
				if (info.touchId < 0)
				{
					return false;
				}
			}
			if (info.spriteCom.GetPressTime() < m_long_press_time)
			{
				return false;
			}
			if (m_on_long_press_function == null)
			{
				return false;
			}
			info.updateBlurred();
			if (info.blurred.x > m_long_press_blurred || info.blurred.y > m_long_press_blurred)
			{
				return false;
			}
			m_click_info.isClick = true;
			m_click_info.buttonInfo.set(info);
			m_click_info.type = eClickType.LongPress;
			m_on_long_press_function(m_click_info.buttonInfo.button);
			// Entering NowLongPress stops scanning until this press ends.
			m_status = eStatus.NowLongPress;
			return true;
		}
		// On the tap path the touch binding is dropped, because no long press follows.
		info.clearTouchId();
		aeUIPlaySoundComponent aeUIPlaySoundComponent = aeGameObject.GetComponent<aeUIPlaySoundComponent>(info.button);
		if (aeUIPlaySoundComponent == null)
		{
			aeUIPlaySoundComponent[] components = aeGameObject.GetComponents<aeUIPlaySoundComponent>(info.button);
			if (components != null && components.Length > 0)
			{
				components[0].Play();
			}
		}
		else
		{
			aeUIPlaySoundComponent.Play();
		}
		m_click_info.isClick = true;
		m_click_info.buttonInfo.set(info);
		m_click_info.type = eClickType.NoWait;
		if (AppUIHelper.IsActiveDelegate(m_on_sel_function))
		{
			m_on_sel_function(m_click_info.buttonInfo.button);
		}
		m_click_info.buttonInfo.spriteCom.Reset();
		return true;
	}

	/// <summary>
	/// When input is limited to the first tap, the id is 0 without any hit test; otherwise the
	/// button is hit-tested against each current tap. The camera is looked up first because
	/// GetNowTouchId returns -1 without one.
	/// </summary>
	private void UpdateLongTapTouchId(ref stButtonInfo info)
	{
		if (info.cam == null)
		{
			info.cam = info.button.GetComponentInParent<Camera>();
		}
		if (AppMenuInput.Instance().IsFirstTapOnly())
		{
			info.touchId = 0;
		}
		else
		{
			info.touchId = GetNowTouchId(info);
		}
	}

	/// <summary>
	/// Adds a button under priority pri and keeps the list sorted. A priority already held by a
	/// non-null button is refused; an entry whose button has become null is removed and replaced.
	/// The object must yield an aeButtonComponent, which is preferred, or an aeNGUISpriteExtend, or
	/// it is not added and false is returned.
	/// </summary>
	public bool Regist(int pri, GameObject button)
	{
		if (!m_is_initialized)
		{
			return false;
		}
		if (button == null)
		{
			return false;
		}
		int buttonIndexPriority = GetButtonIndexPriority(pri);
		if (buttonIndexPriority != -1)
		{
			if (m_list[buttonIndexPriority].button != null)
			{
				return false;
			}
			DeleteButton(pri);
		}
		stButtonInfo item = default(stButtonInfo);
		item.priority = pri;
		item.button = button;
		item.buttonCom = GetButtonComponent(button);
		if (item.buttonCom == null)
		{
			item.spriteCom = GetSpriteComponent(button);
		}
		if (item.buttonCom == null && item.spriteCom == null)
		{
			return false;
		}
		InitButtonStyleComponent(button, ref item);
		if (item.buttonCom != null)
		{
			item.type = eButtonType.Button;
		}
		else
		{
			item.type = eButtonType.Sprite;
		}
		m_list.Add(item);
		SortPriority();
		return true;
	}

	/// <summary>
	/// Looks for the component on the object itself, then on the objects of the 3D colliders
	/// returned for it, then on those of the 2D colliders, taking the first match.
	/// </summary>
	private aeButtonComponent GetButtonComponent(GameObject button)
	{
		if (button == null)
		{
			return null;
		}
		aeButtonComponent aeButtonComponent = aeGameObject.GetComponent<aeButtonComponent>(button);
		if (aeButtonComponent == null)
		{
			Collider[] components = aeGameObject.GetComponents<Collider>(button, true);
			if (components != null && components.Length > 0)
			{
				foreach (Collider collider in components)
				{
					aeButtonComponent = aeGameObject.GetComponent<aeButtonComponent>(collider.gameObject);
					if (aeButtonComponent != null)
					{
						break;
					}
				}
			}
			if (aeButtonComponent == null)
			{
				Collider2D[] colliders2D = aeGameObject.GetComponents<Collider2D>(button, true);
				if (colliders2D != null && colliders2D.Length > 0)
				{
					foreach (Collider2D collider2D in colliders2D)
					{
						aeButtonComponent = aeGameObject.GetComponent<aeButtonComponent>(collider2D.gameObject);
						if (aeButtonComponent != null)
						{
							break;
						}
					}
				}
			}
		}
		return aeButtonComponent;
	}

	/// <summary>
	/// Uses the same search order as GetButtonComponent, but for aeNGUISpriteExtend.
	/// </summary>
	private aeNGUISpriteExtend GetSpriteComponent(GameObject button)
	{
		if (button == null)
		{
			return null;
		}
		aeNGUISpriteExtend aeNGUISpriteExtend = aeGameObject.GetComponent<aeNGUISpriteExtend>(button);
		if (aeNGUISpriteExtend == null)
		{
			Collider[] components = aeGameObject.GetComponents<Collider>(button, true);
			if (components != null && components.Length > 0)
			{
				foreach (Collider collider in components)
				{
					aeNGUISpriteExtend = aeGameObject.GetComponent<aeNGUISpriteExtend>(collider.gameObject);
					if (aeNGUISpriteExtend != null)
					{
						break;
					}
				}
			}
			if (aeNGUISpriteExtend == null)
			{
				Collider2D[] colliders2D = aeGameObject.GetComponents<Collider2D>(button, true);
				if (colliders2D != null && colliders2D.Length > 0)
				{
					foreach (Collider2D collider2D in colliders2D)
					{
						aeNGUISpriteExtend = aeGameObject.GetComponent<aeNGUISpriteExtend>(collider2D.gameObject);
						if (aeNGUISpriteExtend != null)
						{
							break;
						}
					}
				}
			}
		}
		return aeNGUISpriteExtend;
	}

	/// <summary>
	/// Linear search that returns the index of the first entry with this priority. It returns -1
	/// when there is none or the instance is not initialized.
	/// </summary>
	public int GetButtonIndexPriority(int pri)
	{
		if (!m_is_initialized)
		{
			return -1;
		}
		for (int i = 0; i < m_list.Count; i++)
		{
			if (m_list[i].priority == pri)
			{
				return i;
			}
		}
		return -1;
	}

	public int GetButtonIndexObject(GameObject obj)
	{
		if (!m_is_initialized)
		{
			return -1;
		}
		for (int i = 0; i < m_list.Count; i++)
		{
			if (m_list[i].button.Equals(obj))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns int.MinValue when the object is not found, but -1 when the instance is not
	/// initialized.
	/// </summary>
	public int GetButtonPriority(GameObject obj)
	{
		if (!m_is_initialized)
		{
			return -1;
		}
		for (int i = 0; i < m_list.Count; i++)
		{
			stButtonInfo buttonInfo = m_list[i];
			if (buttonInfo.button.Equals(obj))
			{
				return m_list[i].priority;
			}
		}
		return int.MinValue;
	}

	/// <summary>
	/// Replaces any pending forced press. The object need not be registered; it only has an effect
	/// if a registered button equals it.
	/// </summary>
	public bool SetForcePressButton(GameObject obj)
	{
		if (obj == null)
		{
			return false;
		}
		m_forcePressInfo.clear();
		m_forcePressInfo.button = obj;
		return true;
	}

	/// <summary>
	/// Sorts ascending, so smaller priorities are checked first in each pass.
	/// </summary>
	private void SortPriority()
	{
		m_list.Sort((stButtonInfo a, stButtonInfo b) => a.priority - b.priority);
	}

	public bool IsClick()
	{
		return m_click_info.isClick;
	}

	public bool IsExistButton(GameObject obj)
	{
		using (List<stButtonInfo>.Enumerator enumerator = m_list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				stButtonInfo current = enumerator.Current;
				if (current.button.Equals(obj))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True only if the first entry with this priority still has a non-null button.
	/// </summary>
	public bool IsRegistPriority(int pri)
	{
		using (List<stButtonInfo>.Enumerator enumerator = m_list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				stButtonInfo current = enumerator.Current;
				if (current.priority == pri)
				{
					if (current.button != null)
					{
						return true;
					}
					return false;
				}
			}
		}
		return false;
	}

	public eClickType GetNowClickType()
	{
		return m_click_info.type;
	}

	/// <summary>
	/// Resets whichever of the two components each entry holds.
	/// </summary>
	public void ResetTriggerFlagAll()
	{
		using (List<stButtonInfo>.Enumerator enumerator = m_list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				stButtonInfo current = enumerator.Current;
				if (current.buttonCom != null)
				{
					current.buttonCom.Reset();
				}
				else if (current.spriteCom != null)
				{
					current.spriteCom.Reset();
				}
			}
		}
	}

	/// <summary>
	/// If the removed button holds the current click, the click is cancelled and the machine
	/// returns to WaitClick, so a pending deferred select is not fired for it.
	/// </summary>
	public bool DeleteButton(GameObject obj)
	{
		int buttonIndexObject = GetButtonIndexObject(obj);
		if (buttonIndexObject == -1)
		{
			return false;
		}
		bool flag = false;
		if (m_click_info.isClick && m_click_info.buttonInfo.button.Equals(m_list[buttonIndexObject].button))
		{
			flag = true;
		}
		if (flag)
		{
			m_click_info.clear();
			m_status = eStatus.WaitClick;
		}
		m_list.RemoveAt(buttonIndexObject);
		return true;
	}

	/// <summary>
	/// Works like the object overload, but matches the current click by priority.
	/// </summary>
	public bool DeleteButton(int pri)
	{
		int buttonIndexPriority = GetButtonIndexPriority(pri);
		if (buttonIndexPriority == -1)
		{
			return false;
		}
		bool flag = false;
		if (m_click_info.isClick && m_click_info.buttonInfo.priority == pri)
		{
			flag = true;
		}
		if (flag)
		{
			m_click_info.clear();
			m_status = eStatus.WaitClick;
		}
		m_list.RemoveAt(buttonIndexPriority);
		return true;
	}

	public GameObject GetButton(int pri)
	{
		int buttonIndexPriority = GetButtonIndexPriority(pri);
		if (buttonIndexPriority == -1)
		{
			return null;
		}
		return m_list[buttonIndexPriority].button;
	}

	/// <summary>
	/// Finds which current tap is over the button and returns the first tap id whose hits include
	/// the button's own GameObject, or -1. Cameras whose UICamera uses a 2D event type are tested
	/// with a Physics2D point overlap at the tap's world point; all others use a 3D raycast through
	/// the tap.
	/// </summary>
	private int GetNowTouchId(stButtonInfo info)
	{
		if (info.button == null)
		{
			return -1;
		}
		if (info.cam == null)
		{
			return -1;
		}
		int[] tapIdList = AppMenuInput.Instance().GetTapIdList();
		if (tapIdList == null || tapIdList.Length <= 0)
		{
			return -1;
		}
		int num = 0;
		bool flag = false;
		UICamera component = info.cam.gameObject.GetComponent<UICamera>();
		if (component != null && (component.eventType == UICamera.EventType.UI_2D || component.eventType == UICamera.EventType.World_2D))
		{
			flag = true;
		}
		if (!flag)
		{
			while (num < tapIdList.Length)
			{
				Vector2 position = AppMenuInput.Instance().GetPosition(tapIdList[num]);
				Ray ray = info.cam.ScreenPointToRay(position);
				RaycastHit[] array = Physics.RaycastAll(ray);
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].collider.gameObject.Equals(info.button))
					{
						return tapIdList[num];
					}
				}
				num++;
			}
		}
		else
		{
			while (num < tapIdList.Length)
			{
				Vector2 tapPosition = AppMenuInput.Instance().GetPosition(tapIdList[num]);
				Vector3 point = info.cam.ScreenToWorldPoint(tapPosition);
				int hitCount = Physics2D.OverlapPointNonAlloc(point, m_hit_list_2d);
				// Only as many hits as the 10-slot buffer holds are examined.
				if (hitCount > m_hit_list_2d.Length)
				{
					hitCount = m_hit_list_2d.Length;
				}
				for (int j = 0; j < hitCount; j++)
				{
					if (!m_hit_list_2d[j].gameObject.Equals(info.button))
					{
						continue;
					}
					return tapIdList[num];
				}
				num++;
			}
		}
		return -1;
	}

	private AppButtonStyleComponent GetButtonStyleComponent(GameObject button)
	{
		if (button == null)
		{
			return null;
		}
		return aeGameObject.GetComponent<AppButtonStyleComponent>(button);
	}

	/// <summary>
	/// The style component is optional; when present, it is initialized once at registration.
	/// </summary>
	private void InitButtonStyleComponent(GameObject button, ref stButtonInfo info)
	{
		info.styleCom = GetButtonStyleComponent(button);
		if (info.styleCom != null)
		{
			info.styleCom.Initialize();
		}
	}

	/// <summary>
	/// Returns null when the priority is not registered or the button has no style component.
	/// </summary>
	public AppButtonStyleComponent GetButtonStyleComponentPriority(int pri)
	{
		int buttonIndexPriority = GetButtonIndexPriority(pri);
		if (buttonIndexPriority < 0)
		{
			return null;
		}
		return m_list[buttonIndexPriority].styleCom;
	}
}
