namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// Defines se ordering of bytes in a word, big-endian, little-endian
  /// </summary>
  public enum TiffByteOrderType
  {
    /// <summary>
    /// Intel is little-endian and Motorola big-endian; the values are persisted.
    /// </summary>
    Intel = 0,
    Motorola = 1,
  }
}
