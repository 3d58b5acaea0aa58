using UnityEngine;

/// <summary>
/// キャラクターリスト.
/// </summary>
public class AppRoomCharacterListAbiSet : AppRoomBaseExtend
{
	/// <summary>
	/// リクエスト名.
	/// </summary>
	public const string REQUEST_NAME = "AppRoomCharacterListAbiSet";
	/// <summary>
	/// ステータスID.
	/// </summary>
	private enum eStatusID : int
	{
		/// <summary>
		/// 無効.
		/// </summary>
		Invalid = 0,
		WaitStandby,
		WaitInitialize,
		Action,
		EndMenu,
	};

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppRoomCharacterListAbiSet() : base()
	{
		// 初期化済みフラグを降ろす.
		m_isInitialized = false;
	}

	/// <summary>
	/// 解放.
	/// </summary>
	override public void Dispose()
	{
		base.Dispose();
	}

	/// <summary>
	/// 実行.
	/// </summary>
	override public void Execution()
	{
		base.Execution();
	}

	/// <summary>
	/// 静止.
	/// </summary>
	void Release()
	{
		// 初期化済みフラグを降ろす.
		m_isInitialized = false;

		if (m_characterListCom != null)
		{
			m_characterListCom.Release();
			m_characterListCom = null;
		}

		if (m_characterListObj != null)
		{
			AppShareCacheObject.Instance().DeleteObject(m_characterListObj);
			m_characterListObj = null;
		}
	}

	/// <summary>
	/// 初期化（初回）.
	/// </summary>
	void InitFirst()
	{
		// Runs only from the first state, so a second fade-in does not create a second list.
		if (m_rno0 != (int)eStatusID.Invalid)
		{
			return;
		}

		// BGMを再生.
		aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMListScene, 0.33f);

		// キャラクターリストを表示するためのゲームオブジェクトを作成.
		m_characterListObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterList/CharacterListDetail/CharacterListAbiSetRoot");
		if (m_characterListObj == null)
		{
			return;
		}

		// 作成成功.
		m_characterListCom = m_characterListObj.GetComponent<AppMenuCharacterListDetailComponent>();

		// デフォルト設定.
		m_characterListCom.SetDefault();

		// Room id 7 on top of the back stack is dropped so that going back does not return there;
		// the comment below gives the reason.
		if (AppMenuBackProgress.Instance().Peek().connector.GetToRoomId() == AppRoomManager.ROOM_ID_CHARACTER_LIST_DETAIL)
		{
			// パーティ編成からのキャラ画面へは、プログレスから直にAbilitySet画面を表示したいので、省いて良い.
			AppMenuBackProgress.Instance().Pop();
		}

		// キャラクターリスト設定.
		AppMenuCharacterListDetailComponent.sSettingInfo info = new AppMenuCharacterListDetailComponent.sSettingInfo();
		// This screen opens the list in AbilitySet mode; the rest of the setup matches the detail
		// screen.
		info.transMenuId				= AppMenuCharacterListDetailComponent.eTransMenuID.AbilitySet;
		info.standbyPrg					= OnStandbyFunction;
		info.initializedPrg				= OnInitializedFunction;
		info.backEndPrg					= OnSelBackEndFunction;
		info.endPrg						= OnSelEndFunction;

		// メニューを解放していないので、下記呼び出しはプログレス内でやる必要がない.
		// （初期化時は enabled がfalse なので、GetComponent が動かないため.
		//   メニューオブジェクトへ初期化処理対象のスクリプトは配置しない方が無難だが、
		//   配置してあっても Update() には機能しないので、スクリプトを初期化しても大丈夫ではある）.
		m_characterListObj.SetActive(true);

		// ※プログレス扱いで、プログレス内で処理した場合は初期化時に.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterListDetailComponent", (int)AppMenuCharacterListDetailComponent.eRequestID.InitFirst, info);

		InitGlobalMenu();
		// 処理中.
		SetRno((int)eStatusID.WaitStandby);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	void Initialize()
	{
		if (m_isInitialized)
		{
			return;
		}
		// 初期化済みフラグを立てる.
		m_isInitialized = true;

		// 初期化リクエスト.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterListDetailComponent", (int)AppMenuCharacterListDetailComponent.eRequestID.Initialize);

		// アルファ制御待ち.
		SetRno((int)eStatusID.WaitInitialize);
	}

	/// <summary>
	/// グローバルメニュー初期化.
	/// </summary>
	void InitGlobalMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);

		// During this tutorial step the back button and back filter are hidden, so the player
		// cannot leave the screen.
		if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") &&
			!AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd())
		{
			GlobalMenu.AppGlobalMenu.Instance().HideBackFilter(GlobalMenu.eBackFilterFlgID.Normal);
			GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
		}
	}

	/// <summary>
	/// メニューオブジェクトから待機状態により呼ばれる.
	/// </summary>
	/// <param name="obj"></param>
	void OnStandbyFunction(object obj)
	{
		// Standby callbacks are acted on only while waiting in state 1; Initialize also guards
		// against a second run by its own flag.
		if (m_rno0 != (int)eStatusID.WaitStandby)
		{
			return;
		}

		// 初期化してない.
		if (!m_isInitialized)
		{
			// 初期化.
			Initialize();
		}
	}

	/// <summary>
	/// メニューオブジェクトから初期化完了により呼ばれる.
	/// </summary>
	/// <param name="obj"></param>
	void OnInitializedFunction(object obj)
	{
		SetRno((int)eStatusID.Action);
	}

	/// <summary>
	/// メニューオブジェクトから戻るキーにより呼ばれる.
	/// </summary>
	/// <param name="obj"></param>
	void OnSelBackEndFunction(object obj)
	{
	}

	/// <summary>
	/// メニューオブジェクトから選択終了により呼ばれる.
	/// </summary>
	/// <param name="obj"></param>
	void OnSelEndFunction(object obj)
	{
		// ルーム遷移.
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
	}

	/// <summary>
	/// フェードイン開始.
	/// </summary>
	/// <param name="con">対象の接続クラス.</param>
	/// <param name="reverse">巻き戻しかどうか</param>
	public override void OnFadeInStart(aeRoomConnector con, bool reverse)
	{
		// 初期化（初回）.
		this.InitFirst();
	}

	/// <summary>
	/// フェードイン実行.
	/// </summary>
	/// <param name="con">対象の接続クラス.</param>
	/// <param name="reverse">巻き戻しかどうか</param>
	public override void OnFadeInExec(aeRoomConnector con, bool reverse)
	{
		// 何もしない.
	}

	/// <summary>
	/// フェードイン終了待ち（Exec内でコールさせたい場合はoverride必要）.
	/// </summary>
	/// <returns>終了したらtrue.</returns>
	public override bool IsFadeInEnd()
	{
		// The fade-in ends once the initialize request has been sent, not when the icons have
		// loaded.
		return m_isInitialized;
	}

	/// <summary>
	/// フェードアウト開始.
	/// </summary>
	/// <param name="con">対象の接続クラス.</param>
	/// <param name="reverse">巻き戻しかどうか</param>
	public override void OnFadeOutStart(aeRoomConnector con, bool reverse)
	{
		// 解放.
		this.Release();

		// フェードアウト待ち.
		SetRno((int)eStatusID.EndMenu);

		// 親クラスのイベント呼び出し.
		base.OnFadeOutStart(con, reverse);
	}

	/// <summary>
	/// フェードアウト実行.
	/// </summary>
	/// <param name="con">対象の接続クラス.</param>
	/// <param name="reverse">巻き戻しかどうか</param>
	public override void OnFadeOutExec(aeRoomConnector con, bool reverse)
	{
		// 親クラスのイベント呼び出し.
		base.OnFadeOutExec(con, reverse);
	}

	/// <summary>
	/// フェードアウト終了待ち（Exec内でコールさせたい場合はoverride必要）.
	/// </summary>
	/// <returns>終了したらtrue.</returns>
	public override bool IsFadeOutEnd()
	{
		// Release clears the component, so the fade-out ends as soon as Release has run.
		return m_characterListCom == null;
	}

	// フィールド.
	bool m_isInitialized;
	GameObject m_characterListObj;
	AppMenuCharacterListDetailComponent m_characterListCom;

};
