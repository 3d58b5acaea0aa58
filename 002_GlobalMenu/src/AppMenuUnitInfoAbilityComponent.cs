/*
 * Fills a unit's special-ability panel from its user data and handles button registration for the
 * ability icons. InitItem copies the settings. When the unit has ability slots, it shows the icon
 * parent and lets InitAbilityIcon set up every serialized icon. When it has none, it hides the
 * parent and shows the "none" object instead. RegistButtonEvent and DeleteButtonEvent add and
 * remove each icon in the deck-edit unit button group, separately from InitItem, so callers decide
 * when the icons become clickable.
 */
using UnityEngine;

/// <summary>
/// UI:ユニット情報:「特殊能力」コンポーネント.
/// </summary>
public class AppMenuUnitInfoAbilityComponent : aeMonoBehaviourBase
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
		/// イベントコンテナーGameObject.
		/// </summary>
		public GameObject[] iconObj;
		
		/// <summary>
		/// ボタングループ優先度.
		/// </summary>
		public int btnGpPrio;

		/// <summary>
		/// ボタン優先度.
		/// </summary>
		public int btnPrio;

		/// <summary>
		/// 最大ボタン状態数.
		/// </summary>
		public int btnStateMax;

		/// <summary>
		/// コピー.
		/// </summary>
		public void Set( sSettingInfo info )
		{
			this.unitData = info.unitData;
			this.iconObj = info.iconObj;
			this.btnGpPrio = info.btnGpPrio;
			this.btnPrio = info.btnPrio;
			this.btnStateMax = info.btnStateMax;
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear()
		{
			this.unitData = null;
			this.btnGpPrio = 0;
			this.btnPrio = 0;
			// Clear leaves iconObj as it was; InitItem calls Set right after, which overwrites
			// every field, so nothing stale survives that sequence.
			this.btnStateMax = 0;
		}
	}

#pragma warning disable 0649
	[SerializeField]
	/// <summary>
	/// スキルパネル.
	/// </summary>
	private GameObject m_abilityParent;
	[SerializeField]
	/// <summary>
	/// アビリティアイコン.
	/// </summary>
	private AppMenuAbilityIcon[] m_abilityIcon;
	[SerializeField]
	/// <summary>
	/// 「なし」GameObject.
	/// </summary>
	private GameObject m_abilityNothing;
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
		// When GetAbilityNumMax is 0, InitAbilityIcon is skipped, so the icons keep whatever they
		// showed before; they are hidden together with their parent.
		m_settingInfo.Set( info );
		
		/* 特技数判定 */
		if( m_settingInfo.unitData.GetAbilityNumMax() != 0 )
		{
			/* アイコン初期化 */
			InitAbilityIcon();
			/* 場所を表示する */
			this.m_abilityParent.SetActive( true );
			/* 「なし」を非表示にする */
			this.m_abilityNothing.SetActive( false );
		}
		else
		{
			/* 場所を非表示にする */
			this.m_abilityParent.SetActive( false );
			/* 「なし」を表示する */
			this.m_abilityNothing.SetActive( true );
		}

		return true;
	}

	/// <summary>
	/// アビリティアイコン初期化.
	/// </summary>
	bool InitAbilityIcon()
	{
		// Each icon slot falls into one of three cases. Example: with 5 icons, GetAbilityNumMax 3
		// and two set abilities, slots 0 and 1 show their ability, slot 2 is an empty unlocked
		// slot, and slots 3 and 4 are locked.
		for (int iconCnt = 0; iconCnt < this.m_abilityIcon.Length; ++iconCnt)
		{
			/* 特技数を超えていない */
			if (m_settingInfo.unitData.GetAbilityNumMax() > iconCnt)
			{
				/* 開放済み */
				if ((null != m_settingInfo.unitData.GetSetAbilityList()) &&
				    (m_settingInfo.unitData.GetSetAbilityList().Count > iconCnt))
				{
					/* 開放済み */
					/* アビリティアイコン情報を取得 */
					AppMenuAbilityIcon.sSettingInfo sInfo = new AppMenuAbilityIcon.sSettingInfo();
					// iconObj is optional and may be shorter than the icon array; icons without a
					// matching entry get null.
					if (null != this.m_settingInfo.iconObj &&
					    this.m_settingInfo.iconObj.Length > iconCnt)
					{
						sInfo.iconObj = this.m_settingInfo.iconObj[ iconCnt ];
					}
					else
					{
						sInfo.iconObj = null;
					}
					AppSetAbilityUserData saud = m_settingInfo.unitData.GetSetAbilityList()[iconCnt];
					sInfo.abilityData = saud.GetRefAbility();
					sInfo.isLock = false;
					this.m_abilityIcon[iconCnt].InitItem( sInfo );
				}
				else
				{
					/* 未開放 */
					/* アビリティアイコン情報を取得 */
					AppMenuAbilityIcon.sSettingInfo sInfo = new AppMenuAbilityIcon.sSettingInfo();
					sInfo.iconObj = null;
					sInfo.abilityData = null;
					sInfo.isLock = false;
					this.m_abilityIcon[iconCnt].InitItem( sInfo );
				}
			}
			else
			{
				/* 特技数を超えている */
				/* アビリティアイコン情報を取得 */
				AppMenuAbilityIcon.sSettingInfo sInfo = new AppMenuAbilityIcon.sSettingInfo();
				sInfo.iconObj = null;
				sInfo.abilityData = null;
				sInfo.isLock = true;
				this.m_abilityIcon[iconCnt].InitItem( sInfo );
			}
		}
		return true;
	}

	/// <summary>
	/// ボタンイベント登録.
	/// </summary>
	public bool RegistButtonEvent( int baseBtnPri )
	{
		for (int i = 0; i < this.m_abilityIcon.Length; i++)
		{
			// The check makes repeated calls harmless. Slot i gets priority baseBtnPri + i, so a
			// base of 100 gives 100 to 104 for five icons. The group is always DeckEditUnit, not
			// btnGpPrio from the settings.
			if (false == AppButtonEventManager.Instance().IsRegistButton( (int)AppBtnEventGpPri.ePri.DeckEditUnit, this.m_abilityIcon[i].gameObject ))
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditUnit, ( baseBtnPri + i ), this.m_abilityIcon[i].gameObject );
			}
		}
		return true;
	}
	
	/// <summary>
	/// ボタンイベント削除.
	/// </summary>
	public bool DeleteButtonEvent()
	{
		for (int i = 0; i < this.m_abilityIcon.Length; i++)
		{
			// Only icons still registered in the DeckEditUnit group are removed, so a second call,
			// or a call before registering, removes nothing more.
			if (true == AppButtonEventManager.Instance().IsRegistButton( (int)AppBtnEventGpPri.ePri.DeckEditUnit,  this.m_abilityIcon[i].gameObject ))
			{
				AppButtonEventManager.Instance().DeleteButton( (int)AppBtnEventGpPri.ePri.DeckEditUnit, this.m_abilityIcon[i].gameObject );
			}
		}
		return true;
	}

	/// <summary>
	/// 決定ボタンクリック.
	/// </summary>
	void OnClickBtn( AppAbilityUserData info, AppMenuAbilityIcon icon )
	{
		return;
	}
}
