/*
 * Runs the quest selection room. When fade-in starts, it loads the quest menu prefab from the
 * shared cache, takes its first AppMenuQuestComponent and shows the global menu. It then sets the
 * quest background and posts an initialize request to that component through AppRequestInfo. A
 * pending "AppRoomQuest" request with ID 0 turns this into a restore from quest master data, and
 * one with ID 1 can override the chapter type. Fade-in finishes once the component reports it is
 * initialized. Fade-out start releases the menu, and fade-out finishes when the object reference
 * is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppRoomQuest : AppRoomBaseExtend
{
	public const string REQUEST_NAME = "AppRoomQuest";
	public enum eRequestID
	{
		Restore = 0,
		InitQuestType,
	}
	public struct stQuestInfo
	{
		/// <summary>
		/// In a Restore request, rno1 is the quest master ID and rno2 picks the restore flag; in an
		/// InitQuestType request, rno1 is the chapter type.
		/// </summary>
		public int rno1;
		public int rno2;
	}
	private bool m_initialized;
	private GameObject m_object;
	private AppMenuQuestComponent m_component;
	
	public AppRoomQuest()
	{
		this.m_initialized = false;
		// Quest selection music starts when the room is constructed, before the menu exists.
		aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMQuestSel, 0.33f);
	}
	
	public override void Dispose()
	{
		this.Release();
		base.Dispose();
	}
	public override void Execution()
	{
		base.Execution();
		if (!this.m_initialized)
		{
			return;
		}
	}
	
	private void Release()
	{
		if (this.m_component != null)
		{
			this.m_component.Dispose();
		}
		// Clearing the fields afterwards makes IsFadeOutEnd return true and lets Initialize run
		// again later.
		AppShareCacheObject.Instance().DeleteObject(this.m_object);
		this.m_object = null;
		this.m_component = null;
		this.m_initialized = false;
	}
	
	private void Initialize()
	{
		// Each failed lookup below returns early without setting m_initialized, so fade-in start
		// tries again.
		if (this.m_initialized)
		{
			return;
		}
		this.m_object = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Quest/Quest");
		if (this.m_object == null)
		{
			return;
		}
		this.m_object.SetActive(true);
		AppMenuQuestComponent[] components = aeGameObject.GetComponents<AppMenuQuestComponent>(this.m_object);
		if (components == null || components.Length <= 0)
		{
			return;
		}
		this.m_component = components[0];
		AppMenuBackProgress.stProgInfo progInfo = AppMenuBackProgress.Instance().Peek();
		// The top back-progress entry is dropped when it leads into this quest room.
		if (progInfo.connector.GetToRoomId() == AppRoomManager.ROOM_ID_QUEST)
		{
			AppMenuBackProgress.Instance().Pop();
		}
		this.InitGlobalMenu();
		if (AppModuleTutorialHelper.IsEnd("tutorial.ftt.quest") == false)
		{
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.ftt.quest");
		}
		AppMenuQuestComponent.stQuestRestoreInfo fromInfo = default(AppMenuQuestComponent.stQuestRestoreInfo);
		List<AppRequestInfoFactory.stRequestInfo> list = AppRequestInfo.Instance().Peek("AppRoomQuest", 0u);
		if (list.Count > 0)
		{
			AppQuestMasterData appQuestMasterData;
			appQuestMasterData = AppDataUtil.QueryQuestMasterData(((AppRoomQuest.stQuestInfo)list[0].detail.data).rno1);
			if (appQuestMasterData != null)
			{
				// When rno2 is 0, flag value 2 is set; otherwise flag value 1 is set. Both
				// branches take the chapter ID and type from master data.
				if (((AppRoomQuest.stQuestInfo)list[0].detail.data).rno2 == 0)
				{
					fromInfo.id = AppMenuQuestComponent.eRequestID.InitializeRestore;
					fromInfo.info.flagID |= 2;
					fromInfo.info.chapterID = appQuestMasterData.GetQuestChId();
					fromInfo.info.chapterType = appQuestMasterData.GetQuestType();
				}
				else
				{
					fromInfo.id = AppMenuQuestComponent.eRequestID.InitializeRestore;
					fromInfo.info.flagID |= 1;
					fromInfo.info.chapterID = appQuestMasterData.GetQuestChId();
					fromInfo.info.chapterType = appQuestMasterData.GetQuestType();
				}
				// The background comes from the chapter type in the stored state, not from the
				// restored quest. Mapped types 1, 2 and 3 select story, special and event; any
				// other value disables none before the switch.
				switch ((int)AppMenuQuestComponent.ChangeMasterQuestTypeToQuestType(AppStateInfo.Instance().m_questInfo.chapterType))
				{
				case 1:
					AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.QuestStory, null);
					break;
				case 2:
					AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.QuestSpecial, null);
					break;
				case 3:
					AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.QuestEvent, null);
					break;
				}
				AppBGComponent.ChangeActiveBg();
				AppRequestInfo.Instance().Add("AppRoomQuest", "AppMenuQuestComponent", (int)fromInfo.id, fromInfo);
				// After the restore request is posted, the incoming requests are deleted and the
				// master data disposed, so the default path is skipped.
				AppRequestInfo.Instance().Delete("AppRoomQuest");
				AppDataUtil.DisposeData(appQuestMasterData);
				return;
			}
		}
		// This is the default path: initialize with chapter type 1, unless an InitQuestType
		// request (ID 1) supplies its rno1 as the type.
		fromInfo.id = AppMenuQuestComponent.eRequestID.Initialize;
		fromInfo.info.chapterType = 1;
		switch ((int)AppMenuQuestComponent.ChangeMasterQuestTypeToQuestType(AppStateInfo.Instance().m_questInfo.chapterType))
		{
		case 1:
			AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.QuestStory, null);
			break;
		case 2:
			AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.QuestSpecial, null);
			break;
		case 3:
			AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.QuestEvent, null);
			break;
		}
		AppBGComponent.ChangeActiveBg();
		list = AppRequestInfo.Instance().Peek("AppRoomQuest", 1u);
		if (list.Count > 0)
		{
			fromInfo.info.chapterType = ((AppRoomQuest.stQuestInfo)list[0].detail.data).rno1;
			AppRequestInfo.Instance().Delete("AppRoomQuest");
		}
		AppRequestInfo.Instance().Add("AppRoomQuest", "AppMenuQuestComponent", (int)AppMenuQuestComponent.eRequestID.Initialize, fromInfo);
	}
	
	private void InitGlobalMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
		GlobalMenu.AppGlobalMenu.Instance().Show();
		// During the forced first story quest, all main buttons are filtered, the back button is
		// hidden and the device back key is disabled.
		if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
		{
			GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
			GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
			AppApplicationManager.SetActiveBackKey(false);
		}
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);
	}
	
	public override void OnFadeInStart(aeRoomConnector con, bool reverse)
	{
		if (!this.m_initialized)
		{
			this.Initialize();
		}
	}
	public override void OnFadeInExec(aeRoomConnector con, bool reverse)
	{
		// This is polled during fade-in, and the result feeds IsFadeInEnd.
		this.m_initialized = this.m_component.IsInitialized();
	}
	public override bool IsFadeInEnd()
	{
		return this.m_initialized;
	}
	
	public override void OnFadeOutStart(aeRoomConnector con, bool reverse)
	{
		this.Release();
		base.OnFadeOutStart(con, reverse);
	}
	public override void OnFadeOutExec(aeRoomConnector con, bool reverse)
	{
		base.OnFadeOutExec(con, reverse);
	}
	public override bool IsFadeOutEnd()
	{
		return this.m_object == null;
	}
}
