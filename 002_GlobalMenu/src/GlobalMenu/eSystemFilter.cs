/*
 * System is 0; MaxType 8 is where eBackFilterFlgID and eFrontFilterFlgID begin.
 */
namespace GlobalMenu
{
  public enum eSystemFilter
  {
    System,
    MaxType = 8,
  }
}
