/*
 * Default room for the bottom of the room stack. It stores its id, does nothing per frame, and
 * reports preparation and every fade as already finished, so the manager's wait loops pass it
 * without waiting. IsActiveRoom relies on the manager singleton having been set.
 */
using System;

public class aeRoomStarter : aeRoomBase, IDisposable
{
	/// <summary>
	/// Defaults to 0, which equals aeRoomManager.ROOM_ID_STARTER.
	/// </summary>
	protected int m_roomId = 0;

	public virtual void SetRoomId( int room_id )
	{
		m_roomId = room_id;
	}

	public virtual int GetRoomId()
	{
		return m_roomId;
	}

	#region IDisposable メンバ

	public virtual void Dispose()
	{
	}

	#endregion

	//
	// ルームの実行フレーム
	//
	public virtual void Execution()
	{
		
	}
	
	//
	// 自分がアクティブルームかどうかを問い合わせる
	//
	public virtual bool IsActiveRoom()
	{
		// Throws if aeRoomManager.SetInstance was never called, because GetInstance then returns
		// null.
		return aeRoomManager.GetInstance().IsActiveRoom(GetRoomId());
	}

	// ルームの準備開始フレーム
	public virtual void PrepareRoomStart( aeRoomConnector con )
	{}

	// ルームの準備フレーム
	public virtual void PrepareRoomExec( aeRoomConnector con )
	{}

	// ルームの準備終了フレーム
	public virtual void PrepareRoomEnd( aeRoomConnector con )
	{}

	// ルームの準備が終了しているかどうかを返す
	public virtual bool IsPrepareRoomEnd()
	{
		// Returning true means the manager's prepare loop never calls PrepareRoomExec and yields
		// no frame for this room.
		return true;
	}

	//
	// ルームの終了フレーム
	//
	public virtual void TerminateRoom()
	{
		
	}

	// ルームのフェードイン開始フレーム
	public virtual void OnFadeInStart( aeRoomConnector con, bool reverse )
	{}

	// ルームのフェードイン中フレーム
	public virtual void OnFadeInExec( aeRoomConnector con, bool reverse )
	{}

	// ルームのフェードイン終了フレーム
	public virtual void OnFadeInEnd( aeRoomConnector con, bool reverse )
	{}

	// ルームのフェードインが終了しているかどうかを返す
	public virtual bool IsFadeInEnd()
	{
		// Returning true ends the manager's fade loops as soon as the other room's fade is done.
		return true;
	}
	
	// ルームのフェードアウト開始フレーム
	public virtual void OnFadeOutStart( aeRoomConnector con, bool reverse )
	{}

	// ルームのフェードアウト中フレーム
	public virtual void OnFadeOutExec( aeRoomConnector con, bool reverse )
	{}

	// ルームのフェードアウト終了フレーム
	public virtual void OnFadeOutEnd( aeRoomConnector con, bool reverse )
	{}

	// ルームのフェードアウトが終了しているかどうかを返す
	public virtual bool IsFadeOutEnd()
	{
		return true;
	}
}
