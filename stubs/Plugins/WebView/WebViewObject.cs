// Stand-in for the unity-webview asset's WebViewObject: no view is shown. It takes its calls and
// keeps what it is given (the pages loaded, margins, visibility); a page "loads" at once, without
// error.
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback(string msg);

	private Callback m_callback;
	private List<string> m_history = new List<string>();
	private bool m_visibility;
	private int m_left, m_top, m_right, m_bottom;

	public void Init(Callback cb = null, bool transparent = false)
	{
		m_callback = cb;
	}

	public void LoadURL(string url)
	{
		m_history.Add(url);
	}

	public bool IsLoading()
	{
		return false;
	}

	public bool IsError()
	{
		return false;
	}

	public bool CanGoBack()
	{
		return m_history.Count > 1;
	}

	public void GoBack()
	{
		if (CanGoBack()) {
			m_history.RemoveAt(m_history.Count - 1);
		}
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		m_left = left;
		m_top = top;
		m_right = right;
		m_bottom = bottom;
	}

	public void SetVisibility(bool v)
	{
		m_visibility = v;
	}
}
