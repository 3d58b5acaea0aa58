/// <summary>
/// ルームベースインターフェイス
/// </summary>
public interface aeRoomBase : System.IDisposable
{
    void SetRoomId( int room_id );
    int GetRoomId();

    void Execution();

    bool IsActiveRoom();
    /// <summary>
    /// The prepare phase is split into start, per-step and end hooks that each receive an
    /// aeRoomConnector, with IsPrepareRoomEnd as the matching completion query.
    /// </summary>
    void PrepareRoomStart( aeRoomConnector con );
    void PrepareRoomExec( aeRoomConnector con );
    void PrepareRoomEnd( aeRoomConnector con );
    bool IsPrepareRoomEnd();

    void TerminateRoom();

    /// <summary>
    /// The fade hooks follow the same start, exec and end pattern and also take a reverse flag.
    /// </summary>
    void OnFadeInStart( aeRoomConnector con, bool reverse );
    void OnFadeInExec( aeRoomConnector con, bool reverse );
    void OnFadeInEnd( aeRoomConnector con, bool reverse );
    bool IsFadeInEnd();

    void OnFadeOutStart( aeRoomConnector con, bool reverse );
    void OnFadeOutExec( aeRoomConnector con, bool reverse );
    void OnFadeOutEnd( aeRoomConnector con, bool reverse );
    bool IsFadeOutEnd();
}
