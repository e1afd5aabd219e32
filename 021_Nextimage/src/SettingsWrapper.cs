/*
 * Reads window layout values from the application's stored settings and returns a fixed default
 * whenever reading throws, rather than letting the exception escape. The window size is combined
 * through the Union extension with a 1024 by 800 minimum, both when it is read and when it is
 * written.
 */
namespace Nextimage
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Nextimage.ExtensionMethods;
    using Nextimage.Properties;

    public static class SettingsWrapper
    {
        private static Size MinSize = new Size(1024, 800);


        public static Size WindowSize
        {
            get
            {
                try
                {
                    Size size = Settings.Default.WindowSize;
                    return MinSize.Union(size);
                }
                catch (Exception)
                {
                    return MinSize;
                }
            }

            set
            {
                // The setter applies the same Union as the getter, so the stored size has already
                // been combined with the minimum.
                Settings.Default.WindowSize = MinSize.Union(value);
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
                    // Default setup panel width, used when the stored value cannot be read.
                    return 290;
                }
            }
        }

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
