using UnityEngine;

/**
 * @file   cAppMenuFriendListInterface.cs
 * @brief  使用者一覧_リストインターフェース
 */

//----------------------------------------------------------------------------
/*!
	@brief	使用者一覧_リストインターフェースクラス
*/
//----------------------------------------------------------------------------
public class AppMenuFriendListInterface : aeTableViewDataInterface
{
	//----------------------------------------------------------------------------
	/*!
		@brief  設定情報
	*/
	//----------------------------------------------------------------------------
	public  struct  sSettingInfo
	{
		public  int                                 btnGpPri;
		public  int                                 btnPri;
		public  AppMenuFriendListRootComponent.sUnitInfo[]  unitList;
		public  string                              iconPath;
		public	AppMenuFriendListItem.eType			type;
		
		/*! 
			@brief  情報設定
			@param  info			設定情報
		*/
		public  void    Set( sSettingInfo info )
		{
			btnGpPri = info.btnGpPri;
			btnPri   = info.btnPri;
			unitList = info.unitList;
			iconPath = info.iconPath;
			type     = info.type;
		}

		/*! 
			@brief  情報クリア
		*/
		public  void    Clear()
		{
			// MaxValue priorities mark the button priorities as unset.
			btnGpPri = int.MaxValue;
			btnPri   = int.MaxValue;
			unitList = null;
			iconPath = string.Empty;
		}
	};

	//プライベート変数宣言
	private sSettingInfo m_settingInfo;                     //!< 設定情報
	private Vector2 m_panelSize = Vector2.zero;             //!< アイテムのサイズ

	#region パブリック関数
	/*! 
		@brief  指定アイテムのオブジェクトを取得
		@param  index			番号
		@param  table_view		テーブルビューターゲット      
	*/
	public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
		// With no units the table gets nothing to show, so no item prefab is loaded.
		if(m_settingInfo.unitList == null || m_settingInfo.unitList.Length <= 0)
			return null;

		// Each call loads a fresh item instance from the icon path; when InitItem rejects it, it
		// is destroyed rather than handed to the table.
		GameObject item = aeResource.Load<GameObject>((int)aeResource.eTag.None, m_settingInfo.iconPath);
		if(item == null)
			return null;

		if(!InitItem(index, item))
		{
			Object.Destroy(item);
			return null;
		}

		return item;
	}

	/*! 
		@brief  指定アイテムのサイズを取得
		@param  index			番号
		@param  table_view		テーブルビューターゲット      
	*/
	public UnityEngine.Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
	{
		// Every row shares the one size measured in Initialize; it stays zero until Initialize has
		// loaded a sample item.
		return m_panelSize;
	}

	/*! 
		@brief  指定アイテムのスケールを取得
		@param  index			番号
		@param  table_view		テーブルビューターゲット      
	*/
	public UnityEngine.Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
	{
		return Vector2.one;
	}

	/*! 
		@brief  アイテムの数を取得
		@param  table_view		テーブルビューターゲット
		@return 数
	*/
	public int GetTableItemCount(aeUITableViewComponent table_view)
	{
		if(m_settingInfo.unitList == null || m_settingInfo.unitList.Length <= 0)
			return 0;
		return m_settingInfo.unitList.Length;
	}

	/*! 
		@brief  アイテムオブジェクトキャッシュタイプを取得
		@param  index			番号
		@param  table_view		テーブルビューターゲット      
	*/
	public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
	{
		// Rows are cached by LRU under one shared name, so a row object may come back holding an
		// earlier index's button events and face icon.
		return (int)aeGameObjectCache.eTag.Max;
	}

	/*! 
		@brief  アイテムオブジェクトキャッシュ名を取得
		@param  index			番号
		@param  table_view		テーブルビューターゲット      
	*/
	public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
	{
		return "FriendListItem";
	}

	/*! 
		@brief  アイテムオブジェクトのキャッシュタイプがストレッチの時に指定番号にあわせて外見などを変更する機会
		@param  index			番号
		@param  obj				キャッシュオブジェクトがnull、もしくは別のアイテムオブジェクトのもの
		@param  table_view		テーブルビューターゲット      
	*/
	public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		// A cached object is re-initialized for its new index; a failed InitItem is ignored here,
		// leaving the object as it was.
		InitItem(index, obj);
	}

	//画面外に出た時に消去
	public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		AppMenuFriendListItem itemObj = obj.GetComponent<AppMenuFriendListItem>();
		if(itemObj == null)
			return;

		// Button events registered in InitItem are removed by their objects, with the same group
		// priority, when the row leaves the screen.
		itemObj.DeleteButtonEvent( m_settingInfo.btnGpPri, m_settingInfo.btnPri );
	}	
	#endregion

	#region プライベート関数
	/*! 
		@brief  アイテム情報の初期化
		@param  index			番号      
		@param  obj			アイテムオブジェクト
	*/
	private bool    InitItem( int index, GameObject obj )
    {
        if(obj == null)
            return false;

        // Guards against an index past the end of unitList, which the table may ask for after the
        // list shrinks.
        if(m_settingInfo.unitList.Length <= index)
            return false;

        AppMenuFriendListItem itemObj = obj.GetComponent<AppMenuFriendListItem>();
		if(itemObj == null)
			return false;

		AppMenuUnitFaceIcon.sSettingInfo faceIconInfo = new AppMenuUnitFaceIcon.sSettingInfo();
		faceIconInfo.unitInfo = m_settingInfo.unitList[index].unitInfo;
		// The icon asset may still be null when its load failed or the unit had no unitData; the
		// face icon receives it as it is.
		faceIconInfo.iconObj  = m_settingInfo.unitList[index].assetInfo.data as GameObject;

		AppMenuFriendListItem.sSettingInfo info = new AppMenuFriendListItem.sSettingInfo();
		info.faceIconInfo	= faceIconInfo;
		info.type			= m_settingInfo.type;

		itemObj.InitItem( info );

		// Registration uses the row index to number the buttons.
		itemObj.RegistButtonEvent( m_settingInfo.btnGpPri, m_settingInfo.btnPri, index );

		return true;
    }
    #endregion

    // ---------------------------------------------------
    // 公開関数
    // ---------------------------------------------------
	/*!
		@brief  初期化
		@param  info			設定情報
		@retval true			正常
		@retval false			異常
	*/
	public	bool	Initialize( sSettingInfo info )
	{
		// Settings are replaced on every call, but the panel size below is measured only once
		// until Reset clears it.
		m_settingInfo.Set( info );
		
		//リストアイテムのサイズ算出
		if(m_panelSize == Vector2.zero)
		{
			GameObject obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, m_settingInfo.iconPath);
			if(obj == null)
				return false;

			AppMenuFriendListItem itemObj = obj.GetComponent<AppMenuFriendListItem>();
			if(itemObj == null)
				return false;
			m_panelSize = itemObj.GetItemSize();

			// The sample item exists only to measure its size and is destroyed right away.
			Object.Destroy( obj );
		}

		return true;
	}

	/*!
		@brief  リセット
	*/
	public  void    Reset()
	{
		m_settingInfo.Clear();
		// Zeroing the size makes the next Initialize measure the item again.
		m_panelSize = Vector2.zero;
	}
};
