/*
 * Holds one row of "Userself" master data: twelve integer settings keyed by player level, pairing
 * each base (first-level) value with its value at the level cap. The constructor and Dispose both
 * zero every field through InnerClear. CopyFrom copies field by field from another instance.
 * SerializeToJson and UnserializeFrom map each field to a JSON key equal to its name without the
 * "m_" prefix. All members are plain getters and setters, with no validation or derived values.
 */
using System;
using System.Collections;
using aeJson;

/// <summary>
/// Userselfマスタデータ構造体.
/// </summary>
public class AppUserselfMasterData : aeBase , AppIMasterData
{
    /// <summary>
    /// Every field is an int whose cleared value is 0. Any field added here must also be handled in
    /// InnerClear, CopyFrom, SerializeToJson and UnserializeFrom, or it will silently drop out of
    /// copies and JSON.
    /// </summary>
    private int m_id;
	private int m_lvexp_type;
	private int m_avail_level_max;
	private int m_growth_type;
	/// <summary>
	/// The base_ fields hold starting values and the max_ fields hold values at the level cap. For
	/// example, base_stamina and max_stamina bound stamina from the first level to avail_level_max.
	/// </summary>
	private int m_base_exp_next;
	private int m_base_stamina;
	private int m_base_friend_max;
	private int m_base_deck_num_max;
	private int m_max_exp_next;
	private int m_max_stamina;
	private int m_max_friend_max;
	private int m_max_deck_num_max;
	

    public AppUserselfMasterData()
    {
		// Zeroes every field, so a fresh instance equals a cleared one.
		InnerClear();
    }

	/// <summary>
	/// オブジェクトを破棄
	/// </summary>
	public override void Dispose()
	{
		// Fields are reset before base.Dispose runs, so a disposed instance reads as all zeros.
		InnerClear();
		base.Dispose();
	}

    // -------------------------------------------------
    // AppIMasterData Interface
    // -------------------------------------------------

	/// <summary>
	/// クラス名の取得
	/// </summary>
	public string GetClassName()
	{
		return "Userself";
	}

	/// <summary>
	/// キャッシュ用の識別子を取得
	/// </summary>
	public string GetCacheIdentifier()
	{
		// The identifier is the constant "Userself" and does not include m_id. Every instance
		// therefore produces the same cache key, whatever level it holds.
		return GetClassName();
	}

	/// <summary>
	/// データのクリア
	/// </summary>
	public void Clear()
	{
		// Delegates to the private InnerClear, which the constructor and Dispose also use.
		InnerClear();
	}

	// 内部用のクリア
	private void InnerClear()
	{
		// Resets all twelve fields to 0. m_id is included, so a cleared record reads as level 0.
		m_id = 0;
		m_lvexp_type = 0;
		m_avail_level_max = 0;
		m_growth_type = 0;
		m_base_exp_next = 0;
		m_base_stamina = 0;
		m_base_friend_max = 0;
		m_base_deck_num_max = 0;
		m_max_exp_next = 0;
		m_max_stamina = 0;
		m_max_friend_max = 0;
		m_max_deck_num_max = 0;
	}

	/// <summary>
	/// 指定したオブジェクトとメンバの内容をコピー
	/// </summary>
	public void CopyFrom( object src )
	{
		// A null src throws NullReferenceException here. If src is any type other than
		// AppUserselfMasterData or a subclass, nothing happens and every field keeps its old
		// value.
		Type type = src.GetType();
		if ( type.Equals( typeof( AppUserselfMasterData ) ) || type.IsSubclassOf( typeof( AppUserselfMasterData ) ) )
		{
	        // The cast is safe only because of the type check above. Values are read through the
	        // public getters, one per field.
	        AppUserselfMasterData src_data = ( AppUserselfMasterData )src;
	        m_id = src_data.GetId();
			m_lvexp_type = src_data.GetLvexpType();
			m_avail_level_max = src_data.GetAvailLevelMax();
			m_growth_type = src_data.GetGrowthType();
			m_base_exp_next = src_data.GetBaseExpNext();
			m_base_stamina = src_data.GetBaseStamina();
			m_base_friend_max = src_data.GetBaseFriendMax();
			m_base_deck_num_max = src_data.GetBaseDeckNumMax();
			m_max_exp_next = src_data.GetMaxExpNext();
			m_max_stamina = src_data.GetMaxStamina();
			m_max_friend_max = src_data.GetMaxFriendMax();
			m_max_deck_num_max = src_data.GetMaxDeckNumMax();
		}
	}

	/// <summary>
	/// JSONへシリアライズ
	/// </summary>
	public aeJsonData SerializeToJson()
	{
		// A new JSON object is built on every call, so the result shares no state with this
		// instance.
		aeJsonData data = aeJsonData.NewObjectJsonData();
        
        AppDataUtil.SetIntValue( data, "id", m_id );
        AppDataUtil.SetIntValue( data, "lvexp_type", m_lvexp_type );
        AppDataUtil.SetIntValue( data, "avail_level_max", m_avail_level_max );
        AppDataUtil.SetIntValue( data, "growth_type", m_growth_type );
        AppDataUtil.SetIntValue( data, "base_exp_next", m_base_exp_next );
        AppDataUtil.SetIntValue( data, "base_stamina", m_base_stamina );
        AppDataUtil.SetIntValue( data, "base_friend_max", m_base_friend_max );
        AppDataUtil.SetIntValue( data, "base_deck_num_max", m_base_deck_num_max );
        AppDataUtil.SetIntValue( data, "max_exp_next", m_max_exp_next );
        AppDataUtil.SetIntValue( data, "max_stamina", m_max_stamina );
        AppDataUtil.SetIntValue( data, "max_friend_max", m_max_friend_max );
        AppDataUtil.SetIntValue( data, "max_deck_num_max", m_max_deck_num_max );

        return data;
	}

	/// <summary>
	/// JSONデータから読み込み
	/// </summary>
	public void UnserializeFrom( IDictionary src_data, AppDataConst.eMustExists must_exists )
	{
        // Every key is read with the same must_exists flag. Each field is overwritten with
        // whatever GetIntValue returns, so this method keeps no previous value, even for a key
        // that is missing.
        m_id = AppDataUtil.GetIntValue( src_data, "id", must_exists );
        m_lvexp_type = AppDataUtil.GetIntValue( src_data, "lvexp_type", must_exists );
        m_avail_level_max = AppDataUtil.GetIntValue( src_data, "avail_level_max", must_exists );
        m_growth_type = AppDataUtil.GetIntValue( src_data, "growth_type", must_exists );
        m_base_exp_next = AppDataUtil.GetIntValue( src_data, "base_exp_next", must_exists );
        m_base_stamina = AppDataUtil.GetIntValue( src_data, "base_stamina", must_exists );
        m_base_friend_max = AppDataUtil.GetIntValue( src_data, "base_friend_max", must_exists );
        m_base_deck_num_max = AppDataUtil.GetIntValue( src_data, "base_deck_num_max", must_exists );
        m_max_exp_next = AppDataUtil.GetIntValue( src_data, "max_exp_next", must_exists );
        m_max_stamina = AppDataUtil.GetIntValue( src_data, "max_stamina", must_exists );
        m_max_friend_max = AppDataUtil.GetIntValue( src_data, "max_friend_max", must_exists );
        m_max_deck_num_max = AppDataUtil.GetIntValue( src_data, "max_deck_num_max", must_exists );
	}

    /// <summary>
    /// ID( プレイヤーレベル )の取得
    /// プレイヤーレベル
    /// </summary>
	public int	GetId()
	{
		return m_id;
	}

    /// <summary>
    /// ID( プレイヤーレベル )の設定
    /// プレイヤーレベル
    /// </summary>
	public void	SetId( int id )
	{
		// Stores the value unchanged. Nothing checks that it is positive or within
		// m_avail_level_max.
		m_id = id;
	}

    /// <summary>
    /// 経験値テーブルタイプの取得
    /// 経験値テーブルのタイプ
    /// 1: user_expタイプ
    /// </summary>
	public int	GetLvexpType()
	{
		return m_lvexp_type;
	}

    /// <summary>
    /// 経験値テーブルタイプの設定
    /// 経験値テーブルのタイプ
    /// 1: user_expタイプ
    /// </summary>
	public void	SetLvexpType( int lvexp_type )
	{
		m_lvexp_type = lvexp_type;
	}

    /// <summary>
    /// 上限値の取得
    /// プレイヤーレベルの上限値
    /// </summary>
	public int	GetAvailLevelMax()
	{
		return m_avail_level_max;
	}

    /// <summary>
    /// 上限値の設定
    /// プレイヤーレベルの上限値
    /// </summary>
	public void	SetAvailLevelMax( int avail_level_max )
	{
		// No check keeps this at or above m_id or ties it to the max_ fields.
		m_avail_level_max = avail_level_max;
	}

    /// <summary>
    /// 上位曲線タイプの取得
    /// 増加曲線のタイプ
    /// </summary>
	public int	GetGrowthType()
	{
		return m_growth_type;
	}

    /// <summary>
    /// 上位曲線タイプの設定
    /// 増加曲線のタイプ
    /// </summary>
	public void	SetGrowthType( int growth_type )
	{
		m_growth_type = growth_type;
	}

    /// <summary>
    /// 最初の経験値量の取得
    /// 最初のレベルに必要な経験値量
    /// </summary>
	public int	GetBaseExpNext()
	{
		return m_base_exp_next;
	}

    /// <summary>
    /// 最初の経験値量の設定
    /// 最初のレベルに必要な経験値量
    /// </summary>
	public void	SetBaseExpNext( int base_exp_next )
	{
		m_base_exp_next = base_exp_next;
	}

    /// <summary>
    /// 最初の体力の取得
    /// 最初のrankauth_stminaの初期値
    /// </summary>
	public int	GetBaseStamina()
	{
		return m_base_stamina;
	}

    /// <summary>
    /// 最初の体力の設定
    /// 最初のrankauth_stminaの初期値
    /// </summary>
	public void	SetBaseStamina( int base_stamina )
	{
		m_base_stamina = base_stamina;
	}

    /// <summary>
    /// 最初のフレンド数の取得
    /// 最初のフレンド数
    /// </summary>
	public int	GetBaseFriendMax()
	{
		return m_base_friend_max;
	}

    /// <summary>
    /// 最初のフレンド数の設定
    /// 最初のフレンド数
    /// </summary>
	public void	SetBaseFriendMax( int base_friend_max )
	{
		m_base_friend_max = base_friend_max;
	}

    /// <summary>
    /// 最初の編成枠数の取得
    /// rankauth_suppcard_slotの初期値
    /// </summary>
	public int	GetBaseDeckNumMax()
	{
		return m_base_deck_num_max;
	}

    /// <summary>
    /// 最初の編成枠数の設定
    /// rankauth_suppcard_slotの初期値
    /// </summary>
	public void	SetBaseDeckNumMax( int base_deck_num_max )
	{
		m_base_deck_num_max = base_deck_num_max;
	}

    /// <summary>
    /// 上限レベル時の必要経験値量の取得
    /// Lvの成長関数で最高Lvまで到達した時に必要な経験値量
    /// </summary>
	public int	GetMaxExpNext()
	{
		// This is one of four max_ values returned as stored. Nothing in this class computes
		// values between base_ and max_ for intermediate levels.
		return m_max_exp_next;
	}

    /// <summary>
    /// 上限レベル時の必要経験値量の設定
    /// Lvの成長関数で最高Lvまで到達した時に必要な経験値量
    /// </summary>
	public void	SetMaxExpNext( int max_exp_next )
	{
		m_max_exp_next = max_exp_next;
	}

    /// <summary>
    /// 上限レベル時の体力の取得
    /// 最高Lvに成長した時の体力
    /// </summary>
	public int	GetMaxStamina()
	{
		return m_max_stamina;
	}

    /// <summary>
    /// 上限レベル時の体力の設定
    /// 最高Lvに成長した時の体力
    /// </summary>
	public void	SetMaxStamina( int max_stamina )
	{
		m_max_stamina = max_stamina;
	}

    /// <summary>
    /// 上限レベル時のフレンド数の取得
    /// 最高Lvに成長した時のフレンド数
    /// </summary>
	public int	GetMaxFriendMax()
	{
		return m_max_friend_max;
	}

    /// <summary>
    /// 上限レベル時のフレンド数の設定
    /// 最高Lvに成長した時のフレンド数
    /// </summary>
	public void	SetMaxFriendMax( int max_friend_max )
	{
		m_max_friend_max = max_friend_max;
	}

    /// <summary>
    /// 上限レベル時のサポートカード編成枠数の取得
    /// 最高Lvに成長した時のサポートカード編成枠数
    /// </summary>
	public int	GetMaxDeckNumMax()
	{
		return m_max_deck_num_max;
	}

    /// <summary>
    /// 上限レベル時のサポートカード編成枠数の設定
    /// 最高Lvに成長した時のサポートカード編成枠数
    /// </summary>
	public void	SetMaxDeckNumMax( int max_deck_num_max )
	{
		// As with every setter here, the value is stored without comparison to its base_
		// counterpart. A max below the base is accepted.
		m_max_deck_num_max = max_deck_num_max;
	}

}
