namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// Specifies the type of JPEG2000 compression, lossless or lossy
  /// </summary>
  public enum Jpeg2000CompressionModeType
  {
    /// <summary>
    /// Implicit numbering; a new mode belongs at the end.
    /// </summary>
    FixedRatio = 0,
    FixedFileSize,
    Lossless,
  }
}
