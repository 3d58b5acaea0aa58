/*
 * Two main-button position cases; MaxType is 2, their count.
 */
namespace GlobalMenu
{
  public enum eMainBtnPosType
  {
    Normal,
    Pvp,
    MaxType,
  }
}
