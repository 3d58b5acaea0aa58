/*
 * Runs the character detail room. On fade-in it loads the detail prefab from the shared cache,
 * shows the global menu and queues an InitFirst request for the detail component. The component's
 * callbacks then move the status from WaitStandby to Action. Fade-in ends once Initialize has
 * queued the detail data taken from the shared unit state. Fade-out ends once Release has dropped
 * the component and deleted the prefab.
 */
using UnityEngine;
using System;


public class AppRoomCharacterDetail : AppRoomBaseExtend
{
	public const string REQUEST_NAME	= "AppRoomCharacterDetail";

	private enum eStatusID : int {
		Invalid = 0,
		WaitStandby,
		WaitInitialize,
		Action,
		EndMenu
	}

	/// <summary>
	/// Set only after the detail data is queued. IsFadeInEnd returns this flag, so the fade-in
	/// waits on it.
	/// </summary>
	private bool m_isInitialized = false;
	private GameObject m_characterDetailObj = null;
	private AppMenuCharacterDetailComponent	m_characterDetailCom = null;

	public AppRoomCharacterDetail() : base() {
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	public override void Execution()
	{
		base.Execution();
	}

	private void Release()
	{
		m_isInitialized = false;
		SetRno((int)eStatusID.Invalid, 0, 0);

		
		if (m_characterDetailCom != null) {
			m_characterDetailCom.Release();
			m_characterDetailCom = null;
		}
		if (m_characterDetailObj != null) {
			AppShareCacheObject.Instance().DeleteObject(m_characterDetailObj);
			m_characterDetailObj = null;
		}
	}

	private void InitFirst()
	{
		// InitFirst only runs from Invalid or EndMenu, so a repeated fade-in start does not load the prefab
		// or register requests twice.
		if (m_rno0 != (int)eStatusID.Invalid && m_rno0 != (int)eStatusID.EndMenu) {
			return;
		}

		aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMQuestSel, 0.1f);

		// When no prefab comes back, the status stays unchanged and nothing is queued, so
		// Initialize is never reached.
		m_characterDetailObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");
		if(m_characterDetailObj == null) {
			return;
		}
		
		m_characterDetailCom = m_characterDetailObj.GetComponent<AppMenuCharacterDetailComponent>();
		m_characterDetailCom.SetDefault();
		m_characterDetailObj.SetActive(true);

		// スタックに当画面がある場合は取り除く
		AppMenuBackProgress.stProgInfo progInfo = AppMenuBackProgress.Instance().Peek();
		// This stops going back from here from returning to this same room.
		if (progInfo.connector.GetToRoomId() == AppRoomManager.ROOM_ID_CHARACTER_DETAIL) {
			AppMenuBackProgress.Instance().Pop();
		}

		InitGlobalMenu();

		AppMenuCharacterDetailComponent.sSettingInfo	settingInfo = new AppMenuCharacterDetailComponent.sSettingInfo();
		settingInfo.standbyPrg = OnStandbyFunction;
		settingInfo.initializedPrg = OnInitializedFunction;
		settingInfo.backEndPrg = OnSelBackEndFunction;
		settingInfo.endPrg = OnSelEndFunction;
		// Through these callbacks the component drives the room. Standby leads to Initialize,
		// initialized sets Action, and back end changes room.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.InitFirst, settingInfo);
		
		SetRno((int)eStatusID.WaitStandby, 0, 0);
	}

	private void Initialize()
	{
		AppStateInfo.stUnitInfo	info = AppStateInfo.Instance().m_unitInfo;
		// Without both player and unit data nothing is queued and m_isInitialized stays false, so
		// the fade-in does not end.
		if(info.playerData == null) {
			return;
		}
		if(info.unitData == null) {
			return;
		}

		AppMenuCharacterDetailComponent.sDetailInfo	charaDetailInfo = new AppMenuCharacterDetailComponent.sDetailInfo();
		charaDetailInfo.unitDetailInfo.unitInfo = AppStateInfo.Instance().m_unitInfo;
		charaDetailInfo.unitDetailInfo.abilityList = AppStateInfo.Instance().m_unitInfo.playerData.GetIndepAbilityList();

		charaDetailInfo.mode = AppMenuCharacterDetailComponent.eMode.Gasha;

		m_isInitialized = true;
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.Initialize, charaDetailInfo);
	}

	private void InitGlobalMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);
	}

	private void OnStandbyFunction(object obj)
	{
		// Standby calls count only right after InitFirst. The flag check keeps the detail data
		// from being queued twice.
		if(m_rno0 != (int)eStatusID.WaitStandby) {
			return;
		}
		if(false == m_isInitialized) {
			Initialize();
		}
	}
	
	private void OnInitializedFunction(object obj)
	{
		SetRno((int)eStatusID.Action, 0, 0);
	}

	private void OnSelBackEndFunction(object obj)
	{
		// スタックの必要情報を取得しておく (エラー発生時はスタック情報が取得出来なくなるため)
		AppMenuBackProgress.stProgInfo progInfo = AppMenuBackProgress.Instance().Peek();

		// 該当画面を戻る
		aeRoomManager.GetInstance().ChangeRoom(progInfo.connector.GetConnectorId());
	}
	
	private void OnSelEndFunction(object obj)
	{
	}
	
	public override void OnFadeInStart(aeRoomConnector con, bool reverse)
	{
		InitFirst();
	}
	
	public override void OnFadeInExec(aeRoomConnector con, bool reverse)
	{
	}
	
	public override bool IsFadeInEnd()
	{
		return m_isInitialized;
	}
	
	public override void OnFadeOutStart(aeRoomConnector con, bool reverse)
	{
		Release();
		// Release leaves the status at Invalid, and it is then set to EndMenu. Either value lets a
		// later fade-in pass InitFirst's guard.
		SetRno((int)eStatusID.EndMenu, 0, 0);
		base.OnFadeOutStart(con, reverse);
	}
	
	public override void OnFadeOutExec(aeRoomConnector con, bool reverse)
	{
		base.OnFadeOutExec(con, reverse);
	}

	public override bool IsFadeOutEnd()
	{
		// Turns true as soon as OnFadeOutStart runs Release.
		return (m_characterDetailCom == null);
	}
}
