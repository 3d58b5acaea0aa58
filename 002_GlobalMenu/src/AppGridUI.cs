/*
 * Sizes and places a sprite band in the space left above or below a default-aspect area. The band
 * size comes from the native content size and aeViewPort's default screen size, and UP picks the
 * top edge instead of the bottom.
 */
using UnityEngine;


/// <summary>
/// 背景位置の調整用のオブジェクト
/// </summary>

public class AppGridUI : MonoBehaviour
{
	///////////////////////////////////
	///<summary>
	///コンストラクタ
	///</summary>
	///////////////////////////////////
	public AppGridUI()
	{

	}

	[SerializeField]
	public bool UP = false;
	

	/// <summary>
	/// 起動処理
	/// </summary>
	private void Awake()
	{
		int		width;
		int		height;

		aeNativeDisplay.GetViewRootContentSize( out width, out height );

		//　高さを取る
		float	height_frame	= height - (aeViewPort.GetDefaultScreenHeight() * (width / aeViewPort.GetDefaultScreenWidth()));
		
		// Example: content 1080x2400 with a 1080x1920 default leaves 480 spare, so 240 per band.
		// The band is centred at ±1080, which puts its outer edge at ±1200, the screen edge.
		height_frame	/= 2.0f;

		if( UP )
		{
			//　上基準
			transform.localPosition	= new Vector3( 0.0f, (height - height_frame) / 2.0f, 0.0f );
		}
		else
		{
			//　下基準
			transform.localPosition	= new Vector3( 0.0f, -(height - height_frame) / 2.0f, 0.0f );
		}
		//　余白を利用して、大きくする
		GetComponent<aeNGUISpriteExtend>().SetDimensions( width, (int)height_frame );
	}
};
