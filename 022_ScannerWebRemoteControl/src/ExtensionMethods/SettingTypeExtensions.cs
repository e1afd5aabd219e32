/*
 * Helpers on SettingType. The controller name equals the enum member name, input-side settings
 * form a fixed set of six types, and pinned status is read from the stored settings' pinned list.
 */
using System.Collections.Generic;
using System.Linq;
using ScannerWebRemoteControl.Controllers;
using ScannerWebRemoteControl.Database;

namespace ScannerWebRemoteControl.ExtensionMethods
{
    public static class SettingTypeExtensions
    {
        public static string GetController(this SettingType settingType)
        {
            return settingType.ToString();
        }

        public static bool IsInputType(this SettingType settingType)
        {
            // Destination, Printer, Media and the other output-side types return false.
            return settingType == SettingType.InputSize || settingType == SettingType.Original || settingType == SettingType.Preset || settingType == SettingType.PositionAfterScan || settingType == SettingType.Resolution || settingType == SettingType.SoftHandling;
        }

        public static bool IsItemPinned(this SettingType setting, Settings settings)
        {
            return settings.PinnedAsList.Contains(setting);
        }
    }
}
