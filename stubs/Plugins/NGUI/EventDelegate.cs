// Stand-in for NGUI's EventDelegate: a callback kept in a list (onChange, onFinished...) and
// called by Execute. Two delegates are equal when they call the same method on the same target.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private Callback m_callback;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		m_callback = call;
	}

	public bool isValid { get { return m_callback != null; } }

	public bool Execute()
	{
		if (m_callback == null) {
			return false;
		}
		m_callback();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) {
			return m_callback == null;
		}
		Callback cb = obj as Callback;
		if (cb != null) {
			return cb.Equals(m_callback);
		}
		EventDelegate del = obj as EventDelegate;
		if (del != null) {
			return m_callback == null ? del.m_callback == null : m_callback.Equals(del.m_callback);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return m_callback == null ? 0 : m_callback.GetHashCode();
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) {
			return false;
		}
		foreach (EventDelegate del in list) {
			if (del != null && del.isValid) {
				return true;
			}
		}
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) {
			return;
		}
		for (int i = 0; i < list.Count; ) {
			EventDelegate del = list[i];
			// A null entry is dropped from the list here; NGUI's Execute steps over it and leaves
			// it in place.
			if (del == null) {
				list.RemoveAt(i);
				continue;
			}
			del.Execute();
			if (i >= list.Count) {
				break;
			}
			if (list[i] != del) {
				continue;
			}
			// There is no oneShot flag here, so each delegate stays after it runs, where NGUI
			// removes delegates marked oneShot.
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) {
			return null;
		}
		foreach (EventDelegate del in list) {
			if (del != null && del.Equals(callback)) {
				return del;
			}
		}
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) {
			return false;
		}
		for (int i = 0; i < list.Count; ++i) {
			if (list[i] != null && list[i].Equals(callback)) {
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
