/*
 * Stores three admin options and reads or writes them as XML in a file named after the program's
 * first command-line argument. LoadSecurityConfig returns null when that file does not exist, so
 * callers must check for it. MakeDefault writes a file with admin settings enabled, a history size
 * of 0 and image clearing set to never.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using IxnoRel.Primitives;

namespace IxnoRel.Settings.Group
{
    public class SettingsAdmin
    {
        [XmlElement()]
        public bool UseAdminSettings { get; set; }

        [XmlElement()]
        public int HistorySize { get; set; }

        [XmlElement()]
        public ImageClearTimeOuts ImageClearTimeOuts { get; set; }

        /// <summary>
        /// These values apply to a new object. XmlSerializer builds objects through this
        /// constructor, so they also apply to any element missing from a loaded file.
        /// </summary>
        public SettingsAdmin()
        {
            UseAdminSettings = false;
            HistorySize = 0;
            ImageClearTimeOuts = ImageClearTimeOuts.CLEAR_AFTER_5_MINUTES;

        }

        /// <summary>
        /// The path is rebuilt on every read: the first command-line argument plus the suffix,
        /// combined with the current directory. If that argument is already a rooted path,
        /// Path.Combine returns it unchanged.
        /// </summary>
        private static string GetAdminConfigFileName
        {
            get
            {
                string args = Environment.GetCommandLineArgs()[0];
                args += ".Admin.Config";
                return Path.Combine(Environment.CurrentDirectory, args);
            }
        }

        public static SettingsAdmin LoadSecurityConfig()
        {
            if (!File.Exists(GetAdminConfigFileName))
            {

                return null;
            }
            XmlSerializer xs = new XmlSerializer(typeof(SettingsAdmin));
            using (StreamReader str = new StreamReader(GetAdminConfigFileName))
            {
                return (SettingsAdmin)xs.Deserialize(str);
            }
        }

        public static void SaveDefaultAdminConfig(SettingsAdmin item)
        {
            XmlSerializer xs = new XmlSerializer(typeof(SettingsAdmin));
            TextWriter wStr = new StreamWriter(GetAdminConfigFileName);
            xs.Serialize(wStr, item);
            wStr.Close();
        }

        public static void MakeDefault()
        {
            SettingsAdmin sa = new SettingsAdmin();
            sa.HistorySize = 0;
            sa.ImageClearTimeOuts = ImageClearTimeOuts.CLEAR_AFTER_NEVER;
            sa.UseAdminSettings = true;
            SaveDefaultAdminConfig(sa);
        }
    }

}
