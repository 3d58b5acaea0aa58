/*
 * Room that shows the tutorial menu. On fade-in it loads the TutorialRoot prefab and drops a
 * back-navigation entry that leads to the tutorial room. It then hides the global menu except its
 * root, takes the first queued request data for REQUEST_NAME and passes it to
 * AppMenuTutorialComponent.Initialize. Fade-in ends once that component reports it is initialized.
 * Fade-out begins by releasing everything and ends once the object is gone.
 */
using UnityEngine;

public class AppRoomTutorial : AppRoomBaseExtend
{
    /// <summary>
    /// Key used to read, and then delete, the pending request data addressed to this room.
    /// </summary>
    public const string	REQUEST_NAME = "AppRoomTutorial";
    
    /// <summary>
    /// Set only from the component's IsInitialized during fade-in; it gates both fade-in completion
    /// and Execution.
    /// </summary>
    private bool                m_initialized;
    private GameObject          m_object;
    private AppMenuTutorial.AppMenuTutorialComponent m_component;

    public AppRoomTutorial()
    {
        m_initialized = false;
        // The scene BGM changes as soon as the room object is constructed, before any fade, with
        // 0.33f passed to ChangePlay.
        aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMListScene, 0.33f);
    }

    public override void    Dispose()
    {
        Release();
        base.Dispose();
    }

    public override void Execution()
    {
        base.Execution();
        if(m_initialized == false)
        {
            return;
        }
    }

    private     void    Release()
    {
        if(m_component != null)
        {
            m_component.Release();
        }

        aeGameObject.Delete(m_object);

        m_object = null;
        m_component = null;
        m_initialized = false;
        // Debug menu entries tagged Tutorial are removed on every release.
        aeDebugMenu.RemoveTag("Tutorial");
    }

    private void    InitFirst()
    {
        // If the prefab or its component is missing, InitFirst stops early and m_component stays
        // null. m_initialized then never turns true, so the fade-in never completes.
        m_object = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIMenu, "Prefabs/Menu/Tutorial/TutorialRoot");
        if(m_object == null)
        {
            return;
        }

        m_object.SetActive(true);

        AppMenuTutorial.AppMenuTutorialComponent com = aeGameObject.GetComponent<AppMenuTutorial.AppMenuTutorialComponent>(m_object);
        if(com == null)
        {
            return;
        }

        m_component = com;

        //    直前のシーンへの戻りタスクを破棄
        var stack_progress = AppMenuBackProgress.Instance().Peek();
        // Only the top entry is checked. It is popped when it leads to the tutorial room, so going
        // back does not land here again.
        if(stack_progress.connector.GetToRoomId() == AppRoomManager.ROOM_ID_TUTORIAL)
        {
            AppMenuBackProgress.Instance().Pop();
        }

        //    グローバルメニューの設定
        InitGlobalMenu();

        //	リクエスト
        var data_list = AppRequestInfo.Instance().Peek(REQUEST_NAME, 0);
        object data = null;
        // Only the first request's data is used, and with none queued null is passed on. Every
        // request under the name is deleted either way.
        if(0 < data_list.Count)
        {
            var data_factory = data_list[0];
            data = data_factory.detail.data;
        }
        AppRequestInfo.Instance().Delete(REQUEST_NAME);

        AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
        callback.onStandby = new AppMonoBehaviourBaseMenuBaseExtend.OnStandby(OnStandbyFunction);
        callback.onInitialized = new AppMonoBehaviourBaseMenuBaseExtend.OnInitialized(OnInitializedFunction);
        callback.onSelBackEnd = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(OnSelBackEndFunction);
        callback.onSelEnd = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(OnSelEndFunction);

        // Each callback passed here points to an empty handler in this class.
        m_component.Initialize(data, callback);
    }

    private void    Initialize()
    {
        if(m_initialized == true)
        {
            return;
        }
    }

    private void    InitGlobalMenu()
    {
        //全部非表示、背景だけ表示
        GlobalMenu.AppGlobalMenu.Instance().HideAll();
        GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);
        GlobalMenu.AppGlobalMenu.Instance().HideFilterAll();
    }

    private void    OnStandbyFunction(object data = null)
    {

    }

    private void    OnInitializedFunction(object data = null)
    {

    }
    
    private void    OnSelBackEndFunction(object data = null)
    {
    }

    private void    OnSelEndFunction(object data = null)
    {
    }

    public override void OnFadeInStart(aeRoomConnector con, bool reverse)
    {
        // InitFirst runs whenever a fade-in starts while the room is uninitialized, so after a
        // Release the prefab is loaded again.
        if(m_initialized == false)
        {
            InitFirst();

            RegistTutorialDebug();

            return ;
        }
    }

    public override void OnFadeInExec(aeRoomConnector con, bool reverse)
    {
        if(m_component == null)
        {
            return ;
        }

        // Polled on every fade-in frame; IsFadeInEnd returns this value.
        m_initialized = m_component.IsInitialized();
    }

    public override bool  IsFadeInEnd()
    {
        return m_initialized;
    }

    public override void OnFadeOutStart(aeRoomConnector con, bool reverse)
    {
        Release();
        base.OnFadeOutStart(con, reverse);
    }

    public override void OnFadeOutExec(aeRoomConnector con, bool reverse)
    {
        base.OnFadeOutExec(con, reverse);
    }

    public override bool IsFadeOutEnd()
    {
        // Release in OnFadeOutStart clears m_object, so fade-out ends as soon as that has run.
        return m_object == null;
    }

    private     void        RegistTutorialDebug()
    {
    }

    private     void        SkipTutorial(int menu_id)
    {
        // Leaves the tutorial by changing room through the my-page connector.
        GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
    }
}
