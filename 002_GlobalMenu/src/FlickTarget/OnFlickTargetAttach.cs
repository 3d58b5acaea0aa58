/*
 * Callback signature receiving an int gpHandle, an sTargetInfo and an sDragSpriteInfo.
 */
namespace FlickTarget
{
  public delegate void OnFlickTargetAttach(int gpHandle, sTargetInfo targetInfo, sDragSpriteInfo attachInfo);
}
