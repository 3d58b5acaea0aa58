/*
 * Holds one wave message master record: ID, target kind and target ID, up to nine good and nine
 * bad message strings, and four general message strings. It is cached by an identifier made from
 * the class name and ID, which a caller can override. It copies, serializes and deserializes these
 * fields; copying fills this object's own lists, so the source's lists are not shared.
 */
using System;
using System.Collections;
using System.Collections.Generic;

//====================================================================
// マスタ情報クラス定義
//====================================================================
/**
 * クラスの定義
 */
public class AppWavemsgMasterData : aeBase,AppIMasterData
{
	// インナーデータ用定数
	public const int GOOD_MSG_NUM_MAX = 9;
	/// <summary>
	/// These caps limit how many good and bad messages are read back from JSON.
	/// </summary>
	public const int BAD_MSG_NUM_MAX = 9;

	// インナーデータ
	private int m_id;
	private int m_msg_target;
	private int m_target_id;

	/// <summary>
	/// Both lists are created once in the constructor and refilled in place by Clear, CopyFrom and
	/// UnserializeFrom; only the setters and Dispose replace them.
	/// </summary>
	private List<string> m_good_msgs;
	private List<string> m_bad_msgs;

	private string m_genmsg_start1;
	private string m_genmsg_always1;
	private string m_genmsg_always2;
	private string m_genmsg_always3;

	// 拡張用データ
	private string m_ow_cache_identifier = null;

	/**
	 * コンストラクタ.
	 */
	public AppWavemsgMasterData()
	{
		// The lists must exist before InnerClear, which clears them.
		m_good_msgs = new List<string>();
		m_bad_msgs = new List<string>();

		InnerClear();
	}

	/**
	 * データクラス名取得.
	 */
	public string GetClassName()
	{
		return "Wavemsg";
	}

	/**
	 * データキャッシュ識別名取得.
	 */
	public string GetCacheIdentifier()
	{
		if(m_ow_cache_identifier != null)
			return m_ow_cache_identifier;

		// For example, an ID of 12 gives the key "Wavemsg_12".
		return GetClassName() + "_" + GetId();
	}

	/**
	 * データキャッシュ識別名を上書き.
	 */
	public void SetOwCacheIdentifier(string ow_cache_identifier)
	{
		m_ow_cache_identifier = ow_cache_identifier;
	}

	/**
	 * 解放処理.
	 */
	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
		// The lists are cleared first and then dropped, so the object cannot be reused after
		// Dispose without new lists.
		m_bad_msgs = null;
		m_good_msgs = null;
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
	
		// The lists keep their instances and are only emptied.
		AppDataUtil.SafeDeepClearData(m_good_msgs);
		AppDataUtil.SafeDeepClearData(m_bad_msgs);

		m_genmsg_start1 = string.Empty;
		m_genmsg_always1 = string.Empty;
		m_genmsg_always2 = string.Empty;
		m_genmsg_always3 = string.Empty;

		// Clearing also removes any cache key override, so the key falls back to the class name
		// and ID.
		m_ow_cache_identifier = null;
	}

	/**
	 * コピー.
	 */
	public void CopyFrom(System.Object src)
	{
		// A source of any other type changes nothing. The cache key override is not copied.
		Type type_src = src.GetType();

		if( type_src.Equals(typeof(AppWavemsgMasterData)) ||
		    type_src.IsSubclassOf(typeof(AppWavemsgMasterData))){
			AppWavemsgMasterData src_wavemsg = (AppWavemsgMasterData)src;
			m_id = src_wavemsg.GetId();
			m_msg_target = src_wavemsg.GetMsgTarget();
			m_target_id = src_wavemsg.GetTargetId();

			// Strings are copied one by one into this object's own lists, so later changes to the
			// source's lists do not reach this one.
			m_good_msgs.Clear();
			foreach(var msg in src_wavemsg.GetGoodMsgs()){
				m_good_msgs.Add(msg);
			}

			m_bad_msgs.Clear();
			foreach(var msg in src_wavemsg.GetBadMsgs()){
				m_bad_msgs.Add(msg);
			}

			m_genmsg_start1 = src_wavemsg.GetGenmsgStart1();
			m_genmsg_always1 = src_wavemsg.GetGenmsgAlways1();
			m_genmsg_always2 = src_wavemsg.GetGenmsgAlways2();
			m_genmsg_always3 = src_wavemsg.GetGenmsgAlways3();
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

		// Each list is written under the base key given, in Normal reference key mode.
		AppDataUtil.SetStringValues(obj, "good_msg", m_good_msgs, AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetStringValues(obj, "bad_msg", m_bad_msgs, AppDataConst.eRefkeyMode.Normal);

		AppDataUtil.SetStringValue(obj, "genmsg_start1", m_genmsg_start1);
		AppDataUtil.SetStringValue(obj, "genmsg_always1", m_genmsg_always1);
		AppDataUtil.SetStringValue(obj, "genmsg_always2", m_genmsg_always2);
		AppDataUtil.SetStringValue(obj, "genmsg_always3", m_genmsg_always3);

		return obj;
	}

	/**
	 * JSON形式から変換.
	 */
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_msg_target = AppDataUtil.GetIntValue(src_data, "msg_target", must_exists);
		m_target_id = AppDataUtil.GetIntValue(src_data, "target_id", must_exists);

		// The lists are emptied before reading, so old messages do not mix with new ones; at most
		// nine are read into each.
		m_good_msgs.Clear();
		AppDataUtil.GetStringValues(m_good_msgs, src_data, "good_msg", GOOD_MSG_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal);

		m_bad_msgs.Clear();
		AppDataUtil.GetStringValues(m_bad_msgs, src_data, "bad_msg", BAD_MSG_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal);

		m_genmsg_start1 = AppDataUtil.GetStringValue(src_data, "genmsg_start1", must_exists);
		m_genmsg_always1 = AppDataUtil.GetStringValue(src_data, "genmsg_always1", must_exists);
		m_genmsg_always2 = AppDataUtil.GetStringValue(src_data, "genmsg_always2", must_exists);
		m_genmsg_always3 = AppDataUtil.GetStringValue(src_data, "genmsg_always3", must_exists);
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
	public List<string> GetGoodMsgs()
	{
		// Returns the live list, so changes by the caller show up in this object.
		return m_good_msgs;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetGoodMsgs(List<string> good_msgs)
	{
		// Stores the caller's list itself, so the caller and this object share it from then on.
		m_good_msgs = good_msgs;
	}

	/**
	 * パラメータ取得.
	 */
	public List<string> GetBadMsgs()
	{
		return m_bad_msgs;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetBadMsgs(List<string> bad_msgs)
	{
		m_bad_msgs = bad_msgs;
	}

	/**
	 * パラメータ取得.
	 */
	public string GetGenmsgStart1()
	{
		return m_genmsg_start1;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetGenmsgStart1(string genmsg_start1)
	{
		m_genmsg_start1 = genmsg_start1;
	}

	/**
	 * パラメータ取得.
	 */
	public string GetGenmsgAlways1()
	{
		return m_genmsg_always1;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetGenmsgAlways1(string genmsg_always1)
	{
		m_genmsg_always1 = genmsg_always1;
	}

	/**
	 * パラメータ取得.
	 */
	public string GetGenmsgAlways2()
	{
		return m_genmsg_always2;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetGenmsgAlways2(string genmsg_always2)
	{
		m_genmsg_always2 = genmsg_always2;
	}

	/**
	 * パラメータ取得.
	 */
	public string GetGenmsgAlways3()
	{
		return m_genmsg_always3;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetGenmsgAlways3(string genmsg_always3)
	{
		m_genmsg_always3 = genmsg_always3;
	}
}
