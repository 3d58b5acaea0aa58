/*
 * Runs the tutorial's fixed gacha screen. SetData builds a one-entry gacha record and a two-unit
 * result from the passed prefabs. Initialize registers flick and button input and shows the panel,
 * and a tutorial page must end before the play button works. Pressing play hides the panel, moves
 * m_rno0 to ActionDirection and hands the two units to the gacha direction component; its end
 * callback sets End and calls onSelEnd. Separately, Update runs a banner carousel: GASHA_AD is a
 * ring of slots whose sprites rotate through VIEW_DATA on a timer or on a horizontal flick.
 * SetData must run before Initialize, because the banner setup and the result direction both read
 * the gacha and item info it stores.
 */
using aeSound;
using System.Collections.Generic;
using UnityEngine;
using aeAnimationEngine;

namespace AppMenuTutorial
{
    /// <summary>
    /// Menu component whose step number m_rno0 (from the base class) holds eStatus values, while
    /// m_anim_state tracks the banner carousel on its own.
    /// </summary>
    public class AppMenuTutorialGashaComponent : AppMonoBehaviourBaseMenuBaseExtend
    {
        /// <summary>
        /// Key under which AppRequestInfo queues requests for this component; UpdateRequest drains
        /// it.
        /// </summary>
        public const string REQUEST_NAME = "AppMenuTutorialGashaComponent";

        /// <summary>
        /// Seconds the carousel stays in Idling before Update slides the banners right by itself;
        /// the count restarts only after a slide animation has ended.
        /// </summary>
        private const float AUTO_CHANGE_AD = 6.0f;

        /// <summary>
        /// ガシャメニューのゲームオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject GASHA_MENU_PANEL;

        /// <summary>
        /// ガシャメニュー名前のゲームオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject GASHA_NAME;

        /// <summary>
        /// ガシャメニューバナー広告
        /// </summary>
        [SerializeField]
        private GameObject[] GASHA_AD;

        /// <summary>
        /// 広告のアニメコンポ
        /// </summary>
        [SerializeField]
        private ae2DAnimatorComponent GASHA_AD_PARENT;

        /// <summary>
        /// プレイボタンのゲームオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject GASHA_PLAY_BUTTON;

        /// <summary>
        /// 方向キー
        /// </summary>
        [SerializeField]
        private ae2DAnimatorComponent ARROW;

        /// <summary>
        /// アニメーション状態
        /// </summary>
        public enum eAnimState
        {
            /// <summary>
            /// Set when there is more than one banner; the next Update turns it into Idling.
            /// </summary>
            None = 0,
            /// <summary>
            /// Set when VIEW_DATA holds a single banner; Update has no case for it, so
            /// auto-rotation stops, and MoveRight and MoveLeft refuse to run because they require
            /// Idling.
            /// </summary>
            DontMove,
            /// <summary>
            /// Waiting state: Update adds to m_time here, and MoveRight and MoveLeft start a slide
            /// only from here.
            /// </summary>
            Idling,
            /// <summary>
            /// A slide animation is playing; Update returns to Idling and zeroes m_time once
            /// GASHA_AD_PARENT reports that the animation has ended.
            /// </summary>
            Move,
        }

        /// <summary>
        /// ガシャ情報
        /// </summary>
        private AppMenuGasha.stGashaInfo m_gasha_info;

        /// <summary>
        /// ガシャで獲得したキャラの情報
        /// </summary>
        private AppMenuGasha.sGashaItemInfo m_gasha_item_info;

        /// <summary>
        /// ガシャ広告インデックス
        /// </summary>
        private int m_ad_index;

        /// <summary>
        /// ガシャ広告表示スプライトインデックス
        /// </summary>
        private int m_ad_sprite_index;

        /// <summary>
        /// アニメーション状態
        /// </summary>
        private eAnimState m_anim_state;

        /// <summary>
        /// 時間
        /// </summary>
        private float m_time;

        /// <summary>
        /// Tutorial prefab handed to SetData; InitializeAssetsComp looks up the tutorial location
        /// data on it.
        /// </summary>
        private GameObject m_tutorial_data;
        /// <summary>
        /// Gacha direction prefab loaded when the play button is pressed, kept so Release can drop
        /// the reference.
        /// </summary>
        private Object m_direction_cash;

        /// <summary>
        /// ステータス
        /// </summary>
        private enum eStatus
        {
            /// <summary>
            /// Start value; Initialize proceeds only while m_rno0 holds it, and Release returns to
            /// it.
            /// </summary>
            Invalid = 0,
            WaitGetGashaList,
            /// <summary>
            /// Set while the opening tutorial page is shown; flicks and buttons are ignored until
            /// OnTutorialEnd sets Action.
            /// </summary>
            WaitTutorial,
            /// <summary>
            /// The only state in which OnSelButton and OnFlick act.
            /// </summary>
            Action,
            /// <summary>
            /// Set when the play button starts the result direction, which shuts out further input.
            /// </summary>
            ActionDirection,
            ActionResult,
            WaitGetGashaItem,
            WaitAssetsLoad,
            /// <summary>
            /// Set by OnResultEnd just before the end callback runs.
            /// </summary>
            End,
        }

        /// <summary>
        /// 通信要求リスト
        /// </summary>
        public enum eRequestID
        {
            /// <summary>
            /// Only request kind; UpdateRequest consumes it without doing further work.
            /// </summary>
            Initialize = 0,
        }

        /// <summary>
        /// ボタンID
        /// </summary>
        public enum eButtonID : int
        {
            // プレイボタン
            Play = 0,

            // 広告
            Ad,
        }

        // メソッド定義------------------

        //===================================================
        /// <summary>
        /// 初期化関数
        /// </summary>
        //===================================================
        private void Start()
        {

        }

        //===================================================
        /// <summary>
        /// 更新関数
        /// </summary>
        //===================================================
        private void Update()
        {
            // リクエストのアップデート
            UpdateRequest();

            // アニメーションエンジン
            ARROW.Execution();
            // Both animators are stepped by hand each frame before the state check, so IsPlayEnd
            // below reflects the step just taken.
            GASHA_AD_PARENT.Execution();

            // Carousel timing runs every frame whatever m_rno0 holds, so the banners also rotate
            // during the tutorial page; only flicks are limited to Action.
            switch(m_anim_state)
            {
                case eAnimState.None:
                    m_anim_state = eAnimState.Idling;
                    break;

                case eAnimState.Idling:
                    m_time += Time.deltaTime;
                    // Example: at 60 frames per second m_time reaches 6.0 after about 360 frames.
                    // MoveRight then switches to Move, and m_time keeps its value until the slide
                    // ends.
                    if(m_time >= AUTO_CHANGE_AD)
                    {
                        MoveRight();
                    }
                    break;

                case eAnimState.Move:
                    // Zeroing m_time here, not when the slide starts, means the next six seconds
                    // count from the end of the animation.
                    if(GASHA_AD_PARENT.IsPlayEnd() == true)
                    {
                        m_time = 0.0f;
                        m_anim_state = eAnimState.Idling;
                    }
                    break;
            }
        }

        //===================================================
        /// <summary>
        /// 広告のリセット
        /// </summary>
        //===================================================
        public void AdReset()
        {
            // Returns the carousel to its start layout: the same slot-to-sprite mapping as
            // InitGashaItem, the Reset clip at time 0, and slot 1 as centre showing sprite 0. A
            // missing slot array, animator or gacha component leaves everything unchanged.
            if(GASHA_AD == null)
            {
                return;
            }

            if(GASHA_AD_PARENT == null)
            {
                return;
            }

            AppModuleGashaComponent gasha_com = ((GameObject)m_gasha_info.assetInfo.data).GetComponent<AppModuleGashaComponent>();
            if(gasha_com == null)
            {
                return;
            }

            // One banner means nothing to rotate, so the carousel is frozen; otherwise None lets
            // Update start idling.
            if(gasha_com.VIEW_DATA.Length == 1)
            {
                m_anim_state = eAnimState.DontMove;
            }
            else
            {
                m_anim_state = eAnimState.None;
            }

            // Each slot gets a sprite and has its BoxCollider switched off, so the banners receive
            // no touches; movement comes only from the timer and from flicks.
            for (int index = 0; index < GASHA_AD.Length; index++)
            {
                // スプライトの設定
                aeNGUISpriteExtend sprite_ext = GASHA_AD[index].GetComponent<aeNGUISpriteExtend>();
                if(sprite_ext != null)
                {
                    // Puts the sprite one step before the slot index. Example with 4 banners and 3
                    // slots: slot 0 gets (3+0)%4=3, slot 1 gets 0 and slot 2 gets 1, so slot 1
                    // shows the first banner with a neighbour on each side.
                    int new_index = (gasha_com.VIEW_DATA.Length - 1 + index) % gasha_com.VIEW_DATA.Length;
                    sprite_ext.atlas = gasha_com.VIEW_DATA[new_index].ATLAS;
                    sprite_ext.spriteName = gasha_com.VIEW_DATA[new_index].SPRITE_NAME;
                }

                // 当たり判定を切る
                GASHA_AD[index].GetComponent<BoxCollider>().enabled = false;
            }

            GASHA_AD_PARENT.RePlay("Reset");
            GASHA_AD_PARENT.Sampling(0.0f);

            // Slot 1 is the centre after reset and shows sprite 0, matching the mapping above;
            // MoveRight and MoveLeft move both indexes on from here.
            m_ad_index = 1;
            m_ad_sprite_index = 0;
        }

        //===================================================
        /// <summary>
        /// 広告を右に移動する
        /// </summary>
        //===================================================
        public void MoveRight()
        {
            // Slides the carousel one step right. The slot after the centre in GASHA_AD order gets
            // the sprite two before the current one, the ChangeRight clip for the current centre
            // plays, and the centre slot and centre sprite both step back by one. It is refused
            // unless Idling, so a second flick during a slide is dropped.
            if(GASHA_AD == null)
            {
                return;
            }

            if(GASHA_AD_PARENT == null)
            {
                return;
            }

            if(m_anim_state != eAnimState.Idling)
            {
                return;
            }

            AppModuleGashaComponent gasha_com = ((GameObject)m_gasha_info.assetInfo.data).GetComponent<AppModuleGashaComponent>();
            if(gasha_com == null)
            {
                return;
            }

            // 外側にあるインデックス、スプライトインデックスを取得
            int out_index = CountUp(m_ad_index, 1, GASHA_AD.Length);
            aeNGUISpriteExtend out_sprite_ext = GASHA_AD[out_index].GetComponent<aeNGUISpriteExtend>();
            // Example with 3 slots and 4 banners from the reset layout (centre slot 1, sprite 0):
            // out_index is 2 and out_sprite_index is CountDown(0,2,4)=2. Afterwards the centre is
            // slot 0 showing sprite 3, slot 2 holds sprite 2 as its predecessor and slot 1 holds
            // sprite 0 as its successor.
            int out_sprite_index = CountDown(m_ad_sprite_index, 2, gasha_com.VIEW_DATA.Length);

            // 画像切り替え
            out_sprite_ext.atlas = gasha_com.VIEW_DATA[out_sprite_index].ATLAS;
            out_sprite_ext.spriteName = gasha_com.VIEW_DATA[out_sprite_index].SPRITE_NAME;

            // The clip name is built from the centre slot before the indexes change, so the old
            // centre picks the clip, for example ChangeRight_1 from the reset layout.
            GASHA_AD_PARENT.RePlay("ChangeRight_" + m_ad_index);
            GASHA_AD_PARENT.Sampling(0.0f);

            // Blocks further moves until Update sees the clip end.
            m_anim_state = eAnimState.Move;

            // インデックスのカウントダウン
            m_ad_index = CountDown(m_ad_index, 1, GASHA_AD.Length);
            m_ad_sprite_index = CountDown(m_ad_sprite_index, 1, gasha_com.VIEW_DATA.Length);
        }

        //===================================================
        /// <summary>
        /// 広告を左に移動する
        /// </summary>
        //===================================================
        public void MoveLeft()
        {
            // Mirror of MoveRight. The slot before the centre gets the sprite two after the
            // current one, the ChangeLeft clip for the current centre plays, and both indexes step
            // forward by one.
            if(GASHA_AD == null)
            {
                return;
            }

            if(GASHA_AD_PARENT == null)
            {
                return;
            }

            if(m_anim_state != eAnimState.Idling)
            {
                return;
            }

            AppModuleGashaComponent gasha_com = ((GameObject)m_gasha_info.assetInfo.data).GetComponent<AppModuleGashaComponent>();
            if(gasha_com == null)
            {
                return;
            }

            // 外側にあるインデックス、スプライトインデックスを取得
            int out_index = CountDown(m_ad_index, 1, GASHA_AD.Length);
            aeNGUISpriteExtend out_sprite_ext = GASHA_AD[out_index].GetComponent<aeNGUISpriteExtend>();
            // Example from the reset layout with 3 slots and 4 banners: out_index is
            // CountDown(1,1,3)=0 and out_sprite_index is CountUp(0,2,4)=2. Afterwards the centre
            // is slot 2 showing sprite 1, between slot 1 (sprite 0) and slot 0 (sprite 2).
            int out_sprite_index = CountUp(m_ad_sprite_index, 2, gasha_com.VIEW_DATA.Length);

            // 画像切り替え
            out_sprite_ext.atlas = gasha_com.VIEW_DATA[out_sprite_index].ATLAS;
            out_sprite_ext.spriteName = gasha_com.VIEW_DATA[out_sprite_index].SPRITE_NAME;

            GASHA_AD_PARENT.RePlay("ChangeLeft_" + m_ad_index);
            GASHA_AD_PARENT.Sampling(0.0f);

            m_anim_state = eAnimState.Move;

            // インデックスのカウントアップ
            m_ad_index = CountUp(m_ad_index, 1, GASHA_AD.Length);
            m_ad_sprite_index = CountUp(m_ad_sprite_index, 1, gasha_com.VIEW_DATA.Length);
        }

        //===================================================
        /// <summary>
        /// 下げた時のカウント
        /// </summary>
        //===================================================
        private int CountDown(int start, int down, int length)
        {
            // Wraps start minus down into 0..length-1 by adding length until the value is no
            // longer negative; length must be positive. Example: start 0, down 2, length 4 gives
            // -2, then 2.
            int new_count = start - down;
            while (new_count < 0)
            {
                new_count = length + new_count;
            }
            return new_count;
        }
        //===================================================
        /// <summary>
        /// 上げるた時のカウント
        /// </summary>
        //===================================================
        private int CountUp(int start, int up, int length)
        {
            // Wraps start plus up into 0..length-1 by subtracting length while the value is too
            // large. Example: start 2, up 1, length 3 gives 3, then 0.
            int new_count = start + up;
            while (new_count >= length)
            {
                new_count = new_count - length;
            }
            return new_count;
        }

        //===================================================
        /// <summary>
        /// 終了処理
        /// </summary>
        /// <param></param>
        //===================================================
        public override void OnDestroy()
        {
            // Only defers to the base class; Release is what undoes the setup done by Initialize.
            base.OnDestroy();
        }

        //===================================================
        /// <summary>
        /// リリース
        /// </summary>
        /// <param></param>
        //===================================================
        public void Release()
        {
            // 初期化完了
            m_isInitialized = false;

            // 処理番号初期化
            SetRno((int)eStatus.Invalid, 0, 0);

            // メニューステータスIDを初期化
            SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);


            // 情報の解放
            m_gasha_info.Clear();
            // With the step back at Invalid and both info records cleared, the flick callback,
            // button group and direction component are released below, so Initialize can run
            // again.
            m_gasha_item_info.Clear();


            // テンポラリを削除(GCに任せる)
            if(m_tutorial_data != null)
            {
                m_tutorial_data = null;
            }

            // フリック入力のコールバック削除
            AppMenuInput.Instance().ReleaseFlickCallback();

            // ボタンイベントの削除
            DeleteButtonEvent();

            // ガシャの演出を削除
            if(AppModuleGimmickGashaComponent.IsExistInstance() == true)
            {
                // The direction component is released only if an instance exists, so a Release
                // before the play button was ever pressed skips this step.
                AppModuleGimmickGashaComponent.GetInstance().Release();
            }

            // 演出リソース解放
            if(m_direction_cash != null)
            {
                m_direction_cash = null;
            }
        }

        //===================================================
        /// <summary>
        /// リクエストのアップデート
        /// </summary>
        /// <param></param>
        //===================================================
        private void UpdateRequest()
        {
            // Drains every queued request for REQUEST_NAME into one reused struct, looping until
            // Get returns false; Initialize requests need no work here.
            AppRequestInfoFactory.stRequestInfo request;
            request = new AppRequestInfoFactory.stRequestInfo();

            // リクエストデータ取得
            while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref request) == true)
            {
                // リクエストごとにアップデート
                eRequestID req_id = (eRequestID)request.detail.req_id;
                switch (req_id)
                {
                    case eRequestID.Initialize:
                        break;

                }
            }
        }

        // ガシャのデータをセットする
        public void SetData(object tutorial_data, object gasha_data, object unit1_data, object unit2_data, object unit1_icon = null, object unit2_icon = null, object unit1_voice = null, object unit2_voice = null)
        {
            // ガシャのデータをセットする
            m_tutorial_data = tutorial_data as GameObject;

            // Queries gacha master record 105 and builds a gacha record holding only that entry,
            // with the passed prefab as its asset.
            AppGashaMasterData gasha_master_data = AppDataUtil.QueryGashaMasterData(105);
            m_gasha_info.Clear();
            m_gasha_info.assetInfo.data = gasha_data as GameObject;
            m_gasha_info.catFamily = gasha_master_data.GetGashaCatFamily();
            m_gasha_info.catItem = gasha_master_data.GetGashaCatGainitem();
            m_gasha_info.name = gasha_master_data.GetName();
            m_gasha_info.gashaData = new List<AppGashaMasterData>();
            m_gasha_info.gashaData.Add(gasha_master_data);

            // 広告の状態をセットする
            m_ad_index = 1;
            // Resets the carousel indexes to the layout InitGashaItem builds (centre slot 1,
            // sprite 0).
            m_ad_sprite_index = 0;

            AppModuleGashaComponent com = ((GameObject)m_gasha_info.assetInfo.data).GetComponent<AppModuleGashaComponent>();
            // If the prefab has no gacha component, SetData stops here and the item info below
            // keeps its earlier contents.
            if (com == null)
            {
                return;
            }

            if(com.VIEW_DATA.Length == 1)
            {
                m_anim_state = eAnimState.DontMove;
            }
            else
            {
                m_anim_state = eAnimState.None;
            }


            // ガシャで出たアイテムの情報をセットする
            m_gasha_item_info.Clear();

            // 常設ガシャは強制的にキャラが出る
            m_gasha_item_info.catItem = m_gasha_info.catItem;

            // 獲得したキャラ情報は固定数
            // チュートリアルは固定で2体
            m_gasha_item_info.itemCount = 2;

            // Every per-unit array is sized from itemCount, so indexes 0 and 1 below are the only
            // slots filled.
            m_gasha_item_info.isNew = new bool[m_gasha_item_info.itemCount];
            m_gasha_item_info.unitInfo = new AppUnitUserData[m_gasha_item_info.itemCount];
            // iconAssetInfo is allocated below only when IsChangeDownLoadCIconUrl is true, and
            // each write to it repeats that check, so unit1_icon and unit2_icon are ignored
            // otherwise.
            m_gasha_item_info.assetInfo = new AppMenuAssets.sAssetsLoadInfo[m_gasha_item_info.itemCount];

            //リソースURLの変更リリParts6で必要なアップデートに
            if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
            {
                //リソースURLの変更リリParts6で必要なアップデートに
                m_gasha_item_info.iconAssetInfo = new AppMenuAssets.sAssetsLoadInfo[m_gasha_item_info.itemCount];
            }

            m_gasha_item_info.voiceAssetInfo = new AppMenuAssets.sAssetsLoadInfo[m_gasha_item_info.itemCount];

            // チュートリアルで引いた蓮都(レア度2)
            AppUnitUserData unit1_user_data = new AppUnitUserData();
            unit1_user_data.SetUnitId(AppMenuTutorialFirstDownloadComponent.GetGashaResultId1());
            unit1_user_data.SetLevel(1);
            unit1_user_data.SetAddNum(0);
            // The unit id comes from AppMenuTutorialFirstDownloadComponent, and level and add
            // count are set before ReflectFromMasterData runs.
            unit1_user_data.ReflectFromMasterData();

            m_gasha_item_info.assetInfo[0].data = unit1_data;
            m_gasha_item_info.voiceAssetInfo[0].data = (aeSoundData)unit1_voice;
            //リソースURLの変更リリParts6で必要なアップデートに
            if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
            {
                //リソースURLの変更リリParts6で必要なアップデートに
                m_gasha_item_info.iconAssetInfo[0].data = unit1_icon;
            }
            m_gasha_item_info.unitInfo[0] = unit1_user_data;
            // The new flag is captured before DropUnitNew is called on the same object, so the
            // result keeps the value from before that call.
            m_gasha_item_info.isNew[0] = unit1_user_data.IsNewUnit();
            unit1_user_data.DropUnitNew();

            // チュートリアルで引いたティム(レア度3)
            AppUnitUserData unit2_user_data = new AppUnitUserData();
            unit2_user_data.SetUnitId(AppMenuTutorialFirstDownloadComponent.GetGashaResultId2());
            unit2_user_data.SetLevel(1);
            unit2_user_data.SetAddNum(0);
            unit2_user_data.ReflectFromMasterData();

            m_gasha_item_info.assetInfo[1].data = unit2_data;
            //リソースURLの変更リリParts6で必要なアップデートに
            if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
            {
                //リソースURLの変更リリParts6で必要なアップデートに
                m_gasha_item_info.iconAssetInfo[1].data = unit2_icon;
            }
            m_gasha_item_info.voiceAssetInfo[1].data = (aeSoundData)unit2_voice;
            m_gasha_item_info.unitInfo[1] = unit2_user_data;
            // Same order as unit 1: the new flag is read first, then DropUnitNew runs.
            m_gasha_item_info.isNew[1] = unit2_user_data.IsNewUnit();
            unit2_user_data.DropUnitNew();
        }

        //===================================================
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="data">ユーザーから渡される任意データ</param>
        /// <param name="callback">コールバック</param>
        //===================================================
        public override void Initialize(object data = null, cCallbackInfo callback = null)
        {
            // 処理番号が0以外ならリターン
            if (m_rno0 != (int)eStatus.Invalid)
            {
                return;
            }

            // Initialize proceeds only from Invalid, so a second call before Release does nothing.
            // Flick and button handlers are registered before InitializeAssetsComp sets
            // WaitTutorial, so both handlers see a non-Action state until the tutorial page ends.
            AppMenuInput.Instance().RegistFlickCallback(OnFlick);

            // コールバックがあればここで渡しておく
            if (callback != null)
            {
                // A null callback keeps whatever m_callbackInfo already held; OnResultEnd reads
                // onSelEnd from it.
                m_callbackInfo = callback;
            }

            // ガシャメニューを非アクティブにしておく
            GASHA_MENU_PANEL.SetActive(false);

            // ボタンイベントの登録
            InitButtonEvent();

            // アセットの初期化
            InitializeAssetsComp();
        }

        //===================================================
        /// <summary>
        /// ボタンイベントの初期化
        /// </summary>
        /// <param></param>
        //===================================================
        private void InitButtonEvent()
        {
            // ボタンイベントグループの生成
            if(AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.TutorialGasha) == false)
            {
                // The group with OnSelButton as handler is created only when not yet registered,
                // so Initialize after Release creates it afresh.
                AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.TutorialGasha, OnSelButton, null, 0.6f);
            }

            // プレイボタンの登録
            if(GASHA_PLAY_BUTTON != null)
            {
                // The play button is registered with id Play, but OnSelButton matches on the
                // pressed object, not the id.
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.TutorialGasha, (int)eButtonID.Play, GASHA_PLAY_BUTTON);
            }
        }

        //===================================================
        /// <summary>
        /// ボタンイベントの削除
        /// </summary>
        /// <param></param>
        //===================================================
        private void DeleteButtonEvent()
        {
            // ボタンイベントが登録されていれば削除しておく
            if(AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.TutorialGasha) == true)
            {
                // Deleted only when present, so Release may run even if Initialize never did.
                AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.TutorialGasha);
            }
        }

        //===================================================
        /// <summary>
        /// アセットの初期化
        /// </summary>
        /// <param></param>
        //===================================================
        private void InitializeAssetsComp()
        {
            // 処理番号更新
            SetRno((int)eStatus.WaitTutorial, 0, 0);

            // ガシャのアイテムを初期化
            InitGashaItem();

            // ガシャ表示
            ActionGasha();

            // UIの表示
            GASHA_MENU_PANEL.SetActive(true);

            // Banners, name and panel are already set up at this point; the arrows follow and then
            // the tutorial page. The step stays WaitTutorial throughout, so input waits for
            // OnTutorialEnd.
            AppModuleGashaComponent com = ((GameObject)m_gasha_info.assetInfo.data).GetComponent<AppModuleGashaComponent>();
            if (com == null)
            {
                return;
            }

            // 方向キーの初期化
            InitArrowObject(com);

            // チュートリアルで使用する座標データハンドラ取得
            AppModuleTutorialAtlasLocation tutorial = aeGameObject.GetComponent<AppModuleTutorialAtlasLocation>(m_tutorial_data);

            // チュートリアルウィンドウ表示中にフロントフィルタ表示(解除前にフィルタがかからないように)
            GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);

            // The front filter is shown with the Tutorial flag just above, and OnTutorialEnd hides
            // that flag. With no tutorial data OnTutorialEnd runs at once, so the filter is shown
            // and hidden in the same call.
            if (tutorial != null)
            {
                // チュートリアル開始
                AppModuleTutorialAtlasLocation.Data[] data = tutorial.INFO_LIST[0].DATA;
                // Only the first INFO_LIST entry is used, shown as a page that opens with the
                // ScaleStart animation; its end calls OnTutorialEnd, which sets Action and hides
                // the filter.
                AppModuleTutorial.Show(data, new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", false), new AppModuleTutorial.OnEndCallBack(OnTutorialEnd));
            }
            else
            {
                // チュートリアル対象なし、処理終了
                OnTutorialEnd();
            }
        }

        //===================================================
        /// <summary>
        /// ガシャのアイテムアセットを初期化する
        /// </summary>
        /// <param></param>
        //===================================================
        private void InitializeGashaItemAssetsComp()
        {
            // チュートリアル中はUIを消しておきたい
            GlobalMenu.AppGlobalMenu.Instance().Hide();

            // 処理番号更新
            SetRno((int)eStatus.ActionDirection, 0, 0);

            // ガシャメニューを非アクティブにしておく
            GASHA_MENU_PANEL.SetActive(false);

            // ガシャ演出コンポーネントの作成
            AppModuleGimmickGashaComponent.stUnitGashaInfo direciton_info;
            // Only the Unit category builds a direction; for any other category nothing is
            // prepared and the step stays ActionDirection with the panel hidden.
            switch ((AppDataConst.eGashaCatGainitem)m_gasha_info.catItem)
            {
                case AppDataConst.eGashaCatGainitem.Unit:
                    // The mode set next is 2 when the gacha family is FriendGasha and 1 otherwise.
                    direciton_info = new AppModuleGimmickGashaComponent.stUnitGashaInfo();

                    // アリーナはタイプ2、それ以外はタイプ1
                    direciton_info.mode = (m_gasha_info.catFamily == (int)AppDataConst.eGashaCatFamily.FriendGasha) ? 2 : 1;
                    
                    direciton_info.list = new AppModuleGimmickGashaComponent.stUnitInfo[m_gasha_item_info.itemCount];
                    for (int i = 0; i < direciton_info.list.Length; i++)
                    {
                        direciton_info.list[i] = new AppModuleGimmickGashaComponent.stUnitInfo();
                        // Each unit's asset from SetData must be a GameObject carrying a UIAtlas;
                        // the voice comes from the matching voiceAssetInfo slot.
                        direciton_info.list[i].atlas = ((GameObject)m_gasha_item_info.assetInfo[i].data).GetComponent<UIAtlas>();
                        direciton_info.list[i].unit_data = m_gasha_item_info.unitInfo[i];
                        direciton_info.list[i].voice_data = (aeSoundData)m_gasha_item_info.voiceAssetInfo[i].data;
                    }


                    // When the direction ends, OnDirectionEnd calls OnResultEnd, which hides the
                    // back button, sets End and fires onSelEnd.
                    direciton_info.func_end = OnDirectionEnd;

                    // The loaded prefab is kept in m_direction_cash and passed to Prepare together
                    // with the unit list.
                    m_direction_cash = aeResource.Load<Object>("Prefabs/SS/Gacha/Prefab/gacha", true);
                    AppModuleGimmickGashaComponent.GetInstance().Prepare(direciton_info, (GameObject)m_direction_cash);
                    break;
            }
        }


        //===================================================
        /// <summary>
        /// ガシャアイテムの初期化
        /// </summary>
        /// <param></param>
        //===================================================
        private void InitGashaItem()
        {
            // Fills the banner slots with the same one-step-back mapping as AdReset, switches off
            // their colliders, and writes the gacha name into the label.
            AppModuleGashaComponent gasha_com = ((GameObject)m_gasha_info.assetInfo.data).GetComponent<AppModuleGashaComponent>();
            if(gasha_com == null)
            {
                return;
            }

            for(int index = 0; index < GASHA_AD.Length; index++)
            {
                // スプライトの設定
                aeNGUISpriteExtend sprite_ext = GASHA_AD[index].GetComponent<aeNGUISpriteExtend>();
                if(sprite_ext != null)
                {
                    int new_index = (gasha_com.VIEW_DATA.Length - 1 + index) % gasha_com.VIEW_DATA.Length;
                    sprite_ext.atlas = gasha_com.VIEW_DATA[new_index].ATLAS;
                    sprite_ext.spriteName = gasha_com.VIEW_DATA[new_index].SPRITE_NAME;
                }

                // 当たり判定を切る
                GASHA_AD[index].GetComponent<BoxCollider>().enabled = false;
            }

            // ガシャ名の設定
            if (GASHA_NAME != null)
            {
                aeNGUILabelExtend label_ext = GASHA_NAME.GetComponent<aeNGUILabelExtend>();
                if(label_ext != null)
                {
                    // SetData puts exactly one entry into gashaData, so index 0 is the tutorial
                    // gacha.
                    label_ext.text = m_gasha_info.gashaData[0].GetName();
                    label_ext.SetDimensions();
                }
            }
        }

        //===================================================
        /// <summary>
        /// 方向キーを初期化
        /// </summary>
        /// <param></param>
        //===================================================
        private bool InitArrowObject(AppModuleGashaComponent com)
        {
            // Returns false only when no arrow animator is assigned; InitializeAssetsComp does not
            // use the result.
            if(ARROW == null)
            {
                return false;
            }

            // 広告が複数ある時のみ表示する
            if(com.VIEW_DATA.Length > 1)
            {
                // The arrows appear and loop their Idling clip only when there is more than one
                // banner to flick between, matching the DontMove rule in SetData.
                ARROW.SetActive(true);
                ARROW.RePlay("Idling");
                ARROW.Sampling(0.0f);
            }
            else
            {
                ARROW.SetActive(false);
            }

            return true;
        }

        //===================================================
        /// <summary>
        /// チュートリアル終了
        /// </summary>
        /// <param></param>
        //===================================================
        private void OnTutorialEnd()
        {
            // ガシャを回せるようにする
            SetRno((int)eStatus.Action, 0, 0);

            // フロントフィルタを非表示にする
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
        }
        //===================================================
        /// <summary>
        /// 演出終了
        /// </summary>
        //===================================================
        private void OnDirectionEnd()
        {
            // ガシャを終了する
            OnResultEnd();
        }

        //===================================================
        /// <summary>
        /// 基本画面ボタン
        /// </summary>
        /// <param name="button"></param>
        //===================================================
        private void OnSelButton(GameObject button)
        {
            // Presses count only in Action, that is after the tutorial page and before the
            // direction starts.
            if (button == null)
            {
                return;
            }

            if (m_rno0 != (int)eStatus.Action)
            {
                return;
            }

            // Compares the pressed object itself with the play button.
            if (button.Equals(GASHA_PLAY_BUTTON) == true)
            {
                InitializeGashaItemAssetsComp();
            }
        }
        //===================================================
        /// <summary>
        /// ガシャ実行待機
        /// </summary>
        /// <param name="data"></param>
        //===================================================
        private void OnResultStanby(object data = null)
        {
            // ガシャ終了
            InitializeAssetsComp();
        }
        //===================================================
        /// <summary>
        /// ガシャ結果終了
        /// </summary>
        /// <param name="data"></param>
        //===================================================
        private void OnResultEnd(object data = null)
        {
            // チュートリアル中に押しても消えないようにしていた戻るボタンを消す
            GlobalMenu.AppGlobalMenu.Instance().HideBackButton();

            // 処理終了
            SetRno((int)eStatus.End, 0, 0);
            // 終了コールバック
            if(m_callbackInfo.onSelEnd != null)
            {
                // onSelEnd is called with null, and the step is already End by then.
                m_callbackInfo.onSelEnd(null);
            }
        }
        //===================================================
        /// <summary>
        /// ガシャ表示する
        /// </summary>
        //===================================================
        private void ActionGasha()
        {
            GASHA_MENU_PANEL.SetActive(true);
        }

        //===================================================
        /// <summary>
        /// フリック入力のコールバック
        /// </summary>
        /// <param name="touch_id">タッチID</param>
        /// <param name="flick_time">フリック経過時間</param>
        /// <param name="position">現在のタッチ位置</param>
        /// <param name="dir">方向</param>
        /// <param name="length">フリックしている長さ</param>
        //===================================================
        private void OnFlick(int touch_id, float flick_time, Vector2 position, Vector2 dir, float length)
        {
            // メニューが更新中じゃない場合はスルー
            if (m_rno0 != (int)eStatus.Action)
            {
                // Flicks count only in Action, so they are ignored during the tutorial page and
                // after the play button.
                return;
            }

            // 横方向にフリックされた時のみ
            if (Mathf.Abs(dir.x) < 0.5f)
            {
                // The horizontal part of dir must be at least 0.5 in size. Example: dir (0.6, 0.8)
                // passes, dir (0.3, 0.95) is ignored.
                return;
            }

            // Positive x calls MoveRight and negative x calls MoveLeft; both do nothing unless the
            // carousel is Idling.
            if(dir.x > 0)
            {
                MoveRight();
            }
            else
            {
                MoveLeft();
            }
        }
    }
}
