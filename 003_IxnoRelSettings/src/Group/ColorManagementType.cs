namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// Specifies the color management used to correct image colors
  /// </summary>
  public enum ColorManagementType
  {
    /// <summary>
    /// Order fixes the stored numeric values; append new methods at the end.
    /// </summary>
    OFF = 0,
    ICC,
    CLC
  }
}
