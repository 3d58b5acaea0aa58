/// <summary>
/// Keeps header and footer objects attached to the edges of a label whose text changes length.
/// SetText records the header and footer start positions on first use, sets the text, and shifts
/// them by how far the printed size differs from the baseline. The baseline is saved by DefaultSave
/// or set in the inspector, and the label's alignment decides which side moves. SetAlpha and
/// SetColor apply the same value to the master label and to the labels on the header and footer,
/// which are looked up once and cached. SetVisible toggles all three objects.
/// </summary>
public class AppLabelLineConnectComponent : aeMonoBehaviourBaseExtend
{
	[System.Serializable]
	public struct stSettingInfo
	{
		public aeNGUILabelExtend master;
		/// <summary>
		/// Baseline printed size that SetText measures offsets against. It must match the text that
		/// the header and footer positions were laid out for.
		/// </summary>
		public UnityEngine.Vector2 master_def_printed_size;

		public UnityEngine.GameObject header;
		public UnityEngine.GameObject footer;
	};
	
	/* public variable members */
	[UnityEngine.SerializeField]
	public stSettingInfo SETTING;
	
	/* private variable members */
	private aeNGUILabelExtend[] m_alpha_label_header_list = null;
	private aeNGUILabelExtend[] m_alpha_label_footer_list = null;
	/// <summary>
	/// Sentinel with every component at float.MinValue. A default position still equal to it has
	/// not been captured yet.
	/// </summary>
	private UnityEngine.Vector3 m_def_pos = new UnityEngine.Vector3( float.MinValue , float.MinValue , float.MinValue );
	private UnityEngine.Vector3 m_header_def_pos = new UnityEngine.Vector3( float.MinValue , float.MinValue , float.MinValue );
	private UnityEngine.Vector3 m_footer_def_pos = new UnityEngine.Vector3( float.MinValue , float.MinValue , float.MinValue );
	
	/* public function members */
	public override void OnDestroy(){
		m_alpha_label_header_list = null;
		m_alpha_label_footer_list = null;
		
		base.OnDestroy();
	}
	public bool SetText( string text ){
		if ( SETTING.master == null ){ return false; }
		
		// Runs before any move, so the positions captured on the first call are the layout
		// positions and not ones that SetText has already shifted.
		this.Initialize();
		
		SETTING.master.text		= text;
		UnityEngine.Vector2 diff= UnityEngine.Vector2.zero;
		// Positive when the new text prints larger than the baseline, negative when it prints
		// smaller.
		diff					= SETTING.master.printedSize - SETTING.master_def_printed_size;
		
		bool isHeader = false;
		bool isFooter = false;
		
		switch( SETTING.master.alignment ){
		// Left-aligned text grows to the right, so only the footer moves.
		case NGUIText.Alignment.Left:{
			isFooter		= true;
		}break;
		case NGUIText.Alignment.Right:{
			isHeader		= true;
		}break;
		// Centred text grows on both sides, so each edge moves half the difference. For example, a
		// width going from 100 to 140 gives diff.x 40, halved to 20: the header moves 20 left and
		// the footer 20 right.
		case NGUIText.Alignment.Center:{
			isHeader		= true;
			isFooter		= true;
			diff.x			= diff.x * 0.5f;
		}break;
		}
		
		if ( isHeader && SETTING.header != null ){
			// The offset is applied to the captured start position rather than the current one, so
			// repeated calls do not add up.
			UnityEngine.Vector3 pos = m_header_def_pos;
			pos.x				= pos.x + ( -diff.x );
			SETTING.header.transform.localPosition = pos;
		}
		if ( isFooter && SETTING.footer != null ){
			UnityEngine.Vector3 pos = m_footer_def_pos;
			pos.x				= pos.x + ( diff.x );
			SETTING.footer.transform.localPosition = pos;
		}
		
		return true;
	}
	public bool SetAlpha( float alpha , bool isHeader = true , bool isFooter = true ){
		if ( SETTING.master != null ){
			SETTING.master.alpha		= alpha;
		}
		
		this.CreateAlphaLabelList();
		
		if ( isHeader && m_alpha_label_header_list != null && m_alpha_label_header_list.Length > 0 ){
			// An empty header list skips only the header labels; footer labels are still updated
			// when isFooter is true.
			
			for( int i=0;i<m_alpha_label_header_list.Length;i++ ){
				if ( m_alpha_label_header_list[i] == null ){ continue; }
				m_alpha_label_header_list[i].alpha	= alpha;
			}
		}
		if ( isFooter ){
			// Returns early when there are no footer labels. The method returns true on every
			// path.
			if ( m_alpha_label_footer_list == null || m_alpha_label_footer_list.Length <= 0 ){ return true; }
			
			for( int i=0;i<m_alpha_label_footer_list.Length;i++ ){
				if ( m_alpha_label_footer_list[i] == null ){ continue; }
				m_alpha_label_footer_list[i].alpha	= alpha;
			}
		}
		
		return true;
	}
	public bool SetColor( UnityEngine.Color color , bool isHeader = true , bool isFooter = true ){
		if ( SETTING.master != null ){
			SETTING.master.color		= color;
		}
		
		this.CreateAlphaLabelList();
		
		if ( isHeader && m_alpha_label_header_list != null && m_alpha_label_header_list.Length > 0 ){
			
			for( int i=0;i<m_alpha_label_header_list.Length;i++ ){
				if ( m_alpha_label_header_list[i] == null ){ continue; }
				m_alpha_label_header_list[i].color	= color;
			}
		}
		if ( isFooter ){
			if ( m_alpha_label_footer_list == null || m_alpha_label_footer_list.Length <= 0 ){ return true; }
			
			for( int i=0;i<m_alpha_label_footer_list.Length;i++ ){
				if ( m_alpha_label_footer_list[i] == null ){ continue; }
				m_alpha_label_footer_list[i].color	= color;
			}
		}
		
		return true;
	}
	public void SetVisible( bool state ){
		if ( SETTING.master != null ){
			SETTING.master.gameObject.SetActive( state );
		}
		if ( SETTING.header != null ){
			SETTING.header.SetActive( state );
		}
		if ( SETTING.footer != null ){
			SETTING.footer.SetActive( state );
		}
	}
	private void CreateAlphaLabelList(){
		// The lookup runs only while a list is unset. Empty arrays stand in for a missing header
		// or footer, so later calls skip the lookup.
		if ( m_alpha_label_header_list == null || m_alpha_label_footer_list == null ){
			if ( SETTING.header != null ){
				m_alpha_label_header_list	= aeGameObject.GetComponents<aeNGUILabelExtend>( SETTING.header );
			}
			if ( SETTING.footer != null ){
				m_alpha_label_footer_list	= aeGameObject.GetComponents<aeNGUILabelExtend>( SETTING.footer );
			}
			
			if ( m_alpha_label_header_list == null ){ m_alpha_label_header_list = new aeNGUILabelExtend[0]; }
			if ( m_alpha_label_footer_list == null ){ m_alpha_label_footer_list = new aeNGUILabelExtend[0]; }
		}
	}
	private void Initialize(){
		if ( SETTING.header != null && m_header_def_pos == m_def_pos ){
			m_header_def_pos = SETTING.header.transform.localPosition;
		}
		if ( SETTING.footer != null && m_footer_def_pos == m_def_pos ){
			m_footer_def_pos = SETTING.footer.transform.localPosition;
		}
	}
	/// <summary>
	/// Call this with the text the layout was built for, before SetText, to reset the baseline that
	/// offsets are measured from.
	/// </summary>
	public void DefaultSave(){
		if ( SETTING.master == null ){ return; }
		
		SETTING.master_def_printed_size = SETTING.master.printedSize;
	}
}
