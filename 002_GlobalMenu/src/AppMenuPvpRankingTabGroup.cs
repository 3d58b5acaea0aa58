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
/// アプリメニューpvpランキングタブグループ.
/// </summary>
public class AppMenuPvpRankingTabGroup : AppModuleTabGroup
{
// Public　Variables ---------------------------------------------
// Public　Functions ---------------------------------------------
	/// <summary>
	/// ボタンイベント初期化.
	/// </summary>
	public void InitializeButtonEvent()
	{
		// ボタンイベント削除.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.PvpRankingTab )  == true )
		{
			// The old group is deleted before a new one is created, so that repeated
			// initialization leaves one group.
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.PvpRankingTab );
		}

		// グループ作成.
		AppButtonEventManager.Instance().CreateGroup(
				(int)AppBtnEventGpPri.ePri.PvpRankingTab,
				TabButtonEvent,
				null,
				0.6f );

		// ボタン登録.
		for( int i = 0 ; i < TAB_GROUP.Length ; i++ )
		{
			AppButtonEventManager.Instance().RegistButton(
					(int)AppBtnEventGpPri.ePri.PvpRankingTab,
					i,
					TAB_GROUP[i].gameObject );
		}
	}
	
	/// <summary>
	/// ボタンイベント削除.
	/// </summary>
	public	void	DeleteButtonEvent()
	{
		// ボタンイベント削除.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.PvpRankingTab )  == true )
		{
			// This only removes the sub group; the main MENU_P_SELECT group belongs to the ranking
			// component.
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.PvpRankingTab );
		}
	}

	public override void Initialize(stSettingInfo info)
	{
		base.Initialize(info);
	}
}
