using UnityEngine;

/*
	public - Public variable.
	private - Private variable.
	protected - Protected variable.

	Plus "m_" beginning variable name when instance variable.
	Plus "s_" beginning variable name when static variable.
	Plus "c_" beginning variable name when constant .
	Plus "l_" beginning variable name when local variable. ( a method's variable )
	Plus "p_" beginning variable name when parameter variable.
	Plus "t_" beginning variable name when temporary variable.
	
	In case of multiword variable name use big character.
	ex) int m_nPlayerCount;
	
	public - Public function
	private - Private function
	protected - Protected function
*/

/// <summary>
/// AppMenuReqPieceListFlow.
/// </summary>
public class AppMenuReqPieceListFlow : AppMenuReqHttpSeqFlowBase
{
// Public　Variables ---------------------------------
// Public　Functions ---------------------------------
	/// <summary>
	/// リクエスト.
	/// </summary>
	public	bool	Request( AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr )
	{
		this.onSuccess	= onSucc;
		this.onError	= onErr;
		
		// ピースリストリクエストを作成して送信.
		AppPieceListRequest	l_request = new AppPieceListRequest();
		// The piece list request is built and sent here; the outcome is reported through onSuccess
		// or onError, which are stored above.
		this.Request( l_request, AppHttpSequencer.eSequenceType.Default, true, true );
		return true;
	}
	
// OverRide Functions -----------------------------
	/// <summary>
	/// エラー対応.
	/// </summary>
	protected override bool	ErrorWork( AppMenuReqHttpSequencer.sReqInfo info )
	{
		// The base class handles the errors it knows; any other error code opens the invalid error
		// window.
		if( base.ErrorWork( info ) ){ return true; }
		
		string l_errCode = info.httpInfo.httpSeq.GetErrCode();
		ShowErrInvalidWin( this.OnEndErrWinInvalid, l_errCode );
		// Always returns true, which reports every error as handled.
		return true;
	}
}
