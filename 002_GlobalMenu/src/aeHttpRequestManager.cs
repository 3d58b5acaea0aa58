/*
 * One shared instance tracks live requests, the Cookie header sent with every request, and the
 * current access and refresh tokens. Requests add themselves through Add, and Execution ticks them
 * and removes finished ones from the front of the queue. CopySustainHeaderFrom rebuilds the Cookie
 * header from each response. SetAuthInfo records the tokens together with the time they arrived,
 * and both validity checks measure against that time.
 */
using UnityEngine;

using aeUnityEngine;
using aeJson;

using System.Collections;
using System.Collections.Generic;


// リクエスト管理クラス
public class aeHttpRequestManager : aeBase
{
	Queue<aeHttpRequestBase>						m_queue;
	Dictionary<string, string>						m_sustain_header;
	
	string											m_auth_access_token;
	string											m_auth_refresh_token;
	int												m_auth_expires_in;
	
	float											m_token_time;
	
	public aeHttpRequestManager()
	{
		m_sustain_header							= new Dictionary<string, string>();
		
		m_auth_access_token							= string.Empty;
		m_auth_refresh_token						= string.Empty;
		m_auth_expires_in							= 0;
	}
	
    // シングルトン化
    static aeHttpRequestManager m_instance = new aeHttpRequestManager();
    public static aeHttpRequestManager GetInstance()
    {
        return m_instance;
    }
	
	/// <summary>
	/// 環境変数 GAME_SERVER_URL (末尾 "/" 付き。例 http://127.0.0.1:8080/) があればそのアドレス、
	/// 無ければ固定のアドレスを返す。
	/// </summary>
	public static string GetGameServerURL()
	{
		string url = System.Environment.GetEnvironmentVariable( "GAME_SERVER_URL" );
		if( ! string.IsNullOrEmpty( url ) )
		{
			return url;
		}
		return "https://api.game-server.example/";
	}
	
	public static string GetCryptianKey()
	{
		return "cryptkeycryptkey";
	}

	public static string GetAuthAccessTokenPath()
	{
		return "accesstoken";
	}
	public static string GetAuthRefreshTokenPath()
	{
		return "refreshtoken";
	}


	public override void Dispose()
	{
		Clear();
	}
	
	public void Add( aeHttpRequestBase request )
	{
		if( m_queue == null )
		{
			m_queue = new Queue<aeHttpRequestBase>();
		}
		
		m_queue.Enqueue( request );
	}
	
	public void Clear()
	{
		if( m_queue != null )
		{
			m_queue.Clear();
			m_queue = null;
		}
	}
	
	public void Execution()
	{
		if( m_queue == null || m_queue.Count <= 0 )
		{
			return;
		}
		
		// Every queued request gets Execution, including finished ones that have not been removed
		// yet.
		foreach( var request in m_queue )
		{
			request.Execution();
		}
		
		// Only finished requests at the head are removed; a single unfinished request keeps any
		// finished ones behind it in the queue until it ends.
		while( m_queue.Count > 0 )
		{
			if( m_queue.Peek().IsEnd() )
			{
				m_queue.Dequeue();
			}
			else
			{
				break;
			}
		}
	}
	
	public void CopySustainHeaderFrom( Dictionary<string, string> headers )
	{
		string new_header			= string.Empty;
		string settor				= string.Empty;
		foreach( var kvp in headers )
		{
			var key					= kvp.Key.ToLower();
			// Header names are compared in lower case, and only Set-Cookie headers contribute.
			if( ! key.Equals("set-cookie") )
			{
				continue;
			}
			
			var cookie_datas		= kvp.Value.Split( new string[]{"; "}, System.StringSplitOptions.None );
			foreach( var data in cookie_datas )
			{
				var data_kvp		= data.Split( new string[]{"="}, System.StringSplitOptions.None );
				if( data_kvp.Length < 2 )
				{
					continue;
				}
				
				// Parts without '=' and the expires, path and domain attributes are dropped,
				// leaving name=value pairs; for example 'sid=abc; path=/' yields 'sid=abc'.
				if( data_kvp[0].Equals("expires") || data_kvp[0].Equals("path") || data_kvp[0].Equals("domain") )
				{
					continue;
				}
				
				new_header				= new_header + settor + data;
				settor					= "; ";
			}
		}
		// The header is replaced on every call, so a response without Set-Cookie leaves the Cookie
		// value empty.
		m_sustain_header.Clear();
		m_sustain_header.Add( "Cookie", new_header );
	}
	public Dictionary<string, string> GetSustainHeader()
	{
		return m_sustain_header;
	}
	
	public void SetAuthInfo( string access_token, string refresh_token, int expires_in )
	{
		m_auth_access_token				= access_token;
		m_auth_refresh_token			= refresh_token;
		m_auth_expires_in				= expires_in;
		
		m_token_time					= aeTime.GetTime();
	}
	
	public string GetAuthAccessToken()
	{
		return m_auth_access_token;
	}

	public bool IsValidAuthAccessToken()
	{
		if( m_auth_access_token.Length <= 0 )
		{
			return false;
		}
		
		var time					= aeTime.GetTime() - m_token_time;
		
		// Valid while the elapsed time, in aeTime.GetTime units, is between zero and 90% of
		// expires_in; with expires_in 3600 that is up to 3240. A negative elapsed time counts as
		// invalid.
		return time >= 0 && time <= ( m_auth_expires_in * 0.9 );
	}

	public string GetAuthRefreshToken()
	{
		return m_auth_refresh_token;
	}

	public bool IsValidAuthRefreshToken()
	{
		if( m_auth_refresh_token.Length <= 0 )
		{
			return false;
		}
		
		var time					= aeTime.GetTime() - m_token_time;
		
		// The refresh token stays valid for twice the access window, 6480 for expires_in 3600, so
		// it can still renew an access token after that token has lapsed.
		return time >= 0 && time <= ( m_auth_expires_in * 0.9 * 2 );
	}

	public int GetAuthExpiresIn()
	{
		return m_auth_expires_in;
	}


}
