namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// Specifies the rotation performed on the image before written to CALS
  /// </summary>
  public enum CalsOrientationType
  {
    /// <summary>
    /// no rotation performed
    /// </summary>
    Deg0 = 0,
    /// <summary>
    /// rotates data 90 degrees CW before encoding
    /// </summary>
    Deg90 = 1,
    /// <summary>
    /// rotates data 180 degrees before encoding
    /// </summary>
    Deg180 = 2,
    /// <summary>
    /// rotates data 270 degrees before encoding
    /// </summary>
    Deg270 = 3,
  }
}
