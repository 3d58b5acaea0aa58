/*
 * Makes the items of a table view follow a dragged point, with a weaker pull on their neighbours,
 * then eases them back to rest after release. A state chosen through SetRno and read as m_rno0
 * runs the wait-for-press, drag and release steps; the release step runs from LateUpdate. Input
 * comes either from the mouse in Unity's Update or from outside through Update(pressed, wdPos)
 * plus UpdateDragObjectIndex requests, depending on used_monobehaviour_update. Item data is
 * fetched through the two setting delegates on every step. Initialize must succeed first, because
 * it builds the pull-rate table and the target array that the movement code loops over.
 */
using System;
using UnityEngine;

///---------------------------------------------------------------
/// <summary>
///  アタッチした UITable をドラック移動オブジェクトと直感的に同時移動させることの補助
/// </summary>
public class aeUITableViewDragObjectAdhesion : aeMonoBehaviourBaseExtend
{
    /// <summary>
    /// A pending request written by UpdateDragObjectIndex and read, then cleared, by
    /// UpdateWaitPress on its next run.
    /// </summary>
    public struct stRequestInfo
    {
        public bool is_request;                                     ///< リクエスト情報
        public bool is_target_enable;                               ///< ドラックオブジェクトの有効フラグ
        public bool is_reset;                                       ///< リセットフラグ
        public int next_center;                                     ///< 次の中心となるドラックオブジェクトのインデックス値


        ///-----------------------------------------------------------
        /// <summary>
        ///  情報のセット
        /// </summary>
        public void Set( stRequestInfo info )
        {
            this.is_request         = info.is_request;
            this.is_target_enable   = info.is_target_enable;
            this.is_reset           = info.is_reset;
            this.next_center        = info.next_center;
        }

        ///-----------------------------------------------------------
        /// <summary>
        ///  情報のクリアー
        /// </summary>
        public void Clear()
        {
            this.is_request         = false;
            this.is_target_enable   = false;
            this.is_reset           = false;
            // -1 means no new center, because UpdateWaitPress only starts a drag when next_center
            // is 0 or more.
            this.next_center        = -1;
        }
    };
    
    // 対象情報
    public struct stTargetInfo
    {
        public int index;                                           ///< リスト用デフォルトアイテムリストのインデックス番号( 無効な値の場合 -1 になる )
        /// <summary>
        /// Fraction of the touch offset applied to this item on the drag axis. 1.0 puts the item on
        /// the touch, and 0.5 moves it halfway from its rest spot.
        /// </summary>
        public float adhesion_rate;                                 ///< 引力率

        ///-----------------------------------------------------------
        /// <summary>
        ///  情報のセット
        /// </summary>
        public void Set( stTargetInfo info  )
        {
            this.index          = info.index;
            this.adhesion_rate  = info.adhesion_rate;
        }

        ///-----------------------------------------------------------
        /// <summary>
        ///  情報のクリアー
        /// </summary>
        public void Clear()
        {
            // Index -1 marks an empty slot: MoveDragItem skips it and MoveDefaultPosition counts
            // it as settled.
            this.index              = -1;
            this.adhesion_rate      = 0.0f;
        }
        
        ///-----------------------------------------------------------
        /// <summary>
        ///  開放
        /// </summary>
        public void Release()
        {
            this.index              = -1;
            this.adhesion_rate      = 0.0f;
        }
    };

    /// 対象のグループ情報
    public struct stTargetGroupInfo
    {
        public bool is_enabled;                                     ///< ドラック対象が有効かどうか
	    public int center_index;                                    ///< 中心となっているドラックオブジェクトのインデックス値
        public Vector3 wd_center_pos;                               ///< ワールド座標の中心の位置
        public Vector3 wd_base_pos;                                 ///< ワールド座標の基本位置
        /// <summary>
        /// Sized by CreateAdhesionRateTbl to the rate table length, so slot i pairs with
        /// m_adhesion_rate_tbl[i]. Slots whose neighbour falls outside the grid keep index -1.
        /// </summary>
        public stTargetInfo[] target_list;                          ///< 引力の算出対象になるドラックオブジェクトのリスト
        public stRequestInfo request_info;                          ///< リクエスト情報


        ///-----------------------------------------------------------
        /// <summary>
        ///  情報のセット
        /// </summary>
        public void Set( stTargetGroupInfo info )
        {
            // Release drops the current array, then a new array is allocated and filled slot by
            // slot, so the result does not share its list with info. is_enabled is not copied and
            // stays false from Release.
            this.Release();

            if( info.target_list != null )
            {
                this.target_list	= new stTargetInfo[ info.target_list.Length ];
                for( int i = 0; i < info.target_list.Length; ++i )
                {
                    this.target_list[ i ].Set( info.target_list[ i ] );
                }
            }

            this.center_index       = info.center_index;
            this.wd_center_pos      = info.wd_center_pos;
            this.wd_base_pos        = info.wd_base_pos;
            this.request_info.Set( info.request_info );
        }

        ///-----------------------------------------------------------
        /// <summary>
        ///  情報のクリアー
        /// </summary>
        public void Clear()
        {
            // Unlike Release, Clear keeps the target_list array and only resets each slot to index
            // -1. This lets Reset run between drags without losing the array that
            // CreateAdhesionRateTbl built.
            if( this.target_list != null )
            {
                for( int i = 0; i < this.target_list.Length; ++i )
                {
                    this.target_list[ i ].Clear();
                }
            }

            this.is_enabled			= false;
            this.center_index       = -1;
            this.wd_center_pos      = Vector3.zero;
            this.wd_base_pos        = Vector3.zero;
            this.request_info.Clear();
        }

        ///-----------------------------------------------------------
        /// <summary>
        ///  開放
        /// </summary>
        public void Release()
        {
            if( this.target_list != null )
            {
                for( int i = 0; i < this.target_list.Length; ++i )
                {
                    this.target_list[ i ].Release();
                }
            }

            this.is_enabled			= false;
            // After this the list is null, and the movement methods loop over target_list, so
            // CreateAdhesionRateTbl has to build a new one before any drag.
            this.target_list		= null;
            this.center_index       = -1;
            this.wd_center_pos      = Vector3.zero;
            this.wd_base_pos        = Vector3.zero;
            this.request_info.Clear();
        }
    };

    /// <summary>
    /// ドラック操作向き情報
    /// </summary>
    public enum eDirection
    {
        /// <summary>
        /// Picks both the moved axis and the pulled neighbours: Xmove moves along world X and pulls
        /// the items in the same column, while Ymove moves along Y and pulls the items in the same
        /// row.
        /// </summary>
        Xmove = 0,          ///< X移動操作
        Ymove = 1,          ///< Y移動操作
    };

    /// <summary>
    /// テーブルアイテム情報を取得するデリゲート定義
    /// </summary>
    public delegate aeUITableViewComponent.stTableViewData[] GetTableViewData();
    /// <summary>
    /// Returns the column count that turns a flat item index into a column and a row.
    /// CreateAdhesionItemList divides by it, so it must be at least 1.
    /// </summary>
    public delegate int GetTableMaxColumn();

    /// <summary>
    /// 吸着終了時のコールバックデリゲード定義
    /// </summary>
    public delegate void OnAdhesionEnd( GameObject obj );

    /// 設定情報
    public struct stSettingInfo
    {
        public Camera cam;                                          ///< 制御操作を行うカメラ
        public GameObject parent;                                   ///< ドラック操作オブジェクトたちの親オブジェクト
        public eDirection dir;                                      ///< ドラック操作の向き
        public Collider2D adhesion_area;                            ///< ドラック操作許可エリア用のコライダー
        public OnAdhesionEnd on_adhesion_end;                       ///< 吸着終了時のコールバックデリゲード
        public GetTableViewData get_table_view_data;                ///< テーブルアイテム情報を取得するデリゲート
        public GetTableMaxColumn get_table_max_column;              ///< テーブルの最大列数を取得するデリゲート
        /// <summary>
        /// Number of neighbours pulled on each side of the center. The rate table then holds 1 + 2
        /// * adhesion_count entries, and 0 or less gives a one-entry table with only the center at
        /// 1.0.
        /// </summary>
        public int adhesion_count;                                  ///< 引力を生じる数
        /// <summary>
        /// Multiplied in once per step outward from the center, so the pull weakens geometrically.
        /// </summary>
        public float decay_rate;                                    ///< 引力の多重減衰率
        /// <summary>
        /// Passed to aeMath.TimeDecayLerp as the rate at which the center eases back to its base
        /// position. Clear and Release set it to 10.
        /// </summary>
        public float revers_momentum;                               ///< 反動モメンタム値
        /// <summary>
        /// True polls mouse button 0 in Unity's Update and finds the touched item by collider hits.
        /// False waits for Update(pressed, wdPos) calls and UpdateDragObjectIndex requests.
        /// </summary>
        public bool used_monobehaviour_update;                      ///< MonoBehaviourの Update メソッドを使用するかどうか

        
        ///-----------------------------------------------------------
        /// <summary>
        ///  情報のセット
        /// </summary>
        public void Set( stSettingInfo info )
        {
            this.Release();

            this.cam                        = info.cam;
            this.parent                     = info.parent;
            this.dir                        = info.dir;
            this.adhesion_area              = info.adhesion_area;
            this.on_adhesion_end            = info.on_adhesion_end;
            this.get_table_view_data        = info.get_table_view_data;
            this.get_table_max_column       = info.get_table_max_column;
            this.adhesion_count             = info.adhesion_count;
            this.decay_rate                 = info.decay_rate;
            this.revers_momentum            = info.revers_momentum;
            this.used_monobehaviour_update  = info.used_monobehaviour_update;
        }

        ///-----------------------------------------------------------
        /// <summary>
        ///  情報のクリアー
        /// </summary>
        public void Clear()
        {
            this.cam                        = null;
            this.parent                     = null;
            this.dir                        = eDirection.Xmove;
            this.adhesion_area              = null;
            this.on_adhesion_end            = null;
            this.get_table_view_data        = null;
            this.get_table_max_column       = null;
            this.adhesion_count             = 0;
            this.decay_rate                 = 0.0f;
            this.revers_momentum            = 10.0f;
            this.used_monobehaviour_update  = false;
        }

        ///-----------------------------------------------------------
        /// <summary>
        ///  開放
        /// </summary>
        public void Release()
        {
            this.cam                        = null;
            this.parent                     = null;
            this.dir                        = eDirection.Xmove;
            this.adhesion_area              = null;
            this.on_adhesion_end            = null;
            this.get_table_view_data        = null;
            this.get_table_max_column       = null;
            this.adhesion_count             = 0;
            this.decay_rate                 = 0.0f;
            this.revers_momentum            = 10.0f;
            this.used_monobehaviour_update  = false;
        }
    };

    /// 情報
    public struct stInfo
    {
        public bool is_out_of_area;                                 ///< 操作禁止範囲外にいるかどうか

                
        ///-----------------------------------------------------------
        /// <summary>
        ///  情報のクリアー
        /// </summary>
        public void Clear()
        {
            this.is_out_of_area = false;
        }
    };
    
    // 参照情報
    stSettingInfo       m_setting;                                      ///< 設定情報
    /// <summary>
    /// Null when the camera has no UICamera; CheckTouchItem3D then uses the camera's whole culling
    /// mask and a 100-unit ray.
    /// </summary>
    UICamera            m_ui_camera;                                    ///< UIカメラ
	stTargetGroupInfo   m_target_info;                                  ///< 対象のグループ情報
    /// <summary>
    /// Hit buffer shared by CheckTouchItem2D and IsAdhesionArea, so at most 10 colliders at a point
    /// are looked at.
    /// </summary>
    Collider2D[]        m_hit_collider;                                 ///< 衝突情報の取得配列
    /// <summary>
    /// Guards Update, LateUpdate and the hit tests. It is set only at the end of a successful
    /// Initialize and cleared in OnDestroy.
    /// </summary>
    bool                m_is_initialized;                               ///< 初期化が完了しているかのフラグ
    stInfo              m_info;                                         ///< 情報
    stTouchInfo         m_touch_info;                                   ///< タッチ情報
    /// <summary>
    /// CreateAdhesionRateTbl replaces this array on every Initialize, in both of its branches.
    /// </summary>
    float[]             m_adhesion_rate_tbl = new float[]               ///< 吸着率テーブル ※デフォルト値
                            { 0.2f, 0.5f, 1.0f, 0.5f, 0.2f };


	///-----------------------------------------------------------
    /// <summary>
    ///  コンストラクタ
    /// </summary>
    public aeUITableViewDragObjectAdhesion()
	{
		// 参照クラスの生成
        m_setting.Release();
		// Leaves target_list null until Initialize builds it.
		m_target_info.Release();
	
		// Ten slots is the most hits one OverlapPointNonAlloc call can report here.
		m_hit_collider = new Collider2D[ 10 ];
        m_info = new stInfo();
        m_info.Clear();

        // Puts the touch position at its float.MinValue no-position marker.
        m_touch_info.Clear();
	}
	
    
	///-----------------------------------------------------------
    /// <summary>
    ///  初期化
    /// </summary>
	public bool Initialize( stSettingInfo info )
	{
		// 開始
        m_is_initialized = false;

        // 指定のカメラ取得に失敗しているなら失敗
        if( info.cam == null ){ return false; }
		
		// 設定
        m_setting.Set( info );
        
		// リセット
        this.Reset();

        // UIカメラ情報取得
        m_ui_camera = m_setting.cam.GetComponent<UICamera>();
       
        // 吸着率テーブルの生成
        this.CreateAdhesionRateTbl();
        
        // MonoBehaviourの Update メソッド使う場合は、ここで入力情報を初期化する
        if( m_setting.used_monobehaviour_update )
        {
            // 入力情報の初期化
            this.InitializeInput();
        }

        // 初期化完了
        m_is_initialized = true;
		// By now the settings are copied, the state is reset to waiting, the UICamera is looked
		// up, and the rate table and target array are built, in that order. A null camera returns
		// false earlier and leaves m_is_initialized false, so every update step stays idle.
		return true;
	}
    
    
	///-----------------------------------------------------------
    /// <summary>
    ///  入力の初期化
    /// </summary>
    bool InitializeInput()
    {
        return true;
    }
    

	///-----------------------------------------------------------
    /// <summary>
    ///  リセット
    /// </summary>
	public void Reset()
	{
        m_target_info.Clear();
        m_info.Clear();

        // Case 0 of the m_rno0 switch in Update is the wait-for-press step.
        this.SetRno( 0, 0, 0 );
	}
    
    ///-----------------------------------------------------------
    /// <summary>
    ///  処理開始
    /// </summary>
	void Update()
	{
        // MonoBehaviourの Update メソッドを使用するフラグが有効になっているなら、ここで更新する
        if( m_setting.used_monobehaviour_update == true )
        {
            // The camera is needed to turn the mouse position into a world point, so without one
            // the frame is skipped.
            if( m_setting.cam != null )
            {
                // タッチ情報のクリア
                m_touch_info.Clear();

                // タッチしているかのチェック
                if( Input.GetMouseButton( 0 ) == true )
                {
                    // Touch info is rebuilt every frame: it is cleared, then pressed is set while
                    // the left mouse button is held.
                    m_touch_info.is_touch = true;
                }
                
                // Only x and y are kept, since position is a Vector2. The world point then goes
                // into the same Update(pressed, wdPos) that outside callers use.
                m_touch_info.position   = Input.mousePosition;
                Vector3 wd_pos          = m_setting.cam.ScreenToWorldPoint( m_touch_info.position );

                // 更新
                this.Update( m_touch_info.is_touch, wd_pos );
            }
        }
    }
	

	///-----------------------------------------------------------
    /// <summary>
    ///  開放
    /// </summary>
    public override void OnDestroy()
	{
        // Clears targets and state. Clearing the settings drops the camera and delegates, and with
        // m_is_initialized false any later Update or LateUpdate returns at once.
        this.Reset();
        
        m_setting.Clear();
        m_is_initialized = false;
        
        base.OnDestroy();
	}

    
	///-----------------------------------------------------------
    /// <summary>
    ///  更新（ MonoBehaviourの Update 使わない場合に外部更新用 ）
    /// </summary>
	public void Update( 
        bool            pressed,
        Vector3         wdPos       )
	{
        // Both delegates are queried on every call, so items are addressed by index into whatever
        // array they return at that moment.
        if( !m_is_initialized ){ return; }

        // データテーブルが登録されていなければ終了
        if( m_setting.get_table_view_data == null ){ return; }
        if( m_setting.get_table_max_column == null ){ return; }

        aeUITableViewComponent.stTableViewData[]    defItemList = m_setting.get_table_view_data();
		int                                         maxColumn   = m_setting.get_table_max_column();
        
		switch( m_rno0 )
		{
            // 押下待ち
			case 0:
                this.UpdateWaitPress( pressed, wdPos, defItemList, maxColumn );
                break;

            // ドラック中
            case 1:
                this.UpdateDrag( pressed, wdPos, defItemList, maxColumn );
                break;

            // リリース
            case 2:
                // Case 2 does nothing here; the release easing runs in LateUpdate instead.
                break;
		}
	}

	
	///-----------------------------------------------------------
    /// <summary>
    ///  更新( リリース処理 )
    /// </summary>
    void LateUpdate()
    {
        if( !m_is_initialized ){ return; }
            
        // リリースの場合は最後に状態を継続するために遅延実行を使う
        switch( m_rno0 )
        {
            case 2:
                if( m_setting.get_table_view_data != null && m_setting.get_table_max_column != null )
                {
                    // Always passes pressed as false and a zero position, so UpdateRelease only
                    // eases the items home and goes back to waiting once they settle.
                    this.UpdateRelease( false, new Vector3( 0.0f, 0.0f, 0.0f ), m_setting.get_table_view_data(), m_setting.get_table_max_column() );
                }

                break;
        }
    }
    
	///-----------------------------------------------------------
    /// <summary>
    ///  更新( 押下待ち時 )
    /// </summary>
	void UpdateWaitPress( 
        bool                                        pressed,
        Vector3                                     wdPos,
        aeUITableViewComponent.stTableViewData[]    defItemList,
		int                                         maxColumn       )
    {
        // MonoBehaviourの Update メソッドを使用しないのであれば
        if( m_setting.used_monobehaviour_update == false )
        {
            // リクエストがないなら終了
            if( m_target_info.request_info.is_request == false )
            {
                // Without a request nothing happens and no default positions are set, so the items
                // stay where they were left.
                return;
            }

            // リセットフラグがあるならリセットする
            if( m_target_info.request_info.is_reset == true )
            {
                // After an optional reset, is_target_enable decides. With next_center set, all
                // items go to rest, the new center's pull list is built, the items move at once
                // and the state goes to drag. With no new center but an old one, the items ease
                // home and the state goes to release. Otherwise everything snaps to rest.
                this.Reset();
            }

            // リクエストから値を入力
            m_target_info.is_enabled = m_target_info.request_info.is_target_enable;

            // ドラック対象が有効
            if( m_target_info.is_enabled == true )
            {
                // 次の中心インデックスが有効なら
                if( m_target_info.request_info.next_center >= 0 )
                {
                    // デフォルト位置に戻す
                    this.SetDefaultPosition( defItemList );
                    
                    // 次のインデックスを計算対象にする
                    m_target_info.center_index = m_target_info.request_info.next_center;
                    
                    // 引力をもつアイテムリストを生成する
                    if( this.CreateAdhesionItemList( m_target_info.center_index, defItemList, maxColumn ) == true )
                    {
                        // ドラック対象を移動する
                        this.MoveDragItem( wdPos, defItemList );

                        // 吸着操作範囲外フラグを下げる
                        m_info.is_out_of_area = false;

                        // ドラック操作へ移行
                        this.SetRno( 1, 0, 0 );
                    }
                }
                else if( m_target_info.center_index >= 0 )
                {
                    // デフォルト位置へ移動する
                    if( this.MoveDefaultPosition( defItemList ) == true )
                    {
                        // 移行中のためリリース状態へ移行
                        this.SetRno( 2, 0, 0 );
                    }
                }
                else
                {
                    // デフォルト位置にセットとしておく
                    this.SetDefaultPosition( defItemList );
                }
            }
            else
            {
                // ドラック対象が無効の場合はデフォルト位置にセットとしておく
                this.SetDefaultPosition( defItemList );
            }
        }
        else
        {
            // リクエストがある場合はリクエスト情報から有効フラグを更新する
            if( m_target_info.request_info.is_request == true )
            {
                // リセットフラグがあるならリセットする
                if( m_target_info.request_info.is_reset == true )
                {
                    // Same reset handling as the request mode. When there is no request, the flag
                    // is forced true below so ordinary presses are still tested.
                    this.Reset();
                }

                // リクエストから値を入力
                m_target_info.is_enabled = m_target_info.request_info.is_target_enable;
            }
            else
            {
                // リクエストがないなら従来通りの処理のため有効フラグを強制的に立てる
                m_target_info.is_enabled = true;
            }

            // ドラック対象が有効
            if( m_target_info.is_enabled == true )
            {
                // 有効フラグを下げる
                m_target_info.is_enabled = false;
                
                // タッチしているかの判定
                if( pressed )
                {
                    // 2D衝突判定
                    bool check = this.CheckTouchItem2D( wdPos, defItemList, maxColumn );
                    
                    // 最初に見つからなかった場合は 3D衝突判定
                    if( !check )
                    {
                        // The 2D overlap is tried first, and the ray test only runs when it finds
                        // no listed item. Only a hit sets is_enabled again, through
                        // CreateAdhesionItemList, so after a miss it stays false and the state
                        // stays waiting.
                        check = this.CheckTouchItem3D( wdPos, defItemList, maxColumn );
                    }
                    
                    // 衝突判定で引っかかったらドラック状態へ
                    if( check )
                    {
                        // The hit test has already built the pull list and moved the items, so the
                        // next Update continues in UpdateDrag.
                        this.SetRno( 1, 0, 0 );
                    }
                }
            }
            else
            {
                // ドラック対象が無効の場合はデフォルト位置にセット
                this.SetDefaultPosition( defItemList );
            }
        }
        
        // リクエスト情報をクリア
        m_target_info.request_info.Clear();
    }

    
	///-----------------------------------------------------------
    /// <summary>
    ///  更新（ ドラック中の処理 ）
    /// </summary>
	void UpdateDrag( 
        bool                                        pressed,
        Vector3                                     wdPos,
        aeUITableViewComponent.stTableViewData[]    defItemList,
		int                                         maxColumn       )
	{
		// タッチしなくなったかどうかの判定結果
	    bool rsTouchRelease	= false;
        
        // タッチしている時は
        // ドラック対象があるかを確認する
		if( pressed )
		{
			// center_index is the one set when the drag began, and a null instance there counts as
			// a release. On a release, MoveDefaultPosition takes one easing step: true means the
			// items are still moving and the state goes to release, while false means they already
			// settled and were cleared, so the state goes straight back to waiting.
			if( defItemList[ m_target_info.center_index ].instance != null )
			{
                // ドラック対象を動かす
                this.MoveDragItem( wdPos, defItemList );
				
                // ドラック操作範囲外かのチェック
                if( !this.IsAdhesionArea( wdPos ) )
                {
                    // ドラック操作範囲外なら終了
                    if( m_setting.on_adhesion_end != null )
                    {
                        // The callback gets the center item's object, or null when center_index is
                        // outside the list. The items keep their last dragged place, and the
                        // release step eases them back from there.
                        GameObject obj = null;
                        if( m_target_info.center_index >= 0 && m_target_info.center_index < defItemList.Length )
                        {
                            obj = defItemList[ m_target_info.center_index ].instance;
                        }
                        if( obj == null ){ obj = null; }

                        // 吸着終了
                        m_setting.on_adhesion_end( obj );
                    }     
   
                    // 範囲外フラグを有効にしておく
                    m_info.is_out_of_area = true;
    
                    // リリース状態へ移行
                    this.SetRno( 2, 0, 0 );
                }
            }
            else
            {
				// ドラック対象がないならリリース扱い
				rsTouchRelease	= true;
			}
		}
		else
		{
            // リリース扱い
			rsTouchRelease	= true;
		}
		
        // リリース扱いなら
        // デフォルト位置へ移動時の反動に入ってくことを示す
		if( rsTouchRelease )
		{
            // デフォルト位置へ移動
            if( this.MoveDefaultPosition( defItemList ) == true )
            {
                // リリース状態へ移行
                this.SetRno( 2, 0, 0 );
            }
            else
            {
                // 押下待ち状態へ移行
                this.SetRno( 0, 0, 0 );
            }
		}
	}
    
	///-----------------------------------------------------------
    /// <summary>
    ///  更新（ リリース時の処理 ）
    /// </summary>
    void UpdateRelease( 
        bool                                        pressed,
        Vector3                                     wdPos,
        aeUITableViewComponent.stTableViewData[]    defItemList,
		int                                         maxColumn       )
    {
        // A held press after leaving the area is ignored until it is lifted, and lifting it also
        // clears is_out_of_area. A valid press stops the easing and is handled as a fresh
        // wait-for-press.
        bool useUpdateWaitPress = pressed;

        // 操作禁止エリア外の場合はタップを無効にしておく
        if( m_info.is_out_of_area )
        {
            if( !pressed )
            {
                m_info.is_out_of_area = false;
            }
            else
            {
                useUpdateWaitPress = false;
            }
        }

        // タッチを使用しないのであれば
        // リリース状態を継続する
    	if( !useUpdateWaitPress )
		{
            // デフォルト位置へ移動時の反動に入ってくことを示す
            if( this.MoveDefaultPosition( defItemList ) == false )
            {
                // 押下待ち状態へ移行
                this.SetRno( 0, 0, 0 );
            }
		}
        // タッチを使用するなら押下待ちで
        // 押下待ちから再度更新することを行う
        else
        {
            // リセット
            m_target_info.Clear();
            // Targets are cleared and the state set to waiting before UpdateWaitPress runs in the
            // same call, so the new press is tested against an empty pull list.
            this.SetRno( 0, 0, 0 );

            this.UpdateWaitPress( useUpdateWaitPress, wdPos, defItemList, maxColumn );
        }
    }


	///-----------------------------------------------------------
    /// <summary>
    ///  2Dのタッチされたアイテムの判定
    /// </summary>
	bool CheckTouchItem2D( 
        Vector3        wdPos,
        aeUITableViewComponent.stTableViewData[] defItemList,
		int maxColumn )
	{
        // 初期化を行っていないまたは、親が登録されていないなら終了
        if( !m_is_initialized ){ return false; }
		// parent is only checked for null; the search itself does not use it.
		if( m_setting.parent == null ){ return false; }
        
		// ドラック対象を見つける
        int hitNum = Physics2D.OverlapPointNonAlloc( wdPos, m_hit_collider );
        
        // 衝突オブジェクトがあるなら
		if( hitNum > 0 )
		{
            // テーブルデータ内のアイテムから衝突判定したオブジェクトが存在するかの判定
            for( int i = 0; i < defItemList.Length; ++i )
            {
                // Items are scanned in list order, so when several listed items lie under the
                // point the lowest index wins. Only that first match is tried: if its pull list
                // cannot be built, the test fails without trying the others.
                if( defItemList[ i ].instance == null ){ continue; }
                
                for( int j = 0; j < hitNum; ++j )
                {
                    // ドラック対象を見つけたら通知
                    if( m_hit_collider[ j ].gameObject.Equals( defItemList[ i ].instance ) )
                    {    
                        if( this.CreateAdhesionItemList( i, defItemList, maxColumn ) == true )
                        {
                            // ドラック対象を移動する
                            this.MoveDragItem( wdPos, defItemList );

                            // 吸着操作範囲外フラグが立っていたら下ろしておく
                            m_info.is_out_of_area = false;

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return false;
	}
    

	///-----------------------------------------------------------
    /// <summary>
    ///  3Dのタッチされたアイテムの判定
    /// </summary>
	bool CheckTouchItem3D( 
        Vector3        wdPos,
        aeUITableViewComponent.stTableViewData[] defItemList,
		int maxColumn )
	{
        // 初期化を行っていないまたは、親が登録されていないなら終了
        if( !m_is_initialized ){ return false; }
		if( m_setting.parent == null ){ return false; }
        
        // レイを使った判定
        Ray ray = m_setting.cam.ScreenPointToRay( m_setting.cam.WorldToScreenPoint( wdPos ) );
        // The ray only hits layers the camera renders, narrowed to the UICamera's event layers
        // when one exists.
        LayerMask mask = m_setting.cam.cullingMask;
        // Default length when there is no UICamera. Otherwise rangeDistance is used when positive,
        // else the clip range; for example, near 0.3 and far 1000 give 999.7.
        float dist = 100.0f;

        // UIの判定カメラが取れていたなら
        if( m_ui_camera != null )
        {
            mask &= m_ui_camera.eventReceiverMask;
            dist = m_ui_camera.rangeDistance > 0.0f ? m_ui_camera.rangeDistance : m_setting.cam.farClipPlane - m_setting.cam.nearClipPlane;
        }

        RaycastHit[] hit = Physics.RaycastAll( ray, dist, mask );

        // 衝突オブジェクトがあるなら
		if( hit.Length > 0 )
		{
            // テーブルデータ内のアイテムから衝突判定したオブジェクトが存在するかの判定
            for( int i = 0; i < defItemList.Length; ++i )
            {
                if( defItemList[ i ].instance == null ){ continue; }
                
                for( int j = 0; j < hit.Length; ++j )
                {
                    // ドラック対象を見つけたら通知
                    if( defItemList[ i ].instance.Equals( hit[ j ].collider.gameObject ) )
                    {    
                        if( this.CreateAdhesionItemList( i, defItemList, maxColumn ) == true )
                        {
                            // ドラック対象を移動する
                            this.MoveDragItem( wdPos, defItemList );

                            // 吸着操作範囲外フラグが立っていたら下ろしておく
                            m_info.is_out_of_area = false;

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return false;
	}

    
	///-----------------------------------------------------------
    /// <summary>
    ///  ドラック対象を動かす
    /// </summary>
	bool MoveDragItem( 
        Vector3                                     wdPos,
        aeUITableViewComponent.stTableViewData[]    defItemList )
	{
        // ドラック対象が無効なら終了
        if( !m_target_info.is_enabled )
		{
			// With no active target nothing moves, and true is still returned.
			return true;
		}

        // 対象になっているオブジェクトの位置を動かす
		for( int i = 0; i < m_target_info.target_list.Length; ++i )
		{

            // Slots left at -1 by CreateAdhesionItemList, because they fall outside the grid, are
            // skipped.
            if( m_target_info.target_list[ i ].index != -1 )
            {
                int rTblIndex = m_target_info.target_list[ i ].index;

                if( defItemList[ rTblIndex ].instance == null )
                {
                    continue;
                }

                // Each item is first put back at local_position, its base without offset, and
                // moved from there. This measures the pull from the rest spot each frame instead
                // of adding it up across frames.
                defItemList[ rTblIndex ].instance.transform.localPosition = defItemList[ rTblIndex ].local_position;
                Vector3 wdPrevPos = defItemList[ rTblIndex ].instance.transform.position;

                // On Xmove, rest x 0, touch x 2 and rate 0.5 give x 1. Only the drag axis changes;
                // the other coordinates keep their rest values.
                Vector3 diff = wdPos - wdPrevPos;

                if( m_setting.dir == eDirection.Xmove )
                {
                    defItemList[ rTblIndex ].instance.transform.position = new Vector3(
                                                                        wdPrevPos.x + diff.x * m_target_info.target_list[ i ].adhesion_rate,
                                                                        defItemList[ rTblIndex ].instance.transform.position.y,
                                                                        defItemList[ rTblIndex ].instance.transform.position.z );
                }
                else
                {
                    defItemList[ rTblIndex ].instance.transform.position = new Vector3(
                                                                        defItemList[ rTblIndex ].instance.transform.position.x,
                                                                        wdPrevPos.y + diff.y * m_target_info.target_list[ i ].adhesion_rate,
                                                                        defItemList[ rTblIndex ].instance.transform.position.z );
                }
            }
		}


        // ドラック対象の位置を保存する
        m_target_info.wd_center_pos = defItemList[ m_target_info.center_index ].instance.transform.position;

		// wd_center_pos now holds where the center item was left, and MoveDefaultPosition eases it
		// back from there to wd_base_pos.
		return true;
	}
    
	///-----------------------------------------------------------
    /// <summary>
    ///  デフォルト位置に移動する
    /// </summary>
    bool MoveDefaultPosition( aeUITableViewComponent.stTableViewData[] defItemList )
    {
        // Each call is one easing step. wd_center_pos moves toward wd_base_pos, and the gap that
        // remains, scaled by each slot's rate, is added on top of each item's offset rest
        // position.
        Vector3 wdDiff = Vector3.zero;


        // デフォルト位置を取得
        m_target_info.wd_center_pos    = aeMath.TimeDecayLerp(
                                                    m_target_info.wd_center_pos,
                                                    m_target_info.wd_base_pos,
                                                    m_setting.revers_momentum,
                                                    Time.deltaTime );
        // wdDiff is the remaining gap between the eased center and its base. With rate 0.5, a
        // neighbour sits at half that gap from its rest spot.
        wdDiff = m_target_info.wd_center_pos - m_target_info.wd_base_pos;
        
        // 誤差で減算しなかった回数分
        int substractionCount  = 0;
            
        // 対象の数分更新する
        for( int i = 0; i < m_target_info.target_list.Length; ++i )
        {
            if( m_target_info.target_list[ i ].index == -1 )
            {
                // Empty slots and missing objects count as settled, so they cannot keep the easing
                // going.
                ++substractionCount;
                continue;
            }

            int rTableIdx = m_target_info.target_list[ i ].index;

            // 参照オブジェクトが無ければ終了
            if( defItemList[ rTableIdx ].instance == null )
            {
                ++substractionCount;
                continue;
            }
            
            // ローカルオフセットの値に戻す
            defItemList[ rTableIdx ].instance.transform.localPosition = defItemList[ rTableIdx ].local_position + defItemList[ rTableIdx ].offset;

            // ワールド座標を取得
            Vector3 wd_pos = defItemList[ rTableIdx ].instance.transform.position;

            // 差分から吸着率分動かす
            Vector3 local_diff = Vector3.zero;
            // Only x and y are scaled; z of the rest position is kept.
            local_diff.x = wdDiff.x * m_target_info.target_list[ i ].adhesion_rate;
            local_diff.y = wdDiff.y * m_target_info.target_list[ i ].adhesion_rate;

            // Xの方向の場合
            if( m_setting.dir == eDirection.Xmove )
            {
                float next = defItemList[ rTableIdx ].instance.transform.position.x + local_diff.x;
                
                // This difference equals the slot's share of the gap. Once it is 0.0001 or less
                // the item is left alone and counts as settled; for example, a gap of 0.0003 at
                // rate 0.2 gives 0.00006.
                if( Mathf.Abs( next - defItemList[ rTableIdx ].instance.transform.position.x ) > 0.0001f )
                {
                    wd_pos.x = next;
                    defItemList[ rTableIdx ].instance.transform.position = wd_pos;
                }
                else
                {
                    ++substractionCount;
                }
            }
            // Yの方向の場合
            else
            {
                float next = defItemList[ rTableIdx ].instance.transform.position.y + local_diff.y;
                
                if( Mathf.Abs( next - defItemList[ rTableIdx ].instance.transform.position.y ) > 0.0001f )
                {
                    wd_pos.y = next;
                    defItemList[ rTableIdx ].instance.transform.position = wd_pos;
                }
                else
                {
                    ++substractionCount;
                }
            }
        }
        
        // 全ての対象で差分がデフォルト位置として誤差の範囲になていなかった場合は
        // デフォルト位置として終了
        if( substractionCount >= m_target_info.target_list.Length )
        {
            // 位置をローカルオフセットの値に戻す
            this.SetDefaultPosition( defItemList );
            
            // 対象リストをクリア
            m_target_info.Clear();

            // When every slot counts as settled, the items snap to rest, the slots reset, and
            // false tells the caller to go back to waiting. True means another step is needed.
            return false;
        }

        return true;
    }
    
	///-----------------------------------------------------------
    /// <summary>
    ///  吸着率テーブルの生成
    /// </summary>
	void CreateAdhesionRateTbl()
	{
		// For example, adhesion_count 2 and decay_rate 0.5 build 5 entries: the center is 1.0,
		// then 0.5 on each side, then 0.25 on each side.
		if( m_setting.adhesion_count > 0 )
		{
			m_adhesion_rate_tbl = new float[ ( 1 + m_setting.adhesion_count * 2 ) ];

            // 現在の値
			float adh       = 1.0f;

            // 中心が1.0f
			m_adhesion_rate_tbl[ m_setting.adhesion_count ]        = adh;

            for( int i = 0; i < m_setting.adhesion_count; ++i )
			{
                // 減衰率
				m_adhesion_rate_tbl[ ( m_setting.adhesion_count - 1 ) - i ]    = adh * m_setting.decay_rate;
                
                // 減衰率
				m_adhesion_rate_tbl[ ( m_setting.adhesion_count + 1 ) + i ]    = adh * m_setting.decay_rate;

                // 次の階層
				adh *= m_setting.decay_rate;
			}
		}
		else
		{
			m_adhesion_rate_tbl = new float[] { 1.0f };
		}

		// One target slot per rate, so slot i always uses rate i.
		m_target_info.target_list	= new stTargetInfo[ m_adhesion_rate_tbl.Length ];
	}
    
	///-----------------------------------------------------------
    /// <summary>
    ///  吸着アイテムリストの生成
    /// </summary>
	bool CreateAdhesionItemList( int index, aeUITableViewComponent.stTableViewData[] defItemList, int maxColumn )
    {
        // 指定のインデックスがリスト数より大きい場合は終了
        if( index >= defItemList.Length ){ return false; }
        
		// Y軸の数（※列数に要素数が収まりきらない場合は１増やす）
		int yNum = 0;

        // Rows are rounded up; for example, 8 items in 3 columns give 8 / 3 = 2 plus 1 for the
        // remainder, so 3 rows.
        yNum = defItemList.Length / maxColumn;
        if( ( defItemList.Length % maxColumn ) > 0 )
        {
            yNum++;
        }


		// 現在の軸カウント	
		int xCol = 0;
        int yCol = 0;

        // For example, index 4 with 3 columns is column 1, row 1.
        xCol	= index % maxColumn;
        yCol    = index / maxColumn;
        
        
        // 対象リストをクリアしておく
        m_target_info.Clear();

        // ドラック対象オブジェクトがnullであれば終了
        if( defItemList[ index ].instance != null )
        {
            // The base world position is read by briefly putting the item at local_position, then
            // restoring its current world position. The item ends where it was, and wd_base_pos is
            // the center's rest spot without offset.
            m_target_info.wd_center_pos    	             = defItemList[ index ].instance.transform.position;
                
            // 基準位置を保持しつつ入力情報に割り当てる用のワールド座標を取得
            defItemList[ index ].instance.transform.localPosition       = defItemList[ index ].local_position;
            m_target_info.wd_base_pos                                    = defItemList[ index ].instance.transform.position;

            // 入力に割り当てる用の位置を伝える
            defItemList[ index ].instance.transform.position            = m_target_info.wd_center_pos;
        }
        else
        {
            // Returns false without enabling the drag, so a missing item does not move to the
            // dragging state.
            return false;
        }


        // 向きが横操作の場合
		if( m_setting.dir == eDirection.Xmove )
		{
            // 開始インデックス
            int startIndex = -m_adhesion_rate_tbl.Length / 2;
         
            // 吸着率テーブルの数分処理を回す
	        for( int i = 0; i < m_adhesion_rate_tbl.Length; ++i )
		    {
                // 縦軸
                int y = ( startIndex + i ) + yCol;

                // 縦軸は行の開始位置より大きく、行の最後よりも小さい場合
                if( y >= 0 && y < yNum )
                {
                    // 列の開始位置から現在の列数x行の位置
                    y = xCol + ( y * maxColumn );

                    // リストの要素数を超えているなら飛ばす
                    if( y >= defItemList.Length ){ break; }

                    // テーブル内の位置となる
                    m_target_info.target_list[ i ].index = y;

                    // 吸着率を保持する
                    m_target_info.target_list[ i ].adhesion_rate = m_adhesion_rate_tbl[ i ];
                }
		    }
        }
        // 向きが縦操作の場合
        else
        {
            // 開始インデックス
            int startIndex = -m_adhesion_rate_tbl.Length / 2;
         
            // 吸着率テーブルの数分処理を回す
	        for( int i = 0; i < m_adhesion_rate_tbl.Length; ++i )
		    {
                // 横軸
                int x = ( startIndex + i ) + xCol;
                
                // 横軸は列の開始位置より大きく、列の最後よりも小さい場合
                if( x >= 0 && x < maxColumn )
                {
                    // 列の開始位置から現在の列数x行の位置
                    x = x + ( yCol * maxColumn );
                    
                    // リストの要素数を超えているなら飛ばす
                    if( x >= defItemList.Length ){ break; }
                    
                    // テーブル内の位置となる
                    m_target_info.target_list[ i ].index = x;
                           
			        // 吸着率を保持する
                    m_target_info.target_list[ i ].adhesion_rate = m_adhesion_rate_tbl[ i ];
                }
		    }
        }
        
        // 現在のインデックスの保持
        m_target_info.center_index = index;
        
        // ドラック対象を有効にしておく
        m_target_info.is_enabled = true;

        // Example for Xmove with 5 rates, 8 items, 3 columns and index 4: startIndex is -5 / 2 =
        // -2, and rows -1 to 3 are tried. Rows -1 and 3 fall outside, so slots 1 to 3 get items 1,
        // 4 and 7. For index 5, row 2 gives item 8, which is past the end, so the loop stops
        // there. Ymove does the same along the row using columns.
        return true;
    }
    

	///-----------------------------------------------------------
    /// <summary>
    ///  デフォルト位置のセット
    /// </summary>
    void SetDefaultPosition( aeUITableViewComponent.stTableViewData[] defItemList )
    {
        // 全てのオブジェクトをローカルオフセットに戻す
		for( int i = 0; i < defItemList.Length; ++i )
		{
			if( defItemList[ i ].instance == null )
			{
				continue;
			}

            // This rest position includes offset, unlike the drag base, and every listed item is
            // reset, not only the pulled ones.
            defItemList[ i ].instance.transform.localPosition = defItemList[ i ].local_position + defItemList[ i ].offset;
        }
    }
    

	///-----------------------------------------------------------
    /// <summary>
    ///  触れたオブジェクトが操作可能範囲かの判定
    /// </summary>
    bool IsAdhesionArea( Vector3 wdPos )
    {
        // 操作可能範囲の指定がされていないなら有効で終了
        if( m_setting.adhesion_area == null ){ return true; }

		// ドラック対象を見つける
        int hitNum = Physics2D.OverlapPointNonAlloc( wdPos, m_hit_collider );
       
        // 最大ヒット数の調整
        if( hitNum > m_hit_collider.Length )
        {
            // The area only counts if its collider is among the hits that fit in the 10-slot
            // buffer.
            hitNum = m_hit_collider.Length;
        }

        // 衝突物の数分処理を回す
        for( int i = 0; i < hitNum; ++i )
        {
            // Any of the reported colliders matching adhesion_area allows the drag; a null area
            // was already allowed above.
            if( m_setting.adhesion_area.Equals( m_hit_collider[ i ] ) == true )
            {
                return true;
            }
        }

        return false;
    }


    ///-----------------------------------------------------------
    /// <summary>
    ///  ドラック操作対象のインデックス値の更新
    /// </summary>
    public void UpdateDragObjectIndex( int index )
    {
        // MonoBehaviourの Update メソッドを使用するのであれば終了
        if( m_setting.used_monobehaviour_update == true )
        {
            // In polling mode requests are not used; the press tests pick the center instead.
            return;
        }

        // リクエスト情報のセット
        m_target_info.request_info.Clear();

        m_target_info.request_info.is_request               = true;
        m_target_info.request_info.is_target_enable         = true;
        // A negative index makes UpdateWaitPress ease the old center home, or snap to rest,
        // instead of starting a drag. Forcing the waiting state lets the request apply on the next
        // Update even in the middle of a drag.
        m_target_info.request_info.next_center              = index;

        // リクエストを反映するために押下待ち状態へ
        this.SetRno( 0, 0, 0 );
    }
    
    ///-----------------------------------------------------------
    /// <summary>
    ///  タッチ情報
    /// </summary>
    struct stTouchInfo
    {
        public bool is_touch;           ///< タッチしているかのフラグ
        public Vector2 position;        ///< タッチ座標


        ///-----------------------------------------------------------
        /// <summary>
        ///  情報をクリア
        /// </summary>
        public void Clear()
        {
            this.is_touch = false;
            // float.MinValue marks that there is no position after a clear.
            this.position = new Vector2( float.MinValue, float.MinValue );
        }
    }

    
    ///-----------------------------------------------------------
    /// <summary>
    ///  タッチ開始（ MonoBehaviourの Update 使わない場合に外部更新用 ）
    /// </summary>
    public void OnTouchStart( Vector2 position )
    {
        // Only records the touch in m_touch_info; in polling mode, Unity's Update clears and
        // refills it every frame.
        m_touch_info.is_touch = true;
        m_touch_info.position = position;
    }

    public void OnTouch( Vector2 position )
    {
        m_touch_info.is_touch = true;
        m_touch_info.position = position;
    }

    ///-----------------------------------------------------------
    /// <summary>
    ///  タッチ終了（ MonoBehaviourの Update 使わない場合に外部更新用 ）
    /// </summary>
    public void OnTouchEnd( Vector2 position )
    {
        // Keeps the last position and marks the touch as lifted.
        m_touch_info.is_touch = false;
        m_touch_info.position = position;
    }
};
