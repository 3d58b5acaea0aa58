/*
 * Keeps a persistent background layer for menus: one static instance owns a camera, a set of
 * panels and a cache of background templates loaded by resource path. Every public static method
 * goes through GetInstance, which loads the bgRoot prefab on first use. The panels act as a
 * rotating buffer. SetInActiveBg fills the panel after the shown one with a copy of a template and
 * an atlas sprite chosen by eBgId from ATLAS_LIST, then ChangeActiveBg hides the current panel and
 * shows that one. Atlas entries marked Asset get their UIAtlas only after RequestAssetBg runs a
 * bundle request whose completion callback writes the loaded atlases back into ATLAS_LIST. All
 * bookkeeping lives in static fields created in Awake, so Awake must run before any other member
 * is used.
 */
using System;
using UnityEngine;

public class AppBGComponent : aeMonoBehaviourBase
{
    //	背景データをアセットバンドルへ置いておく
    //	読み込みはメニューごとで行う
    //	使い終わったら削除

    private const string REQUEST_NAME = "AppBGComponent";   //	アセットバンドルリクエスト名

    /// <summary>
    /// Used whenever SetBg receives a null or empty path, and loaded as the first template when
    /// GetInstance creates the root.
    /// </summary>
    private const string DEFAULT_BG_PATH = "Prefabs/Menu/Bg/DefaultBg";    //	アセットではなく、サンプル用のデフォルト

    /// <summary>
    /// Invisible doubles as the no-background value: cleared panel records hold it, GetPanelBgId
    /// returns it for out-of-range panels, and SetBgAtlas disables the sprite for it instead of
    /// looking up an atlas.
    /// </summary>
    public enum eBgId
    {
        AbilityList,        // アビリティリスト
        AbilityDetail,        // アビリティ詳細
        CharacterList,        // キャラクタリスト
        CharacterDetail,        // キャラクタ詳細
        QuestStory,     //  クエスト選択（ストーリー）
        QuestEvent,     //  クエスト選択（イベント）
        QuestSpecial,   //  クエスト選択（スペシャル）
        MyPage,        // マイページ
        LimitBreak,     // 限界突破
        Sell,           // 売却
        Piece,          // ピース
        Maintenance,    // メンテナンス
        Infomation,     //	お知らせ
        Etc,            //	その他（ログイン中のiosなど）

        GashaUnit,      //	ガシャ（ユニット）
        GashaAbi,       //	ガシャ（アビリティ）
        Invisible,      //  非表示
    }

    /// <summary>
    /// RequestAssets skips Local entries; every other entry goes through RequestAssetBundle, and
    /// its atlas is filled in only when the bundle load finishes.
    /// </summary>
    public enum eDataTypeId	//	データ種類
    {
        Local = 0,          //	携帯ローカル
        Asset,          //	アセットバンドル（ローディング中に落とす必要あり）
    }

    //	背景データ情報
    private struct stBgInfo
    {
        /*
         *	use
         *	Clear()		クリア
         *	DeleteBg()	リストに追加したものをここで削除しなくてはならない
         */

        public string prefabPath;    //	パス
        public GameObject panel;     //  親パネル
        /// <summary>
        /// For entries in m_bg_list this is the inactive template loaded from resources; for
        /// entries in m_panel_info_list it is a copy parented under the panel.
        /// </summary>
        public GameObject bg;        //	データ
        public eBgId id;             //	背景Id

        /// <summary>
        /// Forgets the references without destroying anything, so it suits fresh records; because
        /// the struct is a value type, the reset persists only when the caller works on the stored
        /// element or writes the value back.
        /// </summary>
        public void Clear()
        {
            prefabPath = null;
            panel = null;
            bg = null;
            id = eBgId.Invisible;
        }

        /// <summary>
        /// リストデータ削除
        /// </summary>
        public void DeleteBg()
        {
            // Destroys the held object but keeps the panel reference, so the slot can be refilled;
            // as with Clear, a caller holding a copy must store it back for the reset fields to
            // stick.
            if (bg != null) {
                UnityEngine.Object.Destroy(bg);
            }
            prefabPath = null;
            bg = null;
            id = eBgId.Invisible;
        }
    }

    /// <summary>
    /// Pairs a background id with the handle returned by the bundle request and, once
    /// OnEndOneAssetLoad succeeds, the loaded object.
    /// </summary>
    private struct stBgAssetInfo
    {
        public AppBGComponent.eBgId id;
        public AppMenuAssets.sAssetsLoadInfo assetsInfo;  //	ロード情報
    }

    /// <summary>
    /// Inspector-edited mapping from a background id to the atlas and sprite name drawn for it; for
    /// Asset entries the atlas is written at runtime by SetAssetsInfoToAtlasInfo.
    /// </summary>
    [Serializable]
    public struct stBgAtlasInfo
    {
        public AppBGComponent.eBgId id;
        public AppBGComponent.eDataTypeId dataType;
        public UIAtlas atlas;
        public string spName;
    }

    /// <summary>
    /// Static so the static API can reach the component; set only in Awake and cleared in
    /// OnDestroy.
    /// </summary>
    private static AppBGComponent m_instance = null;
    /// <summary>
    /// Nearest ancestor carrying aeUIRootComponent; Show and Hide toggle this object, and it is
    /// kept across scene loads.
    /// </summary>
    private static GameObject m_root_object = null;

    //	インスペクタ
    [SerializeField] private Camera CAMERA = null;          //	表示用カメラ
    [SerializeField] private stBgAtlasInfo[] ATLAS_LIST = null;    //	アトラスデータ
    /// <summary>
    /// Its length fixes the number of panel slots in m_panel_info_list and the wrap point of the
    /// rotating panel index.
    /// </summary>
    [SerializeField] private GameObject[] PANEL_LIST = null;       //	背景パネルリスト

    /// <summary>
    /// Rebuilt on each RequestAssets call; records are matched to load callbacks by handle.
    /// </summary>
    private static aeList<stBgAssetInfo> m_bg_assets_list = null;   //  背景アセットリスト
    /// <summary>
    /// Template cache keyed by prefab path; AddBg never adds a second entry for the same path, and
    /// panels only ever receive copies of these objects.
    /// </summary>
    private static aeList<stBgInfo> m_bg_list = null;           //	背景データリスト
    private static stBgInfo[] m_panel_info_list = null;         //  パネルごとの背景データ
    /// <summary>
    /// Starts at 0 even before any panel holds a background; ChangeActive moves it only after the
    /// target panel has an object.
    /// </summary>
    private static int m_showPanelIndex = 0;                    //	表示中のパネルを差す
    private static bool m_isAssetsRequest = false;     //  アセットデータロード中

    private void Awake()
    {
        // Static state is created here and nowhere else, so AddBg, GetBgIndex and the panel
        // methods depend on this having run.
        m_instance = aeGameObject.GetComponent<AppBGComponent>(GetGameObject());
        m_root_object = GetRootObject();
        //	DontDestroyOnLoad
        aeGameObject.DontDeleteOnLoad(m_root_object);

        m_bg_assets_list = new aeList<stBgAssetInfo>(32);
        m_bg_list = new aeList<stBgInfo>(32);
        // One record per panel, each starting with id Invisible and no object.
        m_panel_info_list = new stBgInfo[PANEL_LIST.Length];
        for (int i = 0; i < m_panel_info_list.Length; i++) {
            m_panel_info_list[i].Clear();
        }
        m_showPanelIndex = 0;
        m_isAssetsRequest = false;
    }

    /// <summary>
    /// Returns the cached root when set; otherwise walks up the parent chain and returns the first
    /// ancestor with aeUIRootComponent, or null if none. The walk starts at the parent, so this
    /// object itself is never returned.
    /// </summary>
    private GameObject GetRootObject()
    {
        if (m_root_object != null) {
            return m_root_object;
        }

        //	親のオブジェクト検査
        GameObject retObject = aeGameObject.GetParentObject(this.GetGameObject());

        while (true) {
            if (retObject == null) {
                break;
            }
            aeUIRootComponent component = aeGameObject.GetComponent<aeUIRootComponent>(retObject);
            if (component != null) {
                return retObject.gameObject;
            }

            retObject = aeGameObject.GetParentObject(retObject);
        }
        return null;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Destroys the cached templates and drops any pending bundle request under REQUEST_NAME
        // before the static references are cleared.
        ClearBgList();

        AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);
        //	実体を所持したままシーンを移動した場合ここを通る
        if (m_root_object != null) {
            m_root_object = null;
        }
        if (m_instance != null) {
            m_instance = null;
        }
    }

    /// <summary>
    /// インスタンス取得
    /// </summary>
    /// <returns></returns>
    private static AppBGComponent GetInstance()
    {
        if (m_instance == null) {
            // On first use the bgRoot prefab is loaded and renamed; m_instance and the template
            // list are only set by Awake, so this relies on that object running it, after which
            // the default background is preloaded into the cache. If Awake has not run, null is
            // returned.
            GameObject obj = aeResource.Load<GameObject>("Prefabs/UI/bgRoot", true);
            aeGameObject.SetName(obj, "bgRoot");
            if (AppBGComponent.AddBg(DEFAULT_BG_PATH) == -1) {
                //	初期化失敗
            }
        }
        return m_instance;
    }

    /// <summary>
    /// 背景表示
    /// </summary>
    public static void Show()
    {
        // Toggles the whole root object found by GetRootObject rather than a single panel.
        aeGameObject.SetActive(GetInstance().GetRootObject(), true);
    }

    /// <summary>
    /// 背景非表示
    /// </summary>
    public static void Hide()
    {
        aeGameObject.SetActive(GetInstance().GetRootObject(), false);
    }

    /// <summary>
    /// 非描画パネルに指定した背景セット
    /// これで描画用パネルに登録してあるデータが次回ロード時に表示されます（挙動おかしい）
    /// </summary>
    /// <param name="id">背景Id</param>
    /// <param name="prefabPath">プレハブパス</param>
    public static bool SetInActiveBg(eBgId id, string prefabPath = null)
    {
        AppBGComponent obj = GetInstance();

        // Targets the panel after the shown one, wrapping to 0: with two panels, shown index 0
        // gives 1, and shown index 1 gives 2, which wraps to 0. The background appears only after
        // ChangeActiveBg switches to that panel.
        int index = m_showPanelIndex + 1;
        if (index < 0) { index = 0; }
        if (index >= m_panel_info_list.Length) { index = 0; }
        return GetInstance().SetBg(index, id, prefabPath);
    }

    /// <summary>
    /// 指定した背景セット
    /// </summary>
    /// <param name="index">指定パネル</param>
    /// <param name="id">背景Id</param>
    /// <param name="prefabPath">プレハブパス</param>
    public static bool SetBgIndex(int index, eBgId id, string prefabPath = null)
    {
        return GetInstance().SetBg(index, id, prefabPath);
    }

	/// <summary>
	/// 描画中の背景設定情報を返す
	/// </summary>
	/// <returns>背景Id</returns>
    public static eBgId GetActiveBgId()
    {
        AppBGComponent obj = GetInstance();
        // Reports the id recorded for the shown panel, which SetBgAtlas updates only when it
        // succeeds.
        return obj.GetPanelBgId(m_showPanelIndex);
    }

    /// <summary>
    /// 表示パネル切り替え
    /// </summary>
    public static bool ChangeActiveBg()
    {
        AppBGComponent obj = AppBGComponent.GetInstance();
        // Uses the same wrap rule as SetInActiveBg, so the two calls address the same panel when
        // nothing changes m_showPanelIndex in between.
        int index = m_showPanelIndex + 1;
        if (index < 0) { index = 0; }
        if (index >= m_panel_info_list.Length) { index = 0; }
        return obj.ChangeActive(index);
    }

    /// <summary>
    /// 背景データ全削除
    /// </summary>
    public static bool DeleteBgAll()
    {
        // Destroys each panel's copy but leaves the template cache in m_bg_list intact.
        return GetInstance().DeletePanelBgAll();
    }

    /// <summary>
    /// 背景カメラの深度取得
    /// </summary>
    public static float GetCamDepth()
    {
        if (GetInstance().CAMERA == null) {
            // float.MinValue signals that no camera is assigned.
            return float.MinValue;
        }
        return GetInstance().CAMERA.depth;
    }

    /// <summary>
    /// 背景カメラの深度設定
    /// </summary>
    /// <param name="value">深度値</param>
    public static bool SetCamDepth(float value)
    {
        if (GetInstance().CAMERA == null) {
            return false;
        }
        GetInstance().CAMERA.depth = value;
        return true;
    }

    /// <summary>
    /// 呼出し情報取得・無ければ設定
    /// </summary>
    /// <param name="id">背景Id</param>
    /// <param name="prefabPath">プレハブパス</param>
    /// <returns></returns>
    private bool SetBg(int panelIndex, eBgId id, string prefabPath)
    {
        //	指定パスが空ならデフォルトを指定するようにする
        string path = prefabPath;
        // Falling back to the default path means every panel gets some object to draw on.
        if (string.IsNullOrEmpty(path)) {
            path = DEFAULT_BG_PATH;
        }

        // The object must be in place before the atlas step, because SetBgAtlas reads the sprite
        // component from it; if the atlas step then fails, the new object stays in the panel while
        // the recorded id keeps its old value.
        if (!SetBgPanel(panelIndex, path)) {
            return false;
        }

        if (!SetBgAtlas(panelIndex, id)) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// パネルに設定してある背景の削除
    /// </summary>
    /// <param name="panelIndex">パネルIndex</param>
    private bool DeletePanelBg(int panelIndex)
    {
        //	パネル登録データ判定
        if (m_panel_info_list == null) {
            return false;
        }
        // Indices at or past the panel count return false; otherwise DeleteBg runs on the array
        // element itself, so no write-back is needed.
        if (m_panel_info_list.Length <= panelIndex) {
            return false;
        }
        m_panel_info_list[panelIndex].DeleteBg();
        return true;
    }

    /// <summary>
    /// パネルに設定してある背景の削除For全
    /// </summary>
    private bool DeletePanelBgAll()
    {
        //	パネル登録データ判定
        if (m_panel_info_list == null) {
            return false;
        }

        // Keeps going after a failure so every slot is tried; the result is false if any slot
        // failed.
        bool res = true;
        for (int i = 0; i < m_panel_info_list.Length; ++i) {
            if (!DeletePanelBg(i)) {
                res = false;
            }
        }
        return res;
    }

    private bool SetBgPanel(int panelIndex, string prefabPath)
    {
        //	格納パネル判定
        if (PANEL_LIST.Length <= panelIndex) {
            //	それ以下は無いものとして返す
            return false;
        }
        if (string.IsNullOrEmpty(prefabPath)) {
            //	設定したパスがヌルorエンプティならNG
            return false;
        }

        //	判定
        stBgInfo info = m_panel_info_list[panelIndex];
        // Nothing is rebuilt when the slot already holds the same path, so repeated calls keep the
        // existing copy; otherwise the old copy is destroyed first and a fresh copy of the
        // template is parented under the panel with zero position and unit scale.
        if (string.IsNullOrEmpty(info.prefabPath) || !info.prefabPath.Equals(prefabPath)) {
            //	パスが違うか、登録がありません

            info.DeleteBg();
            
            //	登録処理
            GameObject bg = this.GetBgObject(prefabPath);
            if (bg == null) {
                return false;
            }
            bg.transform.parent = PANEL_LIST[panelIndex].transform;
            bg.transform.localPosition = Vector3.zero;
            bg.transform.localScale = Vector3.one;
            info.bg = bg;
            info.prefabPath = prefabPath;
            info.panel = PANEL_LIST[panelIndex];
            // info is a copy of the array element, so it must be stored back for the new object,
            // path and panel to take effect.
            m_panel_info_list[panelIndex] = info;
        }
        return true;
    }

    private bool SetBgAtlas(int panelIndex, eBgId id)
    {
        //	格納パネル判定
        if (PANEL_LIST.Length <= panelIndex) {
            //	それ以下は無いものとして返す
            return false;
        }
        if (m_panel_info_list.Length <= panelIndex) {
            //	登録情報無し
            return false;
        }
        // Requires the slot to already hold an object with an aeNGUISpriteExtend component, which
        // is why SetBg runs SetBgPanel first.
        if (m_panel_info_list[panelIndex].bg == null) {
            //	描画オブジェクトが無い
            return false;
        }

        //	判定
        stBgInfo info = m_panel_info_list[panelIndex];
        aeNGUISpriteExtend component = info.bg.GetComponent<aeNGUISpriteExtend>();
        if (component == null) {
            //	描画コンポーネントが無い
            return false;
        }
        if (id != eBgId.Invisible) {
            //	登録してある情報から描画用アトラス情報取得
            stBgAtlasInfo atlasInfo = GetAtlasInfo(id);
            // A null atlas covers both an id missing from ATLAS_LIST and an Asset entry whose
            // bundle has not finished loading; either way the sprite and recorded id are left
            // unchanged.
            if (atlasInfo.atlas == null) {
                return false;
            }

            //	取得したアトラスからコンポーネントの反映処理
            component.atlas = atlasInfo.atlas;
            component.spriteName = atlasInfo.spName;
            component.enabled = true;
        } else {
            //	非表示
            component.enabled = false;
        }

        //	登録
        info.id = id;
        // Written back for the same reason as in SetBgPanel: info is a copy.
        m_panel_info_list[panelIndex] = info;
        return true;
    }

    /// <summary>
    /// 背景データ全削除
    /// </summary>
    private void ClearBgList()
    {
        // Destroys every cached template, skipping entries whose object is already gone, then
        // empties the cache; panel copies are separate objects and are not touched.
        if (m_bg_list == null) {
            return;
        }

        //	登録してある背景のデストロイ
        for (int i = 0; i < m_bg_list.GetCount(); i++) {
            stBgInfo list_info = m_bg_list[i];
            if (list_info.bg == null) {
                continue;
            }
            m_bg_list[i].DeleteBg();
        }
        m_bg_list.Clear();
    }

    /// <summary>
    /// 背景情報削除
    /// </summary>
    /// <param name="index">リスト上の番号</param>
    private void DeleteBgList(int index)
    {
        // Destroys a template and removes its entry, shifting later indices down by one.
        if (index >= m_bg_list.GetCount()) {
            return;
        }
        m_bg_list[index].DeleteBg();
        m_bg_list.RemoveAt(index);
    }

    /// <summary>
    /// 背景アトラスの情報取得
    /// </summary>
    /// <param name="id">背景Id</param>
    private stBgAtlasInfo GetAtlasInfo(eBgId id)
    {
        // Returns the first ATLAS_LIST entry with the id, or a default struct whose atlas is null
        // when none matches, which callers treat as failure.
        stBgAtlasInfo retData = new stBgAtlasInfo();
        if (ATLAS_LIST == null) {
            return retData;
        }

        for (int i = 0; i < ATLAS_LIST.Length; ++i) {
            if (ATLAS_LIST[i].id != id) {
                continue;
            }
            return ATLAS_LIST[i];
        }

        return retData;
    }

    /// <summary>
    /// 背景情報の取得
    /// </summary>
    /// <param name="path">背景パス</param>
    private static stBgInfo GetBgInfo(string path)
    {
        // Looks up the template record for path, loading it through AddBg if absent; on load
        // failure it returns a cleared record with no object and id Invisible.
        int get_bg_index = GetBgIndex(path);
        if (get_bg_index == -1) {
            get_bg_index = AddBg(path);
            if (get_bg_index == -1) {
                stBgInfo retInfo = new stBgInfo();
                retInfo.Clear();
                return retInfo;
            }
        }
        return m_bg_list[get_bg_index];
    }

    /// <summary>
    /// 背景のコピーオブジェクトを返す
    /// </summary>
    /// <param name="path">背景パス</param>
    private GameObject GetBgObject(string path)
    {
        // Loads the template on first request; if a cached template has since been destroyed, its
        // stale entry is removed and the template reloaded. The caller receives a copy, so
        // destroying a panel's object does not touch the cache.
        int get_bg_index = GetBgIndex(path);
        if (get_bg_index == -1) {
            get_bg_index = AddBg(path);
            if (get_bg_index == -1) {
                return null;
            }
        }
        stBgInfo bg_info = m_bg_list[get_bg_index];
        if (bg_info.bg == null) {
            DeleteBgList(get_bg_index);

            get_bg_index = AddBg(path);
            if (get_bg_index == -1) {
                return null;
            }
            bg_info = m_bg_list[get_bg_index];
        }

        return aeGameObject.Copy<GameObject>(bg_info.bg);
    }

    /// <summary>
    /// パネルに登録してあるIdを返す
    /// </summary>
    /// <param name="index">パネルIndex</param>
    private eBgId GetPanelBgId(int index)
    {
        if (index < 0) {
            return eBgId.Invisible;
        }
        if (m_panel_info_list.Length <= index) {
            return eBgId.Invisible;
        }

        return m_panel_info_list[index].id;
    }

    /// <summary>
    /// 背景情報に背景データを登録
    /// </summary>
    private static int AddBg(string path)
    {
        // Returns the existing index for an already cached path instead of loading again, and -1
        // for an empty path or a failed load.
        if (string.IsNullOrEmpty(path)) {
            return -1;
        }
        //	背景リスト取得
        int get_bg_index = GetBgIndex(path);
        //	ここだけ
        if (get_bg_index != -1) {
            return get_bg_index;
        }

        //	登録作成
        stBgInfo info = new stBgInfo();
        info.Clear();

        //	リソースから背景データを取得
        GameObject obj = aeResource.Load<GameObject>((int)Environment.eResourceTag.BG, path, true);
        if (obj == null) {
            return -1;
        }
        //	設定を初期値に戻す
        obj.transform.parent = null;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(false);

        //	背景登録
        info.bg = obj;
        info.prefabPath = path;

        //	背景リストに追加
        m_bg_list.Add(info);

        // The new entry is at the end: with three templates already cached, the count becomes 4
        // and the returned index is 3.
        return m_bg_list.GetCount() - 1;
    }

    /// <summary>
    /// コンポーネントパスに含まれる背景のインデックスを取得
    /// 無い時は-1
    /// </summary>
    /// <param name="path">コンポーネントパス</param>
    private static int GetBgIndex(string path)
    {
        // Linear search by exact path; -1 means not cached.
        for (int i = 0; i < m_bg_list.GetCount(); i++) {
            if (!m_bg_list[i].prefabPath.Equals(path)) {
                continue;
            }
            return i;
        }
        return -1;
    }

    /// <summary>
    /// 背景パネル切り替え
    /// </summary>
    /// <param name="index">パネルのリスト番号</param>
    private bool ChangeActive(int index) {
        // Fails without changing anything if the target index is past the panel count or its slot
        // has no object.
        if (index >= m_panel_info_list.Length) {
            return false;
        }

        //	ターゲットが設定されているか
        if (m_panel_info_list[index].bg == null) {
            return false;
        }

        //	既に表示中のパネルが指定されていたら非表示にする
        if (m_showPanelIndex >= 0 && m_panel_info_list[m_showPanelIndex].bg != null) {
            m_panel_info_list[m_showPanelIndex].bg.SetActive(false);
        }

        //	表示処理
        m_panel_info_list[index].bg.SetActive(true);

        //	表示パネル更新
        m_showPanelIndex = index;

        return true;
    }

    private bool SetAssetsInfoToAtlasInfo()
    {
        // For each loaded asset record, the first ATLAS_LIST entry with the same id gets the
        // UIAtlas component of the loaded object; ATLAS_LIST is an array, so the element is
        // updated in place. The result is true in every case.
        for (int i = 0; i < m_bg_assets_list.GetCount(); ++i) {
            //  セットアトラス---------------------------------------------------------
            stBgAssetInfo AssetInfo = m_bg_assets_list[i];
            for (int j = 0; j < ATLAS_LIST.Length; ++j) {
                if (ATLAS_LIST[j].id != AssetInfo.id) {
                    continue;
                }

                ATLAS_LIST[j].atlas = aeGameObject.GetComponent<UIAtlas>( (GameObject)AssetInfo.assetsInfo.data );
                break;
            }
        }
        return true;
    }

    /// <summary>
    /// 背景のアセットロードを行う
    /// </summary>
    public static void RequestAssetBg()
    {
        GetInstance().RequestAssets();
    }

    /// <summary>
    /// 読み込み中か
    /// </summary>
    public static bool IsNowAssetsRequest()
    {
        // True from RequestAssets until OnEndAssetsLoad or DeleteRequestAssetsBg clears it, so
        // callers can poll it to wait for the atlases.
        return m_isAssetsRequest;
    }

    /// <summary>
    /// リクエストの削除
    /// </summary>
    public static void DeleteRequestAssetsBg()
    {
        GetInstance().DeleteRequestAssets();
    }

    /// <summary>
    /// リクエストの削除
    /// </summary>
    private void DeleteRequestAssets()
    {
        // Cancels the pending request by name and clears the flag so that a later RequestAssets
        // can start again; atlases already written stay in ATLAS_LIST.
        AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);
        m_isAssetsRequest = false;
    }

    /// <summary>
    /// リクエスト
    /// </summary>
    private bool RequestAssets()
    {
        //  リクエスト中ならリクエストを行わない
        if (m_isAssetsRequest) {
            // A second call while a request is pending starts nothing but still returns true.
            return true;
        }

        m_isAssetsRequest = true;

        //  リクエストリスト更新
        m_bg_assets_list.Clear();

        //  リクエスト行う------------------------------
        AppMenuAssetBundleRequest.Instance().BeginRequest( REQUEST_NAME, OnEndAssetsLoad, OnEndOneAssetLoad );

        //  共通で使用する背景を取る - 現在は個別になっているのでアトラスの値はnull、あまり良くない処理
        for (int i = 0; i < ATLAS_LIST.Length; ++i) {
            // Local entries keep their inspector atlas; every other entry is queued between
            // BeginRequest and EndRequest under REQUEST_NAME, with results delivered to the two
            // callbacks passed to BeginRequest.
            if (ATLAS_LIST[i].dataType == eDataTypeId.Local) {
                continue;
            }
            RequestAssetBundle( ATLAS_LIST[i] );
        }

        AppMenuAssetBundleRequest.Instance().EndRequest(REQUEST_NAME);

        return true;
    }

    /// <summary>
    /// アトラスの情報からtable, 名前, Requestリストを作る
    /// </summary>
    private bool RequestAssetBundle(stBgAtlasInfo info)
    {
        stBgAssetInfo new_info = new stBgAssetInfo();
        // MyPage gets a record without a bundle request, so its handle stays at the default 0.
        // QuestEvent, QuestSpecial, GashaUnit and GashaAbi each request the same bundle name and
        // keep their own returned handle. Any other id is not recorded and returns false.
        switch (info.id) {
        case eBgId.MyPage:
            new_info.id = eBgId.MyPage;
            break;
        case eBgId.QuestEvent:
            new_info.id = eBgId.QuestEvent;
            new_info.assetsInfo.handle = AppMenuAssetBundleRequest.Instance().RequestBG(REQUEST_NAME, "questgasha", false);
            break;
        case eBgId.QuestSpecial:
            new_info.id = eBgId.QuestSpecial;
            new_info.assetsInfo.handle = AppMenuAssetBundleRequest.Instance().RequestBG(REQUEST_NAME, "questgasha", false);
            break;
            
        case eBgId.GashaUnit:
            new_info.id = eBgId.GashaUnit;
            new_info.assetsInfo.handle = AppMenuAssetBundleRequest.Instance().RequestBG(REQUEST_NAME, "questgasha", false);
            break;
        case eBgId.GashaAbi:
            new_info.id = eBgId.GashaAbi;
            new_info.assetsInfo.handle = AppMenuAssetBundleRequest.Instance().RequestBG(REQUEST_NAME, "questgasha", false);
            break;

        default: return false;
        }

        m_bg_assets_list.Add(new_info);
        return true;
    }

    /// <summary>
    /// アセットのロード後にここにくる
    /// handle_idが一致する部分のdataを指定の数字へ代入する
    /// </summary>
    private void SetAssetData(long handle_id, GameObject data)
    {
        // Stores data in the first record whose handle matches; ListSet is a struct copy, so it is
        // written back into the list.
        for (int i = 0; i < m_bg_assets_list.GetCount(); ++i) {
            //  リストリンク
            stBgAssetInfo ListLink = m_bg_assets_list[i];
            if (ListLink.assetsInfo.handle != handle_id) {
                continue;
            }

            //  リスト更新
            stBgAssetInfo ListSet = m_bg_assets_list[i];
            ListSet.assetsInfo.data = data;
            m_bg_assets_list[i] = ListSet;

            break;
        }
    }

    /// <summary>
    /// アセットロード失敗時にここにくる
    /// ハンドルIdから背景タイプを返す
    /// </summary>
    private bool GetAssetDataType(long handle_id, ref eBgId id)
    {
        // Returns true and sets id when a record has the handle; otherwise id is left as passed
        // in.
        for (int i = 0; i < m_bg_assets_list.GetCount(); ++i) {
            //  リストリンク
            stBgAssetInfo ListLink = m_bg_assets_list[i];
            if (ListLink.assetsInfo.handle != handle_id) {
                continue;
            }

            id = m_bg_assets_list[i].id;
            return true;
        }

        return false;
    }

    /// <summary>
    /// １つ分のアセット読み込みが完了したら呼ばれる
    /// </summary>
    private void OnEndOneAssetLoad(GameObject data, long handle, aeAssetBundleManager.eDownLoadState state, string error = "")
    {
        // On failure the data is not stored, and a warning names the background by its numeric id,
        // or reports an unknown background when the handle matches no record.
        if (state != aeAssetBundleManager.eDownLoadState.Success) {
            eBgId id = eBgId.Etc;
            if ( GetAssetDataType(handle, ref id) ) {
                string war_msg = string.Format( "背景読み込み失敗  {0}", (int)id );
                aeDebug.Warning( war_msg );
            } else {
                aeDebug.Warning("不明な背景読み込み失敗");
            }
            return;
        }

        SetAssetData(handle, data);
    }

    /// <summary>
    /// 全てのアセット読み込みが完了したら呼ばれる
    /// </summary>
    private void OnEndAssetsLoad()
    {
        // Copies the loaded atlases into ATLAS_LIST, then releases the request and clears the
        // flag, so the atlases are in place by the time IsNowAssetsRequest reports false.
        SetAssetsInfoToAtlasInfo();
        AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);
        m_isAssetsRequest = false;
    }
}
