//================================================================================
/*!
    @file   AppGeneralEventRewardMasterData.cs

    @brief  汎用イベント報酬情報
*/
//================================================================================
//====================================================================================================
/*!
    @brief  汎用イベント報酬情報
*/
//====================================================================================================
public class AppGeneralEventRewardMasterData : aeBase, AppIMasterData {
//----------------------------------------------------------------------------------------------------
// public:
//----------------------------------------------------------------------------------------------------
    // コンストラクタ
    public AppGeneralEventRewardMasterData() {
        // Clearing at construction sets all seven int fields to 0, so construction and Clear leave
        // the same state.
        InnerClear();
    }

    // デストラクタ
    public override void Dispose() {
        // Fields are reset before base.Dispose runs, so a disposed object reads like a new one.
        InnerClear();

        // 基本クラスを消去
        base.Dispose();
    }

    // クラス名取得(AppIMasterData)
    public string GetClassName() {
        // Used as the prefix for GetCacheIdentifier, which keeps these entries apart from the
        // other master data classes that have the same id.
        return "GeneralEventReward";
    }

    // キャッシュ識別子取得(AppIMasterData)
    public string GetCacheIdentifier() {
        // An id of 3 gives GeneralEventReward_3. Rows for one event differ here only by id, since
        // m_event_id is not part of the identifier.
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
        // All seven fields are ints, and all are reset to 0.
        m_id                             = 0;
        m_event_id                       = 0;
        m_term_type                      = 0;
        m_reward_type                    = 0;
        m_ranking                        = 0;
        m_reward_border_point            = 0;
        m_add_target_id                  = 0;
    }

    // コピー
    public void CopyFrom( object src ) {
        // This CopyFrom is not virtual, so a subclass can only hide it. A null src throws at
        // GetType, and a src of an unrelated type leaves all fields as they were.
        System.Type src_type=src.GetType();
        if( src_type.Equals(typeof(AppGeneralEventRewardMasterData)) ||
            src_type.IsSubclassOf(typeof(AppGeneralEventRewardMasterData)) ) {
            AppGeneralEventRewardMasterData src_data = (AppGeneralEventRewardMasterData)src;

            // All seven values are copied through the source's getters.
            m_id                             = src_data.GetId();
            m_event_id                       = src_data.GetEventId();
            m_term_type                      = src_data.GetTermType();
            m_reward_type                    = src_data.GetRewardType();
            m_ranking                        = src_data.GetRanking();
            m_reward_border_point            = src_data.GetRewardBorderPoint();
            m_add_target_id                  = src_data.GetAddTargetId();

        }
    }

    // JSON出力
    public aeJson.aeJsonData SerializeToJson() {
        //--------------------------------
        // 出力先を初期化
        aeJson.aeJsonData json_out = aeJson.aeJsonData.NewObjectJsonData();


        // 基本ステータスを出力
        AppDataUtil.SetIntValue(   json_out, "id",                       m_id                      );
        // Every field goes out as an int under the key UnserializeFrom reads, so the output reads
        // back into an equal object.
        AppDataUtil.SetIntValue(   json_out, "event_id",                 m_event_id                );
        AppDataUtil.SetIntValue(   json_out, "term_type",                m_term_type               );
        AppDataUtil.SetIntValue(   json_out, "reward_type",              m_reward_type             );       
        AppDataUtil.SetIntValue(   json_out, "ranking",                  m_ranking                 );
        AppDataUtil.SetIntValue(   json_out, "reward_border_point",      m_reward_border_point     );     
        AppDataUtil.SetIntValue(   json_out, "add_target_id",            m_add_target_id           );   

        // A new JSON object is returned on each call.
        return json_out;
    }

    // JSON入力
    public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists) {
        // All fields except ranking follow the caller's must_exists.
        m_id                             = AppDataUtil.GetIntValue(    src_data,   "id",                                must_exists   );
        m_event_id                       = AppDataUtil.GetIntValue(    src_data,   "event_id",                          must_exists   );
        m_term_type                      = AppDataUtil.GetIntValue(    src_data,   "term_type",                         must_exists   );
        m_reward_type                    = AppDataUtil.GetIntValue(    src_data,   "reward_type",                       must_exists   );
        // ranking is always read with eMustExists.False, regardless of what the caller passes.
        m_ranking                        = AppDataUtil.GetIntValue(    src_data,   "ranking",                           AppDataConst.eMustExists.False     );
        m_reward_border_point            = AppDataUtil.GetIntValue(    src_data,   "reward_border_point",               must_exists     );
        m_add_target_id                  = AppDataUtil.GetIntValue(    src_data,   "add_target_id",                     must_exists     );

    }

    // メンバ変数:m_id アクセッサ
    public int GetId(){ return m_id; }
    public void SetId(int id){ m_id = id; }

    // メンバ変数:m_event_id アクセッサ
    public int GetEventId(){ return m_event_id; }
    public void SetEventId(int event_id){ m_event_id = event_id; }

    // メンバ変数:m_term_type アクセッサ
    public int GetTermType(){ return m_term_type; }
    public void SetTermType(int term_type){ m_term_type = term_type; }

    // メンバ変数:m_reward_type アクセッサ
    public int GetRewardType(){ return m_reward_type; }
    public void SetRewardType(int reward_type){ m_reward_type = reward_type; }

    // メンバ変数:m_ranking アクセッサ
    public int GetRanking(){ return m_ranking; }
    public void SetRanking(int ranking){ m_ranking = ranking; }

    // メンバ変数:m_reward_border_point アクセッサ
    public int GetRewardBorderPoint(){ return m_reward_border_point; }
    /// <summary>
    /// The border point is stored as given; nothing here ties it to ranking or reward_type.
    /// </summary>
    public void SetRewardBorderPoint(int reward_border_point){ m_reward_border_point = reward_border_point; }

    // メンバ変数:m_add_target_id アクセッサ
    public int GetAddTargetId(){ return m_add_target_id; }
    public void SetAddTargetId(int add_target_id){ m_add_target_id = add_target_id; }

//----------------------------------------------------------------------------------------------------
// private:
//----------------------------------------------------------------------------------------------------

    private int m_id;                                       ///< 行ID(マスターダウンロードしたデータに存在しているID)

    private int m_event_id;                                 ///< 汎用イベントID

    private int m_term_type;                                ///< 期間タイプ(1=常設  2=期間限定  3=復刻  4=期間限定復刻)

    private int m_reward_type;                              ///< 報酬タイプ

    private int m_ranking;                                  ///< 何位で配布するか

    private int m_reward_border_point;                      ///< 報酬を渡す条件のポイント境界値

    private int m_add_target_id;

};
