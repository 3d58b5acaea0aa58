/*
 * Displays one opponent row in the PvP enemy list. InitItem keeps a copy of the row's unit display
 * info, and Redraw fills in the name, face icon, level, total attack, add count and win point. The
 * list interface registers and deletes this row's two buttons using a group priority and a base
 * priority supplied by the table.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 対戦相手指定アイテム
/// </summary>
public class AppMenuPvpEnemyListItemComponent : aeMonoBehaviourBase
{
	public enum eButtonID
	{
		Icon,
		Panel,

		Max
	}
	
	[SerializeField]
	aeNGUISpriteExtend		m_panelSpCom;

	[SerializeField]
	aeNGUILabelExtend		m_nameLabelCom;
	[SerializeField]
	AppMenuUnitFaceIcon		m_faceIconCom;
	[SerializeField]
	GameObject				m_faceIconObj;

	[SerializeField]
	AppMenuNumberSpriteComponent	m_atkNumCom;
	[SerializeField]
	AppMenuNumberSpriteComponent	m_addNumCom;

	[SerializeField]
	AppMenuNumberSpriteComponent	m_levelCom;

	[SerializeField]
	AppMenuNumberSpriteComponent	m_winPointNumCom;

	//------------------------------------------------------
	AppStateInfo.stUnitDispInfo m_unitInfo;

	/// <summary>
	/// TableViewに出ている自分を初期化
	/// </summary>
	/// <param name="info">Info.</param>
	public void InitItem( AppStateInfo.stUnitDispInfo info )
	{
		m_unitInfo.Set( info );

		Redraw();
	}

	/// <summary>
	/// Steps run in order and stop at the first one that fails, so the later fields keep their old
	/// values. InitItem ignores the result.
	/// </summary>
	public bool Redraw()
	{
		if( InitName() == false ){
		}
		else if( InitFaceIcon() == false ){
		}
		else if( InitLevel() == false ){
		}
		else if( InitAtackNum() == false ){
		}
		else if( InitAddNum() == false ){
		}
		else if( InitWinPointNum() == false ){
		}
		else{
			return true;
		}

		aeDebug.Warning("対戦相手パネル初期化失敗" );
		return false;
	}

	bool InitName()
	{
		if( m_nameLabelCom == null ){
			return false;
		}

		m_nameLabelCom.text = m_unitInfo.unitInfo.playerData.GetPlayerName();

		return true;
	}

	bool InitFaceIcon()
	{
		if( m_faceIconCom == null ){
			return false;
		}
		AppMenuUnitFaceIcon.sSettingInfo info = new AppMenuUnitFaceIcon.sSettingInfo();
		info.unitInfo.Set( m_unitInfo.unitInfo );
		// The cast gives null when the asset data is not a GameObject.
		info.iconObj	= m_unitInfo.assetInfo.data as GameObject;

		return m_faceIconCom.InitItem( info );
	}

	bool InitLevel()
	{
		if( m_levelCom == null ){
			return false;
		}
		if( m_unitInfo.unitInfo.unitData == null ){
			return false;
		}

		m_levelCom.CreateSprite( m_unitInfo.unitInfo.unitData.GetLevel() );

		return true;
	}

	bool InitAtackNum()
	{
		if( m_atkNumCom == null ){
			return false;
		}
		if( m_unitInfo.unitInfo.playerData == null ){
			return false;
		}

		// The attack shown is the sum over every unit set in the player's current deck. For
		// example, attacks of 100, 200 and 300 display 600.
		AppDeckUserData deck_data = m_unitInfo.unitInfo.playerData.GetCurDeck();

		List<AppSetUnitUserData> list = deck_data.GetSetUnitList();
		if( list == null ){
			return false;
		}

		int atk = 0;
		for( int i=0; i<list.Count; i++ ){
			atk += list[i].GetRefUnit().GetAtk();
		}

		// A total of zero or below hides the number instead of showing 0.
		if( atk <= 0 ){	// 表示なし
			m_atkNumCom.gameObject.SetActive( false );
		}else{
			m_atkNumCom.CreateSprite( atk );
			m_atkNumCom.gameObject.SetActive( true );
		}

		return true;
	}

	bool InitAddNum()
	{
		if( m_addNumCom == null ){
			return false;
		}
		if( m_unitInfo.unitInfo.unitData == null ){
			return false;
		}

		int add_num = m_unitInfo.unitInfo.unitData.GetAddNum();
		// Only a positive count is shown; zero or below hides the sprite.
		if( add_num > 0 ){
			m_addNumCom.CreateSprite( add_num );
			m_addNumCom.gameObject.SetActive( true );
		}else{
			m_addNumCom.gameObject.SetActive( false );
		}

		return true;
	}

	// 勝利ポイントはデッキに依存した値
	bool InitWinPointNum()
	{
		if( m_winPointNumCom == null ){
			return false;
		}
		if( m_unitInfo.unitInfo.playerData == null ){
			return false;
		}

		int[] win_pt = m_unitInfo.unitInfo.playerData.GetWinPoint();
		if( win_pt != null &&
			win_pt.Length > AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum )
		{
			m_winPointNumCom.CreateSprite( win_pt[AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum] );
		}
		else{
			m_winPointNumCom.CreateSprite( 0 );
		}

		return true;
	}

	public void RegistButtonEvent( int gpPri, int pri )
	{
		// Nothing is registered unless both the face icon component and the panel sprite are
		// assigned.
		if( m_faceIconCom == null ||
			m_panelSpCom  == null ){
			return;
		}

		AppButtonEventManager.Instance().RegistButton( gpPri,
														pri,
														m_faceIconObj	);

		// eButtonID.Panel is 1, so the panel takes the priority right after the icon, matching the
		// spacing of 2 per row.
		AppButtonEventManager.Instance().RegistButton( gpPri,
														pri + (int)eButtonID.Panel,
														m_panelSpCom.gameObject	);

	}
	public void DeleteButtonEvent( int gpPri )
	{
		if( m_faceIconCom == null ||
			m_panelSpCom  == null ){
			return;
		}
			
		AppButtonEventManager.Instance().DeleteButton( gpPri,
														m_faceIconObj
														);

		AppButtonEventManager.Instance().DeleteButton( gpPri,
														m_panelSpCom.gameObject
														);
	}

	public Vector2 GetPanelSize()
	{
		// A zero result leaves the list interface treating the size as unmeasured.
		if( m_panelSpCom == null ){
			return Vector2.zero;
		}
		return new Vector2( (float)m_panelSpCom.width, (float)m_panelSpCom.height );
	}

	public AppStateInfo.stUnitDispInfo GetUnitInfo()
	{
		return m_unitInfo;
	}
};
