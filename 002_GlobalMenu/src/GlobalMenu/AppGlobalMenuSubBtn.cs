/*
 * Controls the global menu's sub-button menu as a small state machine. Initialize registers the
 * default sub buttons through the factory and enters Active. OnSelOpenButton toggles to MenuActive
 * by showing the sub buttons and a back filter, and while in MenuActive each Update closes the
 * menu on a touch that hits neither a sub-type main button nor a registered sub button. The state
 * is switched with SetRno and read back from m_rno0. Release clears the settings and returns to
 * Invalid, after which Update does nothing.
 */
using UnityEngine;
using GlobalMenu;

namespace GlobalMenu
{

//--------------------------------------------------
// Class
//--------------------------------------------------

// メインメニューのサブボタン情報クラス
public class AppGlobalMenuSubBtn : BehaviourAppBase
{
    // このクラスの情報
    private enum eStatusID {
        /// <summary>
        /// Invalid before Initialize and after Release, Active with the sub menu closed, and
        /// MenuActive while it is open.
        /// </summary>
        Invalid = 0,
        Active = 1,
        MenuActive = 2,
    };

    // サブボタン設定用情報
    public struct sSettingInfo {
        public Camera cam;
        public GameObject rootPanel;
        public AppGlobalMenuBtnFactory factory;
        public AppGlobalMenu.OnSystemRequest onSysReqPrg;

        /// <summary>
        /// Copies the four references; because m_setting is a struct field, calling this on the
        /// field updates that field in place.
        /// </summary>
        public void Set(sSettingInfo info) {
            cam = info.cam;
            rootPanel = info.rootPanel;
            factory = info.factory;
            onSysReqPrg = info.onSysReqPrg;
        }
        public void Clear() {
            cam         = null;
            rootPanel   = null;
            factory     = null;
            onSysReqPrg = null;
        }
    }


    //--------------------------------------------------
    // instance variables
    //--------------------------------------------------

    // セットアップ情報
    private bool m_isInitialized;

    // 通常メンバ
    private sSettingInfo m_setting;


    //--------------------------------------------------
    // managed method
    //--------------------------------------------------

    // 初期化
    public bool Initialize(sSettingInfo info)
    {
        // A missing setting, or a factory that rejects the default buttons, throws
        // ApplicationException instead of returning false, so callers only ever see true returned.
        if(info.cam == null || info.rootPanel == null || info.factory == null || info.onSysReqPrg == null) {
            throw new System.ApplicationException();
        }
        m_setting.Set(info);

        // ボタン登録
        if( !RegistDefaultButton() ) {
            throw new System.ApplicationException();
        }

        // 正常に終了
        m_isInitialized = true;
        SetRno((int)eStatusID.Active, 0, 0);
        return true;
    }

    // 解放
    public void Release()
    {
        m_isInitialized = false;
        m_setting.Clear();
        SetRno((int)eStatusID.Invalid,0,0);
    }

    // 更新処理
    public void Update()
    {
        // 初期化が正常に行われているか確認する
        if(m_isInitialized == false) return;

        // Active needs no per-frame work; only MenuActive polls input, and Invalid matches no
        // case.
        switch(m_rno0)
        {
            case    (int)eStatusID.Active: {
                    break;
                }
            case    (int)eStatusID.MenuActive: {
                    this.UpdateMenuActive();
                    break;
                }
        }
    }

    // メニューがアクティブなときの処理
    private void UpdateMenuActive() {
        // 何かしらのタッチがあれば終了させる
        if (AppMenuInput.Instance().IsTouch(0) == false) return;

        // ジェスチャーの取得
        bool isNoHitObject = true;
        // Only touch 0 is tested; the ray from the configured camera is checked against every
        // collider it crosses, in the order RaycastAll returns them.
        Vector2 pos = AppMenuInput.Instance().GetPosition(0);
        Ray r = m_setting.cam.ScreenPointToRay(pos);
        RaycastHit[] list = Physics.RaycastAll(r);
        for (int i = 0; i < list.Length; i++)
        {
            // メインボタンメニュー表示判定
            if (m_setting.factory.CheckRegistMainButtonType(list[i].collider.gameObject) == eButtonTypeID.Sub) {
                // このクラスでは処理しない
                isNoHitObject = false;
                // A hit on a sub-type main button or on a registered sub button leaves the menu
                // open here, and the loop stops at the first such hit.
                break;
            }

            // 登録したサブボタンの判定
            if (m_setting.factory.IsRegistSubButtonObject(list[i].collider.gameObject) == true) {
                // このクラスでは処理しない
                isNoHitObject = false;
                break;
            } 
        }

        // A touch on empty space or on any other object closes the menu: the sub buttons are
        // hidden, the main button animation is reset, the back filter is hidden, and the state
        // goes back to Active.
        if (isNoHitObject == true)
        {
            m_setting.factory.HideSubButton();
            AppGlobalMenu.Instance().SetActiveMainButtonAnimBefore();
            this.HideBackFilter();
            SetRno((int)eStatusID.Active, 0, 0);
        }
    }

    #region ボタン関連

    // 標準のボタンの登録
    private bool RegistDefaultButton()
    {
        if(m_setting.factory == null) return false;

        // デフォルトのボタン情報の作成
        eButtonTypeID[] defButtonIdList = new eButtonTypeID[]{
            eButtonTypeID.Information,
            eButtonTypeID.Friend,
            eButtonTypeID.Piece,
            eButtonTypeID.Shop,
            eButtonTypeID.Etc,
        };

        stMenuInfo menu;
        // Only the id of each stButtonInfo is set; the other fields keep their defaults.
        menu = new stMenuInfo(){
            list = new stButtonInfo[defButtonIdList.Length]
        };
        for(int i = 0; i < defButtonIdList.Length; i++) {
            menu.list[i].id = defButtonIdList[i];
        }

        return m_setting.factory.ResetSubButton(menu);
    }

    // 背景フィルターの表示
    private void ShowBackFilter()
    {
        AppGlobalMenu.sFilterInfo filterInfo;
        filterInfo = new AppGlobalMenu.sFilterInfo(){
            typeInfo    = new AppGlobalMenu.sFilterTypeInfo[1],
            filterFlg   = 0,
        };
        // The show request uses a single filter entry at alpha 0.6; the hide request sends the
        // same shape with the entry left at defaults.
        filterInfo.typeInfo[0].alpha = 0.6f;
        m_setting.onSysReqPrg(AppGlobalMenu.eSysReqID.ShowBackFilter, filterInfo);
    }

    // 背景フィルターの非表示
    private void HideBackFilter(){
        AppGlobalMenu.sFilterInfo filterInfo;
        filterInfo = new AppGlobalMenu.sFilterInfo(){
            typeInfo    = new AppGlobalMenu.sFilterTypeInfo[1],
            filterFlg   = 0,
        };
        m_setting.onSysReqPrg(AppGlobalMenu.eSysReqID.HideBackFilter, filterInfo);
    }

    // バッチ更新
    private void UpdateBatch()
    {
        if(m_setting.factory == null) return;

        // 現在登録されているボタンの種類だけループ
        var subButtonIdList = m_setting.factory.GetSubButtonList();
        for(int i = 0; i < subButtonIdList.Length; i++) {
            // ボタンの種類毎に設定
            var type = subButtonIdList[i].id;
            // Only Friend gets a count, taken from the my-page result's friend request value, or 0
            // when that result is missing; other types are left unchanged.
            switch(type)
            {
                case eButtonTypeID.Friend:
                    // 友達申請ボタンのバッチ更新
                    if(AppApplicationManager.GetMyPageResultInstance() != null) {
                        m_setting.factory.SetSubButtonBatch(eButtonTypeID.Friend, AppApplicationManager.GetMyPageResultInstance().GetFriendReqBatch());        
                    }else {
                        m_setting.factory.SetSubButtonBatch(eButtonTypeID.Friend, 0);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    // サブメニュー情報設定
    public bool ResetMenu(stMenuInfo info)
    {
        if(m_setting.factory == null) return false;

        // メニューの再登録
        return m_setting.factory.ResetSubButton(info);
    }

    // メニューの開閉イベント
    public void OnSelOpenButton(){
        // Toggles the menu: from Active it opens, and from MenuActive or Invalid it closes.
        if(m_rno0 == (int)eStatusID.Active){
            m_setting.factory.ShowSubButton();
            this.ShowBackFilter();
            SetRno((int)eStatusID.MenuActive, 0, 0);
        } else {
            m_setting.factory.HideSubButton();
            this.HideBackFilter();
            SetRno((int)eStatusID.Active, 0, 0);
        }
    }

    // メニューの閉じるイベント
    public void CloseMenu(){
        // Closing is skipped only when already Active; from MenuActive or Invalid it hides the sub
        // buttons and the filter.
        if(m_rno0 == (int)eStatusID.Active) return;
        m_setting.factory.HideSubButton();
        this.HideBackFilter();
        SetRno((int)eStatusID.Active, 0, 0);
    }

    // メニューが表示されているか確認
    public bool IsMenuActive(){
        return m_rno0 == (int)eStatusID.MenuActive;
    }

    #endregion // ボタン関連
}

}
