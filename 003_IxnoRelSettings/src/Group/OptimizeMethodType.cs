namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// Specifies which BWA settings to use when doing a text scan
  /// </summary>
  public enum OptimizeMethodType
  {
    /// <summary>
    /// SPEED is zero and is therefore the default value.
    /// </summary>
    SPEED = 0,
    QUALITY,
  }
}
