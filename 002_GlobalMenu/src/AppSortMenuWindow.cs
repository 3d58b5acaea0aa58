/*
 * Wraps a sort window prefab and its component. Initialize loads the prefab once and reuses it on
 * later calls, then passes the icon list and size from the settings to the component at unit
 * scale. Show and Hide attach or detach the object as a popup panel on the global menu before
 * showing or hiding the component. Until Initialize has found the component, Show and Hide do
 * nothing and IsShow and IsWindowObject return false. Release releases the component, destroys the
 * object and clears both fields.
 */
using UnityEngine;
using GlobalMenu;

/// <summary>
/// ソートウィンドウ.
/// </summary>
public class AppSortMenuWindow : BehaviourAppBase
{
	// ---------------------------------------------.
	// 構造体.
	// ---------------------------------------------.
	/// <summary>
	/// セッティング情報.
	/// </summary>
	public struct sSettingInfo
	{
		public GameObject[]	iconList;
		public Vector2		iconSize;

		public void Set( sSettingInfo info )
		{
			iconList = info.iconList;
			iconSize = info.iconSize;
		}
	}

	// セッティング情報.
	private sSettingInfo		m_settingInfo;

	// ソートウィンドウのオブジェクト.
	private GameObject			m_sortWinObj;
	// ソートウィンドウのコンポーネント.
	private AppSortMenuWinComponent		m_sortWinCom;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppSortMenuWindow() : base()
	{

	}

	/// <summary>
	/// 解放.
	/// </summary>
	public void Release()
	{

		// The component is released before its object is destroyed, and both fields are set to
		// null so a second Release call does nothing.
		if( m_sortWinCom != null )
		{
			m_sortWinCom.Release();
			m_sortWinCom = null;
		}

		if( m_sortWinObj != null )
		{
			Object.Destroy( m_sortWinObj );
			m_sortWinObj = null;
		}
	}

	/// <summary>
	/// ソートウィンドウ生成.
	/// </summary>
	public bool Initialize( sSettingInfo info )
	{
		m_settingInfo.Set( info );

		// ソートウィンドウ生成.
		if( m_sortWinObj == null )
		{
			m_sortWinObj = aeResource.Load<GameObject>( "Prefabs/Menu/SortMenu/SortWindow", true );
			if( m_sortWinObj == null )
			{
				return false;
			}
			m_sortWinCom = m_sortWinObj.GetComponent<AppSortMenuWinComponent>();
			if( m_sortWinCom == null )
			{
				return false;
			}
		}

		// The component settings are rebuilt on every call, so calling Initialize again with new
		// icons refreshes an existing window without loading it again.
		AppSortMenuWinComponent.sSettingInfo	sortInfo = new AppSortMenuWinComponent.sSettingInfo();
		sortInfo.list = m_settingInfo.iconList;
		sortInfo.iconSize = m_settingInfo.iconSize;
		sortInfo.scale.Set( 1.0f, 1.0f );
		if( !m_sortWinCom.Initialize( sortInfo ) )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// ウィンドウ表示.
	/// </summary>
	public void Show()
	{
		if( m_sortWinCom == null ){ return; }

		AppGlobalMenu.Instance().AttachPopupPanel( m_sortWinObj, false, true, true );

		m_sortWinCom.Show();
	}

	/// <summary>
	/// ウィンドウの非表示.
	/// </summary>
	public void Hide()
	{
		if( m_sortWinCom == null ){ return; }

		AppGlobalMenu.Instance().DetachPopupPanel( m_sortWinObj, null, true );

		m_sortWinCom.Hide();
	}

	/// <summary>
	/// ウィンドウの表示中か調べる.
	/// </summary>
	public bool IsShow()
	{
		if( m_sortWinCom == null ){ return false; }

		return m_sortWinCom.IsActiveWin();
	}

	/// <summary>
	/// ウィンドウのオブジェクトか.
	/// </summary>
	public bool IsWindowObject( GameObject obj )
	{
		if( m_sortWinCom == null ){ return false; }
		if( obj == null ){ return false; }

		return m_sortWinCom.IsWindowObject( obj );
	}
}
