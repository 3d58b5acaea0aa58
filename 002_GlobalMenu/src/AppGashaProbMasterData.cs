//================================================================================
/*!
    @file   AppGashaProbMasterData.cs

    @brief  ガシャ抽選重み情報
*/
//================================================================================
//====================================================================================================
/*!
    @brief  ガシャ抽選重み情報
*/
//====================================================================================================
public class AppGashaProbMasterData : aeBase, AppIMasterData {
//----------------------------------------------------------------------------------------------------
// public:
//----------------------------------------------------------------------------------------------------
    // コンストラクタ
    public AppGashaProbMasterData() {
        // Clearing at construction sets all six ints to 0, so construction and Clear leave the
        // object in the same state.
        InnerClear();
    }

    // デストラクタ
    public override void Dispose() {
        // Fields are zeroed before base.Dispose runs, so a disposed object has the same values as
        // a new one.
        InnerClear();

        // 基本クラスを消去
        base.Dispose();
    }

    // クラス名取得(AppIMasterData)
    public string GetClassName() {
        // This fixed name is the prefix of GetCacheIdentifier. It keeps these entries apart from
        // the other master data classes here, which use their own names, such as GeneralEvent or
        // Growth, even when ids match.
        return "GashaProb";
    }

    // キャッシュ識別子取得(AppIMasterData)
    public string GetCacheIdentifier() {
        // Joins the class name and id with an underscore: an id of 12 gives GashaProb_12. Two
        // objects with the same id get the same identifier.
        return GetClassName() + "_" + GetId();
    }

    // 内容を消去
    public void Clear() {
        InnerClear();
    }

//----------------------------------------------------------------------------------------------------
// protected:
//----------------------------------------------------------------------------------------------------
    // 内容を消去(実処理)
    private void InnerClear() {
        // All six fields are ints, and all are reset to 0.
        m_id                      = 0;
        m_gasha_target_id         = 0;
        m_exec_times              = 0;
        m_weight                  = 0;
        m_add_target_id           = 0;
        m_reset_flg               = 0;
    }

    // コピー
    public virtual void CopyFrom( object src ) {
        // A null src throws at GetType. A src that is neither this type nor a subclass is ignored,
        // and every field keeps its value.
        System.Type src_type=src.GetType();
        if( src_type.Equals(typeof(AppGashaProbMasterData)) ||
            src_type.IsSubclassOf(typeof(AppGashaProbMasterData)) ) {
            AppGashaProbMasterData src_data = (AppGashaProbMasterData)src;

            // Each of the six values is copied through the source's getters.
            m_id                      = src_data.GetId();
            m_gasha_target_id         = src_data.GetGashaTargetId();
            m_exec_times              = src_data.GetExecTimes();
            m_weight                  = src_data.GetWeight();
            m_add_target_id           = src_data.GetAddTargetId();
            m_reset_flg               = src_data.GetResetFlg();
        }
    }


    // JSON出力
    public aeJson.aeJsonData SerializeToJson() {
        //--------------------------------
        // 出力先を初期化
        aeJson.aeJsonData json_out = aeJson.aeJsonData.NewObjectJsonData();


        // 基本ステータスを出力
        AppDataUtil.SetIntValue(   json_out, "id",                        m_id                      );
        // Writes the six fields as ints under the same keys UnserializeFrom reads, so a serialized
        // object reads back into an equal one.
        AppDataUtil.SetIntValue(   json_out, "gasha_target_id",           m_gasha_target_id         );
        AppDataUtil.SetIntValue(   json_out, "exec_times",                m_exec_times              );
        AppDataUtil.SetIntValue(   json_out, "weight",                    m_weight                  );
        AppDataUtil.SetIntValue(   json_out, "add_target_id",             m_add_target_id           );
        AppDataUtil.SetIntValue(   json_out, "reset_flg",                 m_reset_flg               );

        // A new JSON object is returned on each call.
        return json_out;

    }

    // JSON入力
    public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists) {
        // Every field here is read with the caller's must_exists; none is forced optional, unlike
        // the display fields of the shift-rate data.
        m_id                        = AppDataUtil.GetIntValue(    src_data,   "id",                            must_exists   );
        m_gasha_target_id           = AppDataUtil.GetIntValue(    src_data,   "gasha_target_id",               must_exists   );
        m_exec_times                = AppDataUtil.GetIntValue(    src_data,   "exec_times",                    must_exists   );
        m_weight                    = AppDataUtil.GetIntValue(    src_data,   "weight",                        must_exists   );
        m_add_target_id             = AppDataUtil.GetIntValue(    src_data,   "add_target_id",                 must_exists   );
        m_reset_flg                 = AppDataUtil.GetIntValue(    src_data,   "reset_flg",                     must_exists   );
    }

    // メンバ変数:m_id アクセッサ
    public int GetId(){ return m_id; }
    public void SetId(int id){ m_id = id; }

    // メンバ変数:m_gasha_target_id アクセッサ
    public int GetGashaTargetId(){ return m_gasha_target_id; }
    public void SetGashaTargetId(int gasha_target_id){ m_gasha_target_id = gasha_target_id; }

    // メンバ変数:m_exec_times アクセッサ
    public int GetExecTimes(){ return m_exec_times; }
    public void SetExecTimes(int exec_times){ m_exec_times = exec_times; }

    // メンバ変数:m_weight アクセッサ
    public int GetWeight(){ return m_weight; }
    /// <summary>
    /// The weight is stored as given; nothing here checks it for zero or negative values.
    /// </summary>
    public void SetWeight(int weight){ m_weight = weight; }

    // メンバ変数:m_add_target_id アクセッサ
    public int GetAddTargetId(){ return m_add_target_id; }
    public void SetAddTargetId(int add_target_id){ m_add_target_id = add_target_id; }

    // メンバ変数:m_reset_flg アクセッサ
    public int GetResetFlg(){ return m_reset_flg; }
    public void SetResetFlg(int reset_flg){ m_reset_flg = reset_flg; }

//----------------------------------------------------------------------------------------------------
// private:
//----------------------------------------------------------------------------------------------------

    private int m_id;                                       ///< 確率ステップID(マスターダウンロードしたデータに存在しているID)

    private int m_gasha_target_id;                          ///< ガシャID(OT_ガシャ筐体ID)

    private int m_exec_times;                               ///< ガシャを引き続けた際にこの重みを適用するステップ回数

    private int m_weight;                                   ///< 重み

    private int m_add_target_id;                            ///< 重み加算先ガシャID(OT_ガシャ.重み加算先ガシャID)

    private int m_reset_flg;                                ///< 重みリセットフラグ

};
