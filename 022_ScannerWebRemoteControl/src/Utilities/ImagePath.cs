namespace ScannerWebRemoteControl.Utilities
{
    /// <summary>
    /// Links to the icons and action button images under wwwroot/images.
    /// </summary>
    public static class ImagePath
    {
        public static string UpdateString => RemoteResources.UpdateString;

        public static string IconLink(SettingType settingType)
        {
            return IconLink(settingType + ".svg");
        }

        public static string IconLink(string filename)
        {
            return "/images/Icons/" + filename + UpdateString;
        }

        /// <summary>
        /// e.g. /images/ActionButtons/ScanEnabled.svg, ScanDisabled.svg or ScanActive.svg.
        /// </summary>
        public static string ActionButtonLink(ActionType action, bool enabled, bool active)
        {
            string state = active ? "Active" : (enabled ? "Enabled" : "Disabled");
            return "/images/ActionButtons/" + action + state + ".svg" + UpdateString;
        }
    }
}
