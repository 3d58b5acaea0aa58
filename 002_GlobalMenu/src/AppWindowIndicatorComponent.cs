/*
 *	@file	AppWindowIndicatorComponent.cs
 *	@brief	インジケーター表示のオブジェクト
 */
public class AppWindowIndicatorComponent : aeMonoBehaviourBase	// インジケーター
{
    // 静的オブジェクト
	private static AppWindowIndicatorComponent	m_instace		= null;				//!< メモリ削減用
	/// <summary>
	/// Shared root, assigned only on the first CreateInstance.
	/// </summary>
	private UnityEngine.GameObject 				m_root_object	= null;				//!< （ＵＩ）ウィンドウ
	// NGUIのラベル情報
	[UnityEngine.SerializeField]	private	aeNGUILabelExtend		LBL_MESSAGE		= null;				//!< （ＵＩ）メッセージ
	[UnityEngine.SerializeField]	private	aeNGUILabelExtend		LBL_NUM			    = null;				//!< （ＵＩ）数値
	[UnityEngine.SerializeField]	private	aeNGUISpriteExtend	    SPRITE_NUM		    = null;				//!< （ＵＩ）数値スプライト
	[UnityEngine.SerializeField]	private	aeNGUILabelExtend		LBL_PERCENT	  	    = null;				//!< （ＵＩ）％ラベル
	[UnityEngine.SerializeField]	private	aeNGUISpriteExtend	    SPRITE_PERCENT	  	= null;				//!< （ＵＩ）％スプライト
	// NGUIのオブジェクト情報
	[UnityEngine.SerializeField]	private UnityEngine.GameObject	TITLE_TEXT			= null;				//!< （ＵＩ）タイトル文字
	[UnityEngine.SerializeField]	private UnityEngine.GameObject	CAUTION_TEXT		= null;				//!< （ＵＩ）警告文字
	[UnityEngine.SerializeField]	private UnityEngine.GameObject	BUILD_TEXT			= null;				//!< （ＵＩ）ビルド文字
	// 表示値
	private int		    m_currnt_count;														//!< 現在の数
	private int		    m_max_count;														//!< 最大数
	private float		m_percent;															//!< 最終的に%
	private float		m_tmp_percent1;														//!< 最終的に%にするまでのアニメーション
	private float		m_tmp_percent2;														//!< 最終的に%にするまでのアニメーション
	/// <summary>
	/// Extra slots added to the denominator that SetData shows; Hide resets it to zero.
	/// </summary>
	private int			m_add_reserve_count;												//!< 表示したい余剰枠数
	
	//! コンストラクタ
	public	AppWindowIndicatorComponent	()													{}
	
	//! 更新
	private		void	Update					() {
	}
	
	//! 廃棄
	public			override void	OnDestroy	()
	{
		base.OnDestroy();
	}

	//! 動的に作る
	public		void	CreateInstance				( UnityEngine.GameObject obj )
	{
		if( m_root_object == null ){
			m_root_object = obj;
		}
		aeGameObject.SetActive( m_root_object, true );
		SetActive( true );
	}

	//! 表示
	public		void	Show						( int currnt_count, int max_count, float percent, AppMessageBox.stBoxState box_state )
	{
		// 表示中なら値のみ更新
		if( AppMessageBox.IsShownIndicator() ){
			// Whether the indicator is shown or not, only the values are refreshed, with an empty
			// message.
			SetData( "", currnt_count, max_count, percent );
			return;
		}

		SetData( "", currnt_count, max_count, percent );

		if( box_state.GetUseFilter() == true ){
		}
	}

		//! 非表示
	public		void	Hide				()
	{
		AppMessageBox.HideFilter( AppMessageBox.eFilterFlag.Indicator				 );
		if( ( AppMessageBox.IsShownMessageBox()  == false )
         && ( AppMessageBox.IsShownTips()        == false )
         && ( AppMessageBox.IsShownPurposeTips() == false )) {
			// The root stays active while the message box, tips or purpose tips still use it.
			aeGameObject.SetActive( m_root_object, false );
		}
		SetActive( false );

		// リセット
		m_add_reserve_count = 0;
	}
	
		// 文字列と数値と割合を渡して表示する
	public		void	SetData						( string text, int currnt_count, int max_count, float percent )
	{
		m_currnt_count	= currnt_count;
		m_max_count		= max_count;
		m_percent		= percent;

		// 文字
		LBL_MESSAGE.text = text;
		LBL_MESSAGE.SetDimensions();

		// 数値
		LBL_NUM.text = string.Format( "{0}/{1}", currnt_count, max_count + m_add_reserve_count );
		LBL_NUM.SetDimensions();

		// Uses the same ratio as the label, so 3 / 12 = 0.25 scales the bar to a quarter of its
		// width.
		float number_per = ( float )currnt_count / ( float )( max_count + m_add_reserve_count );
		// The bar is hidden when max_count is 0 or the ratio is zero or negative; for example, 0
		// of 10 hides it.
		if( max_count != 0 && number_per > 0.0f ){
			aeGameObject.SetActive( SPRITE_NUM.gameObject, true );
	
			// ローカルスケール
			aeGameObject.SetLocalScale( SPRITE_NUM.gameObject, new UnityEngine.Vector3( number_per, 1.0f, 1.0f ) );

		} else { ;
			aeGameObject.SetActive( SPRITE_NUM.gameObject, false );
		}

		// ％
		LBL_PERCENT.text = UnityEngine.Mathf.Ceil( percent * 100.0f ).ToString() + AppLocalize.GetInstance().GetMsg( 131 );
		LBL_PERCENT.SetDimensions();
		
		// The percent bar scales directly by the fraction and is hidden at zero or below.
		if( percent <= 0.0f ){
			aeGameObject.SetActive( SPRITE_PERCENT.gameObject, false );
		} else {
			aeGameObject.SetActive( SPRITE_PERCENT.gameObject, true );

			// ローカルスケール
			aeGameObject.SetLocalScale( SPRITE_PERCENT.gameObject, new UnityEngine.Vector3( percent, 1.0f, 1.0f ) );
		}
	}
	
	//! 余剰枠をセット
	public		void	SetAddReserveCount			( int add_count )
	{
		// Takes effect on the next SetData call, since the labels are rebuilt only there.
		m_add_reserve_count = add_count;
	}
	
	//! 現在の枚数を取得
	public		int		GetCurrentCount				()
	{
		return m_currnt_count;
	}

	//! 最大枚数を取得
	public		int		GetMaxCount					()
	{
		return m_max_count;
	}
	
	//! アニメーション前の数値を取得
	public		float	GetPercent					()
	{
		// Returns the last percent passed to SetData.
		return m_percent;
	}

	//! アニメーション中の数値を取得
	public		float	GetTmpPercent1				()
	{
		// This class never changes the two temporary values itself; they hold whatever callers
		// last stored.
		return m_tmp_percent1;
	}

	//! アニメーション中の数値を設定
	public		void	SetTmpPercent1				( float tmp_percent1 )
	{
		m_tmp_percent1 = tmp_percent1;
	}
	
	//! アニメーション中の数値を取得
	public		float	GetTmpPercent2				()
	{
		return m_tmp_percent2;
	}
	
	//! アニメーション中の数値を設定
	public		void	SetTmpPercent2				( float tmp_percent2 )
	{
		m_tmp_percent2 = tmp_percent2;
	}
	
	//! ウィンドウ内の文字取得
	public		string	GetText						()
	{
		// 文字列は生成しているので使用しない方が良い
		return LBL_MESSAGE.text;
	}
	
	/**
	 *	ビルドテキストのオン・オフ
	 */
	public	void	SwitchBuildText( bool bOn )
	{
		// Off shows the title and caution texts and hides the build text; on does the reverse,
		// changing only objects not already in the target state.
		if( !bOn ) {
			aeGameObject.SetActive( TITLE_TEXT, true );
			aeGameObject.SetActive( CAUTION_TEXT, true );
			aeGameObject.SetActive( BUILD_TEXT, false );
		} else {
			if( aeGameObject.IsActive( TITLE_TEXT ) ) {
				aeGameObject.SetActive( TITLE_TEXT, false );
			}
			if( aeGameObject.IsActive( CAUTION_TEXT ) ) {
				aeGameObject.SetActive( CAUTION_TEXT, false );
			}
			if( !aeGameObject.IsActive( BUILD_TEXT ) ) {
				aeGameObject.SetActive( BUILD_TEXT, true );
			}
		}
	}
}
