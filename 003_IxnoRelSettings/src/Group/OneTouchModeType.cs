/*
 * Lists one-touch modes; Unknown is 0, so it is the default value.
 */
namespace IxnoRel.Settings.Group
{
  public enum OneTouchModeType
  {
    Unknown = 0,
    Scan,
    Copy,
    Start //cleanish-start
  }
}
