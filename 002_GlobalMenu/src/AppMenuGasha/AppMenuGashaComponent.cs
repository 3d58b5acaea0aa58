/*
 * Runs the gasha menu as a small state machine whose state is stored through SetRno and read back
 * from m_rno0. Each frame, Update drains the requests queued under REQUEST_NAME and routes them to
 * InitFirst or Initialize. InitFirst registers the global back-button handler, copies the caller's
 * callbacks, switches the background and moves to Standby. It then hands its own handlers to the
 * root component on ROOT_OBJ, which calls back OnStandbyMenu, OnInitializeEnd, OnTransition,
 * OnSelBackEnd and OnMenuEnd to move the state on. Release undoes the registration and returns to
 * Invalid so that InitFirst can run again.
 */
using System;
using UnityEngine;
using GlobalMenu;

namespace AppMenuGasha
{
	public class AppMenuGashaComponent : AppMonoBehaviourBaseMenuExtend
	{
		/// <summary>
		/// Queue key that UpdateRequest passes to AppRequestInfo to fetch the requests meant for
		/// this component.
		/// </summary>
		public const string		REQUEST_NAME 	= "AppMenuGashaComponent";

		// リクエストID
		public enum eRequestID
		{
			InitFirst,
			Initialize,
			BackMenu,
		};
		// 状態ID
		private enum eStatusID
		{
			Invalid			=  0,
			Standby			=  1,
			WaitInitialize	=  2,
			ActionBase		=  3,
			ActionMenu		=  4,
			MenuEnd			=  5
		};
		
		public delegate void OnStandby();
		public delegate void OnSelectBackEnd();
		public delegate void OnSelectEnd();

		/// <summary>
		/// Callbacks and starting tab supplied by the caller as the data of InitFirst; Clear resets
		/// the tab to Character.
		/// </summary>
		public struct stSettingInfo
		{
			public OnStandby standby_prg;
			public OnSelectBackEnd back_end_prg;
			public OnSelectEnd end_prg;
			public AppMenuGashaRootComponent.eTabMode select_tab;

			public void Set(stSettingInfo info)
			{
				standby_prg = info.standby_prg;
				back_end_prg = info.back_end_prg;
				end_prg = info.end_prg;
				select_tab = info.select_tab;
			}
			public void Clear()
			{
				standby_prg = null;
				back_end_prg = null;
				end_prg = null;
				select_tab = AppMenuGashaRootComponent.eTabMode.Character;
			}
		}
		
		[SerializeField] 	private GameObject 					ROOT_OBJ;		// ルートオブジェ
		[SerializeField]	private Camera						CAMERA;			// カメラ
		private							AppMenuGashaRootComponent	m_root_com;			// ルートメニュー
		private							stSettingInfo		m_setting_info;

		void Update()
		{
			// Requests are handled first each frame; the state switch below does no per-state
			// work.
			UpdateRequest();
			switch ((eStatusID)m_rno0)
			{
			/**********************************/
			case eStatusID.Invalid:
				break;
				
			/**********************************/
			case eStatusID.Standby:
				break;

			/**********************************/
			case eStatusID.ActionBase:
				break;

			/**********************************/
			case eStatusID.MenuEnd:
				break;
				
			/**********************************/
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public void Release()
		{
			// Resetting both the flag and the state is required, because InitFirst returns early
			// unless m_isInitialized is false and the state is Invalid.
			m_isInitialized = false;
			SetRno((int)eStatusID.Invalid);
			SetMenuStatusID(eMenuStatusID.Invalid);
			if(m_root_com != null)
			{
				m_root_com.Release();
				m_root_com = null;
			}

			m_setting_info.Clear();

			// Removes the same handler that InitFirst registered, so a later InitFirst does not
			// leave two handlers in place.
			AppGlobalMenu.ReleaseBackButtonEvent(OnSelGlobalMenuBack);
		}

		private void UpdateRequest()
		{
			AppRequestInfoFactory.stRequestInfo req_info = new AppRequestInfoFactory.stRequestInfo();
			// Loops until Get returns false, so every request queued since the last frame is
			// handled in one Update.
			while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref req_info))
			{
				eRequestID id = (eRequestID)req_info.detail.req_id;
				switch(id)
				{
				case eRequestID.InitFirst:
					InitFirst(req_info.detail.data);
					break;

				case eRequestID.Initialize:
					Initialize(req_info.detail.data);
					break;
				case eRequestID.BackMenu:
					break;
				}
			}
		}

		public override void InitFirst(object data = null)
		{
			// Together with the state check below, this turns any second InitFirst before Release
			// into a no-op.
			if(m_isInitialized)
			{ return; }
			
			if(m_rno0 != (int)eStatusID.Invalid)
			{ return; }

			AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelGlobalMenuBack);

			// data must be a boxed stSettingInfo; the default null cannot be unboxed to a struct.
			m_setting_info.Set((stSettingInfo)data);

			AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.GashaUnit);
			AppBGComponent.ChangeActiveBg();

			SetRno((int)eStatusID.Standby);
			SetMenuStatusID(eMenuStatusID.Standby);

			// 初回ロード
			InitFirstRootMenu(data);
		}
		/// <summary>
		/// ルートメニューの初回ロード
		/// </summary>
		private bool InitFirstRootMenu(object data)
		{
			if(null == ROOT_OBJ)
			{ return false; }
			
			m_root_com = ROOT_OBJ.GetComponent<AppMenuGashaRootComponent>();
			if(m_root_com == null)
			{ return false; }

			// These handlers let the root component drive every later state change of this
			// component.
			AppMenuGashaRootComponent.stSettingInfo info = new AppMenuGashaRootComponent.stSettingInfo();
			info.initializedPrg		= this.OnInitializeEnd;
			info.standbyPrg			= this.OnStandbyMenu;
			info.backEndPrg			= this.OnSelBackEnd;
			info.endPrg				= this.OnMenuEnd;
			info.transPrg			= this.OnTransition;
			info.selected_tab_index	= m_setting_info.select_tab;
			info.camera				= CAMERA;
			
			m_root_com.InitFirst(info);
			return true;
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize(System.Object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
		{
			// Moving to WaitInitialize right away means that of the request path and
			// OnStandbyMenu, only the first call to arrive runs.
			if(m_rno0 != (int)eStatusID.Standby)	
			{ return; }
			SetRno((int)eStatusID.WaitInitialize);

			SetMenuStatusID(eMenuStatusID.Active);
			m_isInitialized = true;
			
			m_root_com.Initialize();
		}

		/// <summary>
		/// Called by the root component once it is ready; the caller's standby callback runs first,
		/// and Initialize then proceeds because the state is still Standby.
		/// </summary>
		private void OnStandbyMenu(System.Object obj = null)
		{
			if(m_setting_info.standby_prg != null)
			{ m_setting_info.standby_prg(); }

			Initialize();
		}
		/// <summary>
		/// 初期化終了の通知を受け取る
		/// </summary>
		public void OnInitializeEnd(System.Object obj = null)
		{
			// Ends WaitInitialize; from here the root component may start a transition.
			SetRno((int)eStatusID.ActionBase);
		}
		/// <summary>
		/// 戻る選択時
		/// </summary>
		private void OnSelBackEnd(System.Object obj = null)
		{
			// Only ActionMenu returns to ActionBase; a back notice in any other state is ignored.
			eStatusID rno = (eStatusID)m_rno0;
			switch(rno)
			{
			case eStatusID.ActionMenu:
				// メニューのバック確認
				SetRno((int)eStatusID.ActionBase);
				break;
			}
		}
		/// <summary>
		/// グローバルメニューの戻るを押した
		/// </summary>
		private void OnSelGlobalMenuBack()
		{
			// In ActionMenu the open sub menu is closed through the root component, while in
			// Standby or ActionBase the back press is passed up to the caller; in WaitInitialize
			// it is dropped.
			eStatusID rno = (eStatusID)m_rno0;
			switch(rno)
			{
			case eStatusID.ActionMenu:
				if(m_root_com != null)
				{
					m_root_com.BusinessClose();
				}
				break;

			case eStatusID.Standby:
			case eStatusID.ActionBase:
				if(m_setting_info.back_end_prg != null)
				{ m_setting_info.back_end_prg(); }
				break;
			}
		}
		/// <summary>
		/// メニューの終了
		/// </summary>
		private void OnMenuEnd(System.Object obj = null)
		{
			if(m_setting_info.end_prg != null)
			{ m_setting_info.end_prg(); }
		}

		/// <summary>
		/// トランジション開始
		/// </summary>
		private void OnTransition(System.Object obj = null)
		{
			// Only ActionBase may enter ActionMenu, so a transition before initialization ends or
			// while a sub menu is already open is ignored.
			if(m_rno0 != (int)eStatusID.ActionBase)
			{ return; }
			SetRno((int)eStatusID.ActionMenu);

			return;
		}
	}
}
