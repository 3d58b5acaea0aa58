/*
 * Supplies a table view with one friend-list row for each entry of unitList, building each row
 * from the prefab at iconPath. Initialize copies the settings and, when no size is cached, loads
 * the prefab once, reads its item size and destroys it. Reset clears both, so the next Initialize
 * measures again. New rows and rows taken from the cache both go through InitItem, which fills in
 * the face icon and row type and registers the row's buttons under the stored priorities. Deleted
 * rows remove those buttons with the same priorities.
 */
using UnityEngine;

/// <summary>
/// アプリメニューフレンドリストビューインターフェースクラス
/// </summary>
public class AppMenuFriendListViewInterface : aeTableViewDataInterface
{
	// ----------------------------------------
	// public stract

	/// <summary>
	/// 設定情報構造体
	/// </summary>
	public struct sSettingInfo
	{
		public int btnGpPri;
		public int btnPri;
		public AppMenuFriendListViewComponent.sUnitInfo[] unitList;
		public string iconPath;
		public AppMenuFriendListItem.eType type;
		// ----------------------------------------
		// public function

		//! セット
		public void Set(AppMenuFriendListViewInterface.sSettingInfo info)
		{
			// unitList is an array reference, so this shares the caller's array rather than
			// copying it.
			btnGpPri = info.btnGpPri;
			btnPri = info.btnPri;
			unitList = info.unitList;
			iconPath = info.iconPath;
			type = info.type;
		}
		//! クリア
		public void Clear()
		{
			btnGpPri = int.MaxValue;
			btnPri = int.MaxValue;
			unitList = null;
			iconPath = string.Empty;
		}
	}

	// ----------------------------------------
	// private member variables

	/// <summary>
	/// 設定情報
	/// </summary>
	private sSettingInfo m_setting_info;
	/// <summary>
	/// パネルサイズ
	/// </summary>
	private Vector2 m_panel_size = Vector2.zero;

	// ----------------------------------------
	// public function

	/// <summary>
	/// テーブルのアイテムを取得
	/// </summary>
	public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
		// Both checks run before the prefab is loaded, so an empty list or missing path returns
		// null without loading anything.
		if(m_setting_info.unitList == null || m_setting_info.unitList.Length <= 0)
		{
			return null;
		}
		if(m_setting_info.iconPath == null || m_setting_info.iconPath == System.String.Empty)
		{
			return null;
		}
		// アイテムを作成
		GameObject item_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, m_setting_info.iconPath, true);
		if(item_obj == null)
		{
			return null;
		}
		// アイテム初期化
		if(this.InitItem(index, item_obj) == false)
		{
			// When InitItem fails, for example because index is past the end of unitList, the
			// loaded object is destroyed and the table view gets null.
			GameObject.Destroy(item_obj);
			return null;
		}
		return item_obj;
	}
	/// <summary>
	/// テーブルのアイテムサイズを取得
	/// </summary>
	public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
	{
		// Every row reports the one size measured in Initialize; it stays Vector2.zero if
		// Initialize failed or was never called.
		return m_panel_size;
	}
	/// <summary>
	/// テーブルのアイテムスケールを取得
	/// </summary>
	public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
	{
		return new Vector2(1.0f, 1.0f);
	}
	/// <summary>
	/// テーブルのアイテムカウント数を取得
	/// </summary>
	public int GetTableItemCount(aeUITableViewComponent table_view)
	{
		if(m_setting_info.unitList == null || m_setting_info.unitList.Length <= 0)
		{
			return 0;
		}
		return m_setting_info.unitList.Length;
	}
	/// <summary>
	/// テーブルのキャッシュタイプを取得
	/// </summary>
	public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
	{
		return (int)aeGameObjectCache.eTag.Max;
	}
	/// <summary>
	/// テーブルのキャッシュ名を取得
	/// </summary>
	public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
	{
		return "FriendListItem";
	}
	/// <summary>
	/// テーブルのキャッシュオブジェクトを初期化
	/// </summary>
	public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		// Cached objects are refilled through the same InitItem as new rows; the result is
		// ignored, so on failure the object keeps what it showed before.
		this.InitItem(index, obj);
	}
	/// <summary>
	/// テーブルのアイテムを削除
	/// </summary>
	public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		AppMenuFriendListItem item_obj = obj.GetComponent<AppMenuFriendListItem>();
		if(item_obj == null)
		{
			return ;
		}
		// ボタンイベント削除
		item_obj.DeleteButtonEvent(m_setting_info.btnGpPri, m_setting_info.btnPri);
	}
	/// <summary>
	/// アイテムを初期化
	/// </summary>
	private bool InitItem(int index, GameObject obj)
	{
		if(obj == null)
		{
			return false;
		}
		// インデックス調整
		if(m_setting_info.unitList.Length <= index)
		{
			return false;
		}
		AppMenuFriendListItem item_obj = obj.GetComponent<AppMenuFriendListItem>();
		if(item_obj == null)
		{
			return false;
		}
		// アイテム情報設定
		// アイコン情報
		AppMenuUnitFaceIcon.sSettingInfo faceIconInfo = new AppMenuUnitFaceIcon.sSettingInfo();
		faceIconInfo.unitInfo = m_setting_info.unitList[index].unitInfo;
		faceIconInfo.iconObj = m_setting_info.unitList[index].assetInfo.data as GameObject;
		// フレンドアイテム情報
		AppMenuFriendListItem.sSettingInfo item_info = new AppMenuFriendListItem.sSettingInfo();
		item_info.faceIconInfo = faceIconInfo;
		item_info.type = m_setting_info.type;
		item_obj.InitItem(item_info);
		// ボタンイベント設定
		item_obj.RegistButtonEvent(m_setting_info.btnGpPri, m_setting_info.btnPri, index);
		return true;
	}
	/// <summary>
	/// 初期化
	/// </summary>
	public bool Initialize(sSettingInfo info)
	{
		m_setting_info.Set(info);
		// The measured size is cached: later calls skip the load while m_panel_size is non-zero,
		// and only Reset clears it.
		if(m_panel_size == Vector2.zero)
		{	// アイテムサイズ
			GameObject item_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, m_setting_info.iconPath, true);
			if(item_obj == null)
			{
				// Returning false leaves m_panel_size at zero, so the next Initialize tries the
				// measurement again.
				return false;
			}
			AppMenuFriendListItem item = item_obj.GetComponent<AppMenuFriendListItem>();
			if(item == null)
			{
				return false;
			}
			m_panel_size = item.GetItemSize();
			GameObject.Destroy(item_obj);
		}
		return true;
	}
	/// <summary>
	/// リセット
	/// </summary>
	public void Reset()
	{
		m_setting_info.Clear();
		m_panel_size = Vector2.zero;
	}
}
