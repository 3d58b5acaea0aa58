/*
 * Lays out a block of text inside a clipped NGUI scroll panel and decides whether it needs
 * scrolling. InitItem sizes the label to the panel's clip region. If the printed text is taller
 * than that region, the label and a drag collider grow to fit it and drag scrolling is attached to
 * the panel's scroll view. Otherwise the collider is disabled and the parent's vertical scroll bar
 * is hidden.
 */
using UnityEngine;

public class AppTextPanelItem : aeMonoBehaviourBaseExtend
{
	[SerializeField]
	GameObject			m_textObj;
	[SerializeField]
	GameObject			m_colliderObj;

	UIPanel				m_panel;
	aeNGUILabelExtend	m_textLabelCom;
	Vector2				m_dispRegion;
	Vector2				m_textWidgetSize;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	//------------------------------------------------------------------
	public bool InitItem
	(
		string		text,
		GameObject	panelObj
	)
	{
		if ( m_textObj == null ) {
			return false;
		}
		if ( m_colliderObj == null ) {
			return false;
		}

		m_textLabelCom = m_textObj.GetComponent <aeNGUILabelExtend>();
		m_panel = panelObj.GetComponent <UIPanel>();
		// The z and w of baseClipRegion are the clip width and height.
		m_dispRegion = new Vector2( m_panel.baseClipRegion.z, m_panel.baseClipRegion.w );

		m_textLabelCom.text = text;
		m_textLabelCom.SetDimensions();

		bool scrollFlg = true;
		m_textWidgetSize = new Vector2( m_dispRegion.x, m_dispRegion.y );
		// For example, a 400 by 300 region with text printed 500 high gives a 400 by 500 widget
		// and turns scrolling on.
		if ( m_textWidgetSize.y < m_textLabelCom.printedSize.y ){
			m_textWidgetSize.y = m_textLabelCom.printedSize.y;
			scrollFlg = false;
		}
		m_textLabelCom.width = (int)m_textWidgetSize.x;
		m_textLabelCom.height = (int)m_textWidgetSize.y;
		// With a top-left pivot the widget extends right and down from its origin, which the
		// collider offset below matches.
		m_textLabelCom.pivot = UIWidget.Pivot.TopLeft;

		BoxCollider collCom = m_colliderObj.GetComponent <BoxCollider>();
		if ( scrollFlg == true ) { // 表示領域に収まるのでスクロール不要
			collCom.enabled = false;
			// スクロールバー非表示
			Transform parentTrans = this.transform.parent;
			// This branch expects the parent transform to hold a UIScrollView.
			UIScrollView scrollCom = parentTrans.GetComponent <UIScrollView>();
			if ( scrollCom.verticalScrollBar != null ) {
				scrollCom.verticalScrollBar.gameObject.SetActive( false );
			}
		}
		else { // スクロール発生、ドラッグスクロール追加
			collCom.enabled = true;
			// In the 400 by 500 example the collider is centred at (200, -250) with size 400 by
			// 500.
			Vector3 offset = new Vector3( m_textWidgetSize.x * 0.5f, -( m_textWidgetSize.y * 0.5f ), 0 );
			collCom.center = offset;
			collCom.size = m_textWidgetSize;

			// The component is added only if it is missing, so repeated InitItem calls reuse one
			// UIDragScrollView.
			UIDragScrollView dragScroll = m_colliderObj.GetComponent <UIDragScrollView>();
			if ( dragScroll == null ) {
				dragScroll = m_colliderObj.AddComponent<UIDragScrollView>();
			}
			dragScroll.scrollView = panelObj.GetComponent <UIScrollView>();
		}

		return true;
	}
}
