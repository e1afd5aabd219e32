/*
 * Reads four window and panel settings from the application settings, and returns a fixed value
 * when reading throws. Only read access is offered here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NEXTImage.Properties;

namespace NEXTImage
{
    /// <summary>
    /// This static class acts as a try/catch wrapper around
    /// the Settings class, which seems to crash for some users.
    /// </summary>
    public static class SettingsWrapper
    {
        /// <summary>
        /// The fallback equals the setting's declared default of 1024 by 800, so a failed read
        /// gives the same size as an unset value.
        /// </summary>
        public static Size WindowSize
        {
            get
            {
                try
                {
                    return Settings.Default.WindowSize;
                }
                catch (Exception)
                {
                    return new Size(1024, 800);
                }
            }
        }

        public static FormWindowState WindowState
        {
            get
            {
                try
                {
                    return Settings.Default.WindowState;
                }
                catch (Exception)
                {
                    return FormWindowState.Normal;
                }
            }
        }

        /// <summary>
        /// 290 matches the declared default of SetupPanelWidth.
        /// </summary>
        public static int SetupPanelWidth
        {
            get
            {
                try
                {
                    return Settings.Default.SetupPanelWidth;
                }
                catch (Exception)
                {
                    return 290;
                }
            }
        }

        /// <summary>
        /// Falls back to False, the declared default of ShowTwainProgress.
        /// </summary>
        public static bool ShowTwainProgress
        {
            get
            {
                try
                {
                    return Settings.Default.ShowTwainProgress;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
