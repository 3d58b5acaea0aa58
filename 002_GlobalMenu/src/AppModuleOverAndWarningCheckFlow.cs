/*
 * Runs a series of cap and warning checks chosen by a bit mask, and shows a message box for the
 * first check that trips. Check(info) copies the request into m_checkInfo and walks the eCheck
 * bits in enum order. Each check clears its own bit first, so when a box's button calls OnCheck,
 * the walk restarts and skips the checks already done. When every selected check passes,
 * closeCallBack runs once with null. The Get...Bit methods build the masks for common cases.
 */
using UnityEngine;


public class AppModuleOverAndWarningCheckFlow
{
	public enum eMenuType
	{
		Normal,
		Quest,
	}

	/// <summary>
	/// ベースのbit列に対して追加。追加する場合は、とりあず最後に入れてください。入れる場所はどっかでわかるようにしておいてください。
	/// </summary>
	public enum eCheck
	{
		DiamondOver,
		ExpOver,
		GoldOver,
		FriendPointOver,
		ItemOver,
		DiamondWarning,
		ExpWarning,
		GoldWarning,
		FriendPointWarning,
		ItemWarning,
		Max,
	}

	public delegate void OnCloseCallBack( object data = null );

	/// <summary>
	/// The pending request. checkFlg holds the remaining bits, and the add fields are amounts about
	/// to be granted, used only by the Over checks.
	/// </summary>
	public struct stCheckInfo
	{
		public	eMenuType	m_menuType;
		public int			checkFlg;
		public int			addDiamond;
		public int			addExp;
		public int			addGold;
		public int			addFrindPoint;
		public OnCloseCallBack closeCallBack;

		public void Set( stCheckInfo info )
		{
			m_menuType		= info.m_menuType;
			checkFlg		= info.checkFlg;
			addDiamond		= info.addDiamond;
			addExp			= info.addExp;
			addGold			= info.addGold;
			addFrindPoint	= info.addFrindPoint;
			closeCallBack	= info.closeCallBack;
		}
		public void Clear()
		{
			m_menuType		= eMenuType.Normal;
			// -1 sets every bit. Check overwrites this at once through Set, so it only matters
			// after Release.
			checkFlg		= -1;
			addDiamond		= 0;
			addExp			= 0;
			addGold			= 0;
			addFrindPoint	= 0;
			closeCallBack	= null;
		}
	}

	/// <summary>
	/// Kept between message boxes so OnCheck can resume with the bits that remain.
	/// </summary>
	private stCheckInfo m_checkInfo;

	public AppModuleOverAndWarningCheckFlow()
	{
	}

	public void Release()
	{
		m_checkInfo.Clear();
	}

	public void Check( stCheckInfo info )
	{
		m_checkInfo.Clear();
		m_checkInfo.Set( info );
		Check();
	}

	private void Check()
	{
		for( int i = 0 ; i < (int)eCheck.Max ; ++i )
		{
			// For example, the sell mask 6 has bits 1 and 2, so only ExpOver and GoldOver run.
			if( ( (1<<(i)) & m_checkInfo.checkFlg ) != 0 )
			{
				switch( (eCheck)i )
				{
					// A false result stops the walk here. Resuming depends on the shown box
					// calling OnCheck.
					case eCheck.DiamondOver:	if( !CheckDiamondOver() ){ return; }	break;
					case eCheck.ExpOver:		if( !CheckExpOver() ){ return; }		break;
					case eCheck.GoldOver:		if( !CheckGoldOver() ){ return; }		break;
					case eCheck.FriendPointOver:if( !CheckFriendPointOver() ){ return; }break;
					case eCheck.ItemOver:		if( !CheckItemOver() ){ return; }		break;
					case eCheck.DiamondWarning:	if( !CheckDiamondWarning() ){ return; }	break;
					case eCheck.ExpWarning:		if( !CheckExpWarning() ){ return; }		break;
					case eCheck.GoldWarning:	if( !CheckGoldWarning() ){ return; }	break;
					case eCheck.FriendPointWarning:if( !CheckFriendPointWarning() ){ return; }	break;
					case eCheck.ItemWarning:	if( !CheckItemWarning() ){ return; }	break;

				}
			}
		}

		// Reached only when every selected bit has been processed without a stop.
		if( m_checkInfo.closeCallBack != null ){ m_checkInfo.closeCallBack( null ); }
		return;
	}

	private void OnCheck()
	{
		Check();
	}

	private bool CheckDiamondOver()
	{
		// Each check clears its bit before testing, so a restart through OnCheck does not repeat
		// it.
		m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.DiamondOver );
		// Here reaching the max exactly counts as over, e.g. max 1000 with 990 held plus 10. This
		// box gets no OnCheck button, so this class does not resume the walk or call closeCallBack
		// from here.
		if( AppModuleConstHelper.GetDiamondMax() <= AppApplicationManager.GetUserDataInstance().GetDiamond() + m_checkInfo.addDiamond )
		{
			AppMessageBox.ShowDiamondOver();
			return false;
		}
		return true;
	}

	private bool CheckDiamondWarning()
	{
		// The diamond warning has no test; it only clears its bit and passes.
		m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.DiamondWarning );
		return true;
	}

	private bool CheckExpOver()
	{
		m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.ExpOver );
		if( AppModuleConstHelper.GetPoolExpMax() <= AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() + m_checkInfo.addExp )
		{
			// Clearing ExpWarning keeps a second exp box from appearing after this one when the
			// walk resumes.
			m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.ExpWarning );
			AppMessageBox.ShowExpOver( new AppMessageBox.stButton( OnCheck , AppMessageBox.stButton.eType.Close , false ) );
			return false;
		}
		return true;
	}

	private bool CheckExpWarning()
	{
		m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.ExpWarning );

		{
			eMenuType menu_type = m_checkInfo.m_menuType;
			// The warning looks at pooled exp as it is now and ignores addExp.
			if( AppModuleItemHelper.IsWarningStuckExp() )
			{
				AppMessageBox.ShowExpWarning( new AppMessageBox.stButton( OnCheck , AppMessageBox.stButton.eType.Close , false ) );
				return false;
			}
		}

		return true;
	}

	private bool CheckGoldOver()
	{
		m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.GoldOver );

		if( AppModuleConstHelper.GetGoldMax() <= AppApplicationManager.GetUserDataInstance().GetGold() + m_checkInfo.addGold )
		{
			// Clearing GoldWarning keeps a second gold box from appearing after this one when the
			// walk resumes.
			m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.GoldWarning );
			AppMessageBox.ShowGoldOver( new AppMessageBox.stButton( OnCheck , AppMessageBox.stButton.eType.Close , false ) );
			return false;
		}

		return true;
	}

	private bool CheckGoldWarning()
	{
		m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.GoldWarning );

		{
			eMenuType menu_type = m_checkInfo.m_menuType;
			if( AppModuleItemHelper.IsWarningGold() )
			{
				AppMessageBox.ShowGoldWarning( new AppMessageBox.stButton( OnCheck , AppMessageBox.stButton.eType.Close , false ) );
				return false;
			}
		}

		return true;
	}

	private bool CheckFriendPointOver()
	{
		m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.FriendPointOver );

		if( AppModuleConstHelper.GetFriendPointMax() <= AppApplicationManager.GetUserDataInstance().GetFriendPoint() + m_checkInfo.addFrindPoint )
		{
			// Clearing FriendPointWarning keeps a second friend-point box from appearing after
			// this one when the walk resumes.
			m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.FriendPointWarning );
			AppMessageBox.ShowFriendPointOver( new AppMessageBox.stButton( OnCheck , AppMessageBox.stButton.eType.Close , false ) );
			return false;
		}

		return true;
	}

	private bool CheckFriendPointWarning()
	{
		m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.FriendPointWarning );

		if( AppModuleItemHelper.IsWarningFriendPoint() )
		{
			AppMessageBox.ShowFriendPointWarning( new AppMessageBox.stButton( OnCheck , AppMessageBox.stButton.eType.Close , false ) );
			return false;
		}

		return true;
	}

	private bool CheckItemOver()
	{
		m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.ItemOver );
		// Ignores the pending amounts and trips if any held stack is already at the item max.
		if( AppModuleItemHelper.IsMaxItem() )
		{
			m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.ItemWarning );
			// Message 5301 is filled with the item max, and its OK button resumes the walk.
			AppMessageBox.ShowOK(  string.Empty , string.Format( AppLocalize.GetInstance().GetMsg( 5301 ), AppModuleConstHelper.GetItemMax() ),  new AppMessageBox.stButton( OnCheck , AppMessageBox.stButton.eType.OK , false ) , new AppMessageBox.stBoxState( "ScaleStart" , true ) );
			return false;
		}
		return true;
	}

	private bool CheckItemWarning()
	{
		m_checkInfo.checkFlg &= ~( 1 << (int)eCheck.ItemWarning );
		if( AppModuleItemHelper.IsWarningItem() )
		{
			AppMessageBox.ShowOK(  string.Empty , string.Format( AppLocalize.GetInstance().GetMsg( 5300 ), AppModuleConstHelper.GetItemMax() ),  new AppMessageBox.stButton( OnCheck , AppMessageBox.stButton.eType.OK , false ) , new AppMessageBox.stBoxState( "ScaleStart" , true ) );
			return false;
		}
		return true;
	}

    /// <summary>
    /// 売却の場合に必要なチェックをビット化する。
	/// </summary>
	public int GetCheckSellBit()
	{
		// The result is bits 1 and 2, which gives 6.
		int check_flg = 0;
		check_flg |= ( 1 << (int)eCheck.ExpOver );
		check_flg |= ( 1 << (int)eCheck.GoldOver );
		return check_flg;
	}

    /// <summary>
    /// 超過の場合に必要なチェックをビット化する。
	/// </summary>
	public int GetCheckOverBit()
	{
		int check_flg = 0;

		// Bits 0 to 4, which gives 31.
		check_flg |= ( 1 << (int)eCheck.DiamondOver );
		check_flg |= ( 1 << (int)eCheck.ExpOver );
		check_flg |= ( 1 << (int)eCheck.GoldOver );
		check_flg |= ( 1 << (int)eCheck.FriendPointOver );
		check_flg |= ( 1 << (int)eCheck.ItemOver );

		return check_flg;
	}
    /// <summary>
    /// 警告の場合に必要なチェックをビット化する。
	/// </summary>
	public int GetCheckWarningBit()
	{
		int check_flg = 0;

		// Bits 5 to 9, which gives 992.
		check_flg |= ( 1 << (int)eCheck.DiamondWarning );
		check_flg |= ( 1 << (int)eCheck.ExpWarning );
		check_flg |= ( 1 << (int)eCheck.GoldWarning );
		check_flg |= ( 1 << (int)eCheck.FriendPointWarning );
		check_flg |= ( 1 << (int)eCheck.ItemWarning );
		return check_flg;
	}

    /// <summary>
    /// PVPの場合に必要なチェックをビット化する。
	/// </summary>
	public int GetCheckPvpBit()
	{
		int check_flg = 0;

		// Bits 0, 2 and 7, which gives 133. They run as DiamondOver, GoldOver and then
		// GoldWarning.
		check_flg |= ( 1 << (int)eCheck.DiamondOver );
		check_flg |= ( 1 << (int)eCheck.GoldWarning );
		check_flg |= ( 1 << (int)eCheck.GoldOver );
		return check_flg;
	}

    /// <summary>
    /// 全てのチェックをビット化する。
	/// </summary>
	public int GetCheckAllBit()
	{
		int check_flg = 0;

		// i & 31 keeps the shift inside int range. With Max at 10 the mask is 1023.
		for( int i = 0 ; i < (int)eCheck.Max ; ++i )	{ check_flg |= ( 1 << ( i & 31 ) );	}

		return check_flg;
	}
}
