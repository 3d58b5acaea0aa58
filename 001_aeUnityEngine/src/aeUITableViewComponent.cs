/*
 * Shows a grid of items from an aeTableViewDataInterface target inside an NGUI scroll view,
 * keeping live objects only for items in or near the clip area and returning the rest to
 * aeGameObjectCache. Initialize sizes the grid, builds a scroll object and collider to cover it,
 * and places every slot. Each pan through SetDragAmount or MoveRelative, and each frame a
 * SpringPanel runs, calls OnTableShift, which reads the clip region, works out the visible row and
 * column range, and creates or removes objects. Update also polls the pointer to find the pressed
 * item and advances tweens and panel fades. m_table_view_data holds one slot per item in row-major
 * order, m_info.column slots per row, and is shared with the drag-adhesion and tween helpers.
 */
using UnityEngine;
using System;

public class aeUITableViewComponent : aeUIScrollViewComponent
{
    /// <summary>
    /// One slot per table item. The drawn position is local_position + offset + tween_offset:
    /// local_position comes from the grid layout, offset from the slanting effect and tween_offset
    /// from tweens. The slots live in an array of structs, so changes must go through
    /// m_table_view_data[i].Method(); calling a method on a copy changes only the copy.
    /// </summary>
    public struct stTableViewData
    {
        public Vector3 local_position;
        public Vector3 offset;
        public Vector3 tween_offset;

        public GameObject instance;
        public Transform transform;
        public Vector2 size;
        public Vector2 scale;

        public int cache_type;
        public string cache_name;

        public GameObject[] childObjList;

        /// <summary>
        /// Copies every field, including the instance and childObjList references, so after the
        /// copy both slots point at the same objects. DeleteItem and InsertItem use it to shift
        /// slots along the array.
        /// </summary>
        public void Set(stTableViewData info)
        {
            local_position = info.local_position;
            offset = info.offset;
            tween_offset = info.tween_offset;

            instance = info.instance;
            transform = info.transform;
            size = info.size;
            scale = info.scale;

            cache_type = info.cache_type;
            cache_name = info.cache_name;
            childObjList = info.childObjList;
        }
        /// <summary>
        /// Puts the slot back to empty. cache_type -1 and the default cache name match the fallback
        /// that AddObject uses. InsertItem calls this on the new slot so that it holds no object
        /// and draws nothing until AddObject fills it.
        /// </summary>
        public void Clear()
        {
            // Vector2.zero converts with z set to 0, the same result as Vector3.zero.
            local_position = Vector2.zero;
            offset = Vector3.zero;
            tween_offset = Vector3.zero;

            instance = null;
            transform = null;
            size = Vector2.zero;
            scale = Vector2.zero;

            cache_type = -1;
            cache_name = "aeUITableScrollViewComponent";

            childObjList = null;
        }
        /// <summary>
        /// Tests overlap by centre distance against half sizes on both axes. For example, local x
        /// 150 with no offsets and clip.x 0 gives tmpX 150. An item 100 wide at scale 1 gives 150 -
        /// 50 = 100. With clip.z 300 the limit is 150, and 100 &lt; 150, so the item overlaps. The
        /// test is strict, so an item whose edge just touches the clip edge counts as out.
        /// </summary>
        public bool IsInBounds(Vector4 clip)
        {
            float tmpX = local_position.x + offset.x + tween_offset.x - clip.x;
            float tmpY = local_position.y + offset.y + tween_offset.y - clip.y;
            if ((Mathf.Abs(tmpX) - (size.x * scale.x * 0.5f)) < (clip.z * 0.5f) &&
                (Mathf.Abs(tmpY) - (size.y * scale.y * 0.5f)) < (clip.w * 0.5f))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// X axis only. CreateDrawArea runs this on the first row's slots to find the visible
        /// columns.
        /// </summary>
        public bool IsInBoundsX(Vector4 clip)
        {
            float tmpX = local_position.x + offset.x + tween_offset.x - clip.x;
            if ((Mathf.Abs(tmpX) - (size.x * scale.x * 0.5f)) < (clip.z * 0.5f))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Y axis only. CreateDrawArea runs this on the first slot of each row to find the visible
        /// rows.
        /// </summary>
        public bool IsInBoundsY(Vector4 clip)
        {
            float tmpY = local_position.y + offset.y + tween_offset.y - clip.y;
            if ((Mathf.Abs(tmpY) - (size.y * scale.y * 0.5f)) < (clip.w * 0.5f))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Binds a new object to the slot and applies only the stored scale and the base grid
        /// position. Offset and tween offset are not applied here, so AddObject calls
        /// SetSlantingPosition afterwards when slanting is enabled.
        /// </summary>
        public void SetInstanceInTransform(GameObject ins)
        {
            instance = ins;
            transform = ins.transform;
            transform.localScale = scale;     // スケールは変わらないので子供も
            transform.localPosition = local_position;
        }
        /// <summary>
        /// Puts the object at its grid position plus the slanting offset and leaves tween_offset
        /// out. A slot with no object is skipped.
        /// </summary>
        public void SetDefaultPosition()
        {
            if (instance == null)
                return;
            transform.localPosition = local_position + offset;
        }
        /**
         * 遠近法確認　スクロールと逆方向にどれだけスライドしているか
         */
        public void SetSlantingPosition(UIScrollView.Movement type, UIPanel panel, float slantingValue)
        {
            // Slanting needs the panel, a live object and a one-axis movement type; in any other
            // case the object keeps its current position.
            if (panel == null)
                return;

            if (instance == null)
                return;

            if (UIScrollView.Movement.Vertical != type &&
                UIScrollView.Movement.Horizontal != type)
            {
                return;
            }

            // tmp is the clip centre in the panel's parent space: the panel position plus
            // clipOffset plus the centre of the base clip region. localPos is then the item's
            // position relative to that centre in the same space.
            Vector3 tmp = panel.gameObject.transform.localPosition + (Vector3)panel.clipOffset;
            tmp.x += panel.baseClipRegion.x;
            tmp.y += panel.baseClipRegion.y;

            // スクロール量を得る
            Vector3 localPos = transform.localPosition + panel.gameObject.transform.localPosition;
            localPos -= tmp;

            Vector3 refRate = new Vector3();
            refRate = Vector3.zero;
            // refRate is the distance from the clip centre as a fraction of half the clip size, 0
            // at the centre and ±1 at the edges. For example, with finalClipRegion.z 400 an item
            // 100 right of the centre gives 100 / 200 = 0.5.
            if (localPos.x != 0)
            {
                refRate.x = localPos.x / (panel.finalClipRegion.z * 0.5f);
            }
            if (localPos.y != 0)
            {
                refRate.y = localPos.y / (panel.finalClipRegion.w * 0.5f);
            }

            Vector3 pos = local_position;
            offset = Vector3.zero;
            // offset is cleared first so the axis that is not used stays 0. When scrolling
            // vertically, items slide sideways by refRate.y * slantingValue / 2. With
            // slantingValue 20, an item at the top edge (refRate.y 1) moves +10 in x and one at
            // the bottom edge moves -10. Horizontal scrolling moves items in y instead.
            // tween_offset is left out of the position.
            if (UIScrollView.Movement.Vertical == type)
            {
                offset.x = refRate.y * (slantingValue * 0.5f);
            }
            else if (UIScrollView.Movement.Horizontal == type)
            {
                offset.y = refRate.x * (slantingValue * 0.5f);
            }
            pos += offset;

            transform.localPosition = pos;
        }
        /// <summary>
        /// Stores the tween displacement and applies the full sum of grid position, slanting offset
        /// and tween offset. A slot with no object is ignored.
        /// </summary>
        public void UpdateTweenOffset(Vector3 pos)
        {
            if (instance == null)
                return;

            tween_offset = pos;
            transform.localPosition = local_position + offset + tween_offset;
        }
        /// <summary>
        /// Moves the object back to its bare grid position, dropping both offsets. It returns false
        /// for an empty slot; InitializeTableItemsPosition calls it with update_pos true after the
        /// grid is rebuilt.
        /// </summary>
        public bool UpdatePosition()
        {
            if (instance == null)
                return false;

            transform.localPosition = local_position;
            return true;
        }
        /// <summary>
        /// Destroys the object through aeGameObject.Delete. DeleteObject, by contrast, deactivates
        /// the object and registers it in the cache for reuse. Only DeleteAllTableViewData uses
        /// this destroying path.
        /// </summary>
        public void DeleteInstance()
        {
            if (instance != null)
            {
                aeGameObject.Delete(instance);

                instance = null;
                transform = null;
            }
        }
    }
    /// <summary>
    /// Inclusive index ranges of columns and rows. A value of -1 means no column or row was found
    /// on that axis, and UpdateDraw then draws nothing on that axis.
    /// </summary>
    public struct stDrawArea
    {
        public int st_column_idx;
        public int end_column_idx;
        public int st_row_idx;
        public int end_row_idx;

        public void Clear()
        {
            st_column_idx = end_column_idx = st_row_idx = end_row_idx = -1;
        }
    }

    /**
     * テーブルビュー上の情報をまとめた構造体
      */
    public struct stInfo
    {
        /// <summary>
        /// max is the item count, column is the number of slots per row and row is max / column
        /// rounded up (see InitTableSize).
        /// </summary>
        public int max;
        public int column;
        public int row;

        public stDrawArea draw_area;
        public stDrawArea buffer_area;

        public int drag_item_index;            // ドラッグした要素番号 更新も memo
        /// <summary>
        /// UpdateDraw gets these two flags: is_force_draw_all makes it create every item whatever
        /// the buffer range, and is_force_not_delete stops it from removing any. CheckPress clears
        /// is_force_not_delete each frame the pointer is up.
        /// </summary>
        public bool is_force_draw_all;
        public bool is_force_not_delete;

        public void Clear()
        {
            max = 0;
            column = -1;
            row = -1;
            draw_area.Clear();
            buffer_area.Clear();
            drag_item_index = -1;
            is_force_draw_all = false;
            is_force_not_delete = false;
        }
    }
    /// <summary>
    /// target is the data source that supplies the item count, sizes, scales, cache keys and
    /// objects, and is told when objects are removed. Initialize fails when target is null. The
    /// three callbacks are handed to the adhesion helper, OnCenterFinish and OnTweenEnd.
    /// </summary>
    public struct stSetting
    {
        public aeTableViewDataInterface target;
        public aeUITableViewDragObjectAdhesion.OnAdhesionEnd on_adhesion_end;     // ドラッグ終了後の位置調整　終了時のコールバック
        public OnCenterFinishDelegate on_center_finish;                           // 中央への終了時のコールバック
        public aeUITableViewTween.OnTweenEnd on_tween_end;

        public void set(stSetting info)
        {
            target = info.target;
            on_adhesion_end = info.on_adhesion_end;
            on_center_finish = info.on_center_finish;
            on_tween_end = info.on_tween_end;
        }
        public void clear()
        {
            target = null;
            on_adhesion_end = null;
            on_center_finish = null;
            on_tween_end = null;
        }
    }

    //------------------------------
    // Enum
    //------------------------------
    public enum eItemRectType
    {
        PrefabSize = 0,  // AddObjectで取得 各要素ごとに縦横が分かれている
        AppointSize = 1, // スクロールに割り当てられたサイズをそのまま使用
    }
    public enum eShowType
    {
        ShowAll = 0,// 全ての要素を表示 バッファ設定を無視
        UseBufferArea = 1,// &V遊描画関係で、表示領域+BUFFER_COUNTのみを描画
    }

    //------------------------------
    // Delegate
    // ------------------------------
    public delegate void OnCenterFinishDelegate(int id);

    //------------------------------
    // Variable
    //------------------------------
    public eShowType SHOW_TYPE = eShowType.ShowAll;
    public eItemRectType ITEM_RECT_TYPE = eItemRectType.PrefabSize;

    public bool FILL_VERTICAL_GAP = false;         // 縦に表示サイズが足りない場合にスクロール領域を調整する
    public bool FILL_HORIZONAL_GAP = false;        // 横に表示サイズが足りなすべき場合にスクロール関し域を調整する
    public bool USE_CLICK_ON_CENTER = false;       // 中央に持ってくる処理を入れる
    public bool USE_DRAG_ADHESION = false;         // ドラッグ終了時に中央に戻す処理

    public Collider2D DRAG_ADHESION_AREA;          // ドラック時の停止位置エリア

    public bool USE_SLANTING_POSITION = false;     // 遠近法 要素の並びが1列・1行目にのみ対応
    /// <summary>
    /// When set, InitializeInRangeFixed turns drag scrolling off if the content fits inside the
    /// clip on every axis it can move on. OnTweenEnd repeats that check instead of always turning
    /// dragging back on.
    /// </summary>
    public bool IN_RANGE_SCROLL_FIXED = false;
    public bool ITEM_ST_POS_LEFT_CLIPAREA = false; // スクロール領域の開始座標をクリップエリアからとるように
    public bool ITEM_ST_POS_TOP_CLIPAREA = false;  // スクロール領域の開始座標をクリップエリアからとるように

    // Tween
    // どのモーションをするか
    public aeUITableViewTween.eTweenAction TWEEN_ACTION;
    public aeUITableViewTween.eMoveCategory TWEEN_CATEGORY;
    public aeUITableViewTween.eMoveType TWEEN_MOVE_TYPE;
    public float TWEEN_DELAY = 0f;       // 移動前の処理番待ち時間
    public float TWEEN_NEXT_WAIT = 0f;   // 移動後の次の移動前処理までの待ち時間

    /// <summary>
    /// Used as the cache name whenever the target returns null or an empty string for an item.
    /// </summary>
    private readonly string CACHE_NAME = "aeUITableScrollViewComponent";         // 使用するキャッシュ名 

    public int COLUMN_COUNT = 4;                                                   // 一列の最大表示数 Area.z=400の場合、100*4になるように設定
    /// <summary>
    /// Only used with eShowType.UseBufferArea: this many extra rows and columns on each side of the
    /// visible range keep their objects. For example, visible columns 3..5 with BUFFER_COUNT 2 keep
    /// columns 1..7.
    /// </summary>
    public int BUFFER_COUNT = 5;                                                   // 見えない範囲にどれくらい描画するか
    public Vector2 RECT_SIZE = new Vector2(100, 100);             // 固定サイズの場合のポリゴンサイズ
    public Vector2 SPACING_SIZE = Vector2.zero;                  // 要素間のサイズ
    public float CENTER_POWER = 10f;                                               // 中央に持ってくる力の影響度
    public int DRAG_ADHESION_COUNT = 2;                                            // ドラッグ終了時の中央に持ってくる処理を何フレームごとに計算するか
    public float DRAG_ADHESION_DECAY_RATE = 0.5f;                                  // ドラッグ中の速度
    public float DRAG_ADHESION_REVERS_MOMENTUM = 10;                               // ドラッグ反転時の中央に持ってくる処理の速度
    public float SLANTING_POSITION_VALUE = 20.0f;                                  // 遠近感のずれ値

    // Tween
    public float TWEEN_STRENGTH = 13;    // 移動時の力
    public float TWEEN_TIME = 1.0f;      // 移動時間

    protected bool m_is_initialized = false;
    /// <summary>
    /// Length matches m_info.max after Initialize. DeleteItem and InsertItem resize the array and
    /// then call InitTableSize with the new length, so the two stay equal; DeleteAllTableViewData
    /// depends on this.
    /// </summary>
    protected stTableViewData[] m_table_view_data;
    /// <summary>
    /// Copy of panel.finalClipRegion: x,y is the centre and z,w is the size. UpdateClipRegion
    /// refreshes it on every table shift, and the bounds and visibility tests compare item
    /// positions with it.
    /// </summary>
    protected Vector4 m_clip_region;
    protected UICenterOnChild m_center_on_child;            // NGUIの一つのColliderを中央に持ってくる処理
    protected Vector2 m_delta_move;                         // ドラッグの移動量
    protected stInfo m_info;

    private Camera m_current_camera;                       // 自身の配置されているカメラ
    private UICamera m_ui_camera;                           // カメラ上にあるUICamera aeEventから確認用

    private aeUITableViewDragObjectAdhesion m_drag_obj_adhesion;        // ドラッグ終了時の中央もってくる
    private aeUITableViewDragObjectAdhesion.stSettingInfo m_drag_obj_adhesion_setting;  // m_drag_obj_adhesionのセッション

    private stSetting m_setting;
    private bool m_is_on_destroy;

    private aeUITableViewTween m_tween;
    private bool m_is_now_tween;   // tween移動中か

    private stFadeInfo m_fade_info;
    private bool m_is_fade;

    private stTouchInfo m_touch_info;

    // 情報更新用
    private Collider2D[] m_hit_list2D;      // タッチ時の当たり判定の更新用
    //----------------------------
    // Public function
    //----------------------------
    protected override void OnEnable()
    {
        // 初期化が終了していなければ稼動するのをやめる
        if (!m_is_initialized)
        {
            enabled = false;
            return;
        }
        base.OnEnable();
    }
    protected override void OnDestroy()
    {
        // The flag is set before Reset, so DeleteAllTableViewData skips the target's
        // OnDeleteTableItemObject callbacks while the component is being destroyed.
        m_is_on_destroy = true;

        if (m_drag_obj_adhesion != null)
        {
            UnityEngine.Object.Destroy(m_drag_obj_adhesion);
        }
        Reset(true);
        base.OnDestroy();
    }
    private void OnApplicationPause(bool pause_status)
    {
        // スプリングパネル稼動中でないならば、かつ領域を越えていれば
        if (!pause_status &&
            IsRestrictWithinBoundsArea(base.canMoveHorizontally, base.canMoveVertically))
        {
            // 領域内に戻す
            base.RestrictWithinBounds(false);
        }
    }
    // 移動中処理
    void Update()
    {
        // 初期化が終了していなければ 稼動するのをやめる
        if (!m_is_initialized)
        {
            return;
        }

        if (m_info.max == 0)
        {
            return;
        }
        if (m_table_view_data == null)
            return;

        /* ドラッグ、スクロールやドラッグ終了時のスプリングパネル処理で中央に戻すなどの計算で、
        * TargetValue自体が変化する可能性がある為、最新の内容を確認する。
        */
        m_touch_info.Clear();
        if (Input.GetMouseButton(0))
        {
            m_touch_info.is_touch = true;
        }
        m_touch_info.position = Input.mousePosition;
        // Slanting offsets are refreshed before the hit test so that presses land on where the
        // items are drawn. CheckPress then updates the pressed item and the adhesion helper,
        // UpdateSpringMove redraws while a spring runs, and the tween and fade steps come last.
        UpdateSlantingPosition();   // 遠近感を再計算
        CheckPress();               // ドラッグ

        UpdateSpringMove();         // スプリングパネルチェック

        UpdateTween();              // 要素の動きをチェック
        UpdateFade();               // フェードチェック
    }

    //------------------------------
    // 初期化処理
    //------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public void Reset(bool isCacheClear)
    {
        // Flags are cleared first so Update stops working on the table. The scroll object and all
        // slots are then deleted. m_setting is cleared last because DeleteAllTableViewData still
        // calls the target.
        m_is_initialized = false;
        m_is_now_tween = false;

        DeleteScrollObject();
        DeleteAllTableViewData(isCacheClear);
        m_setting.clear();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public bool Initialize(stSetting info, bool is_cache_clear = true)
    {
        // Starts from a full Reset, so calling Initialize again rebuilds the table from scratch.
        // With no Camera on any parent it returns false and leaves the table empty.
        Reset(is_cache_clear);

        m_current_camera = GetCurrentCamera();
        if (m_current_camera == null)
        {
            return false;
        }
        m_ui_camera = m_current_camera.GetComponent<UICamera>();

        m_setting.set(info);

        if (m_setting.target == null)
        {
            m_setting.clear();
            enabled = false;
            return false;
        }
        // テーブル情報を計算
        if (!InitTableSize(m_setting.target.GetTableItemCount(this)))
        {
            Reset(true);
            enabled = true;
            m_is_initialized = true;   // 中で無視して戻ると次のフレームで初期化してしまうため 終了したようにしておく
            return true;
        }

        // テーブル表示を初期化
        m_table_view_data = new stTableViewData[m_info.max];

        // The order of these calls matters. The clip region is needed when the ITEM_ST_POS flags
        // position items. Sizes must come before InitializeTableArea, which adds them up for
        // PrefabSize. The area creates m_scroll_object, and item positioning and the adhesion
        // helper both read it.
        UpdateClipRegion();   /// テーブルの表示領域が確保されているのでクリック範囲を調整
        InitItemSize();      /// テーブルのタッチエリアを確保

        InitializeTableArea();
        InitializeTableItemsPosition(false);
        InitializeDragObjectAdhesion();
        InitializeInput();

        InitTween();

        m_delta_move = Vector2.zero;
        m_hit_list2D = new Collider2D[10];
        m_is_initialized = true;
        enabled = true;

        currentMomentum = Vector3.zero;   // ドラッグ量を初期化

        // Without centre-on-click the view goes back to its start. With it, the first item is
        // centred through MoveToIndex, which itself calls ResetPosition first.
        if (USE_CLICK_ON_CENTER == false)
        {
            ResetPosition();   // 中央になるように
        }
        else
        {
            MoveToIndex(0);
        }

        // Runs last because it measures the scroll object's bounds after items are placed and the
        // view is positioned.
        InitializeInRangeFixed();

        return true;
    }
    /**
     * テーブルの情報を計算
     */
    private bool InitTableSize(int max)
    {
        // For example, max 10 with COLUMN_COUNT 4 gives column 4 and row 10 / 4 = 2 with remainder
        // 2, so row is 3. max 3 gives column 3 and row 1. A COLUMN_COUNT of zero or less makes a
        // single row holding all items. For max of zero or less it returns false and leaves column
        // and row unchanged.
        m_info.max = max;
        if (m_info.max <= 0)
        {
            return false;
        }

        // 表示数に合わせて初期化
        if (m_info.max >= COLUMN_COUNT)         // 最大数より要素数が多い場合
        {
            m_info.column = COLUMN_COUNT; // 全列数はCOLUMN_COUNTで設定された数値
            if (m_info.column <= 0)
            {
                m_info.column = m_info.max; // もし異常な数値が来ていた場合は格納数と同じ量で初期化
            }
        }
        else
        {
            m_info.column = m_info.max; // 格納数が最初からCOLUMN_COUNTより小さい場合はそれで初期化
        }

        m_info.row = m_info.max / m_info.column;    // 要素数÷列数
        if ((m_info.max % m_info.column) != 0)      // 余りがある場合は
        {
            m_info.row += 1;                        // 1列多く必要
        }

        return true;
    }
    /**
     * 要素1つあたりのサイズを求める
     */
    protected void InitItemSize(int index)
    {
        // Only the upper bound is checked. PrefabSize asks the target for each item's size, and
        // AppointSize uses RECT_SIZE for every item. The scale comes from the target in both
        // cases; layout multiplies size by scale.
        if (index >= m_table_view_data.Length)
        {
            return;
        }
        if (eItemRectType.PrefabSize == ITEM_RECT_TYPE)
        {
            m_table_view_data[index].size = m_setting.target.GetTableItemSize(index, this);
            m_table_view_data[index].scale = m_setting.target.GetTableItemScale(index, this);
        }
        else
        {
            m_table_view_data[index].size = RECT_SIZE;
            m_table_view_data[index].scale = m_setting.target.GetTableItemScale(index, this);
        }
    }
    protected void InitItemSize()
    {
        for (int index = 0; index < m_table_view_data.Length; ++index)
        {
            InitItemSize(index);
        }
    }

    /**
     * ドラッグ、拡縮範囲のゲームオブジェクトを用意
     */
    protected void InitializeTableArea()
    {
        // Both totals start with the spacing between items plus the margins on each side. For
        // AppointSize with 4 columns, 3 rows, RECT_SIZE 100x100, spacing 10 and zero margins,
        // width is 30 + 400 = 430 and height is 20 + 300 = 320. SPACING_SIZE is truncated to int
        // before it is multiplied.
        int width = (int)SPACING_SIZE.x * (m_info.column - 1) + (RIGHT_DIFFERENCE + LEFT_DIFFERENCE);
        int height = (int)SPACING_SIZE.y * (m_info.row - 1) + (TOP_DIFFERENCE + DOWN_DIFFERENCE);
        switch (ITEM_RECT_TYPE)
        {
            case eItemRectType.AppointSize:
                width += (int)(RECT_SIZE.x * m_info.column);
                height += (int)(RECT_SIZE.y * m_info.row);
                break;
            // For PrefabSize each row's width is the margins and spacing plus the scaled widths of
            // its items, and the widest row sets the total. For example, rows of scaled widths
            // 100+120 and 80 give sumWidth + 220. Each row adds the height of its tallest scaled
            // item to the height total.
            case eItemRectType.PrefabSize:
                int longWidth = 0;
                int wCnt = 0;
                int longHeight = 0;
                int sumWidth = (LEFT_DIFFERENCE + (int)(SPACING_SIZE.x * (m_info.column - 1)) + RIGHT_DIFFERENCE);
                int index = 0;
                for (int row = 0; row < m_info.row; row++)
                {
                    wCnt = sumWidth;
                    for (int column = 0; column < m_info.column; ++column)
                    {
                        index = row * m_info.column + column;
                        if (index >= m_info.max)
                        {
                            break;
                        }
                        Vector2 size = m_table_view_data[index].size;
                        size.x *= m_table_view_data[index].scale.x;
                        size.y *= m_table_view_data[index].scale.y;

                        wCnt += (int)size.x;

                        if (longHeight < (int)size.y)
                        {
                            longHeight = (int)size.y;
                        }
                    }
                    if (longWidth < wCnt)
                    {
                        longWidth = wCnt;
                    }
                    height += longHeight;
                    longHeight = 0;

                    // index still holds the last slot looked at, so reaching the item count inside
                    // a row also ends the row loop.
                    if (index >= m_info.max)
                    {
                        break;
                    }
                }
                width = longWidth;
                break;
        }

        // テーブルのエリアをを確保
        CreateScrollObject(width, height);
    }
    // ドラッグ、拡縮範囲のゲームオブジェクトを用意
    private void CreateScrollObject(int width, int height)
    {
        // オブジェクトがなければ用意
        if (m_scroll_object == null)
        {
            m_scroll_object = aeGameObject.Create(SCROLL_OBJECT_NAME);
            m_scroll_object.transform.parent = gameObject.transform;     // スクロールさせたくないのでthisに
            m_scroll_object.transform.localScale = Vector3.one;
            m_scroll_object.transform.localPosition = Vector3.zero;
            m_scroll_widget = aeGameObject.AddComponent<UIWidget>(m_scroll_object);
        }

        // 中央に持ってくる処理
        if (USE_CLICK_ON_CENTER)
        {
            m_center_on_child = aeGameObject.GetComponent<UICenterOnChild>(m_scroll_object);
            if (m_center_on_child == null)
            {
                m_center_on_child = aeGameObject.AddComponent<UICenterOnChild>(m_scroll_object);
            }

            m_center_on_child.springStrength = CENTER_POWER;

            SpringPanel spring_panel = aeGameObject.GetComponent<SpringPanel>(gameObject);
            if (spring_panel == null)
            {
                spring_panel = aeGameObject.AddComponent<SpringPanel>(gameObject);
            }
            m_center_on_child.onFinished = OnCenterFinish;
        }

        // スクロールUIの高さを要素分の高さに設定
        m_scroll_widget.height = (FILL_VERTICAL_GAP == true && base.panel.baseClipRegion.w > height) ? (int)base.panel.baseClipRegion.w : height;
        m_scroll_widget.width = (FILL_HORIZONAL_GAP == true && base.panel.baseClipRegion.z > width) ? (int)base.panel.baseClipRegion.z : width;

        BoxCollider box_collider = m_scroll_object.GetComponent<BoxCollider>();
        if (box_collider == null)
        {
            box_collider = m_scroll_object.AddComponent<BoxCollider>();
        }
        // The collider covers the whole widget so that drags anywhere on the content reach the
        // UIDragScrollView, which forwards them to this scroll view.
        box_collider.size = new Vector3(m_scroll_widget.width, m_scroll_widget.height, 0.0f);

        UIDragScrollView drag_scroll = m_scroll_object.GetComponent<UIDragScrollView>();
        if (drag_scroll == null)
        {
            drag_scroll = m_scroll_object.AddComponent<UIDragScrollView>();
        }
        drag_scroll.scrollView = this;
    }
    /**
     * テーブル表示の位置を計算
     */
    protected void InitializeTableItemsPosition(bool update_pos)
    {
        Transform tr_target = m_scroll_object.transform;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(tr_target, tr_target);

        // For a widget centred on its own origin the bounds centre is 0 and the extents are half
        // the size, so after x is negated pos becomes the top-left corner (-w/2, h/2). The
        // ITEM_ST_POS flags swap in half the clip size instead. The margins are then applied.
        Vector3 pos = bounds.extents - bounds.center;
        if (ITEM_ST_POS_LEFT_CLIPAREA)
        {
            pos.x = (m_clip_region.z * 0.5f);
        }
        if (ITEM_ST_POS_TOP_CLIPAREA)
        {
            pos.y = (m_clip_region.w * 0.5f);
        }
        pos.x *= -1;
        pos.x += LEFT_DIFFERENCE;
        pos.y -= TOP_DIFFERENCE;

        Vector3 st_pos = pos;   // 行の最初の基準値

        switch (ITEM_RECT_TYPE)
        {
            case eItemRectType.AppointSize:
                // The first centre is half a cell in from the corner. For a 430x320 grid with zero
                // margins, the corner (-215, 160) becomes (-165, 110). Each column then adds
                // RECT_SIZE.x + spacing, for example -55, and each new row starts back at the left
                // and steps down by RECT_SIZE.y + spacing.
                pos.x += RECT_SIZE.x * 0.5f;
                pos.y -= RECT_SIZE.y * 0.5f;

                int index = 0;
                for (int rowsNo = 0; rowsNo < m_info.row; ++rowsNo)
                {
                    for (int columnsNo = 0; columnsNo < m_info.column; ++columnsNo)
                    {
                        index = rowsNo * m_info.column + columnsNo;
                        if (index >= m_info.max)
                        {
                            break;
                        }
                        m_table_view_data[index].local_position = pos;
                        // update_pos moves existing objects to their new grid positions, which
                        // DeleteItem and InsertItem need. Empty slots just keep the new position
                        // until AddObject places an object there.
                        if (update_pos)
                        {
                            m_table_view_data[index].UpdatePosition();
                        }
                        pos.x += (RECT_SIZE.x + SPACING_SIZE.x);
                    }

                    if (index >= m_info.max)
                    {
                        break;
                    }

                    pos.x = st_pos.x + RECT_SIZE.x * 0.5f;
                    pos.y -= (RECT_SIZE.y + SPACING_SIZE.y);
                }
                break;
            case eItemRectType.PrefabSize:
                // Each row is handled in two passes. The first finds the tallest scaled item, and
                // the second centres every item of the row half that height below the row top. For
                // example, heights 80 and 100 put the row centre 50 below the top, and the next
                // row starts 100 + spacing.y lower. x moves on by half the width, the item, then
                // half the width plus spacing.
                index = 0;
                for (int rowsNo = 0; rowsNo < m_info.row; ++rowsNo)
                {
                    float longHeight = 0;
                    for (int columnsNo = 0; columnsNo < m_info.column; ++columnsNo)
                    {
                        index = rowsNo * m_info.column + columnsNo;
                        if (index >= m_info.max)
                        {
                            break;
                        }

                        // 中で最大要素数を求める
                        Vector2 long_size = m_table_view_data[index].size;
                        long_size.y *= m_table_view_data[index].scale.y;
                        if (longHeight < long_size.y)
                        {
                            longHeight = long_size.y;
                        }
                    }
                    pos.y -= (longHeight * 0.5f);
                    for (int columnsNo = 0; columnsNo < m_info.column; ++columnsNo)
                    {
                        index = rowsNo * m_info.column + columnsNo;
                        if (index >= m_info.max)
                        {
                            break;
                        }
                        Vector2 size = m_table_view_data[index].size;
                        float width = size.x * m_table_view_data[index].scale.x;

                        pos.x += (width * 0.5f);

                        m_table_view_data[index].local_position = pos;
                        if (update_pos)
                        {
                            m_table_view_data[index].UpdatePosition();
                        }
                        pos.x += (width * 0.5f + SPACING_SIZE.x);
                    }

                    if (index >= m_info.max)
                    {
                        break;
                    }
                    pos.y -= (longHeight * 0.5f + SPACING_SIZE.y);
                    pos.x = st_pos.x;
                    longHeight = 0;
                }
                break;
        }
    }
    private bool InitializeDragObjectAdhesion()
    {
        if (USE_DRAG_ADHESION == false)
        {
            return true;
        }

        // An existing aeUITableViewDragObjectAdhesion on this object is reused; otherwise one is
        // added. The settings are rebuilt on every Initialize.
        if (m_drag_obj_adhesion == null)
        {
            m_drag_obj_adhesion = GetComponent<aeUITableViewDragObjectAdhesion>();
            if (m_drag_obj_adhesion == null)
            {
                m_drag_obj_adhesion = gameObject.AddComponent<aeUITableViewDragObjectAdhesion>();
            }
        }

        m_drag_obj_adhesion_setting.Clear();
        m_drag_obj_adhesion_setting.cam = m_current_camera;
        m_drag_obj_adhesion_setting.parent = m_scroll_object;
        m_drag_obj_adhesion_setting.adhesion_area = DRAG_ADHESION_AREA;

        m_drag_obj_adhesion_setting.on_adhesion_end = m_setting.on_adhesion_end;

        // 呼び出し元に対するデリゲート
        m_drag_obj_adhesion_setting.get_table_view_data = GetTableViewData; // 要素情報を得る
        m_drag_obj_adhesion_setting.get_table_max_column = GetTableMaxColumn;   // 列数を得る

        m_drag_obj_adhesion_setting.adhesion_count = DRAG_ADHESION_COUNT;
        m_drag_obj_adhesion_setting.decay_rate = DRAG_ADHESION_DECAY_RATE;
        m_drag_obj_adhesion_setting.revers_momentum = DRAG_ADHESION_REVERS_MOMENTUM;
        // Vertical movement maps to eDirection.Xmove and every other movement type to Ymove.
        if (UIScrollView.Movement.Vertical == movement)
        {
            m_drag_obj_adhesion_setting.dir = aeUITableViewDragObjectAdhesion.eDirection.Xmove;
        }
        else
        {
            m_drag_obj_adhesion_setting.dir = aeUITableViewDragObjectAdhesion.eDirection.Ymove;
        }
        m_drag_obj_adhesion.Initialize(m_drag_obj_adhesion_setting);

        return true;
    }
    // 入力処理関係の初期化
    private bool InitializeInput()
    {
        return true;
    }
    // スクロール領域に収まる場合は、ドラッグ移動方向を限定する
    private void InitializeInRangeFixed()
    {
        if( IN_RANGE_SCROLL_FIXED == false ){
            return;
        }

        if (m_scroll_object == null)
        {
            return;
        }

        // スクロールオブジェクトのサイズ
        Transform tr_target = m_scroll_object.transform;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(tr_target, tr_target);

        // スクロールオブジェクトの座標
        Vector3 scroll_object_pos = m_scroll_object.transform.localPosition;
        // The scroll object's edges are put in clip-centred space and compared with half the clip
        // size. For example, with a clip width of 400 (half 200), content spanning -150..150 fits,
        // so no flag is raised for x. Dragging stays on only if some movable axis has an edge
        // beyond the half size.
        scroll_object_pos.x += -m_clip_region.x;
        scroll_object_pos.y += -m_clip_region.y;
        
        int flg = 0;

        Vector2 st_pos = new Vector2(scroll_object_pos.x + bounds.min.x, scroll_object_pos.y + bounds.min.y);
        Vector2 end_pos = new Vector2(scroll_object_pos.x + bounds.max.x, scroll_object_pos.y + bounds.max.y);

        Vector2 basePos = new Vector2(m_clip_region.z * 0.5f, m_clip_region.w * 0.5f);
        if (true == base.canMoveHorizontally)
        {
            if (Mathf.Abs(st_pos.x) > basePos.x || Mathf.Abs(end_pos.x) > basePos.x)
            {
                flg |= 1;
            }
        }
        if (true == base.canMoveVertically)
        {
            if (Mathf.Abs(st_pos.y) > basePos.y || Mathf.Abs(end_pos.y) > basePos.y)
            {
                flg |= 1;
            }
        }

        bool move = false;
        if (flg != 0)
        {
            move = true;
        }
        ActiveDragScroll(m_scroll_object, move);
    }
    /**
     * Tween処理初期化
     */
    private void InitTween()
    {
        if (m_tween == null)
        {
            m_tween = new aeUITableViewTween();
        }
    }

    //------------------------------
    // 処理関係
    //------------------------------
    public override void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        // The base move runs first, so the panel has moved by the time OnTableShift reads the clip
        // region.
        base.SetDragAmount(x, y, updateScrollbars);

        m_delta_move.x = x;
        m_delta_move.y = y;
        OnTableShift();
        SetScrollWidgetDepthLowValue();   // 一番奥の座標が移動するか確認
    }
    /// <summary>
    /// Moves the panel by the specified amount.
    /// </summary>

    public override void MoveRelative(Vector3 relative)
    {
        // As in SetDragAmount, the base move happens before the table refresh reads the new clip
        // region.
        base.MoveRelative(relative);

        m_delta_move = relative;
        OnTableShift();
        SetScrollWidgetDepthLowValue();  // バウンディングフラグが変わるかどうか
    }
    // drag中位置によって処理を変更
    protected void OnTableShift()
    {
        // The clip region is read first, then slanting offsets, then the visible range, and
        // objects are created or removed last using that range.
        UpdateClipRegion();
        UpdateDrawOffset();
        UpdateDrawArea();
        UpdateDraw(m_info.is_force_draw_all, m_info.is_force_not_delete);
    }

    // タッチ後要素更新
    private void CheckPress()
    {
        if (m_info.max == 0)
        {
            return;
        }

        // The pressed item is taken only while drag_item_index is -1, so it stays fixed for the
        // whole press. 2D colliders are tested before the 3D raycast. When the pointer is up, the
        // index and the no-delete flag are cleared. The adhesion update runs every frame either
        // way.
        if (m_touch_info.is_touch)
        {
            if (m_info.drag_item_index == -1)
            {
                // touch取得処理
                if (m_current_camera != null)
                {
                    if (UpdateDragItem2D() == false)
                    {
                        UpdateDragItem3D();
                    }
                }

                if (USE_DRAG_ADHESION)
                {
                    m_drag_obj_adhesion.UpdateDragObjectIndex(m_info.drag_item_index);
                }
            }
        }
        else
        {
            m_info.drag_item_index = -1;
            m_info.is_force_not_delete = false;
        }

        UpdateDragObjectAdhesion();
    }

    // touch2Dの判定
    private bool UpdateDragItem2D()
    {
        if (m_table_view_data == null)
        {
            return false;
        }

        // Each hit collider is compared with every live slot's object and with the children
        // recorded when that object was added. The first match, in hit order then slot order, sets
        // drag_item_index. Children added to an object after AddObject are not matched.
        Vector3 worldPos = m_current_camera.ScreenToWorldPoint(m_touch_info.position);

        int hitItemCount = Physics2D.OverlapPointNonAlloc(worldPos, m_hit_list2D);
        if (0 < hitItemCount)
        {
            if (hitItemCount > m_hit_list2D.Length)
            {
                hitItemCount = m_hit_list2D.Length;
            }
            for (int cnt1 = 0; cnt1 < hitItemCount; ++cnt1)
            {
                for (int cnt2 = 0; cnt2 < m_table_view_data.Length; ++cnt2)
                {
                    if (m_table_view_data[cnt2].instance == null)
                    {
                        continue;
                    }
                    if (m_table_view_data[cnt2].instance.Equals(m_hit_list2D[cnt1].gameObject))
                    {
                        // 触れているものが自分と同じならば
                        m_info.drag_item_index = cnt2;
                        return true;
                    }

                    if (m_table_view_data[cnt2].childObjList != null && 0 < m_table_view_data[cnt2].childObjList.Length)
                    {
                        for (int cnt3 = 0; cnt3 < m_table_view_data[cnt2].childObjList.Length; ++cnt3)
                        {
                            // 触れているものが自分の子供と同じならば
                            if (m_table_view_data[cnt2].childObjList[cnt3].Equals(m_hit_list2D[cnt1].gameObject))
                            {
                                m_info.drag_item_index = cnt2;
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    // touch3Dの判定 2Dの後に判定する
    private bool UpdateDragItem3D()
    {
        if (m_table_view_data == null)
        {
            return false;
        }

        Ray ray = m_current_camera.ScreenPointToRay(m_touch_info.position);
        // The layer mask is the camera's culling mask, narrowed by UICamera.eventReceiverMask when
        // a UICamera exists. The ray length is the UICamera range if positive, otherwise the
        // camera's near-to-far depth, and 100 with no UICamera. RaycastAll does not sort hits by
        // distance, so the first listed match wins.
        int mask = m_current_camera.cullingMask;          // カメラ上に映っているレイヤー
        float dist = 100f;
        if (m_ui_camera != null)
        {
            mask &= (int)(m_ui_camera.eventReceiverMask);   //　イベント受信対象
            dist = (m_ui_camera.rangeDistance > 0f) ? m_ui_camera.rangeDistance : m_current_camera.farClipPlane - m_current_camera.nearClipPlane;
        }
        RaycastHit[] hitList = Physics.RaycastAll(ray, dist, mask);
        if (0 < hitList.Length)
        {
            for (int cnt1 = 0; cnt1 < hitList.Length; ++cnt1)
            {
                for (int cnt2 = 0; cnt2 < m_table_view_data.Length; ++cnt2)
                {
                    if (m_table_view_data[cnt2].instance == null)
                    {
                        continue;
                    }

                    if (m_table_view_data[cnt2].instance.Equals(hitList[cnt1].collider.gameObject))
                    {
                        // 触れているものが自分と同じならば
                        m_info.drag_item_index = cnt2;
                        return true;
                    }

                    if (m_table_view_data[cnt2].childObjList != null && 0 < m_table_view_data[cnt2].childObjList.Length)
                    {
                        for (int cnt3 = 0; cnt3 < m_table_view_data[cnt2].childObjList.Length; ++cnt3)
                        {
                            // 触れているものが自分の子供と同じならば
                            if (m_table_view_data[cnt2].childObjList[cnt3].Equals(hitList[cnt1].collider.gameObject))
                            {
                                m_info.drag_item_index = cnt2;
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }
    // 表示領域を得る
    private void UpdateClipRegion()
    {
        // Without a panel a warning is logged and the previous clip region is kept.
        if (base.panel == null)
        {
            aeDebug.Warning("aeUITableViewComponent:UIPanel null");
            return;
        }

        // 座標系はuiCameraが起点
        // finalClipで得られる座標は↓
        // (nguiCamera座標系 + UIRoot.localPosition + anchor + gameObject.Position) * UIRoot.localScale
        // 座標系がCamera座標系なので中心は画面左下からになる

        // baseClipRegionだと
        // (clipRagion + anchor) * UIRoot.localScale + UIRoot.localPosition + nguiCamera
        // 座標系が違うためズレる ので使わない
        m_clip_region = base.panel.finalClipRegion;
    }
    // 表示領域を考慮した開始座標
    private void UpdateDrawOffset()
    {
        UpdateSlantingPosition();
    }
    // 描画の開始列と終了列、開始行と終了行を割り出すため
    private void UpdateDrawArea()
    {
        if( m_table_view_data == null){
            return ;
        }
        // In ShowAll mode both ranges cover the whole grid, so UpdateDraw creates every item.
        if( eShowType.ShowAll == SHOW_TYPE ){
            m_info.draw_area.st_column_idx = m_info.buffer_area.st_column_idx = 0;
            m_info.draw_area.end_column_idx = m_info.buffer_area.end_column_idx = m_info.column - 1;
            m_info.draw_area.st_row_idx = m_info.buffer_area.st_row_idx = 0;
            m_info.draw_area.end_row_idx = m_info.buffer_area.end_row_idx = m_info.row - 1;
            return;
        }

        CreateDrawArea();
        CreateDrawBufferArea();
    }
    /**
     * 表示領域を求める
     */
    private void CreateDrawArea()
    {
        // Columns are found from the first row's slots only, and rows from the first slot of each
        // row, so column positions are taken as shared by every row. The first row is always full
        // because column never exceeds max. Each scan stops at the first slot out of bounds after
        // a visible run. For example, with slots 1 and 2 visible, columns are 1..2.
        m_info.draw_area.Clear();
        for (int index = 0; index < m_info.column; ++index)
        {
            // X軸で確認
            if (m_table_view_data[index].IsInBoundsX(m_clip_region))
            {
                if (m_info.draw_area.st_column_idx == -1)
                {
                    m_info.draw_area.st_column_idx = index;
                }
            }
            else if (m_info.draw_area.st_column_idx != -1)
            {
                m_info.draw_area.end_column_idx = index - 1;
                break;
            }
        }
        // A visible run that reaches the last column without a gap ends at the last index.
        if (m_info.draw_area.st_column_idx != -1 && m_info.draw_area.end_column_idx == -1)
        {
            // 最後の終了列
            m_info.draw_area.end_column_idx = m_info.column - 1;
        }

        // 行用
        for (int index = 0; index < m_info.row; ++index)
        {
            if (m_table_view_data[index * m_info.column].IsInBoundsY(m_clip_region))
            {
                if (m_info.draw_area.st_row_idx == -1)
                {
                    m_info.draw_area.st_row_idx = index;
                }
            }
            else if (m_info.draw_area.st_row_idx != -1)
            {
                m_info.draw_area.end_row_idx = index - 1;
                break;
            }
        }
        if (m_info.draw_area.st_row_idx != -1 && m_info.draw_area.end_row_idx == -1)
        {
            // 最後の終了列
            m_info.draw_area.end_row_idx = m_info.row - 1;
        }
    }
    private void CreateDrawBufferArea()
    {
        m_info.buffer_area.Clear();

        // 領域の左上を基点とする
        Vector3 basePos = ((Vector3)base.panel.finalClipRegion + transform.localPosition);
        basePos.z = 0;

        Vector3 localPos = transform.localPosition - basePos;
        // When some columns are visible, the range grows by BUFFER_COUNT on each side and is
        // clamped below. For example, visible 3..5 with buffer 2 in 10 columns becomes 1..7.
        if (m_info.draw_area.st_column_idx >= 0) // 写っているならば
        {
            // ずれ幅を考慮したサイズを算出
            m_info.buffer_area.st_column_idx = m_info.draw_area.st_column_idx - BUFFER_COUNT;
            m_info.buffer_area.end_column_idx = m_info.draw_area.end_column_idx + BUFFER_COUNT;
        }
        else if (BUFFER_COUNT > 0)                          // 見えない範囲を塗るならば
        {
            // With nothing visible in x, a clip centre at negative x keeps the first BUFFER_COUNT
            // columns and any other centre keeps the last ones. With BUFFER_COUNT 0 the range
            // stays -1 and nothing on that axis is drawn.
            if (localPos.x > 0)
            {
                m_info.buffer_area.st_column_idx = 0;
                m_info.buffer_area.end_column_idx = (BUFFER_COUNT - 1);
            }
            else
            {
                m_info.buffer_area.st_column_idx = (m_info.column - BUFFER_COUNT);
                m_info.buffer_area.end_column_idx = (m_info.column - 1);
            }
        }
        if (m_info.draw_area.st_row_idx >= 0)
        {
            m_info.buffer_area.st_row_idx = m_info.draw_area.st_row_idx - BUFFER_COUNT;
            m_info.buffer_area.end_row_idx = m_info.draw_area.end_row_idx + BUFFER_COUNT;
        }
        else if (BUFFER_COUNT > 0)
        {
            // Rows use the opposite sign: a clip centre at positive y keeps the first rows, any
            // other centre keeps the last rows.
            if (localPos.y < 0)
            {
                m_info.buffer_area.st_row_idx = 0;
                m_info.buffer_area.end_row_idx = (BUFFER_COUNT - 1);
            }
            else
            {
                m_info.buffer_area.st_row_idx = (m_info.row - BUFFER_COUNT);
                m_info.buffer_area.end_row_idx = (m_info.row - 1);
            }
        }
        // The ranges are clamped to the grid. For example, a buffer of 5 around visible column 1
        // gives -4, which becomes 0.
        if (m_info.buffer_area.st_column_idx < 0)
        {
            m_info.buffer_area.st_column_idx = 0;
        }
        if (m_info.buffer_area.end_column_idx >= m_info.column)
        {
            m_info.buffer_area.end_column_idx = m_info.column - 1;
        }
        if (m_info.buffer_area.st_row_idx < 0)
        {
            m_info.buffer_area.st_row_idx = 0;
        }
        if (m_info.buffer_area.end_row_idx >= m_info.row)
        {
            m_info.buffer_area.end_row_idx = m_info.row - 1;
        }
    }

    /**
     * 表示領域に基づいて要素全ての更新を行う。
     */
    private void UpdateDraw(bool isDrawAll = false, bool isNotDelete = false)
    {
        if (m_table_view_data == null)
        {
            return;
        }

        int st_column = m_info.buffer_area.st_column_idx;
        int end_column = m_info.buffer_area.end_column_idx;
        int st_row = m_info.buffer_area.st_row_idx;
        int end_row = m_info.buffer_area.end_row_idx;
        // isDrawAll replaces the buffer range with the whole grid.
        if (isDrawAll)
        {
            st_column = 0;
            end_column = m_info.column - 1;
            st_row = 0;
            end_row = m_info.row - 1;
        }

        int index = 0;
        for (int row_idx = 0; row_idx < m_info.row; ++row_idx)
        {
            for (int column_idx = 0; column_idx < m_info.column; ++column_idx)
            {
                index = row_idx * m_info.column + column_idx;
                // Slots are walked in row-major order, so the first index past the item count ends
                // the pass inside the partial last row.
                if (index >= m_info.max)
                {
                    // 上限を超えていれば終了
                    return;
                }

                // A slot inside both the row range and the column range gets an object. Any other
                // slot loses its object, unless deletion is suppressed or it is the pressed item,
                // which keeps its object while dragged off-screen.
                if (row_idx >= st_row && row_idx <= end_row)
                {
                    // 行が描画範囲に入っている場合
                    if (column_idx >= st_column && column_idx <= end_column)
                    {
                        // 列が描画範囲に入っている場合
                        AddObject(index);          // オブジェクト生成
                    }
                    else
                    {
                        // 列が描画範囲に入っていない場合
                        if (isNotDelete == false && m_info.drag_item_index != index)
                        {
                            DeleteObject(index);   // オブジェクト削除
                        }
                    }
                }
                else
                {
                    // 行が描画範囲に入っていない場合
                    if (isNotDelete == false && m_info.drag_item_index != index)
                    {
                        DeleteObject(index);       // オブジェクト削除
                    }
                }
            }
        }
    }

    /**
     * 更新User関数
     */
    private void UpdateSlantingPosition()
    {
        if (USE_SLANTING_POSITION == false)
            return;

        if (m_info.max == 0)
        {
            return;
        }
        if (m_table_view_data == null)
        {
            return;
        }
        // Every slot is visited; SetSlantingPosition skips slots without an object.
        for (int index = 0; index < m_table_view_data.Length; ++index)
        {
            m_table_view_data[index].SetSlantingPosition(movement, panel, SLANTING_POSITION_VALUE);
        }
    }

    /**
     * スプリング挙動を確認して、更新を行う処理
     */
    private void UpdateSpringMove()
    {
        if (m_info.max == 0 ||
            m_table_view_data == null)
        {
            return;
        }

        // Items are refreshed every frame while a SpringPanel on this object is enabled.
        SpringPanel tmp = GetComponent<SpringPanel>();
        if (tmp == null)
        {
            return;
        }
        if (tmp.enabled == false)
        {
            return;
        }

        OnTableShift();
    }

    /**
     * ドラック終了時の処理のため、指を入力しているかを確認
     */
    private void UpdateDragObjectAdhesion()
    {
        Vector3 world_pos = Vector3.zero;
        if (m_current_camera != null)
        {
            world_pos = m_current_camera.ScreenToWorldPoint(m_touch_info.position);
        }

        if (USE_DRAG_ADHESION)
        {
            // The helper is told the pointer is down only when the press started on an item; a
            // press on empty space is passed on as released. The world point is zero when there is
            // no camera.
            bool flg = m_touch_info.is_touch;
            if (m_touch_info.is_touch && m_info.drag_item_index == -1)
            {
                //　触れていなければ
                flg = false;
            }
            m_drag_obj_adhesion.Update(flg, world_pos);
        }
    }
    /**
     * Tween更新
     */
    private void UpdateTween()
    {
        if (m_is_now_tween == false)
            return;

        if (m_info.max == 0 ||
            m_table_view_data == null)
        {
            return;
        }

        // m_tween is only stepped between a successful StartTween and OnTweenEnd, which clears the
        // flag.
        m_tween.Update();
    }
    // Fade更新
    private void UpdateFade()
    {
        if (m_is_fade == false)
            return;

        if (panel == null)
        {
            return;
        }
        if (m_info.max == 0 ||
            m_table_view_data == null)
        {
            return;
        }

        // fps is the number of fade steps for this frame: deltaTime * resolutionTime, rounded.
        // Each step moves alpha by progress_value, and the fade stops on the step that reaches
        // last_alpha. A frame short enough to round to 0 steps leaves alpha unchanged.
        int fps = aeMath.RoundToInt(Time.deltaTime * aeMath.resolutionTime);
        if (m_fade_info.is_in == true)
        {
            // イン
            if (m_fade_info.last_alpha <= panel.alpha)
            {
                m_is_fade = false;
                return;
            }

            for (int cnt = 0; cnt < fps; ++cnt)
            {
                panel.alpha += m_fade_info.progress_value;

                // αが設定値を超えていたら終了
                if (panel.alpha >= m_fade_info.last_alpha)
                {
                    m_is_fade = false;
                    return;
                }
            }
        }
        else
        {
            // アウト
            if (m_fade_info.last_alpha >= panel.alpha)
            {
                m_is_fade = false;
                return;
            }

            for (int cnt = 0; cnt < fps; ++cnt)
            {
                panel.alpha -= m_fade_info.progress_value;

                // αが設定値を超えていたら終了
                if (panel.alpha <= m_fade_info.last_alpha)
                {
                    m_is_fade = false;
                    return;
                }
            }
        }
    }
    /**
     * インデックスを指定されて要素を表示
     */
    private bool AddObject(int index)
    {
        // A slot that already has an object reports success. While a tween runs, no objects are
        // created, so the set of shown items stays fixed.
        if (index < 0 || index >= m_table_view_data.Length)
        {
            return false;
        }
        // すでに表示されています
        if (m_table_view_data[index].instance != null)
        {
            return true;
        }

        if (m_is_now_tween)
        {
            return false;
        }

        // The cache is looked up by the target's type and name for this item. A cached object is
        // handed back to the target to set up again; with nothing cached, the target builds a new
        // one.
        int cacheType = m_setting.target.GetTableItemCacheType(index, this);
        string cacheName = m_setting.target.GetTableItemCacheName(index, this);
        if (cacheName == null || cacheName == "")
        {
            cacheName = CACHE_NAME;
        }

        GameObject go = aeGameObjectCache.GetGameObject(cacheType, cacheName);
        if (go != null)
        {
            m_setting.target.InitTableItemCacheObject(index, go, this);
        }
        else
        {
            go = m_setting.target.GetTableItemObject(index, this);
        }

        // The children are recorded now for hit testing, the object is activated and given to the
        // base view, then placed. The cache keys are stored so DeleteObject registers the object
        // under the same type and name.
        m_table_view_data[index].childObjList = aeGameObject.GetAllChildObjects(go).ToArray();
        go.SetActive(true);
        AddViewObject(go);

        m_table_view_data[index].offset = Vector3.zero;
        m_table_view_data[index].SetInstanceInTransform(go);
        if (USE_SLANTING_POSITION)
        {
            m_table_view_data[index].SetSlantingPosition(movement, panel, SLANTING_POSITION_VALUE);
        }

        m_table_view_data[index].cache_type = cacheType;
        m_table_view_data[index].cache_name = cacheName;

        // UICenterOnClick is added once per object; a reused cached object that already has one
        // keeps it.
        if (USE_CLICK_ON_CENTER)
        {
            UICenterOnClick center_on_click = go.GetComponent<UICenterOnClick>();
            if (center_on_click == null)
            {
                aeGameObject.AddComponent<UICenterOnClick>(go);
            }
        }

        return true;
    }
    /**
    * インデックスを指定されて要素を非表示
    */
    private bool DeleteObject(int index)
    {
        // An empty slot already counts as removed. While a tween runs the object is kept and false
        // is returned.
        if (m_table_view_data[index].instance == null)
        {
            // すでに非表示になっています
            return true;
        }

        if (m_is_now_tween)
        {
            return false;
        }

        // The target is told first, then the object is deactivated and registered in the cache
        // under the keys recorded in AddObject. Only instance is cleared; the slot keeps its size,
        // position and cache keys.
        m_setting.target.OnDeleteTableItemObject(index, m_table_view_data[index].instance, this);

        // 選択中のオブジェクトを非表示に
        m_table_view_data[index].instance.SetActive(false);

        // 非表示になったものを登録していく
        aeGameObjectCache.Regist(m_table_view_data[index].cache_type, m_table_view_data[index].cache_name, m_table_view_data[index].instance);

        m_table_view_data[index].instance = null;

        return true;
    }

    /**
     * もっとも中央に近いオブジェクトを得る
     */
    private int GetNearCenterObjectIndex(ref Vector3 out_near_size)
    {  // 親からの計算
        // Each live item's world position is converted into the panel's parent space and taken
        // relative to the panel position plus clipOffset. A candidate replaces the best so far
        // only if both its |x| and its |y| are no larger. For example, best (30, 0) is not
        // replaced by (10, 5). On ties the later slot wins.
        Transform parentTransform = panel.cachedTransform.parent;
        Vector3 center = panel.gameObject.transform.localPosition + (Vector3)panel.clipOffset;
        Vector3 overSize = new Vector3(float.MaxValue, float.MaxValue, 0);
        int index = -1;
        for (int i = 0; i < m_table_view_data.Length; ++i)
        {
            if (m_table_view_data[i].instance == null)
            {
                continue;
            }

            // キーの情報を親からの情報に変換
            Vector3 child = parentTransform.InverseTransformPoint(m_table_view_data[i].transform.position);
            child -= center;

            // 中央の情報を取る
            if ((Mathf.Abs(child.x) <= Mathf.Abs(overSize.x)) &&
                (Mathf.Abs(child.y) <= Mathf.Abs(overSize.y)))
            {
                overSize = child;
                index = i;
            }
        }
        // With no live item the index stays -1 and the size is left at float.MaxValue.
        out_near_size = overSize;

        return index;
    }
    public int GetNearCenterObjectIndexSizeRate(Vector3 rate)
    {
        Vector3 size = new Vector3();
        int index = GetNearCenterObjectIndex(ref size);
        if (-1 == index)
        {
            return -1;
        }

        // 範囲を取得
        Vector3 item_half_size = m_table_view_data[index].size;
        item_half_size.x = item_half_size.x * rate.x;
        item_half_size.y = item_half_size.y * rate.y;
        if ((Mathf.Abs(size.x) > item_half_size.x) ||
            (Mathf.Abs(size.y) > item_half_size.y))
        {
            index = -1;
        }

        return index;
    }
    /**
     * 中央に要素が来たときのコールバック
     */
    void OnCenterFinish()
    {
        if (m_setting.on_center_finish == null)
            return;

        Vector3 near_pos = new Vector3();
        // The callback fires only when some item is live.
        int index = GetNearCenterObjectIndex(ref near_pos);
        if (index != -1)
        {
            m_setting.on_center_finish(index);
        }
    }

    // タッチ処理開始
    public void OnTouchStart(Vector2 position)
    {
        // Update rebuilds the touch state from the mouse each frame, so values set here hold only
        // until the next Update.
        m_touch_info.is_touch = true;
        m_touch_info.position = position;
    }
    public void OnTouch(Vector2 position)
    {
        m_touch_info.is_touch = true;
        m_touch_info.position = position;
    }
    public void OnTouchEnd(Vector2 position)
    {
        m_touch_info.is_touch = false;
        m_touch_info.position = position;
    }

    // Tween移動終了
    private void OnTweenEnd()
    {
        // Clearing the flag lets AddObject and DeleteObject work again. Dragging is then turned
        // back on, or rechecked against the content size when IN_RANGE_SCROLL_FIXED is set.
        m_is_now_tween = false;
        if (m_setting.on_tween_end != null)
        {
            m_setting.on_tween_end();
        }

        if(IN_RANGE_SCROLL_FIXED == false)
        {
            SetActiveScroll(true);
        }
        else
        {
            InitializeInRangeFixed(); // 再度ドラッグ移動可能かどうか確認
        }
    }

    public int GetIndex(GameObject obj)
    {
        // Matches by live object. Returns -1 when no slot holds obj; a null obj matches the first
        // slot that has no object.
        return Array.FindIndex(m_table_view_data,
                               dat => dat.instance == obj);
    }

    //　使用中のカメラを取得する
    public Camera GetCurrentCamera()
    {
        Camera camera = null;
        // The search starts at the parent, so a Camera on this object itself is not found; the
        // nearest ancestor with a Camera wins.
        for (Transform t = transform.parent; t != null; t = t.transform.parent)
        {
            camera = t.GetComponent<Camera>();
            if (camera != null)
                break;
        }
        return camera;
    }

    // table情報の取得に対するデリゲート
    private stTableViewData[] GetTableViewData()
    {
        // Returns the field each time it is called, so the caller sees the array currently in use.
        return m_table_view_data;
    }
    // table情報の取得に対するデリゲート
    private int GetTableMaxColumn()
    {
        return m_info.column;
    }

    // ------------------------------
    // ユーザ更新関数
    // ----------------------------------
    public GameObject GetItemObject(int index)
    {
        // Returns null before Initialize, for an index out of range, and for a slot whose object
        // is not currently created.
        if (m_is_initialized == false)
            return null;

        if( m_table_view_data == null)
            return null;

        if (index < 0 || index >= m_table_view_data.Length)
        {
            return null;
        }
        return m_table_view_data[index].instance;
    }
    public bool MoveToIndex(int index)
    {
        if (m_is_initialized == false)
            return false;

        if (m_table_view_data == null)
            return false;

        if (index < 0 || index >= m_table_view_data.Length)
        {
            return false;
        }

        // The target point starts from the clip centre plus this transform's local position. over
        // is the content size minus the clip size on each axis.
        ResetPosition();    // 元の位置に戻し user関数をつかえるように

        Vector3 pos = new Vector3();
        Vector3 view_pos = (Vector3)base.panel.finalClipRegion + base.transform.localPosition;
        view_pos.z = 0;
        Vector3 clipSize = new Vector3(base.panel.finalClipRegion.z, base.panel.finalClipRegion.w);
        Vector3 realSize = new Vector3(m_scroll_widget.localSize.x, m_scroll_widget.localSize.y);
        Vector3 over = realSize - clipSize;
        Vector3 rate = Vector3.one;

        // マイナス座標に寄せる
        // ローカルのXYがプラスだったら負にする処理
        if (m_table_view_data[index].local_position.x > 0)
        {
            rate.x = -1;
        }
        if (m_table_view_data[index].local_position.y > 0)
        {
            rate.y = -1;
        }

        // When the content is wider than the clip, without centre-on-click an item within over/2
        // of the origin is centred, and otherwise the move is capped at ±over/2 on the item's
        // side. For example, over 600 gives a cap of 300: an item at x 100 gives -100, and one at
        // -450 gives +300. Centre-on-click always centres the item. Content that fits uses over/2,
        // which is zero or negative.
        if (over.x > 0)
        {
            if (USE_CLICK_ON_CENTER == false)
            {
                if ((over.x * 0.5f) >= Mathf.Abs(m_table_view_data[index].local_position.x))
                {
                    pos.x = -m_table_view_data[index].local_position.x;
                }
                else
                {
                    pos.x = (over.x * 0.5f) * rate.x;
                }
            }
            else
            {
                pos.x = -m_table_view_data[index].local_position.x;
            }
        }
        else
        {
            pos.x = (over.x * 0.5f);
        }

        if (over.y > 0)
        {
            if (USE_CLICK_ON_CENTER == false)
            {
                if ((over.y * 0.5f) >= Mathf.Abs(m_table_view_data[index].local_position.y))
                {
                    pos.y = -m_table_view_data[index].local_position.y;
                }
                else
                {
                    pos.y = (over.y * 0.5f) * rate.y;
                }
            }
            else
            {
                pos.y = -m_table_view_data[index].local_position.y;
            }
        }
        else
        {
            pos.y = (over.y * 0.5f);
        }

        pos += view_pos;

        MoveToPosition(pos);

        return true;
    }

    public bool DeleteItem(int delIndex)
    {
        if (m_is_initialized == false)
            return false;

        if (delIndex < 0 || delIndex >= m_table_view_data.Length)
        {
            return false;
        }

        // Removing the only item resets the whole table and disables the component.
        if (m_table_view_data.Length == 1)
        {
            Reset(true);
            enabled = false;
            return true;
        }

        int moveIndex = 0;
        // With centre-on-click, the item nearest the centre is remembered so the view can return
        // to it after the rebuild.
        if (USE_CLICK_ON_CENTER)
        {
            Vector3 size = new Vector3();
            moveIndex = GetNearCenterObjectIndex(ref size);   // 左寄せを保持する 
        }

        // 実体を削除
        DeleteObject(delIndex);

        // Slots after the removed one move down one place and keep their sizes and objects, then
        // the array shrinks by one.
        for (int i = delIndex; i < (m_table_view_data.Length - 1); ++i)
        {
            m_table_view_data[i].Set(m_table_view_data[i + 1]);
        }
        Array.Resize(ref m_table_view_data, m_table_view_data.Length - 1);

        // 位置を保存したまま破壊
        for (int i = 0; i < m_table_view_data.Length; ++i)
        {
            if (m_table_view_data[i].instance == null)
            {
                continue;
            }
            m_table_view_data[i].transform.parent = transform;
        }

        DeleteScrollObject();
        InitTableSize(m_table_view_data.Length);
        InitializeTableArea();
        InitializeTableItemsPosition(true);

        // 位置を戻す
        for (int i = 0; i < m_table_view_data.Length; ++i)
        {
            if (m_table_view_data[i].instance == null)
            {
                continue;
            }
            m_table_view_data[i].transform.parent = m_scroll_object.transform;
        }

        SetScrollWidgetDepthLowValue();
        InvalidateBounds();  // scrollObjが初期化されていること
        // If the content now fits inside the clip, the view goes back to its start. If it is
        // larger and no restriction was needed, the table is refreshed directly. With
        // centre-on-click the remembered index is capped at the last item; if no item was live it
        // is -1 and MoveToIndex returns false without moving.
        if (USE_CLICK_ON_CENTER == false)
        {
            // WidgetのBoundsを得る UIWidgetのコメントではあてならないとあったが、対象がtableObjectのみなのでOK
            Bounds tmp = bounds;
            if (tmp.size.x <= base.panel.finalClipRegion.z &&
                tmp.size.y <= base.panel.finalClipRegion.w)
            {
                // 底がない場合は先頭に戻す
                ResetPosition();
            }
            else
            {
                if (RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically) == false)
                {
                    // 何もしなくてもDragLastValueがあるので、UpdateBoundsが呼ばれるタイミングで
                    // scrollView側でdraw()が走ります
                    OnTableShift();  // 最初の始点が変わるので
                }
            }
        }
        else
        {
            if (m_table_view_data.Length <= moveIndex)
            {
                moveIndex = m_table_view_data.Length - 1;
            }
            MoveToIndex(moveIndex); // 右寄せを維持する
        }


        if (m_drag_obj_adhesion != null)
        {
            m_drag_obj_adhesion.Reset();
        }

        InitializeInRangeFixed();

        return true;
    }
    /// <summary>
    /// Opens an empty slot at insertIndex (0 to Length); its object is created later by the draw
    /// pass. Only the new slot's size is queried. A table with no items has nothing to grow and returns
    /// false; Initialize sets it up again.
    /// </summary>
    public bool InsertItem(int insertIndex)
    {
        if (m_table_view_data == null)
        {
            return false;
        }
        if (insertIndex < 0)
        {
            return false;
        }
        if (m_table_view_data.Length < insertIndex)
        {
            return false;
        }

        int moveIndex = 0;
        Vector3 size = new Vector3();
        if (USE_CLICK_ON_CENTER)
        {
            moveIndex = GetNearCenterObjectIndex(ref size);   // 左寄せを保持する 
        }

        // The slots are copied into an array one longer and shifted right from the end down to the
        // insert point. For example, [a,b,c] with insertIndex 1 becomes [a,_,b,c] after the new
        // slot is cleared. Only the new slot is sized; the next draw pass creates its object if it
        // is in range.
        stTableViewData[] arr = new stTableViewData[m_table_view_data.Length + 1];
        m_table_view_data.CopyTo(arr, 0);
        for (int i = m_table_view_data.Length; i > insertIndex; --i)
        {
            arr[i].Set(arr[i - 1]);
        }
        arr[insertIndex].Clear();
        m_table_view_data = arr;


        // 位置を保存したまま破壊
        for (int i = 0; i < m_table_view_data.Length; ++i)
        {
            if (m_table_view_data[i].instance == null)
            {
                continue;
            }
            m_table_view_data[i].transform.parent = transform;
        }

        DeleteScrollObject();
        InitTableSize(m_table_view_data.Length);
        InitItemSize(insertIndex);
        InitializeTableArea();
        InitializeTableItemsPosition(true);

        // 位置を戻す
        for (int i = 0; i < m_table_view_data.Length; ++i)
        {
            if (m_table_view_data[i].instance == null)
            {
                continue;
            }
            m_table_view_data[i].transform.parent = m_scroll_object.transform;
        }

        SetScrollWidgetDepthLowValue();
        InvalidateBounds();  // scrollObjが初期化されていること
        if (USE_CLICK_ON_CENTER == false)
        {
            // Unlike DeleteItem there is no fit check: the view is restricted to its bounds, or
            // refreshed directly if already inside them.
            if (RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically) == false)
            {
                // 何もしなくてもDragLastValueがあるので、UpdateBoundsが呼ばれるタイミングで
                // scrollView側でdraw()が走ります
                OnTableShift();  // 最初の始点が変わるので
            }
        }
        else
        {
            MoveToIndex(moveIndex);
        }

        if (m_drag_obj_adhesion != null)
        {
            m_drag_obj_adhesion.Reset();
        }

        InitializeInRangeFixed();
        return true;
    }

    /**
     * スクロール内の要素のゲームオブジェクト全てのアクティブ状態を切り替え
     */
    public void SetEnableItemAll(bool enable)
    {
        if (m_is_initialized == false)
            return;

        if (m_table_view_data == null)
            return;

        // Each foreach item is a copy of the slot, but the copy points at the same object, so
        // SetActive reaches the real object. Slots without an object are skipped, and objects
        // created later by AddObject are activated regardless.
        foreach (stTableViewData item in m_table_view_data)
        {
            if (item.instance == null)
                continue;

            item.instance.SetActive(enable);
        }
    }

    // ドラッグオブジェクトを初期化する
    private void DeleteScrollObject()
    {
        if (m_scroll_object == null)
            return;

        // The drag-finished handlers on the view and its scroll bars are cleared only when
        // centre-on-child was set up.
        if (m_center_on_child != null)
        {
            onDragFinished = null;          // 表示位置が移動しなくなった
            if (horizontalScrollBar != null)
            {
                horizontalScrollBar.onDragFinished = null;
            }
            if (verticalScrollBar != null)
            {
                verticalScrollBar.onDragFinished = null;
            }
        }
        aeGameObject.Delete(m_scroll_object);

        m_scroll_object = null;
        m_center_on_child = null;
    }
    // 全ての要素の削除
    private void DeleteAllTableViewData(bool isCacheClear)
    {
        // The loop runs to m_info.max, so the array must be at least that long; when it is null,
        // max must be 0. Objects are destroyed outright rather than cached, and the target is told
        // unless the component is being destroyed.
        for (int i = 0; i < m_info.max; ++i)
        {
            // 生成されている場合は削除
            if (m_table_view_data[i].instance != null)
            {
                if (m_is_on_destroy == false)
                {
                    m_setting.target.OnDeleteTableItemObject(i, m_table_view_data[i].instance, this);
                }
                m_table_view_data[i].DeleteInstance();
            }
            // With isCacheClear, every cached object under this slot's type and name is taken out
            // and deleted until the cache returns null. Later slots with the same keys find
            // nothing left.
            if (isCacheClear)
            {
                while (true)
                {
                    GameObject cacheObj = aeGameObjectCache.GetGameObject(m_table_view_data[i].cache_type, m_table_view_data[i].cache_name);
                    if (null == cacheObj)
                    {
                        break;
                    }
                    aeGameObject.Delete(cacheObj);
                }
            }
        }

        // クリア後は初期化
        m_table_view_data = null;
        m_info.Clear();
    }

    /**
     * スクロール関し域を有効か無効かセットする
     */
    public void SetActiveScroll(bool active)
    {
        if (m_is_initialized == false)
            return;

        if (m_scroll_object == null)
            return;

        ActiveDragScroll(m_scroll_object, active);
    }

    /**
     *　現在表示範囲が有効範囲内に入っているか確認
     */
    private bool IsRestrictWithinBoundsArea(bool horizontal, bool vertical)
    {
        // The offset is how far the panel would have to move to bring the content inside the clip;
        // axes that cannot move are ignored. A squared length above 0.1, that is a distance of
        // about 0.32, counts as out of bounds.
        Vector3 offset = panel.CalculateConstrainOffset(bounds.min, bounds.max);
        if (horizontal == false)
        {
            offset.x = 0f;
        }
        if (vertical == false)
        {
            offset.y = 0f;
        }

        // わずかでも理論値から外れていれば
        if (offset.sqrMagnitude > 0.1f)
        {
            return true;
        }
        return false;
    }
    // 移動中か
    public bool IsMove()
    {
        if (enabled == false)
            return false;

        if (shouldMove == false)
            return false;

        // Scrolling counts as moving while a SpringPanel here is enabled, or otherwise while the
        // momentum is at least 0.0001.
        SpringPanel sp_panel = GetComponent<SpringPanel>();
        bool spring_flg = false;
        if (sp_panel != null && sp_panel.enabled)
        {
            spring_flg = true;
        }

        // スプリング稼動中
        if (spring_flg == false)
        {
            if (currentMomentum.magnitude < 0.0001f)
            {
                return false;
            }
        }

        return true;
    }

    // どれくらい非表示になっているか（左）
    // 列が表示されていない状態かどうか
    public bool IsInvisibleAllColumnMin()
    {
        if (!m_is_initialized)
        {
            return false;
        }
        if (m_info.column <= 0)
        {
            return false;
        }

        // A buffer start of 0 means the first column still has objects, so false. -1 (nothing in
        // range) or a later start means the first column has none, so true.
        if (m_info.buffer_area.st_column_idx == 0)
        {
            return false;
        }
        // 見えない
        if (m_info.buffer_area.st_column_idx == -1)
        {
            return true;
        }
        // 少し見えている
        if (m_info.buffer_area.st_column_idx > 0)
        {
            return true;
        }
        return false;
    }
    // どれくらい非表示になっているか（右）
    // 列が表示されていない状態かどうか
    public bool IsInvisibleAllColumnMax()
    {
        if (!m_is_initialized)
        {
            return false;
        }
        if (m_info.column <= 0)
        {
            return false;
        }
        // 完全に見えない場合は情報なし
        if (m_info.buffer_area.st_column_idx == -1 &&
            m_info.buffer_area.end_column_idx == -1)
        {
            return true;
        }
        // 完全には見えていない
        if (m_info.buffer_area.end_column_idx >= 0 &&
            m_info.buffer_area.end_column_idx < (m_info.column - 1))
        {
            return true;
        }

        return false;
    }

    // どれくらい非表示になっているか（左）
    // 行が表示されていない状態かどうか
    public bool IsInvisibleAllRowMin()
    {
        if (!m_is_initialized)
        {
            return false;
        }
        if (m_info.row <= 0)
        {
            return false;
        }
        // Same rule as the first-column check, applied to the first row of the buffer range.
        if (m_info.buffer_area.st_row_idx == 0)
        {
            return false;
        }

        // 見えない
        if (m_info.buffer_area.st_row_idx == -1)
        {
            return true;
        }
        // 少し見えている
        if (m_info.buffer_area.st_row_idx > 0)
        {
            return true;
        }
        return false;
    }
    // どれくらい非表示になっているか（右）
    // 行が表示されていない状態かどうか
    public bool IsInvisibleAllRowMax()
    {
        if (!m_is_initialized)
        {
            return false;
        }
        if (m_info.row <= 0)
        {
            return false;
        }
        // 完全に見えない場合は情報なし
        if (m_info.buffer_area.st_row_idx == -1 &&
            m_info.buffer_area.end_row_idx < 0)
        {
            return true;
        }
        // 完全には見えていない
        if (m_info.buffer_area.end_row_idx >= 0 &&
            m_info.buffer_area.end_row_idx < (m_info.row - 1))
        {
            return true;
        }

        return false;
    }

    public bool IsInvisibleRowMin(float rate = 0.0f)
    {
        if (!m_is_initialized)
        {
            return false;
        }

        // 最初の行で最も大きい要素の大きさを参照
        int overSizeIndex = -1;
        float maxSize = 0f;
        // The tallest unscaled item in the first row is tested; on ties the first one wins. If
        // every height is 0 the result is false.
        for (int columnNo = 0; columnNo < m_info.column; ++columnNo)
        {
            if (m_table_view_data[columnNo].size.y > maxSize)
            {
                overSizeIndex = columnNo;
                maxSize = m_table_view_data[columnNo].size.y;
            }
        }
        if (-1 == overSizeIndex)
        {
            return false;
        }

        return IsInvisibleHeight(m_table_view_data[overSizeIndex], rate);
    }
    public bool IsInvisibleRowMax(float rate = 0.0f)
    {
        if (!m_is_initialized)
        {
            return false;
        }

        // 最後の行で最も大きい要素の大きさを参照
        int overSizeIndex = -1;
        float maxSize = 0f;
        int index = 0;
        // Only the last row is scanned, stopping at the item count in a partial row.
        for (int rowNo = (m_info.row - 1); rowNo < m_info.row; ++rowNo)
        {
            for (int columnNo = 0; columnNo < m_info.column; ++columnNo)
            {
                index = rowNo * m_info.column + columnNo;
                if (index >= m_info.max)
                {
                    // 上限を超えていれば終了
                    break;
                }
                if (m_table_view_data[index].size.y > maxSize)
                {
                    overSizeIndex = index;
                    maxSize = m_table_view_data[index].size.y;
                }
            }
        }
        if (-1 == overSizeIndex)
        {
            return false;
        }

        return IsInvisibleHeight(m_table_view_data[overSizeIndex], rate);
    }

    public bool IsInvisibleColumnMin(float rate = 0.0f)
    {
        if (!m_is_initialized)
        {
            return false;
        }

        int minObjectIndex = -1;
        float minObjectPosition = float.MaxValue;
        // Among live first-column items, the one whose left edge (x minus half the unscaled width)
        // is smallest is tested. With no live first-column item the result is false.
        for (int rowNo = 0; rowNo < m_info.row; ++rowNo)
        {
            int no = 0;
            no = rowNo * m_info.column; // 列一番目のもの

            if (m_table_view_data[no].instance == null)
            {
                continue;
            }

            float pos = m_table_view_data[no].transform.localPosition.x - m_table_view_data[no].size.x * 0.5f;
            if (pos < minObjectPosition)
            {
                minObjectIndex = no;
                minObjectPosition = pos;
            }
        }
        if (-1 == minObjectIndex)
        {
            return false;
        }

        return IsInvisibleWidth(m_table_view_data[minObjectIndex], rate);

    }
    public bool IsInvisibleColumnMax(float rate = 0.0f)
    {
        if (!m_is_initialized)
        {
            return false;
        }

        int maxObjectIndex = -1;
        float maxObjectPosition = float.MinValue;
        int index;
        for (int rowNo = 0; rowNo < m_info.row; ++rowNo)
        {
            // Each row's last-column slot is checked. A partial last row has no such slot and ends
            // the scan.
            index = rowNo * m_info.column + (m_info.column - 1);    // 行最後の要素
            if (index >= m_info.max)
            {
                break;
            }

            if (m_table_view_data[index].instance == null)
            {
                continue;
            }

            float pos = m_table_view_data[index].transform.localPosition.x + m_table_view_data[index].size.x * 0.5f;
            if (pos > maxObjectPosition)
            {
                maxObjectIndex = index;
                maxObjectPosition = pos;
            }
        }
        if (-1 == maxObjectIndex)
        {
            return false;
        }

        return IsInvisibleWidth(m_table_view_data[maxObjectIndex], rate);
    }

    //------------------
    // on関数
    //------------------
    // データの高さ確認
    private bool IsInvisibleHeight(stTableViewData data, float rate)
    {
        if (data.instance == null)
        {
            return true;
        }

        // Edges are measured from the clip centre, and the range values say how far each edge
        // passes the clip half height, as a fraction of the item height. Example: half height 200
        // and a 100-high item at y 180 give a top edge of 230, so (230 - 200) / 100 = 0.3. That
        // exceeds rate 0 and counts as hidden, but not for rate 0.5. An item without an object
        // counts as hidden.
        Vector3 checkpos = data.transform.localPosition + -(Vector3)m_clip_region;
        Vector2 dataHalfSize = new Vector2(data.size.x * 0.5f, data.size.y * 0.5f);
        Vector2 baseHalfSize = new Vector2(m_clip_region.z * 0.5f, m_clip_region.w * 0.5f);

        float minY = checkpos.y - dataHalfSize.y;
        float maxY = checkpos.y + dataHalfSize.y;
        float minRangeValue = (Mathf.Abs(minY) - baseHalfSize.y) / data.size.y;
        float maxRangeValue = (Mathf.Abs(maxY) - baseHalfSize.y) / data.size.y;

        bool isInvisible = false;
        if (minRangeValue > rate ||
            maxRangeValue > rate)
        {
            isInvisible = true;
        }
        return isInvisible;
    }
    // データの横幅確認
    private bool IsInvisibleWidth(stTableViewData data, float rate)
    {
        if (data.instance == null)
        {
            return true;
        }

        // Same test as IsInvisibleHeight, on the x axis with the item width and the clip half
        // width.
        Vector3 checkpos = data.transform.localPosition + -(Vector3)m_clip_region;
        Vector2 dataHalfSize = new Vector2(data.size.x * 0.5f, data.size.y * 0.5f);
        Vector2 baseHalfSize = new Vector2(m_clip_region.z * 0.5f, m_clip_region.w * 0.5f);

        float minX = checkpos.x - dataHalfSize.x;
        float maxX = checkpos.x + dataHalfSize.x;
        float minRangeValue = (Mathf.Abs(minX) - baseHalfSize.x) / data.size.x;
        float maxRangeValue = (Mathf.Abs(maxX) - baseHalfSize.x) / data.size.x;

        bool isInvisible = false;
        if (minRangeValue > rate ||
            maxRangeValue > rate)
        {
            isInvisible = true;
        }
        return isInvisible;
    }

    /**
     * 移動関し処理開始
     * 指定時間の近くを移動する
     */
    public bool StartTween(Vector3 fromPos, Vector3 toPos)
    {
        if (m_is_initialized == false)
        {
            return false;
        }

        // The flag is set before the helper is started and cleared again if Start fails. While it
        // is set, AddObject and DeleteObject do nothing, so the slots the tween holds keep their
        // objects. The parameters come from the TWEEN_ fields.
        m_is_now_tween = true;

        m_tween.Initialize(movement, m_info, m_table_view_data, OnTweenEnd);
        aeUITableViewTween.stTweenParam param = new aeUITableViewTween.stTweenParam();
        param.Clear();
        param.act_type = TWEEN_ACTION;
        param.move_category = TWEEN_CATEGORY;
        param.move_type = TWEEN_MOVE_TYPE;
        param.from_pos = fromPos;
        param.to_pos = toPos;
        param.strength = TWEEN_STRENGTH;
        param.time = TWEEN_TIME;
        param.delayTime = TWEEN_DELAY;
        param.nextWaitTime = TWEEN_NEXT_WAIT;

        // 動かない場合は失敗
        if (m_tween.Start(param) == false)
        {
            m_is_now_tween = false;
            return false;
        }

        // 入力を無効にしてスクロールの描画位置が動かないようにする
        mShouldMove = false;
        SetActiveScroll(false);

        return true;
    }
    /// <summary>
    /// Same as the other overload, but the caller supplies the whole parameter set.
    /// </summary>
    public bool StartTween(aeUITableViewTween.stTweenParam param)
    {
        if (m_is_initialized == false)
        {
            return false;
        }

        m_is_now_tween = true;

        m_tween.Initialize(movement, m_info, m_table_view_data, OnTweenEnd);

        // 動かない場合は失敗
        if (m_tween.Start(param) == false)
        {
            m_is_now_tween = false;
            return false;
        }

        // 入力を無効にしてスクロールの描画位置が動かないようにする
        mShouldMove = false;
        SetActiveScroll(false);

        return true;
    }

    public bool StartFade(float lastAlpha, float time)
    {
        if (panel == null)
        {
            return false;
        }

        // 指定値が現在力と同じなら何もしない
        if (panel.alpha == lastAlpha)
        {
            return false;
        }

        m_fade_info.Clear();

        // 指定値が現在値より大きい場合はイン処理
        if (panel.alpha < lastAlpha)
        {
            m_fade_info.is_in = true;
        }
        else
        {
            m_fade_info.is_in = false;
        }

        m_fade_info.last_alpha = lastAlpha;
        m_fade_info.time = time;

        if (m_fade_info.last_alpha > 1)
        {
            m_fade_info.last_alpha = 1;
        }
        else if (m_fade_info.last_alpha < 0)
        {
            m_fade_info.last_alpha = 0f;
        }

        // 時間から割合を計算して使用
        float at = aeMath.RoundToInt(Mathf.Abs(panel.alpha - m_fade_info.last_alpha) * aeMath.resolutionTime);
        float ft = aeMath.RoundToInt(m_fade_info.time * aeMath.resolutionTime);
        m_fade_info.progress_value = at / ft / aeMath.resolutionTime;
        m_is_fade = true;

        return true;
    }


    // Fade用の情報
    private struct stFadeInfo
    {
        /// <summary>
        /// is_in picks the direction, last_alpha is the clamped target, and progress_value is the
        /// alpha change per step.
        /// </summary>
        public bool is_in;
        public float last_alpha;
        public float time;
        public float progress_value;

        public void Clear()
        {
            is_in = true;
            last_alpha = 1f;
            time = 0;
            progress_value = 0f;
        }
    }

    private struct stTouchInfo
    {
        public bool is_touch;
        public Vector2 position;

        public void Clear()
        {
            is_touch = false;
            // Clear sets position to float.MinValue, but Update writes the mouse position right
            // after every clear.
            position = new Vector2(float.MinValue,float.MinValue);
        }
    }
}
