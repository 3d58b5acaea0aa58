/*
 * Adds an authentication step before the base request: first it makes sure the shared manager
 * holds a usable access token. It gets one either from device identifiers or from the stored
 * refresh token, and stores the returned tokens through SetAuthInfo. The main call then posts the
 * same param field as the base class plus the access token. Each phase retries failed transfers,
 * and a failure in the token phase skips the main call. SetUseAuth(false) skips both the token
 * phase and the access_token field.
 */
using UnityEngine;

using aeUnityEngine;
using aeJson;

using System.Collections;
using System.Collections.Generic;

using System.Text;

// リクエスト管理クラス
public class aeHttpRequestAuthBase : aeHttpRequestBase
{
	protected 	WWWForm		m_form_for_token;
	protected 	bool		m_use_auth;
	
	public aeHttpRequestAuthBase() : base()
	{
		// Authentication is on by default; SetUseAuth changes it only for requests whose Request
		// has not yet read the flag.
		m_use_auth								= true;
	}
	
	// 破棄
	public override void Dispose()
	{
		base.Dispose();
	}
	
	public virtual void SetUseAuth( bool useAuth )
	{
		m_use_auth = useAuth;
	}
	public virtual bool GetUseAuth()
	{
		return m_use_auth;
	}
	
	protected override IEnumerator Request()
	{
		bool error_request = false;

		#region 認証用通信
		if ( (m_use_auth) && (! aeHttpRequestManager.GetInstance().IsValidAuthAccessToken()) )
		{
			m_retry_count	= 0;
			while( true )
			{
				m_form_for_token				= new WWWForm();
			
				var url_for_token = "";
				
				// If no refresh token is still inside its window, a new token is requested with
				// the device identifiers; otherwise the refresh token alone is posted to the
				// refresh path.
				if( ! aeHttpRequestManager.GetInstance().IsValidAuthRefreshToken() )
				{
					url_for_token = aeHttpRequestManager.GetGameServerURL() + aeHttpRequestManager.GetAuthAccessTokenPath();
					
					var device = new aeDevice();
					
					var data				= aeJsonData.NewObjectJsonData();
					data["uiid"]			= device.GetUiid();
					data["iccid"]			= device.GetIccid();
					data["imsi"]			= device.GetImsi();
					data["android_id"]		= device.GetAndroidId();
					data["mac_address"]		= device.GetMacAddress();
					
					
					m_form_for_token.AddField("param", GetRequestData( data.Serialize() ) );
				}
				else
				{
					url_for_token = aeHttpRequestManager.GetGameServerURL() + aeHttpRequestManager.GetAuthRefreshTokenPath();
					
					m_form_for_token.AddField("refresh_token", aeHttpRequestManager.GetInstance().GetAuthRefreshToken() );
				}

				using (WWW www = new WWW (url_for_token, m_form_for_token.data, aeHttpRequestManager.GetInstance().GetSustainHeader()))
				{
					while( ! www.isDone )
					{
						yield return 0;
					}
					// A transfer error uses up one retry; with RETRY_COUNT at 3 the token request
					// is sent at most four times before E9999 is reported.
					if( www.error != null && www.error != string.Empty ){
		 	  		        if( m_retry_count < RETRY_COUNT){
		                        m_retry_count ++;
					       }else{
								m_error		= aeHttpResult.eCode.E9999.ToString();
								ErrorHandle();
								error_request	= true;
								break;
							}
					}else{
						// Cookies from the response are stored before parsing, so they are kept
						// even if the token body is rejected.
						aeHttpRequestManager.GetInstance().CopySustainHeaderFrom( www.responseHeaders );
						// データのパース
						if( ! ParseAccessToken( www.bytes ) )
						{
							// ParseAccessToken has already reported the error, so setting the flag
							// only stops the main request from being sent.
							error_request	= true;
						}
						break;
					}
				}
			}
		}
		#endregion
		
		if( ! error_request )
		{
			m_retry_count					= 0;
			while( true )
			{
				m_form							= new WWWForm();
				
				var data						= aeJsonData.NewObjectJsonData();
				if( m_copied_fields != null )
				{
					foreach( var kvp in m_copied_fields )
					{
						data[kvp.Key]				= kvp.Value;
					}
				}
				m_form.AddField("param", GetRequestData(data.Serialize()) );
				if( m_use_auth )
				{
					// The token read here is either the one just stored by ParseAccessToken or the
					// one found still valid at the start.
					m_form.AddField("access_token", aeHttpRequestManager.GetInstance().GetAuthAccessToken() );
				}
				
				using (WWW www = new WWW (m_url, m_form.data, aeHttpRequestManager.GetInstance().GetSustainHeader()))
				{
					while( ! www.isDone )
					{
						m_progress = www.progress;
						yield return 0;
					}
					if( www.error != null && www.error != string.Empty ){
		 	  		        if( m_retry_count < RETRY_COUNT){
		                        m_retry_count ++;
					       }else{
								m_error			= aeHttpResult.eCode.E9999.ToString();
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
		}
	}
	protected virtual bool ParseAccessToken( byte[] bytes )
	{
		var error					= false;
		var ajd						= aeJsonMapper.UnSerialize( Encoding.UTF8.GetString( bytes ), ref error );
		// Code used for the error report: P0000 when the body is not valid JSON, the server's
		// result_code when one is present, otherwise E9999.
		var result_code				= error ? aeHttpResult.eCode.P0000.ToString() :
			( ajd.IsExistProperty("result_code") ? (string)ajd["result_code"] : aeHttpResult.eCode.E9999.ToString() );
		if( error || ( ! ajd.IsExistProperty("result_code") ) || ( (string)ajd["result_code"] != aeHttpResult.eCode.S0000.ToString() ) || ( ! ajd.IsExistProperty("result") ) )
		{
			m_error					= result_code;
			ErrorHandle();
			return false;
		}
		
		var data					= ajd["result"];
		
		var access_token			= (string)data["access_token"];
		var refresh_token			= (string)data["refresh_token"];
		var expires_in_key			= (string)data["expires_in"];
		// Falls back to 3600 when expires_in is missing or is not integer text, since int.TryParse
		// returns false for null or non-numeric strings.
		var expires_in				= 3600;
		int outValue				= 0; 
		if( int.TryParse( expires_in_key, out outValue ) )
		{
			expires_in				= outValue;
		}
		aeHttpRequestManager.GetInstance().SetAuthInfo( access_token, refresh_token, expires_in );
		
		return true;
	}
}
