//================================================================================
/*!
    @file   AppGrlaQuestMasterData.cs

    @brief  存在確認クエストマスターデータ
*/
//====================================================================================================
/*!
    @brief  存在確認クエストマスターデータ
*/
//====================================================================================================

public class AppGrlaQuestMasterData : aeBase, AppIMasterData {
//----------------------------------------------------------------------------------------------------
// public:
//----------------------------------------------------------------------------------------------------
    // コンストラクタ
    public AppGrlaQuestMasterData() {
        // Clearing at construction sets the four ints to 0 and the four strings to string.Empty.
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
        // Used as the prefix for GetCacheIdentifier, which keeps these entries apart from other
        // master data classes that have the same id.
        return "GrlaQuest";
    }

    // キャッシュ識別子取得(AppIMasterData)
    public string GetCacheIdentifier() {
        // An id of 5 gives GrlaQuest_5. The schedule group and chapter id are not part of the
        // identifier.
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
        // Resets all eight fields: the four ints to 0 and the four strings to string.Empty.
        m_id                 = 0;
        m_grla_sched_group   = 0;
        m_quest_ch_id        = 0;
        m_wday               = 0;
        m_hms_start          = string.Empty;
        m_hms_end            = string.Empty;
        m_valid_date_start   = string.Empty;
        m_valid_date_end     = string.Empty;
    }

    // コピー
    public virtual void CopyFrom( object src ) {
        // A null src throws here. A src that is neither this type nor a subclass is ignored, and
        // the fields keep their values.
        System.Type src_type=src.GetType();

        if( src_type.Equals(typeof(AppGrlaQuestMasterData)) ||
            src_type.IsSubclassOf(typeof(AppGrlaQuestMasterData)) ) {

            AppGrlaQuestMasterData src_data = (AppGrlaQuestMasterData)src;

            // All eight values are copied through the source's getters.
            m_id                 = src_data.GetId();
            // The accessor for m_grla_sched_group is spelled GetGrlaScheGroup, while the JSON key
            // is grla_sched_group; search for both when changing this field.
            m_grla_sched_group   = src_data.GetGrlaScheGroup();
            m_quest_ch_id        = src_data.GetQuestChId();
            m_wday               = src_data.GetWday();
            m_hms_start          = src_data.GetHmsStart();
            m_hms_end            = src_data.GetHmsEnd();
            m_valid_date_start   = src_data.GetValidDateStart();
            m_valid_date_end     = src_data.GetValidDateEnd();
        }
    }


    // JSON出力
    public aeJson.aeJsonData SerializeToJson() {
        // 出力先を初期化
        aeJson.aeJsonData json_out = aeJson.aeJsonData.NewObjectJsonData();


        // 基本ステータスを出力
        AppDataUtil.SetIntValue(   json_out, "id",                        m_id                      );
        // Keys match UnserializeFrom one for one, so the output reads back into an equal object.
        AppDataUtil.SetIntValue(   json_out, "grla_sched_group",          m_grla_sched_group        );
        AppDataUtil.SetIntValue(   json_out, "quest_ch_id",               m_quest_ch_id             );
        AppDataUtil.SetIntValue(   json_out, "wday",                      m_wday                    );
        // Times and dates are written as the raw strings stored; nothing here parses or checks
        // their format.
        AppDataUtil.SetStringValue(json_out, "hms_start",                 m_hms_start               );
        AppDataUtil.SetStringValue(json_out, "hms_end",                   m_hms_end                 );
        AppDataUtil.SetStringValue(json_out, "valid_date_start",          m_valid_date_start        );
        AppDataUtil.SetStringValue(json_out, "valid_date_end",            m_valid_date_end          );

        // A new JSON object is returned on each call.
        return json_out;
    }

    // JSON入力
    public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists) {
        // All eight fields follow the caller's must_exists; none is forced optional, unlike
        // event_type and ranking in the event classes.
        m_id                         = AppDataUtil.GetIntValue(    src_data,   "id",                        must_exists   );
        m_grla_sched_group           = AppDataUtil.GetIntValue(    src_data,   "grla_sched_group",          must_exists   );
        m_quest_ch_id                = AppDataUtil.GetIntValue(    src_data,   "quest_ch_id",               must_exists   );
        m_wday                       = AppDataUtil.GetIntValue(    src_data,   "wday",                      must_exists   );
        m_hms_start                  = AppDataUtil.GetStringValue( src_data,   "hms_start",                 must_exists   );
        m_hms_end                    = AppDataUtil.GetStringValue( src_data,   "hms_end",                   must_exists   );
        m_valid_date_start           = AppDataUtil.GetStringValue( src_data,   "valid_date_start",          must_exists   );
        m_valid_date_end             = AppDataUtil.GetStringValue( src_data,   "valid_date_end",            must_exists   );
    }

    // メンバ変数:m_id アクセッサ
    public int GetId(){ return m_id; }
    public void SetId(int id){ m_id = id; }

    // メンバ変数:m_grla_sched_group アクセッサ
    public int GetGrlaScheGroup(){ return m_grla_sched_group; }
    public void SetGrlaScheGroup(int grla_sched_group){ m_grla_sched_group = grla_sched_group; }

    // メンバ変数:m_quest_ch_id アクセッサ
    public int GetQuestChId(){ return m_quest_ch_id; }
    public void SetQuestChId(int quest_ch_id){ m_quest_ch_id = quest_ch_id; }

    // メンバ変数:m_wday アクセッサ
    public int GetWday(){ return m_wday; }
    /// <summary>
    /// wday is stored as any int; nothing here limits it to a range of weekdays.
    /// </summary>
    public void SetWday(int wday){ m_wday = wday; }

    // メンバ変数:m_hms_start アクセッサ
    public string GetHmsStart(){ return m_hms_start; }
    public void SetHmsStart(string hms_start){ m_hms_start = hms_start; }

    // メンバ変数:m_hms_end アクセッサ
    public string GetHmsEnd(){ return m_hms_end; }
    public void SetHmsEnd(string hms_end){ m_hms_end = hms_end; }

    // メンバ変数:m_valid_date_start アクセッサ
    public string GetValidDateStart(){ return m_valid_date_start; }
    public void SetValidDateStart(string valid_date_start){ m_valid_date_start = valid_date_start; }

    // メンバ変数:m_valid_date_end アクセッサ
    public string GetValidDateEnd(){ return m_valid_date_end; }
    public void SetValidDateEnd(string valid_date_end){ m_valid_date_end = valid_date_end; }
//----------------------------------------------------------------------------------------------------
// private:
//----------------------------------------------------------------------------------------------------

    /// ＩＤ
    private int m_id;

    /// 存在確認スケジュールグループ
    private int m_grla_sched_group;

    /// クエストチャプターID(OT_クエストチャプター.クエストチャプターID)
    private int m_quest_ch_id;

    /// 曜日
    private int m_wday;

    /// 表示開始時刻
    private string m_hms_start;

    /// 表示終了時刻
    private string m_hms_end;

    /// マスター有効開始日
    private string m_valid_date_start;

    /// マスター有効終了日
    private string m_valid_date_end;


};
