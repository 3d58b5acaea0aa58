/*
 * Button ids numbered explicitly from 0 to 11; Invalid is -1, below every real id.
 */
namespace GlobalMenu
{
  public enum eButtonTypeID
  {
    Invalid = -1,
    Back = 0,
    MyPage = 1,
    Quest = 2,
    Deck = 3,
    Gasha = 4,
    Sub = 5,
    Information = 6,
    Piece = 7,
    Shop = 8,
    Etc = 9,
    Friend = 10,
    Pvp = 11,
  }
}
