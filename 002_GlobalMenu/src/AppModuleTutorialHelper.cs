/*
 * Reads and writes per-identifier tutorial progress and end status through the user data's
 * tutorial container. End status 0 means not ended, 99 is written for done and 98 for skipped, and
 * IsEnd treats any nonzero status as ended. IsEnd_Tutorial lets the four renewal_st tutorials
 * count as finished when the older tutorial.st set already is, and BasicTutorialIsDone builds on
 * that. GetFavmemId maps the user's favmem selection to a fixed id.
 */
using UnityEngine;

public class AppModuleTutorialHelper
{
    /// <summary>
    /// 指定したチュートリアルの進行状況を返す
    /// </summary>
    /// <param name="identifier"></param>
    /// <returns></returns>
    public static int GetProgress(string identifier)
    {
        AppTutorialContainerUserData con = AppApplicationManager.GetUserDataInstance().GetTutorialContainer();
        return con.GetProgress(identifier);
    }

    /// <summary>
    /// 指定したチュートリアルの終了ステータスを返す
    /// </summary>
    /// <param name="identifier"></param>
    /// <returns></returns>
    public static int GetEndStatus(string identifier)
    {
        AppTutorialContainerUserData con = AppApplicationManager.GetUserDataInstance().GetTutorialContainer();
        return con.GetEndStatus(identifier);
    }

    /// <summary>
    /// 指定したチュートリアルが終了しているか
    /// </summary>
    /// <param name="identifier"></param>
    /// <returns></returns>
    public static bool IsEnd(string identifier)
    {
        AppTutorialContainerUserData con = AppApplicationManager.GetUserDataInstance().GetTutorialContainer();
        // Any nonzero status counts as ended, so a skipped tutorial (98) is ended just like a done
        // one (99).
        return (con.GetEndStatus(identifier) == 0) ? false : true;
    }

    /// <summary>
    /// チュートリアル用のEndが実施済みかどうか
    /// </summary>
    /// <returns></returns>
    public static bool IsEnd_Tutorial(string identifier)
    {
        bool is_end1 = false;

        if (identifier == "tutorial.renewal_st" ||identifier == "tutorial.renewal_st.Ig" ||identifier == "tutorial.renewal_st.beforeIg" ||identifier == "tutorial.renewal_st.afterIg")
        {
            // The older set counts as finished when tutorial.st itself ended or when all three of
            // its afterIg, beforeIg and Ig parts ended. If not, the renewal identifier's own
            // status decides.
            is_end1 = IsEnd("tutorial.st") ? true : (IsEnd("tutorial.st.afterIg") && IsEnd("tutorial.st.beforeIg") && IsEnd("tutorial.st.Ig"));
            return is_end1 ? true : IsEnd(identifier);

        }
        else
        {
            return IsEnd(identifier);
        }
    }

    /// <summary>
    /// 指定したチュートリアルのステータスを変更する
    /// </summary>
    /// <param name="identifier"></param>
    /// <param name="progress"></param>
    public static void SetProgress(string identifier, int progress)
    {
        AppTutorialContainerUserData con = AppApplicationManager.GetUserDataInstance().GetTutorialContainer();
        con.PostProgress(identifier, progress);
    }

    /// <summary>
    /// 指定したチュートリアルを終了していない状態に変更する
    /// </summary>
    /// <param name="identifier"></param>
    public static void SetEndStatusNone(string identifier)
    {
        AppTutorialContainerUserData con = AppApplicationManager.GetUserDataInstance().GetTutorialContainer();
        con.PostEndStatus(identifier, 0);
    }

    /// <summary>
    /// 指定したチュートリアルを終了済みの状態に変更する
    /// </summary>
    /// <param name="identifier"></param>
    public static void SetEndStatusDone(string identifier)
    {
        // The status is checked before it is posted, so the tracking event is sent only on the
        // first completion of tutorial.renewal_st.Ig and not on repeated calls.
        if ("tutorial.renewal_st.Ig" == identifier && !IsEnd(identifier))
        {
            //パーティトラッキングイベント送信
            Partytrack.sendEvent(35974);
        }
        AppTutorialContainerUserData con = AppApplicationManager.GetUserDataInstance().GetTutorialContainer();
        con.PostEndStatus(identifier, 99);
    }

    /// <summary>
    /// 指定したチュートリアルをSkip済みの状態に変更する
    /// </summary>
    /// <param name="identifier"></param>
    public static void SetEndStatusSkipDone(string identifier)
    {
        AppTutorialContainerUserData con = AppApplicationManager.GetUserDataInstance().GetTutorialContainer();
        con.PostEndStatus(identifier, 98);
    }

    /// <summary>
    /// 基本チュートリアルの進行をチェック
    /// </summary>
    /// <returns></returns>
    public static bool BasicTutorialIsDone()
    {
        return IsEnd_Tutorial("tutorial.renewal_st") || IsEnd_Tutorial("tutorial.renewal_st.Ig");
    }

	/// <summary>
	/// 選択項目のIdを返します
	/// medmemが開催中いないときは-1を返します
	/// </summary>
	public static int GetFavmemId()
	{
		// Each favmem value maps to a fixed id, and any other value, including none, returns -1.
		switch(AppApplicationManager.GetUserDataInstance().GetFavmem())
        {
        case AppDataConst.eFavmemType.Favmem1:
            return 5006;
        case AppDataConst.eFavmemType.Favmem2:
            return 5032;
        case AppDataConst.eFavmemType.Favmem3:
            return 5043;
        default:
            return -1;
        }
	}

}
