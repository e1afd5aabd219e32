namespace IxnoRel.Settings.Group
{
  /// <summary>
  /// The cloud service a scan is shared to (DestinationSettings.ShareDestination).
  /// </summary>
  public enum ShareDestinationType
  {
    Dropbox = 0,
    Box,
    GoogleDrive,
    MicrosoftOneDrive,
    AutodeskPlm360,
    Cloud,
    Mail,
  }
}
