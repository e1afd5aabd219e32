namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// Specifies the color spaces used when color managment is off
  /// </summary>
  public enum ColorSpaceType
  {
    /// <summary>
    /// Implicit numbering from zero; reordering changes stored settings.
    /// </summary>
    sRGB = 0,
    AdobeRGB,
    DeviceRGB
  }
}
