/*
 * Static helpers that show a one-button OK message box for sell errors. Each method substitutes
 * its own empty OK handler when the caller passes no callback. It builds the text from a localized
 * message and opens the box with an empty title and the "ScaleStart" box state. E0704 and E0430
 * share message 712 formatted with the error code, and E0431 formats 713. E0711 and E0462 show 714
 * as is, without the code.
 */
using UnityEngine;


public class AppSellErrorMessage : aeMonoBehaviourBaseExtend
{
    /// <summary>
    /// オートセル対象でないカードをタップした時のエラー.
    /// </summary>
    public static void OpenRequestErrorWndE0704(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
    {
        AppMessageBox.stButton.ButtonCallback okbtn_callback = null;
        // A null callback is replaced with FuncOKE0704, so the OK button is always given a
        // delegate.
        if (null == callback)
        {
            okbtn_callback  = new AppMessageBox.stButton.ButtonCallback(FuncOKE0704);
        }
        else
        {
            okbtn_callback  = callback;
        }

        string format = AppLocalize.GetInstance().GetMsg(712);
        // The code fills the {0} placeholder: a format "Code {0}" with error_code "E0704" yields
        // "Code E0704". A placeholder index above 0 would make string.Format throw
        // FormatException.
        string error = string.Format(format, error_code);
        AppMessageBox.ShowOK(string.Empty, error, new AppMessageBox.stButton(okbtn_callback, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
    }

    /// <summary>
    /// 売却限界を超え売却できなかった時のエラー.
    /// </summary>
    public static void OpenRequestErrorWndE0711(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
    {
        AppMessageBox.stButton.ButtonCallback okbtn_callback = null;
        if (null == callback)
        {
            okbtn_callback  = new AppMessageBox.stButton.ButtonCallback(FuncOKE0711);
        }
        else
        {
            okbtn_callback  = callback;
        }
        // Unlike E0704, error_code is not used; message 714 is shown unchanged.
        string error = AppLocalize.GetInstance().GetMsg(714);
        AppMessageBox.ShowOK(string.Empty, error, new AppMessageBox.stButton(okbtn_callback, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
    }

    /// <summary>
    /// お手伝い中のカードをタップした時のエラー.
    /// </summary>
    public static void OpenRequestErrorWndE0430(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
    {
        AppMessageBox.stButton.ButtonCallback okbtn_callback = null;
        if (null == callback)
        {
            okbtn_callback  = new AppMessageBox.stButton.ButtonCallback(FuncOKE0430);
        }
        else
        {
            okbtn_callback  = callback;
        }
        string format = AppLocalize.GetInstance().GetMsg(712);
        // Same message and formatting as E0704, so both errors read alike apart from the code.
        string error = string.Format(format, error_code);
        AppMessageBox.ShowOK(string.Empty, error, new AppMessageBox.stButton(okbtn_callback, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
    }

    /// <summary>
    /// ドリンクに登録しているカードをタップした時のエラー.
    /// </summary>
    public static void OpenRequestErrorWndE0431(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
    {
        AppMessageBox.stButton.ButtonCallback okbtn_callback = null;
        if (null == callback)
        {
            okbtn_callback  = new AppMessageBox.stButton.ButtonCallback(FuncOKE0431);
        }
        else
        {
            okbtn_callback  = callback;
        }
        // Message 713 is formatted with the code the same way as 712 is above.
        string format = AppLocalize.GetInstance().GetMsg(713);
        string error = string.Format(format, error_code);
        AppMessageBox.ShowOK(string.Empty, error, new AppMessageBox.stButton(okbtn_callback, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
    }

    public static void OpenRequestErrorWndE0462(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
    {
        AppMessageBox.stButton.ButtonCallback okbtn_callback = null;
        if (null == callback)
        {
            okbtn_callback  = new AppMessageBox.stButton.ButtonCallback(FuncOKE0462);
        }
        else
        {
            okbtn_callback  = callback;
        }
        // Shows the same unformatted message 714 as E0711.
        string error = AppLocalize.GetInstance().GetMsg(714);
        AppMessageBox.ShowOK(string.Empty, error, new AppMessageBox.stButton(okbtn_callback, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
    }

    /// <summary>
    /// Default OK handlers; each body is empty, so pressing OK runs no extra step from this class.
    /// </summary>
    private static void FuncOKE0704()
    {
        
    }

    private static void FuncOKE0711()
    {

    }

    private static void FuncOKE0430()
    {

    }

    private static void FuncOKE0431()
    {

    }

    private static void FuncOKE0462()
    {

    }

}
