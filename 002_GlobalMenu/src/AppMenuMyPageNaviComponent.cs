/*
 * Shows the my-page navigation character and its message window. Initialize copies the settings
 * and registers the character and the window as buttons. It then loads a level-filtered navi
 * message list, and InitNavi picks one message, creates the sprite-animation controller once, puts
 * the message in the label and starts the animation. The panel is then hidden until OnShow. A
 * SelectButton event on either button runs InitNavi again to pick another message, and Release
 * removes the buttons and disposes the controller and all master data.
 */
using System.Collections.Generic;
using UnityEngine;
using aeUnityEngine;

/// <summary>
/// ナビキャラ
/// </summary>
public class AppMenuMyPageNaviComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	//---------------------------------------------------------------------------------------
	/**
	* @brief  定数
	*/
	//---------------------------------------------------------------------------------------
	// リクエスト名
	public const string REQEUST_NAME = "AppMenuMyPageNaviComponent";
	// ボタンID
	private enum eButtonID
	{
		naviChar,	// ナビキャラ
		/// <summary>
		/// Its value 1 is added to btnPri when MES_WINDOW is registered, so with btnPri 10 the
		/// character gets priority 10 and the window gets 11.
		/// </summary>
		mesWindow,	// メッセージウィンドウ
	};
	// ステータスID
	private enum eStatusID
	{
		/// <summary>
		/// Order matters: OnShow compares the status with Initialized, so Invalide is the only
		/// value that blocks it.
		/// </summary>
		Invalide,		// 無効状態
		Initialized,	// 初期化済

		// システム制御用
		Action,			// 可動状態
		EndMenu,		// メニュー終了
	};
	// SSキーID
	private enum eSSKeyID
	{
		/// <summary>
		/// The single key under which the navi entry is created, played, shown and paused in the
		/// controller.
		/// </summary>
		Default,	// ナビキャラ

	};
	// 各外部からのリクエストID
	public enum eEventTypeID
	{
		/// <summary>
		/// The value of req_id in OnEvent is cast to this enum, and this is the only case handled
		/// there.
		/// </summary>
		SelectButton,			// ボタン選択

	};

	//---------------------------------------------------------------------------------------
	/**
	* @brief  メンバ変数
	*/
	//---------------------------------------------------------------------------------------
	public struct sSettingInfo
	{
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;	// コールバック情報
		public int gpPri;		// 優先度
		public int btnPri;		// ボタン用優先度

		public AppStateInfo.stUnitInfo unitInfo;

		/// <summary>
		/// Copies the settings into this struct in place. callback is a class, so it is allocated
		/// once and then filled through its own Set rather than assigned from info.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			if (callback == null)
			{
				callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			}
			callback.Set(info.callback);
			gpPri = info.gpPri;
			btnPri = info.btnPri;
			unitInfo.Set(info.unitInfo);
		}
	}


	//---------------------------------------------------------------------------------------
	/**
	* @brief  Inspector上で指定するもの
	*/
	//---------------------------------------------------------------------------------------
	// ルート自信
	[SerializeField]
	private GameObject ROOT_PANEL;

	// ナビ表示用
	[SerializeField]
	private GameObject NAVI_CHAR;

	// メッセージ用
	[SerializeField]
	private aeNGUILabelExtend TEXT_LABEL;
	[SerializeField]
	private GameObject MES_WINDOW;
	

	//---------------------------------------------------------------------------------------
	/**
	* @brief  メンバ変数
	*/
	//---------------------------------------------------------------------------------------
	private sSettingInfo m_setting_info;	// 設定情報

	/// <summary>
	/// Created on the first InitSSController call and reused on every later InitNavi, and disposed
	/// only in Release.
	/// </summary>
	private AppModuleSSController m_ss_controller;	// ナビキャラ制御用

	/// <summary>
	/// The message now shown. It is owned here and passed to AppDataUtil.DisposeData when it is
	/// replaced or released.
	/// </summary>
	private AppNavicharmsgMasterData m_navi_master;	// ナビメッセージマスターデータ
	/// <summary>
	/// Loaded in Initialize. UpdateNavicharmsgMaster reads only whether it is null and how many
	/// entries it has, and the shown message is queried separately.
	/// </summary>
	private List<AppNavicharmsgMasterData> m_navi_master_list;

	
	//---------------------------------------------------------------------------------------
	/**
	* @brief  シーケンス
	*/
	//---------------------------------------------------------------------------------------
	public void Release()
	{
		// The status goes back to Invalide first, so OnShow does nothing until Initialize succeeds
		// again.
		SetRno((int)eStatusID.Invalide, 0, 0);
		m_isInitialized = false;

		// Uses gpPri from m_setting_info, so it must run while the settings that registered the
		// buttons are still stored.
		DeleteButtonEvent();

		// SSコントローラ削除
		if(m_ss_controller != null)
		{
			m_ss_controller.Dispose();
			m_ss_controller = null;
		}

		// ナビメッセージマスターデータ削除
		DeleteNavicharmsgMaster(true);
	}


	//---------------------------------------------------------------------------------------
	/**
	* @brief  更新
	*/
	//---------------------------------------------------------------------------------------
	private void Start()
	{
	}

	private void Update()
	{

	}


	//---------------------------------------------------------------------------------------
	/**
	* @brief  御本家
	*/
	//---------------------------------------------------------------------------------------
	public bool Initialize(sSettingInfo info)
	{
		if (ROOT_PANEL == null)
		{
			// Returns before any settings are copied or buttons registered.
			return false;
		}

		// Must come before InitButtonEvent and the list query, because both read gpPri, btnPri and
		// unitInfo from m_setting_info.
		m_setting_info.Set(info);

		ROOT_PANEL.SetActive(true);


		// ボタンイベント登録
		InitButtonEvent();


		// ナビメッセージマスターデータ削除
		DeleteNavicharmsgMaster(true);
		//ナビマスターデータ読み込み
		m_navi_master_list = AppDataUtil.QueryNavicharmsgMasterDataList(-1,m_setting_info.unitInfo.playerData.GetLevel());
		// ナビ初期化
		if (InitNavi() == false)
		{
			return false;
		}

		// Hides the panel and pauses the animation InitNavi just started, so the character stays
		// hidden until OnShow.
		OnHide();

		m_isInitialized = true;
		// Setting Initialized last means a failed Initialize leaves the status unchanged, and
		// OnShow keeps ignoring calls.
		SetRno((int)eStatusID.Initialized, 0, 0);

		return true;
	}
	

	//---------------------------------------------------------------------------------------
	/**
	* @brief  ボタンイベント
	*/
	//---------------------------------------------------------------------------------------
	private void InitButtonEvent()
	{
		// The IsRegistButton checks keep a second Initialize from registering the same object
		// twice.
		if (AppButtonEventManager.Instance().IsRegistButton(m_setting_info.gpPri, NAVI_CHAR) == false)
		{
			AppButtonEventManager.Instance().RegistButton(m_setting_info.gpPri, m_setting_info.btnPri, NAVI_CHAR);
		}
		if (AppButtonEventManager.Instance().IsRegistButton(m_setting_info.gpPri, MES_WINDOW) == false)
		{
			AppButtonEventManager.Instance().RegistButton(m_setting_info.gpPri, m_setting_info.btnPri + (int)eButtonID.mesWindow, MES_WINDOW);
		}
	}

	/// <summary>
	/// Removes only what is still registered in the gpPri group, so calling it twice or before
	/// Initialize is harmless.
	/// </summary>
	private void DeleteButtonEvent()
	{
		if (AppButtonEventManager.Instance().IsRegistButton(m_setting_info.gpPri, NAVI_CHAR) == true)
		{
			AppButtonEventManager.Instance().DeleteButton(m_setting_info.gpPri, NAVI_CHAR);
		}
		if (AppButtonEventManager.Instance().IsRegistButton(m_setting_info.gpPri, MES_WINDOW) == true)
		{
			AppButtonEventManager.Instance().DeleteButton(m_setting_info.gpPri, MES_WINDOW);
		}
	}


	//---------------------------------------------------------------------------------------
	/**
	* @brief  ナビキャラ
	*/
	//---------------------------------------------------------------------------------------
	
	private bool InitNavi()
	{
		// ナビメッセージ更新
		if (UpdateNavicharmsgMaster() == false)
		{
			// Steps run in order and stop at the first failure. The message is chosen first
			// because the label and the animation both read m_navi_master.
			return false;
		}

		// SSコントローラ初期化
		if (InitSSController() == false)
		{
			return false;
		}

		// ナビメッセージ初期化
		if (InitNaviText() == false)
		{
			return false;
		}

		// ナビアニメーション再生
		if (PlayNaviAnimation() == false)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// On the first call m_navi_master is null, so one message is queried for the player's level.
	/// On later calls with more than one candidate it looks for a message with a different ID.
	/// </summary>
	private bool UpdateNavicharmsgMaster()
	{
		if (m_navi_master_list == null)
		{
			return false;
		}

		// Seeded from three time values cast to ulong, which drops any fraction. For example, 12.7
		// seconds since startup gives 12, and a delta time below one second gives 0.
		aeRandom.aeMTRandGenerator generator = new aeRandom.aeMTRandGenerator(
			new ulong[]{
				(ulong)aeTime.GetRealtimeSinceStartup(),
				(ulong)aeTime.GetDeltaTime(),
				(ulong)aeTime.GetFixedTime(),
			}
		);

		// Tries up to 10 queries for an ID different from the old one and disposes each repeat. If
		// all 10 repeat, m_navi_master ends null and the single query below runs. The old message
		// is disposed either way.
		if ((m_navi_master_list.Count > 1) && (m_navi_master != null))
		{
			AppNavicharmsgMasterData old_navi_master = m_navi_master;
			for (int i = 0; i < 10; i++)
			{
				m_navi_master = AppDataUtil.QueryNavicharmsgMasterData(m_setting_info.unitInfo.playerData.GetLevel(),generator);
				if (m_navi_master.GetId() != old_navi_master.GetId())
				{
					break;
				}
				AppDataUtil.DisposeData(m_navi_master);
				m_navi_master = null;
			}

			if (old_navi_master != null)
			{
				AppDataUtil.DisposeData(old_navi_master);
			}
		}

		// Runs on first use or after the loop above gave no result. With a list of one entry and a
		// message already set, the current message is kept.
		if (m_navi_master == null)
		{
			//ナビマスターデータ読み込み
			m_navi_master = AppDataUtil.QueryNavicharmsgMasterData(m_setting_info.unitInfo.playerData.GetLevel(),generator);
		}

		// A null query result stops InitNavi before the label or the animation is touched.
		if (m_navi_master == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Disposes every list entry and drops the list. Only when isNow is true is the current message
	/// disposed as well.
	/// </summary>
	private void DeleteNavicharmsgMaster(bool isNow)
	{
		if (m_navi_master_list != null)
		{
			for (int i = 0; i < m_navi_master_list.Count; i++)
			{
				AppDataUtil.DisposeData(m_navi_master_list[i]);
			}
			m_navi_master_list.Clear();
			m_navi_master_list = null;
		}
		if (isNow == false)
		{
			return;
		}
		// ナビメッセージマスター
		if (m_navi_master != null)
		{
			AppDataUtil.DisposeData(m_navi_master);
			m_navi_master = null;
		}
	}

	/// <summary>
	/// Creates the controller and the navi entry only once. Later calls return true straight away.
	/// </summary>
	private bool InitSSController()
	{
		if (m_ss_controller == null)
		{
			// SSコントローラの制御クラス生成
			m_ss_controller = new AppModuleSSController();

			// ナビキャラのSSデータロード
			 GameObject ss = aeResource.Load<GameObject>("Prefabs/SS/Navi/Prefab/navi", true);
			if (ss == null)
			{
				// A missing prefab makes InitNavi stop before setting the text.
				return false;
			}

			// 作るよ
			m_ss_controller.Create((int)eSSKeyID.Default, ss, NAVI_CHAR);
		}
		return true;
	}
	private bool InitNaviText()
	{
		if (TEXT_LABEL == null)
		{
			return false;
		}

		if (m_navi_master == null)
		{
			return false;
		}

		// The label always shows the message chosen by the last successful
		// UpdateNavicharmsgMaster.
		TEXT_LABEL.text = m_navi_master.GetMsg();

		return true;
	}
	/// <summary>
	/// Shows the navi entry, then plays the animation named in the message data with OnEndAnimation
	/// as the end callback. A null or empty name returns false after the entry is already shown.
	/// </summary>
	private bool PlayNaviAnimation()
	{
		if (m_ss_controller == null)
		{
			return false;
		}

		if (m_navi_master == null)
		{
			return false;
		}

		// 表示
		m_ss_controller.SetActive((int)eSSKeyID.Default, true);

		// ナビアニメリストにアニメーション名がなかった
		var dlr_idstr = m_navi_master.GetDlrIdstr();
		if (dlr_idstr == null || dlr_idstr == string.Empty)
		{
			return false;
		}

		// 再生
		m_ss_controller.Play(
			(int)eSSKeyID.Default,
			1,
			dlr_idstr,
			OnEndAnimation,
			null,
			0,
			aeSpeedRate.eType.GAME_20
		);

		return true;
	}



	//---------------------------------------------------------------------------------------
	/**
	* @brief  公開プログラム
	*/
	//---------------------------------------------------------------------------------------
	public bool IsButton(GameObject button)
	{
		if (button == null)
		{
			return false;
		}

		if (NAVI_CHAR == null)
		{
			return false;
		}

		if (MES_WINDOW == null)
		{
			return false;
		}

		// True only when the object is the character or the window. If either field is unset, the
		// result is false for any object.
		return NAVI_CHAR.Equals(button)
			|| MES_WINDOW.Equals(button);
	}


	//---------------------------------------------------------------------------------------
	/**
	* @brief  表示切り替え
	*/
	//---------------------------------------------------------------------------------------
	public override void OnShow()
	{
		// Skipped while the status is Invalide, so showing before Initialize succeeds has no
		// effect.
		if (m_rno0 < (int)eStatusID.Initialized)
		{
			return;
		}
		// Moves the status to Action.
		SetRno((int)eStatusID.Action, 0, 0);

		base.OnShow();

		if (ROOT_PANEL != null)
		{
			ROOT_PANEL.SetActive(true);
		}

		// SSコントローラ
		if (m_ss_controller != null)
		{
			// Resumes the animation only if it exists and was paused, normally by OnHide.
			if (m_ss_controller.IsExist((int)eSSKeyID.Default) == true)
			{
				if (m_ss_controller.IsPause((int)eSSKeyID.Default) == true)
				{
					m_ss_controller.Pause((int)eSSKeyID.Default, false);
				}
			}
		}
	}

	public override void OnHide()
	{
		// Unlike OnShow there is no status check, so it also runs during Initialize while the
		// status is still Invalide.
		base.OnHide();

		if (ROOT_PANEL != null)
		{
			ROOT_PANEL.SetActive(false);
		}

		// SSコントローラ
		if (m_ss_controller != null)
		{
			if (m_ss_controller.IsExist((int)eSSKeyID.Default) == true)
			{
				m_ss_controller.Pause((int)eSSKeyID.Default, true);
			}
		}
	}


	//---------------------------------------------------------------------------------------
	/**
	* @brief  リクエスト
	*/
	//---------------------------------------------------------------------------------------
	public override void OnEvent(object data = null)
	{
		if (data == null)
		{
			return;
		}

		// data is unboxed to the request struct, so any other type throws InvalidCastException.
		AppRequestInfoFactory.stRequestDetail req_info = (AppRequestInfoFactory.stRequestDetail)data;
		eEventTypeID req = (eEventTypeID)req_info.req_id;

		switch (req)
		{
			case eEventTypeID.SelectButton:	// ボタン選択
				{
					OnSelectButton((GameObject)req_info.data);
				}
				break;
		}
	}

	private void OnSelectButton(GameObject button)
	{
		if (button == null)
		{
			return;
		}

		// Ignores buttons that belong to other components sharing the same event flow.
		if (NAVI_CHAR.Equals(button) == false && MES_WINDOW.Equals(button) == false)
		{
			return;
		}

		// Picks a new message, rewrites the label and replays the animation, reusing the existing
		// controller.
		InitNavi();
	}

	/// <summary>
	/// Passed to Play as the end callback and does nothing.
	/// </summary>
	private void OnEndAnimation()
	{
	}
}
