/*
 * Nine values numbered implicitly from 0 to 8, ending with MainStandard and SubStandard.
 */
namespace GlobalMenu
{
  public enum eButtonCreateTypeID
  {
    Back,
    MyPage,
    Quest,
    Deck,
    Gasha,
    Sub,
    /// <summary>
    /// Pvp is 6 here but 11 in eButtonTypeID, so a cast of 6 gives Information.
    /// </summary>
    Pvp,
    MainStandard,
    SubStandard,
  }
}
