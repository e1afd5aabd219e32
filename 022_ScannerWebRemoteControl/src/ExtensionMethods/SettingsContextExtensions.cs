/*
 * Returns the Settings row with the lowest SettingsID as the current settings, or null when the
 * table is empty.
 */
using System.Linq;
using ScannerWebRemoteControl.Database;

namespace ScannerWebRemoteControl.ExtensionMethods
{
    public static class SettingsContextExtensions
    {
        public static Settings CurrentSettings(this SettingsContext context)
        {
            return context.Settings.OrderBy(x => x.SettingsID).FirstOrDefault();
        }
    }
}
