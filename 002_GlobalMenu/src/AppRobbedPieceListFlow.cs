/*
 * Fetches the list of robbed pieces through one shared flow instance and keeps the last request so
 * its results can be read later. Instance creates the flow lazily and Delete releases it and
 * clears it. Each Request disposes the previous request before sending a new one. Until a request
 * exists, the query methods return null or false, or do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using GlobalMenu;


public class AppRobbedPieceListFlow : AppMenuReqHttpSeqFlowBase
{
	private static AppRobbedPieceListFlow m_instance = null;
	private AppRobbedPieceListRequest m_request = null;

	public AppRobbedPieceListFlow()
	{
	}

	public static AppRobbedPieceListFlow Instance()
	{
		if ( m_instance == null )
		{
			m_instance = new AppRobbedPieceListFlow();
		}

		return m_instance;
	}

	public static void Delete()
	{
		if ( m_instance != null )
		{
			m_instance.Release();

			m_instance = null;
		}
	}

	/// <summary>
	/// The held request is disposed after the base release, so its results can no longer be read.
	/// </summary>
	public override void Release()
	{
		base.Release();

		if ( m_request != null )
		{
			m_request.Dispose();
			m_request = null;
		}
	}

	public bool Request( AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr )
	{
		onSuccess = onSucc;
		onError = onErr;

		if ( m_request != null )
		{
			m_request.Dispose();
			m_request = null;
		}

		m_request = new AppRobbedPieceListRequest();

		Request( m_request, AppHttpSequencer.eSequenceType.Default, true, true );

		return true;
	}

	/// <summary>
	/// Every error code the base class leaves open goes to the invalid-error window.
	/// </summary>
	protected override bool ErrorWork( AppMenuReqHttpSequencer.sReqInfo info )
	{
		if( base.ErrorWork(info) )
		{
			return true;
		}

		string errCode = info.httpInfo.httpSeq.GetErrCode();

		ShowErrInvalidWin( OnEndErrWinInvalid, errCode );

		return true;
	}

	/// <summary>
	/// Reads from the last request's result; returns null when Request has not been called since
	/// creation or since Release.
	/// </summary>
	public List<AppRobbedPieceListRequest.ResultPieceBattle> GetRobbedPieceList()
	{
		if ( m_request == null )
		{
			return null;
		}

		return m_request.GetResult().GetPieceBattleList();
	}

	public bool IsRobbed()
	{
		if ( m_request == null )
		{
			return false;
		}

		return m_request.IsRobbed();
	}

	public void RobbedCheckDone()
	{
		if ( m_request == null )
		{
			return;
		}

		m_request.RobbedCheckDone();
	}

}
