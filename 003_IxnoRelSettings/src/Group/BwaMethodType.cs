namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// Specifies the type of automatic black and white conversion performed
  /// </summary>
  public enum BwaMethodType
  {
    /// <summary>
    /// performs binarization by itself
    /// </summary>
    BWANormal = 0,
    /// <summary>
    /// converts to grayscale and let the tw binarization algorithm do the work
    /// </summary>
    BWAGrayscale,
  }
}
