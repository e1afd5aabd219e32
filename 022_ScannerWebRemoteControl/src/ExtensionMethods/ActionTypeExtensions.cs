/*
 * Maps an ActionType to its button image link in three states by passing fixed enabled and active
 * flags to ImagePath.ActionButtonLink.
 */
using ScannerWebRemoteControl.Utilities;


namespace ScannerWebRemoteControl.ExtensionMethods
{
    public static class ActionTypeExtensions
    {
        public static string GetEnabledLink(this ActionType action)
        {
            return ImagePath.ActionButtonLink(action, true, false);
        }
        
        public static string GetDisabledLink(this ActionType action)
        {
            return ImagePath.ActionButtonLink(action, false, false);
        }

        public static string GetActiveLink(this ActionType action)
        {
            // Active implies enabled, so both flags are true here.
            return ImagePath.ActionButtonLink(action, true, true);
        }
    }
}
