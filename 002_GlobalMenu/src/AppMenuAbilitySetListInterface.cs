/*
 * Supplies a table view with one row per ability in a shared list, building each row from an
 * ability list item prefab and registering it as a button. Initialize stores the settings and
 * measures the row size once from the prefab. The table view then asks for the count, size and row
 * objects. Fresh and cached rows both pass through InitItem, which fills an AppMenuAbilityIcon
 * from the ability, its icon asset found by ability id, and the current selection. Each row
 * registration takes the next value from a rolling priority counter, rows are unregistered by
 * group when the table deletes them, and Reset returns all state to the unmeasured, empty form.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppMenuAbilitySetListInterface : aeTableViewDataInterface
{
    // ==========================================
    // 定数.
    private const string PREFAB_PATH = "Prefabs/Menu/Common/AbilityListItem"; // プレハブパス.

    /// <summary>
    /// 設定情報構造体.
    /// </summary>
    public struct sSettingInfo
    {
        /// <summary>
        /// Button group used both to register rows and to remove them again in
        /// OnDeleteTableItemObject.
        /// </summary>
        public int btnGpPri;                                // ボタンプライオリティグループ.
        /// <summary>
        /// Base priority; each row adds the rolling offset returned by GetButtonPriority.
        /// </summary>
        public int btnPri;                                  // ボタンプライオリティ先頭.
        /// <summary>
        /// Highest offset the rolling counter reaches before it wraps back to 0.
        /// </summary>
        public int btnPriMax;                               // ボタンプライオリティ最大.
        /// <summary>
        /// Shared by reference, so SetAbilityList and DeleteListIndex work on this same list
        /// object, and the caller's list sees the removals.
        /// </summary>
        public List<AppAbilityUserData> abilityList;        // 能力リスト.
        public AppMenuAbilityIcon.eType iconType;           // アイコンタイプ.
        /// <summary>
        /// Searched by ability id to find each row's icon asset; it must be set before any row is
        /// built, because the search reads it without a null check.
        /// </summary>
        public aeList<AppStateInfo.stAbilityInfo> abilityInfoList;  // アビリティアセットリスト.

        /// <summary>
        /// 設定.
        /// </summary>
        public void Set(AppMenuAbilitySetListInterface.sSettingInfo info)
        {
            this.btnGpPri = info.btnGpPri;
            this.btnPri = info.btnPri;
            this.btnPriMax = info.btnPriMax;
            this.abilityList = info.abilityList;
            this.iconType = info.iconType;
            this.abilityInfoList = info.abilityInfoList;
        }

        /// <summary>
        /// クリア.
        /// </summary>
        public void Clear()
        {
            // int.MaxValue in all three priority fields and null lists mark the settings as unset;
            // with no list the table reports zero rows.
            this.btnGpPri = int.MaxValue;
            this.btnPri = int.MaxValue;
            this.btnPriMax = int.MaxValue;
            this.abilityList = null;
            this.iconType = AppMenuAbilityIcon.eType.abilityList;
            this.abilityInfoList = null;
        }
    }
    private sSettingInfo m_settingInfo; // 設定情報.

	// ==========================================
	// 変数.
	private int m_btnPriIndex = 0;				// ボタンプライオリティインデックス.
	/// <summary>
	/// Vector2.zero means not measured yet; Initialize measures once and Reset zeros it again, and
	/// every row reports this same size.
	/// </summary>
	private Vector2 m_panelSize = Vector2.zero;	// アイテムのパネルサイズ.
    /// <summary>
    /// -1 means no row is selected; it is compared against the row index each time a row is filled.
    /// </summary>
    private int m_selItemIndex = -1;			// 選択中の要素インデックス.

    // =========================================
    // メソッド(aeTableViewDataInterface).

    /// <summary>
    /// テーブルの項目オブジェクトを取得します.
    /// </summary>
    /// <param name="index">項目インデックス.</param>
    /// <param name="table_view">テーブルビュー.</param>
    public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
        // No list or an empty one gives no row object, matching the zero count from
        // GetTableItemCount.
        if (m_settingInfo.abilityList == null ||
            m_settingInfo.abilityList.Count <= 0)
        {
            return null;
        }

        GameObject obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, PREFAB_PATH, true);

		if (obj == null) { return null; }

		// If the row cannot be filled (index past the end of the list or no AppMenuAbilityIcon),
		// the loaded object is destroyed so no half-built row is left.
		if (!this.InitItem(index, obj))
		{
			GameObject.Destroy (obj);
			return null;
		}

		// Registration happens only after a successful fill, and the offset advances per row: with
		// btnPri 100 and btnPriMax 2, successive rows get 101, 102, 100, 101.
		AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.btnPri + GetButtonPriority (), obj);
		return obj;
	}

	/// <summary>
    /// テーブルの項目オブジェクトサイズを取得します.
    /// </summary>
    /// <param name="index">項目インデックス.</param>
    /// <param name="table_view">テーブルビュー.</param>
	public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
	{
		// Same size for every index, taken from the prefab in Initialize; it stays zero if
		// Initialize was never called.
		return this.m_panelSize;
	}

	/// <summary>
	/// テーブルの項目オブジェクトスケールを取得します.
	/// </summary>
	/// <returns>項目オブジェクトスケール.</returns>
	/// <param name="index">項目インデックス.</param>
	/// <param name="table_view">テーブルビュー.</param>
	public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
	{
		return new Vector2(1.0f, 1.0f);
	}

    /// <summary>
    /// テーブルの項目数を取得します.
    /// </summary>
    public int GetTableItemCount(aeUITableViewComponent table_view)
    {
        // Null and empty lists both give 0.
        if (m_settingInfo.abilityList == null ||
            m_settingInfo.abilityList.Count <= 0)
        {
            return 0;
        }

        return m_settingInfo.abilityList.Count;
    }

    /// <summary>
    /// テーブルの項目オブジェクト取得タイプを取得します.
    /// </summary>
    /// <param name="index">項目インデックス.</param>
    /// <param name="table_view">テーブルビュー.</param>
	public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
	{
		return (int)aeGameObjectCache.eTag.Max;
	}

    /// <summary>
    /// テーブルの項目オブジェクトキャッシュ名を取得します.
    /// </summary>
    /// <param name="index">項目インデックス.</param>
    /// <param name="table_view">テーブルビュー.</param>
	public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
	{
		// Every index returns the same cache name.
		return "AbilitySetListItem";
	}

    /// <summary>
    /// テーブルの項目オブジェクトキャッシュを初期化します.
    /// </summary>
    /// <param name="index">項目インデックス.</param>
    /// <param name="obj">ゲームオブジェクト.</param>
    /// <param name="table_view">テーブルビュー.</param>
	public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		// A cached object is refilled for its new index and then registered again with the next
		// rolling priority.
		this.InitItem(index, obj);
		AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.btnPri+GetButtonPriority(),obj);
	}

	/// <summary>
	/// テーブルの項目オブジェクトを削除する時に呼ばれます.
	/// </summary>
	public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		// Removes the button by group and object only, so the priority it was given does not
		// matter here.
		AppButtonEventManager.Instance().DeleteButton(m_settingInfo.btnGpPri,obj);
	}

    // =========================================
    // メソッド.

    /// <summary>
    /// アイテムの初期化.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="obj"></param>
    /// <returns></returns>
    private bool InitItem(int index, GameObject obj)
    {
        if (obj == null) { return false; }

        // 能力リスト.
        if (m_settingInfo.abilityList.Count <= index) { return false; }

        // アビリティアイコンコンポーネント.
        AppMenuAbilityIcon abilityIcon = obj.GetComponent<AppMenuAbilityIcon>();
        // The prefab must carry AppMenuAbilityIcon; the sprite and collider below are optional.
        if (abilityIcon == null) { return false; }

        // 一度全部有効化しておく.
        abilityIcon.enabled = true;
        // Sprite and collider are re-enabled when present, so an object reused from the cache
        // starts enabled whatever was done to it before.
        aeNGUISpriteExtend icon = obj.GetComponent<aeNGUISpriteExtend>();
        if (icon != null)
        {
            icon.enabled = true;
        }
        BoxCollider collider = obj.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = true;
        }

        // The same icon type applies to every row.
        abilityIcon.m_type = m_settingInfo.iconType;

        // アビリティアイコン設定情報.
        AppMenuAbilityIcon.sSettingInfo settingInfo = new AppMenuAbilityIcon.sSettingInfo();
        // Cleared first, so fields not set below keep their reset values.
        settingInfo.Clear();
        // アビリティデータ.
        settingInfo.abilityData = m_settingInfo.abilityList[index];
        // アイコンオブジェクト.
        settingInfo.iconObj = GetAbilityIconAsset(settingInfo.abilityData);
        // ロック状態.
        settingInfo.isLock = m_settingInfo.abilityList[index].IsFavorite();

        abilityIcon.InitItem(settingInfo);

        // 選択してたら選択枠を表示.
        if (index == m_selItemIndex)
        {
            // The frame is shown or hidden on every fill, so a reused object never keeps a frame
            // from another index.
            abilityIcon.ShowSelectFrameObj();
        }
        else
        {
            abilityIcon.HideSelectFrameObj();
        }

        return true;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="info">設定情報.</param>
    public bool Initialize(AppMenuAbilitySetListInterface.sSettingInfo info)
    {
        // Settings are stored before measuring, so they are kept even when measuring fails and
        // false is returned.
        m_settingInfo.Set(info);

        if (m_panelSize == Vector2.zero)
        {
            // The prefab is loaded only to read its size and is then destroyed.
            GameObject obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, PREFAB_PATH, true);
            if (obj == null) { return false; }
            AppMenuAbilityIcon tmpNameIcon = obj.GetComponent<AppMenuAbilityIcon>();
            if (tmpNameIcon == null) { return false; }
            this.m_panelSize = tmpNameIcon.GetSize();
            GameObject.Destroy(obj);
        }

        // Any earlier selection is dropped on each Initialize.
        m_selItemIndex = -1;

        return true;
    }

    /// <summary>
    /// 能力リスト設定.
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public bool SetAbilityList(List<AppAbilityUserData> list)
    {
        // Null is refused and the current list stays in place.
        if (list == null) { return false; }

        m_settingInfo.abilityList = list;

        return true;
    }

    /// <summary>
    /// リストの項目削除.
    /// </summary>
    /// <param name="index"></param>
    public bool DeleteListIndex(int index)
    {
        if (m_settingInfo.abilityList == null) { return false; }

        // An index at or past the end is refused with false.
        if (m_settingInfo.abilityList.Count <= index) { return false; }

        m_settingInfo.abilityList.RemoveAt(index);
        return true;
    }

    /// <summary>
    /// リセット.
    /// </summary>
    public void Reset()
    {
        m_settingInfo.Clear();
        // A zeroed size makes the next Initialize measure again.
        m_panelSize = Vector2.zero;
        m_selItemIndex = -1;
    }

	/// <summary>
	/// 表示中で選択中要素インデックス設定.
	/// </summary>
	public void SetSelItemIndex(int index)
	{
        // Only stores the index; the frame changes when rows are next filled through InitItem.
        m_selItemIndex = index;
	}

	/// <summary>
	/// 使うプライオリティを出す.
	/// </summary>
	/// <returns></returns>
	private int GetButtonPriority()
	{
		// The pre-increment makes the first call return 1, not 0; the value wraps to 0 once it
		// passes btnPriMax.
		if( ++m_btnPriIndex > m_settingInfo.btnPriMax )
		{
			m_btnPriIndex = 0;
		}
		return m_btnPriIndex;
	}

    /// <summary>
    /// アビリティのアセット情報を取得(無ければnull).
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private GameObject GetAbilityIconAsset(AppAbilityUserData data)
    {
        // Linear search in which the first entry with a matching ability id wins.
        for (int i = 0; i < m_settingInfo.abilityInfoList.GetCount(); ++i)
        {
            if (m_settingInfo.abilityInfoList[i].abilityData.GetAbilityId() != data.GetAbilityId())
            {
                continue;
            }

            AppStateInfo.stAbilityInfo abilityInfo = m_settingInfo.abilityInfoList[i];
            // The asset data is cast to GameObject; null is returned when no entry matches.
            return (GameObject)abilityInfo.assetsInfo.data;
        }

        return null;
    }
}
