/*
 * Shows a one-line caption that loops when it is wider than its panel. It waits at the left edge,
 * scrolls left until it is fully gone, then slides back in fast from the right and waits again.
 * Show and Reset arm the wait, and Update drives the scroll each frame through setMoveTextPos.
 */
using System;
using UnityEngine;

public class AppMenuOverTextScroll : AppCaptionSpeedBase
{
	private const float SPACE_WIDTH = 10.0f;
	private const float SHORTENED_SPEED = 720.0f;
	private const float SCROLL_SPEED = 200.0f;
	private const float WAIT_TIME = 2.0f;
	
	private float m_remain_view_time = 0.0f;
	
	public void Awake()
	{
	}
	
	public void Release()
	{
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/**
	* set text.
	*/
	public override void SetText(string message)
	{
		// Newlines are stripped so the width check compares a single line.
		TEXT.text = message.Replace("\n", string.Empty);
		TEXT.SetDimensions();
		this.setTextPos();
	}

	private void Update()
	{
		Vector2 v = TEXT.localSize;
		if(v.x+20.0f>this.PANEL.GetViewSize().x)
		{
			this.setMoveTextPos();			
		}
	}
	/**
	* sort text.
	*/
	protected override void setTextPos()
	{
		Vector2 v = TEXT.localSize;
		if(v.x+20.0f>this.PANEL.GetViewSize().x)
		{
			this.setMoveTextPos();	
		}
		else
		{
			aeGameObject.SetLocalPosition(TEXT.gameObject, Vector3.zero);
		}
	}
	/**
	* スクロール.
	*/
	protected override void setMoveTextPos()
	{
		// x is recomputed from m_timer each frame. The hold branch leaves x at 0 and keeps m_timer
		// at 0, so scrolling starts from the left edge.
		float x = 0.0f;
		m_timer += Time.deltaTime;

		if(0.0f < aeGameObject.GetLocalPosition(TEXT.gameObject).x - AppMenuOverTextScroll.SPACE_WIDTH)
		{
			x = -m_timer * AppMenuOverTextScroll.SHORTENED_SPEED;
		}
		else if(0.0f < m_remain_view_time || m_is_first)
		{
			m_is_first = false;
			m_timer = 0.0f;
			m_remain_view_time -= Time.deltaTime;
		}
		else
		{
			x = -m_timer * AppMenuOverTextScroll.SCROLL_SPEED;
		}

		// Once the right end passes the left edge, m_timer goes negative so x lands just past the
		// right side. A view width of 300 gives x = 310, sliding in at 720 per second.
		if(0.0f > aeGameObject.GetLocalPosition(TEXT.gameObject).x + TEXT.localSize.x + AppMenuOverTextScroll.SPACE_WIDTH )
		{
			m_remain_view_time = WAIT_TIME;
			m_is_first = true;
			m_timer = -(this.PANEL.GetViewSize().x + AppMenuOverTextScroll.SPACE_WIDTH) / AppMenuOverTextScroll.SHORTENED_SPEED;
			x = -m_timer * AppMenuOverTextScroll.SHORTENED_SPEED;
			aeGameObject.SetLocalPosition(TEXT.gameObject, new Vector3(x, 0.0f, 0.0f));
		}
		else
		{
			aeGameObject.SetLocalPosition(TEXT.gameObject, new Vector3(x, 0.0f, 0.0f));
		}
	}

	public void Show(string message)
	{
		m_remain_view_time = AppMenuOverTextScroll.WAIT_TIME;
		m_is_first = true;
		this.SetText(message);
		aeGameObject.SetLocalPosition(TEXT.gameObject, Vector3.zero);
		this.SetActive(true);
	}
	
	public void Hide()
	{
		this.SetActive(false);
	}
	public void Reset()
	{
		m_remain_view_time = AppMenuOverTextScroll.WAIT_TIME;
		m_is_first = true;
		aeGameObject.SetLocalPosition(TEXT.gameObject, Vector3.zero);
	}
}
