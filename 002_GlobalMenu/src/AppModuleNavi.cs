/*
 * Loads the navigator UI prefab once, on first use, and shares it through static fields. The
 * static Show methods hand the message, filter and arrow settings to the AppNavigatorComponent
 * referenced by NAVI. Each Show method calls CreateInstance first and then NAVI.CreateInstance,
 * which activates the UI root before anything is drawn. The hide methods do not create the
 * instance, so one of the Show methods must run before them. The nested structs pass settings by
 * value; only the text array inside stNaviInfo is held by reference.
 */
using UnityEngine;

/// <summary>
/// ナビゲーターモジュール
/// </summary>
public class AppModuleNavi : aeMonoBehaviourBase
{
	/// <summary>
	/// ナビ部分デフォルトX座標
	/// </summary>
	public const float DEFAULT_NAVI_POS_X = -330.0f;


	/// <summary>
	/// ナビゲーターコンポーネント
	/// </summary>
	[SerializeField] private AppNavigatorComponent NAVI = null;


	public enum eArrowIconType
	{
		/// <summary>
		/// なし
		/// </summary>
		Default = 0,

		/// <summary>
		/// クエスト
		/// </summary>
		Quest,
	}

	/// <summary>
	/// InitNaviChara in the navigator maps CharacterA to sprite "ch_nv" and CharacterB to "ch_nv2".
	/// </summary>
	public enum eNaviIconType
	{
		/// <summary>
		/// キャラA
		/// </summary>
		CharacterA = 0,

		/// <summary>
		/// キャラB
		/// </summary>
		CharacterB,
	}

	/// <summary>
	/// Left negates the X of the message area's recorded default position, and Right keeps the
	/// default as is.
	/// </summary>
	public enum eNaviMessageType
	{
		/// <summary>
		/// 左
		/// </summary>
		Left = 0,

		/// <summary>
		/// 右
		/// </summary>
		Right,
	}

	/// <summary>
	/// A default-constructed stNaviInfo, as ShowStayArrow builds, has a null text array.
	/// </summary>
	public struct stNaviInfo
	{
		private eNaviIconType		m_navi_icon_type;		// アイコンのタイプ
		private eNaviMessageType	m_navi_message_type;	// メッセージの表示位置
		/// <summary>
		/// In Show mode each tap advances one entry, and the navigator closes after the last one.
		/// The array needs at least one entry, because InitText reads index 0 at once.
		/// </summary>
		private string[]			m_navi_text;			// 表示メッセージ
		/// <summary>
		/// The navigator uses this value directly as the character sprite's local position.
		/// </summary>
		private Vector3				m_navi_pos;				// ずらす量

		public stNaviInfo( AppModuleNavi.eNaviIconType icon_type, eNaviMessageType message_type, string[] text, Vector3 pos )
		{
			m_navi_icon_type	= icon_type;
			m_navi_message_type	= message_type;
			m_navi_text			= text;
			m_navi_pos			= pos;
		}

		public AppModuleNavi.eNaviIconType GetIconType()
		{
			return( m_navi_icon_type );
		}

		public eNaviMessageType GetMessageType()
		{
			return( m_navi_message_type );
		}

		public string[] GetNaviText()
		{
			return( m_navi_text );
		}

		public Vector3 GetNaviPos()
		{
			return( m_navi_pos );
		}

		/// <summary>
		/// Only the text reference is dropped; the icon, message side and position keep their
		/// values.
		/// </summary>
		public void Clear()
		{
			m_navi_text = null;
		}
	}

	public struct stFilterInfo
	{
		private bool	m_on_filter;		// フィルターを使用するか
		private Color	m_filter_color;		// フィルターの色


		/// <summary>
		/// Without an explicit colour the filter is black at alpha 0.25.
		/// </summary>
		public stFilterInfo( bool on_filter )
		{
			m_on_filter		= on_filter;
			m_filter_color	= new Color( 0.0f, 0.0f, 0.0f, 0.25f );
		}

		public stFilterInfo( Color filter_color, bool on_filter )
		{
			m_on_filter		= on_filter;
			m_filter_color	= filter_color;
		}

		public bool GetUseFilter()
		{
			return( m_on_filter );
		}

		public Color GetFilterColor()
		{
			return( m_filter_color );
		}

		/// <summary>
		/// Clearing does nothing, so the filter settings remain until the next Show overwrites
		/// them.
		/// </summary>
		public void Clear()
		{
		}
	}

	public struct stArrowInfo
	{
		private eArrowIconType	m_icon_type;	// 矢印アイコンの表示
		private bool			m_on_arrow;		// 矢印を使用するか
		private Vector3			m_pos;			// 矢印の座標
		private Vector3			m_angle;		// 矢印の角度


		/// <summary>
		/// Same as the state Clear produces: default icon, zero position and zero angle.
		/// </summary>
		public stArrowInfo( bool on_arrow )
		{
			m_on_arrow	= on_arrow;
			m_icon_type	= eArrowIconType.Default;
			m_pos		= Vector3.zero;
			m_angle		= Vector3.zero;
		}

		public stArrowInfo( bool on_arrow, eArrowIconType type, Vector3 pos, Vector3 angle )
		{
			m_icon_type	= type;
			m_on_arrow	= on_arrow;
			m_pos		= pos;
			m_angle		= angle;
		}

		public eArrowIconType GetIconType()
		{
			return( m_icon_type );
		}

		public bool GetUseArrow()
		{
			return( m_on_arrow );
		}

		public Vector3 GetLocalPosition()
		{
			return( m_pos );
		}

		/// <summary>
		/// The navigator applies this as the arrow's rotation and also passes its z value to the
		/// arrow animation's SetDirect.
		/// </summary>
		public Vector3 GetLocalEulerAngle()
		{
			return( m_angle );
		}


		public void Clear()
		{
			m_on_arrow	= false;
			m_icon_type	= eArrowIconType.Default;
			m_pos		= Vector3.zero;
			m_angle		= Vector3.zero;
		}
	}

	/// <summary>
	/// These are set once by CreateInstance and kept afterwards. The loaded object is marked to
	/// survive scene loads, so they stay valid across scenes.
	/// </summary>
	private static AppModuleNavi	m_instace		= null;	// インスタンス
	private static GameObject		m_root_object	= null;	// ルートオブジェクト

	/// <summary>
	/// 終了時のコールバック
	/// </summary>
	public delegate void OnEndCallBack();

	// -------------------------------------------------------

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// インスタンス生成
	/// </summary>
	private static void CreateInstance()
	{
		if( m_instace == null )
		{
			GameObject resource = aeResource.Load<GameObject>( "Prefabs/UI/NaviRoot", true );

			// Takes the first AppModuleNavi on the loaded object, so the prefab must carry one.
			m_instace = aeGameObject.GetComponents<AppModuleNavi>( resource )[ 0 ];
			aeGameObject.DontDeleteOnLoad( resource );
			aeGameObject.SetName( resource, "NaviRoot" );
			aeGameObject.SetActive( resource, true );

			if( m_root_object == null )
			{
				// The nearest parent aeUIRootComponent becomes the root that IsShow checks and
				// that the navigator activates and hides.
				m_root_object = aeGameObject.GetParentComponent<aeUIRootComponent>( resource ).gameObject;
			}
		}
	}

	/// <summary>
	/// 表示
	/// </summary>
	/// <param name="navi"></param>
	/// <param name="filter"></param>
	public static void Show( AppModuleNavi.stNaviInfo navi, AppModuleNavi.stFilterInfo filter, OnEndCallBack callback )
	{
		CreateInstance();

		// 表示
		m_instace.NAVI.CreateInstance( m_root_object );
		// The navigator shows the first text entry, advances on each tap-up and, after the last
		// entry, closes and invokes the callback.
		m_instace.NAVI.Show( navi, filter, callback );
	}

	/// <summary>
	/// 常に表示
	/// </summary>
	/// <param name="navi"></param>
	/// <param name="filter"></param>
	/// <param name="arrow"></param>
	public static void ShowStayNavi( AppModuleNavi.stNaviInfo navi, AppModuleNavi.stFilterInfo filter, AppModuleNavi.stArrowInfo arrow )
	{
		CreateInstance();

		// On its first call NAVI.CreateInstance records the message area's default position, which
		// InitMessageArea mirrors, so it must run before the show call.
		m_instace.NAVI.CreateInstance( m_root_object );

		// 常に表示設定で表示
		m_instace.NAVI.ShowStayNavi( navi, filter, arrow );
	}

	/// <summary>
	/// Shows only the filter and the arrow, with the character hidden and no callback.
	/// </summary>
	public static void ShowStayArrow( AppModuleNavi.stFilterInfo filter, AppModuleNavi.stArrowInfo arrow )
	{
		CreateInstance();

		m_instace.NAVI.CreateInstance( m_root_object );

		// 常に表示設定で表示
		m_instace.NAVI.ShowStayArrow( filter, arrow );
	}

	/// <summary>
	/// 常に表示を終了させる
	/// </summary>
	public static void HideStayNavi()
	{
		// Runs the navigator's Close, which hides the root. A callback set by Show is invoked here
		// if that show was still open.
		m_instace.NAVI.HideStayNavi();
	}

	public static void HideStayArrow()
	{
		// Uses the same close path as HideStayNavi.
		m_instace.NAVI.HideStayNavi();
	}

	/// <summary>
	/// ナビが表示されているか
	/// </summary>
	/// <returns></returns>
	public static bool IsShow()
	{
		// Returns false until the first Show creates the root.
		if( m_root_object == null )
		{
			return( false );
		}

		return( aeGameObject.IsActive( m_root_object ) );
	}

	/// <summary>
	/// ナビの座標位置を決定する
	/// </summary>
	/// <returns></returns>
	public static Vector3 GetGlobalMenuChrButtonArrowPos()
	{
		Vector3 arrow_pos = new Vector3( 80.0f, -730.0f, 0.0f );

		// If either PvP flag is enabled, the second position is returned instead of the first.
		if( AppApplicationManager.GetServiceAvailable().IsPvpEnable() || AppApplicationManager.GetServiceAvailable().IsPvpPieceEnable() )
		{
			arrow_pos = new Vector3( 120.0f, -600.0f, 0.0f );
		}

		return( arrow_pos );
	}
}
