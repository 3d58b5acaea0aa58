/*
 * Runs one purchase of an AppProductData as a state machine stepped by Execution. Its state is
 * m_rno0, set through SetRno with values that match eStatusID. Commands arrive as requests queued
 * under REQUEST_NAME and are drained at the top of each Execution, and windows are requested from
 * AppBuyMostMenu through the same queue. A start checks the shop service, then the stored birthday
 * against the age rule, then opens the shop if needed, and finally hands the product to
 * AppVirtualMoneyPurchaseFlow. Ending paths report an eEndBusinessStatus through the prg callback
 * given to Initialize and set the state back to Stay.
 */
using UnityEngine;
using System;

public class AppBuyBusinessFlow : BehaviourAppBase
{
    /// <summary>
    /// Values are the ints passed to SetRno: Invalid 0, Stay 1, ActiveAgeCheckAfterBuy 2, NowBuy 3,
    /// WaitBuyRequest 4, ActiveAgeCheck 5, WaitShopOpenRequest 6, so reordering members changes
    /// what every SetRno call means.
    /// </summary>
    private enum eStatusID
    {
        Invalid,
        Stay,

        ActiveAgeCheckAfterBuy,
        NowBuy,
        WaitBuyRequest,

        ActiveAgeCheck,

        WaitShopOpenRequest
    }

    /// <summary>
    /// Each value is matched against the int req_id of a queued request, so member order fixes the
    /// ids.
    /// </summary>
    public enum eRequestID
    {
        BusinessStart,
        AgeCheckCancel,
        BusinessClose,
        StartBuy,
        OnEndAgeCheckWin,
        AgeCheckStart,
        BuyCancel,
    }

    /// <summary>
    /// Result passed to OnEndBusiness; EndShop is the fallback for aborts and for shop-open errors
    /// without their own mapping.
    /// </summary>
    public enum eEndBusinessStatus
    {
        Success,


        Stay,
        EndShop,
        TransTitle,
        TransMaintenance,
        TransDiskFull
    }
    
    public delegate void OnEndBusiness(eEndBusinessStatus status);

    /// <summary>
    /// Copied field by field in Initialize; prg receives the final status and may be null, in which
    /// case results are dropped.
    /// </summary>
    public struct sSettingInfo
    {
        public Camera cam;
        public GameObject parent;

        public OnEndBusiness prg;

        public void Set(sSettingInfo info)
        {
            this.cam = info.cam;
            this.parent = info.parent;
            this.prg = info.prg;
        }
    }

    public struct sAgeInfo
    {
        public int year;
        public int month;
        public int day;

        public void Set(sAgeInfo info)
        {
            year = info.year;
            month = info.month;
            day = info.day;
        }

        /// <summary>
        /// Expects at least eight digits as yyyyMMdd, e.g. "19990305" gives year 1999, month 3, day
        /// 5; shorter or non-numeric text throws from Substring or int.Parse.
        /// </summary>
        public void Set(string dayStr)
        {
            year = int.Parse(dayStr.Substring(0, 4));
            month = int.Parse(dayStr.Substring(4, 2));
            day = int.Parse(dayStr.Substring(6, 2));
        }

        /// <summary>
        /// Zero-pads month and day to two digits but not the year; with 1999, 3, 5 and between "/"
        /// the result is "1999/03/05", and with the default empty separator it is "19990305", which
        /// Set(string) reads back.
        /// </summary>
        public string GetStr(string between = "")
        {
            string m_start = this.month.ToString();
            if (this.month < 10)
            {
                m_start = "0" + m_start;
            }
            string d_start = this.day.ToString();
            if (this.day < 10)
            {
                d_start = "0" + this.day.ToString();
            }

            return this.year.ToString() + between + m_start + between + d_start;
        }
    }

    public const string REQUEST_NAME = "AppBuyBusinessFlow";
    private bool m_isInitialized;

    private sSettingInfo m_settingInfo;
    private AppProductData m_nowBuyData;

    /// <summary>
    /// Created once in Initialize and kept across Release, so its error type is still readable when
    /// the error callback runs.
    /// </summary>
    private AppVirtualMoneyPurchaseFlow m_vMoneyPurchaseFlow;

    public AppBuyBusinessFlow()
    {

    }

    public void Release()
    {
        m_isInitialized = false;
    }

    /// <summary>
    /// Returns at once after a successful call until Release clears the flag; a later call copies
    /// the settings again but reuses the existing purchase flow.
    /// </summary>
    public bool Initialize(sSettingInfo info)
    {
        if (m_isInitialized)
        {
            return true;
        }

        m_settingInfo.Set(info);

        if (m_vMoneyPurchaseFlow == null)
        {
            m_vMoneyPurchaseFlow = new AppVirtualMoneyPurchaseFlow();
        }

        // Stay: the flow idles until a BusinessStart request arrives.
        SetRno(1);

        m_isInitialized = true;

        return true;
    }

    public void Execution()
    {
        // Requests are handled first, so a state they set is acted on in the same call, e.g.
        // StartBuy setting NowBuy sends the purchase this frame.
        UpdateRequest();

        switch ((eStatusID)m_rno0)
        {
            case eStatusID.Invalid:
                break;

            case eStatusID.Stay:
                break;

            case eStatusID.ActiveAgeCheckAfterBuy:
                UpdateAgeCheckAfterBuy();
                break;

            case eStatusID.NowBuy:
                UpdateNowBuy();
                break;

            case eStatusID.WaitBuyRequest:
                break;

            case eStatusID.WaitShopOpenRequest:
                break;
        }
    }

    private void UpdateRequest()
    {
        if (!m_isInitialized)
            return;

        AppRequestInfoFactory.stRequestInfo data = new AppRequestInfoFactory.stRequestInfo();
        // Loops until Get reports no more entries, so every request queued since the last call is
        // handled at once, in queue order.
        while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref data) == true)
        {
            eRequestID id = (eRequestID)data.detail.req_id;
            switch (id)
            {
                //購入路線開始.
                case eRequestID.BusinessStart:
                    // Set before BusinessStart so that, if the birthday window is shown,
                    // OnEndAgeCheckWin finds ActiveAgeCheckAfterBuy and restarts with the stored
                    // product; BusinessStart may then overwrite this with Stay, NowBuy or
                    // WaitShopOpenRequest.
                    SetRno(2);
                    BusinessStart((AppProductData)data.detail.data);
                    break;

                //年齢確認前キャンセル確認ウィンドウキャンセル.
                case eRequestID.AgeCheckCancel:
                    //年齢確認キャンセル.
                    EndBusinessFlow(true);
                    break;

                case eRequestID.BusinessClose:
                    //何かしらのエラーで終了.
                    EndBusinessFlow(true);
                    break;

                case eRequestID.StartBuy:
                    StartBuy();
                    break;

                case eRequestID.OnEndAgeCheckWin:
                    OnEndAgeCheckWin();
                    break;

                case eRequestID.AgeCheckStart:
                    AgeCheckStart();
                    break;

                case eRequestID.BuyCancel:
                    BuyCancel((bool)data.detail.data);
                    break;
            }
        }
    }

    private void UpdateAgeCheckAfterBuy()
    {

    }

    private void UpdateNowBuy()
    {
        // Both the success and the error callback move back to Stay and report through prg.
        m_vMoneyPurchaseFlow.Request(m_nowBuyData, OnBuyRequestEndSuccess, OnBuyRequestEndError);
        // WaitBuyRequest keeps Execution from sending the same purchase again on the next frame.
        SetRno(4);
    }

    /// <summary>
    /// isEndShop true reports EndShop, false reports Success; the state returns to Stay even when
    /// no callback is set.
    /// </summary>
    private void EndBusinessFlow(bool isEndShop)
    {
        if(m_settingInfo.prg != null)
        {
            eEndBusinessStatus status = eEndBusinessStatus.Success;
            if (isEndShop)
            {
                status = eEndBusinessStatus.EndShop;
            }
            
            m_settingInfo.prg(status);
        }

        SetRno(1);
    }

    private void BusinessStart(AppProductData data)
    {
        // A null product ends the flow through EndBusinessFlow(false), which reports Success, and
        // m_nowBuyData is left unchanged.
        if (data == null)
        {
            aeDebug.Warning("購入開始失敗");

            EndBusinessFlow(false);

            return;
        }

        //ショップがサービス中かどうか.
        if (AppShopInBusinessFlow.Instance().IsService() == false)
        {
            EndBusinessFlow(true);
            return;
        }

        // Stored before the age branch because the age windows finish later and the restart in
        // OnEndAgeCheckWin reads it back.
        m_nowBuyData = data;

        if (AppLocalDataContainer.GetInstance().IsRegistBarthDay())
        {
            //生年月日登録済み.
            //購入対象が年齢制限がかかっているかどうか.

            sAgeInfo age;
            age = new sAgeInfo();
            age.Set(AppLocalDataContainer.GetInstance().GetBarthDay());
            // Local device time is used, so the minor check follows the device date.
            DateTime now = DateTime.Now;

            // The minor window receives the parsed age struct; the state stays
            // ActiveAgeCheckAfterBuy and nothing is reported here.
            if (AppBuyAgeConfirmWin.IsMinor(now, age.year,age.month, age.day))
            {//未成年.
                AppRequestInfo.Instance().Add(REQUEST_NAME, "AppBuyMostMenu", (int)AppBuyMostMenu.eRequestID.ShowAgeMinorWin, age);
            }
            else
            {
                //成年同意.
                StartBuy();
            }
        }
        else
        {
            //生年月日未登録.
            AppRequestInfo.Instance().Add(REQUEST_NAME, "AppBuyMostMenu", (int)AppBuyMostMenu.eRequestID.ShowAgeCheckWin, true);
        }
    }

    private void AgeCheckStart()
    {
        // ActiveAgeCheck makes OnEndAgeCheckWin report Success instead of restarting a purchase.
        SetRno(5);

        if (AppLocalDataContainer.GetInstance().IsRegistBarthDay() == false)
        {
            AppRequestInfo.Instance().Add(REQUEST_NAME, "AppBuyMostMenu", (int)AppBuyMostMenu.eRequestID.ShowAgeCheckWin, true);
        }
        else
        {
            // With a birthday already stored no window is needed, so the end handler runs at once.
            OnEndAgeCheckWin();
        }
    }

    private void StartBuy()
    {
        // Service is checked again because StartBuy can also arrive as its own request, not only
        // from BusinessStart.
        if (AppShopInBusinessFlow.Instance().IsService() == false)
        {
            EndBusinessFlow(true);

            return;
        }

        //ショップがオープン状態かどうか.
        if (AppShopInBusinessFlow.Instance().IsOpen() == false)
        {
            SetRno(6);
            // The result arrives later through OnEndRequestShopOpenSuccess or
            // OnEndRequestShopOpenError.
            AppShopInBusinessFlow.Instance().Open(OnEndRequestShopOpenSuccess, OnEndRequestShopOpenError, true);
        }
        else
        {
            //さてと.
            SetRno(3);
        }
    }

    /// <summary>
    /// States other than the two age-check states ignore this request.
    /// </summary>
    private void OnEndAgeCheckWin()
    {
        switch ((eStatusID)m_rno0)
        {
            case eStatusID.ActiveAgeCheckAfterBuy:

                BusinessStart(m_nowBuyData);
                break;

            case eStatusID.ActiveAgeCheck:


                if (m_settingInfo.prg != null)
                {
                    m_settingInfo.prg(eEndBusinessStatus.Success);
                }

                SetRno(1);
                break;
        }
    }

    private void BuyCancel(bool isEndShop)
    {

        // Hides the front filter first; both branches show the same cancel warning and differ only
        // in the button handler, which chooses between Success and EndShop.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

        if (isEndShop == false)
        {
            AppMessageBox.ShowOK(
                string.Empty,
                AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_BUY_CANCEL_WARNING),
                new AppMessageBox.stButton(OnEndBuyCancelWin),
                new AppMessageBox.stBoxState("ScaleStart", true)
            );
        }
        else
        {
            AppMessageBox.ShowOK(
                string.Empty,
                AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_BUY_CANCEL_WARNING),
                new AppMessageBox.stButton(OnEndBuyCancelWinEndShop),
                new AppMessageBox.stBoxState("ScaleStart", true)
            );
        }
    }

    private void OnEndBuyCancelWin()
    {
        EndBusinessFlow(false);
    }

    private void OnEndBuyCancelWinEndShop()
    {
        EndBusinessFlow(true);
    }

    private void OnBuyRequestEndSuccess(object obj = null)
    {
        SetRno(1);

        if (m_settingInfo.prg != null)
        {
            m_settingInfo.prg(eEndBusinessStatus.Success);
        }

    }

    private void OnBuyRequestEndError(object obj = null)
    {
        SetRno(1);

        eEndBusinessStatus status = eEndBusinessStatus.EndShop;

        // The purchase flow's last error decides the result: Maintenance, Before and DiskFull map
        // to their own statuses, and any other type, listed or not, goes to the title.
        AppMenuReqHttpSeqFlowBase.eErrTypeID id = m_vMoneyPurchaseFlow.GetErrorType();

        switch (id)
        {
            case AppMenuReqHttpSeqFlowBase.eErrTypeID.Maintenance:
                status = eEndBusinessStatus.TransMaintenance;
                break;

            case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
                status = eEndBusinessStatus.Stay;
                break;

            case AppMenuReqHttpSeqFlowBase.eErrTypeID.DiskFull:
                status = eEndBusinessStatus.TransDiskFull;
                break;

            case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
            case AppMenuReqHttpSeqFlowBase.eErrTypeID.Nothing:
            case AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
            default:
                status = eEndBusinessStatus.TransTitle;
                break;
        }

        if(m_settingInfo.prg != null)
        {
            m_settingInfo.prg(status);
        }
    }

    private void OnEndRequestShopOpenSuccess(object obj = null)
    {
        SetRno(3);
    }

    private void OnEndRequestShopOpenError(object obj = null)
    {
        SetRno(1);

        eEndBusinessStatus status = eEndBusinessStatus.EndShop;

        // Unlike the purchase mapping, only ChangeTitleRoom goes to the title, and types without a
        // case, such as Nothing, keep EndShop.
        switch (AppShopInBusinessFlow.Instance().GetErrorType())
        {
            case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
                status = eEndBusinessStatus.TransTitle;
                break;

            case AppMenuReqHttpSeqFlowBase.eErrTypeID.Maintenance:
                status = eEndBusinessStatus.TransMaintenance;
                break;

            case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:

                status = eEndBusinessStatus.Stay;
                break;

            case AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
                // ProcessMove counts as a successful open: the state becomes NowBuy, the purchase
                // is sent on the next Execution, and prg is not called here.
                OnEndRequestShopOpenSuccess();
                return;

            case AppMenuReqHttpSeqFlowBase.eErrTypeID.DiskFull:
                status = eEndBusinessStatus.TransDiskFull;
                break;
        }

        if(m_settingInfo.prg != null)
        {
            m_settingInfo.prg(status);
        }
    }
}
