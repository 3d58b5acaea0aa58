/*
 * Keeps a bounded stack of room connectors so menus can go back to an earlier room. The singleton
 * and its list are static, and Instance creates both on the first call. Push records either a
 * given entry or a copy of the first connector on the room manager's connector stack, trimming the
 * oldest entries first. Pop and Peek fall back to a fixed default connector when the list is
 * empty.
 */
using UnityEngine;

/// <summary>
/// メニューの進捗を逆から戻る用クラス.
/// </summary>
public class AppMenuBackProgress
{
	public struct stProgInfo
	{
		public aeRoomConnector		connector;		// コネクター情報.
		public object				data;			// データ(現状使用していない).

		public void	Set( stProgInfo info )
		{
			connector	= info.connector;
			data		= info.data;
		}
	};

	/// <summary>
	/// Cap on stored entries; DeleteMaxList trims before each push, so the list holds at most this
	/// many.
	/// </summary>
	private const int				MAX_COUNT			= 10;

	static private AppMenuBackProgress	m_instance		= null;	// リストインスタンス.
	static private aeList<stProgInfo>	m_list;						// リスト.

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	private AppMenuBackProgress()
	{
	}

	/// <summary>
	/// シングルトン.
	/// </summary>
	static public AppMenuBackProgress Instance()
	{
		if( m_instance == null )
		{
			m_instance = new AppMenuBackProgress();
			Initialize();
		}

		return m_instance;
	}

	/// <summary>
	/// リストの初期化.
	/// </summary>
	static private bool Initialize()
	{
		m_list = new aeList<stProgInfo>( 32 );

		return true;
	}

	/// <summary>
	/// 中身のPush.
	/// </summary>
	public void Push( stProgInfo prgInfo )
	{
		if( m_instance == null )
		{
			return;
		}

		this.DeleteMaxList();

		// リストに積む.
		stProgInfo info = new stProgInfo();
		info.Set( prgInfo );
		m_list.Add( info );
	}

	/// <summary>
	/// 中身のPush.
	/// </summary>
	public void Push( object data = null )
	{
		if( m_instance == null )
		{
			return;
		}

		this.DeleteMaxList();

		stProgInfo info;
		// Only element 0 of the connector array is recorded, rebuilt as a new aeRoomConnector from
		// its four values.
		aeRoomConnector[] connector = aeRoomManager.GetInstance().GetRoomConnectorStack().ToArray();
		if( connector == null || connector.Length == 0 )
		{
			// デフォルト.
			info = this.GetDefaultInfo();
		}
		else
		{
			// 先頭の情報をセット. 
			info = new stProgInfo();
			info.connector = new aeRoomConnector(
				connector[0].GetConnectorType(),
				connector[0].GetForceLevel(),
				connector[0].GetConnectorId(),
				connector[0].GetToRoomId() );
			info.data = data;
		}

		// リストに積む.
		m_list.Add( info );
	}

	/// <summary>
	/// 中身のPop.
	/// </summary>
	public stProgInfo Pop()
	{
		if( m_instance == null )
		{
			return this.GetDefaultInfo();
		}

		if( m_list.GetCount() <= 0 )
		{
			return this.GetDefaultInfo();
		}

		// An empty list gives the default entry instead of failing.
		return m_list.Pop();
	}

	/// <summary>
	/// 中身のPeek.
	/// </summary>
	public stProgInfo Peek()
	{
		if( m_instance == null )
		{
			return this.GetDefaultInfo();
		}

		int count = m_list.GetCount();
		if( count <= 0 )
		{
			return this.GetDefaultInfo();
		}

		// The newest entry is the last one added.
		return m_list[count-1];
	}

	/// <summary>
	/// リストのリセット.
	/// </summary>
	public void Reset()
	{
		if( m_instance == null )
		{
			return;
		}

		m_list.Clear();
	}

	/// <summary>
	/// リストの後ろから指定数になるまで削除.
	/// </summary>
	private void DeleteMaxList()
	{
		int nMaxCount = m_list.GetCount();
		if( nMaxCount >=  MAX_COUNT )
		{
			// Removes from the front, where the oldest entries are, count - MAX_COUNT + 1 times:
			// with 10 entries one is removed and with 12 three are, leaving 9, so the coming Add
			// makes 10.
			for( int odIndex = nMaxCount-MAX_COUNT; odIndex >= 0; odIndex-- )
			{
				m_list.RemoveAt( 0 );
			}
		}
	}

	/// <summary>
	/// デフォルトの進捗情報(ホーム)を返す.
	/// </summary>
	private stProgInfo GetDefaultInfo()
	{
		stProgInfo info = new stProgInfo();
		// A fixed ChangeRoom connector with the default force level, used whenever nothing is
		// stored.
		info.connector = new aeRoomConnector(
			aeRoomManager.eConnectorType.ChangeRoom,
			default( aeRoomManager.eForceLevel ),
			2,
			2 );
		info.data = null;

		return info;
	}
}
