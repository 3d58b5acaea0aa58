/*
 * Runs the PvP home room. On fade-in it loads the home menu prefab, shows the global menu and
 * starts the menu component, then steps through WaitStandby, WaitInitialize and Action as the
 * component calls back. At standby it either forwards a pending restore request or runs a normal
 * Initialize. On fade-out it releases the component and the prefab and sets EndMenu, which lets
 * the next fade-in start over.
 */
using System;
using System.Collections.Generic;
using GlobalMenu;
using UnityEngine;

public class AppRoomPvpHome : AppRoomBaseExtend
{
	public const string				REQUEST_NAME = "AppRoomPvpHome";
	private enum eStatus
	{
		Invalid = 0,
		WaitStandby,
		WaitInitialize,
		Action,
		EndMenu,
	}

	public enum eRequestID : int
	{
		Restore = 0,
	}
	
	/// <summary>
	/// Set once InitFirst has started the component; IsFadeInEnd returns it.
	/// </summary>
	private bool						m_initialized;
	private GameObject					m_pvpHomeObj;
	private AppMenuPvpHomeComponent	m_pvpHomeCom;

	public AppRoomPvpHome() : base()
	{
		m_initialized = false;
	}
	public override void Dispose()
	{
		Release();
		base.Dispose();
	}
	public override void Execution()
	{
		base.Execution();
	}
	
	/// <summary>
	/// The component is released before the prefab goes back to the share cache; the nulled
	/// component is what IsFadeOutEnd checks.
	/// </summary>
	private void Release()
	{
		m_initialized = false;
		SetRno( (int)eStatus.Invalid, 0, 0 );
		
		if( m_pvpHomeCom != null )
		{
			m_pvpHomeCom.Release();
			m_pvpHomeCom = null;
		}
		if( m_pvpHomeObj != null )
		{
			AppShareCacheObject.Instance().DeleteObject(m_pvpHomeObj);
			m_pvpHomeObj = null;
		}
	}	
	
	
	private void InitFirst()
	{
		// Acts only while the state is 0 or EndMenu, which stops a second fade-in start from
		// loading the prefab twice.
		if( m_rno0 != (int)eStatus.Invalid && m_rno0 != (int)eStatus.EndMenu )
		{
			return;
		}
		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMQuestSel, 0.1f );
		
		m_pvpHomeObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/PvpHome/PvpHomeRoot");
		// A missing prefab or component returns before m_initialized is set, so IsFadeInEnd keeps
		// returning false.
		if ( m_pvpHomeObj == null )
		{
			return;
		}
		
		m_pvpHomeCom = m_pvpHomeObj.GetComponent<AppMenuPvpHomeComponent>();
		if( m_pvpHomeCom == null )
		{
			aeDebug.Warning( "最初の初期化失敗" );
			return;
		}
		
		// The component is reset to its defaults before the root is activated and InitFirst is
		// called.
		m_pvpHomeCom.SetDefault();
		m_pvpHomeObj.SetActive(true);
		
		InitGlobalMenu();
		
		
		AppMenuPvpHomeComponent.sSettingInfo sInfo = new AppMenuPvpHomeComponent.sSettingInfo();
		sInfo.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		sInfo.callback.onStandby		= OnStandbyFunction;
		sInfo.callback.onInitialized	= OnInitializedFunction;
		sInfo.callback.onSelEnd			= OnSelEndFunction;
		sInfo.callback.onErrEnd			= OnErrEndFunction;

		// The status moves to WaitStandby before the component's InitFirst, because
		// OnStandbyFunction acts only in that status.
		SetRno( (int)eStatus.WaitStandby, 0, 0 );
		m_initialized = true;
		m_pvpHomeCom.InitFirst( sInfo );
	}
	
	/// <summary>
	/// Normal start after standby: passes a new callback set that also includes onSelBackEnd,
	/// switches the background and starts the component.
	/// </summary>
	private void Initialize()
	{
		if ( m_pvpHomeCom == null )
		{
			return;
		}
		
		SetRno( (int)eStatus.WaitInitialize, 0, 0 );
		
		AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callbackInfo = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		callbackInfo.onStandby			= OnStandbyFunction;
		callbackInfo.onInitialized		= OnInitializedFunction;
		callbackInfo.onSelBackEnd		= OnSelBackEndFunction;
		callbackInfo.onErrEnd			= OnErrEndFunction;
		callbackInfo.onSelEnd			= OnSelEndFunction;
		
		AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.CharacterList, null );
		AppBGComponent.ChangeActiveBg();

		m_pvpHomeCom.Initialize( null, callbackInfo );
	}
	
	void InitGlobalMenu()
	{
		AppGlobalMenu.Instance().Show();
		AppGlobalMenu.Instance().SetRootActive( true );
	}

	/// <summary>
	/// Standby handler, where a restore entry under REQUEST_NAME takes priority. The first entry's
	/// mode ID is forwarded to the component as an InitializeRestore request, this room's queued
	/// requests are deleted and the background is switched, and Initialize is not called on this
	/// path. With no entry, the menu starts through Initialize.
	/// </summary>
	void OnStandbyFunction( object obj )
	{
		if( m_rno0 != (int)eStatus.WaitStandby )
		{
			return;
		}
		
		// レストア取得
		List<AppRequestInfoFactory.stRequestInfo> resList = AppRequestInfo.Instance().Peek( REQUEST_NAME, 0 );
		if ( resList.Count > 0 )
		{
			AppRequestInfoFactory.stRequestInfo reqInfo = resList[0];
			// The entry's data is unboxed as sRestoreInfo, so data of any other type queued under
			// this name throws InvalidCastException.
			AppRoomPvpHome.sRestoreInfo recvData = (AppRoomPvpHome.sRestoreInfo)reqInfo.detail.data;

			AppMenuPvpHomeComponent.sRestoreInfo rInfo = new AppMenuPvpHomeComponent.sRestoreInfo();
			rInfo.id = recvData.id;

			AppRequestInfo.Instance().Add( REQUEST_NAME,
										   "AppMenuPvpHomeComponent",
										   (int)AppMenuPvpHomeComponent.eRequestID.InitializeRestore,
										   rInfo );

			AppRequestInfo.Instance().Delete( REQUEST_NAME );
			AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.CharacterList, null );
			AppBGComponent.ChangeActiveBg();
		}
		else
		{
			Initialize();
		}
	}
	
	void OnInitializedFunction( object obj )
	{
		SetRno( (int)eStatus.Action, 0, 0 );
	}
	
	void OnSelBackEndFunction( object obj )
	{
	}
	
	/// <summary>
	/// A normal end of the home menu goes to my page; an error end goes to the character list
	/// detail connector.
	/// </summary>
	void OnSelEndFunction( object obj )
	{
		AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
	}
	
	void OnErrEndFunction( object obj )
	{
		aeRoomManager.GetInstance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_CHARACTER_LIST_DETAIL );
	}
	
	public override void OnFadeInStart( aeRoomConnector con, bool reverse )
	{
		InitFirst();
	}
	
	public override void OnFadeInExec( aeRoomConnector con, bool reverse )
	{
	}

	public override bool IsFadeInEnd()
	{
		return m_initialized;
	}

	/// <summary>
	/// Release sets the status to Invalid and EndMenu then overwrites it; either value passes the
	/// guard in InitFirst on the next fade-in.
	/// </summary>
	public override void OnFadeOutStart( aeRoomConnector con, bool reverse )
	{
		Release();

		SetRno( (int)eStatus.EndMenu, 0, 0 );
		base.OnFadeOutStart( con, reverse );
	}

	public override void OnFadeOutExec( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutExec( con, reverse );
	}

	/// <summary>
	/// Becomes true as soon as Release has cleared the component, which OnFadeOutStart does first.
	/// </summary>
	public override bool IsFadeOutEnd()
	{
		return m_pvpHomeCom == null;
	}

	/// <summary>
	/// Restore data queued to this room under REQUEST_NAME; only its mode ID is read, in
	/// OnStandbyFunction.
	/// </summary>
	public struct sRestoreInfo
	{
		public AppMenuPvpHomeComponent.eModeID					id;

		public void Set( sRestoreInfo info )
		{
			id = info.id;
		}

		public void Clear()
		{
			id = AppMenuPvpHomeComponent.eModeID.Invalid;
		}
	}
}
