/*
 * Holds one achievement record for a user: its ID, category, current value and last update date as
 * a string. It copies, serializes and deserializes these fields on top of AppUserDataBase. It
 * holds no cached masters, so clearing cache data only runs the base class's cache clear.
 */
using System;
using System.Collections;

//====================================================================
// ユーザ情報クラス定義
//====================================================================
/**
 * クラスの定義
 */
public class AppAchievementUserData : AppUserDataBase
{
    // インナーデータ
    private long m_id;
    /// <summary>
    /// The date is kept as an unparsed string; it starts as an empty string.
    /// </summary>
    private long m_user_id;
    private int m_category_id;
    private int m_achievement_value;
    private string m_last_update_date;

    /**
	 * コンストラクタ.
	 */
    public AppAchievementUserData()
    {
        // Starts every number at zero and the date empty, the same state Clear produces.
        InnerClear();
    }

    /**
	 * 解放処理.
	 */
    public override void Dispose()
    {
        // Resets fields before the base class releases its own state.
        InnerClear();
        base.Dispose();
    }

    /**
	 * データをクリア.
	 */
    public override void Clear()
    {
        base.Clear();
        // Runs after the base clear, so this class's fields are reset last.
        InnerClear();
    }

    /**
	 * データをクリア(共通).
	 */
    private void InnerClear()
    {
        m_id = 0;
        m_user_id = 0;
        m_category_id = 0;
        m_achievement_value = 0;
        m_last_update_date = string.Empty;

        // キャッシュデータをクリア
        InnerClearCacheData();
    }

    /**
	 * キャッシュデータをクリア.
	 */
    public override void ClearCacheData()
    {
        base.ClearCacheData();

        // Has no cache of its own to drop; kept so clearing follows the same steps as the other
        // user data classes.
        InnerClearCacheData();
    }

    /**
	 * キャッシュデータをクリア - 共通.
	 */
    private void InnerClearCacheData()
    {

    }


    /**
	 * コピー.
	 */
    public override void CopyFrom(System.Object src)
    {
        base.CopyFrom(src);
        CopyFromWithoutRelateClass(src);
    }

    /**
	 * コピー(アソシエーション関連なし).
	 */
    public void CopyFromWithoutRelateClass(System.Object src)
    {
        // A source of any other type is ignored and leaves every field unchanged.
        Type type_src = src.GetType();

        if (type_src.Equals(typeof(AppAchievementUserData)) ||
            type_src.IsSubclassOf(typeof(AppAchievementUserData)))
        {
            AppAchievementUserData src_achievement_user = (AppAchievementUserData)src;
            m_id = src_achievement_user.GetUserAchievementId();
            m_user_id = src_achievement_user.GetUserId();
            m_category_id = src_achievement_user.GetCategoryId();
            m_achievement_value = src_achievement_user.GetAchievementValue();
            m_last_update_date = src_achievement_user.GetLastUpdateDate();
        }
    }

    /**
	 * JSON形式に変換.
	 */
    public override aeJson.aeJsonData SerializeToJson()
    {
        // The base class builds the JSON object first, and this class's fields are added to it.
        aeJson.aeJsonData obj = base.SerializeToJson();

        // ここから先は実データの値を格納
        AppDataUtil.SetLongValue(obj, "id", m_id);
        AppDataUtil.SetLongValue(obj, "user_id", m_user_id);
        AppDataUtil.SetIntValue(obj, "category_id", m_category_id);
        AppDataUtil.SetIntValue(obj, "achievement_value", m_achievement_value);
        AppDataUtil.SetStringValue(obj, "last_update_date", m_last_update_date);

        return obj;
    }

    /**
	 * JSON形式から変換.
	 */
    public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        base.UnserializeFrom(src_data, must_exists);
        // Every field but the date uses the caller's must_exists rule.
        m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
        m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
        m_category_id = AppDataUtil.GetIntValue(src_data, "category_id", must_exists);
        m_achievement_value = AppDataUtil.GetIntValue(src_data, "achievement_value", must_exists);
        // The date is always read as optional, whatever must_exists the caller passed.
        m_last_update_date = AppDataUtil.GetStringValue(src_data, "last_update_date", AppDataConst.eMustExists.False);
    }

    /**
	 * パラメータ取得.
	 */
    public long GetUserAchievementId()
    {
        return m_id;
    }

    /**
	 * パラメータ設定.
	 */
    public void SetUserAchievementId(long id)
    {
        m_id = id;
    }

    /**
	 * パラメータ取得.
	 */
    public long GetUserId()
    {
        return m_user_id;
    }

    /**
	 * パラメータ設定.
	 */
    public void SetUserId(long user_id)
    {
        m_user_id = user_id;
    }

    /**
	 * パラメータ取得.
	 */
    public int GetCategoryId()
    {
        return m_category_id;
    }

    /**
	 * パラメータ設定.
	 */
    public void SetCategoryId(int category_id)
    {
        m_category_id = category_id;
    }

    /**
	 * パラメータ取得.
	 */
    public int GetAchievementValue()
    {
        return m_achievement_value;
    }

    /**
	 * パラメータ設定.
	 */
    public void SetAchievementValue(int achievement_value)
    {
        m_achievement_value = achievement_value;
    }

    /**
	 * パラメータ取得.
	 */
    public string GetLastUpdateDate()
    {
        return m_last_update_date;
    }

    /**
	 * パラメータ設定.
	 */
    public void SetLastUpdateDate(string last_update_date)
    {
        m_last_update_date = last_update_date;
    }
}
