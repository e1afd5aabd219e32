/*
 * Keeps a crop panel's view model in step with the preference, scanner and file settings it
 * mirrors. ConnectDataEngine stores the three operation objects, subscribes to their change events
 * and to the file-loaded event, and then sets the width and length ranges. ViewModel must be
 * assigned before that call, and the call must come before any setter, because the setters write
 * to those objects and to ViewModel. Each setter writes the backing setting and then pushes the
 * value to the matching view model property. FileMode decides whether width, length and paper
 * selection target the file settings or the scanner edit settings, and the handlers use it to
 * ignore scanner changes while a file is in use.
 */
using IxnoRel.Primitives;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;

namespace Galretia.SetupPanel.SubPanels
{
    public class CropDataModel : ICropDataModel
    {
        GalretiaGeneralOperations generalOperations;
        GalretiaScanOperations scanOperations;
        GalretiaFileOperations fileOperations;
        /// <summary>
        /// Unlike the other values, the spine radius has no backing setting here; it is only cached
        /// from the scan or edit spine-radius events.
        /// </summary>
        double bookSpineRadius;

        public CropViewModel ViewModel { get; set; }

        /// <summary>
        /// In File mode the file metric is used for all calculation.
        /// </summary>
        public bool FileMode
        {
            get;
            set;
        }

        public unitType Unit
        {
            get => generalOperations.PreferenceSettings.Units.Value;
            set
            {
                generalOperations.PreferenceSettings.Units.Value = value;
                ViewModel.Unit.Value = value;
            }
        }

        public double Width
        {
            get
            {
                return FileMode
                    ? fileOperations.OriginalSettings.Width.Value
                    : scanOperations.OriginalSettingsEdit.Width.Value;
            }
            set
            {
                // In file mode the value is written through ValueInternal. In scan mode it goes to
                // the edit size policy instead. Either way, the view model receives the requested
                // value.
                if (FileMode)
                {
                    fileOperations.OriginalSettings.Width.ValueInternal = value;
                }
                else
                {
                    scanOperations.SizePolicyEdit.ChangeInputWidthOnly(value);
                }
                ViewModel.Width.Value = value;
            }
        }

        public double Length
        {
            get
            {
                return FileMode
                    ? fileOperations.OriginalSettings.Length.Value
                    : scanOperations.OriginalSettingsEdit.Length.Value;
            }
            set
            {
                if (FileMode)
                {
                    fileOperations.OriginalSettings.Length.ValueInternal = value;
                }
                else
                {
                    scanOperations.SizePolicyEdit.ChangeInputLengthOnly(value);
                }
                ViewModel.Length.Value = value;
            }
        }
        public bool BookMode
        {
            get => generalOperations.PreferenceSettings.BookMode.Value;
            set
            {
                generalOperations.PreferenceSettings.BookMode.Value = value;
                // This setter tolerates a null ViewModel or BookMode property, unlike the other
                // setters, which dereference ViewModel directly.
                if (ViewModel?.BookMode != null)
                {
                    ViewModel.BookMode.Value = value;
                }
            }
        }

        public double BookSpineRadius
        {
            get => bookSpineRadius;
            internal set
            {
                bookSpineRadius = value;
                ViewModel.BookSpineRadius.Value = value;
            }
        }

        /// <summary>
        /// Selects the unit context used for the range conversion in ConnectDataEngine, so the
        /// FileMode value at connect time decides it.
        /// </summary>
        GalretiaUnits UnderlyingUnits => FileMode ? GalretiaUnits.File : GalretiaUnits.ScanEdit;

        /// <summary>
        /// Passes the format name to the file or edit size policy. It does not touch the view model
        /// itself.
        /// </summary>
        public void SelectPaper(string paper)
        {
            if (FileMode)
            {
                fileOperations.SizePolicy.ChangeInputPaperFormat(paper);
            }
            else
            {
                scanOperations.SizePolicyEdit.ChangeInputPaperFormat(paper);
            }
        }
        public void ConnectDataEngine(GalretiaGeneralOperations genOps, GalretiaScanOperations scanOps, GalretiaFileOperations fileOps,
            Events events)
        {
            scanOperations = scanOps;
            fileOperations = fileOps;
            generalOperations = genOps;

            generalOperations.PreferenceSettings.ParamChanged += GeneralPreferenceSettingsChanged;
            // Mode sensitive.
            scanOperations.OriginalSettingsScan.ParamChanged += ScannerOriginalSettingScanParamsChanged;
            scanOperations.OriginalSettingsEdit.ParamChanged += ScannerOriginalSettingEditParamsChanged;
            // Normal param.

            scanOperations.ScannerSettings.ParamChanged += ScannerSettingsChanged;
            // File stuff.
            fileOperations.OriginalSettings.ParamChanged += FileOriginalParamsChanged;

            events.NotifyFileLoaded += FileLoaded;

            // Example: if 10,000 pixels converts to 10,000 in the current unit and OutputScale.Max
            // is 400, the maximum output scale is treated as a percentage and max = 4 × 10,000 =
            // 40,000. Later FileMode or unit changes do not recompute these limits.
            double maxPixel = UnderlyingUnits.ConvertToCurrent(1.0e4, unitType.pixels);
            double max = (scanOperations.DestinationSettings.OutputScale.Max / 100) * maxPixel;
            ViewModel.Width.Min = 0;
            ViewModel.Width.Max = max;
            ViewModel.Length.Min = 0;
            ViewModel.Length.Max = max;
            ViewModel.Unit.Touch();
        }

        void FileLoaded(object sender, bool e)
        {
            // Routing through the setters means that in file mode the loaded size is written into
            // the file's original settings as well as the view model.
            Width = fileOperations.FileReaderInterface.Width;
            Length = fileOperations.FileReaderInterface.Length;
        }


        void FileOriginalParamsChanged(object sender, EventArgsSetting e)
        {
            // File settings changes are applied whatever FileMode is. Only width and length IDs
            // are handled; any other ID is ignored.
            switch (e.ID)
            {
                case IxnoRel.Settings.Item.PARAMETER_ID.ORIGINAL_WIDTH:
                    Width = fileOperations.OriginalSettings.Width.Value;
                    break;
                case IxnoRel.Settings.Item.PARAMETER_ID.ORIGINAL_LENGHT:
                    Length = fileOperations.OriginalSettings.Length.Value;
                    break;
            }
        }

        void ScannerSettingsChanged(object sender, EventArgsSetting e)
        {
            // Every scanner settings change, whatever its ID, re-applies the edit width and
            // length, unless file mode is active.
            if (FileMode) return;
            Width = scanOperations.OriginalSettingsEdit.Width.Value;
            Length = scanOperations.OriginalSettingsEdit.Length.Value;
        }

        void GeneralPreferenceSettingsChanged(object sender, EventArgsSetting e)
        {
            switch (e.ID)
            {
                case IxnoRel.Settings.Item.PARAMETER_ID.PREF_UNITS:
                    // Going through the setter writes the value back into the preferences before
                    // updating the view model.
                    Unit = generalOperations.PreferenceSettings.Units.Value;
                    break;
                case IxnoRel.Settings.Item.PARAMETER_ID.PREF_BOOK_ACTION_MODE:
                    BookMode = generalOperations.PreferenceSettings.BookMode.Value;
                    break;
            }
        }

        void ScannerOriginalSettingScanParamsChanged(object sender, EventArgsSetting e)
        {
            switch (e.ID)
            {
                case IxnoRel.Settings.Item.PARAMETER_ID.ORIGINAL_WIDTH:
                    // Scan-side sizes are followed only when no imported scan exists and file mode
                    // is off. The edit-side handler drops the imported-scan condition.
                    if (scanOperations.HaveImportedScan == false && !FileMode)
                    {
                        Width = scanOperations.OriginalSettingsScan.Width.Value;
                    }
                    break;
                case IxnoRel.Settings.Item.PARAMETER_ID.ORIGINAL_LENGHT:
                    if (scanOperations.HaveImportedScan == false && !FileMode)
                    {
                        Length = scanOperations.OriginalSettingsScan.Length.Value;
                    }
                    break;

                case IxnoRel.Settings.Item.PARAMETER_ID.ORIGINAL_SPINECROPRADIUS:
                    // The spine radius is taken from both the scan and the edit events without any
                    // mode check, so whichever event fires last sets the value.
                    BookSpineRadius = scanOperations.OriginalSettingsScan.SpineCropRadius.Value;
                    break;
            }
        }

        void ScannerOriginalSettingEditParamsChanged(object sender, EventArgsSetting e)
        {
            switch (e.ID)
            {
                case IxnoRel.Settings.Item.PARAMETER_ID.ORIGINAL_WIDTH:
                    // Edit-side width and length follow whenever file mode is off, even when an
                    // imported scan exists.
                    if (!FileMode)
                    {
                        Width = scanOperations.OriginalSettingsEdit.Width.Value;
                    }
                    break;
                case IxnoRel.Settings.Item.PARAMETER_ID.ORIGINAL_LENGHT:
                    if (!FileMode)
                    {
                        Length = scanOperations.OriginalSettingsEdit.Length.Value;
                    }
                    break;
                case IxnoRel.Settings.Item.PARAMETER_ID.ORIGINAL_SPINECROPRADIUS:
                    BookSpineRadius = scanOperations.OriginalSettingsEdit.SpineCropRadius.Value;
                    break;
            }
        }
    }
}
