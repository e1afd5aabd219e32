/*
 * Selects whether file output goes to a folder (0) or by email.
 */
namespace IxnoRel.Settings.Group
{
  public enum FileDestinationType
  {
    FOLDER = 0,
    EMAIL,
  }
}
