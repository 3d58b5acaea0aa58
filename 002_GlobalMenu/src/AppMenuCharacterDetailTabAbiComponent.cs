/*
 * Builds and runs the ability tab of the character detail screen. Initialize stores the setting
 * info, then sets up the ability-combination message, places one icon per ability slot and
 * registers the buttons with the shared button event manager, in that order. Registration only
 * covers icons that already exist and are active. Taps on the base panel, the message or an active
 * icon call onSelPanel, except in Battle mode. Long taps on an icon pass that icon's setting info
 * to onSelAbiLTap. Release removes the button group and destroys the icon objects.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラ詳細「特性」タブのコンポーネントクラスです.
/// </summary>
public class AppMenuCharacterDetailTabAbiComponent : AppMonoBehaviourBaseMenuBaseExtend 
{
	#region Enum
	
	/// <summary>
	/// Button ids within the group. Each icon gets AbiIconTop plus its slot index, so slot 3 gets
	/// id 5.
	/// </summary>
	private enum eButtonID
	{
		DetailTabAbiBtn = 0,
		DetailTabAbiMesBtn = 1,
		AbiIconTop,
	}

	#endregion
	#region Sub Class

	/// <summary>
	/// Everything Initialize needs: the unit whose abilities are shown, the ability list that
	/// supplies icon assets by ability id, the screen mode, and both callbacks.
	/// </summary>
	public struct sSettingInfo
	{
		public AppStateInfo.stUnitDetailInfo unitDetailInfo;
		public aeList<AppStateInfo.stAbilityInfo> abilityInfoList;

		public AppMenuCharacterDetailComponent.eMode mode;
		public OnSelPanel onSelPanel;
		public OnSelAbiLongTap onSelAbiLTap;
	}

	#endregion
	#region Delegate

	public delegate void OnSelPanel();
	public delegate void OnSelAbiLongTap( AppMenuAbilityIcon.sSettingInfo settingInfo );

	#endregion
	#region Variable

	// ボタンイベントのグループID.
	private const int BUTTON_GROUP_ID = (int)AppBtnEventGpPri.ePri.CharacterDetailAbiTab;

	[SerializeField]
	private GameObject m_messageObj = null;
	[SerializeField]
	private GameObject m_basePanelObj = null;
	[SerializeField]
	private GameObject[] m_iconPosList = null;

	/// <summary>
	/// Icon objects indexed by slot. They persist across CreateAbilityPanelIcon calls, the list
	/// only grows, and icons beyond the current slot count are deactivated.
	/// </summary>
	private aeList<GameObject> m_abilityIconList = null;
	
	private sSettingInfo m_settingInfo;

	#endregion
	#region Public Method

	/// <summary>
	/// 解放処理
	/// </summary>
	public void Release()
	{
		// The group is deleted only if it is registered, so Release can run before Initialize or
		// twice in a row.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( BUTTON_GROUP_ID ) == true )
		{
			AppButtonEventManager.Instance().DeleteGroup( BUTTON_GROUP_ID );
		}

		if( m_abilityIconList != null )
		{
			for( int i = 0; i < m_abilityIconList.GetCount(); ++i )
			{
				Object.Destroy( m_abilityIconList[i] );
			}

			m_abilityIconList = null;
		}
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public bool Initialize( sSettingInfo info )
	{
		// Without a base panel, Initialize returns false before storing the setting info or
		// touching anything else.
		if( m_basePanelObj == null )
		{
			return false;
		}

		m_settingInfo = info;

		InitMessage();

		if( CreateAbilityPanelIcon() == false )
		{
			return false;
		}

		// Buttons are registered last, because InitButtonEvent walks only the icons created and
		// activated above.
		InitButtonEvent();

		return true;
	}

	#endregion
	#region Private Method
	
	/// <summary>
	/// ボタンイベントの初期化
	/// </summary>
	void InitButtonEvent()
	{
		if( AppButtonEventManager.Instance().IsRegistGroupPri( BUTTON_GROUP_ID ) == true )
		{
			AppButtonEventManager.Instance().DeleteGroup( BUTTON_GROUP_ID );
		}

		// Any earlier group under the same id is deleted first, so a repeated Initialize starts
		// from an empty group.
		AppButtonEventManager.Instance().CreateGroup( BUTTON_GROUP_ID, OnSelectButton, OnSelectLongTapButton, 0.6f );

		// The four listed modes share one body, and only Normal also registers the message button.
		// Any other mode registers no buttons.
		switch( m_settingInfo.mode )
		{
			case AppMenuCharacterDetailComponent.eMode.Normal:
			case AppMenuCharacterDetailComponent.eMode.Gasha:
			case AppMenuCharacterDetailComponent.eMode.OtherMenu:
			case AppMenuCharacterDetailComponent.eMode.Battle:
			{
				if( m_settingInfo.mode == AppMenuCharacterDetailComponent.eMode.Normal )
				{
					AppButtonEventManager.Instance().RegistButton( BUTTON_GROUP_ID, (int)eButtonID.DetailTabAbiMesBtn, m_messageObj );
				}

				if( m_abilityIconList != null )
				{
					for( int i = 0; i < m_abilityIconList.GetCount(); ++i )
					{
						if( m_abilityIconList[i] == null )
						{
							continue;
						}

						if( m_abilityIconList[i].activeSelf == false )
						{
							continue;
						}

						UIEventTrigger trigger = m_abilityIconList[i].GetComponent<UIEventTrigger>();
						if( trigger != null )
						{
							trigger.onClick.Clear();
						}

						// Missing or inactive icons are skipped but still use up their index, so
						// button ids stay tied to slot positions.
						AppButtonEventManager.Instance().RegistButton( BUTTON_GROUP_ID, (int)eButtonID.AbiIconTop + i, m_abilityIconList[i] );
					}
				}
			}	break;
		}
	}

	/// <summary>
	/// 特性組み合わせメッセージパネルの状態の設定.
	/// </summary>
	/// <returns>The set message panel state.</returns>
	/// <param name="state">If set to <c>true</c> state.</param>
	bool SetActiveAbilitySetMesPanel( bool state )
	{
		if( m_messageObj == null )
		{
			return false;
		}

		aeNGUISpriteExtend spriteExt = m_messageObj.GetComponent<aeNGUISpriteExtend>();
		if( spriteExt == null )
		{
			return false;
		}

		aeUIPlaySoundComponent sound = m_messageObj.GetComponent<aeUIPlaySoundComponent>();
		// Enabled shows the message at full colour with its click sound on. Disabled greys it to
		// half brightness and turns the sound off. The object's active state is not changed here.
		if( state == true )
		{
			spriteExt.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		}
		else
		{
			spriteExt.color = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
		}

		if( sound != null )
		{
			sound.enabled = state;
		}

		return true;
	}

	/// <summary>
	/// メッセージの初期化.
	/// </summary>
	private bool InitMessage()
	{
		if( m_messageObj == null )
		{
			return false;
		}

		switch( m_settingInfo.mode )
		{
			case AppMenuCharacterDetailComponent.eMode.Normal:
			{
				List<AppSetAbilityUserData> setAbilityDataList = m_settingInfo.unitDetailInfo.unitInfo.unitData.GetSetAbilityList();
				int setNum = m_settingInfo.unitDetailInfo.unitInfo.unitData.GetAbilityNumMax();

				// The message is styled as enabled only in Normal mode, with a non-null ability
				// list and at least one settable slot.
				if( setAbilityDataList == null || setNum <= 0 )
				{
					SetActiveAbilitySetMesPanel( false );
				}
				else
				{
					SetActiveAbilitySetMesPanel( true );
				}
			}	break;

			default:
			{
				SetActiveAbilitySetMesPanel( false );
			}	break;
		}

		// The message object is deactivated in every mode, after its colour and sound have been
		// set.
		m_messageObj.SetActive( false );
		return true;
	}

	/// <summary>
	/// 特性パネルのアイコン生成.
	/// </summary>
	private bool CreateAbilityPanelIcon()
	{
		List<AppSetAbilityUserData> setAbilityDataList = m_settingInfo.unitDetailInfo.unitInfo.unitData.GetSetAbilityList();
		int setNum = m_settingInfo.unitDetailInfo.unitInfo.unitData.GetAbilityNumMax();

		// With no ability list or no settable slots, existing icons are hidden and the method
		// still reports success.
		if( setAbilityDataList == null || setNum <= 0 )
		{
			if( m_abilityIconList != null )
			{
				for( int i = 0; i < m_abilityIconList.GetCount(); ++i )
				{
					if( m_abilityIconList[i] == null )
					{
						continue;
					}

					m_abilityIconList[i].SetActive( false );
				}
			}

			return true;
		}

		if( m_abilityIconList == null )
		{
			m_abilityIconList = new aeList<GameObject>( 32 );
		}
		
		// abilityMax counts every slot, including locked ones, while setNum counts the slots
		// usable now. For example, with abilityMax 5 and setNum 3, empty slots 3 and 4 show as
		// locked.
		int abilityMax = m_settingInfo.unitDetailInfo.unitInfo.unitData.GetAbilityNumMaxBy( int.MaxValue );
		int i_logicCount = 0;

		AppMenuAbilityIcon.sSettingInfo iconInfo = new AppMenuAbilityIcon.sSettingInfo();
		iconInfo.depth = 1;

		AppSetAbilityUserData[] setAbilityDatas = new AppSetAbilityUserData[abilityMax];

		for( int i = 0; i < setAbilityDataList.Count; ++i )
		{
			AppAbilityUserData abilityData = setAbilityDataList[i].GetAbilityFromRefOrRetain();

			// Abilities are placed by their unit sequence number, not by list order. A number
			// outside 0 to abilityMax-1 returns false before any icon is touched.
			int index = abilityData.GetUnitSeq();
			if( index < 0 || index >= setAbilityDatas.Length )
			{
				return false;
			}

			setAbilityDatas[index] = setAbilityDataList[i];
		}

		for( ; i_logicCount < abilityMax; ++i_logicCount )
		{
			if( m_abilityIconList.GetCount() <= i_logicCount )
			{
				// An icon is added only when the list is shorter than the slot index, so earlier
				// icon objects are reused.
				m_abilityIconList.Add ( aeResource.Load<GameObject>( (int)aeResource.eTag.None, "Prefabs/Menu/CharacterDetail/AbilityIcon" ) );
			}

			if( m_abilityIconList[i_logicCount] == null )
			{
				return false;
			}

			//スクリプトを取得
			AppMenuAbilityIcon abilityIcon = m_abilityIconList[i_logicCount].GetComponent<AppMenuAbilityIcon>();
			if( abilityIcon == null )
			{
				// An icon object without AppMenuAbilityIcon is skipped and keeps its previous
				// active state.
				continue;
			}
			
			//アビリティアイコンを初期化
			iconInfo.Clear();

			// アビリティが入っていれば
			if( setAbilityDatas[i_logicCount] != null )
			{
				// アビリティの最新情報を取得する.
				iconInfo.abilityData = setAbilityDatas[i_logicCount].GetAbilityFromRefOrRetain();
				// The icon asset is found by ability id in the supplied ability info list. With no
				// match it is null.
				iconInfo.iconObj = GetAbilityIconAsset( iconInfo.abilityData );
			}
			else
			{
				// 開放されていなければ
				if( i_logicCount >= setNum )
				{
					// Empty slots below setNum stay unlocked and empty. Only empty slots at or
					// beyond setNum are locked.
					iconInfo.isLock = true;
				}
			}
			
			if( abilityIcon.InitItem( iconInfo ) == false )
			{
				return false;
			}

			m_abilityIconList[i_logicCount].SetActive( true );
		}
		
		for( ; i_logicCount < m_abilityIconList.GetCount(); ++i_logicCount )
		{
			if( m_abilityIconList[i_logicCount] == null )
			{
				continue;
			}

			// Icons left over from a unit with more slots are hidden.
			m_abilityIconList[i_logicCount].SetActive( false );
		}
		
		i_logicCount = 0;

		while( i_logicCount < m_abilityIconList.GetCount() )
		{
			// Icons are parented under the position anchors in slot order. The loop stops at the
			// first missing anchor or when the anchors run out, and the loop below hides every
			// later icon, even one activated above.
			if( i_logicCount >= m_iconPosList.Length )
			{
				break;
			}

			if( m_iconPosList[i_logicCount] == null )
			{
				break;
			}

			m_abilityIconList[i_logicCount].transform.parent = m_iconPosList[i_logicCount].transform;
			m_abilityIconList[i_logicCount].transform.localPosition = Vector3.zero;
			m_abilityIconList[i_logicCount].transform.localScale = Vector3.one;
			++i_logicCount;
		}

		for( ; i_logicCount < m_abilityIconList.GetCount(); ++i_logicCount )
		{
			if( m_abilityIconList[i_logicCount] == null )
			{
				continue;
			}

			m_abilityIconList[i_logicCount].SetActive( false );
		}

		return true;
	}

	/// <summary>
	/// アセットを取得する.
	/// </summary>
	/// <returns>The ability icon texture.</returns>
	/// <param name="data">Data.</param>
	private GameObject GetAbilityIconAsset( AppAbilityUserData data )
	{
		for( int i = 0; i < m_settingInfo.abilityInfoList.GetCount(); ++i )
		{
			AppStateInfo.stAbilityInfo info = m_settingInfo.abilityInfoList[i];

			if( info.abilityData.GetAbilityId() != data.GetAbilityId() )
			{
				continue;
			}
			
			AppStateInfo.stAbilityInfo abilityInfo = m_settingInfo.abilityInfoList[i];
			// Returns the asset of the first entry with a matching ability id, cast to GameObject.
			return (GameObject)abilityInfo.assetsInfo.data;
		}

		return null;
	}

	/// <summary>
	/// 特性組み合わせパネルかメッセージをタップしたか.
	/// </summary>
	public bool IsTransAbilitySetButton( GameObject button )
	{
		bool isTransAbilityPanel = true;

		if( m_basePanelObj == null )
		{
			return false;
		}

		if( m_messageObj == null )
		{
			return false;
		}
		
		return ( m_basePanelObj.Equals( button ) || m_messageObj.Equals( button ) == isTransAbilityPanel );
	}

	#endregion
	#region Implementation of IMenu
	
	/// <summary>
	/// 表示.
	/// </summary>
	public override void OnShow()
	{
		gameObject.SetActive( true );
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public override void OnHide()
	{
		gameObject.SetActive( false );
	}
	
	#endregion
	#region Event Handler
	
	/// <summary>
	/// ボタンタップ時のコールバック.
	/// </summary>
	void OnSelectButton( GameObject button )
	{
		// Taps are ignored in Battle mode. Buttons are still registered for Battle, and the
		// long-tap handler has no mode check, so long taps still reach onSelAbiLTap.
		if( m_settingInfo.mode == AppMenuCharacterDetailComponent.eMode.Battle )
		{
			return;
		}

		// The base panel, the message and any active icon all count as the same tap, and each
		// leads to the single onSelPanel callback.
		bool isReturn = false;

		//特性組み合わせパネルをタップしたら
		if( m_basePanelObj.Equals( button ) )
		{
			isReturn = true;
		}
		else if( m_messageObj.Equals( button ) == true )
		{
			isReturn = true;
		}
		else if( m_abilityIconList != null )
		{
			for( int i = 0; i < m_abilityIconList.GetCount(); ++i )
			{
				if( m_abilityIconList[i] == null )
				{
					continue;
				}

				if( m_abilityIconList[i].activeSelf == false )
				{
					continue;
				}

				if( m_abilityIconList[i].Equals( button ) == false )
				{
					continue;
				}

				//カバー入れ替え
				isReturn = true;
				break;
			}
		}

		if( isReturn == true )
		{
			if( AppUIHelper.IsActiveDelegate( m_settingInfo.onSelPanel ) )
			{
				m_settingInfo.onSelPanel();
			}
		}
	}

	/// <summary>
	/// ロングタップ時のコールバック.
	/// </summary>
	void OnSelectLongTapButton( GameObject button )
	{
		// Long taps on objects without an AppMenuAbilityIcon, such as the message button, are
		// ignored.
		AppMenuAbilityIcon icon = button.GetComponent<AppMenuAbilityIcon>();
		if( icon == null )
		{
			return;
		}

		if( AppUIHelper.IsActiveDelegate( m_settingInfo.onSelAbiLTap ) )
		{
			m_settingInfo.onSelAbiLTap( icon.GetSettingInfo() );
		}
	}

	#endregion
}
