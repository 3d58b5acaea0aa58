using UnityEngine;

namespace GlobalMenu {

/// <summary>
/// バックボタンクラス
/// </summary>
public class AppGlobalMenuBackBtn : BehaviourAppBase
{	
	/// <summary>
	/// ステータスID
	/// </summary>
	private enum eStatusID
	{
		Invalid = 0,	// 無効
		Active,			// アクティブ
	}

	/// <summary>
	/// 情報構造体
	/// </summary>
	public struct sSettingInfo
	{
		public Camera cam;				// カメラ
		public GameObject rootPanel;	// ルートパネル
		public AppGlobalMenuBtnFactory factory;
		
		/// <summary>
		/// 設定
		/// </summary>
		/// <param name="info"></param>
        public void Set( AppGlobalMenuBackBtn.sSettingInfo info )
		{
			cam = info.cam;
			rootPanel = info.rootPanel;
			factory = info.factory;
		}
		
		/// <summary>
		/// クリア
		/// </summary>
		public void Clear()
		{
			cam = null;
			rootPanel = null;
			factory = null;
		}
	}

	bool m_isInitialized = false;         // 初期化フラグ
	private sSettingInfo m_setting;
	
	// コンストラクタ
    public AppGlobalMenuBackBtn() { }
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="info">設定情報</param>
	public bool Initialize( sSettingInfo info )
	{
		// All three references are required; a missing one throws rather than returning false, so
		// callers never see a false result here.
		if( info.cam == null || info.rootPanel == null || info.factory == null )
		{
			throw new System.ApplicationException();
		}

		m_setting.Set( info );
		// Registration always starts in the ShowMainBtn position; move it afterwards with
		// SetDispPosition.
		if( m_setting.factory.RegistBackButton( eBackBtnPosType.ShowMainBtn ) == false )
		{
			throw new System.ApplicationException();
		}

		// Set only after registration succeeds, so Show and Hide stay no-ops if Initialize threw.
		m_isInitialized = true;
        
		// ボタン状態をセット.
		SetRno( (int)eStatusID.Active );

		return true;
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void Release()
	{
		m_isInitialized = false;

		// Clearing drops the factory reference, so SetDispPosition and GetBackButtonObj must not
		// be called after Release; unlike Show and Hide they do not check the flag.
		m_setting.Clear();
		
		// ボタン状態をセット.
		SetRno( (int)eStatusID.Invalid );
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		if( m_isInitialized == false )
		{
			return;
		}
	}

	/// <summary>
	/// 表示
	/// </summary>
	/// <returns>成否</returns>
	public bool Show()
	{
		if( m_isInitialized == false )
		{
			return false;
		}
		
		m_setting.factory.ShowBackButton();
		return true;
	}

	/// <summary>
	/// 非表示
	/// </summary>
	/// <returns>成否</returns>
	public bool Hide()
	{
		if( m_isInitialized == false )
		{
			return false;
		}

		m_setting.factory.HideBackButton();

		return true;
	}

	/// <summary>
	/// バトンアイコンの位置
	/// </summary>
	public void SetDispPosition( eBackBtnPosType type )
	{
		// No initialization check here; before Initialize the factory is null.
		m_setting.factory.SetBackButtonPos( type );
	}

	/// <summary>
	/// バックボタンのGameObjectを取得
	/// </summary>
	/// <returns></returns>
	public GameObject GetBackButtonObj()
	{
		return m_setting.factory.GetBackButtonParam().GetBtnObj();
	}
}

}
