namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// specifies the compression used for a BMP image
  /// </summary>
  public enum BmpCompressionType
  {
    /// <summary>
    /// specifies that no compression is used
    /// </summary>
    Uncompressed = 0,
    /// <summary>
    /// specifies that run length encoding is used
    /// </summary>
    RunLengthEncoded,
  }
}
