/*
 * Supplies a table view with ability icon cells, one per entry in the unit list held in the
 * setting info, each built from the prefab at PREFAB_PATH. Initialize copies the caller's settings
 * and, while no size is known, loads a throwaway prefab instance to measure the cell size that
 * every row then reports. New cells and recycled cached cells both pass through InitItem and are
 * registered as buttons, and deleted cells are unregistered. InitItem marks entries whose ability
 * id is in the selection list with a filter and a numbered marker. Reset clears the settings and
 * the measured size, so the next Initialize measures again.
 */
using System;
using System.Collections.Generic;

public class AppMenuAbilityListSellInterface : aeTableViewDataInterface
{
	private const string PREFAB_PATH="Prefabs/Menu/Common/AbilityListItem";

	public struct sSettingInfo
	{
		public int					btnGpPrio;				//! ボタングループ用プライオリティ.
		public int					btnPrio;				//! ボタン用プライオリティ（プライオリティ＋番号）.
		public AppMenuAbilityListSellComponent.sUnitInfo[] unitList;				//! ユーザー所有不思議生物
		public List<long>			selectItemId;			//! 選択アイテム.
		public AppMenuAbilityIcon.eType iconType;

		public void Set( sSettingInfo info )
		{
			btnGpPrio=info.btnGpPrio;
			btnPrio=info.btnPrio;
			unitList=info.unitList;
			selectItemId=info.selectItemId;
			iconType=info.iconType;
		}
		public void Clear()
		{
			btnGpPrio=int.MaxValue;
			btnPrio=int.MaxValue;
			unitList=null;
			selectItemId=null;
			iconType=AppMenuAbilityIcon.eType.abilityList;
		}
	}
	/// <summary>
	/// Shared by every table callback and filled only through Initialize, so Initialize must run
	/// before the table queries this interface.
	/// </summary>
	private sSettingInfo		m_setting_info;
	/// <summary>
	/// Zero means the cell size has not been measured yet.
	/// </summary>
	private UnityEngine.Vector2 m_panel_size = UnityEngine.Vector2.zero;


	/**
     * @brief セルのキャッシュ名を取得.
     */
	public string GetTableItemCacheName( int index,aeUITableViewComponent table_view )
    {
		return "AbilityListitem";
	}

	/**
     * @brief セルのキャッシュ種別を取得.
     */
	public int GetTableItemCacheType( int index,aeUITableViewComponent table_view )
	{
		return (int)aeGameObjectCache.eTag.Max;
	}
	
	/**
     * @brief テーブルのセル数を取得.
     */
	public int GetTableItemCount( aeUITableViewComponent table_view )
	{
		// A null or empty unit list gives zero rows, so the table shows nothing.
		if (this.m_setting_info.unitList == null || this.m_setting_info.unitList.Length <= 0) {
			return 0;
		}
		
		return this.m_setting_info.unitList.Length;
	}
	
	/**
     * @brief テーブルのセルを取得する.
     */
	public UnityEngine.GameObject GetTableItemObject( int index,aeUITableViewComponent table_view )
	{
		if (this.m_setting_info.unitList == null || this.m_setting_info.unitList.Length <= 0) {
			return null;
		}

		// A fresh instance is loaded for every call, and one that InitItem rejects is destroyed
		// rather than returned half-built.
		UnityEngine.GameObject obj = aeResource.Load<UnityEngine.GameObject>( (int)aeResource.eTag.None,PREFAB_PATH, true );
		if(obj==null){ return null; }
		
		if(false==this.InitItem( index,obj )) {
			UnityEngine.Object.Destroy( obj );
			return null;
		}
		
		// Each row gets its own priority inside the group, for example btnPrio 100 and row 3 give
		// 103.
		AppButtonEventManager.Instance().RegistButton( m_setting_info.btnGpPrio,m_setting_info.btnPrio+index,obj );
		return obj;
	}

	/**
     * @brief テーブルのセルのスケールを取得.
     */
	public UnityEngine.Vector2 GetTableItemScale( int index,aeUITableViewComponent table_view )
	{
		return new UnityEngine.Vector2(1.0f,1.0f);
	}
	
	/**
     * @brief テーブルのセルのサイズを取得.
     */
	public UnityEngine.Vector2 GetTableItemSize( int index,aeUITableViewComponent table_view )
	{
		return this.m_panel_size;
	}

	/**
     * @brief テーブルのセルを初期化する.
     */
	public void InitTableItemCacheObject( int index, UnityEngine.GameObject obj, aeUITableViewComponent table_view )
	{
		// Rebinds a recycled cell to its new row and registers it again, just as a new cell is.
		this.InitItem(index, obj);
		AppButtonEventManager.Instance().RegistButton( m_setting_info.btnGpPrio, m_setting_info.btnPrio+index, obj );
	}

	/**
	 * @brief テーブル要素破棄
	 */
	public void OnDeleteTableItemObject( int index, UnityEngine.GameObject obj, aeUITableViewComponent table_view )
	{
		AppButtonEventManager.Instance().DeleteButton( m_setting_info.btnGpPrio, obj );
	}

	/**
     * @brief 不思議生物アイコンの初期化.
     */
	private bool InitItem(int index, UnityEngine.GameObject obj)
	{
		if(obj == null) { return false; }
		if(this.m_setting_info.unitList.Length <= index ) { return false; }
		AppMenuAbilityIcon icon = obj.GetComponent<AppMenuAbilityIcon>();
		if( icon == null ) { return false; }
		// When the entry has no ability data, idxPos stays 0, so the entry takes the selected
		// branch below with marker 1.
		int idxPos = 0;
		AppAbilityUserData userData = this.m_setting_info.unitList[index].abilityUserData;
		if( userData != null ) {
			// IndexOf gives the position in selection order, or -1 when this ability is not
			// selected.
			idxPos = this.m_setting_info.selectItemId.IndexOf(userData.GetUserAbilityId());
		}
		icon.m_type = this.m_setting_info.iconType;

		var info= new AppMenuAbilityIcon.sSettingInfo();
		info.abilityData = this.m_setting_info.unitList[index].abilityUserData;
		info.iconObj = this.m_setting_info.unitList[index].iconObj;
		icon.InitItem( info );

		if (idxPos != -1)
		{
			icon.ShowFilterObj();
			// The marker is 1-based, so the third selected id shows 3.
			icon.ShowMarker((idxPos + 1));
		}
		else
		{
			// お気に入り登録されていない場合はフィルターを表示しない
			if (info.abilityData != null && !info.abilityData.IsFavorite())
			{
				icon.HideFilterObj();
			}
			icon.HideMarker();
		}

		return true;
	}

	/**
     * @brief 初期化処理.
     */
	public bool Initialize( sSettingInfo info )
	{
		this.m_setting_info.Set( info );
		
		// Measures only once, since later calls find a non-zero size.
		if(this.m_panel_size==UnityEngine.Vector2.zero) {
			UnityEngine.GameObject obj=aeResource.Load<UnityEngine.GameObject>( (int)aeResource.eTag.None,PREFAB_PATH, true );
			if(obj==null){ return false; }
			AppMenuAbilityIcon abilityIcon=obj.GetComponent<AppMenuAbilityIcon>();
			if( abilityIcon == null ) { return false; }
			// The size comes from the temporary instance, which is then destroyed because only its
			// measurement is kept.
			this.m_panel_size=abilityIcon.GetSize();
			UnityEngine.Object.Destroy( obj );
		}

		return true;
	}

	/**
     * @brief 設定情報のクリア.
     */
	public void Reset()
	{
		this.m_setting_info.Clear();
		this.m_panel_size=UnityEngine.Vector2.zero;
	}

	/**
	 * @brief アイテム情報の更新処理.
	 */
	public bool UpdateItemInfo(int index, UnityEngine.GameObject obj)
	{
		// Rebuilds a visible cell in place, for example after the selection list changes, with the
		// same checks and marker rules as a new cell.
		return this.InitItem( index, obj );
	}

	/// <summary>
	/// Set copies only the list reference, so this empties the caller's list as well.
	/// </summary>
	public void ClearSelectList() {
		if (this.m_setting_info.selectItemId != null) {
			this.m_setting_info.selectItemId.Clear();
		}
	}
}
