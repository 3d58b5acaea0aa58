/*
 * Keeps a fixed-size queue of pending request records in insertion order. Each record is keyed by
 * CRC32 hashes of a send name and a receive name, has an optional distinction object on the
 * receive side, and carries a request id with data. Add appends and, when the array is full, drops
 * the oldest entry by shifting everything forward. Get and GetId remove and return the first
 * matching entry and compact the array; Peek copies matches without removing them; Delete repeats
 * a lookup until no match remains. AppRequestInfo is a lazily created shared instance initialized
 * with the default capacity of 10.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//通信処理オンリー制御用パーツ
public class AppRequestInfo : AppRequestInfoFactory
{
	private static AppRequestInfo m_instance = null;

	private AppRequestInfo()
		:base()
	{

	}
	public static AppRequestInfo Instance()
	{
		if(m_instance == null)
		{
			m_instance = new AppRequestInfo();
			// Initialize must run before Add, Get or GetId do anything, because they check
			// m_isInitialized.
			m_instance.Initialize(-1);
		}
		return m_instance;
	}
}
public class AppRequestInfoFactory
{
	/// <summary>
	/// Key for one side of a request: id holds the CRC32 of a name, and distinction is an optional
	/// object compared with Equals during lookups.
	/// </summary>
	public struct stProperty
	{
		public uint id;
		public object distinction;
		
		public void Clear()
		{
			// Cleared entries carry uint.MaxValue as id and −1 as req_id.
			id = uint.MaxValue;
			distinction = null;
		}
	};
	public struct stRequestDetail
	{
		public int req_id;
		public object data;
		
		public stRequestDetail(int id, object dat)
		{
			req_id = id;
			data = dat;
		}
		public void Clear()
		{
			req_id = -1;
			data = null;
		}
	};
	
	public struct stRequestInfo
	{
		public stProperty send_info;
		public stProperty rev_info;
		public stRequestDetail detail;
        
		public void Clear()
		{
            this.send_info.Clear();
            this.rev_info.Clear();
            this.detail.Clear();
		}
	};
		
	private bool m_isInitialized = false; 
	private stRequestInfo[] m_request_list;
	/// <summary>
	/// Number of used slots, which is also the next write index. −1 means nothing has been added
	/// since Initialize or Clear, and lookups then treat the list as empty.
	/// </summary>
	private int m_request_counter;
	//一度に送れる通信数さえ取得出来ていない
	private static readonly int REQUEST_MAX = 10;
	
	/// <summary>
	/// The max argument is ignored here; capacity is set only by Initialize.
	/// </summary>
	public AppRequestInfoFactory(int max = -1)
	{
        //int赤くならないように
	}

	public bool Initialize(int max = -1)
	{
		//未設定の場合ハードコード処理しとく
		if (max < 0) {
			max = REQUEST_MAX;
		}
		
		//メモリ確保
		m_request_list = new stRequestInfo[max];
		//初期化
		for (int i=0; i<m_request_list.Length; i++) {
			m_request_list[i].Clear();
		}
		
		// Running Initialize again replaces the array and discards all stored entries.
		m_request_counter = -1;
		m_isInitialized = true;
		
		return true;
	}	

	private bool AddInfo(stRequestInfo info)
	{
		if (m_request_counter < 0) {
			m_request_counter = 0;
		}
		// Example with capacity 10: the 11th Add finds counter 10. It shifts slots 1..9 down to
		// 0..8, losing slot 0, and clears slot 9. It then sets counter to 9, writes the new entry
		// there and leaves counter at 10.
		if (m_request_counter >= m_request_list.Length) {
			//終了直前には消さず終わるので、状態を維持するためずらしておく
			if(ShiftForwardInfo(1, m_request_counter) == false){
				return false;
			}
			
			m_request_counter = m_request_list.Length-1;
		}
		m_request_list [m_request_counter] = info;
		m_request_counter++;
		
		return true;
	}
	
	private bool ShiftForwardInfo(int st_index, int end_index = -1)
	{
		//先頭を0として ずらし先がおかしい場合は処理をしない
		if (st_index <= 0 || st_index >= m_request_list.Length) {
			// st_index is the first slot moved, so it must be 1 or more for st_index − 1 to exist.
			return false;
		}
		
		//終端がおかしい場合は配列末尾
		int end_point = end_index;
		if (end_point >= 0) {
			if (end_index > m_request_list.Length ) {
				end_point = m_request_list.Length;
			}
		} else {
			end_point = m_request_list.Length;
		}

		// Example ShiftForwardInfo(3, 5): slot 3 moves to 2, slot 4 moves to 3, then slot 4 is
		// cleared; slots from 5 on are untouched.
		for (int i=st_index; i<end_point; i++) {
			//順番に消さずに消すことで、終端部分が被った際にも情報を残す
			m_request_list [i-1] = m_request_list [i];
		}
		
		//末尾は削除
		m_request_list [end_point-1].Clear ();
		
		return true;
	}	

	//追加
	public bool Add(string send, string rev, object dis, stRequestDetail info)
	{
		if (m_isInitialized == false) {
			return false;
		}
		
		stRequestInfo work = new stRequestInfo ();
		work.Clear ();

		//ハッシュ値と共に
		byte[] text_s = System.Text.Encoding.UTF8.GetBytes (send);
		work.send_info.id = aeCryptography.aeCRC32.GetValue (text_s);
		byte[] text_r = System.Text.Encoding.UTF8.GetBytes (rev);
		work.rev_info.id = aeCryptography.aeCRC32.GetValue (text_r);

		// Only the receive side keeps a distinction; send_info.distinction stays null from Clear.
		work.rev_info.distinction = dis;
		work.detail = info;
		
		return AddInfo (work);
	}
	//dis無し
	public bool Add(string send, string rev, stRequestDetail info)
	{
		return Add (send, rev, null, info);
	}
	//単純
	public bool Add(string send, string rev, int req_id, object data = null)
	{
		return Add (send, rev, null, new stRequestDetail (req_id, data));
	}
	
	
	//指定条件に対する該当情報の取得(もし、１件しか見つからずリクエスト情報をその場で解決しちゃう場合は is_check を false に設定すること)
	private bool Get(string rev, object dis, ref stRequestInfo out_info, uint[] stay_list, bool is_check, bool is_perfect)
	{
		//初期化されてない	
		if (m_isInitialized == false) {
			return false;
		}
		
		//ハッシュ値を求めておく
		byte[] rb = System.Text.Encoding.UTF8.GetBytes (rev);
		uint rev_code = aeCryptography.aeCRC32.GetValue (rb);
		
		//空なら無効
		if (m_request_counter < 0) {
			return false;
		}
		
		int loop = m_request_counter;
		// Only the first counter slots are scanned, in insertion order, so the oldest match is the
		// one taken.
		for (int i=0; i<loop; i++) {
			//一致しない場合は省く
			if( m_request_list [i].rev_info.id != rev_code ){ continue; }

			//一致チェックしない場合は一致確認飛ばす
			if (is_check == true) {
				//受け入れ先確認
				if (m_request_list [i].rev_info.distinction != null) {
					// With is_check set, a stored distinction must Equals dis. A stored null
					// passes unless is_perfect is set and dis is non-null. Without is_check,
					// distinction is ignored.
					if (m_request_list [i].rev_info.distinction.Equals (dis) == false) {
						continue;
					}
				} else if(is_perfect == true && dis != null) {
					continue;
				}
			}
			//除外リストとの比較
			if (stay_list != null && stay_list.Length > 0) {
				// req_id is compared as uint, so a req_id of −1 matches uint.MaxValue in
				// stay_list.
				bool is_except = false;
				for (int n=0; n<stay_list.Length; n++) {
					//一致した場合は次の通信
					if ((uint)m_request_list [i].detail.req_id == stay_list[n]) {
						is_except = true;
						break;
					}
				}
				if (is_except == true) {
					continue;
				}
			}

			
			//最後に取った末尾以外は順番を前につめる
			out_info = m_request_list [i];
			// Moves slots i+1 up to counter−1 down by one and clears the last used slot. When i is
			// the last array index there is nothing behind it, so that slot is only cleared.
			if (i < m_request_list.Length-1) {
				ShiftForwardInfo(i+1, m_request_counter);
			}
			else {
				//末尾
				m_request_list [i].Clear ();
			}
			m_request_counter--;
			
			return true;
		}
		
		return false;
	}
	
	//指定条件に対する該当情報の取得
	public bool GetId(string rev, uint req_id, object dis, ref stRequestInfo out_info, bool is_check, bool is_perfect)
	{
		//初期化されてない	
		if (m_isInitialized == false) {
			return false;
		}
		
		//ハッシュ値を求めておく
		byte[] rb = System.Text.Encoding.UTF8.GetBytes (rev);
		uint rev_code = aeCryptography.aeCRC32.GetValue (rb);
		
		//空なら無効
		if (m_request_counter < 0) {
			return false;
		}
		
		int loop = m_request_counter;
		// Same scan as the private Get, except that an entry must also have a req_id equal to
		// req_id as uint, and there is no exclusion list.
		for (int i=0; i<loop; i++) {
			//一致しない場合は省く
			if( m_request_list [i].rev_info.id != rev_code ){ continue; }
			
			//一致チェックしない場合は一致確認飛ばす
			if (is_check == true) {
				//受け入れ先確認
				if (m_request_list [i].rev_info.distinction != null) {
					if (m_request_list [i].rev_info.distinction.Equals (dis) == false) {
						continue;
					}
				} else if(is_perfect == true && dis != null) {
					continue;
				}
			}
			
			//IDチェック
			if( (uint)m_request_list[i].detail.req_id != req_id){
				continue;
			}

			
			//最後に取った末尾以外は順番を前につめる
			out_info = m_request_list [i];
			if (i < m_request_list.Length-1) {
				ShiftForwardInfo(i+1, m_request_counter);
			}
			else {
				//末尾
				m_request_list [i].Clear ();
			}
			m_request_counter--;
			
			return true;
		}
		
		return false;
	}
	
	//取得
	public bool Get(string rev, ref stRequestInfo out_info)
	{
		// Ignores distinction entirely and takes the oldest entry with this receive name.
		return this.Get (rev, null, ref out_info, null, false, false);
	}
	//取得(distinction比較)
	public bool Get(string rev, object dis, ref stRequestInfo out_info, bool is_perfect = false)
	{
		//dis比較有効
		return this.Get (rev, dis, ref out_info, null, true, is_perfect);
	}
	//指定IDだけ除く
	public bool GetLimit(string rev, ref stRequestInfo out_info, uint[] stay_list)
	{
		return this.Get(rev, null, ref out_info, stay_list, false, false);
	}

	//リクエストID込みチェック
	public bool GetId(string rev, uint req_id, ref stRequestInfo out_info)
	{
		return this.GetId (rev, req_id, null, ref out_info, false, false);
	}

	//指定情報を取得してリストに保存して返す(リストはこっちで開放してるので注意)
	public List<stRequestInfo> Peek(string rev, uint id, object dis, bool is_perfect = false)
	{
		List<stRequestInfo> rev_list = new List<stRequestInfo> ();
		
		byte[] rb = System.Text.Encoding.UTF8.GetBytes (rev);
		uint rev_code = aeCryptography.aeCRC32.GetValue (rb);
		
		// This overload always compares distinction, using the same rule as Get's is_check path,
		// and leaves the array unchanged; each call returns a new list.
		for (int i=0; i<m_request_counter; i++) {
			//一致しない場合は省く
			if( m_request_list [i].rev_info.id != rev_code ){ continue; }
		
			//distinction比較
			if (m_request_list [i].rev_info.distinction != null) {
				if (m_request_list [i].rev_info.distinction.Equals (dis) == false) {
					continue;
				}
			} 
			//完全一致検索をしており、かつ情報が入っていれば不一致
			else if(is_perfect == true && dis != null) {
				continue;
			}
			//リクエストID比較
			if( (uint)m_request_list[i].detail.req_id != id){
				continue;
			}
			
			//リストに追加
			rev_list.Add(m_request_list[i]);
		}
		return rev_list;
	}
	
	public List<stRequestInfo> Peek(string rev, uint id)
	{
		List<stRequestInfo> rev_list = new List<stRequestInfo> ();
		
		byte[] rb = System.Text.Encoding.UTF8.GetBytes (rev);
		uint rev_code = aeCryptography.aeCRC32.GetValue (rb);
		
		for (int i=0; i<m_request_counter; i++) {
			//一致しない場合は省く
			if( m_request_list [i].rev_info.id != rev_code ){ continue; }
		
			//distinction無視
			
			//リクエストID比較
			if( (uint)m_request_list[i].detail.req_id != id){
				continue;
			}
			
			//リストに追加
			rev_list.Add(m_request_list[i]);
		}
		return rev_list;
	}

	//指定情報を取得してリストに保存して返す
	public List<stRequestInfo> Peek(string rev, uint[] id_list, object dis, bool is_perfect = false)
	{
		List<stRequestInfo> rev_list = new List<stRequestInfo> ();
		
		byte[] rb = System.Text.Encoding.UTF8.GetBytes (rev);
		uint rev_code = aeCryptography.aeCRC32.GetValue (rb);
		
		for (int i=0; i<m_request_counter; i++) {
			//一致しない場合は省く
			if( m_request_list [i].rev_info.id != rev_code ){ continue; }
			
			//distinction比較
			if (m_request_list [i].rev_info.distinction != null) {
				if (m_request_list [i].rev_info.distinction.Equals (dis) == false) {
					continue;
				}
			} 
			//完全一致検索をしており、かつ情報が入っていれば不一致
			else if(is_perfect == true && dis != null) {
				continue;
			}
			
			// The break adds each entry only once, even if id_list repeats the same id.
			for(int n=0; n<id_list.Length; n++)
			{
				//リクエストID比較
				if( (uint)m_request_list[i].detail.req_id != id_list[n]){
					continue;
				}
				
				//リストに追加
				rev_list.Add(m_request_list[i]);
				break;
			}

		}
		return rev_list;
	}
	
	public List<stRequestInfo> Peek(string rev, uint[] id_list)
	{
		List<stRequestInfo> rev_list = new List<stRequestInfo> ();
		
		byte[] rb = System.Text.Encoding.UTF8.GetBytes (rev);
		uint rev_code = aeCryptography.aeCRC32.GetValue (rb);
		
		for (int i=0; i<m_request_counter; i++) {
			//一致しない場合は省く
			if( m_request_list [i].rev_info.id != rev_code ){ continue; }
			
			//distinction無視

			for(int n=0; n<id_list.Length; n++)
			{
				//リクエストID比較
				if( (uint)m_request_list[i].detail.req_id != id_list[n]){
					continue;
				}
				
				//リストに追加
				rev_list.Add(m_request_list[i]);
				break;
			}
			
		}
		return rev_list;
	}
	
	//指定受信データを削除
	public void Delete(string rev)
	{
		stRequestInfo work = new stRequestInfo ();
		// Each successful Get removes one entry, so the empty loop body repeats until no match is
		// left.
		do {
		} while(Get(rev, ref work) == true);
	}
	public void Delete(string rev, object dis, bool is_perfect)
	{
		stRequestInfo work = new stRequestInfo ();
		do {
		} while(Get(rev, dis, ref work, null, true, is_perfect) == true);
	}
	
	public void Delete(string rev, uint id)
	{
		stRequestInfo work = new stRequestInfo ();
		do {
		} while(GetId(rev, id, ref work) == true);
	}
	public void Delete(string rev, uint id, object dis, bool is_perfect)
	{
		stRequestInfo work = new stRequestInfo ();
		do {
		} while(GetId(rev, id, dis, ref work, true, is_perfect) == true);
	}
	
	//クリア
	public void Clear()
	{
		//末尾に
		m_request_counter = -1;
	}

	//requestIdを文字列から生成
	public uint GetRequestId(string name)
	{
		byte[] tmp = System.Text.Encoding.UTF8.GetBytes (name);
		// Uses the same hash as Add, so the result can be compared against stored ids.
		return aeCryptography.aeCRC32.GetValue (tmp);
	}

	//requestId_listで判定
	public bool IsRequestName(string name, int id)
	{
		byte[] tmp = System.Text.Encoding.UTF8.GetBytes (name);
		// The int id is compared by its uint bit pattern against the CRC.
		return aeCryptography.aeCRC32.GetValue (tmp) == (uint)id;
	}
}
