/*
 * Builds and wires the file-mode settings objects, then reacts to every change in their
 * parameters. The constructor creates the file reader interface first and passes each new object
 * into the ones built after it, ending with the presets, so that order cannot be changed freely.
 * Every settings group reports changes through OnFileTaskParamChanged. That handler marks unsaved
 * changes, queues analysis updates and copies auto-detected values into the adjustment settings
 * without recording history. It then refreshes the viewer and records whether the current preset
 * now differs. UpdateFileEditSettings turns the settings into engine transfer options for both
 * viewer preview and export, with the Exporting flag choosing between them.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;

using TELSALIA.Logic.TaskWrapper;

using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;

using Galretia.Errors;

using IxnoRel.Primitives;

using IxnoRel.Settings.Item;
using IxnoRel.Settings.Group;

using IxnoRel.StateMachine.ColorManagement;


namespace IxnoRel.StateMachine
{
    /// <summary>
    /// Holds no file data itself: the loaded image sits in the task engine's memory, and this class
    /// keeps only its path, the settings objects and the flags that steer option building.
    /// </summary>
    public class GalretiaFileOperations
    {
        // stop recursion calls to the events
        bool _inCall_FileColorManagement_evNotifyClcProfileListChanged = false;
        /// <summary>
        /// Each flag guards only its own handler. It is set before the list reset and cleared after
        /// it, so a notification raised during the reset is ignored rather than handled again.
        /// </summary>
        bool _inCall_FileColorManagement_evNotifyOutputIccProfileListChanged = false;

        /// <summary>
        /// Leaves every property null; Presets, SizePolicy and OriginalSettings have no setter, so
        /// they stay null for any subclass that uses this constructor.
        /// </summary>
        protected GalretiaFileOperations() { }
        internal GalretiaFileOperations(GalretiaGeneralOperations go, GalretiaScanOperations so, TaskEngine.ITaskEngine engine)
        {
            // A null argument only breaks into the debugger and does not stop construction, so a
            // null go or so then throws at its first use a few lines below.
            if (null == go || null == so || null == engine)
            {
                System.Diagnostics.Debugger.Break();
            }

            // create the settings and operations objects
            FileReaderInterface = new TaskEngine.Property.FileReaderPropertyInterface(engine);
            // Adjustment settings share the analysis detection results with the general
            // operations, so auto values computed there are visible here.
            AdjustmentSettings = new FileAdjustSettings(FileReaderInterface, go.Analysis.DetectionResults);
            {
                // IsScanDestination false and the file section name make this destination a
                // file-mode one, separate from the scan destination.
                DestinationSettings.Setup destinationSetup = new DestinationSettings.Setup()
                {
                    Engine = engine,
                    Printer = go.PrinterPropertyInterface,
                    Scanner = so.ScannerPropertyInterface,
                    FileReader = this.FileReaderInterface,
                    SectionName = DestinationSectionName,
                    IsScanDestination = false
                };
                DestinationSettings = new DestinationSettings(destinationSetup);
                
                {
                    // Needs DestinationSettings and AdjustmentSettings to already exist, so it
                    // must stay after both.
                    ColorManagement = new GalretiaColorManagement(DestinationSettings, AdjustmentSettings, go.PrinterSettings);
                }

                {
                    // File mode has no scanner, so the scanner references are null and sizes come
                    // from the file reader instead.
                    OriginalSettings.SettingsOriginalSetup originalSetup = new OriginalSettings.SettingsOriginalSetup()
                    {
                        Mode = OriginalSettings.ModeType.File,

                        ScannerInterface = null,
                        ScannerSettings = null,

                        PreferenceSettings = go.PreferenceSettings,
                        FileReaderInterface = this.FileReaderInterface
                    };
                    OriginalSettings = new OriginalSettings("FILE-ORIGINAL", originalSetup);
                          
                    {
                        // The size policy links original and destination settings, so it must be
                        // created after both. With AlwaysOverwriteOriginalSettings false, the
                        // original settings are not forced to be overwritten.
                        IxnoRel.Settings.SizePolicy.InputOutputSizePolicy.SizePolicySetup sizePolicySetup = new IxnoRel.Settings.SizePolicy.InputOutputSizePolicy.SizePolicySetup()
                        {
                            FileMode = true,

                            FileReaderInterface = this.FileReaderInterface,
                            ScannerInterface = null,

                            ScannerSettings = null,

                            OriginalSettings = OriginalSettings,
                            DestinationSettings = DestinationSettings,

                            PaperSeries = go.PaperSeries,

                            PreferenceSettings = go.PreferenceSettings,
                            DetectionResults = go.Analysis.DetectionResults,

                            Units = GalretiaUnits.File,
                            AlwaysOverwriteOriginalSettings = false
                        };
                        SizePolicy = new IxnoRel.Settings.SizePolicy.TIInputOutputSizePolicy(sizePolicySetup);

                        {
                            // Presets are built last because they reference nearly every other
                            // settings object, including the size policy; custom settings are
                            // passed as null in file mode.
                            IxnoRel.Settings.Preset.GalretiaPresets.PresetSetup presetSetup = new IxnoRel.Settings.Preset.GalretiaPresets.PresetSetup()
                            {
                                FileMode = true,

                                PresetsRootPath = LogicPaths.PresetsRootPath,

                                PresetSetting = go.PreferenceSettings.FilePreset,

                                ScannerSettings = so.ScannerSettings,

                                OriginalSettings = OriginalSettings,
                                PrinterSettings = go.PrinterSettings,
                                FileAdjustmentSettings = AdjustmentSettings,

                                DestinationSettings = DestinationSettings,
                                AccountingSettings = go.AccountingSettings,
                                CustomSettings = null,
                                CustomOriginalSettings = null,

                                ScannerInterface = so.ScannerPropertyInterface,

                                SizePolicy = SizePolicy
                            };
                            Presets = new IxnoRel.Settings.Preset.GalretiaFilePresets(presetSetup);
                        }
                    }
                }
            }

            // monitor modifications of task parameter
            go.AccountingSettings.ParamChanged += OnFileTaskParamChanged;
            // All four settings groups share one handler. The subscription happens only after
            // every object exists, so the handler can safely use Presets, ColorManagement and the
            // others.
            DestinationSettings.ParamChanged += OnFileTaskParamChanged;
            OriginalSettings.ParamChanged += OnFileTaskParamChanged;
            AdjustmentSettings.ParamChanged += OnFileTaskParamChanged;
            // Profile list changes in file color management are forwarded so the scan operations'
            // lists are reset too.
            ColorManagement.NotifyClcProfileListChanged += OnNotifyClcProfileListChanged;
            ColorManagement.NotifyOutputIccProfileListChanged += OnNotifyOutputIccProfileListChanged;
        }

        #region standard declarations
        /// <summary>
        /// Static, so every instance uses the same section name for its destination settings.
        /// </summary>
        internal static string DestinationSectionName { get; } = "FILE-DESTINATION";
        #endregion standard declarations

        #region file operations
        #region internal property description
        /// <summary>
        /// Switches option building between viewer preview (false) and export (true): crop area,
        /// color management, 16-bit output and color map use all depend on it.
        /// </summary>
        internal bool Exporting { get; set; }
        #endregion internal property description

        #region attributes
        internal string CurrentlyLoadedFile { get; set; }
        /// <summary>
        /// True only when a path is set and the file reader reports a nonzero width and length. For
        /// example, a set path with width 0 gives false, which suppresses viewer updates and
        /// native/destination mode comparisons.
        /// </summary>
        public bool HaveLoadedFile
        {
            get
            {
                if (string.IsNullOrEmpty(this.CurrentlyLoadedFile))
                {
                    return false;
                }

                if ((0 == FileReaderInterface.Width)
                || (0 == FileReaderInterface.Length))
                {
                    return false;
                }

                return true;
            }
        }
        public bool MultipageNamingCanceled { get; set; } = false;
        internal bool UseFileOnDisk { get; set; }

        public IxnoRel.Settings.Preset.GalretiaFilePresets Presets { get; }

        /// <summary>
        /// Set to true by CheckParameterChanged; nothing in this class sets it back to false.
        /// </summary>
        public bool ParameterChangedSinceLastSave { get; internal set; } = false;

        /// <summary>
        /// Holds a TIInputOutputSizePolicy instance, exposed through its base type.
        /// </summary>
        public IxnoRel.Settings.SizePolicy.InputOutputSizePolicy SizePolicy { get; }

        // Original Settings
        public OriginalSettings OriginalSettings { get; }

        public FileAdjustSettings AdjustmentSettings { get; protected set; }

        // Destination Settings
        public DestinationSettings DestinationSettings { get; protected set; }
        public GalretiaColorManagement ColorManagement { get; protected set; }
        #endregion attributes

        // Properties
        public TaskEngine.Property.FileReaderPropertyInterface FileReaderInterface { get; internal set; }

        #region multipage
        // State
        public bool MultipageExport { get; set; } = false;
        #endregion multipage
        #endregion file operations

        #region additional operations
        /// <summary>
        /// Resets destination settings only when at least one printer is known; with zero printers
        /// they stay as they are.
        /// </summary>
        internal void OnEngineInitialized()
        {
            if (0 != BusinessEngine.Instance.GeneralOperations.PrinterPropertyInterface.Printers.Count)
            {
                DestinationSettings.Reset();
            }
        }

        /// <summary>
        /// Clearing the path makes HaveLoadedFile false at once. The call then blocks until the
        /// task engine has cleared its memory.
        /// </summary>
        public void ClearCurrentFile()
        {
            CurrentlyLoadedFile = null;

            BusinessEngine.Instance.TaskEngine.ClearMemory().Wait();
        }

        /// <summary>
        /// Reads the size of the image held in engine memory. Any exception yields 0 x 0, and that
        /// value is then passed on to the rotation helpers.
        /// </summary>
        public System.Drawing.Size DataSize
        {
            get
            {
                try
                {
                    BusinessEngine.Instance.TaskEngine.GetMemoryDataSize(out int sx, out int sy);

                    return new System.Drawing.Size(sx, sy);
                }
                catch (Exception)
                {
                    return new System.Drawing.Size(0, 0);
                }
            }
        }

        /// <summary>
        /// Runs in a fixed order: unsaved-change tracking, analysis queueing, per-parameter
        /// syncing, viewer refresh, then preset change state. Forced changes skip the tracking, the
        /// FILE_MODE sync and the viewer refresh.
        /// </summary>
        void OnFileTaskParamChanged(object sender, EventArgsSetting a)
        {
            var go = BusinessEngine.Instance.GeneralOperations;

            using (var trace = new GalretiaLog.LogRegion("id: " + a.ID))
            {
                PARAMETER_ID id = a.ID;

                CheckParameterChanged(id, a.Forced);

                // determine the need to update auto detected values
                go.Analysis.QueueUpdatePaletteIfNeccessary(id);
                go.Analysis.QueueUpdateBwLevelsIfNeccessary(id);
                go.Analysis.QueueUpdateHistogramIfNeccessary(id);

                switch (id)
                {
                    // Forced mode changes are left alone. Otherwise the destination scan mode is
                    // made equal to the adjustment scan mode.
                    case PARAMETER_ID.FILE_MODE:
                        if (!a.Forced)
                        {
                            if (DestinationSettings.ScanMode.Value != AdjustmentSettings.ScanMode.Value)
                            {
                                // History is switched off around the copy and its previous state
                                // restored afterwards, so the automatic destination change does
                                // not become a separate undo step.
                                bool historyEnabled = IxnoRel.Primitives.History.HistoryActionManager.Instance.HistoryEnabled;
                                IxnoRel.Primitives.History.HistoryActionManager.Instance.HistoryEnabled = false;
                                DestinationSettings.ScanMode.Value = AdjustmentSettings.ScanMode.Value;
                                IxnoRel.Primitives.History.HistoryActionManager.Instance.HistoryEnabled = historyEnabled;
                            }
                            // After the sync the destination mode equals the adjustment mode, so
                            // the histogram follows the mode just chosen.
                            go.Analysis.DetectionResults.HistogramModeCurrent = DestinationSettings.ScanMode.Value;
                        }
                        break;

                    case PARAMETER_ID.FILE_AUTOALIGN:
                        // With no alignment detected yet, an alignment analysis is queued.
                        // Otherwise the detected angle is applied at once, with AddNextToHistory
                        // false so it is not recorded as a user step.
                        if (AdjustmentSettings.AutoAlign.Value)
                        {
                            if (!go.Analysis.DetectionResults.AlignmentDetected)
                            {
                                go.Analysis.QueueUpdateAnalysis(Features.DetectionType.Alignment);
                            }
                            else
                            {
                                IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = false;
                                AdjustmentSettings.Align.Value = go.Analysis.DetectionResults.Alignment;
                                IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = true;
                            }
                        }
                        break;

                    case PARAMETER_ID.DEST_INHERIT_FILENAME:
                        // Runs only while filename inheritance is on and the reader has a current
                        // file; otherwise nothing is pushed to history.
                        if (DestinationSettings.InheritFilename.Value
                            && !string.IsNullOrEmpty(FileReaderInterface.CurrentFile))
                        {

                            // save last file format to history
                            FormatType value = DestinationSettings.FileFormat.Value;
                            // A format that is not among the valid enum values is replaced by the
                            // default format before it is stored.
                            if (DestinationSettings.FileFormat.ValidEnums.Contains(value))
                            {
                                DestinationSettings.FileFormat.AddValueToHistory(value);
                            }
                            else
                            {
                                DestinationSettings.FileFormat.AddValueToHistory(DestinationSettings.FileFormat.Default);
                            }

                            // save last name and path to history
                            {
                                string sourceFileName = FileReaderInterface.CurrentFile;

                                // For a multipage working copy, the name is taken from the
                                // original multipage file, so the suggested name points at that
                                // file rather than the copy. For example, with D:\work\plan.tif
                                // the history gets "plan" and "D:\work".
                                if (FileReaderInterface.IsMultipageFile
                                 && FileReaderInterface.IsMultipageWorkingCopyFile
                                 && !string.IsNullOrWhiteSpace(FileReaderInterface.MultipageOriginalFile))
                                {
                                    sourceFileName = FileReaderInterface.MultipageOriginalFile;
                                }

                                DestinationSettings.FileNameWithoutExtension.AddValueToHistory(
                                    Path.GetFileNameWithoutExtension(sourceFileName));
                                DestinationSettings.FilePath.AddValueToHistory(
                                    Path.GetDirectoryName(sourceFileName));
                            }

                            // store the destination settings to the history
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.SubmitHistoryActions(true);
                        }
                        break;

                    case PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK:
                        // The same pattern is used by all the auto cases below: the detected value
                        // is copied only while its auto flag is on and the detection has finished,
                        // and AddNextToHistory is turned off around the assignment.
                        if (AdjustmentSettings.AutoEnhanceBlack.Value && go.Analysis.DetectionResults.AutoEnhanceBwDetected)
                        {
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = false;
                            AdjustmentSettings.EnhanceBlack.Value = go.Analysis.DetectionResults.EnhanceBlack;
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = true;
                        }
                        break;

                    case PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE:
                        if (AdjustmentSettings.AutoEnhanceWhite.Value && go.Analysis.DetectionResults.AutoEnhanceBwDetected)
                        {
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = false;
                            AdjustmentSettings.EnhanceWhite.Value = go.Analysis.DetectionResults.EnhanceWhite;
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = true;
                        }
                        break;

                    case PARAMETER_ID.FILE_AUTO_BLACKPOINT:
                        // Black and white points are written through ValueInternal, unlike the
                        // other auto values, which are written through Value.
                        if (AdjustmentSettings.AutoBlackPoint.Value && go.Analysis.DetectionResults.AutoBwPointDetected)
                        {
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = false;
                            AdjustmentSettings.BlackPoint.ValueInternal = go.Analysis.DetectionResults.BlackPoint;
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = true;
                        }
                        break;

                    case PARAMETER_ID.FILE_AUTO_WHITEPOINT:
                        if (AdjustmentSettings.AutoWhitePoint.Value && go.Analysis.DetectionResults.AutoBwPointDetected)
                        {
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = false;
                            AdjustmentSettings.WhitePoint.ValueInternal = go.Analysis.DetectionResults.WhitePoint;
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = true;
                        }
                        break;

                    case PARAMETER_ID.FILE_AUTO_INDEXCOLOR:
                        if (AdjustmentSettings.AutoIndexedColor.Value && go.Analysis.DetectionResults.ColorMapDetected)
                        {
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = false;
                            AdjustmentSettings.IndexedColorMap.Value = go.Analysis.DetectionResults.ColorMap;
                            IxnoRel.Primitives.History.HistoryActionManager.Instance.AddNextToHistory = true;
                        }
                        break;
                }

                // update viewer
                if ((id >= PARAMETER_ID.FILE_MODE)
                && (id < PARAMETER_ID.FILE_LAST_ID)
                && HaveLoadedFile && !a.Forced)
                {
                    // The enclosing range check relies on the enum order: only ids from FILE_MODE
                    // up to, but not including, FILE_LAST_ID can refresh the viewer, so new file
                    // parameters must be placed in that range.
                    bool updateViewer;
                    switch (a.ID)
                    {
                        // Balance changes do not trigger a viewer refresh here.
                        case PARAMETER_ID.FILE_BALANCEB:
                        case PARAMETER_ID.FILE_BALANCEG:
                        case PARAMETER_ID.FILE_BALANCER:
                            updateViewer = false;
                            break;

                        case PARAMETER_ID.FILE_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS:
                            // the viewer only shows the change while the indexed colors are displayed in it
                            updateViewer = AdjustmentSettings.IndexedColorShowInViewer.Value;
                            break;

                        default:
                            updateViewer = true;
                            break;
                    }

                    if (updateViewer)
                    {
                        // Starts from default options each time, so the viewer gets only what
                        // UpdateFileEditSettings fills in; its error result is not checked here.
                        TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions.Default;
                        UpdateFileEditSettings(ref options);
                    }
                }

                // update presets
                if (StateGroup.File == go.CurrentStateGroup && null != Presets.CurrentPreset)
                {
                    // cache current status of "changed" for this preset
                    bool changedState = Presets.IsChangedFromCurrentPreset;

                    // NOTE: we need to set to current value, not to the value of this event
                    //       in order to be able to exclude parameters which were undone or redo to their original value
                    object originalPresetValue = Presets.GetPresetValueFromId(id);
                    // A null preset value means the preset does not cover this id, so its change
                    // state is left as it is.
                    if (null != originalPresetValue)
                    {
                        // The groups are asked in turn. A result of -1 means a group does not know
                        // the id; 1 means the value differs from the preset; 0 means it matches.
                        int compareResult = AdjustmentSettings.IsThisAChangedValueYouKnow(id, ref originalPresetValue);
                        if (-1 == compareResult)
                        {
                            compareResult = OriginalSettings.IsThisAChangedValueYouKnow(id, ref originalPresetValue);
                        }
                        if (-1 == compareResult)
                        {
                            compareResult = DestinationSettings.IsThisAChangedValueYouKnow(id, ref originalPresetValue);
                        }
                        if (-1 == compareResult)
                        {
                            compareResult = go.CustomSettings.IsThisAChangedValueYouKnow(id, ref originalPresetValue);
                        }
                        if (-1 == compareResult)
                        {
                            compareResult = go.AccountingSettings.IsThisAChangedValueYouKnow(id, ref originalPresetValue);
                        }
                        // A match clears the changed state, so a value undone back to the preset
                        // no longer counts as a change. The cached state is used only if a group
                        // returns something other than -1, 0 or 1.
                        if (1 == compareResult)
                        {
                            changedState = true;
                        }
                        else if (0 == compareResult)
                        {
                            changedState = false;
                        }

                        // If no group knows the id, the preset's change state is not touched.
                        if (-1 != compareResult)
                        {
                            Presets.SetPresetIdChangeState(id, changedState);
                        }
                    }
                }
            } // end of using trace
        }

        /// <summary>
        /// Changes count as unsaved only in the File state group and only when not forced. Ids
        /// outside the list, such as DEST_INHERIT_FILENAME or FILE_AUTO_BLACKPOINT, never set the
        /// flag.
        /// </summary>
        void CheckParameterChanged(PARAMETER_ID id, bool bForced)
        {
            if((StateGroup.File != BusinessEngine.Instance.GeneralOperations.CurrentStateGroup)
                || bForced)
            {
                return;
            }

            switch (id)
            {
                case PARAMETER_ID.FILE_MODE:
                case PARAMETER_ID.ACCOUNT_LASTACCOUNTNAME:
                case PARAMETER_ID.ACCOUNT_COMMENT:
                case PARAMETER_ID.DEST_OUTPUTSCALE:
                case PARAMETER_ID.FILE_FIXED_ROTATION:
                case PARAMETER_ID.FILE_ALIGN:
                case PARAMETER_ID.FILE_MIRROR:
                case PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE:
                case PARAMETER_ID.DEST_FILE_COLOR_SPACE:
                case PARAMETER_ID.DEST_PRINTCLCPROFILE:
                case PARAMETER_ID.DEST_FILE_DEVICE_ICC_FILE:
                case PARAMETER_ID.DEST_FILE_ICC_RENDERING_INTENT:
                case PARAMETER_ID.DEST_FILEFORMATTYPE_2016:
                case PARAMETER_ID.DEST_FILENAME:
                case PARAMETER_ID.DEST_FILEFOLDER:
                case PARAMETER_ID.DEST_FILE_JPEG2000_COMPRESSIONMODE:
                case PARAMETER_ID.DEST_FILE_JPEG_QUALITY:
                case PARAMETER_ID.DEST_IFFILEEXISTS:
                case PARAMETER_ID.DEST_SCANMODE:
                case PARAMETER_ID.DEST_FILE_PDF_QUALITY:
                case PARAMETER_ID.DEST_FILE_PDF_ARCHIVE:
                case PARAMETER_ID.DEST_PRINTICCFILESOURCE:
                case PARAMETER_ID.DEST_PRINTICCPROFILEDESTINATION:
                case PARAMETER_ID.DEST_PRINTICCRENDERINTENT:
                case PARAMETER_ID.FILE_AUTOALIGN:
                case PARAMETER_ID.FILE_ENHANCE_GRAY:
                case PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK:
                case PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE:
                case PARAMETER_ID.FILE_THRESHOLD_ERROR_DIFFUSION:
                case PARAMETER_ID.FILE_THRESHOLD:
                case PARAMETER_ID.FILE_AUTO_INDEXCOLOR_WANTED_NUMBER_OF_COLORS:
                case PARAMETER_ID.FILE_INDEXCOLOR_SHOW_IN_VIEWER:
                case PARAMETER_ID.FILE_BRIGHTNESS:
                case PARAMETER_ID.FILE_BALANCER:
                case PARAMETER_ID.FILE_BALANCEG:
                case PARAMETER_ID.FILE_BALANCEB:
                case PARAMETER_ID.FILE_CONTRAST:
                case PARAMETER_ID.FILE_GAMMA:
                case PARAMETER_ID.FILE_BLACKPOINT:
                case PARAMETER_ID.FILE_WHITEPOINT:
                case PARAMETER_ID.FILE_SATURATION:
                case PARAMETER_ID.FILE_INVERT:
                case PARAMETER_ID.ORIGINAL_SIZEMETHOD:
                    this.ParameterChangedSinceLastSave = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills the options in place and sends the filter part to the viewer. It returns
        /// CALC_INVALID_FILE_SIZE early on export when the crop area has a zero side, and NoError
        /// otherwise.
        /// </summary>
        internal Galretia.Errors.IxnoRelErrors.IxnoRelErrorValue UpdateFileEditSettings(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
        {
            using (var trace = new GalretiaLog.LogRegion())
            {
                // The destination scan mode is used only when a file is loaded and that mode
                // differs from the file's native mode; otherwise output keeps the native mode.
                bool exportOutputScanMode = HaveLoadedFile && DestinationSettings.ScanMode.Value != FileReaderInterface.NativeScanMode;

                if (HaveLoadedFile)
                {
                    switch (DestinationSettings.ScanMode.Value)
                    {
                        case ScanModeType.BWADAPTIVE:
                        case ScanModeType.BWTHRESHOLD:
                            if (Exporting)
                            {
                                exportOutputScanMode = true;
                            }
                            break;

                        // In preview, a 24-bit file with an indexed destination stays in native
                        // colour unless the indexed colours are shown. For example, native
                        // COLOR24BIT, destination COLORINDEXED, not exporting and show off give
                        // COLOR24BIT output.
                        case ScanModeType.COLORINDEXED:
                            if (!Exporting && !AdjustmentSettings.IndexedColorShowInViewer.Value)
                            {
                                if (FileReaderInterface.NativeScanMode == ScanModeType.COLOR24BIT)
                                {
                                    exportOutputScanMode = false;
                                }
                            }
                            break;
                    }
                }

                // With no file loaded, exportOutputScanMode is false, so the native mode reported
                // by the reader is used.
                ScanModeType outputScanMode = exportOutputScanMode ? DestinationSettings.ScanMode.Value : FileReaderInterface.NativeScanMode;

                options.filterOptions.colorDepthOptions.colorDepth = outputScanMode.ToTaskType();
                switch (outputScanMode)
                {
                    // bwType is written only for the two black-and-white modes; other modes leave
                    // the field as it came in.
                    case ScanModeType.BWTHRESHOLD:
                        options.filterOptions.colorDepthOptions.bwType = TELSALIA.Logic.TaskWrapper.Filter.BwType.btStandard;
                        break;

                    case ScanModeType.BWADAPTIVE:
                        options.filterOptions.colorDepthOptions.bwType = TELSALIA.Logic.TaskWrapper.Filter.BwType.btAdaptive;
                        break;
                }
                // Stays null during preview, so ApplyImageAdjustments then skips the CLC balance
                // correction.
                XmlProfile.XmlProfileColorManagement profileColorManagement = null;
                if (Exporting)
                {
                    ColorManagement.UpdateColorManagement(ref profileColorManagement, ref options);

                    // The crop is converted from the current units to pixels at the file's
                    // resolution and rounded to whole pixels by Convert.ToInt32, which rounds a
                    // half to the even neighbour (2.5 becomes 2).
                    options.sourceOptions.memoryOptions.Area = new System.Drawing.RectangleF(Convert.ToInt32(GalretiaUnits.Convert(OriginalSettings.XOffset.Value, GalretiaUnits.CurrentUnits, unitType.pixels, FileReaderInterface.Resolution)),
                                                                                             Convert.ToInt32(GalretiaUnits.Convert(OriginalSettings.YOffset.Value, GalretiaUnits.CurrentUnits, unitType.pixels, FileReaderInterface.Resolution)),
                                                                                             Convert.ToInt32(GalretiaUnits.Convert(OriginalSettings.Width.Value, GalretiaUnits.CurrentUnits, unitType.pixels, FileReaderInterface.Resolution)),
                                                                                             Convert.ToInt32(GalretiaUnits.Convert(OriginalSettings.Length.Value, GalretiaUnits.CurrentUnits, unitType.pixels, FileReaderInterface.Resolution)));
                    // A tiny crop can round to zero. For example, 0.004 inch at 100 dpi is 0.4
                    // pixel, which becomes 0 and returns the size error before any scaling is set.
                    if ((0 == options.sourceOptions.memoryOptions.Area.Height) ||
                        (0 == options.sourceOptions.memoryOptions.Area.Width))
                    {
                        return Galretia.Errors.IxnoRelErrors.IxnoRelErrorValue.CALC_INVALID_FILE_SIZE;
                    }

                    options.filterOptions.scaleOptions.Sampling = TELSALIA.Logic.TaskWrapper.Filter.ScaleSamplingType.Average;
                    options.filterOptions.scaleOptions.type = TELSALIA.Logic.TaskWrapper.Filter.ScaleType.User;
                    // OutputScale is a percentage: 50 gives a factor of 0.5.
                    options.filterOptions.scaleOptions.Factor = DestinationSettings.OutputScale.Value / 100.0;
                    options.sourceOptions.memoryOptions.RotateInDegrees = AdjustmentSettings.FullRotation;
                    options.sourceOptions.memoryOptions.horizontalFlip = AdjustmentSettings.Mirror.Value;
                    // The area is moved into rotated image coordinates using the engine's data
                    // size, so a failed DataSize read passes 0 x 0 here.
                    options.sourceOptions.memoryOptions.Area = RotationHelper.ToRotatedCoordinates(options.sourceOptions.memoryOptions.Area,
                                                                                                                         AdjustmentSettings.FixedRotation.Value,
                                                                                                                         AdjustmentSettings.Align.Value,
                                                                                                                         AdjustmentSettings.Mirror.Value,
                                                                                                                         DataSize);
                }

                // Runs for both preview and export, after the area and scale are set.
                ApplyImageAdjustments(profileColorManagement, ref options.filterOptions);

                // The viewer receives the filter options even during export.
                BusinessEngine.Instance.ViewerUpdater.UpdateSettings(options.filterOptions, DestinationSettings.PrintIccFileSource.Value);

                // Runs last and reads scaleOptions.factorX and factorY, which are separate fields
                // from the Factor assigned above.
                if (MultipageExport)
                {
                    UpdateMultipageExportSettings(ref options);
                }
                return Galretia.Errors.IxnoRelErrors.IxnoRelErrorValue.NoError;
            }
        }

        /// <summary>
        /// Returns true only when all four conditions hold: a 16-bit source, a file destination, a
        /// destination format that allows 16 bit, and an export in progress.
        /// </summary>
        bool OutputAs16Bit()
        {
            // the loaded file must be 16 bit
            if (!FileReaderInterface.Is16Bit)
            {
                return false;
            }

            // only local file destinations get 16 bit output
            if (DestinationSettings.Destination != DestinationType.File)
            {
                return false;
            }

            // Do not use LUT if your Settings are not set up for 16 bit (e.g. JPG always 8 bit)
            if (!DestinationSettings.Use16BitToFile())
            {
                return false;
            }

            // do not use LUT while loading
            if (!Exporting)
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Chooses the filter setup from the adjustment scan mode, not from the output mode
        /// computed in UpdateFileEditSettings.
        /// </summary>
        void ApplyImageAdjustments(XmlProfile.XmlProfileColorManagement profileColorManagement, ref TELSALIA.Logic.TaskWrapper.Filter.FilterCollectionOptions options)
        {
            bool output16Bit = OutputAs16Bit();

            switch (AdjustmentSettings.ScanMode.Value)
            {
                case ScanModeType.BWTHRESHOLD:
                    UpdateSettings.BwThreshold(ref options, AdjustmentSettings, 255);
                    break;

                case ScanModeType.BWADAPTIVE:
                    UpdateSettings.BwAdaptive(ref options, AdjustmentSettings);
                    break;

                case ScanModeType.GRAYTONE:
                    UpdateSettings.Grayscale(ref options, AdjustmentSettings, false, output16Bit);
                    break;

                case ScanModeType.COLOR24BIT:
                    // The balance stays neutral at 1, 1, 1 unless a CLC profile is present, which
                    // happens only on export.
                    double[] neutralAdjust = { 1, 1, 1 };
                    if (null != profileColorManagement)
                    {
                        if (Settings.ColorManagementProfileType.CLC
                            == profileColorManagement.Type)
                        {
                            profileColorManagement.BalanceLuminosityAdjusted(ref neutralAdjust[0],
                                                                             ref neutralAdjust[1],
                                                                             ref neutralAdjust[2]);
                        }
                    }
                    UpdateSettings.Color(ref options, AdjustmentSettings, neutralAdjust, false, output16Bit);
                    break;

                case ScanModeType.COLORINDEXED:
                    double[] indexedFactors = { 1, 1, 1 };
                    // On export the color map is always applied. In preview it is applied only
                    // when it is shown in the viewer and holds at least one entry.
                    bool isColorMapApplied = Exporting || (AdjustmentSettings.IndexedColorShowInViewer.Value
                    && (AdjustmentSettings.IndexedColorMap.Value.DictInput2Index.Count > 0));
                    UpdateSettings.IndexedColor(ref options,
                                                AdjustmentSettings,
                                                indexedFactors,
                                                isColorMapApplied,
                                                output16Bit);
                    break;
                default:
                    // An unknown mode is only logged, and the filter options are left unchanged.
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Debug, $"Invalid scanmode {AdjustmentSettings.ScanMode.Value}.");
                    break;
            }
        }

        /// <summary>
        /// Sets the fit area for multipage export to the crop in pixels, adjusted for mirroring
        /// only and multiplied by the scale factors already in the options.
        /// </summary>
        public void UpdateMultipageExportSettings(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
        {
            bool mirror = AdjustmentSettings.Mirror.Value;

            double rotationDegrees = 0;
            double alignmentDegrees = 0;

            options.filterOptions.mirrorOptions.mirror = mirror;

            // Here the rotation and alignment passed are zero, so only the mirror flag changes
            // the crop position.
            System.Drawing.RectangleF rotatedBounds = RotationHelper.ToRotatedCoordinates(new System.Drawing.RectangleF()
            {
                X = Convert.ToInt32(GalretiaUnits.Convert(OriginalSettings.XOffset.Value, GalretiaUnits.CurrentUnits, unitType.pixels, FileReaderInterface.Resolution)),
                Y = Convert.ToInt32(GalretiaUnits.Convert(OriginalSettings.YOffset.Value, GalretiaUnits.CurrentUnits, unitType.pixels, FileReaderInterface.Resolution)),
                Width = Convert.ToInt32(GalretiaUnits.Convert(OriginalSettings.Width.Value, GalretiaUnits.CurrentUnits, unitType.pixels, FileReaderInterface.Resolution)),
                Height = Convert.ToInt32(GalretiaUnits.Convert(OriginalSettings.Length.Value, GalretiaUnits.CurrentUnits, unitType.pixels, FileReaderInterface.Resolution))
            }, rotationDegrees, alignmentDegrees, mirror, DataSize);

            // Scale is applied after the mirror adjustment. For example, a pixel X of 100 with
            // factorX 0.5 gives an xOffset of 50.
            double scaleX = options.filterOptions.scaleOptions.factorX;
            double scaleY = options.filterOptions.scaleOptions.factorY;

            options.filterOptions.fitOptions.xOffset = Convert.ToInt32(scaleX * rotatedBounds.X);
            options.filterOptions.fitOptions.width = Convert.ToInt32(scaleX * rotatedBounds.Width);
            options.filterOptions.fitOptions.yOffset = Convert.ToInt32(scaleY * rotatedBounds.Y);
            options.filterOptions.fitOptions.length = Convert.ToInt32(scaleY * rotatedBounds.Height);
        }

        /// <summary>
        /// Resets the scan operations' CLC list whenever the file one changes; the flag stops a
        /// reset that notifies back from running the reset again.
        /// </summary>
        void OnNotifyClcProfileListChanged(object sender, EventArgs e)
        {
            if (!_inCall_FileColorManagement_evNotifyClcProfileListChanged)
            {
                _inCall_FileColorManagement_evNotifyClcProfileListChanged = true;
                BusinessEngine.Instance.ScanOperations.ColorManagement.Clc.ResetList();
                _inCall_FileColorManagement_evNotifyClcProfileListChanged = false;
            }
        }
        /// <summary>
        /// Does the same for the output ICC profile list, with its own flag so the two handlers do
        /// not block each other.
        /// </summary>
        void OnNotifyOutputIccProfileListChanged(object sender, EventArgs e)
        {
            if (!_inCall_FileColorManagement_evNotifyOutputIccProfileListChanged)
            {
                _inCall_FileColorManagement_evNotifyOutputIccProfileListChanged = true;
                BusinessEngine.Instance.ScanOperations.ColorManagement.IccOutput.ResetList();
                _inCall_FileColorManagement_evNotifyOutputIccProfileListChanged = false;
            }
        }
        #endregion additional operations
    } // end of class
} // end of namespace
