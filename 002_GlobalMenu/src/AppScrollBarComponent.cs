/*
 * Shrinks a scroll bar's foreground and background widgets by a given height, gives them fixed
 * widths, then removes itself so it runs only once.
 */
using UnityEngine;

/// <summary>
/// スクロールバーコンポーネント 
/// </summary>
public class AppScrollBarComponent : aeMonoBehaviourBase
{
	/* public function members */
	public virtual void Resize( float height )
	{
		UIScrollBar bar = base.GetComponent<UIScrollBar>();
		if ( bar != null )
		{
			// Moving up by half the height while the height drops by the full amount keeps the top
			// edge fixed for a centre-pivoted widget. A negative height grows the widget downward
			// instead.
			Transform fore = bar.foregroundWidget.gameObject.transform;
			aeGameObject.SetLocalPosition(
				fore,
				new Vector3( fore.localPosition.x, fore.localPosition.y + height / 2f, fore.localPosition.z )
				);
			bar.foregroundWidget.width = 10;
			bar.foregroundWidget.height -= ( int )height;
			
			Transform back = bar.backgroundWidget.gameObject.transform;
			aeGameObject.SetLocalPosition(
				back,
				new Vector3( back.localPosition.x, back.localPosition.y + height / 2f, back.localPosition.z )
				);
			bar.backgroundWidget.width = 16;
			bar.backgroundWidget.height -= ( int )height;
		}
		
		aeGameObject.DeleteComponent<AppScrollBarComponent>( this.GetGameObject() );
	}
}
