/*
 * Drives one entry of the my-page sub-menu, which is message, friend or achievement. Initialize
 * stores the settings, registers the entry's own GameObject as a button and sets its badge count
 * from the shared my-page result. UpdateBatch and SetBach refresh the badge later, and Show, Hide
 * and SetEnableButton control how the entry appears. OnSelectButton routes by id: to the message
 * room, to the friend room, or to the achievement web view, first loading and showing a one-time
 * tutorial when it is needed. The web view's end and cancel are sent on as requests to
 * AppMenuMyPageHomeComponent.
 */
using System;
using UnityEngine;
using GlobalMenu;

/// <summary>
/// サブメニュー項目
/// </summary>
public class AppMenuMyPageSubMenuItemComponent : aeMonoBehaviourBaseExtend
{
	//---------------------------------------------------------------------------------------
	/**
	* @brief  定数
	*/
	//---------------------------------------------------------------------------------------
	// リクエスト名
	public const string REQUEST_NAME = "AppMenuMyPageSubMenuItemComponent";
	// 項目ID
	public enum eMenuID
	{
		Message,	// メッセージ
		Friend,		// フレンド
		Achieve,	// 果し状
		
		/// <summary>
		/// Not a real entry. Initialize rejects it.
		/// </summary>
		MaxID
	};


	//---------------------------------------------------------------------------------------
	/**
	* @brief  メンバ変数
	*/
	//---------------------------------------------------------------------------------------
	public struct sSettingInfo
	{
		public eMenuID id;		// ID
		public int btnGpPri;	// 優先度グループ
		public int btnPri;		// 優先度

		/// <summary>
		/// A btnGpPri of -1 marks that no button was registered, and Release checks for it.
		/// </summary>
		public void Clear()
		{
			id = eMenuID.Message;
			btnGpPri = -1;
			btnPri = -1;
		}
	};


	//---------------------------------------------------------------------------------------
	/**
	* @brief  Inspector上で指定するもの
	*/
	//---------------------------------------------------------------------------------------
	// バッチ
	[SerializeField]
	private GameObject m_batch;

	[SerializeField]
	private GameObject m_bg;


	//---------------------------------------------------------------------------------------
	/**
	* @brief  メンバ変数
	*/
	//---------------------------------------------------------------------------------------
	private sSettingInfo m_settingInfo;		// 設定情報


	//---------------------------------------------------------------------------------------
	/**
	* @brief  シーケンス
	*/
	//---------------------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppMenuMyPageSubMenuItemComponent()
	{
		// Clearing here means Release called before Initialize skips DeleteButton.
		m_settingInfo.Clear();
	}

	/// <summary>
	/// 開放
	/// </summary>
	public void Release()
	{
		// ボタン削除
		if (m_settingInfo.btnGpPri != -1)
		{
			// Deletes the button from the group it was registered in, using the stored btnGpPri.
			AppButtonEventManager.Instance().DeleteButton(m_settingInfo.btnGpPri, gameObject);
		}
	}


	//---------------------------------------------------------------------------------------
	/**
	* @brief  更新
	*/
	//---------------------------------------------------------------------------------------
	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
	}


	//---------------------------------------------------------------------------------------
	/**
	* @brief  御本家
	*/
	//---------------------------------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="info"></param>
	/// <returns></returns>
	public bool Initialize(sSettingInfo info)
	{
		// Rejects MaxID before anything is stored, so the entry keeps its cleared settings.
		if (info.id == eMenuID.MaxID)
		{
			return false;
		}
		// Stored first because InitButtonEvent and InitButtonIcon both read m_settingInfo.
		m_settingInfo = info;

		if (InitButtonEvent() == false)
		{
			aeDebug.Warning("初期化失敗");
			return false;
		}

		if (InitButtonIcon() == false)
		{
			aeDebug.Warning("初期化失敗");
			return false;
		}

		return true;
	}


	/// <summary>
	/// ボタンイベント初期化
	/// </summary>
	/// <returns></returns>
	private bool InitButtonEvent()
	{
		// ボタンイベント登録
		if (AppButtonEventManager.Instance().IsRegistButton(m_settingInfo.btnGpPri, gameObject) == false)
		{
			// The check keeps a repeated Initialize from registering this object twice.
			AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.btnPri, gameObject);
		}

		return true;
	}

	/// <summary>
	/// ボタンアイコン初期化
	/// </summary>
	/// <returns></returns>
	private bool InitButtonIcon()
	{
		// Starts false, so an id without a case would fail. The achievement case always succeeds.
		bool rc = false;

		switch (m_settingInfo.id)
		{
			case eMenuID.Message:
				rc = InitMessageIcon();
				break;

			case eMenuID.Friend:
				rc = InitFriendIcon();
				break;

			case eMenuID.Achieve:
				rc = InitAchieveIcon();
				break;
		}

		return rc;
	}

	/// <summary>
	/// メッセージアイコン初期化
	/// </summary>
	/// <returns></returns>
	private bool InitMessageIcon()
	{
		if (UpdateMessageBatch() == false)
		{
			aeDebug.Warning("メッセージアイコン初期化失敗");
			return false;
		}

		return true;
	}

	/// <summary>
	/// フレンドアイコン初期化
	/// </summary>
	/// <returns></returns>
	private bool InitFriendIcon()
	{
		if (UpdateFriendBatch() == false)
		{
			aeDebug.Warning("フレンドアイコン初期化失敗");
			return false;
		}

		return true;
	}

	/// <summary>
	/// 果し状アイコン初期化
	/// </summary>
	/// <returns></returns>
	private bool InitAchieveIcon()
	{
		return true;
	}

	/// <summary>
	/// その他アイコン初期化
	/// </summary>
	/// <returns></returns>
	private bool InitEtcIcon()
	{
		// Sets the text only if this object has a label component, and returns true either way.
		aeNGUILabelExtend label = gameObject.GetComponent<aeNGUILabelExtend>();
		if (label != null)
		{
			label.text = "その他";
		}
		return true;
	}

	/// <summary>
	/// バッチ表示更新
	/// </summary>
	/// <returns></returns>
	public bool UpdateBatch()
    {
        switch (m_settingInfo.id)
        {
            case eMenuID.Message:
                // Once the tutorial "tutorial.renewal_st" has ended, the count comes from the
                // my-page result. Before that, it is the size of the message user list.
                if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st"))
                    return UpdateMessageBatch();
                else
                    return UpdateMessageBatch(AppApplicationManager.GetMsgUserListInstance().Count);
		    case eMenuID.Friend:
			    return UpdateFriendBatch();
		    case eMenuID.Achieve:
			    return UpdateAchieveBatch();
        }
		// Reached only for MaxID, which leaves the badge alone.
		return true;
	}

	/// <summary>
	/// バッチ表示更新
	/// </summary>
	/// <returns></returns>
	public bool SetBach(int value)
	{
		// Shows an explicit count instead of the my-page result. The achievement case changes
		// nothing.
		switch (m_settingInfo.id)
		{
			case eMenuID.Message:
				return UpdateMessageBatch(value);
			case eMenuID.Friend:
				return UpdateFriendBatch(value);
			case eMenuID.Achieve:
				return UpdateAchieveBatch(value);
		}
		return true;
	}

	/// <summary>
	/// メッセージバッチ
	/// </summary>
	/// <returns></returns>
	private bool UpdateMessageBatch(int value = int.MinValue)
	{
		AppBatchSettingComponent batch = gameObject.GetComponent<AppBatchSettingComponent>();
		if (batch == null)
		{
			aeDebug.Warning("メッセージバッチ更新失敗");
			return false;
		}

		// int.MinValue is the sentinel for reading the my-page result, so a real count equal to
		// int.MinValue can never be shown. If there is no result yet, the badge is left unchanged
		// and true is returned.
		if (value == int.MinValue)
		{
			if (AppApplicationManager.GetMyPageResultInstance() == null)
			{
				return true;
			}
			batch.SetCount(AppApplicationManager.GetMyPageResultInstance().GetMessageBatch());
		}
		else
		{
			batch.SetCount(value);
		}

		return true;
	}

	/// <summary>
	/// フレンドバッチ
	/// </summary>
	/// <returns></returns>
	private bool UpdateFriendBatch(int value = int.MinValue)
	{
		AppBatchSettingComponent batch = gameObject.GetComponent<AppBatchSettingComponent>();
		if (batch == null)
		{
			aeDebug.Warning("フレンドバッチ更新失敗");
			return false;
		}

		// Same sentinel as the message badge, but this one reads the friend request count.
		if (value == int.MinValue)
		{
			if (AppApplicationManager.GetMyPageResultInstance() == null)
			{
				return true;
			}
			batch.SetCount(AppApplicationManager.GetMyPageResultInstance().GetFriendReqBatch());
		}
		else
		{
			batch.SetCount(value);
		}

		return true;
	}

	/// <summary>
	/// 果し状バッチ
	/// </summary>
	/// <returns></returns>
	private bool UpdateAchieveBatch(int value = int.MinValue)
	{
		// The achievement badge is never changed here, whatever the value.
		return true;
	}



	//---------------------------------------------------------------------------------------
	/**
	* @brief  開始・終了通知
	*/
	//---------------------------------------------------------------------------------------
	/* 項目最初の表示 */
	public void Show(bool batch_flag = false)
	{
		switch (m_settingInfo.id)
		{
			case eMenuID.Achieve:
				// The achievement entry shows only when GetActivateAchieve allows it. Its new
				// marker follows batch_flag only while the entry is active.
				gameObject.SetActive(AppModuleConstHelper.GetActivateAchieve());
				if (gameObject.activeSelf == true)
				{
					if (m_batch != null)
					{
						// メニューで new 有無を切り替える
						m_batch.SetActive(batch_flag);
					}
				}
				break;
			default:
				// All other entries are always shown, and batch_flag is ignored for them.
				gameObject.SetActive(true);
				break;
		}
	}

	/* 項目消す */
	public void Hide()
	{
		switch (m_settingInfo.id)
		{
		 	default:
				// Every id takes this path, so Hide deactivates any entry.
				gameObject.SetActive(false);
			break;
		}
	}

	/* ボタン無効設定 */
	public void SetEnableButton(bool state)
	{
		if (m_bg == null)
		{
			return;
		}

		// When disabled, the background sprite is set to half colour; when enabled, it is set to
		// clear colour.
		AppModuleSpriteHelper.SetButtonActive(m_bg, state);

		if (state == true)
		{
			AppModuleSpriteHelper.SetButtonColor(m_bg, AppModuleSpriteHelper.eButtonColor.ClearColor);
		}
		else
		{
			AppModuleSpriteHelper.SetButtonColor(m_bg, AppModuleSpriteHelper.eButtonColor.HalfColor);
		}
	}


	/* 設定取得 */
	public sSettingInfo GetSettingInfo()
	{
		// Returns a copy of the struct, so changing it does not affect this entry.
		return m_settingInfo;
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

		return base.gameObject.Equals(button);
	}


	//果し状WebViewの表示
	private void ShowAchievementWebView()
	{
		// ウェブビュー
		AppMenuWebViewWindowComponent.stSettingInfo setting_info = new AppMenuWebViewWindowComponent.stSettingInfo();
		setting_info.end_prg = OnEndAchieveWebView;
		setting_info.cancel_prg = OnCancelAchieveWebView;
		// The full address is the web view domain followed by the achievement path, joined without
		// a separator.
		setting_info.url = AppModuleConstHelper.GetWebViewDomain() + AppModuleConstHelper.GetAchievementURL();
		AppMenuWebViewWindowComponent.GetInstance().Show(setting_info);
	}
	

	//---------------------------------------------------------------------------------------
	/**
	* @brief  選択通知
	*/
	//---------------------------------------------------------------------------------------
	public void OnSelectButton()
	{
		switch (m_settingInfo.id)
		{
			case eMenuID.Message:
				// Message selection always changes room, with no tutorial check.
				AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MESSAGE);
				break;

			case eMenuID.Friend:
				// 新IGチュートリアル終了か
				if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == true)
				{
					AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_FRIEND_MENU);
				}
				// Before the tutorial "tutorial.renewal_st.afterIg" ends, selecting the friend
				// entry does nothing.
				break;

			case eMenuID.Achieve:
				// 新IGチュートリアル終了か
				if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == true)
				{
					// 果し状チュートリアル終了チェック
					if (AppModuleTutorialHelper.IsEnd("tutorial.ftt.achievement") == true)
					{
						// Once the achievement tutorial is done, the web view opens at once.
						// Otherwise the tutorial asset is loaded first, and the web view follows
						// when it ends.
						ShowAchievementWebView();
					}
					else
					{
						LoadTutorialAsset();
					}
				}
				

				break;
		}
	}

	/// <summary>
	/// チュートリアル用アセットロード
	/// </summary>
	public void LoadTutorialAsset()
	{
		// ロード中フィルター表示
		AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Tutorial);

		// チュートリアルロード
		AppAssetBundleManager.RequestTutorial<GameObject>(9, OnLoadTutorialAssetEnd<GameObject>, false);
	}

	/// <summary>
	/// チュートリアル用アセットロード完了通知
	/// </summary>
	private void OnLoadTutorialAssetEnd<T>(T data, long handle_id,
			aeAssetBundleManager.eDownLoadState state, string error)
	{

		// ダウンロード完了
		if (state != aeAssetBundleManager.eDownLoadState.Success || data == null)
		{
			// A failed or empty load opens the web view without the tutorial, which stays unread.
			AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Tutorial);
			// The front filter shown in LoadTutorialAsset is hidden just above. On the success
			// path it stays up through the tutorial until OnTutorialEnd hides it.
			ShowAchievementWebView();
			return;
		}

		// チュートリアル開始
		if (data != null)
		{
			var mes_atlas_prefab = data as GameObject;
			// The loaded prefab must carry AppModuleTutorialAtlas, whose atlases become the
			// tutorial pages.
			UIAtlas[] mes_atlas = aeGameObject.GetComponent<AppModuleTutorialAtlas>(mes_atlas_prefab).ATLAS;

			AppModuleTutorial.Show(mes_atlas,
				new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", true), OnTutorialEnd);
		}
	}

	/// <summary>
	/// チュートリアル終了通知
	/// </summary>
	private void OnTutorialEnd()
	{
		// ロード中フィルター非表示
		AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Tutorial);

		//チュートリアル終了状態をセットする
		AppModuleTutorialHelper.SetEndStatusDone("tutorial.ftt.achievement");

		//WenViewを表示する
		ShowAchievementWebView();
	}

	private void OnEndAchieveWebView()
	{
		// Sends the web view's end to the home component as EndAchieveWebView, with no data.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageHomeComponent", (int)AppMenuMyPageHomeComponent.eRequestID.EndAchieveWebView, null);
	}

	private void OnCancelAchieveWebView()
	{
		// Same as the end handler, but sends CancelAchieveWebView.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageHomeComponent", (int)AppMenuMyPageHomeComponent.eRequestID.CancelAchieveWebView, null);
	}
}
