//================================================================================
/*!
    @file   AppGeneralEventMasterData.cs

    @brief  汎用イベント情報
*/
//================================================================================
//====================================================================================================
/*!
    @brief  汎用イベント情報
*/
//====================================================================================================
public class AppGeneralEventMasterData : aeBase, AppIMasterData {
//----------------------------------------------------------------------------------------------------
// public:
//----------------------------------------------------------------------------------------------------
    // コンストラクタ
    public AppGeneralEventMasterData() {
        // Clearing at construction makes the five string fields string.Empty instead of null and
        // sets the five ints to 0.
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
        // Used as the prefix of GetCacheIdentifier, which keeps these entries apart from other
        // master data classes that have the same id.
        return "GeneralEvent";
    }

    // キャッシュ識別子取得(AppIMasterData)
    public string GetCacheIdentifier() {
        // An id of 7 gives GeneralEvent_7. The identifier uses m_id, not m_event_id, so rows
        // sharing an event id still get different identifiers as long as their ids differ.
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
        // Resets all ten fields: the ints go to 0 and the strings to string.Empty.
        m_id                             = 0;
        m_event_id                       = 0;
        m_term_type                      = 0;
        m_event_type                     = 0;
        m_name                           = string.Empty;
        m_description                    = string.Empty;
        m_valid_date_start               = string.Empty;
        m_valid_date_end                 = string.Empty;
        m_special_effect_unit_id         = 0;
        m_point_limit_date               = string.Empty;
    }

    // コピー
    public void CopyFrom( object src ) {
        // Unlike some other CopyFrom methods here, this one is not virtual, so a subclass can only
        // hide it, not override it. A null src throws at GetType, and a src of an unrelated type
        // leaves every field unchanged.
        System.Type src_type=src.GetType();
        if( src_type.Equals(typeof(AppGeneralEventMasterData)) ||
            src_type.IsSubclassOf(typeof(AppGeneralEventMasterData)) ) {
            AppGeneralEventMasterData src_data = (AppGeneralEventMasterData)src;

            // All ten fields are copied through the source's getters. Strings are shared by
            // reference, which C# string immutability allows.
            m_id                             = src_data.GetId();
            m_event_id                       = src_data.GetEventId();
            m_term_type                      = src_data.GetTermType();
            m_event_type                     = src_data.GetEventType();
            m_name                           = src_data.GetName();
            m_description                    = src_data.GetDescription();
            m_valid_date_start               = src_data.GetValidDateStart();
            m_valid_date_end                 = src_data.GetValidDateEnd();
            m_special_effect_unit_id         = src_data.GetSpecialEffectUnitId();
            m_point_limit_date               = src_data.GetPointLimitDate();
        }
    }


    // JSON出力
    public aeJson.aeJsonData SerializeToJson() {
        //--------------------------------
        // 出力先を初期化
        aeJson.aeJsonData json_out = aeJson.aeJsonData.NewObjectJsonData();


        // 基本ステータスを出力
        AppDataUtil.SetIntValue(   json_out, "id",                       m_id                      );
        // Keys and value kinds here match UnserializeFrom field for field, so the output reads
        // back into an equal object.
        AppDataUtil.SetIntValue(   json_out, "event_id",                 m_event_id                );
        AppDataUtil.SetIntValue(   json_out, "term_type",                m_term_type               );
        AppDataUtil.SetIntValue(   json_out, "event_type",               m_event_type              );
        // The name, description, validity period and point limit date are written as the strings
        // stored; nothing here parses the dates.
        AppDataUtil.SetStringValue(json_out, "name",                     m_name                    );
        AppDataUtil.SetStringValue(json_out, "description",              m_description             );
        AppDataUtil.SetStringValue(json_out, "valid_date_start",         m_valid_date_start        );
        AppDataUtil.SetStringValue(json_out, "valid_date_end",           m_valid_date_end          );
        AppDataUtil.SetIntValue(   json_out, "special_effect_unit_id",   m_special_effect_unit_id  );
        AppDataUtil.SetStringValue(json_out, "point_limit_date",         m_point_limit_date        );

        // A new JSON object is returned on each call.
        return json_out;

    }

    // JSON入力
    public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists) {
        // Every field except event_type follows the caller's must_exists.
        m_id                             = AppDataUtil.GetIntValue(    src_data,   "id",                                must_exists   );
        m_event_id                       = AppDataUtil.GetIntValue(    src_data,   "event_id",                          must_exists   );
        m_term_type                      = AppDataUtil.GetIntValue(    src_data,   "term_type",                         must_exists   );
        // event_type is always read with eMustExists.False, whatever the caller passes.
        m_event_type                     = AppDataUtil.GetIntValue(    src_data,   "event_type",                        AppDataConst.eMustExists.False   );
        m_name                           = AppDataUtil.GetStringValue( src_data,   "name",                              must_exists   );
        m_description                    = AppDataUtil.GetStringValue( src_data,   "description",                       must_exists   );
        // The validity dates are kept as the raw strings from the source; no ordering between
        // start and end is checked.
        m_valid_date_start               = AppDataUtil.GetStringValue( src_data,   "valid_date_start",                  must_exists   );
        m_valid_date_end                 = AppDataUtil.GetStringValue( src_data,   "valid_date_end",                    must_exists   );
        m_special_effect_unit_id         = AppDataUtil.GetIntValue(    src_data,   "special_effect_unit_id",            must_exists   );
        m_point_limit_date               = AppDataUtil.GetStringValue( src_data,   "point_limit_date",                  must_exists   );

    }

    // メンバ変数:m_id アクセッサ
    public int GetId(){ return m_id; }
    /// <summary>
    /// Setters store values as given, with no range check. term_type, for example, accepts numbers
    /// outside its listed values.
    /// </summary>
    public void SetId(int id){ m_id = id; }

    // メンバ変数:m_event_id アクセッサ
    public int GetEventId(){ return m_event_id; }
    public void SetEventId(int event_id){ m_event_id = event_id; }

    // メンバ変数:m_term_type アクセッサ
    public int GetTermType(){ return m_term_type; }
    public void SetTermType(int term_type){ m_term_type = term_type; }

    // メンバ変数:m_event_type アクセッサ
    public int GetEventType(){ return m_event_type; }
    public void SetEventType(int event_type){ m_event_type = event_type; }

    // メンバ変数:m_name アクセッサ
    public string GetName(){ return m_name; }
    public void SetName(string name){ m_name = name; }

    // メンバ変数:m_description アクセッサ
    public string GetDescription(){ return m_description; }
    public void SetDescription(string description){ m_description = description; }

    // メンバ変数:m_valid_date_start アクセッサ
    public string GetValidDateStart(){ return m_valid_date_start; }
    public void SetValidDateStart(string valid_date_start){ m_valid_date_start = valid_date_start; }

    // メンバ変数:m_valid_date_end アクセッサ
    public string GetValidDateEnd(){ return m_valid_date_end; }
    public void SetValidDateEnd(string valid_date_end){ m_valid_date_end = valid_date_end; }

    // メンバ変数:m_special_effect_unit_id アクセッサ
    public int GetSpecialEffectUnitId(){ return m_special_effect_unit_id; }
    public void SetSpecialEffectUnitId(int special_effect_unit_id){ m_special_effect_unit_id = special_effect_unit_id; }

    // メンバ変数:m_point_limit_date アクセッサ
    public string GetPointLimitDate(){ return m_point_limit_date; }
    public void SetPointLimitDate(string point_limit_date){ m_point_limit_date = point_limit_date; }

//----------------------------------------------------------------------------------------------------
// private:
//----------------------------------------------------------------------------------------------------

    private int m_id;                                       ///< 行ID(マスターダウンロードしたデータに存在しているID)

    private int m_event_id;                                 ///< 汎用イベントID

    private int m_term_type;                                ///< 期間タイプ(1=常設  2=期間限定  3=復刻  4=期間限定復刻)

    private int m_event_type;                               ///< イベントタイプ(1=製品版 2=検証版(期間限定) 3=検証版(常設))

    /// <summary>
    /// name and description have no validation or length limit; they are only stored and passed
    /// through JSON.
    /// </summary>
    private string m_name;

    private string m_description;

    private string m_valid_date_start;                      ///< 開催期間開始

    private string m_valid_date_end;                        ///< 開催期間終了

    private int m_special_effect_unit_id;                   ///< 特効テーブルID(マスターダウンロードしたデータに存在しているID)

    private string m_point_limit_date;                      ///< ポイント期限

};
