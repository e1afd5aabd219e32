/*
 * Reads and writes settings in UserInfo.ini under the program-data folder, through a single
 * instance created on first use. Each call opens the file afresh with the AMS.Profile Ini class,
 * maps the section enum to its section name, and reads or writes one entry. Read failures are
 * logged and return the caller's default. Write failures are logged and rethrown.
 */
using System;
using System.IO;
using AMS.Profile;
using GalretiaLog;

namespace IxnoRel.Primitives
{
    public class UserInfo
    {
        /// <summary>
        /// The enum names do not all match their section text: UserInfo5 maps to "UserInfo" and
        /// UserInfo4 maps to "UserInfo_4".
        /// </summary>
        public enum SectionType
        {
            Start,
            UserInfo4,
            UserInfo5,
            UserInfo6,
            User,
            Context,
            Main
        }

        /// <summary>
        /// Set by Instance on first access and null before that.
        /// </summary>
        public static UserInfo instance;
        private static readonly object instanceLock = new object();

        /// <summary>
        /// Evaluated once when the instance is created, so a later change to LogicPaths.ProgramData
        /// does not move the file.
        /// </summary>
        public string FileName { get; } = Path.Combine(LogicPaths.ProgramData, "UserInfo.ini");

        private UserInfo()
        {
        }

        public static UserInfo Instance
        {
            get
            {
                // Thread safe lock to prevent race condition
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        // Checked again inside the lock, so two threads that both saw null at the
                        // outer test do not each create an instance.
                        if (instance == null)
                        {
                            instance = new UserInfo();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// In this string overload, as in the int and bool overloads, any exception is logged and
        /// the given default is returned.
        /// </summary>
        public string GetValue(SectionType section, string entry, string defaultValue)
        {
            try
            {
                var profile = new Ini(FileName);
                return profile.GetValue(GetSectionText(section), entry, defaultValue);
            }
            catch (Exception e)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, "Error reading from " + FileName);
                GalretiaLog.Log.LogException(e);
                return defaultValue;
            }
        }

        public int GetValue(SectionType section, string entry, int defaultValue)
        {
            try
            {
                var profile = new Ini(FileName);
                return profile.GetValue(GetSectionText(section), entry, defaultValue);
            }
            catch (Exception e)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, "Error reading from " + FileName);
                GalretiaLog.Log.LogException(e);
                return defaultValue;
            }
        }

        public bool GetValue(SectionType section, string entry, bool defaultValue)
        {
            try
            {
                var profile = new Ini(FileName);
                return profile.GetValue(GetSectionText(section), entry, defaultValue);
            }
            catch (Exception e)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, "Error reading from " + FileName);
                GalretiaLog.Log.LogException(e);
                return defaultValue;
            }
        }

        public void SetValue(SectionType section, string entry, object value)
        {
            try
            {
                var profile = new Ini(FileName);
                profile.SetValue(GetSectionText(section), entry, value);
            }
            catch (Exception e)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, "Error writing to " + FileName);
                GalretiaLog.Log.LogException(e);
                // Rethrown after logging, unlike the reads, so the exception still reaches the
                // caller.
                throw;
            }
        }

        private static string GetSectionText(SectionType section)
        {
            switch (section)
            {
                case SectionType.Start:
                    return "Start";
                case SectionType.UserInfo4:
                    return "UserInfo_4";
                case SectionType.UserInfo5:
                    return "UserInfo";
                case SectionType.UserInfo6:
                    return "UserInfo6";
                case SectionType.User:
                    return "User";
                case SectionType.Context:
                    return "Context";
                case SectionType.Main:
                    return "Main";
                default:
                    // A value outside the enum gives a null section name, which is then passed on
                    // to Ini.
                    return null;
            }
        }
    }
}
