/*
 * Holds one user's message record: ids, title and body text, item-receipt and read flags, an
 * attached item (kind, id, count) and a dlr_idstr string. Values enter through UnserializeFrom or
 * CopyFrom and leave through SerializeToJson or the getters. GetMasterData looks up the message
 * master for m_msg_id once, through the shared AppCacheDataManager, and keeps both the cache
 * identifier and the result. ClearCacheData, Clear and Dispose drop them again.
 * ReflectFromMasterData fills empty text and attachment fields from that master, so m_msg_id must
 * be set before it is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/**
 * ユーザデータ：メッセージ情報
 */
public class AppMsgUserData : AppUserDataBase
{
    private long m_id;

    private long m_user_id;

    private int m_msg_id;

    private string m_title;

    private string m_msg;

    private int m_item_received_flg;

    private string m_item_recieved_date;

    private int m_is_read;

    private int m_attach_item_kind;

    private int m_attach_item_id;

    private int m_attach_item_num;

    private string m_dlr_idstr;

    /// <summary>
    /// Cache identifier recorded by the first GetMasterData call. While it is non-null,
    /// m_message_master holds the resolved master, which may itself be null, and the entry must be
    /// dropped from the cache manager when cleared.
    /// </summary>
    private string m_forquery_message_master;

    /// <summary>
    /// Master record for m_msg_id; meaningful only while m_forquery_message_master is non-null.
    /// </summary>
    private AppMessageMasterData m_message_master;

    public AppMsgUserData() : base()
    {
        InnerClear();
    }

    override public void Dispose()
    {
        // Own fields are reset and the cached master dropped before the base class disposes its
        // part.
        InnerClear();
        base.Dispose();
    }

    override public void Clear()
    {
        // Base state is reset first, then this class's fields.
        base.Clear();
        InnerClear();
    }

    private void InnerClear()
    {
        m_id = 0L;

        m_user_id = 0L;

        m_msg_id = 0;

        m_title = string.Empty;

        m_msg = string.Empty;

        m_item_received_flg = 0;

        m_item_recieved_date = string.Empty;

        m_is_read = 0;

        m_attach_item_kind = 0;

        m_attach_item_id = 0;

        m_attach_item_num = 0;

        m_dlr_idstr = string.Empty;

        // Resetting the ids makes any held master stale, so the cached reference is dropped here
        // as well.
        InnerClearCacheData();
    }

    override public void ClearCacheData()
    {
        base.ClearCacheData();
        InnerClearCacheData();
    }

    private void InnerClearCacheData()
    {
        AppCacheDataManager cache_mgr = AppCacheDataManager.GetInstance();

        // Acts only after GetMasterData has run. The identifier is nulled, so a second call does
        // nothing.
        if (m_forquery_message_master != null) {
            cache_mgr.DropObject(m_forquery_message_master);
            m_forquery_message_master = null;
            m_message_master = null;
        }
    }

    override public void CopyFrom(object src)
    {
        base.CopyFrom(src);

        Type src_type = src.GetType();
        // Accepts the exact type or a subclass. Any other source leaves these fields untouched,
        // though base.CopyFrom has already run. A null src throws at GetType.
        if (src_type.Equals(typeof(AppMsgUserData)) || src_type.IsSubclassOf(typeof(AppMsgUserData))) {
            AppMsgUserData src_data = (AppMsgUserData)src;

            m_id = src_data.GetId();

            m_user_id = src_data.GetUserId();

            // Drops the master held for the old message so that the next GetMasterData looks up
            // the master for the copied msg_id. The source's master is not copied.
            InnerClearCacheData();

            m_msg_id = src_data.GetMsgId();

            m_title = src_data.GetTitle();

            m_msg = src_data.GetMsg();

            m_item_received_flg = src_data.GetItemReceivedFlg();

            m_item_recieved_date = src_data.GetItemReceivedDate();

            m_is_read = src_data.GetIsRead();

            m_attach_item_kind = src_data.GetAttachItemKind();

            m_attach_item_id = src_data.GetAttachItemId();

            m_attach_item_num = src_data.GetAttachItemNum();

            m_dlr_idstr = src_data.GetDlrIdstr();
        }
    }

    override public aeJson.aeJsonData SerializeToJson()
    {
        aeJson.aeJsonData json = base.SerializeToJson();

        // Each JSON key is named after its field. The key spelling item_recieved_date matches the
        // one UnserializeFrom reads.
        AppDataUtil.SetLongValue(json, "id", m_id);

        AppDataUtil.SetLongValue(json, "user_id", m_user_id);

        AppDataUtil.SetIntValue(json, "msg_id", m_msg_id);

        AppDataUtil.SetStringValue(json, "title", m_title);

        AppDataUtil.SetStringValue(json, "msg", m_msg);

        AppDataUtil.SetIntValue(json, "item_received_flg", m_item_received_flg);

        AppDataUtil.SetStringValue(json, "item_recieved_date", m_item_recieved_date);

        AppDataUtil.SetIntValue(json, "is_read", m_is_read);

        AppDataUtil.SetIntValue(json, "attach_item_kind", m_attach_item_kind);

        AppDataUtil.SetIntValue(json, "attach_item_id", m_attach_item_id);

        AppDataUtil.SetIntValue(json, "attach_item_num", m_attach_item_num);

        return json;
    }

    override public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
    {
        base.UnserializeFrom(src_data, must_exists);

        m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);

        m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);

        m_msg_id = AppDataUtil.GetIntValue(src_data, "msg_id", must_exists);

        // title and msg are read with eMustExists.False whatever the caller passes. The id and
        // flag fields follow must_exists.
        m_title = AppDataUtil.GetStringValue(src_data, "title", AppDataConst.eMustExists.False);

        m_msg = AppDataUtil.GetStringValue(src_data, "msg", AppDataConst.eMustExists.False);

        m_item_received_flg = AppDataUtil.GetIntValue(src_data, "item_received_flg", must_exists);

        m_item_recieved_date = AppDataUtil.GetStringValue(src_data, "item_recieved_date", must_exists);

        m_is_read = AppDataUtil.GetIntValue(src_data, "is_read", must_exists);

        // The attachment fields and dlr_idstr are likewise always read with eMustExists.False.
        m_attach_item_kind = AppDataUtil.GetIntValue(src_data, "attach_item_kind", AppDataConst.eMustExists.False);

        m_attach_item_id = AppDataUtil.GetIntValue(src_data, "attach_item_id", AppDataConst.eMustExists.False);

        m_attach_item_num = AppDataUtil.GetIntValue(src_data, "attach_item_num", AppDataConst.eMustExists.False);

        m_dlr_idstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", AppDataConst.eMustExists.False);
    }

    public AppMessageMasterData GetMasterData()
    {
        // Lazy lookup. The identifier is built from a throwaway master object that carries only
        // m_msg_id, so it uses whatever key the master class produces for that id.
        if (m_forquery_message_master == null) {
            AppMessageMasterData wk_data = new AppMessageMasterData();
            wk_data.SetId(m_msg_id);
            string wk_ident = wk_data.GetCacheIdentifier();
            
            // Recorded before the lookup, so later calls return the held result, even null,
            // without querying again until the cache data is cleared. Changing m_msg_id through
            // SetMsgId does not refresh it by itself.
            m_forquery_message_master = wk_ident;

            AppCacheDataManager cache_mgr = AppCacheDataManager.GetInstance();
            // On a cache hit the shared object is taken with GrabObject. On a miss the master is
            // queried and stored under the same identifier.
            if (cache_mgr.IsExists(wk_ident)) {
                m_message_master = (AppMessageMasterData)cache_mgr.GrabObject(wk_ident);
            } else {
                m_message_master = AppDataUtil.QueryMessageMasterData(m_msg_id);
                cache_mgr.StoreObject(wk_ident, m_message_master);
            }
        }

        return m_message_master;
    }
    
    public bool ReflectFromMasterData()
    {
        AppMessageMasterData message_data = GetMasterData();

        // Fails only when a message id is set but no master was found. With m_msg_id 0 and no
        // master it returns true and changes nothing.
        if (m_msg_id != 0 && message_data == null) {
            return false;
        }

        if (message_data != null) {
            // m_title and m_msg must be non-null here, as InnerClear leaves them. For example,
            // msg_id 5 with title "" takes the master's title, while a non-empty title is kept.
            if (m_msg_id != 0 && m_title.Length <= 0) {
                m_title = message_data.GetTitle();
            }

            if (m_msg_id != 0 && m_msg.Length <= 0) {
                m_msg = message_data.GetMsg();
            }

            // The three attachment values are taken as a group, and only when no kind is set. A
            // local attachment with kind 3 therefore keeps its own id and count, even when they
            // are 0.
            if (m_attach_item_kind == 0) {
                m_attach_item_kind = message_data.GetAttachItemKind();
                m_attach_item_id = message_data.GetAttachItemId();
                m_attach_item_num = message_data.GetAttachItemNum();
            }

            // dlr_idstr is always replaced by the master's value whenever a master exists.
            m_dlr_idstr = message_data.GetDlrIdstr();
        }

        return true;
    }

    public long GetId()
    {
        return m_id;
    }

    public void SetId(long id)
    {
        m_id = id;
    }

    public long GetUserId()
    {
        return m_user_id;
    }

    public void SetUserId(long user_id)
    {
        m_user_id = user_id;
    }

    public int GetMsgId()
    {
        return m_msg_id;
    }

    public void SetMsgId(int msg_id)
    {
        m_msg_id = msg_id;
    }

    public string GetTitle()
    {
        return m_title;
    }

    public void SetTitle(string title)
    {
        m_title = title;
    }
    
    public string GetMsg()
    {
        return m_msg;
    }

    public void SetMsg(string msg)
    {
        m_msg = msg;
    }

    public int GetItemReceivedFlg()
    {
        return m_item_received_flg;
    }

    public void SetItemReceivedFlg(int item_received_flg)
    {
        m_item_received_flg = item_received_flg;
    }

    public string GetItemReceivedDate()
    {
        return m_item_recieved_date;
    }

    public void SetItemReceivedDate(string item_recieved_date)
    {
        m_item_recieved_date = item_recieved_date;
    }

    public int GetIsRead()
    {
        return m_is_read;
    }

    public void SetIsRead(int is_read)
    {
        m_is_read = is_read;
    }

    public int GetAttachItemKind()
    {
        return m_attach_item_kind;
    }

    public void SetAttachItemKind(int attach_item_kind)
    {
        m_attach_item_kind = attach_item_kind;
    }

    public int GetAttachItemId()
    {
        return m_attach_item_id;
    }

    public void SetAttachItemId(int attach_item_id)
    {
        m_attach_item_id = attach_item_id;
    }

    public int GetAttachItemNum()
    {
        return m_attach_item_num;
    }

    public void SetAttachItemNum(int attach_item_num)
    {
        m_attach_item_num = attach_item_num;
    }

    public string GetDlrIdstr()
    {
        return m_dlr_idstr;
    }

    public void SetDlrIdstr(string dlr_idstr)
    {
        m_dlr_idstr = dlr_idstr;
    }
}
