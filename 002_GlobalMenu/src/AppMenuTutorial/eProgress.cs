/*
 * Numbers four progress steps 0 to 3, None being 0.
 */
using LocalizeConstant = AppLocalizeConst;
using UnityEngine;


namespace AppMenuTutorial
{
	public enum eProgress {
		None,
		RequestGasha,
		SelectLeader,
		Gasha,
	};
}
