/*
 * Gives the localized label for a SpeedControlType; any value other than Full, Medium or Slow is
 * logged and shown with the Full label.
 */
namespace IxnoRel.TaskEngine.ExtensionMethods
{
    public static class SpeedControlTypeExtensions
    {
        public static string ToLocalizedString(this SpeedControlType speedControl)
        {
            switch (speedControl)
            {
                case SpeedControlType.Full:
                    return Properties.Resource.SpeedControlType_Full;

                case SpeedControlType.Medium:
                    return Properties.Resource.SpeedControlType_Medium;

                case SpeedControlType.Slow:
                    return Properties.Resource.SpeedControlType_Slow;

                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Invalid speed control ({speedControl}).");
                    return Properties.Resource.SpeedControlType_Full;
            }
        }
    }
}
