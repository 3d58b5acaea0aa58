/*
 * Supplies a base room whose lifecycle and fade hooks do nothing and report completion at once, so
 * a derived room overrides only the stages it needs. It stores the room id that IsActiveRoom
 * passes to the room manager, and by default unloads unused Unity assets when a fade-out starts.
 */
using System;
using UnityEngine;

public class AppRoomBase : System.IDisposable, aeRoomBase
{
	protected int	m_roomId;

	public AppRoomBase()
	{
	}
	public virtual void	SetRoomId( int room_id )
	{
		m_roomId = room_id;
	}
	public virtual int	GetRoomId()
	{
		return m_roomId;
	}

	/// <summary>
	/// True by default; a room that clears it skips the asset unload at the start of fade-out.
	/// </summary>
	protected bool	m_isUnloadUnUsedAsset = true;

	// フェイドアウト時に呼ばれるUnLoadUnUsedAssetsを呼ばないようにするか
	public virtual void	SetIsUnloadUnUsedAsset( bool flag )
	{
		this.m_isUnloadUnUsedAsset = flag;
	}
	public virtual bool	GetIsUnloadUnUsedAsset()
	{
		return this.m_isUnloadUnUsedAsset;
	}

	// 破棄要求が来た時に呼び出し
	public virtual void	Dispose()
	{
	}

	// 処理
	public virtual void	Execution()
	{
	}

	public virtual bool	IsActiveRoom()
	{
		// Asks the global room manager by id, so the answer is only meaningful after SetRoomId has
		// been given this room's id.
		return aeRoomManager.GetInstance().IsActiveRoom( this.GetRoomId() );
	}

	// ルーム開始時に呼び出し
	public virtual void	PrepareRoomStart( aeRoomConnector con )
	{
	}
	// ルーム処理中に呼び出し
	public virtual void	PrepareRoomExec( aeRoomConnector con )
	{
	}
	// ルーム終了時に呼ばれます
	public virtual void	PrepareRoomEnd( aeRoomConnector con )
	{
	}
	// ルーム終了待ち判定
	public virtual bool	IsPrepareRoomEnd()
	{
		// Returning true lets the room end without waiting; an override can return false to hold
		// the end.
		return true;
	}

	public virtual void	TerminateRoom()
	{
	}

	// フェードイン開始時に呼び出し
	// reverse = true(トップ以外の関数から呼ばれている時),false(今表示されているルーム以外のルームから呼ばれている時)
	public virtual void	OnFadeInStart( aeRoomConnector con, bool reverse )
	{
	}
	// フェードイン中に呼び出し
	// reverse = true(トップ以外の関数から呼ばれている時),false(今表示されているルーム以外のルームから呼ばれている時)
	public virtual void	OnFadeInExec( aeRoomConnector con, bool reverse )
	{
	}
	// フェードイン終了時に呼び出し
	// reverse = true(トップ以外の関数から呼ばれている時),false(今表示されているルーム以外のルームから呼ばれている時)
	public virtual void	OnFadeInEnd( aeRoomConnector con, bool reverse )
	{
	}
	// フェードイン終了判定
	// reverse = true(トップ以外の関数から呼ばれている時),false(今表示されているルーム以外のルームから呼ばれている時)
	public virtual bool	IsFadeInEnd()
	{
		// Returning true ends the fade-in as soon as it is checked.
		return true;
	}

	// フェードアウト開始時に呼び出し
	// reverse = true(トップ以外の関数から呼ばれている時),false(今表示されているルーム以外のルームから呼ばれている時)
	public virtual void	OnFadeOutStart( aeRoomConnector con, bool reverse )
	{
		// An override that doesn't call the base method skips this unload.
		if( m_isUnloadUnUsedAsset )
		{
			// Starts Unity's asynchronous unload and does not wait for it to finish.
			Resources.UnloadUnusedAssets();
		}
	}
	// フェードアウト中に呼び出し
	// reverse = true(トップ以外の関数から呼ばれている時),false(今表示されているルーム以外のルームから呼ばれている時)
	public virtual void	OnFadeOutExec( aeRoomConnector con, bool reverse )
	{
	}
	// フェードアウト終了時に呼び出し
	// reverse = true(トップ以外の関数から呼ばれている時),false(今表示されているルーム以外のルームから呼ばれている時)
	public virtual void	OnFadeOutEnd( aeRoomConnector con, bool reverse )
	{
	}
	// フェードアウト終了判定
	// reverse = true(トップ以外の関数から呼ばれている時),false(今表示されているルーム以外のルームから呼ばれている時)
	public virtual bool	IsFadeOutEnd()
	{
		return true;
	}
}
