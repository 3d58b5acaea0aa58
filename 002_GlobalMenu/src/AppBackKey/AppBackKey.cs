/*
 * Defines ids numbered 0 to 11, with MaxSize as 12 (their count), and a parameterless void
 * delegate type.
 */
namespace AppBackKey
{
    public enum eProcessPriId
    {
        WebView,
        TextPanel,
        MessageBox,
        MostPopup,
        Popup,
        BattleFriendRequest,
        BattleMenu,
        Battle,
        SortMenu,
        GlobalMenuPopup,
        GlobalMenu,
        Menu,
        MaxSize,
    }

    public delegate void OnBackKey();
};
