/*
 * Resizes a sprite once at startup when the current screen size differs from the default, then
 * removes itself. The new size comes from the chosen mode. Unless m_noMove is set, the sprite is
 * shifted vertically by the size change according to its pivot. A BoxCollider or BoxCollider2D on
 * the same object is resized to match.
 */
using UnityEngine;

/// <summary>
/// スプライトをリサイズするコンポーネント
/// </summary>
public class AppSpriteResizeComponent : aeMonoBehaviourBase {
	public enum eType
	{
		Auto,
		Custom,
		CustomRate,
	};

	/* public variable members */
	public eType m_type;
	/// <summary>
	/// Holds the absolute width and height for Custom, or the multipliers on the current size for
	/// CustomRate.
	/// </summary>
	public Vector2 m_size;
	public bool m_noMove;

	/* private function members */
	private void Awake(){
		Vector2 basevec = new Vector2( aeViewPort.GetDefaultScreenWidth(), aeViewPort.GetDefaultScreenHeight() );
		Vector2 nowvec = new Vector2( aeViewPort.GetScreenWidth(), aeViewPort.GetScreenHeight() );

		if ( basevec == nowvec ){ return; }

		aeNGUISpriteExtend sprite = base.GetComponent<aeNGUISpriteExtend>();
		if ( sprite == null ){ return; }

		Vector2 nowsize = new Vector2();
		switch ( m_type ) {
		case eType.Custom:{
			nowsize = m_size;
		}break;
		case eType.CustomRate:{
			nowsize.x = sprite.width * m_size.x;
			nowsize.y = sprite.height * m_size.y;
		}break;
		case eType.Auto:
		default:{
			// Auto scales both sides by the smaller of the two screen ratios. For example, a
			// default of 640×960 and a screen of 1280×1800 give rates 2.0 and 1.875, so scale is
			// 1.875 and a 100×40 sprite becomes 187.5×75, before the add and the truncation to
			// int.
			Vector2 rate = new Vector2( nowvec.x / basevec.x, nowvec.y / basevec.y );
			float scale = ( rate.x < rate.y ) ? rate.x : rate.y;
			float add = aeMath.IsDecimal( scale ) ? 1.0f : 0.0f;
			nowsize.x = sprite.width * scale + add;
			nowsize.y = sprite.height * scale + add;
		}break;
		}

		// rev zeroes the horizontal shift, so only y changes whatever the pivot.
		Vector2 rev = new Vector2( 0.0f, 1.0f );
		if ( !m_noMove ){
			// diff is the old size minus the new size. With a Bottom pivot dir.y is -1, so a
			// height growing from 40 to 75 gives diff -35 and moves the sprite up by 35.
			Vector2 diff = new Vector2( sprite.width - nowsize.x, sprite.height - nowsize.y );
			Vector3 vec = base.transform.localPosition;
			Vector2 dir = new Vector2( 0.0f, 0.0f );
			switch ( sprite.pivot ){
			case UIWidget.Pivot.Top:{
			}break;
			case UIWidget.Pivot.TopLeft:{
				dir.x = 1.0f;
			}break;
			case UIWidget.Pivot.TopRight:{
				dir.x = -1.0f;
			}break;
			case UIWidget.Pivot.Center:{
				dir.x = dir.y = 0.5f;
			}break;
			case UIWidget.Pivot.Left:{
				dir.x = -1.0f;
			}break;
			case UIWidget.Pivot.Right:{
				dir.x = 1.0f;
			}break;
			case UIWidget.Pivot.Bottom:{
				dir.y = -1.0f;
			}break;
			case UIWidget.Pivot.BottomLeft:{
				dir.x = 1.0f;
				dir.y = -1.0f;
			}break;
			case UIWidget.Pivot.BottomRight:{
				dir.x = 1.0f;
				dir.y = -1.0f;
			}break;
			}
			vec.x = vec.x + diff.x * dir.x * rev.x;
			vec.y = vec.y + diff.y * dir.y * rev.y;
			base.transform.localPosition = vec;
		}

		// Casting to int drops the fractional part.
		sprite.width = (int)nowsize.x;
		sprite.height = (int)nowsize.y;

		// A 3D BoxCollider takes precedence; the 2D collider is resized only when no 3D one
		// exists.
		BoxCollider box = base.GetComponent<BoxCollider>();
		if ( box != null ){
			box.size = nowsize;
		}else{
			BoxCollider2D box2d = base.GetComponent<BoxCollider2D>();
			if ( box2d != null ){ box2d.size = nowsize; }
		}

		aeGameObject.DeleteComponent<AppSpriteResizeComponent>( this.GetGameObject() );
	}
}
