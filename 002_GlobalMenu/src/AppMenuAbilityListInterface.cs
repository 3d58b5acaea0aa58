/*
 * Supplies the table view with the item count, size and objects for the ability list, reading the
 * unit array that AppMenuAbilityListComponent passes to Initialize. Initialize also measures the
 * item size once from the AbilityListItem prefab, and Reset clears both the settings and that
 * size, so the next Initialize measures again. Each object handed out or reused is filled by
 * InitItem from the row at the same index and registered as a button; deleted objects are
 * unregistered.
 */
using UnityEngine;

/// <summary>
/// アビリティ一覧テーブルビューインターフェース.
/// </summary>
public class AppMenuAbilityListInterface : aeTableViewDataInterface
{
	#region メンバ変数.

	public struct sSettingInfo
	{
		public int btnGpPrio;              // ボタン管理グループ優先比率
		public int btnPrio;                // ボタン優先比率
		public AppMenuAbilityListComponent.sUnitInfo[] unitList;		// アビリティのユニットリスト.
		public AppMenuAbilityIcon.eType iconType;						// アビリティアイコンの使用場所.

		public void Set( sSettingInfo info )
		{
			this.btnGpPrio = info.btnGpPrio;
			this.btnPrio = info.btnPrio;
			this.unitList = info.unitList;
			this.iconType = info.iconType;
		}

		public void Clear()
		{
			// Clearing sets both priorities to int.MaxValue and the icon type to the abilityList
			// value.
			this.btnGpPrio = int.MaxValue;
			this.btnPrio = int.MaxValue;
			this.unitList = null;
			this.iconType = AppMenuAbilityIcon.eType.abilityList;
		}
	};

	private sSettingInfo	m_setting_info;
	/// <summary>
	/// Zero means not measured yet; GetTableItemSize returns this value for every index.
	/// </summary>
	private Vector2			m_panel_size		= Vector2.zero;

	#endregion


	#region プロパティ.

	private const string PREFAB_PATH = "Prefabs/Menu/Common/AbilityListItem";															// アビリティリスト prefabのパス

	#endregion


	#region publicメソッド.

	// テーブルビューのアイテム読み込みに必要な名称を返す.
	// index番目のアイテムのアイテムキャッシュバンドルの名前を返す。
	public string GetTableItemCacheName( int index, aeUITableViewComponent table_view )
	{
		// Every index shares one cache name.
		return "AbilityListitem";
	}

	// テーブルビューのアイテム読み込みに必要なタイプ情報を返す.
	// index番目のアイテムを読み込むために「大サイズキャッシュ」「小サイズキャッシュ」の何れかのアイテムキャッシュバンドルだったら「0」「1」を返す。
	//0:標準60FPS
	//1:標準30FPS
	//2:低負荷60FPS
	//3:低負荷30FPS
	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
	{
		// Returns the Max tag for every index rather than choosing one per item.
		return (int)aeGameObjectCache.eTag.Max;
	}

	/// <summary>
	/// テーブルビューのアイテムの数を取得する.
	/// </summary>
	public int GetTableItemCount( aeUITableViewComponent table_view )
	{
		// Zero when the unit list is null or empty.
		if( m_setting_info.unitList == null || m_setting_info.unitList.Length <= 0 )
		{
			return 0;
		}

		return m_setting_info.unitList.Length;
	}

	/// <summary>
	/// テーブルビューのアイテムオブジェクトを取得する.
	/// </summary>
	/// <param name="index">アイテム.</param>
	public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view )
	{
		if( m_setting_info.unitList == null || m_setting_info.unitList.Length <= 0 )
		{
			return null;
		}

		// プレハブの取得.
		GameObject obj = aeResource.Load<GameObject>( (int)aeResource.eTag.None, PREFAB_PATH );
		if( obj == null )
		{
			return null;
		}

		// If the row cannot be filled, the loaded object is destroyed and null is returned, so the
		// table gets no half-filled item.
		if( InitItem( index, obj ) == false )
		{
			GameObject.Destroy( obj );
			return null;
		}

		// Button priority is btnPrio plus the row index, all within group btnGpPrio; for example,
		// btnPrio 100 gives row 3 a priority of 103.
		AppButtonEventManager.Instance().RegistButton( m_setting_info.btnGpPrio , m_setting_info.btnPrio + index , obj ); 

		return obj;
	}

	/// <summary>
	/// テーブルビューのアイテムのスケールを取得する.
	/// </summary>
	public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view )
	{
		return new Vector2( 1.0f, 1.0f ) ;
	}

	/// <summary>
	/// テーブルビューのアイテムのサイズを取得する.
	/// </summary>
	public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view )
	{
		return m_panel_size;
	}

	/// <summary>
	/// テーブルビューのアイテムのキャッシュオブジェクトを初期化する.
	/// こちらは、問答無用で初期化する感じになっている.
	/// </summary>
	public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		// The result of InitItem is ignored, so the button is registered even when the row could
		// not be filled.
		InitItem( index, obj );

		AppButtonEventManager.Instance().RegistButton( m_setting_info.btnGpPrio , m_setting_info.btnPrio + index , obj );
	}

	/// <summary>
	/// テーブルビューアイテムのオブジェクトが削除されたら呼ばれる関数.
	/// 削除にあたり、やりたい処理がある際は、オーバーライドする.
	/// </summary>
	public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		AppButtonEventManager.Instance().DeleteButton( m_setting_info.btnGpPrio , obj );
	}

	/// <summary>
	/// アイテムの初期化.
	/// </summary>
	private bool InitItem( int index, GameObject obj )
	{
		if( obj == null )
		{
			return false;
		}

		// Indices at or past the end fail; unitList must be set, because its Length is read
		// directly.
		if( m_setting_info.unitList.Length <= index )
		{
			return false;
		}

		AppMenuAbilityIcon comp = obj.GetComponent<AppMenuAbilityIcon>();
		if( comp == null )
		{
			return false;
		}

		comp.m_type										= m_setting_info.iconType;

		AppMenuAbilityIcon.sSettingInfo si				= new AppMenuAbilityIcon.sSettingInfo();
		si.abilityData									= m_setting_info.unitList[index].abilityUserData;
		si.iconObj										= m_setting_info.unitList[index].iconObj;
		// The lock flag shown on the icon is the ability's favorite state.
		si.isLock										= m_setting_info.unitList[index].abilityUserData.IsFavorite();
		comp.InitItem( si );
		
		return true;
	}

	/// <summary>
	/// ユニット情報を更新する.
	/// </summary>
	/// <param name="index">配列index.</param>
	/// <param name="obj">更新対象.</param>
	/// <param name="info">最新の情報.</param>
	/// <returns>trueで成功.</returns>
	public bool UpdateItemInfo( int index, GameObject obj, AppMenuAbilityListComponent.sUnitInfo info )
	{
		// Writes into the shared unit array, then refills the object from it.
		m_setting_info.unitList[index] = info;

		return this.InitItem( index, obj );
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public bool Initialize( sSettingInfo info )
	{
		m_setting_info.Set( info );

		// 一覧の最後尾のオブジェクトサイズを取得.
		if( m_panel_size == Vector2.zero )
		{
			// プレハブの取得.
			var last_buttonObject = aeResource.Load<GameObject>( (int)aeResource.eTag.None, PREFAB_PATH );
			if( last_buttonObject == null )
			{
				return false;
			}

			AppMenuAbilityIcon ability_icon = last_buttonObject.GetComponent<AppMenuAbilityIcon>();
			if( ability_icon == null )
			{
				return false;
			}

			// The size comes from the icon component of the loaded prefab and is kept until Reset.
			m_panel_size = ability_icon.GetSize();

			GameObject.Destroy( last_buttonObject );
		}

		return true;
	}

	/// <summary>
	/// リセット.
	/// </summary>
	public void Reset()
	{
		m_setting_info.Clear();
		m_panel_size = Vector2.zero;
	}

	#endregion

};
