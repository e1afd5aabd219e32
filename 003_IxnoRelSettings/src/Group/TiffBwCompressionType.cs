/*
 * Lists black-and-white TIFF compression choices, numbered from Group3 as 0.
 */
namespace IxnoRel.Settings.Group
{
  public enum TiffBwCompressionType
  {
    Group3 = 0,
    Group4,
    Packbit,
    Uncompressed,
  }
}
