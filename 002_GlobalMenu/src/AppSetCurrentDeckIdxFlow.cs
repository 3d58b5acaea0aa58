/*
 * Sends the chosen deck index to the server as the current deck, after storing the caller's
 * success and error callbacks. Every error the base class leaves open goes to the invalid-error
 * window.
 */
using UnityEngine;
using GlobalMenu;


public class AppSetCurrentDeckIdxFlow : AppMenuReqHttpSeqFlowBase
{
	public AppSetCurrentDeckIdxFlow()
	{
	}

	public bool Request ( int index,
						  AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc,
						  AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr )
	{
		onSuccess = onSucc;
		onError = onErr;

		AppSetCurrentDeckIdxRequest changeReq = new AppSetCurrentDeckIdxRequest();

		changeReq.SetCurDeckIdx( index );

		Request( changeReq, AppHttpSequencer.eSequenceType.Default, true, true );

		return true;
	}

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
}
