/*
 * Keeps a stack of rooms whose top is the active one, and moves between them through connectors
 * looked up by id. ChangeRoom validates a connector and starts a coroutine that prepares the new
 * room and fades it in. Depending on the connector type, the routine then replaces the top room,
 * pushes the new room after fading the old top out, or pushes it over the current room with no
 * fade-out. CloseRoom undoes the last sub-room or pop-up. While either routine runs,
 * m_cur_room_connector is set, which blocks further transitions and makes IsActiveRoom return
 * false.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ルーム管理クラス
/// </summary>
public class aeRoomManager : aeBase
{
	/// <summary>
	/// Ticks every room on the stack from the bottom up, not only the top one. It then ticks any
	/// room still being prepared or faded in, so a new room runs before it is pushed.
	/// </summary>
	public virtual void Execution()
	{
		foreach (var room in m_room_stack)
		{
			room.Execution();
		}

		
		foreach (var room in m_tmp_room_stack)
		{
			room.Execution();
		}
		
	}
	
	/// <summary>
	/// Set only through SetInstance. GetInstance returns null until then, and
	/// aeRoomStarter.IsActiveRoom dereferences it.
	/// </summary>
	private static aeRoomManager s_instance = null;

	/// <summary>
	/// ChangeRoom replaces the top room, ChangeSubRoom pushes a room with a cross-fade, and
	/// PopupRoom pushes a room without fading out the one below. CloseRoom can undo only the last
	/// two.
	/// </summary>
	public enum eConnectorType
	{
		ChangeRoom,
		ChangeSubRoom,
		PopupRoom,
	};

	/// <summary>
	/// Cast to int and used as the room count that a ChangeRoom transition trims the stack down to
	/// before pushing the new room. ForceLevelNone means no trimming.
	/// </summary>
	public enum eForceLevel
	{
		ForceLevelNone = -1,
		ForceLevel0 = 0,
		ForceLevel1 = 1,
		ForceLevel2 = 2,
		ForceLevel3 = 3,
	};

	public const int CONNECTOR_ID_STARTER = 0;
	public const int ROOM_ID_NONE = -1;
	public const int ROOM_ID_STARTER = 0;

	public static aeRoomManager GetInstance()
	{
		return s_instance;
	}

	public static void SetInstance(aeRoomManager instance )
	{
		s_instance = instance;
	}

	/// <summary>
	/// Searched by GetRoomConnector. After Initialize it holds only the starter connector.
	/// </summary>
	protected List<aeRoomConnector> m_room_connectors = null;
	/// <summary>
	/// Index 0 is the bottom; the last entry is the active room.
	/// </summary>
	protected List<aeRoomBase> m_room_stack = null;
	/// <summary>
	/// Holds a new room only while it is being prepared and faded in, so that Execution ticks it.
	/// It is cleared once the room joins m_room_stack.
	/// </summary>
	protected List<aeRoomBase> m_tmp_room_stack = null;
	/// <summary>
	/// One connector per sub-room or pop-up still open, pushed on open and popped by CloseRoom or
	/// by force trimming, so its top matches the room on top of the stack.
	/// </summary>
	protected Stack<aeRoomConnector> m_room_connector_stack = null;
	/// <summary>
	/// Set when a transition starts and not reset when it ends.
	/// </summary>
	protected int m_prev_room_id = ROOM_ID_NONE;
	protected aeRoomConnector m_prev_room_connector = null;
	/// <summary>
	/// Non-null exactly while a transition coroutine runs; it acts as the busy flag checked by
	/// ChangeRoom, CloseRoom and IsActiveRoom.
	/// </summary>
	protected aeRoomConnector m_cur_room_connector = null;

	public override void Dispose()
	{
		base.Dispose();
		Release();
	}

	/// <summary>
	/// Must run before any other call, since every list starts null. The stack begins with just the
	/// starter room and an empty connector stack, so CloseRoom fails until a sub-room or pop-up is
	/// opened.
	/// </summary>
	public virtual void Initialize()
	{
		m_room_connectors = new List<aeRoomConnector>();
		m_room_stack = new List<aeRoomBase>();
		m_tmp_room_stack = new List<aeRoomBase>();
		m_room_connector_stack = new Stack<aeRoomConnector>();
		m_prev_room_id = ROOM_ID_NONE;
		m_prev_room_connector = null;
		m_cur_room_connector = null;

		// スタータールームを設定
		{
			m_room_connectors.Add( new aeRoomConnector( eConnectorType.ChangeRoom, eForceLevel.ForceLevelNone, CONNECTOR_ID_STARTER, ROOM_ID_NONE ) );

			aeRoomBase room = CreateRoom( ROOM_ID_STARTER );
			m_room_stack.Add( room );
		}
	}

	/// <summary>
	/// Disposes every room left in both lists and resets all state, after which Initialize can be
	/// called again.
	/// </summary>
	public virtual void Release()
	{
		// ルーム接続クラスの破棄
		if (m_room_connectors != null)
		{
			m_room_connectors.Clear();
			m_room_connectors = null;
		}

		if( m_room_stack != null )
		{
			foreach( var room in m_room_stack )
			{
				room.Dispose();
			}

			m_room_stack.Clear();
			m_room_stack = null;
		}

		if( m_tmp_room_stack != null )
		{
			foreach( var room in m_tmp_room_stack )
			{
				room.Dispose();
			}
			
			m_tmp_room_stack.Clear();
			m_tmp_room_stack = null;
		}

		if( m_room_connector_stack != null )
		{
			m_room_connector_stack.Clear();
			m_room_connector_stack = null;
		}

		m_prev_room_id = ROOM_ID_NONE;
		m_prev_room_connector = null;
		m_cur_room_connector = null;
	}

	// ルームスタックを取得する
	public List<aeRoomBase> GetRoomStack()
	{
		return m_room_stack;
	}

	// ルームコネクタスタックを取得する
	public Stack<aeRoomConnector> GetRoomConnectorStack()
	{
		return m_room_connector_stack;
	}

	// 直前のルーム識別子を取得する
	public int GetPrevRoomId()
	{
		return m_prev_room_id;
	}

	// 直前のルームコネクタクラスを取得する
	public aeRoomConnector GetPrevRoomConnector()
	{
		return m_prev_room_connector;
	}

	// ルーム遷移を行う
	public virtual bool ChangeRoom( int connector_id )
	{
		// Refuses while another transition is still running.
		if( m_cur_room_connector != null )
		{
			return false;
		}

		var connector = GetRoomConnector( connector_id );

		if( connector == null )
		{
			// ルーム移行情報が存在しないのでエラー
			return false;
		}

		// 強制ルームスタック段数を補正する
		if( connector.GetForceLevel() != eForceLevel.ForceLevelNone )
		{
			var force_level = (int)connector.GetForceLevel();

			// Example: with 3 rooms on the stack the largest accepted level is 2. The check
			// applies to every connector type, although only the ChangeRoom case trims.
			if (force_level > (m_room_stack.Count - 1) )
			{
				// 強制ルームスタック段数の方が大きく有効性がないのでエラー
				return false;
			}
		}

		var cur_room = ( m_room_stack.Count <= 0 ? null : m_room_stack[m_room_stack.Count - 1] );

		// Every connector type needs a current room, because cur_room is dereferenced just below.
		switch( connector.GetConnectorType() )
		{
		case eConnectorType.ChangeRoom:
			if( cur_room == null )
			{
				// 切り替え先のルームが存在しないのでエラー
				return false;
			}
			break;

		case eConnectorType.ChangeSubRoom:
		case eConnectorType.PopupRoom:
			if( cur_room == null )
			{
				// 切り替え先のルームが存在しないのでエラー
				return false;
			}
			break;
		}

		// Compared by id against the top room only, so a room with the same id lower in the stack
		// does not block the move.
		if( connector.GetToRoomId() == cur_room.GetRoomId() )
		{
			return false;
		}

		// Recorded before the coroutine starts, so these are already updated while the transition
		// is still running.
		m_prev_room_id = cur_room.GetRoomId();
		m_prev_room_connector = connector;
		m_cur_room_connector = connector;

		// Returns true as soon as the routine is started. Callers see completion through
		// IsActiveRoom or through this method accepting calls again.
		aeCoroutine.Execution( ChangeRoomRoutine() );

		return true;
	}

	protected virtual IEnumerator ChangeRoomRoutine()
	{
		// The connector stays in m_cur_room_connector for the whole routine; it is cleared only at
		// the end.
		var con = m_cur_room_connector;

		switch( con.GetConnectorType() )
		{
		case eConnectorType.ChangeRoom:
		{
			// Cannot be null here, because ChangeRoom refused an empty stack.
			aeRoomBase deactive_room = ( m_room_stack.Count <= 0 ? null : m_room_stack[m_room_stack.Count - 1] );
			aeRoomBase new_room = CreateRoom( con.GetToRoomId() );

			m_tmp_room_stack.Add(new_room);
			new_room.PrepareRoomStart(con);
			// Yields one frame per PrepareRoomExec call until the room reports ready. A room that
			// is ready at once, as aeRoomStarter is, costs no frame here.
			while (!new_room.IsPrepareRoomEnd())
			{
				new_room.PrepareRoomExec(con);
				yield return 0;
			}

			new_room.PrepareRoomEnd(con);

			deactive_room.OnFadeOutStart( con, false );
			new_room.OnFadeInStart( con, false );

			// Runs until both fades are done. The room that finishes first still gets its Exec
			// call every frame until the other one finishes.
			while( !deactive_room.IsFadeOutEnd() || !new_room.IsFadeInEnd() )
			{
				deactive_room.OnFadeOutExec( con, false );
				new_room.OnFadeInExec( con, false );

				yield return 0;
			}

			deactive_room.OnFadeOutEnd( con, false );
			new_room.OnFadeInEnd( con, false );

			// The old top is terminated before it is removed from the stack; ReleaseRoom calls
			// TerminateRoom, not Dispose.
			ReleaseRoom( deactive_room );

			m_room_stack.RemoveAt(m_room_stack.Count - 1);	// スタックから削除する

			// 強制ルームスタック段数を適用
			if (con.GetForceLevel() != eForceLevel.ForceLevelNone)
			{
				var force_level = (int)con.GetForceLevel();

				// Example: ForceLevel1 with stack [A,B,C]. C was already removed above, leaving
				// [A,B]; this loop leaves [A]; the push below gives [A,N], so the final depth is
				// the level plus one.
				while( m_room_stack.Count > force_level )
				{
					aeRoomBase room = m_room_stack[m_room_stack.Count - 1];
					ReleaseRoom(room);
					m_room_stack.RemoveAt(m_room_stack.Count - 1);
				}

				// The connectors of the trimmed rooms go too; the new room keeps the connector of
				// the slot it takes.
				while( m_room_connector_stack.Count > force_level )
				{
					m_room_connector_stack.Pop();
				}
			}
			
			// The new room is pushed only after any trimming, so it always ends on top.
			m_room_stack.Add(new_room);

			// Cleared only after the room is on m_room_stack, so Execution ticks it in every frame
			// of the switch.
			m_tmp_room_stack.Clear();
		}
		break;

		case eConnectorType.ChangeSubRoom:
		{
			aeRoomBase deactive_room = ( m_room_stack.Count <= 0 ? null : m_room_stack[m_room_stack.Count - 1] );
			aeRoomBase new_room = CreateRoom(con.GetToRoomId());

			m_tmp_room_stack.Add(new_room);
			new_room.PrepareRoomStart(con);
			while (!new_room.IsPrepareRoomEnd())
			{
				new_room.PrepareRoomExec(con);
				yield return 0;
			}

			new_room.PrepareRoomEnd(con);

			deactive_room.OnFadeOutStart( con, false );
			new_room.OnFadeInStart( con, false );

			while( !deactive_room.IsFadeOutEnd() || !new_room.IsFadeInEnd() )
			{
				deactive_room.OnFadeOutExec( con, false );
				new_room.OnFadeInExec( con, false );

				yield return 0;
			}

			deactive_room.OnFadeOutEnd( con, false );
			new_room.OnFadeInEnd( con, false );

			m_room_stack.Add( new_room );

			m_tmp_room_stack.Clear();
			// The connector is pushed so that CloseRoom can later find how this room was opened
			// and reverse it.
			m_room_connector_stack.Push(con);
		}
		break;

		case eConnectorType.PopupRoom:
		{
			// The current room gets no fade calls at all. It stays on the stack under the pop-up
			// and Execution keeps ticking it.
			aeRoomBase new_room = CreateRoom(con.GetToRoomId());

			m_tmp_room_stack.Add(new_room);
			new_room.PrepareRoomStart(con);
			while (!new_room.IsPrepareRoomEnd())
			{
				new_room.PrepareRoomExec(con);
				yield return 0;
			}

			new_room.PrepareRoomEnd(con);
			new_room.OnFadeInStart(con, false);
			while (!new_room.IsFadeInEnd())
			{
				new_room.OnFadeInExec(con, false);
				yield return 0;
			}

			new_room.OnFadeInEnd(con, false);
			m_room_stack.Add(new_room);

			m_tmp_room_stack.Clear();
			m_room_connector_stack.Push(con);
		}
		break;
		}
		// Clearing the connector ends the busy state; the final yield adds one more frame to the
		// coroutine.
		m_cur_room_connector = null;

		yield return 0;
	}

	// ルーム遷移をキャンセルしてルームを閉じる
	public virtual bool CloseRoom()
	{
		if (m_cur_room_connector != null)
		{
			return false;
		}

		aeRoomBase cur_room = ( m_room_stack.Count <= 0 ? null : m_room_stack[ m_room_stack.Count - 1 ] );

		if( cur_room == null )
		{
			// 切り替え先のルームが存在しないのでエラー
			return false;
		}

		// Closing needs a room beneath the top one to return to, so the starter room alone can
		// never be closed.
		aeRoomBase next_room = (m_room_stack.Count <= 1 ? null : m_room_stack[m_room_stack.Count - 2]); 

		if (next_room == null)
		{
			// 切り替え先のルームが存在しないのでエラー
			return false;
		}

		// The top connector is the one that opened the current top room, as long as each sub-room
		// and pop-up push was matched by a connector push.
		aeRoomConnector connector = m_room_connector_stack.Peek();

		if (connector == null)
		{
			// ルームコネクタクラスが存在しないのでエラー
			return false;
		}

		eConnectorType connector_type = connector.GetConnectorType();

		// No shown path pushes a ChangeRoom connector, but if one were on top, the room it reached
		// would not be closable.
		if (connector_type == eConnectorType.ChangeRoom)
		{
			// ルーム遷移方式なので戻せない
			return false;
		}

		// Set before the routine starts, so no other transition can begin in between.
		m_cur_room_connector = connector;

		aeCoroutine.Execution( CloseRoomRoutine() );

		return true;
	}

	protected virtual IEnumerator CloseRoomRoutine()
	{
		var con = m_cur_room_connector;

		switch( con.GetConnectorType() )
		{
		case eConnectorType.ChangeSubRoom:
		{
			aeRoomBase deactive_room = ( m_room_stack.Count <= 0 ? null : m_room_stack[m_room_stack.Count - 1] );
			aeRoomBase active_room = ( m_room_stack.Count <= 1 ? null : m_room_stack[m_room_stack.Count - 2] );

			// reverse is true so that the rooms can tell a close apart from an open.
			deactive_room.OnFadeOutStart( con, true );
			active_room.OnFadeInStart( con, true );

			while( !deactive_room.IsFadeOutEnd() || !active_room.IsFadeInEnd() )
			{
				deactive_room.OnFadeOutExec( con, true );
				active_room.OnFadeInExec( con, true );

				yield return 0;
			}

			deactive_room.OnFadeOutEnd( con, true );
			active_room.OnFadeInEnd( con, true );

			ReleaseRoom( deactive_room );

			m_room_stack.RemoveAt( m_room_stack.Count - 1 );	// スタックから削除する
			// The connector is popped right after the room is removed, which keeps the two stacks
			// in step.
			m_room_connector_stack.Pop();
		}
		break;

		case eConnectorType.PopupRoom:
		{
			aeRoomBase deactive_room = ( m_room_stack.Count <= 0 ? null : m_room_stack[m_room_stack.Count - 1] );

			// Only the pop-up fades. The room below was never faded out, so it gets no fade-in.
			deactive_room.OnFadeOutStart( con, true );

			while( !deactive_room.IsFadeOutEnd() )
			{
				deactive_room.OnFadeOutExec( con, true );
				yield return 0;
			}

			deactive_room.OnFadeOutEnd( con, true );

			ReleaseRoom( deactive_room );

			m_room_stack.RemoveAt( m_room_stack.Count - 1 );	// スタックから削除する
			m_room_connector_stack.Pop();
		}
		break;

		// Unreachable from CloseRoom, which rejects ChangeRoom connectors before starting this
		// routine.
		case eConnectorType.ChangeRoom:
			break;
		}
		
		m_cur_room_connector = null;

		yield return 0;
	}


	//
	// ルームの遷移状況を取得する
	//
	public virtual bool IsActiveRoom( int room_id )
	{
		// Returns false for every id while any transition runs, including the id of the current
		// top room.
		if (m_cur_room_connector !=  null )
		{
			return false;
		}

		if (m_room_stack.Count <= 0)
		{
			return false;
		}

		aeRoomBase cur_room = m_room_stack[m_room_stack.Count - 1];

		return(cur_room.GetRoomId() == room_id);
	}

	//
	// 登録済みの ルーム接続クラスを返す
	//
	protected virtual aeRoomConnector GetRoomConnector( int connector_id )
	{
		// Linear search in list order: the first match wins when ids repeat, and null entries are
		// skipped.
		foreach( aeRoomConnector con in m_room_connectors )
		{
			if (con == null)
			{
				continue;
			}

			if (con.GetConnectorId() == connector_id)
			{
				return con;
			}
		}
		return null;
	}

	//
	// ルームを生成する
	//
	protected virtual aeRoomBase CreateRoom( int room_id )
	{
		// Only ROOM_ID_STARTER yields a room here; every other id returns null.
		if( room_id == ROOM_ID_STARTER)
		{
			aeRoomBase room = new aeRoomStarter();

			room.SetRoomId(ROOM_ID_STARTER);

			return room;
		}
		return null;
	}

	//
	// ルームを開放する
	//
	protected virtual bool ReleaseRoom(aeRoomBase room)
	{
		// Rooms released during transitions get only TerminateRoom. Dispose is reached only
		// through Release, and only for rooms still held in the lists then.
		if ( room == null )
		{
			return false;
		}

		room.TerminateRoom();

		return true;
	}
	
}
