using UnityEngine;

/// <summary>
/// ナビゲーターコンポーネント
/// </summary>
public class AppNavigatorComponent : aeMonoBehaviourBase
{
	/// <summary>
	/// ステータス
	/// </summary>
	public enum eState
	{
		/// <summary>
		/// 非表示
		/// </summary>
		Hide,

		/// <summary>
		/// 表示
		/// </summary>
		Show,

		/// <summary>
		/// 常に表示
		/// </summary>
		Stay,

		/// <summary>
		/// 矢印のみ
		/// </summary>
		ArrowOnly,

		/// <summary>
		/// 終了
		/// </summary>
		End,
	}

	/// <summary>
	/// ナビキャラ
	/// </summary>
	[SerializeField] private aeNGUISpriteExtend NAVI_CHARA = null;

	/// <summary>
	/// メッセージエリア
	/// </summary>
	[SerializeField] private aeNGUISpriteExtend MESSAGE_AREA = null;

	/// <summary>
	/// メッセージテキスト
	/// </summary>
	[SerializeField] private aeNGUILabelExtend NAVI_TEXT = null;

	/// <summary>
	/// 矢印アニメーター
	/// </summary>
	[SerializeField] private aeAnimationEngine.ae2DAnimatorComponent ARROW = null;

	/// <summary>
	/// フィルター
	/// </summary>
	[SerializeField] private GameObject FILTER = null;


	// ローカルの処理


	private GameObject						m_root_object;			// ルートオブジェクト
	/// <summary>
	/// Captured once on first CreateInstance; InitMessageArea mirrors from this value, not the
	/// current position.
	/// </summary>
	private Vector3							m_default_pos;			// メッセージエリアのデフォルト座標
	private eState							m_state	= eState.Hide;	// ステート
	private AppModuleNavi.stNaviInfo		m_navi_info;			// ナビ情報
	private AppModuleNavi.stFilterInfo		m_filter_info;			// フィルター情報
	private AppModuleNavi.stArrowInfo		m_arrow_info;			// 矢印情報
	private AppModuleNavi.OnEndCallBack		m_callback;				// 終了を伝えるコールバック
	private int m_text_index;       // 現在表示しているメッセージのインデックス

	// -----------------------------------------------------

	private GameObject GetRootObject()
	{
		return ( aeGameObject.GetParentComponent<aeUIRootComponent>( GetGameObject() ).gameObject );
	}

	public void CreateInstance( GameObject obj )
	{
		// Only the first call records the root and default position, so repeated shows do not
		// drift the message area.
		if( m_root_object == null )
		{
			// 親オブジェクトを保持しておく
			m_root_object	= obj;

			// 初期座標を保持
			m_default_pos	= aeGameObject.GetLocalPosition( MESSAGE_AREA.gameObject );
		}

		aeGameObject.SetActive( m_root_object, true );
		SetActive( true );
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		switch( m_state )
		{
			case eState.Show:
				// Each tap advances one page; after the last page the state becomes End and Close
				// runs on the next frame.
				if( AppInputHelper.IsTapUp( true ) )
				{
					m_text_index++;

					// メッセージ送り
					if( m_text_index < m_navi_info.GetNaviText().Length )
					{
						InitText();
					}
					// 表示終了
					else
					{
						m_state = eState.End;
					}
				}
				break;

			case eState.Stay:
				// The arrow animation is driven manually only in the stay state; in Show it does
				// not play.
				if( m_arrow_info.GetUseArrow() )
				{
					ARROW.Execution();
				}
				break;

			// 終了
			case eState.End:
				Close();
				break;
		}
	}

	/// <summary>
	/// 消す
	/// </summary>
	private void Close()
	{
		// ステータス更新
		m_state = eState.Hide;

		// 情報のクリア
		Reset();

		// 非アクティブ化
		SetActive( false );
		aeGameObject.SetActive( m_root_object, false );

		// Cleared before invoking; if the callback starts a new Show, that callback is kept.
		AppModuleNavi.OnEndCallBack callback = m_callback;
		m_callback = null;

		// コールバックを呼ぶ
		if( callback != null )
		{
			// The callback is invoked after the root is hidden, so it may show something new
			// straight away.
			callback();
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	private void Reset()
	{
		m_navi_info.Clear();
		m_filter_info.Clear();
		m_arrow_info.Clear();
		m_text_index = 0;
	}

	/// <summary>
	/// 表示
	/// </summary>
	/// <param name="navi_info"></param>
	/// <param name="filter_info"></param>
	public void Show( AppModuleNavi.stNaviInfo navi_info, AppModuleNavi.stFilterInfo filter_info, AppModuleNavi.OnEndCallBack callback )
	{
		m_state			= eState.Show;
		m_navi_info		= navi_info;
		m_filter_info	= filter_info;
		// Tap-through messages never show the arrow.
		m_arrow_info.Clear();
		m_callback		= callback;

		// Init order: filter, character, message side, first page text, then arrow; InitText needs
		// m_text_index reset to 0, which Close guarantees.
		InitFilter();
		InitNaviChara();
		InitMessageArea();
		InitText();
		InitArrow();

		// アクティブ化
		SetActive( true );
	}

	/// <summary>
	/// 常に表示
	/// </summary>
	/// <param name="navi_info"></param>
	/// <param name="filter_info"></param>
	public void ShowStayNavi( AppModuleNavi.stNaviInfo navi_info, AppModuleNavi.stFilterInfo filter_info, AppModuleNavi.stArrowInfo arrow_info )
	{
		m_state			= eState.Stay;
		m_navi_info		= navi_info;
		m_filter_info	= filter_info;
		m_arrow_info	= arrow_info;
		// Stay displays have no end callback; they only close through HideStayNavi.
		m_callback		= null;

		InitFilter();
		InitNaviChara();
		InitMessageArea();
		InitText();
		InitArrow();

		// アクティブ化
		SetActive( true );
	}

	/// <summary>
	/// 常に表示
	/// </summary>
	/// <param name="navi_info"></param>
	/// <param name="filter_info"></param>
	public void ShowStayArrow( AppModuleNavi.stFilterInfo filter_info, AppModuleNavi.stArrowInfo arrow_info )
	{
		m_state			= eState.Stay;
		// Empty info with null text; InitText is skipped here because it would index a null array.
		m_navi_info		= new AppModuleNavi.stNaviInfo();
		m_filter_info	= filter_info;
		m_arrow_info	= arrow_info;
		m_callback		= null;

		InitFilter();
		aeGameObject.SetActive( NAVI_CHARA.gameObject, false );
		InitArrow();

		SetActive( true );
	}

	/// <summary>
	/// 常に表示を終了させる
	/// </summary>
	public void HideStayNavi()
	{
		Close();
	}

	/// <summary>
	/// フィルター初期化
	/// </summary>
	public void InitFilter()
	{
		// The colour is written even when the filter is hidden, so the next enable shows the
		// current colour.
		aeGameObject.SetActive( FILTER, m_filter_info.GetUseFilter() );
		aeGameObject.GetComponent<aeNGUISpriteExtend>( FILTER ).color = m_filter_info.GetFilterColor();
	}

	/// <summary>
	/// ナビキャラ初期化
	/// </summary>
	public void InitNaviChara()
	{
		switch( m_navi_info.GetIconType() )
		{
			case AppModuleNavi.eNaviIconType.CharacterA:
				NAVI_CHARA.spriteName = "ch_nv";
				break;
			case AppModuleNavi.eNaviIconType.CharacterB:
				NAVI_CHARA.spriteName = "ch_nv2";
				break;
		}

		// 表示on
		aeGameObject.SetActive( NAVI_CHARA.gameObject, true );
		aeGameObject.SetLocalPosition( NAVI_CHARA.gameObject, m_navi_info.GetNaviPos() );
	}

	/// <summary>
	/// メッセージエリア初期化
	/// </summary>
	public void InitMessageArea()
	{
		Vector3 pos = m_default_pos;
		switch( m_navi_info.GetMessageType() )
		{
			// 左
			case AppModuleNavi.eNaviMessageType.Left:
				// Left case: X 330 becomes -330.
				pos = new Vector3( -pos.x, pos.y, pos.z );
				break;

			// 右
			case AppModuleNavi.eNaviMessageType.Right:
				break;
		}

		aeGameObject.SetLocalPosition( MESSAGE_AREA.gameObject, pos );

	}

	/// <summary>
	/// メッセージ初期化
	/// </summary>
	public void InitText()
	{
		NAVI_TEXT.text = m_navi_info.GetNaviText()[ m_text_index ];
	}

	/// <summary>
	/// 矢印初期化
	/// </summary>
	public void InitArrow()
	{
		if( m_arrow_info.GetUseArrow() )
		{
			aeGameObject.SetLocalEulerAngles( ARROW.GetGameObject(), m_arrow_info.GetLocalEulerAngle() );
			aeGameObject.SetLocalPosition( ARROW.GetGameObject(), m_arrow_info.GetLocalPosition() );
			aeGameObject.SetActive( ARROW.gameObject, true );

			ARROW.Play( "Idling" );
			// Samples frame 0 so the arrow shows its first pose right away instead of last frame's
			// state.
			ARROW.Sampling(0.0f );
			ARROW.GetComponent<aeAnimationEngine.ae2DAnimationComponent>().SetDirect( m_arrow_info.GetLocalEulerAngle().z );
		}
		else
		{
			aeGameObject.SetActive( ARROW.GetGameObject(), false );
		}
	}
}
