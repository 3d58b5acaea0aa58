/*
 * Shows the policy text during the tutorial in a scroll view and reports back when OK is pressed.
 * Awake saves the label's original size. Initialize stores the callback, queries the policy data
 * valid at the presumed server time, and shows the first entry's adjusted text, or an empty string
 * when there is none. It then disposes every queried entry, fits the label's box collider,
 * registers the OK button in the TutorialUserPolicy group and resets the scroll position. Pressing
 * OK calls the stored onSelEnd with null. Release, which OnDestroy also runs, resets the status,
 * drops the callback and deletes the button group.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*
    チュートリアル - 利用規約表示
*/

/// <summary>
/// メニュー : チュートリアル - 利用規約表示
/// </summary>
public class AppMenuTutorialUserPolicyComponent : AppMonoBehaviourBaseMenuBaseExtend {
    //=========================================================================
    // 定数定義
    //=========================================================================
    /// <summary>ボタンID</summary>
    public enum eButtonID {
        /// <summary>
        /// This value is also the priority the OK button is registered with.
        /// </summary>
        OK = 0,
    };

    //=========================================================================
    // 変数宣言
    //=========================================================================
    [SerializeField]
    private GameObject   OK_BUTTON = null;
    [SerializeField]
    private UIScrollView LIST = null;
    [SerializeField]
    private aeNGUILabelExtend TEXT = null;
    /// <summary>
    /// Initialize sets the label width back to this saved width before each new text, so the
    /// adjustment always starts from the original size.
    /// </summary>
    private Vector2      m_text_size = Vector2.zero;

    /// <summary>
    /// テキストサイズの保存
    /// </summary>
    private void Awake( ) {
        // The size is saved once, before any text is set.
        m_text_size = TEXT.localSize;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Release runs after the base class cleanup.
        Release();
    }

    public void Release() {
        SetMenuStatusID( eMenuStatusID.Invalid ); // ステータス状態を初期化
        m_callbackInfo = null;
        // Deleting the whole group also unregisters the OK button.
        DeleteButtonEvent();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize(object data = null, cCallbackInfo callback = null) {

        //==========================================================
        // コールバック保存
        //==========================================================
        if (callback != null)
        {
            // A null callback keeps any callback stored earlier.
            m_callbackInfo = callback;
        }

        // The presumed server time is passed as text in "yyyy-MM-dd HH:mm:ss" form, together with
        // -1.
        List<AppPolicyMasterData> listPolicy = AppDataUtil.QueryPolicyMasterDataList( -1, AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString( "yyyy-MM-dd HH:mm:ss" ));
        if( listPolicy != null && listPolicy.Count > 0 ){
            TEXT.width = ( int )m_text_size.x;
            // Only the first entry's text is shown. It goes through the AppModuleTextAdjustHelper
            // on the same object.
            TEXT.text = TEXT.GetComponent<AppModuleTextAdjustHelper>().TextAdjust( TEXT, listPolicy[0].GetPolicyText());
            for(int loop = 0;loop < listPolicy.Count;loop ++)
            {
                // Every returned entry is disposed once its text has been read, including entries
                // that were not shown.
                AppDataUtil.DisposeData( listPolicy[loop] );
            }
        }else{
            TEXT.width = ( int )m_text_size.x;
            TEXT.text = string.Empty;
        }
        
        // The collider is sized after the text is set, so it covers the label's final size.
        TEXT.GetComponent<BoxCollider>().size = TEXT.localSize;
        // The center is moved right by half the width. For example, a width of 400 gives center x
        // = 200.
        TEXT.GetComponent<BoxCollider>().center = new Vector3( TEXT.localSize.x / 2, 0, 0 );

        InitButtonEvent();
        InitButtonActive();
        // The scroll view goes back to its starting position for the new text.
        InitList();
    }

    //-------------------------------------------------------------------------
    /*!
	 * @brief 初期化
     * @param      なし
     * @return void
	 */
    //-------------------------------------------------------------------------
    private void InitList( ) {
        LIST.ResetPosition();
    }

    //=========================================================================
    // ボタン取得
    //=========================================================================

    //-------------------------------------------------------------------------
    /*!
	 * @brief 初期化
     * @param      なし
     * @return void
	 */
    //-------------------------------------------------------------------------
    private void InitButtonEvent() {
        //------------------------------------------------
        // グループ登録
        //------------------------------------------------
        int group_pri = (int)AppBtnEventGpPri.ePri.TutorialUserPolicy;
        if ( !AppButtonEventManager.Instance( ).IsRegistGroupPri( group_pri ) ) {
            // The group is created only once. Its handler is OnSelButton.
            AppButtonEventManager.Instance( ).CreateGroup( group_pri, OnSelButton, null, 0.6f );
        }

        //------------------------------------------------
        // OKボタン登録
        //------------------------------------------------
        if( OK_BUTTON != null ) {
            // If no OK button is assigned, none is registered and the callback can never fire.
            AppButtonEventManager.Instance().RegistButton( group_pri, ( int )eButtonID.OK, OK_BUTTON );
        }
    }

    //-------------------------------------------------------------------------
    /*!
	 * @brief ボタン表示状態の初期化
     * @param      なし
     * @return void
	 */
    //-------------------------------------------------------------------------
    private void InitButtonActive() {
    }

    private void DeleteButtonEvent() {
        int group_pri = (int)AppBtnEventGpPri.ePri.TutorialUserPolicy;
        if( AppButtonEventManager.Instance().IsRegistGroupPri( group_pri ) ) {
            AppButtonEventManager.Instance().DeleteGroup( group_pri );
        }
    }

    //-------------------------------------------------------------------------
    /*!
     * @brief 選択対象
	 * @param[in]  (GameObject)button 選択オブジェクト
     * @return void
	 */
    //-------------------------------------------------------------------------
    private void OnSelButton( GameObject button ) {
        // A null selection is ignored.
        if( button == null ) {
            //------------------------------------------------
            return;
        }

        // OKボタン.
        if( button.Equals( OK_BUTTON ) == true ) {
            // The callback runs only when both the callback info and its onSelEnd are set.
            if ( m_callbackInfo != null && m_callbackInfo.onSelEnd != null )
            {
                // その他コールバック
                m_callbackInfo.onSelEnd( null );
            }
        }
    }

}//class AppMenuTutorialUserPolicyComponent
