/*
 * Shows a quest's bargain text on a background sized to fit it, and pulses the text's alpha over a
 * repeating three-second cycle.
 */
using UnityEngine;

// クエストのボーナス情報用のコンポーネント
public class AppQuestBargainComponent : aeMonoBehaviourBaseExtend
{
	[SerializeField] private aeNGUILabelExtend						TEXT;			// ボーナス情報
	[SerializeField] private aeNGUISpriteExtend						BG;				// 背景
	[SerializeField] private int									BG_SPACE;		// 背景間隔

	public AppQuestBargainComponent()
	{
	}

	// バーゲン情報の初期化
	public void InitBargainData( AppQuestChMasterBargainData data )
	{
		// A null data object or an empty description hides the component instead of showing an
		// empty box.
		if( null == data || data.GetBargainDescription() == string.Empty || null == data.GetBargainDescription() )
		{
			SetActive( false );
			return;
		}

		TEXT.text = data.GetBargainDescription();
		TEXT.SetDimensions();
		// The background takes the measured text width plus BG_SPACE and keeps its own height; for
		// example, text 200 wide with BG_SPACE 40 gives a width of 240.
		BG.SetDimensions( ( int )TEXT.localSize.x + BG_SPACE, ( int )BG.localSize.y );
		SetActive( true );
	}

	// 時間の経過に伴ったテキストのエフェクトの更新
	public void Execution( float time )
	{
		float speed = 90;			// 1フレームあたり90度(1秒で90制御が回る）
		// Example: time 7.1 gives an angle of 1.1, which is in the hold band, so alpha is 1. The
		// Sin argument rises from 0 to 90 over the first 0.2 for the fade-in, and again over the
		// last 0.2 for the fade-out.
		float angle = time % 3;
		if( 0.2f >= angle )
		{
			TEXT.alpha	= aeMath.Sin( angle * ( speed / 0.2f ) );
		}
		else if( 2.8f >= angle )
		{
			TEXT.alpha = 1.0f;
		}
		else if( 3.0f >= angle )
		{
			TEXT.alpha = ( 1.0f - aeMath.Sin( ( angle - 2.8f ) * ( speed / 0.2f ) ) );
		}
	}
}
