/*
 * Hosts the change-to-ability menu as a room driven by fade callbacks. On fade-in start it takes
 * the menu prefab from the shared cache and prepares the global menu. It then queues InitFirst to
 * the menu component with callbacks that both switch to the my-page room. Fade-in completes once
 * the component reports IsInitialized. Fade-out start releases everything, and fade-out completes
 * once the menu object reference is cleared.
 */
using UnityEngine;
using GlobalMenu;

/////////////////////////////////////////////////////////////////////////
// チェンジャビリティルーム.
/////////////////////////////////////////////////////////////////////////
public class AppRoomChangeToAbility : AppRoomBaseExtend
{
	public const string REQUEST_NAME = "AppRoomChangeToAbility";

	// 初期化済みフラグ.
	private bool		m_initialized;
	// メニューオブジェクト.
	private GameObject	m_object;
	// メニューコンポーネント.
	private AppMenuChangeToAbility.AppMenuChangeToAbilityComponent	m_component;

	///////////////////////////////////////////////////////
	// 継承オーバーライド.

	// コンストラクタ.
	public AppRoomChangeToAbility()
	{
		m_initialized		= false;

		// The BGM changes as soon as the room object is constructed, before any fade callback.
		aeSoundManager.GetBGM().ChangePlay( aeSoundFileName.eList.BGMListScene , 0.33f );

		return;
	}

	/// 破棄.
	public override void		Dispose()
	{
		Release();
		base.Dispose();
		return;
	}

	/// 起動、最初の呼出はStart()直後に実行される.
	public override	void	Execution()
	{
		base.Execution();

		if(!m_initialized){
			return;
		}
		return;
	}

	// 解放.
	private	void		Release()
	{
		if(m_component != null){
			m_component.Release();
		}
		AppShareCacheObject.Instance().DeleteObject(m_object);
		m_object		= null;
		m_component		= null;
		// Clearing m_initialized makes a later fade-in run InitFirst again.
		m_initialized	= false;
		return;
	}

	//--------------------------------------------------------------------

	// 初回初期化準備.
	private	void	InitFirst()
	{
		// オブジェクトの取得.
		m_object = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/ChangeToAbility/ChangeToAbilityRoot");
		if(m_object == null){
			// If the prefab or the component is missing, m_component stays null. OnFadeInExec then
			// never updates m_initialized, and IsFadeInEnd keeps returning false.
			return;
		}
		m_object.SetActive(true);

		// コンポーネント取得.
		AppMenuChangeToAbility.AppMenuChangeToAbilityComponent comp =
			aeGameObject.GetComponent<AppMenuChangeToAbility.AppMenuChangeToAbilityComponent>(m_object);
		if(comp == null){
			return;
		}
		m_component = comp;

		// 戻る先復帰.
		AppMenuBackProgress.stProgInfo backProg = AppMenuBackProgress.Instance().Peek();
		// The top back-progress entry is popped only when it leads to this room, so arriving here
		// consumes only its own entry.
		if( backProg.connector.GetToRoomId() == AppRoomManager.ROOM_ID_CHANGE_TO_ABILITY ){
			AppMenuBackProgress.Instance().Pop();
		}

		// グローバルメニュー初期化.
		InitGlobalMenu();

		// 初期化.
		m_component.SetDefault();

		// 設定の取得.
		AppMenuChangeToAbility.AppMenuChangeToAbilityComponent.sSettingInfo settingInfo = new	AppMenuChangeToAbility.AppMenuChangeToAbilityComponent.sSettingInfo();
		settingInfo.standbyPrg			= new AppMenuChangeToAbility.AppMenuChangeToAbilityComponent.OnStandby( OnStandbyFunction );
		settingInfo.backEndPrg			= new AppMenuChangeToAbility.AppMenuChangeToAbilityComponent.OnSelectBackEnd( OnSelBackEndFunction );
		settingInfo.endPrg				= new AppMenuChangeToAbility.AppMenuChangeToAbilityComponent.OnSelectEnd( OnSelEndFunction );

		// リクエスト設定.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuChangeToAbilityComponent", (int)AppMenuChangeToAbility.AppMenuChangeToAbilityComponent.eRequestID.InitFirst, settingInfo);

		// The menu picks this request up when its Update drains the queue, not during this call.
		return;
	}

	// 初期化.
	private	void	Initialize()
	{
		if(m_initialized){
			return;
		}
		return;
	}

	// グローバルメニューの初期化.
	private	void	InitGlobalMenu()
	{
		AppGlobalMenu.Instance().Show();
		// 端末情報表示.
		AppGlobalMenu.Instance().ShowPhoneInfo();
		// ヘルプ設定.
		AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(804));
		AppGlobalMenu.Instance().SetRootActive(true);

		return;
	}

	//--------------------------------------------------------------------

	private void	OnStandbyFunction()
	{
	}

	/// <summary>
	/// Both the back end and the normal end go to the my-page connector.
	/// </summary>
	private void	OnSelBackEndFunction()
	{
		// ルーム移行.
		AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
	}
	private void	OnSelEndFunction()
	{
		// ルーム移行.
		AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_MY_PAGE );
	}

	//--------------------------------------------------------------------

    /*!
	 * フェードイン開始処理
	 * @par		フェード遷移コネクター
	 * @par		フェード反転か.
	 * @return	なし
	 */
	public override	void	OnFadeInStart( aeRoomConnector con, bool reverse )
	{
		if(!m_initialized){
			InitFirst();
		}
		return;
	}
    /*!
	 * フェードイン実行処理
	 * @par		フェード遷移コネクター
	 * @par		フェード反転か.
	 * @return	なし
	 */
	public override	void	OnFadeInExec( aeRoomConnector con, bool reverse )
	{
		if(m_component == null){
			return;
		}
		// This is copied on every fade-in exec call, so IsFadeInEnd turns true once the
		// component's Initialize has run, after the root menu reports standby.
		m_initialized	= m_component.IsInitialized();
		return;
	}
    /*!
	 * フェードイン終了監視.
	 * @par		なし.
	 * @return	true	フェードイン完了
	 * @return	false	フェードイン未了.
	 */
	public override	bool	IsFadeInEnd()
	{
		return	m_initialized;
	}
    /*!
	 * フェードアウト開始指示通知.
	 * @par		フェードコネクター.
	 * @par		フェードの反転か.
	 * @return	なし.
	 */
	public override	void	OnFadeOutStart( aeRoomConnector con, bool reverse )
	{
		// Release runs first and clears m_object, which IsFadeOutEnd checks.
		Release();
		base.OnFadeOutStart( con, reverse );
		return;
	}
    /*!
	 * フェードアウト実行処理.
	 * @par		フェードコネクター.
	 * @par		フェードの反転か.
	 * @return	なし.
	 */
	public override	void	OnFadeOutExec( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutExec( con, reverse );
		return;
	}
    /*!
	 * フェードアウト終了監視.
	 * @par		なし.
	 * @return	true	フェードアウト完了
	 * @return	false	フェードアウト未了.
	 */
	public override	bool	IsFadeOutEnd()
	{
		// True right after the Release in OnFadeOutStart, and also when InitFirst never obtained
		// an object.
		return	m_object == null;
	}
};
