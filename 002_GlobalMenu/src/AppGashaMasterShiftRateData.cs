/// <summary>
/// Holds one shift-rate entry as eleven plain fields, nine strings and two ints, and only stores,
/// copies and converts them. The constructor, Clear and Dispose all go through InnerClear, so a new
/// or cleared object holds empty strings and zeros rather than null. CopyFrom, SerializeToJson and
/// UnserializeFrom each touch every field. The keys SerializeToJson writes are the same ones
/// UnserializeFrom reads, so a serialized object can be read back into another. Dates and times
/// stay as the strings received; nothing here parses or compares them.
/// </summary>
public class AppGashaMasterShiftRateData : aeBase {
    private string m_shift_rate_name;                  // 転移先ガシャ名

    private string m_shift_rate_description;           // 転移先ガシャの説明

    private string m_shift_rate_url;                   // 画像のURL1

    private string m_shift_rate_url2;                  // 画像のURL2

    private string m_shift_rate_dlr_idstr;             // 転移先ID(Dl獲得リワードにある転移先IDと判定するもの)

    private string m_shift_rate_date_start;            // 開始日

    private string m_shift_rate_date_end;              // 終了日

    private string m_shift_rate_time_start;            // 開始時間

    private string m_shift_rate_time_end;              // 終了時間

    private int m_shift_rate_num;                      // 獲得確率

    private int m_shift_rate_gasha_target_id;          // ガシャID(転移先であると認定するためのもの)

    // コンストラクタ
    public AppGashaMasterShiftRateData() {
        // Clearing at construction gives every string field string.Empty instead of the default
        // null, so getters and SerializeToJson see empty text on a new object.
        InnerClear();
    }

    // デストラクタ
    public override void Dispose() {
        // Fields are reset before the base class is disposed, so a disposed object is left in the
        // same cleared state as a new one.
        InnerClear();
        base.Dispose();
    }

    // 内容を消去
    public void Clear() {
        // This is the public entry to the same reset the constructor and Dispose use, and the
        // object stays usable afterwards.
        InnerClear();
    }

    // 内容を消去(実処理)
    private void InnerClear() {
        // Resets all eleven fields: the nine strings to string.Empty, and the rate and target id
        // to 0.
        m_shift_rate_name                       = string.Empty;
        m_shift_rate_description                = string.Empty;
        m_shift_rate_url                        = string.Empty;
        m_shift_rate_url2                       = string.Empty;
        m_shift_rate_dlr_idstr                  = string.Empty;
        m_shift_rate_date_start                 = string.Empty;
        m_shift_rate_date_end                   = string.Empty;
        m_shift_rate_time_start                 = string.Empty;
        m_shift_rate_time_end                   = string.Empty;
        m_shift_rate_num                        = 0;
        m_shift_rate_gasha_target_id            = 0;
    }

    // コピー
    public virtual void CopyFrom( object src ) {
        // src must not be null, since GetType is called on it directly. A src of an unrelated type
        // fails the check below and leaves every field unchanged, with no error.
        System.Type src_type=src.GetType();
        if( src_type.Equals(typeof(AppGashaMasterShiftRateData)) ||
            src_type.IsSubclassOf(typeof(AppGashaMasterShiftRateData)) ) {
            // The cast cannot fail here because the check above only admits this type or a
            // subclass of it.
            AppGashaMasterShiftRateData src_data = (AppGashaMasterShiftRateData)src;

            // Strings are assigned by reference, which is enough because C# strings are immutable.
            // A later Set call on either object does not affect the other.
            m_shift_rate_name                        = src_data.GetShiftRateName();
            m_shift_rate_description                 = src_data.GetShiftRateDescription();
            m_shift_rate_url                         = src_data.GetShiftRateUrl();
            m_shift_rate_url2                        = src_data.GetShiftRateUrl2();
            m_shift_rate_dlr_idstr                   = src_data.GetShiftRateDlrIdstr();
            m_shift_rate_date_start                  = src_data.GetShiftRateDateStart();
            m_shift_rate_date_end                    = src_data.GetShiftRateDateEnd();
            m_shift_rate_time_start                  = src_data.GetShiftRateTimeStart();
            m_shift_rate_time_end                    = src_data.GetShiftRateTimeEnd();
            m_shift_rate_num                         = src_data.GetShiftRateNum();
            m_shift_rate_gasha_target_id             = src_data.GetShiftRateGashaTargetId();
        }
    }


    // JSON出力
    public aeJson.aeJsonData SerializeToJson() {
        // 出力先を初期化
        aeJson.aeJsonData json_out = aeJson.aeJsonData.NewObjectJsonData();

        // 基本ステータスを出力
        AppDataUtil.SetStringValue(   json_out, "shift_rate_name",                      m_shift_rate_name                );
        // Every key written here is the key UnserializeFrom reads for the same field, so the
        // output can be passed back through UnserializeFrom to rebuild an equal object.
        AppDataUtil.SetStringValue(   json_out, "shift_rate_description",               m_shift_rate_description         );
        AppDataUtil.SetStringValue(   json_out, "shift_rate_url",                       m_shift_rate_url                 );
        AppDataUtil.SetStringValue(   json_out, "shift_rate_url2",                      m_shift_rate_url2                );
        AppDataUtil.SetStringValue(   json_out, "shift_rate_dlr_idstr",                 m_shift_rate_dlr_idstr           );
        AppDataUtil.SetStringValue(   json_out, "shift_rate_date_start",                m_shift_rate_date_start          );
        AppDataUtil.SetStringValue(   json_out, "shift_rate_date_end",                  m_shift_rate_date_end            );
        AppDataUtil.SetStringValue(   json_out, "shift_rate_time_start",                m_shift_rate_time_start          );
        AppDataUtil.SetStringValue(   json_out, "shift_rate_time_end",                  m_shift_rate_time_end            );
        // The rate and target id go out as ints, matching the GetIntValue calls that read them
        // back.
        AppDataUtil.SetIntValue(      json_out, "shift_rate_num",                       m_shift_rate_num                 );
        AppDataUtil.SetIntValue(      json_out, "shift_rate_gasha_target_id",           m_shift_rate_gasha_target_id     );
        
        // A new JSON object is built on each call, so changing the result does not touch this
        // instance.
        return json_out;
    }

    // JSON入力
    public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists) {


        // The four display fields (name, description and both image URLs) are read with
        // eMustExists.False whatever the caller passes, so their requirement never follows
        // must_exists.
        m_shift_rate_name                        = AppDataUtil.GetStringValue(    src_data,   "shift_rate_name",                      AppDataConst.eMustExists.False    );
        m_shift_rate_description                 = AppDataUtil.GetStringValue(    src_data,   "shift_rate_description",               AppDataConst.eMustExists.False    );            
        m_shift_rate_url                         = AppDataUtil.GetStringValue(    src_data,   "shift_rate_url",                       AppDataConst.eMustExists.False    );   
        m_shift_rate_url2                        = AppDataUtil.GetStringValue(    src_data,   "shift_rate_url2",                      AppDataConst.eMustExists.False    ); 
        // From here on, the id string, the start and end dates and times, the rate and the target
        // id use the caller's must_exists. Only these seven fields follow the caller's strictness.
        m_shift_rate_dlr_idstr                   = AppDataUtil.GetStringValue(    src_data,   "shift_rate_dlr_idstr",                 must_exists                       );             
        m_shift_rate_date_start                  = AppDataUtil.GetStringValue(    src_data,   "shift_rate_date_start",                must_exists                       ); 
        m_shift_rate_date_end                    = AppDataUtil.GetStringValue(    src_data,   "shift_rate_date_end",                  must_exists                       );       
        m_shift_rate_time_start                  = AppDataUtil.GetStringValue(    src_data,   "shift_rate_time_start",                must_exists                       );             
        m_shift_rate_time_end                    = AppDataUtil.GetStringValue(    src_data,   "shift_rate_time_end",                  must_exists                       ); 
        // The rate and target id are read as ints. Nothing here checks the rate for range or sign.
        m_shift_rate_num                         = AppDataUtil.GetIntValue   (    src_data,   "shift_rate_num",                       must_exists                       );   
        m_shift_rate_gasha_target_id             = AppDataUtil.GetIntValue   (    src_data,   "shift_rate_gasha_target_id",           must_exists                       );           

    }


    // メンバ変数:m_shift_rate_name アクセッサ
    public string GetShiftRateName(){ return m_shift_rate_name; }
    /// <summary>
    /// Setters store the value as given, null included, so a caller can replace the string.Empty
    /// default from InnerClear with null.
    /// </summary>
    public void SetShiftRateName(string shift_rate_name){ m_shift_rate_name = shift_rate_name; }

    // メンバ変数:m_shift_rate_description アクセッサ
    public string GetShiftRateDescription(){ return m_shift_rate_description; }
    public void SetShiftRateDescription(string shift_rate_description){ m_shift_rate_description = shift_rate_description; }

    // メンバ変数:m_shift_rate_url アクセッサ
    public string GetShiftRateUrl(){ return m_shift_rate_url; }
    public void SetShiftRateUrl(string shift_rate_url){ m_shift_rate_url = shift_rate_url; }

    // メンバ変数:m_shift_rate_url2 アクセッサ
    public string GetShiftRateUrl2(){ return m_shift_rate_url2; }
    public void SetShiftRateUrl2(string shift_rate_url2){ m_shift_rate_url2 = shift_rate_url2; }

    // メンバ変数:m_shift_rate_dlr_idstr アクセッサ
    public string GetShiftRateDlrIdstr(){ return m_shift_rate_dlr_idstr; }
    public void SetShiftRateDlrIdstr(string shift_rate_dlr_idstr){ m_shift_rate_dlr_idstr = shift_rate_dlr_idstr; }

    // メンバ変数:m_shift_rate_date_start アクセッサ
    public string GetShiftRateDateStart(){ return m_shift_rate_date_start; }
    public void SetShiftRateDateStart(string shift_rate_date_start){ m_shift_rate_date_start = shift_rate_date_start; }

    // メンバ変数:m_shift_rate_date_end アクセッサ
    public string GetShiftRateDateEnd(){ return m_shift_rate_date_end; }
    public void SetShiftRateDateEnd(string shift_rate_date_end){ m_shift_rate_date_end = shift_rate_date_end; }

    // メンバ変数:m_shift_rate_time_start アクセッサ
    public string GetShiftRateTimeStart(){ return m_shift_rate_time_start; }
    public void SetShiftRateTimeStart(string shift_rate_time_start){ m_shift_rate_time_start = shift_rate_time_start; }

    // メンバ変数:m_shift_rate_time_end アクセッサ
    public string GetShiftRateTimeEnd(){ return m_shift_rate_time_end; }
    public void SetShiftRateTimeEnd(string shift_rate_time_end){ m_shift_rate_time_end = shift_rate_time_end; }

    // メンバ変数:m_shift_rate_num アクセッサ
    public int GetShiftRateNum(){ return m_shift_rate_num; }
    /// <summary>
    /// The rate is stored as any int, so zero, negative or very large values are kept as they are.
    /// </summary>
    public void SetShiftRateNum(int shift_rate_num){ m_shift_rate_num = shift_rate_num; }

    // メンバ変数:m_shift_rate_gasha_target_id アクセッサ
    public int GetShiftRateGashaTargetId(){ return m_shift_rate_gasha_target_id; }
    public void SetShiftRateGashaTargetId(int shift_rate_gasha_target_id){ m_shift_rate_gasha_target_id = shift_rate_gasha_target_id; }

}
