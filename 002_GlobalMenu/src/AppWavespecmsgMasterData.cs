/*
 * Holds one special wave message record: its ID, a message target kind and ID, an opposing target
 * kind and ID, and two message strings. It is cached by an identifier built from the class name
 * and ID. It copies, serializes and deserializes these fields as a flat JSON object.
 */
using System;
using System.Collections;

//====================================================================
// マスタ情報クラス定義
//====================================================================
/**
 * クラスの定義
 */
public class AppWavespecmsgMasterData : aeBase,AppIMasterData
{
	// インナーデータ
	private int m_id;
	/// <summary>
	/// The opposing target pair is stored and passed on the same way as the main pair.
	/// </summary>
	private int m_msg_target;
	private int m_target_id;
	private int m_opp_msg_target;
	private int m_opp_target_id;

	/// <summary>
	/// Both strings start empty rather than null.
	/// </summary>
	private string m_specmsg_always1;
	private string m_specmsg_always2;

	/**
	 * コンストラクタ.
	 */
	public AppWavespecmsgMasterData()
	{
		// Starts every number at zero and both strings empty, the same state Clear produces.
		InnerClear();
	}

	/**
	 * データクラス名取得.
	 */
	public string GetClassName()
	{
		return "Wavespecmsg";
	}

	/**
	 * データキャッシュ識別名取得.
	 */
	public string GetCacheIdentifier()
	{
		// There is no override here, so the key always comes from the ID; for example, an ID of 7
		// gives "Wavespecmsg_7".
		return GetClassName() + "_" + GetId();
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
	public void Clear()
	{
		InnerClear();
	}

	/**
	 * データをクリア(共通).
	 */
	private void InnerClear()
	{
		m_id = 0;
		m_msg_target = 0;
		m_target_id = 0;
		m_opp_msg_target = 0;
		m_opp_target_id = 0;

		m_specmsg_always1 = string.Empty;
		m_specmsg_always2 = string.Empty;
	}

	/**
	 * コピー.
	 */
	public void CopyFrom(System.Object src)
	{
		// A source of any other type is ignored and leaves every field unchanged.
		Type type_src = src.GetType();

		if( type_src.Equals(typeof(AppWavespecmsgMasterData)) ||
		    type_src.IsSubclassOf(typeof(AppWavespecmsgMasterData))){
			AppWavespecmsgMasterData src_wavespecmsg = (AppWavespecmsgMasterData)src;
			m_id = src_wavespecmsg.GetId();
			m_msg_target = src_wavespecmsg.GetMsgTarget();
			m_target_id = src_wavespecmsg.GetTargetId();
			m_opp_msg_target = src_wavespecmsg.GetOppMsgTarget();
			m_opp_target_id = src_wavespecmsg.GetOppTargetId();

			m_specmsg_always1 = src_wavespecmsg.GetSpecmsgAlways1();
			m_specmsg_always2 = src_wavespecmsg.GetSpecmsgAlways2();
		}
	}

	/**
	 * JSON形式に変換.
	 */
	public aeJson.aeJsonData SerializeToJson()
	{
		// A new empty JSON object is built here, since this class has no base class JSON layer.
		aeJson.aeJsonData obj = aeJson.aeJsonData.NewObjectJsonData();

		// ここから先は実データの値を格納
		AppDataUtil.SetIntValue(obj, "id", m_id);
		AppDataUtil.SetIntValue(obj, "msg_target", m_msg_target);
		AppDataUtil.SetIntValue(obj, "target_id", m_target_id);
		AppDataUtil.SetIntValue(obj, "opp_msg_target", m_opp_msg_target);
		AppDataUtil.SetIntValue(obj, "opp_target_id", m_opp_target_id);

		AppDataUtil.SetStringValue(obj, "specmsg_always1", m_specmsg_always1);
		AppDataUtil.SetStringValue(obj, "specmsg_always2", m_specmsg_always2);

		return obj;
	}

	/**
	 * JSON形式から変換.
	 */
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// All seven fields follow the caller's must_exists rule.
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_msg_target = AppDataUtil.GetIntValue(src_data, "msg_target", must_exists);
		m_target_id = AppDataUtil.GetIntValue(src_data, "target_id", must_exists);
		m_opp_msg_target = AppDataUtil.GetIntValue(src_data, "opp_msg_target", must_exists);
		m_opp_target_id = AppDataUtil.GetIntValue(src_data, "opp_target_id", must_exists);

		m_specmsg_always1 = AppDataUtil.GetStringValue(src_data, "specmsg_always1", must_exists);
		m_specmsg_always2 = AppDataUtil.GetStringValue(src_data, "specmsg_always2", must_exists);
	}

	/**
	 * パラメータ取得.
	 */
	public int GetId()
	{
		return m_id;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetId(int id)
	{
		m_id = id;
	}

	/**
	 * パラメータ取得.
	 */
	public int GetMsgTarget()
	{
		return m_msg_target;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetMsgTarget(int msg_target)
	{
		m_msg_target = msg_target;
	}

	/**
	 * パラメータ取得.
	 */
	public int GetTargetId()
	{
		return m_target_id;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetTargetId(int target_id)
	{
		m_target_id = target_id;
	}

	/**
	 * パラメータ取得.
	 */
	public int GetOppMsgTarget()
	{
		return m_opp_msg_target;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetOppMsgTarget(int opp_msg_target)
	{
		m_opp_msg_target = opp_msg_target;
	}

	/**
	 * パラメータ取得.
	 */
	public int GetOppTargetId()
	{
		return m_opp_target_id;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetOppTargetId(int opp_target_id)
	{
		m_opp_target_id = opp_target_id;
	}

	/**
	 * パラメータ取得.
	 */
	public string GetSpecmsgAlways1()
	{
		return m_specmsg_always1;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetSpecmsgAlways1(string specmsg_always1)
	{
		m_specmsg_always1 = specmsg_always1;
	}

	/**
	 * パラメータ取得.
	 */
	public string GetSpecmsgAlways2()
	{
		return m_specmsg_always2;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetSpecmsgAlways2(string specmsg_always2)
	{
		m_specmsg_always2 = specmsg_always2;
	}
}
