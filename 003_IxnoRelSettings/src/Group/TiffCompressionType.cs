/*
 * Lists TIFF compression choices with fixed numbers from LZW (0) to Uncompressed (2).
 */
namespace IxnoRel.Settings.Group
{
  public enum TiffCompressionType
  {
    LZW = 0,
    Packbit = 1,
    Uncompressed = 2,
  }
}
