namespace GlobalMenu
{
  /// <summary>
  /// Ids start at 8, after the eSystemFilter range; Max 16 is the exclusive bound.
  /// </summary>
  public enum eBackFilterFlgID
  {
    Normal = 8,
    Max = 16,
  }
}
