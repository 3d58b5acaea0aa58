using UnityEngine;

/*
	public - Public variable.
	private - Private variable.
	protected - Protected variable.

	Plus "m_" beginning variable name when instance variable.
	Plus "s_" beginning variable name when static variable.
	Plus "c_" beginning variable name when constant .
	Plus "l_" beginning variable name when local variable. ( a method's variable )
	Plus "p_" beginning variable name when parameter variable.
	Plus "t_" beginning variable name when temporary variable.
	
	In case of multiword variable name use big character.
	ex) int m_nPlayerCount;
	
	public - Public function
	private - Private function
	protected - Protected function
*/

/// <summary>
/// アプリメニューピースウィンドウアイテムコンポーネント.
/// </summary>
public class AppMenuPvpPieceWindowItemComponent : AppMonoBehaviourBaseMenuBaseExtend
{
// Inner classes, Delegates, Events, Enums --------------
// Public

	public const string REQUEST_NAME = "AppMenuPvpPieceWindowItemComponent";
	
	/// <summary>
	/// ウィンドウタイプ.
	/// </summary>
	public enum	eType
	{
		LifeType	= 0,	// ライフ表示するタイプ.
		FilterType,			// フィルター表示するタイプ.
	}

	/// <summary>
	/// This stray semicolon after the enum is an empty member declaration and has no effect.
	/// </summary>
	;

	/// <summary>
	/// ウィンドウアイテムの表示情報.
	/// </summary>
	public struct sSettingInfo
	{
		public eType				type;		// ウィンドウタイプ.
		public int					id;
		public AppPieceUserData		data;		// ユーザーピースデータ.
		public AppMenuAssets.sAssetsLoadInfo	assetInfo;
		public string				name;		// 表示する名前(filterType用).

		public bool					isFilter;	// 条件を満たしたかどうか(filterType用).
	
		public void Set( sSettingInfo info )
		{
			type		= info.type;
			id			= info.id;
			data		= info.data;
			// assetInfo is copied through its own Set, not by plain assignment.
			assetInfo.Set( info.assetInfo );
			name		= info.name;
			isFilter	= info.isFilter;
		}
	}

// Public variable --------------------------------------
	
// Properties -------------------------------------------


// Private variable -------------------------------------

	[SerializeField]
	private aeNGUISpriteExtend	m_getPieceSpCom;			// ピース取得.
	
	[SerializeField]
	private aeNGUISpriteExtend	m_notgetPieceSpCom;		// ピース非取得.
	
	[SerializeField]
	private	AppMenuNumberSpriteComponent m_pieceLifeNumCom;		// ピースライフのナンバースプライトコンポーネント.
	
	[SerializeField]
	private aeNGUISpriteExtend	m_filterSpCom;				// フィルター用.
	
	// other.
	private sSettingInfo		m_settingInfo;
// Public function --------------------------------------

// Protected function ----------------------------------

// Private function ------------------------------------

// AppSceneMonoBehaviourBase override ----------------------------------
// ------------------------------------------
	void	Update()
	{

	}


// ------------------------------------------
// Public function ------------------------------

	/// <summary>
	/// 初期化.
	/// </summary>
	public bool	InitItem( sSettingInfo info )
	{
		m_settingInfo.Set( info );

		// アイコン設定.
		InitIcon();
		
		// ピースライフ設定.
		InitPieceLife();

		// フィルター設定.
		InitFilter();

		return true;
	}
// ------------------------------------------
	/// <summary>
	/// アイコン設定.
	/// </summary>
	public void	InitIcon()
	{
		if( m_getPieceSpCom == null || m_notgetPieceSpCom == null ){	return;	}

			// ピース取得済みフラグ.
		bool	l_getFlag = false;
			
		switch( m_settingInfo.type )
		{
			// ライフ表示タイプの時.
			case eType.LifeType:
				// For LifeType, a piece with no user data counts as not obtained and shows the
				// not-obtained icon.
				l_getFlag = ( m_settingInfo.data != null ); // ヌルチェックは仕方なし.
				break;
				
			// フィルター表示タイプの時.
			case eType.FilterType:
				// FilterType always shows the obtained icon, whatever data holds.
				l_getFlag = true;
				break;
		}
		
		if( l_getFlag == true )
		{
			// assetInfo.data must be a GameObject that carries a UIAtlas.
			m_getPieceSpCom.atlas			= aeGameObject.GetComponent<UIAtlas>( m_settingInfo.assetInfo.data as GameObject );
			m_getPieceSpCom.spriteName		= AppModulePieceHelper.GetSpriteName( m_settingInfo.id );
			m_getPieceSpCom.gameObject.SetActive( true );
			m_notgetPieceSpCom.gameObject.SetActive( false );
		}
		else
		{
			m_notgetPieceSpCom.gameObject.SetActive( true );
			m_getPieceSpCom.gameObject.SetActive( false );
		}
	}
// ------------------------------------------
	/// <summary>
	/// ピースライフ設定.
	/// </summary>
	public void	InitPieceLife()
	{
		if( m_pieceLifeNumCom == null ){	return;	}
		
		if( m_settingInfo.data != null )
		{
			// The life number is only shown when user data exists, for either type.
			m_pieceLifeNumCom.CreateSprite( m_settingInfo.data.GetLife() );
			m_pieceLifeNumCom.gameObject.SetActive( true );
		}
		else
		{
			m_pieceLifeNumCom.gameObject.SetActive( false );
		}
	}
// ------------------------------------------
	/// <summary>
	/// フィルター設定.
	/// </summary>
	public void	InitFilter()
	{
		if( m_filterSpCom == null ){	return;	}
		
		switch( m_settingInfo.type )
		{
			// ライフ表示タイプの時.
			case eType.LifeType:
				if( m_settingInfo.data != null )
				{
					// For LifeType the filter mark shows when life is 0 or below, for example for
					// a piece with no life left.
					m_filterSpCom.gameObject.SetActive( ( m_settingInfo.data.GetLife() <= 0 ) );
				}
				else
				{
					m_filterSpCom.gameObject.SetActive( false );
				}
				break;
				
			// フィルター表示タイプの時.
			case eType.FilterType:
				// For FilterType the mark follows isFilter, which the caller computes.
				m_filterSpCom.gameObject.SetActive( m_settingInfo.isFilter );
				break;
		}
	}

// ------------------------------------------
	/// <summary>
	/// ピース非取得.
	/// </summary>
	public void	SetNotGet()
	{
		if( m_getPieceSpCom == null || m_notgetPieceSpCom == null ){	return;	}
		
		m_getPieceSpCom.gameObject.SetActive( false );
		m_notgetPieceSpCom.gameObject.SetActive( true );
		
		if( m_pieceLifeNumCom != null )
		{
			m_pieceLifeNumCom.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// ボタンオブジェクトを取得する(描画ONの方).
	/// </summary>
	/// <returns></returns>
	public GameObject	GetButtonObject()
	{
		if( m_getPieceSpCom.gameObject.activeSelf == true )
		{
			return m_getPieceSpCom.gameObject;
		}
		else
		{
			return m_notgetPieceSpCom.gameObject;
		}
	}
// ------------------------------------------
	public sSettingInfo	GetSettingInfo()
	{
		return m_settingInfo;
	}
}
