/*
 * Migrates preset XML files in place. Import first copies a source file to a target path and then
 * runs the same update. Update opens the file, reads its version entry and applies the conversion
 * steps for that version. The file name decides between the indexed-colors path and the general
 * preset path. Problems are appended to a log file instead of being thrown, except for failures
 * inside the conversion steps themselves. All edits go through one buffered Xml object held in the
 * xml field for the duration of the update.
 */
using AMS.Profile;

using IxnoRel.TaskEngine;

using TELSALIA.Logic.IO.FileSystem;

using System;
using System.IO;
using System.Collections.Generic;
using TE = IxnoRel.TaskEngine;


namespace IxnoRel.Settings.Preset
{
    public class PresetUpdater
    {
        private readonly string updateFile;
        private readonly string logFile;

        private AMS.Profile.Xml xml;

        private PresetUpdater(string updateFile, string logFile)
        {
            this.updateFile = updateFile;
            this.logFile = logFile;
        }

        /// <summary>
        /// Static entry: the instance's update target is toFile, not fromFile.
        /// </summary>
        public static void Import(string fromFile, string toFile, string logFile)
        {
            PresetUpdater presetUpdater = new PresetUpdater(toFile, logFile);
            presetUpdater.Import(fromFile);
        }

        public static void Update(string updateFile, string logFile)
        {
            PresetUpdater presetUpdater = new PresetUpdater(updateFile, logFile);
            presetUpdater.Update();
        }

        private void Import(string fromFile)
        {
            try
            {
                FileUtility.CreateFolder(Path.GetDirectoryName(updateFile), true);
                // Overwrite is false, so an existing target makes the copy fail. That failure is
                // logged, and no update runs.
                File.Copy(fromFile, updateFile, false);
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                return;
            }

            Update();
        }

        private void Update()
        {
            xml = new Xml(updateFile);
            // Every read and write in the update goes through this one buffer, which is disposed
            // when the block ends.
            using (xml.Buffer(true))
            {
                try
                {
                    // Used as a readability probe: if the sections cannot be read, the error is
                    // logged and the file is left alone.
                    xml.GetSectionNames();
                }
                catch (Exception ex)
                {
                    Log(ex.Message);
                    return;
                }

                // The check is case-sensitive, so only file names ending exactly in
                // ".IndexColors.xml" take the indexed-colors path.
                if (updateFile.EndsWith(".IndexColors.xml"))
                    UpdateIndexColors();
                else
                    UpdatePreset();
            }
        }

        private void Log(string message)
        {
            // Each entry records the file being updated, then the message, then a blank line.
            File.AppendAllText(logFile,
                updateFile + Environment.NewLine +
                message + Environment.NewLine +
                Environment.NewLine);
        }

        private void UpdatePreset()
        {
            const string section = "Preset Info";
            const string key = "Version";

            // A missing version reads as -1 and so lands in the default branch.
            var version = xml.GetValue(section, key, -1);
            switch (version)
            {
                case 1:
                    // Update to new version
                    Preset1to2();
                    // Version is written only after every 1-to-2 step has run.
                    xml.SetValue(section, key, 2);
                    return;

                case 2:
                    // Newest version
                    xml.SetValue(section, key, 2);
                    return;

                // Any other version, including a missing one, is logged and the file is not
                // changed.
                default:
                    Log(string.Format(IxnoRel.Settings.Properties.Resource.PresetUpdater_WrongPresetVersion, version));
                    return;
            }
        }

        private void Preset1to2()
        {
            // The steps touch separate entries, so their order does not affect the result.
            UpdateWhitePoint1to2();
            UpdateBlackPoint1to2();
            UpdateFileFormat1to2();
            UpdateSmoothen1to2();
            UpdatePrinter1to2();
        }

        private void UpdateWhitePoint1to2()
        {
            const string section = "Image adjust settings";
            var entries = new string[] { "WHITEPOINTR", "WHITEPOINTG", "WHITEPOINTB" };

            // Only the R entry decides whether anything happens. If R is missing, G and B are left
            // in place even when present.
            string entry = entries[0];
            if (!xml.HasEntry(section, entry))
                return; // nothing to do

            // The R value alone becomes the combined WHITEPOINT. G and B are discarded. Example:
            // R=250, G=240, B=230 gives WHITEPOINT=250.
            var value = xml.GetValue(section, entry, 0);

            foreach (var e in entries)
            {
                if (xml.HasEntry(section, e))
                    xml.RemoveEntry(section, e);
            }

            entry = "WHITEPOINT";
            // An existing WHITEPOINT entry is kept, and the R value is dropped.
            if (!xml.HasEntry(section, entry))
                xml.SetValue(section, entry, value);
        }

        private void UpdateBlackPoint1to2()
        {
            const string section = "Image adjust settings";
            var entries = new string[] { "BLACKPOINTR", "BLACKPOINTG", "BLACKPOINTB" };

            // Same rule as the white point: BLACKPOINTR alone decides and supplies the combined
            // value.
            string entry = entries[0];
            if (!xml.HasEntry(section, entry))
                return; // nothing to do

            var value = xml.GetValue(section, entry, 0);

            foreach (var e in entries)
            {
                if (xml.HasEntry(section, e))
                    xml.RemoveEntry(section, e);
            }

            entry = "BLACKPOINT";
            if (!xml.HasEntry(section, entry))
                xml.SetValue(section, entry, value);
        }

        private void UpdateFileFormat1to2()
        {
            const string section = "Destination settings";
            string entry = "DEST_FILEFORMAT";
            if (!xml.HasEntry(section, entry))
                return; // nothing to do

            var value = xml.GetValue(section, entry, "");
            // Upper-casing makes the cases below match regardless of case. Example:
            // "multipage_tiff" becomes "MULTIPAGE_TIFF", logs the multipage notice, and maps to
            // Tiff.
            value = value.ToUpper();
            // The old entry is removed before mapping, so even an unknown format ends up with only
            // the new entry.
            xml.RemoveEntry(section, entry);

            const string prefix = "MULTIPAGE_";
            if (value.StartsWith(prefix))
            {
                Log(IxnoRel.Settings.Properties.Resource.PresetUpdater_NoMultipageFormat);
                // Replace strips every occurrence of the prefix, not only a leading one.
                value = value.Replace(prefix, "");
            }

            entry = "DEST_FILEFORMATTYPE_2016";
            switch (value)
            {
                case "BMP": xml.SetValue(section, entry, FormatType.Bmp); break;
                case "CALS": xml.SetValue(section, entry, FormatType.Cals); break;
                // DWF maps to FormatType.Dwf.
                case "DWF": xml.SetValue(section, entry, FormatType.Dwf); break;
                case "JPG": xml.SetValue(section, entry, FormatType.Jpeg); break;
                case "JP2": xml.SetValue(section, entry, FormatType.Jpeg2000); break;
                case "JPX": xml.SetValue(section, entry, FormatType.Jpeg2000Extended); break;
                case "PDF": xml.SetValue(section, entry, FormatType.Pdf); break;
                case "PNG": xml.SetValue(section, entry, FormatType.Png); break;
                case "TIFF": xml.SetValue(section, entry, FormatType.Tiff); break;
                // Unknown formats, including an empty value, are logged and stored as Tiff.
                default:
                    Log(string.Format(IxnoRel.Settings.Properties.Resource.PresetUpdater_WrongFileFormat, value, FormatType.Tiff));
                    xml.SetValue(section, entry, FormatType.Tiff);
                    return;
            }

            return;
        }

        private void UpdateSmoothen1to2()
        {
            const string section = "Image adjust settings";
            string entry = "BLUR";
            if (!xml.HasEntry(section, entry))
                return; // nothing to do

            var blur = xml.GetValue(section, entry, 0);
            xml.RemoveEntry(section, entry);

            // Any positive blur only triggers a notice. The new smoothing entries get fixed values
            // whatever the old blur was.
            if (blur > 0)
                Log(IxnoRel.Settings.Properties.Resource.PresetUpdater_SmoothenDisabled);

            entry = "SMOOTHEN_RADIUS";
            xml.SetValue(section, entry, 1);

            entry = "SMOOTHEN_INTENSITY";
            xml.SetValue(section, entry, 0);

            return;
        }

        private void UpdatePrinter1to2()
        {
            const string section = "Destination settings";

            // Maps each old destination key to its printer key. Values are copied unchanged as
            // strings.
            var entries = new Dictionary<string, string>
            {
                { "DEST_PRINTER", "PRINTER_PRINTER" },
                { "DEST_PRINTCOPIES", "PRINTER_COPIES" },
                { "DEST_PRINTMEDIANAME", "PRINTER_MEDIANAME" },
                { "DEST_PRINTQUALITY", "PRINTER_QUALITY" },
                { "DEST_PRINTPAPERSOURCE", "PRINTER_PAPERSOURCE" },
                { "DEST_PRINTMEDIADESTINATION", "PRINTER_MEDIADESTINATION" },
                { "DEST_PRINTFOLDINGSTYLE", "PRINTER_FOLDINGSTYLE" },
            };

            foreach (var entry in entries.Keys)
            {
                if (xml.HasEntry(section, entry))
                {
                    var value = xml.GetValue(section, entry, "");
                    // Each key is removed before the new one is written; keys that are absent are
                    // skipped.
                    xml.RemoveEntry(section, entry);

                    xml.SetValue(section, entries[entry], value);
                }
            }
        }

        private void UpdateIndexColors()
        {
            const string section = "INDEXED COLORS PROFILE";
            const string key = "Version";

            int version = xml.GetValue(section, key, -1);
            // Versions 1 and 2 need no content change; the version is just set to 2. Other
            // versions, including a missing one (-1), are only logged.
            if (version == 1 || version == 2)
            {
                // Update to new version
                xml.SetValue(section, key, 2);
                return;
            }
            else
            {
                Log(string.Format(Properties.Resource.PresetUpdater_WrongPresetVersion, version));
            }
        }
    }
}
