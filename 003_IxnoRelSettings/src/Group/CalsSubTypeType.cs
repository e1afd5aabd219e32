namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// specifies the group 4 CALS subtype used when writing group 4 CALS
  /// </summary>
  public enum CalsSubTypeType
  {
    /// <summary>
    /// type 1 file format as defined by MIL-R-28002A
    /// </summary>
    Type1 = 0,
    /// <summary>
    /// type 2 file format as defined by MIL-R-28002A
    /// </summary>
    Type2,
    /// <summary>
    /// type 4 file format as defined by MIL-R-28002A
    /// </summary>
    Type4,
  }
}
