namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// Specifies the direction of the written bitmap
  /// </summary>
  public enum BmpDirectionType
  {
    /// <summary>
    /// Specifies the direction 
    /// </summary>
    BottomUp = 0,
    /// <summary>
    /// Values are persisted as numbers, so members keep their current order.
    /// </summary>
    TopDown,
  }
}
