/*
 * Hosts the Etc screens. It keeps a table of prefab paths indexed by eMenuID, creates child menus
 * under PANEL when they are first needed, and switches between them in response to requests queued
 * under REQUEST_NAME. Each Update drains that queue, so InitFirst, Initialize, ChangeMenu and
 * BackMenu can all arrive as requests. InitFirst must come first, while the status is Invalid, and
 * Initialize proceeds only in the Standby status that InitFirst leaves. The global menu's back
 * button is forwarded to whichever child is current, and Release or OnDestroy unhooks that
 * handler.
 */
using UnityEngine;
using System.Collections.Generic;

/// ====================================================================================================
/// <summary>
/// その他のコンポーネント
/// </summary>
/// ====================================================================================================
public class AppMenuEtcComponent : AppMonoBehaviourBaseMenuExtend
{
    /// <summary> メニューのリクエスト名 </summary>
    public const string REQUEST_NAME = "AppMenuEtcComponent";

    /// <summary> リクエストID </summary>
    public enum eRequestID
    {
        InitFirst, //!<初期化要求
        Initialize, //!<初期化要求
        ChangeMenu, //!<メニュー切り替え要求
        BackMenu, //!<バックメニュー
    }

    /// <summary>
    /// メニューID
    /// </summary>
    public enum eMenuID
    {
        List,
        Profile,
        PlayerName,		/* プレイヤー名の編集 */
        RankName,		/* ランク称号名称の編集 */
        PictureBookList,
        PictureBookDetail,
        UserPolicy, //!<ユーザーポリシー
        ContactUs, //!<お問い合わせ
        SupportMode, //!<サポートモード
        Help, //!<<ヘルプ
        Option, //!<オプション
        ChangeModelTop, //!<はじめからの前の注意事項
        ChangeModelDetail, //!<はじめからの注意事項詳細
        ChangeModel, //!<はじめから
        CreatePassword, //!<データ移行	パスワード確認
        TransitUser, //!<データ移行ユーザ情報編集
        Max,
        Invalid,
    }

    /// <summary>
    /// ステータスID
    /// </summary>
    private enum eStatusID
    {
        Invalid, //!< 無効
        Standby,
        WaitInitialize,
        ActionBase, //!<動作メイン
        MenuEnd, //!<メニュー終了
    }

    //! 設定情報
    public struct stSettingInfo
    {
        /// <summary>
        /// The menu shown by the first ChangeMenu. InitFirst replaces any value at or past Max with
        /// List.
        /// </summary>
        public eMenuID first_menu;
        /// <summary>
        /// These callbacks come from the caller. Initialize overwrites them when it receives a
        /// cCallbackInfo, and Clear sets them to null.
        /// </summary>
        public OnStandby standby_prg;
        public OnSelectBackEnd back_end_prg;
        public OnSelectEnd end_prg;

        public eMenuID startMenu;

        public void Set(stSettingInfo info)
        {
            this.first_menu = info.first_menu;
            this.standby_prg = info.standby_prg;
            this.back_end_prg = info.back_end_prg;
            this.end_prg = info.end_prg;
            this.startMenu = info.startMenu;
        }

        // データを解放する
        public void Clear()
        {
            // Only the callbacks are reset, so first_menu and startMenu keep their values for the
            // next InitFirst to overwrite.
            this.standby_prg = null;
            this.back_end_prg = null;
            this.end_prg = null;
        }
    }

    //! メニュー情報
    public struct stMenuInfo
    {
        /// <summary>
        /// ChangeMenu passes retain to SetActive on the menu being left, so true keeps that menu
        /// active beneath the new one.
        /// </summary>
        public eMenuID menuID;
        public bool retain;		/* 遷移メニュー保持 */

        //! 遷移時に受け渡すオブジェクト
        public object obj;

        public void Set(stMenuInfo info)
        {
            this.menuID = info.menuID;
            this.retain = info.retain;
            this.obj = info.obj;
        }
    }

    //! 設定情報
    private stSettingInfo m_setting_info;

    //! メニュー情報
    private stMenuInfo m_menu_info;

    //! この画面で遷移する時、オブジェクトの親となるオブジェ
    [SerializeField]
    private GameObject PANEL;

    /// <summary>
    /// プレハブのパス
    /// </summary>
    private readonly string[] PREFABS_PATH =
    {
		"Prefabs/Menu/Etc/List/List",
		"Prefabs/Menu/Etc/Profile/Profile",
		"Prefabs/Menu/Etc/Profile/PlayerName",
		"Prefabs/Menu/Etc/Profile/RankName",
		"Prefabs/Menu/Etc/Book/BookList",
		"Prefabs/Menu/Etc/Book/BookDetail",
		"Prefabs/Menu/Etc/UserPolicy/UserPolicy",
		"Prefabs/Menu/Etc/ContactUs/ContactUsMenu",
		"Prefabs/Menu/Etc/SupportModel/SupportModel",
		"Prefabs/Menu/Etc/Help/Help",
		"Prefabs/Menu/Etc/Option/Option",
        "Prefabs/Menu/Etc/ChangeModel/ChangeModelTop",
        "Prefabs/Menu/Etc/ChangeModel/AboutModeMenu",
        "Prefabs/Menu/Etc/ChangeModel/CautionChangeModel",
        "Prefabs/Menu/Etc/ChangeModel/PasswordMenu",
        "Prefabs/Menu/Etc/ChangeModel/DataTakeoverMenu",
	};

    /// <summary>
    /// 現在表示中のメニューのID
    /// </summary>
    private int m_cur_menu_id = (int)eMenuID.Invalid;

    /// <summary>
    /// 表示する次のメニューのID
    /// </summary>
    private int m_next_menu_id = (int)eMenuID.Invalid;

    /// <summary>
    /// メニューの一覧
    /// </summary>
    private AppMonoBehaviourBaseMenuBaseExtend[] m_menu_list = new AppMonoBehaviourBaseMenuBaseExtend[(int)eMenuID.Max];
    
    /// <summary>
    /// アップデート
    /// </summary>
    private void Update()
    {
        // Requests are handled before the status switch, so a ChangeMenu that is already queued
        // takes effect in this Update.
        UpdateRequest();

        switch ((eStatusID)m_rno0)
        {
            case eStatusID.Invalid:
                {
                    break;
                }
            case eStatusID.Standby:
                {
                    break;
                }
            case eStatusID.WaitInitialize:
                {
                    break;
                }
            case eStatusID.ActionBase:
                {
                    break;
                }
            case eStatusID.MenuEnd:
                {
                    break;
                }
        }

        // While the global menu reports Etc as its current selection, every Update queues a change
        // to List. UpdateRequest handles that change at the start of a later Update.
        if (IsSelectGlobalEtcButton())
        {
            ChangeEtcTopMenu();
        }
    }

    /// <summary>
    /// 破棄処理
    /// </summary>
    public override void OnDestroy()
    {
        // Each created child is torn down through its own OnDestroy and dropped. The list itself
        // is then set to null, which Release checks for.
        if (m_menu_list != null)
        {
            for (int i = 0; i < m_menu_list.Length; i++)
            {
                if (m_menu_list[i] != null)
                {
                    m_menu_list[i].OnDestroy();
                    m_menu_list[i] = null;
                }
            }
            m_menu_list = null;
        }

        GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent( OnSelGlobalMenuBack );

        base.OnDestroy();
    }

    /// <summary>
    /// メニューを閉じる
    /// </summary>
	public void Release()
    {
        // Clearing m_isInitialized and setting the status to Invalid reopen the guard in InitFirst
        // for the next run.
        this.m_isInitialized = false;
        this.SetRno((int)eStatusID.Invalid);
        this.SetMenuStatusID(eMenuStatusID.Standby);

        this.m_setting_info.Clear();
        // With the current ID back at Invalid, the next ChangeMenu skips hiding a previous menu.
        m_cur_menu_id = (int)AppMenuEtcComponent.eMenuID.Invalid;
        m_next_menu_id = (int)AppMenuEtcComponent.eMenuID.Invalid;

        // Children are hidden but not destroyed, so a later InitFirst and ChangeMenu reuse the
        // prefabs already created.
        if (this.m_menu_list != null)
        {
            foreach (AppMonoBehaviourBaseMenuBaseExtend menu in this.m_menu_list)
            {
                if (menu != null)
                {
                    menu.OnHide();
                    menu.SetActive(false);
                }
            }
        }

        GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent( OnSelGlobalMenuBack );
    }

    /// <summary>
    /// 外部からのリクエスト操作
    /// </summary>
	private void UpdateRequest()
    {
        AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
        // Handles every entry Get yields for this name in one pass, so a single Update can run
        // several requests.
        while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref info))
        {
            AppMenuEtcComponent.eRequestID req_id = (AppMenuEtcComponent.eRequestID)info.detail.req_id;
            switch (req_id)
            {
                case AppMenuEtcComponent.eRequestID.InitFirst:
                    {
                        this.InitFirst(info.detail.data);
                        break;
                    }
                case AppMenuEtcComponent.eRequestID.Initialize:
                    {
                        // The Initialize request carries a cCallbackInfo as its data, not a
                        // settings struct.
                        this.Initialize(null, (AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo)info.detail.data);
                        break;
                    }
                case AppMenuEtcComponent.eRequestID.ChangeMenu:
                    {
                        ChangeMenu(info.detail.data);
                        break;
                    }
                case AppMenuEtcComponent.eRequestID.BackMenu:
                    {
                        this.OnMenuEnd();
                        break;
                    }
            }
        }
    }
	
    /// <summary>
    /// 初期化
    /// </summary>
    public override void InitFirst(object data = null)
    {
        // Runs once per Release cycle. It returns early once the component is initialized or
        // whenever the status is not Invalid.
        if (this.m_isInitialized || m_rno0 != (int)eStatusID.Invalid)
        {
            return;
        }

        {
            // data must be a boxed stSettingInfo, because unboxing null or another type throws.
            this.m_setting_info.Set((stSettingInfo)data);
        }
		
        AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.Etc);

        m_next_menu_id = (int)m_setting_info.first_menu;

        // An out-of-range first menu falls back to List. Both Invalid (17) and Max (16) pass this
        // check and become 0.
        if (m_next_menu_id >= (int)eMenuID.Max)
        {
            m_next_menu_id = 0;
        }

        // The back-button handler is registered here and released in Release or OnDestroy.
        GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent( OnSelGlobalMenuBack );
        // InitFirstRootMenu runs standby_prg and sets WaitInitialize. The next line then sets
        // Standby, which is the status Initialize waits for.
        this.InitFirstRootMenu(data);
        this.SetRno((int)eStatusID.Standby);
        this.SetMenuStatusID(eMenuStatusID.Standby);
    }

    /// <summary>
    /// ルートメニューの初期化
    /// </summary>
    private bool InitFirstRootMenu(object data)
    {
        OnStandbyMenu();
		
        this.SetRno((int)eStatusID.WaitInitialize);
        return true;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
    {
        if (m_rno0 != (int)eStatusID.Standby)
        {
            return;
        }

        // Callbacks passed here replace those from the settings struct. A null callback leaves the
        // settings' callbacks in place.
        if (callback != null)
        {
            m_setting_info.standby_prg = callback.onStandby;
            m_setting_info.back_end_prg = callback.onSelBackEnd;
            m_setting_info.end_prg = callback.onSelEnd;
        }

        this.m_isInitialized = true;
		
        AppBGComponent.ChangeActiveBg();
        // Called with no data, so it shows the m_next_menu_id set by InitFirst and reuses the
        // retain flag left in m_menu_info, which is false on first use.
        this.ChangeMenu();

        this.SetRno((int)eStatusID.ActionBase);
        this.SetMenuStatusID(eMenuStatusID.Active);
		
        this.OnInitializeEnd();
    }

    /// <summary>
    /// メニュー切り替え
    /// </summary>
    public static void RequestChangeMenu(eMenuID menu_id, bool retain = false, string request_name = REQUEST_NAME, object obj = null)
    {
        stMenuInfo info = new stMenuInfo();
        info.menuID = menu_id;
        info.retain = retain;
        info.obj = obj;

        // The second name is the one UpdateRequest reads with, so the switch happens when this
        // component drains its queue, not here. request_name is passed as the first name.
        AppRequestInfo.Instance().Add(request_name, REQUEST_NAME, (int)eRequestID.ChangeMenu, (object)info);
    }

    /// <summary>
    /// メニュー切り替え
    /// </summary>
    private void ChangeMenu(object data = null)
    {
        // With no data, the previous m_menu_info, including retain, stays in effect and
        // m_next_menu_id is used as it is.
        if (data != null)
        {
            m_menu_info.Set((stMenuInfo)data);
            m_next_menu_id = (int)m_menu_info.menuID;
        }

        // 前に居たメニューを非表示
        if (m_cur_menu_id < (int)AppMenuEtcComponent.eMenuID.Max)
        {
            // When retain is true, the old menu stays active beneath the new one, and OnHide runs
            // in both cases. The Max check also skips this step when the current ID is Invalid.
            m_menu_list[m_cur_menu_id].SetActive(m_menu_info.retain);

            m_menu_list[m_cur_menu_id].OnHide();
        }

        if (m_next_menu_id < (int)AppMenuEtcComponent.eMenuID.Max)
        {
            // Prefabs are created on first use, and PREFABS_PATH must list its paths in eMenuID
            // order, so PictureBookDetail (5) loads the sixth entry. InitFirst runs only on
            // creation, while Initialize runs every time the menu is shown.
            if (m_menu_list[m_next_menu_id] == null)
            {
                m_menu_list[m_next_menu_id] = this.CreatePrefab(PREFABS_PATH[m_next_menu_id]);
                m_menu_list[m_next_menu_id].InitFirst();
            }

            m_menu_list[m_next_menu_id].SetActive(true);

            m_menu_list[m_next_menu_id].Initialize();
        }

        // The current ID is updated even when the next ID is out of range, in which case no menu
        // is shown.
        m_cur_menu_id = m_next_menu_id;
    }

    /// <summary>
    /// プレハブのインスタンス
    /// </summary>
    private AppMonoBehaviourBaseMenuBaseExtend CreatePrefab(string path)
    {
        GameObject prefab = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIMenu, path);
        AppMonoBehaviourBaseMenuBaseExtend component = aeGameObject.GetComponent<AppMonoBehaviourBaseMenuBaseExtend>(prefab);

        // Local position and scale are read before AddChild and written back after it, so the
        // prefab keeps its own placement under PANEL.
        Vector3 local_position = component.GetLocalPosition();
        Vector3 local_scale = component.GetLocalScale();

        aeGameObject.AddChild(PANEL, prefab);
        component.SetLocalPosition(local_position);
        component.SetLocalScale(local_scale);

        return component;
    }

    /// <summary> 初期化終了 </summary>
	public void OnInitializeEnd( object obj = null )
    {
        this.SetRno((int)eStatusID.ActionBase);
    }

    /// <summary>
    /// 初期化終了待機
    /// </summary>
    private void OnStandbyMenu(object obj = null)
    {
        if (m_setting_info.standby_prg != null)
        {
            m_setting_info.standby_prg(null);
        }
    }

    /// <summary thread = "batch">
    /// メニュー選択終了通知
    /// </summary>
    private void OnSelBackEnd(object obj = null)
    {
    }

	/// <summary>
	/// グローバルメニューでバックやられた場合の処理
	/// </summary>
	private void OnSelGlobalMenuBack()
	{
        // The handler stays registered until Release or OnDestroy, so presses that arrive while
        // this GameObject is inactive are ignored here.
        if (gameObject.activeSelf == false)
        {
            return;
        }

		switch( (eStatusID)m_rno0 )
		{
			case eStatusID.Standby:
			case eStatusID.ActionBase:
				// Only a current ID below Max whose menu has been created receives the back press.
				// The child decides what back means; the book detail screen, for one, returns to
				// its list.
				if (m_cur_menu_id < (int)AppMenuEtcComponent.eMenuID.Max)
				{
                    if (m_menu_list[m_cur_menu_id] == null)
                    {
                        return;
                    }
                    m_menu_list[m_cur_menu_id].OnBackMenu();
				}
				break;
		}
	}
	
    /// <summary> メニュー終了通知 </summary>
    private void OnMenuEnd()
    {
        // Reached through a BackMenu request. The end callback is called with null.
        if (m_setting_info.end_prg != null)
        {
            m_setting_info.end_prg(null);
        }
    }

    /// <summary>
    /// その他のトップ画面へ遷移
    /// </summary>
    private void ChangeEtcTopMenu()
    {
        RequestChangeMenu( AppMenuEtcComponent.eMenuID.List );
    }

    /// <summary>
    /// グローバルメニューでその他ボタンが選択されているか判定を行う
    /// </summary>
    /// <returns> 選択されている場合は真 </returns>
    private bool IsSelectGlobalEtcButton()
    {
        return GlobalMenu.AppGlobalMenu.Instance().GetCurrentSelectingButton() == GlobalMenu.eButtonTypeID.Etc;
    }
}
