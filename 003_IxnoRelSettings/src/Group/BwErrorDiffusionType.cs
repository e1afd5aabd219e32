namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// Specifies the error diffusion algorithm
  /// </summary>
  public enum BwErrorDiffusionType
  {
    /// <summary>
    /// Disables error diffusion
    /// </summary>
    Off = 0,
    /// <summary>
    /// Enables floyd-steinberg error diffusion
    /// </summary>
    FloydSteinberg,
  }
}
