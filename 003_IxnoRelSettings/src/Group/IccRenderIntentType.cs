namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// Specifies the color-rendering philosophy to use when converting to or from the device space
  /// </summary>
  public enum IccRenderIntentType
  {
    /// <summary>
    /// Numbered from zero in declaration order; keep order when adding intents.
    /// </summary>
    PERCEPTUAL = 0,
    SATURATION,
    RELATIVE_COLORIMETRIC,
    ABSOLUTE_COLORIMETRIC
  }
}
