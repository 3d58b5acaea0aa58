/*
 * Builds a row of five ability icons for a unit, reusing or recreating the icon GameObjects, and
 * lays them out with the inherited SetIconRectPosition. InitPanel fills each slot from the unit's
 * ability count and set-ability list, wires every icon's click to OnClickBtn, and marks the first
 * slot as selected. OnClickBtn passes the click to the caller's btnPrg, then moves the selection
 * frame to the clicked icon. RegistButtonEvent needs InitPanel first, since it reads m_iconList
 * and the stored settings; Release or a rebuild with isDelIcon destroys the icons.
 */
using UnityEngine;
using System;

/// <summary>
/// UI:ユニット情報:「特殊能力」画像パネルクラス.
/// </summary>
public class AppMenuUnitInfoAbilityIconPanel : AppMenuIconRect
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
		/// イベントコンテナーGameObject配列.
		/// </summary>
		public GameObject[] iconObj;

		/// <summary>
		/// アイコンの深度.
		/// </summary>
		public int iconDepth;
		
		/// <summary>
		/// アイコンサイズ.
		/// </summary>
		public Vector2 iconSize;

		/// <summary>
		/// アイコン再作成.
		/// </summary>
		public bool isDelIcon;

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
		/// ボタンイベント.
		/// </summary>
		public AppMenuAbilityIcon.OnClickBtn btnPrg;

		/// <summary>
		/// コピー.
		/// </summary>
		public void Set( sSettingInfo info )
		{
			this.unitData = info.unitData;
			this.iconObj = info.iconObj;
			this.iconDepth = info.iconDepth;
			this.iconSize = info.iconSize;
			this.isDelIcon = info.isDelIcon;
			this.btnGpPrio = info.btnGpPrio;
			this.btnPrio = info.btnPrio;
			this.btnStateMax = info.btnStateMax;
			this.btnPrg = info.btnPrg;
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear()
		{
			this.unitData = null;
			// Depth resets to int.MaxValue, not 0; iconObj and btnStateMax are left alone, but
			// InitPanel overwrites them with Set right after.
			this.iconDepth = int.MaxValue;
			this.iconSize = Vector2.zero;
			this.isDelIcon = false;
			this.btnGpPrio = 0;
			this.btnPrio = 0;
			this.btnPrg = null;
		}
	}

#pragma warning disable 0649
	/// <summary>
	/// 枠のゲームオブジェクト.
	/// </summary>
	public GameObject m_basePanelObj;
#pragma warning restore 0649

	/// <summary>
	/// アイコンリスト.
	/// </summary>
	private GameObject[] m_iconList = null;
	
	/// <summary>
	/// 初期化設定情報.
	/// </summary>
	private sSettingInfo m_settingInfo;

	/* Initialize */
	void Start()
	{
		return;
	}
	
	/// <summary>
	/// 解放.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		return;
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public void Release()
	{
		this.DeleteIcon();
		return;
	}
	
	/// <summary>
	/// 新規作成.
	/// </summary>
	public bool InitPanel( sSettingInfo info )
	{
		// Without the frame object nothing is built, and the stored settings stay as they were.
		if (null == this.m_basePanelObj )
		{
			return false;
		}
		/* 初期化設定情報を設定 */
		m_settingInfo.Clear();
		m_settingInfo.Set( info );
		
		int MAX_LIST = 5;
		// If a list already exists and isDelIcon is false, the five current objects are reused and
		// only reconfigured; if isDelIcon is true, they are destroyed and new ones are loaded.
		if (null != m_iconList)
		{
			/* 初期化設定情報：アイコン再作成 */
			if (m_settingInfo.isDelIcon == true)
			{
				DeleteIcon();
				/* リスト生成 */
				m_iconList = new GameObject[MAX_LIST];
			}
		}
		else
		{
			/* リスト生成.*/
			m_iconList = new GameObject[MAX_LIST];
		}

		/* 補正させるプレイヤーリスト画像のサイズを取得 */
		aeNGUISpriteExtend ngSprite = m_basePanelObj.GetComponent<aeNGUISpriteExtend>();
		if (ngSprite == null)
		{	/* 無いはずがない */
			throw new System.ApplicationException();
		}
		Vector2 iconPanel = new Vector2(ngSprite.width, ngSprite.height);
		// The inherited m_panelSize replaces the frame sprite's size only when both of its
		// components are positive.
		if (m_panelSize.x > 0.0f &&
		    m_panelSize.y > 0.0f)
		{
			{	/* 外部で設定されていたらそっちを使う.*/
				iconPanel = this.m_panelSize;
			}
		}

		/* 最初のイベントアイコン情報 */
		GameObject iconObj = null;
		AppMenuAbilityIcon abicon = null;
		if (this.m_iconList[0] != null)
		{
			iconObj = this.m_iconList[0];
			abicon = iconObj.GetComponent<AppMenuAbilityIcon>();
		}

		/* アイコンサイズ */
		Vector2 iconSize = this.m_iconSize;
		if (Vector2.zero == iconSize)
		{
			iconSize = m_settingInfo.iconSize;
		}

		/* リスト分のイベントアイコン生成 */
		for (int i = 0; i < MAX_LIST; i++)
		{
			// A null slot means this index has no object yet, so a new icon is loaded from the
			// prefab.
			if (null == iconObj)
			{
				/* プレハブからアビリティアイコンをロード */
				iconObj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/DeckEdit/AbilityListItem", true);
				/* AppMenuAbilityIconコンポーネント取得 */
				abicon = iconObj.GetComponent<AppMenuAbilityIcon>();
				if (abicon == null)
				{	/* 無いはずがない */
					throw new System.ApplicationException();
				}
			}

			/* 特技数と取得した特技数を比較 */
			if (m_settingInfo.unitData.GetAbilityNumMax() > i)
			{	/* 特技数を超えていない */
				if (m_settingInfo.unitData.GetSetAbilityList().Count > i)
				{	/* 取得アビリティあり */
					AppMenuAbilityIcon.sSettingInfo sInfo = new AppMenuAbilityIcon.sSettingInfo();
					sInfo.iconObj = m_settingInfo.iconObj[ i ];
					sInfo.abilityData = m_settingInfo.unitData.GetSetAbilityList()[ i ].GetRefAbility();
					sInfo.btnPrg = new AppMenuAbilityIcon.OnClickBtn(OnClickBtn);
					abicon.InitItem(sInfo);
				}
				else
				{	/* 取得アビリティなし */
					AppMenuAbilityIcon.sSettingInfo sInfo = new AppMenuAbilityIcon.sSettingInfo();
					sInfo.isLock = true;
					sInfo.btnPrg = new AppMenuAbilityIcon.OnClickBtn(OnClickBtn);
					abicon.InitItem(sInfo);
				}
			}
			else
			{	/* 特技数を超えている */
				iconObj.SetActive(false);
			}

			if(i == 0)
			{
				abicon.ShowSelectFrameObj();
			}

			//スプライト入れて配置
			this.m_iconList[i] = iconObj;

			// Prepares the object for the next slot: a null entry forces a new load, and a filled
			// one is reused from the previous build.
			if(i+1 < MAX_LIST)
			{
				if(m_iconList[i+1] == null)
				{
					/* リスト生成したときはnull初期化されているので必ず新しいオブジェクトを作るように.*/
					iconObj = null;
					abicon = null;
				}
				else
				{	/* 廻しているのでアイコン再作成していないケースに使われる想定 */
					iconObj = m_iconList[i+1];
					abicon = iconObj.GetComponent<AppMenuAbilityIcon>();
				}
			}
		}
		
		// Layout uses the size reported by the first icon, so all slots are spaced as if they
		// matched it.
		AppMenuAbilityIcon iconAbility = this.m_iconList[0].GetComponent<AppMenuAbilityIcon>();

		iconSize = iconAbility.GetSize();

		/* アイコンリストの座標設定 */
		return SetIconRectPosition( m_iconList, this.gameObject.transform, iconPanel, iconSize, Vector2.one );
	}

	/// <summary>
	/// アイコン解放.
	/// </summary>
	void DeleteIcon()
	{
		if (null == this.m_iconList)
		{
			return;
		}
		
		for (int i = 0; i < this.m_iconList.Length; ++i)
		{
			// Every slot is destroyed and the list is dropped, so the next InitPanel builds a new
			// array of five.
			GameObject.Destroy(this.m_iconList[i]);
		}
		
		this.m_iconList = null;
	}

	/// <summary>
	/// ボタンイベント登録.
	/// </summary>
	public bool RegistButtonEvent( int deck_index, int unit_max_index, int unit_index )
	{
		if (null == this.m_iconList)
		{
			return false;
		}
		
		for (int i = 0; i < this.m_settingInfo.unitData.GetAbilityNumMax(); ++i)
		{
			// Priority example: deck_index 1, unit_max_index 5, btnStateMax 10, unit_index 2 and
			// btnPrio 3 give 1*5*10 + 2*10 + 3 + i, which is 73 for i 0. Only the first
			// GetAbilityNumMax icons are registered, while DeleteButton walks all five.
			AppButtonEventManager.Instance().RegistButton( this.m_settingInfo.btnGpPrio, ( deck_index * unit_max_index * this.m_settingInfo.btnStateMax + unit_index * this.m_settingInfo.btnStateMax + this.m_settingInfo.btnPrio + i), this.m_iconList[i]);
		}
		return true;
	}
	
	/// <summary>
	/// ボタンイベント削除.
	/// </summary>
	public void DeleteButton()
	{
		if (null != this.m_iconList)
		{
			for (int i = 0; i < this.m_iconList.Length; ++i)
			{
				AppButtonEventManager.Instance().DeleteButton( this.m_settingInfo.btnGpPrio, this.m_iconList[i]);
			}
		}
	}
	
	/// <summary>
	/// 決定ボタンクリック.
	/// </summary>
	public void OnClickBtn(AppAbilityUserData info, AppMenuAbilityIcon abi_icon = null)
	{
		if( m_settingInfo.btnPrg != null ){
			m_settingInfo.btnPrg( info, abi_icon );
		}
		if(this.m_iconList != null)
		{
			for(int i = 0; i < m_iconList.Length; i++)
			{
				// After the caller's handler runs, only the icon matching abi_icon shows its
				// select frame; passing null hides every frame. A slot without the icon component
				// throws.
				AppMenuAbilityIcon ico_abi = m_iconList[i].GetComponent<AppMenuAbilityIcon>();
				if(ico_abi == null)
				{	/* 無いはずがない */
					throw new System.ApplicationException();
				}
				else if(ico_abi == abi_icon)
				{
					m_iconList[i].GetComponent<AppMenuAbilityIcon>().ShowSelectFrameObj();
				}
				else
				{
					m_iconList[i].GetComponent<AppMenuAbilityIcon>().HideSelectFrameObj();
				}
			}
		}
	}
}
