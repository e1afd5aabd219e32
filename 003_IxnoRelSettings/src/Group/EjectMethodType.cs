/*
 * Lists the two eject directions; EJECTBACK is 0, so it is the default value.
 */
namespace IxnoRel.Settings.Group
{
  public enum EjectMethodType
  {
    EJECTBACK = 0,
    EJECTFRONT
  }
}
