/*
 * Static helpers that each show an OK-only message box for one friend-request error code. Each one
 * picks the button handler, formats a localized message with the error code, and shows the box
 * with an empty title and the "ScaleStart" box state. A callback passed by the caller is always
 * used when present. Without one, E0310 and E0315 fall back to empty private handlers and the
 * other helpers pass null.
 */
using UnityEngine;

//
//　AppWindowFriendRequestError.cs
//　フレンド申請時のエラーウィンドウ通知処理
//

public class AppWindowFriendRequestError : aeMonoBehaviourBaseExtend
{
	public AppWindowFriendRequestError()
	{
	}

	// ユーザーID登録できません
	public static void OpenRequestErrorWndE0310(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
	{
		// The caller's callback is used when given; otherwise FuncOKE0310, which does nothing,
		// becomes the OK handler.
		AppMessageBox.stButton.ButtonCallback btn_func = null;
		if (callback == null)
		{
			btn_func = FuncOKE0310;
		}
		else
		{
			btn_func = callback;
		}

		// string.Format puts error_code into the message's {0} placeholder. A message without one
		// shows no code, and one that uses a higher-numbered placeholder makes string.Format throw
		// a FormatException.
		string text  = string.Format(AppLocalize.GetInstance().GetMsg(1019), error_code);
		// The box is built and shown here with the OK button bound to btn_func, and nothing is
		// returned to the caller.
		AppMessageBox.ShowOK(string.Empty, text, new AppMessageBox.stButton(btn_func, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	// すでにフレンド申請しています
	public static void OpenRequestErrorWndE0314(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
	{
		AppMessageBox.stButton.ButtonCallback btn_func = null;
		// With no callback the OK button gets a null handler, so pressing it runs no code from
		// this class.
		if (callback == null)
		{
			btn_func = null;
		}
		else
		{
			btn_func = callback;
		}

		string text  = string.Format(AppLocalize.GetInstance().GetMsg(1029), error_code);
		AppMessageBox.ShowOK(string.Empty, text, new AppMessageBox.stButton(btn_func, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	// フレンド申請を送れませんでした
	public static void OpenRequestErrorWndE0315(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
	{
		AppMessageBox.stButton.ButtonCallback btn_func = null;
		if (callback == null)
		{
			// This falls back to the empty FuncOKE0315, the same pattern as E0310.
			btn_func = FuncOKE0315;
		}
		else
		{
			btn_func = callback;
		}

		string text  = string.Format(AppLocalize.GetInstance().GetMsg(1020), error_code);
		AppMessageBox.ShowOK(string.Empty, text, new AppMessageBox.stButton(btn_func, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	// ブロックしたユーザーです
	public static void OpenRequestErrorWndE0317(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
	{
		AppMessageBox.stButton.ButtonCallback btn_func = null;
		if (callback == null)
		{
			btn_func = null;
		}
		else
		{
			btn_func = callback;
		}

		// The formatting and box setup match the other helpers; only the message id and the
		// default handler differ between them.
		string text  = string.Format(AppLocalize.GetInstance().GetMsg(1029), error_code);
		AppMessageBox.ShowOK(string.Empty, text, new AppMessageBox.stButton(btn_func, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	// 申請が無いため解除処理に失敗しました
	public static void OpenRequestErrorWndE0319(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
	{
		AppMessageBox.stButton.ButtonCallback btn_func = null;
		if (callback == null)
		{
			// As in E0314 and E0317, there is no default handler here.
			btn_func = null;
		}
		else
		{
			btn_func = callback;
		}

		string text  = string.Format(AppLocalize.GetInstance().GetMsg(1031), error_code);
		AppMessageBox.ShowOK(string.Empty, text, new AppMessageBox.stButton(btn_func, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	// 対象が未承認のため申請解除済です
	public static void OpenRequestErrorWndE0326(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
	{
		AppMessageBox.stButton.ButtonCallback btn_func = null;
		if (callback == null)
		{
			// A null default again leaves the OK button without a handler.
			btn_func = null;
		}
		else
		{
			btn_func = callback;
		}

		string text  = string.Format(AppLocalize.GetInstance().GetMsg(1027), error_code);
		AppMessageBox.ShowOK(string.Empty, text, new AppMessageBox.stButton(btn_func, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	// 対象が未承認のため申請拒否済です
	public static void OpenRequestErrorWndE0327(string error_code, AppMessageBox.stButton.ButtonCallback callback = null)
	{
		AppMessageBox.stButton.ButtonCallback btn_func = null;
		if (callback == null)
		{
			btn_func = null;
		}
		else
		{
			btn_func = callback;
		}

		// The error code passed in is only shown in the text; the box itself does not depend on
		// it.
		string text  = string.Format(AppLocalize.GetInstance().GetMsg(1028), error_code);
		AppMessageBox.ShowOK(string.Empty, text, new AppMessageBox.stButton(btn_func, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
	}

	//------------------------------------------------------------------------

	private static void FuncOKE0310()
	{
	}

	/// <summary>
	/// Empty default OK handler that OpenRequestErrorWndE0315 uses when no callback is passed.
	/// </summary>
	private static void FuncOKE0315()
	{
	}
}
