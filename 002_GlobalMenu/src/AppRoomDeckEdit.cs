/*
 * Runs the deck-edit menu room through its fade cycle by driving a shared deck-edit component with
 * requests. On the first fade-in it takes the menu object from the shared cache, sets up the
 * global menu, and sends an InitFirst request carrying three callbacks; the standby callback then
 * sends Initialize. Fade-in ends once the component reports that it is initialized. Fade-out
 * releases the component, hands the object back to the cache, and ends when m_object is null. The
 * back-end callback leaves for the my-page room.
 */
using UnityEngine;
using System;

/// <summary>
/// ToAppMenu:デッキ編集クラス.
/// </summary>
public class AppRoomDeckEdit : AppRoomBaseExtend
{
	/// <summary>
	/// コンポーネントインスタンス生成リクエスト名.
	/// </summary>
	public const string REQUEST_NAME = "AppRoomDeckEdit";

	/// <summary>
	/// ステータスID.
	/// </summary>
	private enum eStatusID
	{
		Invalid = 0,
		WaitStandby,
		WaitInitialize,
		Action,
		//終了.
		EndMenu,
	}

	/// <summary>
	/// 初期化完了.
	/// </summary>
	private bool m_initialized = false;
	/// <summary>
	/// オブジェクト.
	/// </summary>
	private GameObject m_object = null;
	/// <summary>
	/// コンポーネント.
	/// </summary>
	private AppMenuDeckEdit.AppMenuDeckEditComponent m_component = null;
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppRoomDeckEdit()
	{
		//初期化処理.
		m_initialized = false;
		aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMListScene, 0.33f);
		return;
	}
	
	/// <summary>
	/// 解放.
	/// </summary>
	public override void Dispose()
	{
		Release();
		base.Dispose();
	}
	/// <summary>
	/// 実行.
	/// </summary>
	public override void Execution()
	{
		base.Execution();
		
		if (false == m_initialized)
		{	//初期化未完了.
			return;
		}
	}
	/// <summary>
	/// フェードイン開始.
	/// ※作成後に初回のみしか来ない.
	/// </summary>
	public override void OnFadeInStart(aeRoomConnector con, bool reverse)
	{
		if( m_initialized == false )
		{	//初期化未完了.
			InitFirst();
		}
	}
	/// <summary>
	/// フェードイン中.
	/// </summary>
	public override void OnFadeInExec(aeRoomConnector con, bool reverse)
	{
		if (null == m_component)
		{	/* 異常事態.*/
			return;
		}
		
		// Fade-in finishes only when the component reports it is initialized; until then
		// IsFadeInEnd stays false.
		m_initialized = m_component.IsInitialized();
	}
	/// <summary>
	/// フェードイン終了判定.
	/// </summary>
	public override bool IsFadeInEnd()
	{
		return m_initialized;
	}

	/// <summary>
	/// フェードアウト開始.
	/// ※この関数が呼ばれたら内包するGameObjectを破棄するなりすること.
	/// </summary>
	public override void OnFadeOutStart(aeRoomConnector con, bool reverse)
	{
		// Release runs before the base call and sets m_object to null, so IsFadeOutEnd is already
		// true afterwards.
		Release();
		base.OnFadeOutStart(con,reverse);
	}
	/// <summary>
	/// フェードアウト中.
	/// </summary>
	public override void OnFadeOutExec(aeRoomConnector con, bool reverse)
	{
		base.OnFadeOutExec(con,reverse);
	}
	/// <summary>
	/// フェードアウト終了判定.
	/// </summary>
	public override bool IsFadeOutEnd()
	{
		//全て破棄したら終わり.
		return (m_object == null);
	}
	
	/// <summary>
	/// 解放.
	/// </summary>
	private void Release()
	{
		if (null != m_component)
		{	//コンポーネントの終了処理.
			m_component.Release();
		}
		// The object is handed back to the shared cache. Every field is reset, and m_initialized
		// being false lets fade-in polling start over.
		AppShareCacheObject.Instance().DeleteObject(m_object);
		m_object = null;
		m_component = null;
		m_initialized = false;
	}
	private void InitFirst()
	{
		// Runs only from the Invalid state; once WaitStandby is set, later fade-in starts do
		// nothing. The early returns below leave the state Invalid, so a later call tries again.
		if( m_rno0 != (int)eStatusID.Invalid )
		{
			return;
		}
		
		/* 共通オブジェクトを生成.*/
		m_object = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/DeckEdit/DeckEditRoot");
		if (null == m_object)
		{	/* あれ？いない？ */
			return;
		}
		m_object.SetActive(true);
		//コンポーネント取得.
		AppMenuDeckEdit.AppMenuDeckEditComponent com = aeGameObject.GetComponent<AppMenuDeckEdit.AppMenuDeckEditComponent>( m_object );
		if (null == com)
		{	//あれ？いない？.
			return;
		}
		m_component = com;

		// When the top back-menu entry leads to the tutorial room, that entry is popped from the
		// back stack.
		if(AppMenuBackProgress.Instance().Peek().connector.GetToRoomId() == AppRoomManager.ROOM_ID_TUTORIAL)
		{
			//バックメニュー解除.
			AppMenuBackProgress.Instance().Pop();
		}
		
		/* メニュー初期 */
		InitGlobalMenu();
		
		//コンポーネント初期化.
		AppMenuDeckEdit.AppMenuDeckEditComponent.sSettingInfo sInfo = new AppMenuDeckEdit.AppMenuDeckEditComponent.sSettingInfo();
		sInfo.standbyPrg = new AppMenuDeckEdit.AppMenuDeckEditComponent.OnStandby( OnStandbyFunction );
		sInfo.backEndPrg = new AppMenuDeckEdit.AppMenuDeckEditComponent.OnSelectBackEnd( OnSelBackEndFunction );
		sInfo.endPrg = new AppMenuDeckEdit.AppMenuDeckEditComponent.OnSelectEnd( OnSelEndFunction );

		// OnStandbyFunction, passed as standbyPrg, acts only while the state set on the next line,
		// WaitStandby, is current.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuDeckEditComponent", (int)AppMenuDeckEdit.AppMenuDeckEditComponent.eRequestID.InitFirst, sInfo);
		SetRno((int)eStatusID.WaitStandby);
	}
	private void Initialize()
	{
		if (true == m_initialized)
		{
			return;
		}
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuDeckEditComponent", (int)AppMenuDeckEdit.AppMenuDeckEditComponent.eRequestID.Initialize, null);
		SetRno((int)eStatusID.WaitInitialize);
	}
	/* メニュー初期 */
	private void InitGlobalMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(202));
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);
	}
	/// <summary>
	/// 数回.
	/// </summary>
	private void OnStandbyFunction()
	{
		// Calls outside WaitStandby are ignored, and Initialize switches to WaitInitialize, so the
		// Initialize request goes out at most once per standby.
		if( m_rno0 != (int)eStatusID.WaitStandby )
		{
			return;
		}
		if (false == m_initialized)
		{	//初期化未完了.
			Initialize();
		}
	}
	/// <summary>
	/// 元のルームに戻す終了値が返ってきた.
	/// </summary>
	private void OnSelBackEndFunction()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideHelp();
		GlobalMenu.AppGlobalMenu.Instance().HidePhoneInfo();

		// Help and phone info are hidden before the room change; OnSelEndFunction hides the same
		// two but changes no room.
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
	}
	/// <summary>
	/// 終了値が返ってきた.
	/// ※ここを通過してフェードアウト開始する.
	/// </summary>
	private void OnSelEndFunction(object data = null)
	{
		GlobalMenu.AppGlobalMenu.Instance().HideHelp();
		GlobalMenu.AppGlobalMenu.Instance().HidePhoneInfo();
	}
}
