/*
 * Sizes the sort window frame around its buttons. Initialize lays the buttons out through
 * AppMenuIconRect, grows the header, frame and collider to fit, and leaves the window hidden until
 * Show. Show and Hide only toggle the root panel, and IsWindowObject tells whether a hit object is
 * the frame sprite.
 */
using System;
using UnityEngine;

// ソートウィンドウコンポーネントクラス
public class AppSortMenuWinComponent : aeMonoBehaviourBaseExtend {

	// ルートパネルオブジェクト
	[SerializeField]
	GameObject m_rootPanelObj			= null;
	
	// ボタンパネルオブジェクト
	[SerializeField]
	GameObject m_btnPanelObj			= null;
	
	// アイコン設定クラス
	[SerializeField]
	AppMenuIconRect m_iconRectCom		= null;
	
	// フィルターウインドウパネルオブジェクト
	[SerializeField]
	GameObject	m_winPanelObj			= null;

	// ウインドウ中央オブジェクト
	[SerializeField]
	aeNGUISpriteExtend	m_winCenterObj	= null;

	// ウインドウヘッダーパネルオブジェクト
	[SerializeField]
	UIPanel	m_headerPanel				= null;

	// ボタンのオブジェクト間隔
	public Vector2	m_buttonSpace		= Vector2.zero;

	// 初期化情報
	sSettingInfo m_settingInfo;

	/// <summary>
	/// 初期化情報
	/// </summary>
	public struct sSettingInfo
	{
		//! ボタンオブジェクト配列
		public GameObject[]		list;
		//! ボタン一辺の大きさ
		public Vector2			iconSize;
		//! 大きさの比
		public Vector2			scale;

		/// <summary>
		/// Copies references, so the button array stays shared with the caller.
		/// </summary>
		public void Set( sSettingInfo info ){
			list		= info.list;
			iconSize	= info.iconSize;
			scale		= info.scale;
		}
	}

	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public AppSortMenuWinComponent(){
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void Release(){
	}


	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns> 成功失敗 </returns>
	public bool Initialize( sSettingInfo info ){
		// Every serialized part must be assigned; a missing one fails before any layout.
		if ( m_rootPanelObj == null ){
			return	false;
		}

		if ( m_btnPanelObj == null ){
			return	false;
		}

		if ( m_iconRectCom == null ){
			return	false;
		}
		
		if ( m_winPanelObj == null ){
			return	false;
		}
		
		if ( m_winCenterObj == null ){
			return	false;
		}
		
		if ( m_headerPanel == null ){
			return	false;
		}

		m_settingInfo.Set( info );
		// An empty button list succeeds without layout and without hiding the root.
		if ( m_settingInfo.list.Length == 0 ){
			return	true;
		}

		m_iconRectCom.m_iconSize = m_settingInfo.iconSize;

		// 枠表示用のボタン配置
		if ( m_iconRectCom.SetIconRectPosition( m_settingInfo.list, m_btnPanelObj.transform, m_settingInfo.scale, m_buttonSpace ) == false ){
			return	false;
		}

		Vector2 size = m_iconRectCom.m_panelSize;
		// Total height is the laid-out button area plus the header clip height, baseClipRegion.w.
		size.y += m_headerPanel.baseClipRegion.w;

		// ヘッダー部分の大きさを設定
		Vector3 pos = m_headerPanel.transform.localPosition;
		// The header sits at half the total height: 300 of buttons plus a 60 header gives 360, so
		// y is 180.
		pos.y = size.y * 0.5f;
		m_headerPanel.transform.localPosition = pos;

		// 枠部分の大きさを設定
		m_winCenterObj.height = (int)(size.y + m_winCenterObj.border.y + m_winCenterObj.border.w);

		// ウインドウを設定
		pos = m_winPanelObj.transform.localPosition;
		// The frame above is the total plus its bottom and top borders (border.y, border.w), e.g.
		// 360 + 20 + 20 = 400; the window then moves up by half the header, 30 for a 60 header.
		pos.y = m_headerPanel.baseClipRegion.w * 0.5f;
		m_winPanelObj.transform.localPosition = pos;

		// コライダーの大きさ設定
		BoxCollider boxCol = m_winCenterObj.gameObject.GetComponent<BoxCollider>();
		if ( boxCol == null ){
			return	false;
		}
		pos = boxCol.size;
		// The collider height follows the frame, so touches anywhere on it hit the frame object.
		pos.y = m_winCenterObj.height;
		boxCol.size = pos;

		// 非表示に設定
		m_rootPanelObj.SetActive( false );

		return	true;
	}

	/// <summary>
	/// 表示設定
	/// </summary>
	public	void	Show(){
		if ( m_rootPanelObj == null ){
			return;
		}

		m_rootPanelObj.SetActive( true );
	}

	/// <summary>
	/// 非表示設定
	/// </summary>
	public	void	Hide(){
		if ( m_rootPanelObj == null ){
			return;
		}

		m_rootPanelObj.SetActive( false );
	}
	
	/// <summary>
	/// アクティブしているか
	/// </summary>
	/// <returns>アクティブかどうか</returns>
	public	bool	IsActiveWin(){
		// Reports the root's own active flag, regardless of its parents.
		return	m_rootPanelObj.activeSelf;
	}

	/// <summary>
	/// オブジェクトがウインドウの枠かどうかを判断
	/// </summary>
	/// <param name="obj">判断したいオブジェクト</param>
	/// <returns>渡されたオブジェクトがウインドウの枠に相当するか</returns>
	public	bool	IsWindowObject( GameObject obj ){
		if ( obj == null ){
			return	false;
		}

		// Only the frame sprite's object counts; buttons and header do not.
		if ( m_winCenterObj != null && m_winCenterObj.gameObject == obj ){
			return	true;
		}

		return	false;
	}

	/// <summary>
	/// 更新
	/// </summary>
	void	Update () {
	}
}
