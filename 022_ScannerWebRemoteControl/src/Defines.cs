/*
 * Holds process-wide constants and paths: AJAX request timeout and pacing in milliseconds, the
 * JSON content type, the page title, and the per-user application-data folders from which the
 * settings database connection string is built.
 */
using System;
using System.IO;

namespace ScannerWebRemoteControl
{
    public static class Defines
    {
        public const int AjaxRequestTimeout = 5000;
        public const int AjaxSleepBetweenRequests = 1000;
        public const string AjaxContentType = "application/json; charset=utf-8";
        public const string WebPageTitle = "Nextimage Remote";

        public static string NextimageDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Belmetor", "Nextimage");
        /// <summary>
        /// Computed once from NextimageDataPath when the class initializes, so later changes to
        /// NextimageDataPath do not move it.
        /// </summary>
        public static string AppDataPath = Path.Combine(NextimageDataPath, "Remote");
        /// <summary>
        /// The settings store, a SQLite file beside the hosting config.
        /// </summary>
        public static string SqliteConn => "Data Source=" + Path.Combine(AppDataPath, "Settings.db");
    }
}
