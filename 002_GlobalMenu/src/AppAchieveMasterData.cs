/*
 * Holds an achievement master record as a flat set of ids, texts, a direct-attach reward, validity
 * date strings and overview ordering, without the item base class. Its cache identifier is always
 * "Achieve_" plus the id, with no override. CopyFrom, SerializeToJson and UnserializeFrom cover
 * the same eighteen fields under the same JSON keys, so a serialized record reads back to the same
 * values. Clear and Dispose reset every field, the id included, to 0 or an empty string.
 */
using System;
using System.Collections;
using aeJson;

public class AppAchieveMasterData : aeBase, AppIMasterData {
		/// <summary>
		/// The id lives here rather than in a base class and is the only variable part of the cache
		/// identifier.
		/// </summary>
		private int m_id;
		private int m_achieve_cat;
		private int m_achieve_cat_seq;
		private string m_name;
		private string m_description;
		/// <summary>
		/// Read under the caller's must_exists flag, unlike most of the numeric fields.
		/// </summary>
		private int m_accomplish_num;
		private string m_next_hint;
		private string m_dlr_idstr;
		/// <summary>
		/// Required on read when the caller passes must_exists, like the id, name, description,
		/// accomplish count and dlr_idstr.
		/// </summary>
		private int m_send_message_id;
		/// <summary>
		/// The three direct-attach fields are copied, written and read together, and on read they
		/// are always optional whatever flag the caller passes.
		/// </summary>
		private int m_direct_attach_item_kind;
		private int m_direct_attach_item_id;
		private int m_direct_attach_item_num;
		/// <summary>
		/// The validity dates stay as the strings received; nothing here parses or compares them.
		/// </summary>
		private string m_valid_date_start;
		private string m_valid_date_end;
		/// <summary>
		/// Overview type and sequence are plain ints carried through copy and serialization
		/// unchanged.
		/// </summary>
		private int m_overview_type;
		private int m_overview_seq;
		/// <summary>
		/// The picture URL and reward description are optional on read and are written even when
		/// empty.
		/// </summary>
		private string m_pic_url;
		private string m_reward_description;
		
		public AppAchieveMasterData ()
		{
			InnerClear ();
		}
		
		public override void Dispose ()
		{
			InnerClear ();
			base.Dispose ();
		}
		
		public string GetClassName ()
		{
			return "Achieve";
		}
		
		public string GetCacheIdentifier ()
		{
			// Changing the id through SetId changes this key, so an id of 5 gives "Achieve_5".
			return GetClassName () + "_" + GetId ();
		}
		
		/// <summary>
		/// Not an override; it resets the id as well, so a cleared record's key becomes
		/// "Achieve_0".
		/// </summary>
		public void Clear ()
		{
				InnerClear ();
		}
		
		private void InnerClear ()
		{
				m_id = 0;
				m_achieve_cat = 0;
				m_achieve_cat_seq = 0;
				m_name = string.Empty;
				m_description = string.Empty;
				m_accomplish_num = 0;
				m_next_hint = string.Empty;
				m_dlr_idstr = string.Empty;
				m_send_message_id = 0;
				m_direct_attach_item_kind = 0;
				m_direct_attach_item_id = 0;
				m_direct_attach_item_num = 0;
				m_valid_date_start = string.Empty;
				m_valid_date_end = string.Empty;
				m_overview_type = 0;
				m_overview_seq = 0;
				m_pic_url = string.Empty;
				m_reward_description = string.Empty;
		}
		
		public void CopyFrom (object src)
		{
				// A null src throws at GetType; a source of an unrelated type leaves every field
				// unchanged.
				Type src_type = src.GetType ();
				if (src_type.Equals (typeof(AppAchieveMasterData)) || src_type.IsSubclassOf (typeof(AppAchieveMasterData))) {
						AppAchieveMasterData src_ds = (AppAchieveMasterData)src;
						m_id = src_ds.GetId ();
						m_achieve_cat = src_ds.GetAchieveCat ();
						m_achieve_cat_seq = src_ds.GetAchieveCatSeq ();
						m_name = src_ds.GetName ();
						m_description = src_ds.GetDescription ();
						m_accomplish_num = src_ds.GetAccomplishNum ();
						m_next_hint = src_ds.GetNextHint ();
						m_dlr_idstr = src_ds.GetDlrIdstr ();
						m_send_message_id = src_ds.GetSendMessageId ();
						m_direct_attach_item_kind = src_ds.GetDirectAttachItemKind ();
						m_direct_attach_item_id = src_ds.GetDirectAttachItemId ();
						m_direct_attach_item_num = src_ds.GetDirectAttachItemNum ();
						m_valid_date_start = src_ds.GetValidDateStart ();
						m_valid_date_end = src_ds.GetValidDateEnd ();
						m_overview_type = src_ds.GetOverviewType ();
						m_overview_seq = src_ds.GetOverviewSeq ();
						m_pic_url = src_ds.GetPicUrl ();
						m_reward_description = src_ds.GetRewardDescription ();
				}
		}
		
		public aeJsonData SerializeToJson ()
		{
				// Every field is written unconditionally, including zeros and empty strings, so
				// output always has all eighteen keys.
				aeJsonData jdata = aeJsonData.NewObjectJsonData ();
		
				AppDataUtil.SetIntValue (jdata, "id", m_id);
				AppDataUtil.SetIntValue (jdata, "achieve_cat", m_achieve_cat);
				AppDataUtil.SetIntValue (jdata, "achieve_cat_seq", m_achieve_cat_seq);
				AppDataUtil.SetStringValue (jdata, "name", m_name);
				AppDataUtil.SetStringValue (jdata, "description", m_description);
				AppDataUtil.SetIntValue (jdata, "accomplish_num", m_accomplish_num);
				AppDataUtil.SetStringValue (jdata, "next_hint", m_next_hint);
				AppDataUtil.SetStringValue (jdata, "dlr_idstr", m_dlr_idstr);
				AppDataUtil.SetIntValue (jdata, "send_message_id", m_send_message_id);
				AppDataUtil.SetIntValue (jdata, "direct_attach_item_kind", m_direct_attach_item_kind);
				AppDataUtil.SetIntValue (jdata, "direct_attach_item_id", m_direct_attach_item_id);
				AppDataUtil.SetIntValue (jdata, "direct_attach_item_num", m_direct_attach_item_num);
				AppDataUtil.SetStringValue (jdata, "valid_date_start", m_valid_date_start);
				AppDataUtil.SetStringValue (jdata, "valid_date_end", m_valid_date_end);
				AppDataUtil.SetIntValue (jdata, "overview_type", m_overview_type);
				AppDataUtil.SetIntValue (jdata, "overview_seq", m_overview_seq);
				AppDataUtil.SetStringValue (jdata, "pic_url", m_pic_url);
				AppDataUtil.SetStringValue (jdata, "reward_description", m_reward_description);
		
				return jdata;
		}
		
		public void UnserializeFrom (IDictionary src_data, AppDataConst.eMustExists must_exists)
		{
				// Only id, name, description, accomplish_num, dlr_idstr and send_message_id follow
				// the caller's must_exists flag.
				m_id = AppDataUtil.GetIntValue (src_data, "id", must_exists);
				// This reads the "achieve_cat" key, which SerializeToJson writes, so the stored
				// category is read back into this field.
				m_achieve_cat = AppDataUtil.GetIntValue (src_data, "achieve_cat", AppDataConst.eMustExists.False);
				// The category sequence and every field after dlr_idstr except send_message_id are
				// read as optional.
				m_achieve_cat_seq = AppDataUtil.GetIntValue (src_data, "achieve_cat_seq", AppDataConst.eMustExists.False);
				m_name = AppDataUtil.GetStringValue (src_data, "name", must_exists);
				m_description = AppDataUtil.GetStringValue (src_data, "description", must_exists);
				m_accomplish_num = AppDataUtil.GetIntValue (src_data, "accomplish_num", must_exists);
				m_next_hint = AppDataUtil.GetStringValue (src_data, "next_hint", AppDataConst.eMustExists.False);
				m_dlr_idstr = AppDataUtil.GetStringValue (src_data, "dlr_idstr", must_exists);
				m_send_message_id = AppDataUtil.GetIntValue (src_data, "send_message_id", must_exists);
				m_direct_attach_item_kind = AppDataUtil.GetIntValue (src_data, "direct_attach_item_kind", AppDataConst.eMustExists.False);
				m_direct_attach_item_id = AppDataUtil.GetIntValue (src_data, "direct_attach_item_id", AppDataConst.eMustExists.False);
				m_direct_attach_item_num = AppDataUtil.GetIntValue (src_data, "direct_attach_item_num", AppDataConst.eMustExists.False);
				m_valid_date_start = AppDataUtil.GetStringValue (src_data, "valid_date_start", AppDataConst.eMustExists.False);
				m_valid_date_end = AppDataUtil.GetStringValue (src_data, "valid_date_end", AppDataConst.eMustExists.False);
				m_overview_type = AppDataUtil.GetIntValue (src_data, "overview_type", AppDataConst.eMustExists.False);
				m_overview_seq = AppDataUtil.GetIntValue (src_data, "overview_seq", AppDataConst.eMustExists.False);
				m_pic_url = AppDataUtil.GetStringValue (src_data, "pic_url", AppDataConst.eMustExists.False);
				m_reward_description = AppDataUtil.GetStringValue (src_data, "reward_description", AppDataConst.eMustExists.False);
		}
		
		public int GetId ()
		{
				return m_id;
		}
		
		/// <summary>
		/// Used by CopyFrom's counterpart only through GetId; setting it here also changes
		/// GetCacheIdentifier.
		/// </summary>
		public void SetId (int id)
		{
				this.m_id = id;
		}
		
		public int GetAchieveCat ()
		{
				return m_achieve_cat;
		}
		
		public void SetAchieveCat (int achieve_cat)
		{
				this.m_achieve_cat = achieve_cat;
		}
		
		public int GetAchieveCatSeq ()
		{
				return m_achieve_cat_seq;
		}
		
		public void SetAchieveCatSeq (int achieve_cat_seq)
		{
				this.m_achieve_cat_seq = achieve_cat_seq;
		}
		
		public string GetName ()
		{
				return m_name;
		}
		
		public void SetName (string name)
		{
				this.m_name = name;
		}
		
		public string GetDescription ()
		{
				return m_description;
		}
		
		public void SetDescription (string description)
		{
				this.m_description = description;
		}
		
		public int GetAccomplishNum ()
		{
				return m_accomplish_num;
		}
		
		public void SetAccomplishNum (int accomplish_num)
		{
				this.m_accomplish_num = accomplish_num;
		}
		
		public string GetNextHint ()
		{
				return m_next_hint;
		}
		
		public void SetNextHint (string next_hint)
		{
				this.m_next_hint = next_hint;
		}
		
		public string GetDlrIdstr ()
		{
				return m_dlr_idstr;
		}
		
		public void SetDlrIdstr (string dlr_idstr)
		{
				this.m_dlr_idstr = dlr_idstr;
		}
		
		public int GetSendMessageId ()
		{
				return m_send_message_id;
		}
		
		public void SetSendMessageId (int send_message_id)
		{
				this.m_send_message_id = send_message_id;
		}
		
		public int GetDirectAttachItemKind ()
		{
				return m_direct_attach_item_kind;
		}
		
		public void SetDirectAttachItemKind (int direct_attach_item_kind)
		{
				this.m_direct_attach_item_kind = direct_attach_item_kind;
		}
		
		public int GetDirectAttachItemId ()
		{
				return m_direct_attach_item_id;
		}
		
		public void SetDirectAttachItemId (int direct_attach_item_id)
		{
				this.m_direct_attach_item_id = direct_attach_item_id;
		}
		
		public int GetDirectAttachItemNum ()
		{
				return m_direct_attach_item_num;
		}
		
		public void SetDirectAttachItemNum (int direct_attach_item_num)
		{
				this.m_direct_attach_item_num = direct_attach_item_num;
		}
		
		public string GetValidDateStart ()
		{
				return m_valid_date_start;
		}
		
		public void SetValidDateStart (string valid_date_start)
		{
				this.m_valid_date_start = valid_date_start;
		}
		
		public string GetValidDateEnd ()
		{
				return m_valid_date_end;
		}
		
		public void SetValidDateEnd (string valid_date_end)
		{
				this.m_valid_date_end = valid_date_end;
		}
		
		public int GetOverviewType ()
		{
				return m_overview_type;
		}
		
		public void SetOverviewType (int overview_type)
		{
				this.m_overview_type = overview_type;
		}
		
		public int GetOverviewSeq ()
		{
				return m_overview_seq;
		}
		
		public void SetOverviewSeq (int overview_seq)
		{
				this.m_overview_seq = overview_seq;
		}
		
		public string GetPicUrl ()
		{
				return m_pic_url;
		}
		
		public void SetPicUrl (string pic_url)
		{
				this.m_pic_url = pic_url;
		}
		
		public string GetRewardDescription ()
		{
				return m_reward_description;
		}
		
		public void SetRewardDescription (string reward_description)
		{
				this.m_reward_description = reward_description;
		}
}
