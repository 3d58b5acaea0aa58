/*
 * Three filter kinds with implicit values Clear 0, Alpha 1 and Board 2.
 */
namespace GlobalMenu
{
  public enum eFilterType
  {
    Clear,
    Alpha,
    Board,
  }
}
