namespace GlobalMenu
{
  /// <summary>
  /// Layers run contiguously from 8 to 20, each a bit of the filter flags; Max 21 is the exclusive bound.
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
    ModalPopup = 16,
    EventMovie = 17,
    BootDataUpdate = 18,
    BootMaintenance = 19,
    BootNewVersion = 20,
    Max = 21,
  }
}
