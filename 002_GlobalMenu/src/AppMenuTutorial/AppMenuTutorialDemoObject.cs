/*
 * Drives playback of a tutorial demo through a small state machine kept on one static instance.
 * Prepare stores the end callback, and Play activates the instance, sets state Load and starts
 * loading an AppMenuTutorialDemo. In Load, Update waits until loading finishes, then parents the
 * demo object under DEMO_PANEL, attaches an AppBattleDemoLocalComponent using DEMO_CAMERA, hides
 * the global loading display and moves to Show. In Show it waits for that component to finish
 * playing, then returns to End, releases the demo and the component, and calls the callback.
 */
using UnityEngine;

namespace AppMenuTutorial
{
    public class AppMenuTutorialDemoObject : aeMonoBehaviourBase
    {
        //    デリゲート定義
        public delegate void OnEnd(object data = null);

        //    ステート定義
        private enum eState : int
        {
            Load = 0,
            Show,
            Idling,

            End,
        }

        [SerializeField]
        public GameObject DEMO_PANEL;

        [SerializeField]
        public Camera DEMO_CAMERA;

        /// <summary>
        /// Demo data; Play creates it only when it is null, and it is released when playback ends
        /// or the object is destroyed.
        /// </summary>
        private AppMenuTutorialDemo                m_demo = null;
        /// <summary>
        /// Component attached to the demo's object; it is non-null only between leaving Load and
        /// reaching End.
        /// </summary>
        private AppBattleDemoLocalComponent     m_demo_component = null;

        //    デリゲート
        private OnEnd m_end_callback = null;

        //    インスタンス
        private static AppMenuTutorialDemoObject        m_instance = null;

        //    現在の状態
        private eState m_state = eState.End;

        /**
          * コンストラクタ
          */
        public AppMenuTutorialDemoObject()
        {
        }

        /**
         * GameObjectが破棄された時の処理
         */
        public override void            OnDestroy()
        {
            base.OnDestroy();

            // Demo data is released first, then the component; releasing the component also
            // deletes the demo object and hides DEMO_PANEL.
            ReleaseTutorialDemo();
            ReleaseTutorialDemoComponent();

            if(m_instance != null)
            {
                aeGameObject.Delete(m_instance.GetGameObject());
                m_instance = null;
            }

            m_state = eState.End;
            m_end_callback = null;
        }

        /**
         * 生成時の処理
         */
        void Awake()
        {
            // Registers this component as the shared static instance when its GameObject is
            // created.
            m_instance = aeGameObject.GetComponent<AppMenuTutorialDemoObject>(base.GetGameObject());
        }


        /**
         * 更新処理
         */
        void Update()
        {
            // Idling and End do nothing per frame. End is also the starting state, so IsPlayEnd is
            // true until Play runs.
            switch(m_state)
            {
                case eState.Load:
                    {
                        //	データ作成待ち
                        if(IsLoadEndTutorialDemo() == true)
                        {
                            CreateTutorialDemoComponent();

                            //	ローディングを消す
                            GlobalMenu.AppGlobalMenu.Instance().HideLoading();

                            m_state = eState.Show;
                        }
                    }
                    break;
                case eState.Show:
                    {
                        //	指定された場所まで再生したら演出を完了させる
                        if(m_demo_component.IsPlayEnd() == true)
                        {
                            // State becomes End and both resources are released before the
                            // callback runs, so the callback sees IsPlayEnd as true and finds no
                            // demo held.
                            m_state = eState.End;

                            //    演出データ解放
                            ReleaseTutorialDemo();

                            //    演出コンポーネント解放
                            ReleaseTutorialDemoComponent();

                            //    コールバック
                            if(m_end_callback != null)
                            {
                                m_end_callback(null);
                            }
                            
                        }
                    }
                    break;
                case eState.Idling:
                    {
                    }
                    break;
            }
        }

        /**
         * インスタンス生成関数
         */
        public static AppMenuTutorialDemoObject       GetInstance()
        {
            // Returns the shared instance, going through the prefab load first when none is held.
            CreateInstance();
            return m_instance;
        }

        private static void CreateInstance()
        {
            //	インスタンス作成
            if(m_instance == null)
            {
                GameObject game_object = aeResource.Load<GameObject>("Prefabs/Menu/Tutorial/Demo/DemoRoot");
                aeGameObject.SetName(game_object, "Demo");

                m_instance.SetActive(false);
            }
        }

        /**
        * 演出の作成のみを行う
        */
        public void                    Prepare(OnEnd end_callback)
        {
            // Resets to End so that IsPlayEnd is true until the next Play. The callback is kept
            // across plays until it is replaced or OnDestroy clears it.
            CreateInstance();
            
            m_state = eState.End;
            m_end_callback = end_callback;
        }

        /**
         * 演出の開始処理
         * 引数はリソースID
         */
        public void                    Play(string resource_id)
        {
            // State is set to Load before the demo is created, so the next Update starts polling
            // the load.
            m_instance.SetActive(true);

            m_state = eState.Load;

            CreateTutorialDemo(resource_id);
        }

        public bool                    IsPlayEnd()
        {
            return m_state == eState.End;
        }

        private void                CreateTutorialDemo(string resource_id)
        {
            // If a demo is still held, it is reused and resource_id is not loaded.
            if(m_demo == null)
            {
                m_demo = new AppMenuTutorialDemo();
                m_demo.Load(resource_id);
            }
        }

        private bool                IsLoadEndTutorialDemo()
        {
            if(m_demo == null)
            {
                // Without a demo, the Load state keeps waiting instead of advancing.
                return false;
            }
            return m_demo.IsLoadEnd();
        }

        private void                ReleaseTutorialDemo()
        {
            if(m_demo != null)
            {
                m_demo.Dispose();
                m_demo = null;
            }
        }

        private void                CreateTutorialDemoComponent()
        {
            if(m_demo_component == null)
            {
                aeGameObject.SetActive(DEMO_PANEL, true);

                // Local scale is read before reparenting and applied again afterwards, so the demo
                // object keeps its own scale while its local position is reset to zero under
                // DEMO_PANEL.
                UnityEngine.Vector3 scale = m_demo.GetCurrentObject().transform.localScale;
                aeGameObject.AddChild(DEMO_PANEL, m_demo.GetCurrentObject());
                aeGameObject.SetLocalPosition(m_demo.GetCurrentObject(), Vector3.zero);
                aeGameObject.SetLocalScale(m_demo.GetCurrentObject(), scale);
                aeGameObject.AddComponent<AppBattleDemoLocalComponent>(m_demo.GetCurrentObject());
                // Setup uses the 3D camera mode and the demo's atlases. The camera is set before
                // the component is stored for the Show state to poll.
                aeGameObject.GetComponent<AppBattleDemoLocalComponent>(m_demo.GetCurrentObject()).Setup(AppBattleDemoLocalComponent.eMode.Camera3D, m_demo.GetAltas());
                aeGameObject.GetComponent<AppBattleDemoLocalComponent>(m_demo.GetCurrentObject()).SetCamera(DEMO_CAMERA);

                m_demo_component = aeGameObject.GetComponent<AppBattleDemoLocalComponent>(m_demo.GetCurrentObject());
            }
        }

        private void                ReleaseTutorialDemoComponent()
        {
            if(m_demo_component != null)
            {
                // Deleting the component's GameObject removes the demo object itself, not just the
                // component.
                aeGameObject.Delete(m_demo_component.GetGameObject());
                aeGameObject.SetActive(m_instance.DEMO_PANEL, false);
                m_demo_component = null;
            }
        }
    }
}
