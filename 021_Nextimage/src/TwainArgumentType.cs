/*
 * Four values for the TWAIN argument; Off is 0 and so the default.
 */
namespace Nextimage
{
  internal enum TwainArgumentType
  {
    Off,
    Twain,
    Autoscan,
    UIOnly
  }
}
