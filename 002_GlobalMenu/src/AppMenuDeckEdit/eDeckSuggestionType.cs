/*
 * Defines six enum values numbered by declaration order, from Atk as 0 to Attr_Dokuso as 5.
 */
namespace AppMenuDeckEdit
{
    //=========================================================================================================
    // デッキスーパーバイザー.

    /// <summary>
    /// ユーザーに対して、推奨しているデッキタイプ (攻などのパターン)。
    /// </summary>
    public enum eDeckSuggestionType
    {
        Atk,
        Attr_Chikara,
        Attr_Waza,
        Attr_Kokoro,
        Attr_Seito,
        Attr_Dokuso,
    };
}
