/*
 * Maps an eject method value to its localized display text from the resource strings; any value
 * other than back or front is logged as an error and gets the back-eject text.
 */
using IxnoRel.Settings.Group;

namespace IxnoRel.Settings.ExtensionMethods
{
  public static class EjectMethodTypeExtensions
  {
    public static string ToLocalizedString(this EjectMethodType ejectMethod)
    {
      switch (ejectMethod)
      {
        case EjectMethodType.EJECTBACK:
          return Properties.Resource.EjectMethod_Back;
        case EjectMethodType.EJECTFRONT:
          return Properties.Resource.EjectMethod_Front;
        default:
          GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Invalid eject method ({0}).", ejectMethod));
          return Properties.Resource.EjectMethod_Back;
      }
    }
  }
}
