/*
 * Lists how an existing target file is handled: ask, overwrite or rename.
 */
namespace IxnoRel.Settings.Group
{
  public enum IfFileExistsType
  {
    ASK = 0,
    OVERWRITE = 1,
    RENAME = 2,
  }
}
