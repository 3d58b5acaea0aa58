/*
 * Base for a game server request. Create registers the request with the shared manager, builds the
 * full URL, copies the fields as strings and starts the Request coroutine. Request posts the
 * fields as one serialized JSON param, retries failed transfers and hands the body to Parse. Parse
 * passes the result to the response object through SuccessHandle or ErrorHandle. The state goes
 * from Init to Run and ends at Done or Error, which the manager detects through IsEnd.
 */
using UnityEngine;

using aeJson;

using System.Collections;
using System.Collections.Generic;

using System.Text;

// リクエスト管理クラス
public class aeHttpRequestBase : aeBase
{
	protected enum eState
	{
		Init,
		Run,
		Error,
		Done
	}
	
	/// <summary>
	/// Number of retries after the first attempt, so at most four transfers are made per request.
	/// </summary>
	protected const int RETRY_COUNT = 3;
	
	protected	eState							m_state;
	protected	WWWForm							m_form;
	protected	Dictionary<string, string>		m_copied_fields;
	
	protected	string							m_url;
	protected	string							m_method;
	protected	int								m_retry_count;
	
	protected	float							m_progress;
	
	protected	aeHttpResponseBase				m_response;
	
	protected	string							m_error;
	
	public aeHttpRequestBase()
	{
		m_state									= eState.Init;
		m_retry_count							= 0;
	}
	
	// 破棄
	public override void Dispose()
	{
		if( m_copied_fields != null )
		{
			m_copied_fields.Clear();
		}
		
		base.Dispose();
	}
	
	public virtual void Create( aeHttpResponseBase response, string url, Dictionary<string, object> fields )
	{
		aeHttpRequestManager.GetInstance().Add(this);
		
		m_state									= eState.Init;
		// url is a path relative to the game server address.
		m_url									= aeHttpRequestManager.GetGameServerURL() + url;
		m_response								= response;
		if( fields != null )
		{
			m_copied_fields							= new Dictionary<string, string>();
			
			foreach( var kvp in fields )
			{
				// Values are stored as ToString text, so each value must be non-null. A null
				// fields argument leaves m_copied_fields unset, and an empty param object is sent.
				m_copied_fields.Add( kvp.Key, kvp.Value.ToString() );
			}
		}
		
		m_state									= eState.Run;
		
		aeCoroutine.Execution( Request() );
	}

	/// <summary>
	/// Hook applied to the serialized JSON before it is posted; this version returns it unchanged.
	/// </summary>
	protected virtual string GetRequestData( string val )
	{
		return val;
	}
	protected virtual IEnumerator Request()
	{
		#region ゲームサーバ情報通信	
		m_retry_count					= 0;
		while( true )
		{
			// The form and JSON are rebuilt on every attempt, so a retry resends the same fields.
			m_form							= new WWWForm();
			
			var data						= aeJsonData.NewObjectJsonData();
			if( m_copied_fields != null )
			{
				foreach( var kvp in m_copied_fields )
				{
					data[kvp.Key]				= kvp.Value;
				}
			}
			
			m_form.AddField("param", GetRequestData( data.Serialize() ) );
			
			
			using (WWW www = new WWW (m_url, m_form.data, aeHttpRequestManager.GetInstance().GetSustainHeader()))
			{
				while( ! www.isDone )
				{
					m_progress					= www.progress;
					yield return 0;
				}
				if( www.error != null && www.error != string.Empty ){
	 	  		        if( m_retry_count < RETRY_COUNT){
	                        m_retry_count ++;
				       }else{
							m_error				= aeHttpResult.eCode.E9999.ToString();
							ErrorHandle();
							break;
						}
				}else{
					aeHttpRequestManager.GetInstance().CopySustainHeaderFrom( www.responseHeaders );
					// データのパース
					Parse( www.bytes );
					break;
				}
			}
		}
		#endregion
	}
	
	public virtual void Execution()
	{
	}
	
	protected virtual bool Parse( byte[] bytes )
	{
		var error					= false;
		var ajd						= aeJsonMapper.UnSerialize( Encoding.UTF8.GetString( bytes ), ref error );
		var result_code				= error ? aeHttpResult.eCode.P0000.ToString() :
			( ajd.IsExistProperty("result_code") ? (string)ajd["result_code"] : aeHttpResult.eCode.E9999.ToString() );
		// Only a body that parses, has result_code S0000 and has a result property counts as
		// success; anything else goes to ErrorHandle.
		if( error || ( ! ajd.IsExistProperty("result_code") ) || ( (string)ajd["result_code"] != aeHttpResult.eCode.S0000.ToString() ) || ( ! ajd.IsExistProperty("result") ) )
		{
			m_error					= result_code;
			ErrorHandle();
			return false;
		}
		
		SuccessHandle( ajd["result"] );
		return true;
	}
	
	protected virtual void SuccessHandle( aeJsonData data )
	{
		m_response.OnSuccess( data );
		
		m_state						= eState.Done;
	}
	
	protected virtual void ErrorHandle()
	{
		m_response.OnError( m_error );
		
		m_state						= eState.Error;
	}
	
	
	public virtual bool IsEnd()
	{
		return m_state == eState.Done || m_state == eState.Error;
	}
	
	public virtual bool IsError()
	{
		return m_state == eState.Error;
	}
	
	public virtual float GetProgress()
	{
		return m_progress;
	}
	
}
