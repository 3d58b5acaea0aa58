namespace GlobalMenu
{
  /// <summary>
  /// Layers run contiguously from 8 to 15; a new layer must stay below MaxType 16.
  /// </summary>
  public enum eFrontFilterFlgID
  {
    Normal = 8,
    Loading = 9,
    Http = 10,
    Tutorial = 11,
    DateLine = 12,
    Infomation = 13,
    DownLoad = 14,
    GlobalMenu = 15,
    MaxType = 16,
  }
}
