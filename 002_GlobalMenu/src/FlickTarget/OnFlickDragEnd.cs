/*
 * Callback signature taking a revers flag, an int handle and an aeNGUISpriteExtend sprite.
 */
namespace FlickTarget
{
  public delegate void OnFlickDragEnd(bool revers, int handle, aeNGUISpriteExtend sprite);
}
