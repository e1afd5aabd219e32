/*
 * Lists black-and-white DWF compression choices, numbered from Group3 as 0.
 */
namespace IxnoRel.Settings.Group
{
  public enum DwfBwCompressionType
  {
    Group3 = 0,
    Group4,
    LZW,
    Packbit,
    Uncompressed,
  }
}
