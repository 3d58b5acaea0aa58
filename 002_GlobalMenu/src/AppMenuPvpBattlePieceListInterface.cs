/*
 * Supplies a table view with rows for the piece list held in its settings, one prefab-based panel
 * per piece. Initialize must run first: it stores the settings and measures the panel size once
 * from the prefab. Rows are built either by loading the prefab in GetTableItemObject or by
 * initializing cached objects in InitTableItemCacheObject. Both paths fill the row from the piece
 * at the same index through InitItem. Both then register the row's collider as a button, and
 * OnDeleteTableItemObject removes it again.
 */
using System;
using UnityEngine;

/// <summary>
/// ピース一覧インターフェース.
/// </summary>
public class AppMenuPvpBattlePieceListInterface : aeTableViewDataInterface
{
    // 設定情報.
    private sSettingInfo m_settingInfo;
    // パネルサイズ.
    private Vector2 m_panelSize;

    /// <summary>
    /// オブジェクト取得.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="table_view"></param>
    /// <returns></returns>
    public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
    {
        // プレハブ読み込み.
        GameObject prefab = aeResource.Load<GameObject>((int)aeResource.eTag.None, m_settingInfo.panelPath, true);
        // If the prefab at panelPath cannot be loaded, no row object is supplied for this index.
        if(prefab == null)
        {
            return null;
        }
        // アイテム生成.
        if (!InitItem(index, prefab))
        {
            // When initialization fails (index past the list end or no item component), the loaded
            // object is destroyed before null is returned.
            GameObject.Destroy(prefab);
            return null;
        }
        // タップ用のボタンを登録.
        AppMenuPvpBtlPieceListItemComponent listItemCom = prefab.GetComponent<AppMenuPvpBtlPieceListItemComponent>();
        if(listItemCom != null)
        {
            // Each row's collider is registered under group btnGpPri with priority btnPri plus the
            // row index; for example btnPri 100 and index 3 gives 103.
            AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.btnPri + index, listItemCom.GetColliderObj());
        }
        return prefab;
    }

    /// <summary>
    /// アイテムサイズ取得.
    /// </summary>
    public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
    {
        // Every row reports the same size, measured once in Initialize; it stays zero if
        // Initialize never measured it.
        return m_panelSize;
    }

    /// <summary>
    /// アイテムスケール取得.
    /// </summary>
    public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
    {
        return Vector2.one;
    }

    /// <summary>
    /// アイテム数取得.
    /// </summary>
    public int GetTableItemCount(aeUITableViewComponent table_view)
    {
        // A null list is treated as empty, so the table shows no rows.
        if(m_settingInfo.pieceInfo.pieceList == null)
        {
            return 0;
        }
        return m_settingInfo.pieceInfo.pieceList.Count;
    }
    public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
    {
        // アイテム数分キャッシュを生成.
        return (int)aeGameObjectCache.eTag.Max;
    }
    public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
    {
        // The same cache name is returned for every index.
        return "PvpBattlePieceListItem";
    }

    /// <summary>
    /// キャッシュアイテム生成時の初期化.
    /// </summary>
    public void InitTableItemCacheObject(int index, UnityEngine.GameObject obj, aeUITableViewComponent table_view)
    {
        // アイテム生成.
        InitItem(index, obj);
        // タップ用のボタンを登録.
        AppMenuPvpBtlPieceListItemComponent listItemCom = obj.GetComponent<AppMenuPvpBtlPieceListItemComponent>();
        if (listItemCom != null)
        {
            // Registration here happens whatever InitItem returned, with the same group and
            // index-based priority as GetTableItemObject.
            AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.btnPri + index, listItemCom.GetColliderObj());
        }
    }
    public void OnDeleteTableItemObject(int index, UnityEngine.GameObject obj, aeUITableViewComponent table_view)
    {
        // タップ用のボタンを外す.
        AppMenuPvpBtlPieceListItemComponent listItemCom = obj.GetComponent<AppMenuPvpBtlPieceListItemComponent>();
        if (listItemCom != null)
        {
            // Removal needs only the group and the collider, not the priority the row was
            // registered with.
            AppButtonEventManager.Instance().DeleteButton(m_settingInfo.btnGpPri, listItemCom.GetColliderObj());
        }
    }

    /// <summary>
    /// アイテム生成.
    /// </summary>
    private bool InitItem(int index, GameObject obj)
    {
        if (obj == null)
        {
            return false;
        }
        // Indices at or past the list length fail, leaving the object unfilled.
        if (index >= m_settingInfo.pieceInfo.pieceList.Count)
        {
            return false;
        }
        // The item component receives id, data, atlas and name copied from the piece entry at this
        // index.
        AppMenuPvpBtlPieceListItemComponent itemCom = obj.GetComponent<AppMenuPvpBtlPieceListItemComponent>();
        if(itemCom == null)
        {
            return false;
        }
        // データ作成.
        AppMenuPvpBtlPieceListItemComponent.sSettingInfo initInfo = new AppMenuPvpBtlPieceListItemComponent.sSettingInfo();
        // 通し番号.
        initInfo.id = m_settingInfo.pieceInfo.pieceList[index].seqNum;
        // ピースデータ.
        initInfo.data = m_settingInfo.pieceInfo.pieceList[index].data;
        // アトラス.
        initInfo.atlas = m_settingInfo.pieceInfo.pieceList[index].assetInfo.data as GameObject;
        // ピース名.
        initInfo.name = m_settingInfo.pieceInfo.pieceList[index].name;

        // データを設定.
        itemCom.InitItem(initInfo);

        return true;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public bool Initialize(sSettingInfo info)
    {
        // 設定保持.
        m_settingInfo.Set(info);

        // パネルサイズを取得していない場合.
        if (m_panelSize == Vector2.zero)
        {
            // プレハブ読み込み.
            GameObject prefab = aeResource.Load<GameObject>((int)aeResource.eTag.None, m_settingInfo.panelPath, true);
            // The size is measured only while m_panelSize is still zero, so later calls keep the
            // first measurement; the prefab is loaded just to read its size and is destroyed
            // afterwards.
            if (prefab == null)
            {
                // On this failure the settings are already stored but the panel size stays zero.
                return false;
            }

            AppMenuPvpBtlPieceListItemComponent listItemCom = prefab.GetComponent<AppMenuPvpBtlPieceListItemComponent>();
            if (listItemCom == null)
            {
                return false;
            }
            // パネルサイズを取得.
            m_panelSize = listItemCom.GetSize();
            // プレハブ削除.
            GameObject.Destroy(prefab);
        }
        return true;
    }

    /// <summary>
    /// 設定情報
    /// </summary>
    public struct sSettingInfo
    {
        /// <summary>
        /// All rows share this group; per-row priorities start at btnPri.
        /// </summary>
        public int btnGpPri;    // ボタンのグループ番号.
        public int btnPri;      // ボタンの開始番号.
        public string panelPath;                                        // パネルのパス.
        public AppMenuPvpBattlePieceSelComponent.sPieceInfo pieceInfo;   // アイテム初期化データ.
        public void Set(sSettingInfo info)
        {
            btnGpPri = info.btnGpPri;
            btnPri = info.btnPri;
            panelPath = info.panelPath;
            // pieceInfo is copied through its own Set, while the other three fields are assigned
            // directly.
            pieceInfo.Set(info.pieceInfo);
        }
    }
};
