// Stand-in for NGUI's UIButton, UIInput, UIEventTrigger, UIPlayAnimation and UIWrapContent: they
// keep what they are given (enabled state, input text, item size) and call their EventDelegate
// lists when their events come (UIEventTrigger from the touch messages UICamera sends). Nothing is
// drawn and no animation is played.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get {
			if (!enabled) {
				return false;
			}
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set {
			Collider col = GetComponent<Collider>();
			if (col != null) {
				col.enabled = value;
			}
			enabled = value;
		}
	}

	void OnClick()
	{
		if (isEnabled) {
			EventDelegate.Execute(onClick);
		}
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	protected string mValue = string.Empty;

	/// <summary>The text typed; it is shown on the label.</summary>
	public string value
	{
		get { return mValue; }
		set {
			string v = value ?? string.Empty;
			if (mValue != v) {
				mValue = v;
				if (label != null) {
					label.text = v;
				}
				EventDelegate.Execute(onChange);
			}
		}
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnPress(bool pressed)
	{
		EventDelegate.Execute(pressed ? onPress : onRelease);
	}

	void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}

public class UIPlayAnimation : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// <summary>Nothing is animated: the play ends at once and onFinished runs.</summary>
	public void Play(bool forward, bool onlyIfDifferent)
	{
		EventDelegate.Execute(onFinished);
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
}
