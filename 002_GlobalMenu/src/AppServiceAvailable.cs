/// <summary>
/// サービス可否チェック.
/// </summary>
public class AppServiceAvailable : aeBase
{
	/// <summary>
	/// メンテナンスタイトル.
	/// </summary>
	private string	m_maintenance_title;
	/// <summary>
	/// メンテナンスメッセージ.
	/// </summary>
	private string	m_maintenance_message;
	/// <summary>
	/// ダイヤ購入可否.
	/// </summary>
	private bool	m_buy_diamond_enable;
	/// <summary>
	/// ダイヤ消費可否.
	/// </summary>
	private bool	m_use_diamond_enable;
	/// <summary>
	/// PVP可否.
	/// </summary>
	private bool	m_pvp_enable;
	/// <summary>
	/// PVPピース可否.
	/// </summary>
	private bool	m_pvp_piece_enable;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppServiceAvailable()
	{
		// 初期化.
		InnerClear();
	}
	
	/// <summary>
	/// 開放.
	/// </summary>
	public override void Dispose()
	{
		// 初期化.
		InnerClear();
		
		// 親の開放処理.
		base.Dispose();
	}
	
	/// <summary>
	/// 内部クリア.
	/// </summary>
	private void InnerClear()
	{
		// Both maintenance texts default to empty strings, not null.
		m_maintenance_title	= string.Empty;
		m_maintenance_message	= string.Empty;
		
		// Every service defaults to enabled, and Dispose also resets to these values.
		m_buy_diamond_enable	= true;
		m_use_diamond_enable	= true;
		m_pvp_enable			= true;
		m_pvp_piece_enable		= true;
		
	}
	
	/// <summary>
	/// メンテナンスタイトルを設定する.
	/// </summary>
	/// <param name="maintenance_title"> メンテナンスタイトル </param>
	public void SetMaintenanceTitle(string maintenance_title)
	{
		m_maintenance_title = maintenance_title;
	}
	
	/// <summary>
	/// メンテナンスタイトルを取得する.
	/// </summary>
	/// <returns> メンテナンスタイトル </returns>
	public string GetMaintenanceTitle()
	{
		return m_maintenance_title;
	}	
	
	/// <summary>
	/// メンテナンスメッセージを設定する.
	/// </summary>
	/// <param name="maintenance_message"> メンテナンスメッセージ </param>
	public void SetMaintenanceMessage(string maintenance_message)
	{
		m_maintenance_message = maintenance_message;
	}
	
	/// <summary>
	/// メンテナンスメッセージを取得する.
	/// </summary>
	/// <returns> メンテナンスメッセージ </returns>
	public string GetMaintenanceMessage()
	{
		return m_maintenance_message;
	}
	
	/// <summary>
	/// ダイヤ購入可否を設定する.
	/// </summary>
	/// <param name="buy_diamond_enable"> ダイヤ購入可否. </param>
	public void SetBuyDiamondEnable(bool buy_diamond_enable)
	{
		m_buy_diamond_enable = buy_diamond_enable;
	}
	
	/// <summary>
	/// ダイヤ購入可否を取得する.
	/// </summary>
	/// <returns> ダイヤ購入可否.. </returns>
	public bool IsBuyDiamondEnable()
	{
		return m_buy_diamond_enable;
	}
	
	/// <summary>
	/// ダイヤ利用可否を設定する.
	/// </summary>
	/// <param name="use_diamond_enable"> ダイヤ消費可否.. </param>
	public void SetUseDiamondEnable(bool use_diamond_enable)
	{
		m_use_diamond_enable = use_diamond_enable;
	}
	
	/// <summary>
	/// ダイヤ利用可否.
	/// </summary>
	/// <returns> ダイヤ消費可否.. </returns>
	public bool IsUseDiamondEnable()
	{
		return m_use_diamond_enable;
	}
	
	/// <summary>
	/// PVP可否を設定する.
	/// </summary>
	/// <param name="pvp_enable"> PVP可否. </param>
	public void SetPvpEnable(bool pvp_enable)
	{
		m_pvp_enable = pvp_enable;
	}
	
	/// <summary>
	/// PVP可否を取得する.
	/// </summary>
	/// <returns> PVP可否. </returns>
	public bool IsPvpEnable()
	{
		return m_pvp_enable;
	}
	
	/// <summary>
	/// PVPピース可否を設定する.
	/// </summary>
	/// <param name="pvp_piece_enable"> PVPピース可否. </param>
	public void SetPvpPieceEnable(bool pvp_piece_enable)
	{
		m_pvp_piece_enable = pvp_piece_enable;
	}
	
	/// <summary>
	/// PVPピース可否を取得する.
	/// </summary>
	/// <returns> PVPピース可否. </returns>
	public bool IsPvpPieceEnable()
	{
		return m_pvp_piece_enable;
	}
}
