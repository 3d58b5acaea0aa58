/*
 * Resizes a table view's panel clip region once, when the screen size differs from the default,
 * then removes itself. The object is shifted by half the height change so that a centred clip
 * keeps its top edge. An attached scroll bar is resized by the same height change.
 */
using UnityEngine;

/// <summary>
/// クリップリサイズするコンポーネント
/// </summary>
public class AppTableViewClipResizeComponent: aeMonoBehaviourBase {
	public enum eType
	{
		Auto,
		Custom,
	};

	/* public variable members */
	public eType m_type;
	public Vector2 m_size;
	public AppScrollBarComponent SCROLL_BAR;
	
	/* private function members */
	private void Awake(){
		
		UIPanel panel			= base.GetComponentObject<UIPanel>();
		// An aeUITableViewComponent is preferred, with a plain UIScrollView as the fallback.
		// Without both a panel and a view, nothing is changed.
		UIScrollView tableView	= base.GetComponentObject<aeUITableViewComponent>();
		if ( tableView == null ){ tableView = base.GetComponentObject<UIScrollView>(); }
		if ( panel == null || tableView == null ){ return; }
		
		Vector2 basevec = new Vector2( aeViewPort.GetDefaultScreenWidth(), aeViewPort.GetDefaultScreenHeight() );
		Vector2 nowvec = new Vector2( aeViewPort.GetScreenWidth(), aeViewPort.GetScreenHeight() );
		
		if ( basevec == nowvec ){ return; }
		
		Vector2 nowsize = new Vector2();
		switch ( m_type ) {
		case eType.Auto:{
			// Width is kept and height scales with the screen height ratio. For example, a 600
			// clip with heights 960 and 1136 becomes (int)710.0, which is 710.
			float rate = nowvec.y / basevec.y;
			nowsize.x = panel.baseClipRegion.z;
			nowsize.y = (int)( panel.baseClipRegion.w * rate );
		}break;
		case eType.Custom:{
			nowsize = m_size;
		}break;
		}
		
		Vector2 rev = new Vector2( 0.0f, 1.0f );
		Vector2 pos = new Vector2( panel.baseClipRegion.z - nowsize.x, panel.baseClipRegion.w - nowsize.y );
		Vector3 vec = base.transform.localPosition;
		vec.x = vec.x + pos.x * 0.5f * rev.x;
		vec.y = vec.y + pos.y * 0.5f * rev.y;
		base.transform.localPosition = vec;
		
		Vector4 region = panel.baseClipRegion;
		region.z = nowsize.x;
		region.w = nowsize.y;
		
		if ( SCROLL_BAR != null ){
			// Called before the panel region is replaced, because it reads the old height. A
			// taller clip passes a negative value, such as 600 − 710 = −110, which lengthens the
			// bar.
			SCROLL_BAR.Resize( ( panel.baseClipRegion.w - region.w ) );
		}
		
		panel.baseClipRegion = region;
		
		aeGameObject.DeleteComponent<AppTableViewClipResizeComponent>( this.GetGameObject() );
	}
}
