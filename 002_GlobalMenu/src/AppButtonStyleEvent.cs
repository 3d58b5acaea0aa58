/*
 * Turns button-style change requests (sprite colour, label colour or text, mode, enable state,
 * atlas sprite) into calls on the AppButtonStyleComponent of one button, found by group priority
 * and button priority in either the normal list or the foremost ("most") list. Each public setter
 * packs its arguments into a private stRequestBtnStyleInfo, wraps it in a stRequestDetail tagged
 * with an eRequestID, and then chooses a path. If the AppButtonEventManager singleton reports that
 * it is executing, the detail is handed to the request factory. Otherwise it goes at once to one
 * of three ReqWork handlers: sprite, label or mode. UpdateRequest routes a detail back into those
 * same handlers by its id. Initialize must supply both lists and the factory before any setter is
 * used.
 */
using UnityEngine;
using System.Collections.Generic;

/// ----------------------------------------------
/// 
/// スタイル変更
/// 
/// ----------------------------------------------
public class AppButtonStyleEvent
{
    /// <summary>
    /// Passed as the first argument of every request.Add call when a change is deferred, paired
    /// with the setting's request_name.
    /// </summary>
    public const string REQUEST_NAME = "AppButtonStyleEvent";

    /// <summary>
    /// Members alternate between a normal variant and a foremost variant, counted from 0.
    /// SetButtonMode is 6, SetMostButtonMode is 7, and the last member, SetMostBtnSpriteAtlas, is
    /// 19. These ints are stored in stRequestDetail.req_id and cast back later, so reordering
    /// members changes the meaning of any detail already built.
    /// </summary>
    public enum eRequestID
    {
        /// <summary>
        /// Members up to here are routed by UpdateRequest to the sprite, label or mode handler
        /// according to their family, not their position.
        /// </summary>
        SetBtnSpColorStyle = 0,        //!< ボタンの表示スタイル切り替え(色指定)
        SetMostBtnSpColorStyle,        //!< ボタンの表示スタイル切り替え(色指定) - 最前面
        SetBtnLabelColorStyle,         //!< ボタンのラベルの表示スタイル切り替え(色指定)
        SetMostBtnLabelColorStyle,     //!< ボタンのラベルの表示スタイル切り替え(色指定) - 最前面
        SetBtnLabelText,               //!< ボタンのラベルに文字列を乗せる
        SetMostBtnLabelText,           //!< ボタンのラベルに文字列を乗せる - 最前面
        SetButtonMode,                 //!< ボタンのモード変更
        SetMostButtonMode,             //!< ボタンのモード変更 - 最前面
        SetButtonModeAndText,          //!< ボタンのモードとラベル変更
        SetMostButtonModeAndText,      //!< ボタンのモードとラベル変更 - 最前面
        SetButtonModeColor,            //!< ボタンのモード変更(色指定)
        SetMostButtonModeColor,        //!< ボタンのモード変更(色指定) - 最前面
        SetButtonModeColorAndText,     //!< ボタンのモードとラベル変更(色指定)
        SetMostButtonModeColorAndText, //!< ボタンのモードとラベル変更(色指定) - 最前面
        SetEnableButton,               //!< ボタンの有効化/無効化
        SetEnableMostButton,           //!< ボタンの有効化/無効化 - 最前面
        SetButtonModeSpAndText,        //!< ボタンのモードとスプライト切り替えとラベル変更
        SetMostBtnModeSpAndText,       //!< ボタンのモードとスプライト切り替えとラベル変更 - 最前面
        SetButtonSpriteAtlas,          //!< ボタンのスプライト変更(特定atlasを指定)
        SetMostBtnSpriteAtlas,         //!< ボタンのスプライト変更(特定atlasを指定) - 最前面
    }

    /// <summary>
    /// Bundle handed to Initialize. Being a struct, it is copied field by field, but the two lists
    /// and the factory stay shared references with the caller.
    /// </summary>
    public struct stSettingInfo
    {
        /// <summary>
        /// Used as the second argument of request.Add and as the key passed to GetRequestInfo when
        /// looking up pending group requests.
        /// </summary>
        public string request_name; //!< 要求名

        // リスト群
        public List<AppButtonEventManager.stButtonGpInfo> most_list;    //!< 最前面のボタンリスト
        /// <summary>
        /// Both lists are indexed with positions returned by the manager's
        /// Get...GroupInfoIndexPriority calls, so their order must match the manager's own group
        /// order.
        /// </summary>
        public List<AppButtonEventManager.stButtonGpInfo> normal_list;    //!< 通常のボタンリスト

        // リクエスト
        public AppRequestInfoFactory request;      //!< リクエスト

        /// <summary>
        /// 各要素設定
        /// </summary>
        public void Set(stSettingInfo info)
        {
            // Plain copy of all four fields; nothing is validated here, and Initialize does the
            // null checks afterwards.
            request_name = info.request_name;
            most_list = info.most_list;
            normal_list = info.normal_list;
            request = info.request;
        }

        /// <summary>
        /// クリア
        /// </summary>
        public void Clear()
        {
            // After clearing, every field is null, so the setters would fail on list or factory
            // access until Initialize is called again.
            request_name = null;
            most_list    = null;
            normal_list  = null;
            request      = null;
        }
    }

    /// <summary>
    /// A struct field, so Set and Clear called on it change this field in place rather than a
    /// temporary copy.
    /// </summary>
    private stSettingInfo m_setting_info;   //!< 設定情報

    /// <summary>
    /// Leaves the settings empty; the instance is not usable until Initialize has returned true.
    /// </summary>
    public AppButtonStyleEvent()
    {
    }

    /// <summary>
    /// 解放
    /// </summary>
    public void Release()
    {
        // 設定情報クリア
        m_setting_info.Clear();
    }

    /// <summary>
    /// 設定
    /// </summary>
    public bool Initialize(stSettingInfo info)
    {
        // The copy happens before the checks, so when false is returned the given values are still
        // stored.
        m_setting_info.Set(info);
        // A missing foremost list means no foremost-variant request could be resolved.
        if(null == m_setting_info.most_list)   return false;
        // A missing normal list means no normal-variant request could be resolved.
        if(null == m_setting_info.normal_list) return false;
        // The factory is needed whenever the manager is mid-execution and a change must be
        // deferred.
        if(null == m_setting_info.request)     return false;

        // True only when all three references are present; request_name itself is not checked.
        return true;
    }

    /// <summary>
    /// 要求更新
    /// </summary>
    public void UpdateRequest(AppRequestInfoFactory.stRequestInfo reqInfo)
    {
        // The int id is cast back to the enum; an id matching none of the cases below falls
        // through the switch and does nothing.
        eRequestID req_id = (eRequestID)reqInfo.detail.req_id;

        // Dispatch by family only; each handler re-reads the id to pick the normal or foremost
        // list and the exact operation.
        switch(req_id)
        {
        // Sprite family: sprite colour, mode with sprite and text, and atlas sprite, each in
        // normal and foremost form.
        case eRequestID.SetBtnSpColorStyle:
        case eRequestID.SetMostBtnSpColorStyle:
        case eRequestID.SetButtonModeSpAndText:
        case eRequestID.SetMostBtnModeSpAndText:
        case eRequestID.SetButtonSpriteAtlas:
        case eRequestID.SetMostBtnSpriteAtlas:
            // スプライト変更系
            ReqWorkSetButtonSprite(reqInfo.detail);
            break;

        // Label family: label colour and label text.
        case eRequestID.SetBtnLabelColorStyle:
        case eRequestID.SetMostBtnLabelColorStyle:
        case eRequestID.SetBtnLabelText:
        case eRequestID.SetMostBtnLabelText:
            // ラベル変更系
            ReqWorkSetButtonLabel(reqInfo.detail);
            break;

        // Mode family, which also covers the enable and disable ids because they share
        // ReqWorkSetButtonMode.
        case eRequestID.SetButtonMode:
        case eRequestID.SetMostButtonMode:
        case eRequestID.SetButtonModeAndText:
        case eRequestID.SetMostButtonModeAndText:
        case eRequestID.SetButtonModeColor:
        case eRequestID.SetMostButtonModeColor:
        case eRequestID.SetButtonModeColorAndText:
        case eRequestID.SetMostButtonModeColorAndText:
        case eRequestID.SetEnableButton:
        case eRequestID.SetEnableMostButton:
            // モード変更系
            ReqWorkSetButtonMode(reqInfo.detail);
            break;

        }
    }

    /// <summary>
    /// ボタンスタイルコンポーネント取得
    /// </summary>
    /// <param name="gpPri">  グループ優先度</param>
    /// <param name="pri">    ボタン優先度</param>
    /// <returns>AppButtonStyleComponent</returns>
    public AppButtonStyleComponent GetButtonStyleComponent(int gpPri, int pri)
    {
        // Normal-list lookup; may return null when neither a registered group nor a pending
        // request matches.
        return GetButtonStyleComponentExe(false, gpPri, pri);
    }

    /// <summary>
    /// ボタンスタイルコンポーネント取得 - 最前面
    /// </summary>
    /// <param name="gpPri">  グループ優先度</param>
    /// <param name="pri">    ボタン優先度</param>
    /// <returns>AppButtonStyleComponent</returns>
    public AppButtonStyleComponent GetMostButtonStyleComponent(int gpPri, int pri)
    {
        // Foremost-list lookup; same null rules as the normal variant.
        return GetButtonStyleComponentExe(true, gpPri, pri);
    }

    /// <summary>
    /// ボタンスタイルコンポーネント取得本体
    /// </summary>
    /// <param name="isMost">最前面かどうか</param>
    /// <param name="gpPri">  グループ優先度</param>
    /// <param name="pri">    ボタン優先度</param>
    /// <returns>AppButtonStyleComponent</returns>
    private AppButtonStyleComponent GetButtonStyleComponentExe(bool isMost, int gpPri, int pri)
    {
        // グループの優先度からIndex番号を取得
        int group_index = -1;
        // One-entry filter passed to GetRequestInfo. Its value is set in the branch below,
        // matching the group-add request kind named by each branch's existing comment.
        uint[] mode_tbl = {0};

        if(false == isMost)
        {
            // A non-negative index means the group is already registered, so the component is read
            // straight from the list.
            group_index = AppButtonEventManager.Instance().GetNormalGroupInfoIndexPriority(gpPri);
            // 即通常実行
            if(group_index >= 0)
            {
                // The index comes from the manager but indexes this class's list, relying on both
                // having the same order.
                AppButtonEventManager.stButtonGpInfo gpInfo = m_setting_info.normal_list[group_index];
                return gpInfo.eventInfo.GetButtonStyleComponentPriority(pri);
            }

            // Reached only when the group is not registered yet, so the lookup falls back to
            // pending group-add requests below.
            mode_tbl[0] = 3;    // 通常グループ追加要求
        }
        else
        {
            // The foremost path mirrors the normal one but consults the manager's foremost index
            // and most_list.
            group_index = AppButtonEventManager.Instance().GetMostGroupInfoIndexPriority(gpPri);
            // 即通常実行
            if(group_index >= 0)
            {
                AppButtonEventManager.stButtonGpInfo gpInfo = m_setting_info.most_list[group_index];
                return gpInfo.eventInfo.GetButtonStyleComponentPriority(pri);
            }

            // Foremost counterpart of the filter value above.
            mode_tbl[0] = 2;    // 最前面グループ追加要求
        }

        // Fetches the pending requests stored under this setting's request_name that match the
        // one-entry filter.
        AppRequestInfoFactory.stRequestInfo[] reqInfos = AppButtonEventManager.Instance().GetRequestInfo(m_setting_info.request_name, mode_tbl);
        // With no pending requests there is nothing to search, so null is returned.
        if(null == reqInfos || reqInfos.Length <= 0)
        {
            return null;
        }
        AppButtonStyleComponent style_com = null;
        // The loop does not stop at a match. If two entries carry the same gpPri and pri, the
        // component of the later one is returned.
        for(int idx = 0; idx < reqInfos.Length; ++idx)
        {
            // Entries without payload cannot carry priorities or a button, so they are skipped.
            if(null == reqInfos[idx].detail.data) continue;

            // The payload must be an AppButtonEventManager.stRequestInfo; any other type makes
            // this cast throw.
            AppButtonEventManager.stRequestInfo info = (AppButtonEventManager.stRequestInfo)reqInfos[idx].detail.data;
            // Both priorities must equal the requested pair. For example, gpPri 2 with pri 5
            // ignores an entry holding 2 and 4.
            if(info.gpPriority  != gpPri) continue;
            if(info.btnPriority != pri)   continue;
            // A matching entry with no button object is skipped rather than ending the search.
            if(null == info.button)       continue;

            // Unity's GetComponent yields null when the button lacks the component, and a later
            // match can replace an earlier non-null result with that null.
            style_com = info.button.GetComponent<AppButtonStyleComponent>();
        }

        // Null when nothing matched.
        return style_com;
    }

    /// <summary>
    /// ボタンのモード変更
    /// アルファ値は変更しない
    /// </summary>
    /// <param name="gpPri">  グループ優先度</param>
    /// <param name="pri">    ボタン優先度</param>
    /// <param name="mode">   モード</param>
    /// <param name="isAlpha">アルファ値を適応するかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetButtonMode(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha = false)
    {
        // Non-colour, normal-list variant; by default isAlpha is false, as the summary states.
        return RequestButtonMode(false, false, gpPri, pri, mode, isAlpha);
    }

    /// <summary>
    /// ボタンのモード変更 - 最前面
    /// アルファ値は変更しない
    /// </summary>
    /// <param name="gpPri">  グループ優先度</param>
    /// <param name="pri">    ボタン優先度</param>
    /// <param name="mode">   モード</param>
    /// <param name="isAlpha">アルファ値を適応するかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetMostButtonMode(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha = false)
    {
        // Non-colour, foremost-list variant.
        return RequestButtonMode(true, false, gpPri, pri, mode, isAlpha);
    }

    /// <summary>
    /// ボタンのモード変更(色指定)
    /// </summary>
    /// <param name="gpPri">  グループ優先度</param>
    /// <param name="pri">    ボタン優先度</param>
    /// <param name="mode">   モード</param>
    /// <param name="isAlpha">アルファ値を適応するかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetButtonModeColor(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha = false)
    {
        // Colour variant on the normal list; SetButtonModeExe calls SetButtonModeColor instead of
        // SetButtonMode.
        return RequestButtonMode(false, true, gpPri, pri, mode, isAlpha);
    }

    /// <summary>
    /// ボタンのモード変更(色指定) - 最前面
    /// </summary>
    /// <param name="gpPri">  グループ優先度</param>
    /// <param name="pri">    ボタン優先度</param>
    /// <param name="mode">   モード</param>
    /// <param name="isAlpha">アルファ値を適応するかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetMostButtonModeColor(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha = false)
    {
        // Colour variant on the foremost list.
        return RequestButtonMode(true, true, gpPri, pri, mode, isAlpha);
    }

    /// <summary>
    /// ボタンのモード変更要求
    /// </summary>
    /// <param name="isMost">最前面かどうか</param>
    /// <param name="isColor">色を使用するかどうか</param>
    /// <param name="gpPri">  グループ優先度</param>
    /// <param name="pri">    ボタン優先度</param>
    /// <param name="mode">   モード</param>
    /// <param name="isAlpha">アルファ値を適応するかどうか</param>
    /// <returns>成功・失敗</returns>
    private bool RequestButtonMode(bool isMost, bool isColor, int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha)
    {
        // 要求情報作成
        stRequestBtnStyleInfo bs_req = new stRequestBtnStyleInfo();

        // データ作成
        bs_req.gpPriority = gpPri;
        // Fields not set here (text, listIndex, isHit, data, col) keep their defaults from the new
        // struct.
        bs_req.btnPriority = pri;
        bs_req.btnMode = mode;
        bs_req.isAlpha = isAlpha;

        // 要求
        AppRequestInfoFactory.stRequestDetail r_detail = new AppRequestInfoFactory.stRequestDetail();
        // The two flags choose among four ids. For example, isMost true with isColor false gives
        // SetMostButtonMode (7), and both false give SetButtonMode (6).
        if(false == isColor)
        {
            r_detail.req_id = (true == isMost)? (int)eRequestID.SetMostButtonMode : (int)eRequestID.SetButtonMode;
        }
        else
        {
            r_detail.req_id = (true == isMost)? (int)eRequestID.SetMostButtonModeColor : (int)eRequestID.SetButtonModeColor;
        }
        // The struct is boxed into the object field, so later edits to bs_req would not reach this
        // detail.
        r_detail.data = bs_req;

        // 要求通達
        if(true == AppButtonEventManager.Instance().IsNowExecution())
        {
            // While the manager is executing, the change is deferred. The return value is then
            // whatever Add reports, not whether the style was applied.
            return m_setting_info.request.Add(REQUEST_NAME, m_setting_info.request_name, r_detail);
        }

        // Otherwise it is applied now. False means the group is not registered or the button's
        // component was not found, and nothing is queued in that case.
        return ReqWorkSetButtonMode(r_detail);
    }

    /// <summary>
    /// ボタンのモードとラベル変更
    /// アルファ値は変更しない
    /// </summary>
    /// <param name="gpPri">    グループ優先度</param>
    /// <param name="pri">      ボタン優先度</param>
    /// <param name="mode">     モード</param>
    /// <param name="text">     文字列</param>
    /// <param name="listIndex">ラベルリストのインデックス番号</param>
    /// <param name="isAlpha">アルファ値を適応するかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetButtonModeAndText(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, string text, int listIndex=0, bool isAlpha = false)
    {
        // Normal, non-colour variant of mode plus label; listIndex 0 targets the first label entry
        // unless given.
        return RequestButtonModeAndText(false, false, gpPri, pri, mode, text, listIndex, isAlpha);
    }

    /// <summary>
    /// ボタンのモードとラベル変更 - 最前面
    /// アルファ値は変更しない
    /// </summary>
    /// <param name="gpPri">    グループ優先度</param>
    /// <param name="pri">      ボタン優先度</param>
    /// <param name="mode">     モード</param>
    /// <param name="text">     文字列</param>
    /// <param name="listIndex">ラベルリストのインデックス番号</param>
    /// <param name="isAlpha">アルファ値を適応するかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetMostButtonModeAndTextAndText(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, string text, int listIndex=0, bool isAlpha = false)
    {
        // Foremost, non-colour variant; it builds SetMostButtonModeAndText.
        return RequestButtonModeAndText(true, false, gpPri, pri, mode, text, listIndex, isAlpha);
    }

    /// <summary>
    /// ボタンのモードとラベル変更(色指定)
    /// </summary>
    /// <param name="gpPri">    グループ優先度</param>
    /// <param name="pri">      ボタン優先度</param>
    /// <param name="mode">     モード</param>
    /// <param name="text">     文字列</param>
    /// <param name="listIndex">ラベルリストのインデックス番号</param>
    /// <param name="isAlpha">アルファ値を適応するかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetButtonModeColorAndText(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, string text, int listIndex=0, bool isAlpha = false)
    {
        // Normal colour variant; it ends in SetButtonModeColorAndText on the component.
        return RequestButtonModeAndText(false, true, gpPri, pri, mode, text, listIndex, isAlpha);
    }

    /// <summary>
    /// ボタンのモードとラベル変更(色指定) - 最前面
    /// </summary>
    /// <param name="gpPri">    グループ優先度</param>
    /// <param name="pri">      ボタン優先度</param>
    /// <param name="mode">     モード</param>
    /// <param name="text">     文字列</param>
    /// <param name="listIndex">ラベルリストのインデックス番号</param>
    /// <param name="isAlpha">アルファ値を適応するかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetMostButtonModeColorAndText(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, string text, int listIndex=0, bool isAlpha = false)
    {
        // Foremost colour variant.
        return RequestButtonModeAndText(true, true, gpPri, pri, mode, text, listIndex, isAlpha);
    }

    /// <summary>
    /// ボタンのモードとラベル変更要求
    /// </summary>
    /// <param name="isMost">最前面かどうか</param>
    /// <param name="isColor">色を使用するかどうか</param>
    /// <param name="gpPri">  グループ優先度</param>
    /// <param name="pri">    ボタン優先度</param>
    /// <param name="mode">   モード</param>
    /// <param name="text">     文字列</param>
    /// <param name="listIndex">ラベルリストのインデックス番号</param>
    /// <param name="isAlpha">アルファ値を適応するかどうか</param>
    /// <returns>成功・失敗</returns>
    private bool RequestButtonModeAndText(bool isMost, bool isColor, int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, string text, int listIndex, bool isAlpha)
    {
        // 要求情報作成
        stRequestBtnStyleInfo bs_req = new stRequestBtnStyleInfo();

        // データ作成
        bs_req.gpPriority = gpPri;
        bs_req.btnPriority = pri;
        bs_req.btnMode = mode;
        // The text and the label index travel together, and the component later applies the text
        // at that index.
        bs_req.text = text;
        // Label list index handed on unchanged to the component, which decides what an
        // out-of-range index does.
        bs_req.listIndex = listIndex;
        bs_req.isAlpha = isAlpha;

        // 要求
        AppRequestInfoFactory.stRequestDetail r_detail = new AppRequestInfoFactory.stRequestDetail();
        if(false == isColor)
        {
            // Non-colour ids: SetMostButtonModeAndText (9) or SetButtonModeAndText (8).
            r_detail.req_id = (true == isMost)? (int)eRequestID.SetMostButtonModeAndText : (int)eRequestID.SetButtonModeAndText;
        }
        else
        {
            // Colour ids: SetMostButtonModeColorAndText (13) or SetButtonModeColorAndText (12).
            r_detail.req_id = (true == isMost)? (int)eRequestID.SetMostButtonModeColorAndText : (int)eRequestID.SetButtonModeColorAndText;
        }
        r_detail.data = bs_req;

        // 要求通達
        if(true == AppButtonEventManager.Instance().IsNowExecution())
        {
            // Deferred while the manager executes; the return value reports only whether Add
            // accepted the request.
            return m_setting_info.request.Add(REQUEST_NAME, m_setting_info.request_name, r_detail);
        }

        // Immediate path, sharing ReqWorkSetButtonMode with plain mode changes; the id tells it to
        // call the text-taking methods.
        return ReqWorkSetButtonMode(r_detail);
    }

    /// <summary>
    /// ボタンの有効化/無効化
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="state">切替要求 true:有効 false:無効</param>
    /// <returns>成功・失敗</returns>
    public bool SetEnableButton(int gpPri, int pri, bool state)
    {
        // Normal-list enable or disable.
        return RequestEnableButton(false, gpPri, pri, state);
    }

    /// <summary>
    /// ボタンの有効化/無効化 - 最前面
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="state">切替要求 true:有効 false:無効</param>
    /// <returns>成功・失敗</returns>
    public bool SetEnableMostButton(int gpPri, int pri, bool state)
    {
        // Foremost-list enable or disable.
        return RequestEnableButton(true, gpPri, pri, state);
    }

    /// <summary>
    /// ボタンの有効化/無効化切り替え
    /// </summary>
    /// <param name="isMost">最前面かどうか</param>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri">  ボタン優先度</param>
    /// <param name="state">切替要求 true:有効 false:無効</param>
    /// <returns>成功・失敗</returns>
    private bool RequestEnableButton(bool isMost, int gpPri, int pri, bool state)
    {
        // 要求情報作成
        stRequestBtnStyleInfo bs_req = new stRequestBtnStyleInfo();

        // データ作成
        bs_req.gpPriority  = gpPri;
        bs_req.btnPriority = pri;
        // The requested state travels in isHit; btnMode keeps its default and is not used on this
        // path.
        bs_req.isHit       = state;

        // 要求
        AppRequestInfoFactory.stRequestDetail r_detail = new AppRequestInfoFactory.stRequestDetail();
        // Foremost gives SetEnableMostButton (15); normal gives SetEnableButton (14).
        r_detail.req_id = (true == isMost)? (int)eRequestID.SetEnableMostButton : (int)eRequestID.SetEnableButton;
        r_detail.data = bs_req;

        // 要求通達
        if(true == AppButtonEventManager.Instance().IsNowExecution())
        {
            // Deferred while the manager executes, like every other request kind.
            return m_setting_info.request.Add(REQUEST_NAME, m_setting_info.request_name, r_detail);
        }

        // Enable ids belong to the mode family, so they are handled by ReqWorkSetButtonMode rather
        // than a separate handler.
        return ReqWorkSetButtonMode(r_detail);
    }

    /// <summary>
    /// ボタンのモード切り替え要求処理
    /// </summary>
    private bool ReqWorkSetButtonMode(AppRequestInfoFactory.stRequestDetail detail)
    {
        // Unboxes the payload; a detail whose data is not a stRequestBtnStyleInfo throws here.
        stRequestBtnStyleInfo bs_req = (stRequestBtnStyleInfo)detail.data;

        // グループの優先度からIndex番号を取得
        int group_index = 0;
        // If the id matches neither case below, the index stays 0 and the list stays null. The
        // second switch lists the same ids, so such a request reaches the final return false
        // without indexing the list.
        List<AppButtonEventManager.stButtonGpInfo> list = null;

        // The first pass only chooses between the normal and foremost groups; the operation is
        // chosen in the second pass.
        switch((eRequestID)detail.req_id)
        {
        case eRequestID.SetButtonMode:
        case eRequestID.SetButtonModeAndText:
        case eRequestID.SetButtonModeColor:
        case eRequestID.SetButtonModeColorAndText:
        case eRequestID.SetEnableButton:
            // Normal-group index from the manager, used against this class's normal_list.
            group_index = AppButtonEventManager.Instance().GetNormalGroupInfoIndexPriority(bs_req.gpPriority);
            list = m_setting_info.normal_list;
            break;
        case eRequestID.SetMostButtonMode:
        case eRequestID.SetMostButtonModeAndText:
        case eRequestID.SetMostButtonModeColor:
        case eRequestID.SetMostButtonModeColorAndText:
        case eRequestID.SetEnableMostButton:
            // Foremost-group index from the manager, used against most_list.
            group_index = AppButtonEventManager.Instance().GetMostGroupInfoIndexPriority(bs_req.gpPriority);
            list = m_setting_info.most_list;
            break;
        }

        // グループがまだ登録されていない
        if(group_index < 0)
        {
            // The group is not registered, so the request fails immediately; it is not kept for
            // retry.
            return false;
        }

        // The second pass picks the operation, with the bool argument choosing the colour variant.
        switch((eRequestID)detail.req_id)
        {
        case eRequestID.SetButtonMode:
        case eRequestID.SetMostButtonMode:
            // Plain mode change, normal or foremost.
            return SetButtonModeExe(list[group_index], bs_req, false);
        case eRequestID.SetButtonModeAndText:
        case eRequestID.SetMostButtonModeAndText:
            // Mode plus text, without colour.
            return SetButtonModeAndTextExe(list[group_index], bs_req, false);
        case eRequestID.SetButtonModeColor:
        case eRequestID.SetMostButtonModeColor:
            // The same executor as the plain mode change, with the colour flag set.
            return SetButtonModeExe(list[group_index], bs_req, true);
        case eRequestID.SetButtonModeColorAndText:
        case eRequestID.SetMostButtonModeColorAndText:
            // Mode plus text, with colour.
            return SetButtonModeAndTextExe(list[group_index], bs_req, true);
        case eRequestID.SetEnableButton:
        case eRequestID.SetEnableMostButton:
            // Enable or disable; it needs no colour flag.
            return SetEnableButtonExe(list[group_index], bs_req);
        }

        // Reached only for ids outside the mode family.
        return false;
    }

    /// <summary>
    /// ボタンのモード変更本体
    /// </summary>
    /// <param name="buttonInfo">ボタン情報</param>
    /// <param name="reqInfo">要求情報</param>
    /// <param name="isColor">色を使用するかどうか</param>
    /// <returns>true:成功</returns>
    private bool SetButtonModeExe(AppButtonEventManager.stButtonGpInfo buttonInfo, stRequestBtnStyleInfo reqInfo, bool isColor)
    {
        // Finds the button inside the group by its priority; without a component the change is
        // reported as failed.
        AppButtonStyleComponent style_com = buttonInfo.eventInfo.GetButtonStyleComponentPriority(reqInfo.btnPriority);
        if(null == style_com) return false;

        // The colour flag only switches which component method is called; the same mode and alpha
        // flag are passed to both.
        if(true == isColor)
        {
            // Colour variant; the component's result becomes this request's result.
            return style_com.SetButtonModeColor(reqInfo.btnMode, reqInfo.isAlpha);
        }

        // Non-colour variant; the component's result becomes this request's result.
        return style_com.SetButtonMode(reqInfo.btnMode, reqInfo.isAlpha);
    }

    /// <summary>
    /// ボタンのモードとラベル変更
    /// </summary>
    /// <param name="buttonInfo">ボタン情報</param>
    /// <param name="reqInfo">要求情報</param>
    /// <param name="isColor">色を使用するかどうか</param>
    /// <returns>true:成功</returns>
    private bool SetButtonModeAndTextExe(AppButtonEventManager.stButtonGpInfo buttonInfo, stRequestBtnStyleInfo reqInfo, bool isColor)
    {
        // Same lookup-then-fail rule as the plain mode executor.
        AppButtonStyleComponent style_com = buttonInfo.eventInfo.GetButtonStyleComponentPriority(reqInfo.btnPriority);
        if(null == style_com) return false;

        if(true == isColor)
        {
            // Passes mode, text, label index and alpha flag in the component's expected order.
            return style_com.SetButtonModeColorAndText(reqInfo.btnMode, reqInfo.text, reqInfo.listIndex, reqInfo.isAlpha);
        }

        // Non-colour counterpart, with the same argument order.
        return style_com.SetButtonModeAndText(reqInfo.btnMode, reqInfo.text, reqInfo.listIndex, reqInfo.isAlpha);
    }

    /// <summary>
    /// ボタンの有効化/無効化切り替え
    /// </summary>
    /// <param name="buttonInfo">ボタン情報</param>
    /// <param name="reqInfo">要求情報</param>
    /// <returns>true:成功</returns>
    private bool SetEnableButtonExe(AppButtonEventManager.stButtonGpInfo buttonInfo, stRequestBtnStyleInfo reqInfo)
    {
        // A missing component is the only failure this executor reports.
        AppButtonStyleComponent style_com = buttonInfo.eventInfo.GetButtonStyleComponentPriority(reqInfo.btnPriority);
        if(null == style_com) return false;

        // Once the component is found, this path returns true whatever the call does.
        style_com.SetEnableButton(reqInfo.isHit);
        return true;
    }

    /// <summary>
    /// ボタンのスプライト変更
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="mode">モード</param>
    /// <param name="isAlpha">アルファ値を上書きするかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetButtonSpriteColor(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha)
    {
        // Normal-list sprite colour change; isAlpha has no default here, unlike the mode setters.
        return RequestButtonSpriteColor(false, gpPri, pri, mode, isAlpha);
    }

    /// <summary>
    /// ボタンのスプライト変更 - 最前面
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="mode">モード</param>
    /// <param name="isAlpha">アルファ値を上書きするかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetMostButtonSpriteColor(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha)
    {
        // Foremost-list sprite colour change.
        return RequestButtonSpriteColor(true, gpPri, pri, mode, isAlpha);
    }

    /// <summary>
    /// ボタンモード要求
    /// </summary>
    /// <param name="isMost">最前面かどうか</param>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="mode">モード</param>
    /// <param name="isAlpha">アルファ値を上書きするかどうか</param>
    /// <returns>成功・失敗</returns>
    private bool RequestButtonSpriteColor(bool isMost, int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha)
    {
        // 要求情報作成
        stRequestBtnStyleInfo bs_req = new stRequestBtnStyleInfo();

        // データ作成
        bs_req.gpPriority  = gpPri;
        bs_req.btnPriority = pri;
        bs_req.btnMode     = mode;
        // Alpha flag handed on to SetSpriteColor unchanged.
        bs_req.isAlpha     = isAlpha;

        // 要求
        AppRequestInfoFactory.stRequestDetail r_detail = new AppRequestInfoFactory.stRequestDetail();
        // Foremost gives SetMostBtnSpColorStyle (1); normal gives SetBtnSpColorStyle (0).
        r_detail.req_id = (true == isMost)? (int)eRequestID.SetMostBtnSpColorStyle : (int)eRequestID.SetBtnSpColorStyle;
        r_detail.data = bs_req;

        // 要求通達
        if(true == AppButtonEventManager.Instance().IsNowExecution())
        {
            // Deferred while the manager executes.
            return m_setting_info.request.Add(REQUEST_NAME, m_setting_info.request_name, r_detail);
        }

        // Sprite-family ids go to ReqWorkSetButtonSprite, not to the mode handler.
        return ReqWorkSetButtonSprite(r_detail);
    }

    /// <summary>
    /// ボタンのモードとスプライト切り替えとラベル変更
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="mode">モード</param>
    /// <param name="text">ボタンの文字列</param>
    /// <param name="listIndex">ラベルのリストインデックス番号</param>
    /// <returns></returns>
    public bool SetSpriteButtonModeAndText(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, string text, int listIndex=0)
    {
        // Normal-list mode, sprite and label change; it carries no alpha flag.
        return RequestSpriteButtonModeAndText(false, gpPri, pri, mode, text, listIndex);
    }

    /// <summary>
    /// ボタンのモードとスプライト切り替えとラベル変更
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="mode">モード</param>
    /// <param name="text">ボタンの文字列</param>
    /// <param name="listIndex">ラベルのリストインデックス番号</param>
    /// <returns></returns>
    public bool SetSpriteMostButtonModeAndText(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, string text, int listIndex=0)
    {
        // Foremost-list counterpart; its summary is the same as the normal one's.
        return RequestSpriteButtonModeAndText(true, gpPri, pri, mode, text, listIndex);
    }

    /// <summary>
    /// ボタンのモードとスプライト切り替えとラベル変更要求
    /// </summary>
    /// <param name="isMost">最前面かどうか</param>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="mode">モード</param>
    /// <param name="text">ボタンの文字列</param>
    /// <param name="listIndex">ラベルのリストインデックス番号</param>
    /// <returns></returns>
    private bool RequestSpriteButtonModeAndText(bool isMost, int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, string text, int listIndex)
    {
        // 要求情報作成
        stRequestBtnStyleInfo bs_req = new stRequestBtnStyleInfo();

        // データ作成
        bs_req.gpPriority  = gpPri;
        bs_req.btnPriority = pri;
        bs_req.btnMode     = mode;
        bs_req.text        = text;
        // isAlpha is left at false, and the executor for this id never reads it.
        bs_req.listIndex   = listIndex;

        // 要求
        AppRequestInfoFactory.stRequestDetail r_detail = new AppRequestInfoFactory.stRequestDetail();
        // Foremost gives SetMostBtnModeSpAndText (17); normal gives SetButtonModeSpAndText (16).
        r_detail.req_id = (true == isMost)? (int)eRequestID.SetMostBtnModeSpAndText : (int)eRequestID.SetButtonModeSpAndText;
        r_detail.data = bs_req;

        // 要求通達
        if(true == AppButtonEventManager.Instance().IsNowExecution())
        {
            // Deferred while the manager executes.
            return m_setting_info.request.Add(REQUEST_NAME, m_setting_info.request_name, r_detail);
        }

        // Applied at once through the sprite handler.
        return ReqWorkSetButtonSprite(r_detail);
    }

    /// <summary>
    /// ボタンのスプライト変更(特定atlasを指定)
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="atlas">スプライトアトラス</param>
    /// <param name="index">変更するスプライトのリストインデックス番号</param>
    /// <returns></returns>
    public bool SetSpriteButtonAtlas(int gpPri, int pri, UIAtlas atlas, int index)
    {
        // Normal-list atlas sprite change; index selects which sprite entry the component
        // replaces.
        return RequestSpriteButtonAtlas(false, gpPri, pri, atlas, index);
    }

    /// <summary>
    /// ボタンのスプライト変更(特定atlasを指定) - 最前面
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="atlas">スプライトアトラス</param>
    /// <param name="index">変更するスプライトのリストインデックス番号</param>
    /// <returns></returns>
    public bool SetSpriteMostButtonAtlas(int gpPri, int pri, UIAtlas atlas, int index)
    {
        // Foremost-list atlas sprite change.
        return RequestSpriteButtonAtlas(true, gpPri, pri, atlas, index);
    }

    /// <summary>
    /// ボタンスプライト変更要求(特定atlasを指定)
    /// </summary>
    /// <param name="isMost">最前面かどうか</param>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="atlas">スプライトアトラス</param>
    /// <param name="index">変更するスプライトのリストインデックス番号</param>
    /// <returns></returns>
    private bool RequestSpriteButtonAtlas(bool isMost, int gpPri, int pri, UIAtlas atlas, int index)
    {
        // 要求情報作成
        stRequestBtnStyleInfo bs_req = new stRequestBtnStyleInfo();

        // データ作成
        bs_req.gpPriority  = gpPri;
        bs_req.btnPriority = pri;
        // listIndex is reused here for the sprite index rather than a label index.
        bs_req.listIndex   = index;
        // The atlas rides in the untyped data field and is cast back to UIAtlas in
        // SetSpriteButtonAtlasExe.
        bs_req.data        = atlas;

        // 要求
        AppRequestInfoFactory.stRequestDetail r_detail = new AppRequestInfoFactory.stRequestDetail();
        // Foremost gives SetMostBtnSpriteAtlas (19); normal gives SetButtonSpriteAtlas (18).
        r_detail.req_id = (true == isMost)? (int)eRequestID.SetMostBtnSpriteAtlas : (int)eRequestID.SetButtonSpriteAtlas;
        r_detail.data = bs_req;

        // 要求通達
        if(true == AppButtonEventManager.Instance().IsNowExecution())
        {
            // Deferred while the manager executes. The atlas reference stays inside the stored
            // detail until it is handled.
            return m_setting_info.request.Add(REQUEST_NAME, m_setting_info.request_name, r_detail);
        }

        // Applied at once through the sprite handler.
        return ReqWorkSetButtonSprite(r_detail);
    }

    /// <summary>
    /// ボタンスプライト変更要求処理
    /// </summary>
    private bool ReqWorkSetButtonSprite(AppRequestInfoFactory.stRequestDetail detail)
    {
        // Unboxes the payload; it must be a stRequestBtnStyleInfo or the cast throws.
        stRequestBtnStyleInfo bs_req = (stRequestBtnStyleInfo)detail.data;

        // グループの優先度からIndex番号を取得
        int group_index = 0;
        List<AppButtonEventManager.stButtonGpInfo> list = null;

        // As in the mode handler, an unlisted id leaves the list null but is also missing from the
        // second switch, so it returns false.
        switch((eRequestID)detail.req_id)
        {
        case eRequestID.SetButtonModeSpAndText:
        case eRequestID.SetButtonSpriteAtlas:
        case eRequestID.SetBtnSpColorStyle:
            // Normal-group index, used against normal_list.
            group_index = AppButtonEventManager.Instance().GetNormalGroupInfoIndexPriority(bs_req.gpPriority);
            list = m_setting_info.normal_list;
            break;
        case eRequestID.SetMostBtnModeSpAndText:
        case eRequestID.SetMostBtnSpriteAtlas:
        case eRequestID.SetMostBtnSpColorStyle:
            // Foremost-group index, used against most_list.
            group_index = AppButtonEventManager.Instance().GetMostGroupInfoIndexPriority(bs_req.gpPriority);
            list = m_setting_info.most_list;
            break;
        }

        // グループがまだ登録されていない
        if(group_index < 0)
        {
            // The group is not registered, so the sprite change fails without being stored.
            return false;
        }

        // Chooses the sprite operation from the same ids that chose the list.
        switch((eRequestID)detail.req_id)
        {
        case eRequestID.SetBtnSpColorStyle:
        case eRequestID.SetMostBtnSpColorStyle:
            // Sprite colour from mode and alpha flag.
            return SetButtonSpriteColorExe(list[group_index], bs_req);
        case eRequestID.SetButtonModeSpAndText:
        case eRequestID.SetMostBtnModeSpAndText:
            // Mode, sprite and label text together.
            return SetSpriteButtonModeAndTextExe(list[group_index], bs_req);
        case eRequestID.SetButtonSpriteAtlas:
        case eRequestID.SetMostBtnSpriteAtlas:
            // Sprite replaced from the given atlas.
            return SetSpriteButtonAtlasExe(list[group_index], bs_req);
        }

        // Reached only for ids outside the sprite family.
        return false;
    }

    /// <summary>
    /// ボタンのスプライト変更
    /// </summary>
    /// <param name="buttonInfo">ボタン情報</param>
    /// <param name="reqInfo">要求情報</param>
    /// <returns>true:成功</returns>
    private bool SetButtonSpriteColorExe(AppButtonEventManager.stButtonGpInfo buttonInfo, stRequestBtnStyleInfo reqInfo)
    {
        // Locates the button's component by priority within the chosen group.
        AppButtonStyleComponent style_com = buttonInfo.eventInfo.GetButtonStyleComponentPriority(reqInfo.btnPriority);
        if(null == style_com) return false;

        // The component's own result is returned.
        return style_com.SetSpriteColor(reqInfo.btnMode, reqInfo.isAlpha);
    }

    /// <summary>
    /// ボタンのモードとスプライト切り替えとラベル変更
    /// </summary>
    /// <param name="buttonInfo">ボタン情報</param>
    /// <param name="reqInfo">要求情報</param>
    /// <returns>true:成功</returns>
    private bool SetSpriteButtonModeAndTextExe(AppButtonEventManager.stButtonGpInfo buttonInfo, stRequestBtnStyleInfo reqInfo)
    {
        // A missing component ends the request with false.
        AppButtonStyleComponent style_com = buttonInfo.eventInfo.GetButtonStyleComponentPriority(reqInfo.btnPriority);
        if(null == style_com) return false;

        // Only mode, text and index are passed; no alpha flag exists on this path.
        return style_com.SetSpriteButtonModeAndText(reqInfo.btnMode, reqInfo.text, reqInfo.listIndex);
    }

    /// <summary>
    /// ボタンのスプライト変更(特定atlasを指定)
    /// </summary>
    /// <param name="buttonInfo">ボタン情報</param>
    /// <param name="reqInfo">要求情報</param>
    /// <returns>true:成功</returns>
    private bool SetSpriteButtonAtlasExe(AppButtonEventManager.stButtonGpInfo buttonInfo, stRequestBtnStyleInfo reqInfo)
    {
        // A missing component ends the request with false.
        AppButtonStyleComponent style_com = buttonInfo.eventInfo.GetButtonStyleComponentPriority(reqInfo.btnPriority);
        if(null == style_com) return false;

        // Casting a null reference to UIAtlas succeeds, so a null atlas reaches the component
        // unchanged.
        return style_com.SetSpriteButtonAtlas((UIAtlas)reqInfo.data, reqInfo.listIndex);
    }

    /// <summary>
    /// ボタンのラベル変更
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="mode">モード</param>
    /// <param name="isAlpha">アルファ値を上書きするかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetButtonLabelColor(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha)
    {
        // Normal-list label colour change driven by a button mode.
        return RequestButtonLabelColor(false, gpPri, pri, mode, isAlpha);
    }

    /// <summary>
    /// ボタンのラベル変更 - 最前面
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="mode">モード</param>
    /// <param name="isAlpha">アルファ値を上書きするかどうか</param>
    /// <returns>成功・失敗</returns>
    public bool SetMostButtonLabelColor(int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha)
    {
        // Foremost-list label colour change.
        return RequestButtonLabelColor(true, gpPri, pri, mode, isAlpha);
    }

    /// <summary>
    /// ボタンモード要求
    /// </summary>
    /// <param name="isMost">最前面かどうか</param>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="mode">モード</param>
    /// <param name="isAlpha">アルファ値を上書きするかどうか</param>
    /// <returns>成功・失敗</returns>
    private bool RequestButtonLabelColor(bool isMost, int gpPri, int pri, AppButtonStyleComponent.eButtonMode mode, bool isAlpha)
    {
        // 要求情報作成
        stRequestBtnStyleInfo bs_req = new stRequestBtnStyleInfo();

        // データ作成
        bs_req.gpPriority  = gpPri;
        bs_req.btnPriority = pri;
        bs_req.btnMode     = mode;
        // Alpha flag handed on to SetLabelColor.
        bs_req.isAlpha     = isAlpha;

        // 要求
        AppRequestInfoFactory.stRequestDetail r_detail = new AppRequestInfoFactory.stRequestDetail();
        // Foremost gives SetMostBtnLabelColorStyle (3); normal gives SetBtnLabelColorStyle (2).
        r_detail.req_id = (true == isMost)? (int)eRequestID.SetMostBtnLabelColorStyle : (int)eRequestID.SetBtnLabelColorStyle;
        r_detail.data = bs_req;

        // 要求通達
        if(true == AppButtonEventManager.Instance().IsNowExecution())
        {
            // Deferred while the manager executes.
            return m_setting_info.request.Add(REQUEST_NAME, m_setting_info.request_name, r_detail);
        }

        // Label-family ids go to ReqWorkSetButtonLabel.
        return ReqWorkSetButtonLabel(r_detail);
    }

    /// <summary>
    /// ボタンのラベル文字列変更
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="listIndex">ラベルのリストインデックス番号</param>
    /// <param name="text">ラベルに設定する文字列</param>
    /// <returns></returns>
    public bool SetButtonLabelText(int gpPri, int pri, int listIndex, string text)
    {
        // Note that the argument order is listIndex before text, the reverse of the mode-and-text
        // setters.
        return RequestButtonLabelText(false, gpPri, pri, listIndex, text);
    }

    /// <summary>
    /// ボタンのラベル文字列変更
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="listIndex">ラベルのリストインデックス番号</param>
    /// <param name="text">ラベルに設定する文字列</param>
    /// <returns></returns>
    public bool SetMostButtonLabelText(int gpPri, int pri, int listIndex, string text)
    {
        // Foremost-list counterpart, although its summary matches the normal one's.
        return RequestButtonLabelText(true, gpPri, pri, listIndex, text);
    }

    /// <summary>
    /// ボタンのラベル文字列変更要求
    /// </summary>
    /// <param name="gpPri"> グループ優先度</param>
    /// <param name="pri"> ボタン優先度</param>
    /// <param name="listIndex">ラベルのリストインデックス番号</param>
    /// <param name="text">ラベルに設定する文字列</param>
    /// <returns></returns>
    private bool RequestButtonLabelText(bool isMost, int gpPri, int pri, int listIndex, string text)
    {
        // 要求情報作成
        stRequestBtnStyleInfo bs_req = new stRequestBtnStyleInfo();

        // データ作成
        bs_req.gpPriority  = gpPri;
        bs_req.btnPriority = pri;
        bs_req.listIndex   = listIndex;
        // Index and text are stored in the same fields the mode-and-text requests use.
        bs_req.text        = text;

        // 要求
        AppRequestInfoFactory.stRequestDetail r_detail = new AppRequestInfoFactory.stRequestDetail();
        // Foremost gives SetMostBtnLabelText (5); normal gives SetBtnLabelText (4).
        r_detail.req_id = (true == isMost)? (int)eRequestID.SetMostBtnLabelText : (int)eRequestID.SetBtnLabelText;
        r_detail.data = bs_req;

        // 要求通達
        if(true == AppButtonEventManager.Instance().IsNowExecution())
        {
            // Deferred while the manager executes.
            return m_setting_info.request.Add(REQUEST_NAME, m_setting_info.request_name, r_detail);
        }

        // Applied at once through the label handler.
        return ReqWorkSetButtonLabel(r_detail);
    }

    /// <summary>
    /// ボタンのラベル文字列変更要求処理
    /// </summary>
    private bool ReqWorkSetButtonLabel(AppRequestInfoFactory.stRequestDetail detail)
    {
        // Unboxes the payload; a mismatched type throws here.
        stRequestBtnStyleInfo bs_req = (stRequestBtnStyleInfo)detail.data;

        // グループの優先度からIndex番号を取得
        int group_index = 0;
        List<AppButtonEventManager.stButtonGpInfo> list = null;

        // Only four label ids are recognised; any other id falls through to the final return
        // false.
        switch((eRequestID)detail.req_id)
        {
        case eRequestID.SetBtnLabelColorStyle:
        case eRequestID.SetBtnLabelText:
            // Normal-group index, used against normal_list.
            group_index = AppButtonEventManager.Instance().GetNormalGroupInfoIndexPriority(bs_req.gpPriority);
            list = m_setting_info.normal_list;
            break;
        case eRequestID.SetMostBtnLabelColorStyle:
        case eRequestID.SetMostBtnLabelText:
            // Foremost-group index, used against most_list.
            group_index = AppButtonEventManager.Instance().GetMostGroupInfoIndexPriority(bs_req.gpPriority);
            list = m_setting_info.most_list;
            break;
        }

        // グループがまだ登録されていない
        if(group_index < 0)
        {
            // The group is not registered, so the label change fails without being stored.
            return false;
        }

        // Chooses between a colour change and a text change.
        switch((eRequestID)detail.req_id)
        {
        case eRequestID.SetBtnLabelColorStyle:
        case eRequestID.SetMostBtnLabelColorStyle:
            // Label colour from mode and alpha flag.
            return SetButtonLabelColorExe(list[group_index], bs_req);
        case eRequestID.SetBtnLabelText:
        case eRequestID.SetMostBtnLabelText:
            // Label text at the given index.
            return SetButtonLabelTextExe(list[group_index], bs_req);
        }

        // Reached only for ids outside the label family.
        return false;
    }

    /// <summary>
    /// ボタンのラベル変更
    /// </summary>
    /// <param name="buttonInfo">ボタン情報</param>
    /// <param name="reqInfo">要求情報</param>
    /// <returns>true:成功</returns>
    private bool SetButtonLabelColorExe(AppButtonEventManager.stButtonGpInfo buttonInfo, stRequestBtnStyleInfo reqInfo)
    {
        // A missing component ends the request with false.
        AppButtonStyleComponent style_com = buttonInfo.eventInfo.GetButtonStyleComponentPriority(reqInfo.btnPriority);
        if(null == style_com) return false;

        // The component's result is returned unchanged.
        return style_com.SetLabelColor(reqInfo.btnMode, reqInfo.isAlpha);
    }

    /// <summary>
    /// ボタンのラベル文字列変更
    /// </summary>
    /// <param name="buttonInfo">ボタン情報</param>
    /// <param name="reqInfo">要求情報</param>
    /// <returns>true:成功</returns>
    private bool SetButtonLabelTextExe(AppButtonEventManager.stButtonGpInfo buttonInfo, stRequestBtnStyleInfo reqInfo)
    {
        // A missing component ends the request with false.
        AppButtonStyleComponent style_com = buttonInfo.eventInfo.GetButtonStyleComponentPriority(reqInfo.btnPriority);
        if(null == style_com) return false;
    
        // The component receives the index first, then the text, matching the public setter's
        // order.
        return style_com.SetLabelText(reqInfo.listIndex, reqInfo.text);
    }

    /// <summary>
    /// ボタンスタイル要求情報
    /// </summary>
    private struct stRequestBtnStyleInfo
    {
        /// <summary>
        /// Together with btnPriority, this identifies one button in one group; every handler looks
        /// up the group by this value.
        /// </summary>
        public int gpPriority;    //!< グループの優先度
        public int btnPriority;   //!< ボタンの優先度
        /// <summary>
        /// Holds a label index for text requests and a sprite index for atlas requests.
        /// </summary>
        public int listIndex;     //!< リストのインデックス番号
        public AppButtonStyleComponent.eButtonMode btnMode;  //!< 切り替え先のモード
        public Color col;         //!< ラベルの色
        /// <summary>
        /// Used by the mode, sprite colour and label colour paths only.
        /// </summary>
        public bool isAlpha;      //!< アルファ値を適応するかどうか
        public string text;       //!< ボタンの文字列
        /// <summary>
        /// Read only by the enable/disable executor.
        /// </summary>
        public bool isHit;        //!< ボタンの有効化/無効化 真:有効 偽:無効
        /// <summary>
        /// Holds the UIAtlas for atlas requests.
        /// </summary>
        public object data;       //!< 追加データ

        /// <summary>
        /// 各要素設定
        /// </summary>
        public void Set(stRequestBtnStyleInfo info)
        {
            // Copies all nine fields. Because data is an object reference, an atlas held there
            // ends up shared by both structs.
            gpPriority     = info.gpPriority;
            btnPriority    = info.btnPriority;
            listIndex      = info.listIndex;
            btnMode        = info.btnMode;
            col            = info.col;
            isAlpha        = info.isAlpha;
            text           = info.text;
            isHit          = info.isHit;
            data           = info.data;
        }
    }
}
