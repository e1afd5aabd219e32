/*
 * Creates a folder when the path is non-empty and does not yet exist.
 */
using GalretiaLog;
using System;
using System.IO;
using System.Windows.Forms;

namespace IxroRo
{
    public static class FileHelper
    {
        public static void CreateFolder(string folder)
        {
            if (folder != null && folder.Length > 0 && !Directory.Exists(folder))
            {
                // Failures are logged as errors and not rethrown, so callers get no signal of
                // failure.
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch (Exception)
                {
                    Log.WriteLine(Log.Level.Error, "Unable to create: " + folder);
                }
            }
        }
    }
}
