/*
 * Holds one link out of a room: its connector type, force level, connector ID and the ID of the
 * room it leads to. All four are set once in the constructor and are only read afterwards through
 * virtual getters, which derived types can override.
 */
using UnityEngine;

//! <summary>ルーム構造リンク管理クラス</summary>
public class aeRoomConnector
{
    private aeRoomManager.eConnectorType m_connector_type;
    private aeRoomManager.eForceLevel m_force_level;
    private int m_connector_id;
    private int m_to_room_id;

    /// <summary>
    /// Values are stored exactly as passed, with no checks.
    /// </summary>
    public aeRoomConnector(aeRoomManager.eConnectorType connector_type, aeRoomManager.eForceLevel forceLevel, int connector_id, int to_room_id)
    {
        m_connector_type = connector_type;
        m_force_level = forceLevel;
        m_connector_id = connector_id;
        m_to_room_id = to_room_id;
        return;
    }

    //!<summadry>コネクタタイプの取得</summary>
    public virtual aeRoomManager.eConnectorType
    GetConnectorType()
    {
        return m_connector_type;
    }

    //!<summadry>強制レベルの取得</summary>
    public virtual aeRoomManager.eForceLevel
    GetForceLevel()
    {
        return m_force_level;
    }

    //!<summadry>コネクタ ID の取得</summary>
    public virtual int
    GetConnectorId()
    {
        return m_connector_id;
    }

    //!<summadry>リンク先のルーム ID の取得</summary>
    public virtual int
    GetToRoomId()
    {
        return m_to_room_id;
    }
}
