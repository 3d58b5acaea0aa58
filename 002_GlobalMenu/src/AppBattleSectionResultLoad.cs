/*
 * Loads the result-screen resources before the results appear. Initialize creates the battle
 * resource and resets the state. InitializeExecution starts a coroutine that issues the resource,
 * sound and end-demo loads one frame apart, then sets Wait. Execution does nothing until that
 * coroutine is gone, then polls the three load flags and leaves for the end demo or the result
 * screen.
 */
using System;
using System.Collections;
using UnityEngine;

public class AppBattleSectionResultLoad : AppBattleSectionBase
{
	private enum eState
	{
		Initial,
		Request,
		Wait
	}

	/// <summary>
	/// Request while the coroutine issues loads, Wait once all are issued; the transition check
	/// accepts only Wait.
	/// </summary>
	private AppBattleSectionResultLoad.eState m_state;

	private aeCoroutine m_coroutine;

	public AppBattleSectionResultLoad()
	{
	}

	public override void Initialize()
	{
		base.Initialize();
		this.m_state = AppBattleSectionResultLoad.eState.Initial;
		AppBattleObject.CreateBattleResource();
	}

	public override void InitializeExecution()
	{
		base.InitializeExecution();
		this.m_coroutine = aeCoroutine.Execution(this.InitializeCoroutine(), false);
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	private IEnumerator InitializeCoroutine()
	{
		this.m_state = AppBattleSectionResultLoad.eState.Request;
		AppBattleObject.BattleResultResourceLoad();
		yield return 0;
		AppBattleObject.RequestBattleResultSound();
		yield return 0;
		AppBattleObject.CreateEndDemo();
		GC.Collect();
		yield return 0;
		this.m_state = AppBattleSectionResultLoad.eState.Wait;
		yield break;
	}

	public override void Execution()
	{
		base.Execution();
		if (this.m_coroutine != null)
		{
			// An aborted coroutine is deleted like a finished one; while it still runs, Execution
			// returns early.
			if (this.m_coroutine.IsEnd() || this.m_coroutine.IsAbort())
			{
				this.m_coroutine.Delete();
				this.m_coroutine = null;
			}
			else
			{
				return;
			}
		}
		if (this.m_state == AppBattleSectionResultLoad.eState.Wait && AppBattleObject.IsBattleResourceLoadEnd() && AppBattleObject.IsLoadEndSound() && AppBattleObject.IsLoadEndEndDemo())
		{
			AppBattleObject.BattleResourceLoadEnd();
			GlobalMenu.AppGlobalMenu instance = GlobalMenu.AppGlobalMenu.Instance();
			GlobalMenu.eFrontFilterFlgID eFrontFilterFlgID = GlobalMenu.eFrontFilterFlgID.Http;
			instance.HideFrontFilter(eFrontFilterFlgID);
			// Goes to DemoEnd when an end demo was created, otherwise straight to Result.
			if (AppBattleObject.IsExistEndDemo())
			{
				this.RequestChangeSection((int)AppBattleSectionController.eSection.DemoEnd);
			}
			else
			{
				this.RequestChangeSection((int)AppBattleSectionController.eSection.Result);
			}
		}
	}
}
