/*
 * Holds one raid-control master record made of plain ints and a time string. UnserializeFrom loads
 * it from a dictionary, SerializeToJson writes it back under the same key names, and CopyFrom
 * copies it field by field. InnerClear resets every field to 0 or string.Empty and is shared by
 * the constructor, Clear and Dispose.
 */
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// PlayerRaid マスターデータ
/// </summary>
public class AppRaidControlMasterData : aeBase, AppIMasterData
{
	private int m_id;
	private int m_event_id;
	private int m_raid_item_id;
	private int m_npc_id;
	private int m_initial_level;
	private int m_max_level;
	private int m_win_condition;
	private int m_win_condition_amount;
	/// <summary>
	/// Kept as the raw string read from limit_time; nothing in this class parses it.
	/// </summary>
	private string m_limit_time;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppRaidControlMasterData()
	{
		InnerClear();
	}

	/// <summary>
	/// 廃棄します。
	/// </summary>
	public override void	Dispose()
	{
		// No collections are held, so disposal only resets the fields before the base Dispose.
		InnerClear();
		
		base.Dispose();
	}

	/// <summary>
	/// クラス名を取得
	/// </summary>
	public string GetClassName()
	{
		return "RaidControl";
	}

	/// <summary>
	/// キャッシュ識別子を取得
	/// </summary>
	public string GetCacheIdentifier()
	{
		// Example: id 5 gives "RaidControl_5".
		return GetClassName() + "_" + GetId();
	}

	public void Clear()
	{
		InnerClear();
	}

	private void InnerClear()
	{
		m_id = 0;
		m_event_id = 0;
		m_raid_item_id = 0;
		m_npc_id = 0;
		m_initial_level = 0;
		m_max_level = 0;
		m_win_condition = 0;
		m_win_condition_amount = 0;
		m_limit_time = string.Empty;
	}

	/// <summary>
	/// 別のデータからコピー
	/// </summary>
	public void CopyFrom( object src )
	{
		// A null src throws on GetType; any type that is neither this class nor a subclass is
		// ignored and leaves the fields as they were.
		System.Type t = src.GetType();
		if ( t.Equals( typeof( AppRaidControlMasterData ) ) || t.IsSubclassOf( typeof( AppRaidControlMasterData ) ) == true )
		{
			AppRaidControlMasterData cast_src = (AppRaidControlMasterData)src;
			m_id = cast_src.GetId();
			m_event_id = cast_src.GetEventId();
			m_raid_item_id = cast_src.GetRaidItemId();
			m_npc_id = cast_src.GetNpcId();
			m_initial_level = cast_src.GetInitialLevel();
			m_max_level = cast_src.GetMaxLevel();
			m_win_condition = cast_src.GetWinCondition();
			m_win_condition_amount = cast_src.GetWinConditionAmount();
			m_limit_time = cast_src.GetLimitTime();
		}
	}

	/// <summary>
	/// Json形式にしてクラス情報を出力
	/// </summary>
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData out_json = aeJson.aeJsonData.NewObjectJsonData();
		
		// Keys match the ones UnserializeFrom reads, so a written object can be loaded back into
		// the same fields.
		AppDataUtil.SetIntValue( out_json, "id", m_id );
		AppDataUtil.SetIntValue( out_json, "event_id", m_event_id );
		AppDataUtil.SetIntValue( out_json, "raid_item_id", m_raid_item_id );
		AppDataUtil.SetIntValue( out_json, "npc_id", m_npc_id );
		AppDataUtil.SetIntValue( out_json, "initial_level", m_initial_level );
		AppDataUtil.SetIntValue( out_json, "max_level", m_max_level );
		AppDataUtil.SetIntValue( out_json, "win_condition", m_win_condition );
		AppDataUtil.SetIntValue( out_json, "win_condition_amount", m_win_condition_amount );
		AppDataUtil.SetStringValue( out_json, "limit_time", m_limit_time );
		
		return out_json;
	}

	/// <summary>
	/// Json形式データを元にクラス情報を構築
	/// </summary>
	public void UnserializeFrom( IDictionary src_data, AppDataConst.eMustExists must_exists )
	{
		// npc_id and win_condition_amount are read with eMustExists.False whatever the caller
		// passes; every other key follows must_exists.
		m_id = AppDataUtil.GetIntValue( src_data, "id", must_exists );
		m_event_id = AppDataUtil.GetIntValue( src_data, "event_id", must_exists );
		m_raid_item_id = AppDataUtil.GetIntValue( src_data, "raid_item_id", must_exists );
		m_npc_id = AppDataUtil.GetIntValue( src_data, "npc_id", AppDataConst.eMustExists.False );
		m_initial_level = AppDataUtil.GetIntValue( src_data, "initial_level", must_exists );
		m_max_level = AppDataUtil.GetIntValue( src_data, "max_level", must_exists );
		m_win_condition = AppDataUtil.GetIntValue( src_data, "win_condition", must_exists );
		m_win_condition_amount = AppDataUtil.GetIntValue( src_data, "win_condition_amount", AppDataConst.eMustExists.False );
		m_limit_time = AppDataUtil.GetStringValue( src_data, "limit_time", must_exists );
	}

	/// <summary>
	/// ID を取得
	/// </summary>
	public int GetId()
	{
		return m_id;
	}

	/// <summary>
	/// ID を設定
	/// </summary>
	public void SetId( int id )
	{
		m_id = id;
	}

	public int GetEventId()
	{
		return m_event_id;
	}
	public void SetEventId( int event_id )
	{
		m_event_id = event_id;
	}
	public int GetRaidItemId()
	{
		return m_raid_item_id;
	}
	public void SetRaidItemId( int raid_item_id )
	{
		m_raid_item_id = raid_item_id;
	}
	public int GetNpcId()
	{
		return m_npc_id;
	}
	public void SetNpcId( int npc_id )
	{
		m_npc_id = npc_id;
	}
	public int GetInitialLevel()
	{
		return m_initial_level;
	}
	public void SetInitialLevel( int initial_level )
	{
		m_initial_level = initial_level;
	}
	public int GetMaxLevel()
	{
		return m_max_level;
	}
	public void SetMaxLevel( int max_level )
	{
		m_max_level = max_level;
	}
	public int GetWinCondition()
	{
		return m_win_condition;
	}
	public void SetWinCondition( int win_condition )
	{
		m_win_condition = win_condition;
	}
	public int GetWinConditionAmount()
	{
		return m_win_condition_amount;
	}
	public void SetWinConditionAmount( int win_condition_amount )
	{
		m_win_condition_amount = win_condition_amount;
	}
	public string GetLimitTime()
	{
		return m_limit_time;
	}
	public void SetLimitTime( string limit_time )
	{
		m_limit_time = limit_time;
	}
}
