/*
 * Keeps a shared table of named counters. Each counter has a target value and a callback that
 * fires when the counter lands exactly on that target. Every public method turns the group name
 * into a CRC-32 of its UTF-8 bytes and finds the entry with the linear scan in GetListIndex, so
 * groups are told apart only by checksum. Instance() creates the singleton and calls Initialize()
 * on first use. The list is static; Release() drops both the list and the singleton, so the next
 * Instance() call builds them again. Add and Sub store the changed entry and then run the target
 * check.
 */
using UnityEngine;
using System.Text;
using aeCryptography;


public class AppCounterReport
{
	public delegate void OnArrive();

	/// <summary>
	/// One counter group. id is the CRC-32 of its name, counter is the running value, arriveNum is
	/// the target, and isNotReport mutes the callback while true.
	/// </summary>
	public struct stCounterInfo
	{
		public uint			id;
		public OnArrive		prg;
		public int			counter;
		public int			arriveNum;
		public bool			isNotReport;

		///////////////////////////////////
		///<summary>
		///クリア
		///</summary>
		///////////////////////////////////
		public void Clear()
		{
			// Clear resets to these sentinel values. CreateGroup does not call it, so a new group
			// starts from the struct defaults instead: counter 0 and isNotReport false.
			id				= uint.MaxValue;
			prg				= null;
			counter			= 0;
			arriveNum		= int.MaxValue;
			isNotReport		= false;
		}

		///////////////////////////////////
		///<summary>
		///加算
		///</summary>
		///////////////////////////////////
		public void Add()
		{
			counter++;
		}

		///////////////////////////////////
		///<summary>
		///減算
		///</summary>
		///////////////////////////////////
		public void Sub()
		{
			counter--;
		}

		///////////////////////////////////
		///<summary>
		///到達判定
		///</summary>
		///////////////////////////////////
		public void Check()
		{
			// While muted nothing fires. SetNotReport runs this check again when the mute is
			// lifted.
			if( isNotReport )
			{
				return;
			}

			// Fires only on exact equality. With arriveNum 3 the callback runs when counter
			// reaches 3, not again at 4, and again if a Sub brings it back from 4 to 3. prg is
			// called only when AppUIHelper.IsActiveDelegate accepts it.
			if( counter == arriveNum &&
				AppUIHelper.IsActiveDelegate( prg ) )
			{
				prg();
			}
		}
	}

	/// <summary>
	/// m_instance only gates Instance() and Reset(); the group data itself lives in the static
	/// m_list.
	/// </summary>
	private static AppCounterReport			m_instance	= null;
	private static aeList<stCounterInfo>	m_list;

	///////////////////////////////////
	///<summary>
	///コンストラクタ
	///</summary>
	///////////////////////////////////
	private AppCounterReport()
	{

	}

	///////////////////////////////////
	///<summary>
	///インスタンス取得
	///</summary>
	///////////////////////////////////
	public static AppCounterReport Instance()
	{
		if( m_instance == null )
		{
			m_instance	= new AppCounterReport();
			Initialize();
		}

		return m_instance;
	}

	///////////////////////////////////
	///<summary>
	///初期化
	///</summary>
	///////////////////////////////////
	public static void Initialize()
	{
		// An existing list is reused and only emptied, so calling Initialize again drops every
		// group while the singleton stays usable.
		if( m_list == null )
		{
			m_list	= new aeList<stCounterInfo>( 32 );
		}

		m_list.Clear();
	}

	///////////////////////////////////
	///<summary>
	///解放
	///</summary>
	///////////////////////////////////
	public void Release()
	{
		// After this, Instance() must be called again before any group method, because that call
		// recreates m_list through Initialize.
		if( m_list != null )
		{
			m_list.Clear();
			m_list	= null;
		}

		m_instance	= null;
	}

	///////////////////////////////////
	///<summary>
	///グループ生成
	///</summary>
	///////////////////////////////////
	public bool CreateGroup( string name, OnArrive prg, int arriveNum = 0 )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		// Group identity is the CRC-32 of the name; the text itself is never stored.
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		// A repeated name, or any name with the same checksum, returns false and leaves the
		// existing entry, callback and counter as they were.
		if( index != -1 )
		{
			//　グループ名の重複はエラー
			return false;
		}

		// No check runs at creation, so a target of 0 is reported only after the counter moves
		// away and comes back to 0.
		stCounterInfo	info	= new stCounterInfo();
		info.id					= id;
		info.prg				= prg;
		info.arriveNum			= arriveNum;

		m_list.Add( info );

		return true;
	}

	///////////////////////////////////
	///<summary>
	///グループ削除
	///</summary>
	///////////////////////////////////
	public bool DeleteGroup( string name )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		if( index == -1 )
		{
			//　グループ名がない場合は削除不能
			return false;
		}

		// Later entries shift down on removal. Every call looks its index up again, so no stale
		// index is kept anywhere.
		m_list.RemoveAt( index );

		return true;
	}

	///////////////////////////////////
	///<summary>
	///グループ有無
	///</summary>
	///////////////////////////////////
	public bool IsExistGroup( string name )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		if( index == -1 )
		{
			//　グループ名がない
			return false;
		}

		return true;
	}

	///////////////////////////////////
	///<summary>
	///カウンター加算
	///</summary>
	///////////////////////////////////
	public void Add( string name )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		// Unknown names are ignored without any result, unlike the bool-returning methods.
		if( index == -1 )
		{
			return;
		}

		// The entry is copied out, changed and written back so the list holds the new count. Check
		// then runs on the local copy, which already matches the stored value.
		stCounterInfo	info	= m_list[index];
		info.Add();
		m_list[index]	= info;

		info.Check();
	}

	///////////////////////////////////
	///<summary>
	///カウンター減算
	///</summary>
	///////////////////////////////////
	public void Sub( string name )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		if( index == -1 )
		{
			return;
		}

		stCounterInfo	info	= m_list[index];
		// Same copy, write-back and check as Add, so a Sub that lands on arriveNum also fires the
		// callback.
		info.Sub();
		m_list[index]	= info;

		info.Check();
	}


	///////////////////////////////////
	///<summary>
	///CRCからインデックス取得
	///</summary>
	///////////////////////////////////
	private int GetListIndex( uint id )
	{
		// Returns the first matching entry, or -1 when there is none; every public method goes
		// through this scan.
		for( int i = 0; i < m_list.GetCount(); i++ )
		{
			if( m_list[i].id == id )
			{
				return i;
			}
		}
		return -1;
	}

	///////////////////////////////////
	///<summary>
	///現在のカウンターを取得
	///</summary>
	///////////////////////////////////
	public int GetNowCounter( string name )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		if( index == -1 )
		{
			// Returned for an unknown group, so callers cannot tell it apart from a counter that
			// really holds int.MaxValue.
			return int.MaxValue;
		}

		return m_list[index].counter;
	}

	///////////////////////////////////
	///<summary>
	///到達目標数を変更
	///</summary>
	///////////////////////////////////
	public bool ChangeArriveNum( string name, int num )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		if( index == -1 )
		{
			return false;
		}

		stCounterInfo	info	= m_list[index];
		// Changing the target does not run Check. A counter that already equals the new target
		// fires only after its next Add or Sub.
		info.arriveNum			= num;
		m_list[index]			= info;

		return true;
	}

	///////////////////////////////////
	///<summary>
	///カウンターリセット
	///</summary>
	///////////////////////////////////
	public bool ResetCounter( string name, int num )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		if( index == -1 )
		{
			return false;
		}

		stCounterInfo	info	= m_list[index];
		// Sets the counter to num, not to zero, and runs no check, so a reset never fires the
		// callback.
		info.counter			= num;
		m_list[index]			= info;

		return true;
	}

	///////////////////////////////////
	///<summary>
	///通知設定
	///</summary>
	///////////////////////////////////
	public bool SetNotReport( string name, bool state )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		if( index == -1 )
		{
			return false;
		}

		stCounterInfo	info	= m_list[index];
		info.isNotReport		= state;
		m_list[index]			= info;

		//　通知を再開されたときに通知の判定を取る
		if( !info.isNotReport )
		{
			// Lifting the mute checks at once, so a target reached while muted is reported now;
			// turning the mute on does not check.
			m_list[index].Check();
		}
		return true;
	}

	///////////////////////////////////
	///<summary>
	///通知設定状態取得
	///</summary>
	///////////////////////////////////
	public bool IsNotReport( string name )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		if( index == -1 )
		{
			return false;
		}

		// An unknown group gives false, the same answer as an unmuted group.
		return m_list[index].isNotReport;
	}

	///////////////////////////////////
	///<summary>
	///コールバック設定
	///</summary>
	///////////////////////////////////
	public bool SetCallback( string name, OnArrive prg )
	{
		//　グループ名はCRC化
		byte[]	buf		= Encoding.UTF8.GetBytes( name );
		uint	id		= aeCRC32.GetValue( buf );

		//　CRC取得
		int		index	= GetListIndex( id );

		if( index == -1 )
		{
			return false;
		}

		stCounterInfo	info	= m_list[index];
		// Replacing the callback does not run Check.
		info.prg = prg;
		m_list[index]			= info;

		return true;
	}

	///////////////////////////////////
	///<summary>
	///全てリセットしてしまう
	///</summary>
	///////////////////////////////////
	public void Reset()
	{
		// Empties every group but keeps the list and the singleton, unlike Release. Does nothing
		// before Instance() has run.
		if( m_instance == null )
		{
			return;
		}

		if( m_list == null )
		{
			return;
		}

		//　リストを消去
		m_list.Clear();
	}
};
