/*
 * Reads and writes setting collections to a general XML settings file, using level flags to choose
 * which sections take part. Scanner-specific settings are handed to the scanner settings object,
 * which keeps them in files of its own. Loading and saving both call GetSettingsGroup to turn the
 * flags into section names. They then walk ParamGroups, a lazily built array of collections from
 * BusinessEngine, and only groups whose section name is in that list are read or written. The
 * general file stores only the name of the current scanner, and an unreadable file is deleted and
 * replaced by default values.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AMS.Profile;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine.Properties;
using IxnoRel.TaskEngine;
using GalretiaLog;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using GalretiaOS=TELSALIA.Logic.OS;

namespace IxnoRel.StateMachine
{
    /// <summary>
    /// Every member reaches its setting collections through BusinessEngine.Instance, so that
    /// singleton must be ready before any call.
    /// </summary>
    public class SettingsHelper
    {
        #region Constants
        /// <summary>
        /// Together with entryCurrentScanner, names the place where SaveSettings writes the current
        /// scanner's name and LoadSettingsFromXml reads it back.
        /// </summary>
        private const string sectionScanner = "SCANNER";
        private const string entryCurrentScanner = "CURRENT SCANNER";
        #endregion

        #region Properties
        /// <summary>
        /// so, fo and go fetch the scan, file and general operations from BusinessEngine on every
        /// access instead of storing them.
        /// </summary>
        private GalretiaScanOperations so
        {
            get
            {
                return BusinessEngine.Instance.ScanOperations;
            }
        }

        private GalretiaFileOperations fo
        {
            get
            {
                return BusinessEngine.Instance.FileOperations;
            }
        }

        private GalretiaGeneralOperations go
        {
            get
            {
                return BusinessEngine.Instance.GeneralOperations;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Program level selects only the PREFERENCES and ONETOUCH sections, so no scanner-specific
        /// or index colour file is passed.
        /// </summary>
        public void LoadProgramSettings(bool notify, string generalSettingsFile)
        {
            SettingsLoad(notify, generalSettingsFile, null, null, SettingsLevelFlags.Program);
        }

        public void LoadTaskSettings(bool notify, SettingsLevelFlags flag, string generalSettingsFile, string scannerSpecificSettingsFile = null, string indexColorSettingsFile = null)
        {
            // Calls with neither Scan nor File set do nothing; program-level loading goes through
            // LoadProgramSettings instead.
            if (flag.HasFlag(SettingsLevelFlags.Scan) || flag.HasFlag(SettingsLevelFlags.File))
            {
                SettingsLoad(notify, generalSettingsFile, scannerSpecificSettingsFile, indexColorSettingsFile, flag);
            }
        }

        private void SettingsLoad(bool notify, string generalSettingsFile, string scannerSpecificSettingsFile, string indexColorSettingsFile, SettingsLevelFlags settingsLevel)
		{
            using (new LogRegion("SettingsLoad"))
            {
                // A call made while a load is already running returns at once without loading
                // anything; the finally block clears the flag even when loading throws.
                if (inSettingsLoad) return;
                inSettingsLoad = true;
                try
                {
                    // disable gui update when the analysis results are changed
                    go.Analysis.EnableAutoUpdate = false;

                    // force accounting load first (preload values and do not notify)
                    BusinessEngine.Instance.GeneralOperations.Accounting.Load();

                    // read settings file & overwrite & notify
                    bool bLoadOk = true;
                    // A missing general file is not treated as a failure: every non-scanner group
                    // receives its defaults and bLoadOk stays true.
                    if (File.Exists(generalSettingsFile))
                    {
                        // LoadSettingsFromXml returns false after it has already replaced an
                        // unreadable file with defaults, and that false later raises the error
                        // message.
                        bLoadOk &= LoadSettingsFromXml(generalSettingsFile, notify, settingsLevel);
                    }
                    // if the program settings cannot read use the default values instead
                    else
                    {
                        UseDefaultSettings(notify);
                    }

                    // reset scanner specific parameters (notify)
                    if (settingsLevel.HasFlag(SettingsLevelFlags.Scan) || settingsLevel.HasFlag(SettingsLevelFlags.File))
                    {
                        // With no explicit file, the scanner settings object is asked for its
                        // current path; a null answer skips the scanner-specific load without
                        // counting as a failure.
                        if (string.IsNullOrEmpty(scannerSpecificSettingsFile))
                        {
                            string currentSettingsFile = so.ScannerSettings.SendAskCurrentSettingsPath();
                            if (currentSettingsFile != null)
                            {
                                bLoadOk &= so.ScannerSettings.SettingsCurrentScannerLoad(notify, currentSettingsFile);
                            }
                        }
                        else
                        {
                            // Only this branch passes an index colour file along.
                            bLoadOk &= so.ScannerSettings.SettingsCurrentScannerLoad(notify, scannerSpecificSettingsFile, indexColorSettingsFile);
                        }

                        // Predefined has an effect only together with Scan or File, because this
                        // check sits inside that branch.
                        if (settingsLevel.HasFlag(SettingsLevelFlags.Predefined))
                        {
                            so.ScannerSettings.ResetScannerSpecific();
                        }
                    }
                    // A single error event covers a failed read of the general file, the
                    // scanner-specific file or both.
                    if (!bLoadOk) BusinessEngine.Instance.Events.FireNotifyErrorMessage(new TaskError { Result = Galretia.Errors.IxnoRelErrors.CreateGalretiaResult(Galretia.Errors.IxnoRelErrors.IxnoRelErrorValue.FILE_READ_ERROR), Message = Resource.ErrorReadingSetttingsFile });

                    // enable gui update when the analysis results are changed
                    go.Analysis.EnableAutoUpdate = true;
                    // The preset "TwainAutoScanPreset" is created after the default settings were loaded. Set it to None to avoid invalid state
                    if (go.CustomSettings.CurrentPreset.Value == "TwainAutoScanPreset")
                    {
                        // Only this exact preset name is replaced; any other preset value loaded
                        // from the file is kept.
                        go.CustomSettings.CurrentPreset.Value = "None";
                    }
                }
                finally
                {
                    inSettingsLoad = false;
                }
            }
		}

        private CollectionBaseSettings[] ParamGroups
        {
            get
            {
                // The array is built on first use and then reused, so it holds the collection
                // objects BusinessEngine returned at that moment; entries may be null, and every
                // caller filters them out.
                if (paramGroups == null)
                    paramGroups = new CollectionBaseSettings[] {
                        go.PrinterSettings, 
                        so.DestinationSettings, 
                        so.OriginalSettingsEdit, 
                        so.OriginalSettingsScan, 
                        so.ScannerSettings, 
                        fo.DestinationSettings, 
                        fo.OriginalSettings, fo.AdjustmentSettings, 
                        go.CustomSettings, 
                        go.PreferenceSettings, 
                        go.AccountingSettings,
						so.OneTouchSettings };
                return paramGroups;
            }
        }

		private bool LoadSettingsFromXml(string filename, bool bNotify, SettingsLevelFlags settingsLevel)
		{
            // The whole read runs inside Culture.AsNeutral and its result is this method's result;
            // SaveSettings uses the same wrapper, so written and read values go through the same
            // culture handling.
            return GalretiaOS.Culture.AsNeutral(() =>
            {
                try
                {
                    Xml xml = new Xml(filename);
                    // All reads inside this block work on one buffered copy of the document.
                    using (xml.Buffer())
                    {
                        string[] sectionNames = xml.GetSectionNames();

                        // Set the current settings' group accordingly to flags
                        var selectedSettingsGroup = GetSettingsGroup(settingsLevel);

                        // A group takes part only if it is not null and its SectionSettings name
                        // was chosen by GetSettingsGroup; a Program-only load, for example,
                        // touches just the PREFERENCES and ONETOUCH groups.
                        foreach (var paramGroup in ParamGroups
                                .Where((CollectionBaseSettings paramGroup) => paramGroup != null)
                                .Where(paramGroup => selectedSettingsGroup.Contains(paramGroup.SectionSettings)))
                        {
                            // Here only the choice of scanner is restored; the scanner group's own
                            // values are loaded by SettingsCurrentScannerLoad in SettingsLoad.
                            if (paramGroup is ScannerSettings)//handled in SettingsCurrentScannerLoad()
                            {
                                ScannerSettings scannerParms = paramGroup as ScannerSettings;
                                string lastUsedScanner = (string)xml.GetValue(sectionScanner, entryCurrentScanner);
                                if (!so.ScannerPropertyInterface.AvailableScanners.Contains(lastUsedScanner))
                                {
                                    // If the stored name is missing or not available, the second
                                    // listed scanner is used when there are two or more, otherwise
                                    // the first; an empty list throws here, and the catch below
                                    // treats that like any read error.
                                    int scanIndex = so.ScannerPropertyInterface.AvailableScanners.Count > 1 ? 1 : 0; //First index correspond to build in scanner which is deactivated => index 1
                                    lastUsedScanner = so.ScannerPropertyInterface.AvailableScanners[scanIndex];
                                }
                                scannerParms.ChangeScanner(lastUsedScanner);
                            }
                            else
                                paramGroup.LoadSettings(xml, bNotify);
                        }
                    }
                    return true;
                }
                catch (System.Exception e)
                {
                    Log.LogException(e);
                    string msg = Resource.ErrorReadingSetttingsFile;
                    Log.WriteLine(Log.Level.Info, string.Format(CultureInfo.InvariantCulture, msg, e.Message));
                    // After the file is deleted, the next load finds no file and goes straight to
                    // defaults; this catch also applies defaults now and reports failure to
                    // SettingsLoad.
                    File.Delete(filename);
                    UseDefaultSettings(bNotify); // load defaults if settings file invalid
                    return false;
                }
            });
        }

        /// <summary>
        /// Maps level flags to section names. Scan|File gives CUSTOM, ACCOUNT, the printer section,
        /// GENERAL, the three scan sections and the file destination section, while Program alone
        /// gives PREFERENCES and ONETOUCH. An empty flag set gives an empty list, so no group is
        /// loaded or saved.
        /// </summary>
        private static List<string> GetSettingsGroup(SettingsLevelFlags settingsLevel)
        {
            List<string> selectedSettingsGroup = new List<string>();
            if (settingsLevel.HasFlag(SettingsLevelFlags.Program))
            {
                selectedSettingsGroup.Add("PREFERENCES");
                selectedSettingsGroup.Add("ONETOUCH");
            }
            if(settingsLevel.HasFlag(SettingsLevelFlags.Scan) || settingsLevel.HasFlag(SettingsLevelFlags.File))
            {
                selectedSettingsGroup.Add("CUSTOM");
                selectedSettingsGroup.Add("ACCOUNT");
                selectedSettingsGroup.Add(PrinterSettings.SectionName);
            }
            if(settingsLevel.HasFlag(SettingsLevelFlags.Scan))
            {
                selectedSettingsGroup.Add("GENERAL");
                selectedSettingsGroup.Add(GalretiaScanOperations.DestinationSectionName);
                selectedSettingsGroup.Add(GalretiaScanOperations.ScanOriginalSectionName);
                selectedSettingsGroup.Add(GalretiaScanOperations.EditOriginalSectionName);
            }
            if(settingsLevel.HasFlag(SettingsLevelFlags.File))
            {
                selectedSettingsGroup.Add(GalretiaFileOperations.DestinationSectionName);
            }
            return selectedSettingsGroup;
        }

        /// <summary>
        /// Applies to every non-null, non-scanner group whatever the level flags are. Defaults are
        /// set on all groups before the second loop notifies, so each notification is sent when
        /// every group already holds its defaults.
        /// </summary>
        private void UseDefaultSettings(bool bNotify)
        {
            foreach (var paramGroup in ParamGroups)
            {
                if(paramGroup != null && !(paramGroup is ScannerSettings))
                    paramGroup.UseDefaultSettings();
            }

            if (bNotify)
            {
                foreach (var paramGroup in ParamGroups)
                {
                    if(paramGroup != null && !(paramGroup is ScannerSettings))
                        paramGroup.ForceNotifyParams();
                }
            }
        }

        /// <summary>
        /// Always writes to LogicPaths.ProgramSettingsFile and returns before any scanner-specific
        /// file is saved.
        /// </summary>
        public void SaveProgramSettings()
        {
            SaveSettings(LogicPaths.ProgramSettingsFile, null, null, SettingsLevelFlags.Program);
        }

        public void SaveTaskSettings(SettingsLevelFlags flags, string generalSettingsFile, string scannerSpecificSettingsFile, string indexColorSettingsFile)
        {
            SaveSettings(generalSettingsFile, scannerSpecificSettingsFile, indexColorSettingsFile, flags);
        }

        private void SaveSettings(string generalSettingsFile, string scannerSpecificSettingsFile, string indexColorSettingsFile, SettingsLevelFlags settingsLevel)
		{
            using (new LogRegion("SaveSettings"))
            {
                // the parameters are read only
                // to be able to retore all parameters to default, settings file otherwise will not be overwritten

                if (File.Exists(generalSettingsFile))
                    File.Delete(generalSettingsFile);

                // Because any existing file was deleted first, the new file holds only the
                // sections selected for this level.
                GalretiaOS.Culture.AsNeutral(() =>
                {
                    Xml xml = new Xml(generalSettingsFile);
                    using (xml.Buffer())
                    {
                        var selectedSettingsGroup = GetSettingsGroup(settingsLevel);

                        var paramGroups = ParamGroups.Where(paramGroup => paramGroup != null && selectedSettingsGroup.Contains(paramGroup.SectionSettings));

                        foreach (var paramGroup in paramGroups)//handled in SettingsCurrentScannerSave()
                        {
                            if (paramGroup is ScannerSettings)
                            {
                                ScannerSettings scannerParms = paramGroup as ScannerSettings;
                                // The scanner group contributes only the current scanner's name,
                                // and only when its section name is among the selected ones.
                                xml.SetValue(sectionScanner, entryCurrentScanner, scannerParms.Scanner.Value);
                            }
                            else
                                paramGroup.SaveSettings(xml);
                        }
                    }
                });

                // Any level that includes Program returns here, even when Scan or File is also
                // set, so scanner-specific files are written only for task-level saves.
                if (settingsLevel.HasFlag(SettingsLevelFlags.Program))
                    return;

                if (string.IsNullOrEmpty(scannerSpecificSettingsFile))
                {
                    // Unlike loading, the current settings path is passed on to the save even when
                    // it is null.
                    string currentSettingsFile = so.ScannerSettings.SendAskCurrentSettingsPath();
                    so.ScannerSettings.SettingsCurrentScannerSave(currentSettingsFile);
                }
                else
                {
                    so.ScannerSettings.SettingsCurrentScannerSave(scannerSpecificSettingsFile, indexColorSettingsFile);
                }
            }
		}

        /// <summary>
        /// update all non final settings like size, autoskew etc.
        /// </summary>
        public void UpdateNonFinalSettings(bool bFileMode, ref TransferOptions options)
        {
            // bFileMode selects the file-edit or the scan side, and options is passed by reference
            // so that the chosen update can change it.
            if (bFileMode)
            {
                if (!fo.Exporting) //updating during exporting has no effect
                    fo.UpdateFileEditSettings(ref options);
            }
            else
            {
                //when exporting or scanning ignore update (has no effect and has to be executed in parallel to processing)
                if (so.Scanning)
                    return;
                // Reached only while no scan is running; the update uses the Edit type.
                so.UpdateScanSettings(GalretiaScanOperations.UpdateScanSettingsType.Edit, ref options);
            }
        }

        /// <summary>
        /// Clears the scan preset and the action history, restores the scan size method from the
        /// scan original settings and clears all detection results.
        /// </summary>
        public void ResetScanCopyParameters(bool bNotify)
        {
            //forget selected preset
            so.Presets.CurrentPresetClear();

            //reset histories
            HistoryActionManager.Instance.ClearHistory();

            //reset size method
            so.SizePolicyScan.ChangeInputSizeMethod(so.OriginalSettingsScan.SizeMethod.Value);

            //clear detecting
            //gui update should be also possible when the autoupdate is disabled
            BusinessEngine.Instance.GeneralOperations.Analysis.DetectionResults.ClearAll();
		}

		/// <summary>
		/// Clears the file preset and the action history; HistoryActionManager is the same
		/// singleton that ResetScanCopyParameters clears, so both resets empty one shared history.
		/// </summary>
		public void ResetFileParameters(bool bNotify)
		{
			//forget selected preset
			fo.Presets.CurrentPresetClear();

			//reset histories
			HistoryActionManager.Instance.ClearHistory();
		}

		#endregion 

		#region Private members
        /// <summary>
        /// Set and cleared only by SettingsLoad, so that a nested load returns without doing
        /// anything.
        /// </summary>
        private bool inSettingsLoad = false;
		/// <summary>
		/// Cache behind ParamGroups; null until the first access.
		/// </summary>
		private CollectionBaseSettings[] paramGroups = null;
        #endregion
	}
}
