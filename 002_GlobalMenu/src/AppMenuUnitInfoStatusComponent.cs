using UnityEngine;

/// <summary>
/// UI:ユニット情報:「ステータス」コンポーネント.
/// </summary>
public class AppMenuUnitInfoStatusComponent : MonoBehaviour
{
	/// <summary>
	/// 初期化設定情報.
	/// </summary>
	public struct sSettingInfo
	{
		/// <summary>
		/// ユニット用ユーザーデータ.
		/// </summary>
		public AppUnitUserData unitData;

		/// <summary>
		/// コピー.
		/// </summary>
		public void Set( sSettingInfo info )
		{
			this.unitData = info.unitData;
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear()
		{
			this.unitData = null;
		}
	}

#pragma warning disable 0649
	/// <summary>
	/// 調理力表示GameObject.
	/// </summary>
	[SerializeField]
	private aeNGUILabelExtend m_cookingObj;

	/// <summary>
	/// LV表示GameObject.
	/// </summary>
	[SerializeField]
	private aeNGUILabelExtend m_levelObj;

	/// <summary>
	/// 好み表示アイコン配列.
	/// </summary>
	[SerializeField]
	private aeNGUISpriteExtend[] m_favoriteObj;
#pragma warning restore 0649

	/// <summary>
	/// 初期化設定情報.
	/// </summary>
	private sSettingInfo m_settingInfo;

	/* Initialize */
	void Start()
	{
		return;
	}
	
	/* Update */
	void Update()
	{
		return;
	}
	
	///<summary>
	///更新リクエスト
	///</summary>
	void UpdateRequest()
	{
		return;
	}
	
	/// <summary>
	/// 新規作成.
	/// </summary>
	public bool InitItem( sSettingInfo info )
	{
		/* 初期化設定情報を設定 */
		m_settingInfo.Clear();
		m_settingInfo.Set( info );
		
		InitCooking();
		
		InitLevel();
		
		InitFavorite();
		
		return true;
	}
	
	/// <summary>
	/// 調理力表示初期化.
	/// </summary>
	private void InitCooking()
	{
		if (null == this.m_cookingObj)
		{
			return;
		}
		
		// The label is resized to its new text before it is shown.
		this.m_cookingObj.text = m_settingInfo.unitData.GetAtk().ToString();
		
		this.m_cookingObj.SetDimensions();
		
		this.m_cookingObj.gameObject.SetActive( true );
		
		return;
	}
	
	/// <summary>
	/// LV表示初期化.
	/// </summary>
	private void InitLevel()
	{
		if (null == this.m_levelObj)
		{
			return;
		}
		
		this.m_levelObj.text = m_settingInfo.unitData.GetLevel().ToString();
		
		this.m_levelObj.SetDimensions();
		
		this.m_levelObj.gameObject.SetActive( true );
		
		return;
	}
	
	/// <summary>
	/// 好み表示初期化.
	/// </summary>
	private bool InitFavorite()
	{
		if (null == this.m_favoriteObj)
		{
			return false;
		}

		//表示更新
		AppModuleUnitHelper.SetFoodIcon(this.m_favoriteObj, m_settingInfo.unitData.GetMasterData());
		
		return true;
	}
}
