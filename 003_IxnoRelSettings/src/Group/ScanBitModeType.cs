/*
 * Lists the 8-bit and 24-bit scanning modes; WithModeBaseSettings derives one from the scan mode.
 */
namespace IxnoRel.Settings.Group
{
  public enum ScanBitModeType
  {
    SCANMODE_8BIT,
    SCANMODE_24BIT,
  }
}
