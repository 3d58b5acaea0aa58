/*
 * Copies a string to the Android system clipboard through Unity's Java bridge. It takes the
 * current activity from UnityPlayer and sets a plain-text ClipData, labelled "simple text", as the
 * primary clip.
 */
using UnityEngine;

/// <summary>
/// クリップボードへの
/// </summary>
public class AppClipboardHelper
{
    /// <summary>
    ///  クリップボードにテキストを設定
    /// </summary>
    public static void SetClipBoard(string text)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The clipboard calls are posted to the activity's UI thread, so the copy may happen after
        // SetClipBoard returns.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            var clipboard = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
            var clipDataClass = new AndroidJavaClass("android.content.ClipData");
            var parameters = new object[]{
                        "simple text",
                        text
                    };
            var clipData = clipDataClass.CallStatic<AndroidJavaObject>("newPlainText", parameters);
            clipboard.Call("setPrimaryClip", clipData);
        }));
    }
}
