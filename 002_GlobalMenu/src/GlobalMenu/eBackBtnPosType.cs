/*
 * Two position cases, ShowMainBtn and HideMainBtn; MaxType is 2, their count.
 */
namespace GlobalMenu
{
  public enum eBackBtnPosType
  {
    ShowMainBtn,
    HideMainBtn,
    MaxType,
  }
}
