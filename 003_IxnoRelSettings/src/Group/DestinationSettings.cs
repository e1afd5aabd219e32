/*
 * Holds the destination group of settings for a scan or file job: output size, file name and
 * folder, file format with per-format options, e-mail fields, ICC and print colour management, and
 * sharing targets. The constructor creates every setting, fills the value lists that do not depend
 * on scan mode, applies defaults, then brings FileFormat into line with the current ScanMode. From
 * then on, a ScanMode change rebuilds the FileFormat list through ChangeScanMode. A FileFormat
 * change records the chosen format per scan mode in lastFormat, so returning to a mode restores
 * it. LoadSettings, SaveSettings, the preset methods and UpdateInputIcc keep persisted and
 * installed-profile data in step with these rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using TELSALIA.Logic.OS;
using IxnoRel.Primitives;
using IxnoRel.Settings.Item;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using IxnoRel.Features;
using IxnoRel.Features.ColorManagement;
using IxnoRel.Features.ExtensionMethods;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;

using AMS.Profile;

using IxnoRel.Settings.Properties;
using IxnoRel.Settings.Preset;
using TELSALIA.Logic.TaskWrapper;
using IxnoRel.Primitives.History;

namespace IxnoRel.Settings.Group
{
    /// <summary>
    /// Container that Defines the Destination section of the Current Settings File
    /// </summary>
    public class DestinationSettings : WithModeBaseSettings
    {
        /// <summary>
        /// Dependencies handed to the constructor; setup.IsScanDestination switches units,
        /// output-size defaults, ICC list building and which settings are loaded and saved.
        /// </summary>
        public struct Setup
        {
            public ITaskEngine Engine { get; set; }
            public IPrinterPropertyInterface Printer { get; set; }
            public IScannerPropertyInterface Scanner { get; set; }
            public FileReaderPropertyInterface FileReader { get; set; }

            public string SectionName { get; set; }

            public bool IsScanDestination { get; set; }

            /// <summary>
            /// Only Engine, Printer and Scanner are checked, so FileReader can be null here.
            /// SetOutputSizeDefaults reads it whenever IsScanDestination is false, so file-mode
            /// callers must supply it.
            /// </summary>
            public bool IsValid { get { return Engine != null &&
                                               Printer != null &&
                                               Scanner != null; } }

        }

        //***************************************************
        // Private members
        //***************************************************
        private readonly DestinationSettings.Setup setup;

        /// <summary>
        /// Built once in the constructor with one entry per ScanModeType value, each holding that
        /// mode's allowed formats from GetValidFormats.
        /// </summary>
        private readonly Dictionary<ScanModeType, List<FormatType>> validFormats;
        /// <summary>
        /// Format last chosen in each scan mode, seeded with Tiff for every mode and updated by the
        /// FileFormat change handler. UpdateFileFormatList falls back to it when the current format
        /// is not allowed in a new mode.
        /// </summary>
        private readonly Dictionary<ScanModeType, FormatType> lastFormat;
        /// <summary>
        /// Re-entrancy flag for ChangeScanMode, set only while it runs.
        /// </summary>
        private bool inChangeScanmode;
        /// <summary>
        /// Name of the profile passed to the latest LoadSettings call.
        /// </summary>
        private string _settingsFileName;
        
        // Persistant Settings
        public EnumSetting<FileDestinationType> FileDestination;

        /// <summary>
        /// The output size settings are given Units at creation and sit in ParamsNotToSaveAndLoad.
        /// SaveSettings writes them explicitly, and LoadSettings reads them explicitly only for a
        /// scan destination.
        /// </summary>
        public UnitReadonlySetting OutputWidth;
        public RangeReadonlySetting<double> OutputScale;
        public UnitReadonlySetting OutputLength;
        public UnitReadonlySetting OutputXOffset;
        public UnitReadonlySetting OutputYOffset;
        public EnumReadonlySetting<SizeMethodType> OutputSizeMethod;

        /// <summary>
        /// Normal (windows) filename
        /// </summary>
        public SimpleSetting<string> FileNameWithoutExtension;

        /// <summary>
        /// Normal (windows) path
        /// </summary>
        public SimpleSetting<string> FilePath;

        /// <summary>
        /// Format of file
        /// </summary>
        public EnumSetting<FormatType> FileFormat;

        /// <summary>
        /// Specifies what to do if an output file already exists.
        /// </summary>
        public EnumSetting<IfFileExistsType> IfFileExists; 

        /// <summary>
        /// String-valued enum whose allowed values are the installed input ICC profiles built in
        /// UpdateInputIccEnums. It is left out of automatic preset loading and loaded by
        /// LoadDeviceIccFile instead, which resolves the scanner placeholders.
        /// </summary>
        public EnumSetting<string> FileDeviceIccFile;

        /// <summary>
        /// Its value list is every ColorSpaceType value with localized text, set in
        /// UpdateColorSpaceEnums.
        /// </summary>
        public EnumSetting<ColorSpaceType> FileColorSpace;

        /// <summary>
        /// When true, a non-scan LoadSettings resets FilePath and FileNameWithoutExtension to their
        /// defaults instead of keeping the loaded values.
        /// </summary>
        public SimpleSetting<bool> InheritFilename;
        public EnumSetting<ShareDestinationType> ShareDestination;
        /// <summary>
        /// ResetParamShare gives the tenant an empty default and the workspace and item a default
        /// of -1.
        /// </summary>
        public SimpleSetting<string> SharePlmTenant;
        public SimpleSetting<int> SharePlmWorkspace;
        public SimpleSetting<int> SharePlmItem;


        public EnumSetting<IccRenderIntentType> FileIccRenderingIntent;


    
        // BMP
        public EnumSetting<BmpCompressionType> BmpCompression;
        public EnumSetting<BmpDirectionType> BmpDirection;

        // CALS
        public EnumSetting<CalsOrientationType> CalsOrientation;
        public EnumSetting<CalsSubTypeType> CalsSubType;

        // JPEG
        public RangeSetting<int> JpegQuality;

        // JPEG2000
        public RangeSetting<int> Jpeg2000ProgressiveScanLayers;
        public EnumSetting<Jpeg2000CompressionModeType> Jpeg2000CompressionMode;
        public RangeSetting<int> Jpeg2000Ratio;
        public RangeSetting<int> Jpeg2000FileSize;

        // PDF
        public SimpleSetting<bool> PdfArchive;
        public SimpleSetting<bool> PdfLossless;
        public RangeSetting<int> PdfQuality;

        // TIFF
        public SimpleSetting<bool> TiffUseBigTiff;
        public SimpleSetting<bool> TiffSaveAs16Bit;
        public EnumSetting<TiffByteOrderType> TiffByteOrder;
        public EnumSetting<TiffCompressionType> TiffCompression;
        public EnumSetting<TiffBwCompressionType> TiffBwCompression;

        // DWF
        public RangeSetting<int> DwfQuality;
        public RangeSetting<int> DwfSmoothing;
        public EnumSetting<DwfBwCompressionType> DwfBwCompression;

        // PNG
        public SimpleSetting<bool> PngSaveAs16Bit;
        public RangeSetting<int> PngCompression;

        // EMAIL
        /// <summary>
        /// When fileDestination is set to Email, this is the display name of the recipient.
        /// </summary>
        public SimpleSetting<string> RecipientName;

        /// <summary>
        /// When fileDestination is set to Email, this is the destination email address.
        /// </summary>
        public SimpleSetting<string> ToAddress;

        /// <summary>
        /// When fileDestination is set to Email, assign a value to this value for the Subject line of the email message.
        /// </summary>
        public SimpleSetting<string> Subject; 

        /// <summary>
        /// When fileDestination is set to Email, assign a value to this value for the Message of the email message.
        /// </summary>
        public SimpleSetting<string> Message; 

        //Color Management
        public EnumSetting<ColorManagementType> PrintColorManagementMode;
        /// <summary>
        /// Shares the same value list and default as FileDeviceIccFile, both set in
        /// UpdateInputIccEnums.
        /// </summary>
        public EnumSetting<string> PrintIccFileSource;
        public SimpleSetting<string> PrintICCProfileDestination;
        public EnumSetting<IccRenderIntentType> PrintICCRenderIntent;
        public SimpleSetting<string> PrintCLCProfile;



        /// <summary>
        /// Runs only the base constructor: setup keeps its default value, the two dictionaries stay
        /// null and no setting is created.
        /// </summary>
        protected DestinationSettings(string sectionName) : base(sectionName) {
            
        }
        /// <summary>
        /// The order of steps matters. The dictionaries must exist before CreateProperties and the
        /// handlers. SetValidEnums computes the ICC defaults that Reset then applies.
        /// ChangeScanMode last aligns FileFormat with the reset ScanMode and raises one scan-mode
        /// notification.
        /// </summary>
        public DestinationSettings(Setup setup) : base(setup.SectionName)
        {
            this.setup = setup;
            if (!setup.IsValid)
            {
                // An invalid setup only triggers a debugger break; construction continues with the
                // same setup.
                System.Diagnostics.Debugger.Break();
            }
            // Turns history on for the group; LoadSettings briefly switches it off per setting
            // when it clamps output sizes.
            UseHistory = true;

            lastFormat = new Dictionary<ScanModeType, FormatType>();
            foreach (ScanModeType c in Enum.GetValues(typeof (ScanModeType)))
                lastFormat[c] = FormatType.Tiff;
            validFormats = new Dictionary<ScanModeType, List<FormatType>>();
            foreach (ScanModeType c in Enum.GetValues(typeof(ScanModeType)))
                validFormats[c] = GetValidFormats(c);

            CreateProperties();
            AddPropertyEventHandlers();
            SetValidEnums();
            Reset();

            ChangeScanMode();
        }

        /// <summary>
        /// Chosen on each read from setup.IsScanDestination. It is passed to the unit settings at
        /// creation and used in the size limit check in LoadSettings.
        /// </summary>
        private GalretiaUnits Units => setup.IsScanDestination ? GalretiaUnits.ScanEdit : GalretiaUnits.File;

        /// <summary>
        /// Creates our list of settings that we'll be using in our app
        /// </summary>
        private void CreateProperties()
        {
            // ScanMode is declared outside this file but assigned here. Each setting gets its
            // parameter id, an in-preset id and true, and AddToAllParams registers it with the
            // group.
            AddToAllParams(ScanMode = EnumSetting<ScanModeType>.CreateNew(PARAMETER_ID.DEST_SCANMODE, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(FileDestination = EnumSetting<FileDestinationType>.CreateNew(PARAMETER_ID.DEST_FILEDESTINATION, PARAMETER_ID.DEST_FILEDESTINATION_IN_PRESET, true));
            AddToAllParams(OutputScale = RangeReadonlySetting<double>.CreateNew(PARAMETER_ID.DEST_OUTPUTSCALE, PARAMETER_ID.DEST_OUTPUTSCALE_IN_PRESET, true));
            AddToAllParams(OutputWidth = UnitReadonlySetting.CreateNew(PARAMETER_ID.DEST_OUTPUTWIDTH, PARAMETER_ID.DEST_OUTPUTWIDTH_IN_PRESET, true, Units));
            AddToAllParams(OutputLength = UnitReadonlySetting.CreateNew(PARAMETER_ID.DEST_OUTPUTLENGTH, PARAMETER_ID.DEST_OUTPUTLENGTH_IN_PRESET, true, Units));
            AddToAllParams(OutputXOffset = UnitReadonlySetting.CreateNew(PARAMETER_ID.DEST_OUTPUTXOFFSET, PARAMETER_ID.DEST_OUTPUTXOFFSET_IN_PRESET, true, Units));
            AddToAllParams(OutputYOffset = UnitReadonlySetting.CreateNew(PARAMETER_ID.DEST_OUTPUTYOFFSET, PARAMETER_ID.DEST_OUTPUTYOFFSET_IN_PRESET, true, Units));
            AddToAllParams(OutputSizeMethod = EnumReadonlySetting<SizeMethodType>.CreateNew(PARAMETER_ID.DEST_OUTPUTSIZEMETHOD, PARAMETER_ID.DEST_OUTPUTSIZEMETHOD_IN_PRESET, true));
            AddToAllParams(FileNameWithoutExtension = SimpleSetting<string>.CreateNew(PARAMETER_ID.DEST_FILENAME, PARAMETER_ID.DEST_FILENAME_IN_PRESET, true));
            AddToAllParams(FilePath = SimpleSetting<string>.CreateNew(PARAMETER_ID.DEST_FILEFOLDER, PARAMETER_ID.DEST_FILEFOLDER_IN_PRESET, true));
            AddToAllParams(FileFormat = EnumSetting<FormatType>.CreateNew(PARAMETER_ID.DEST_FILEFORMATTYPE_2016, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(ToAddress = SimpleSetting<string>.CreateNew(PARAMETER_ID.DEST_TOADDRESS, PARAMETER_ID.DEST_TOADDRESS_IN_PRESET, true));
            AddToAllParams(RecipientName = SimpleSetting<string>.CreateNew(PARAMETER_ID.DEST_RECIPIENT_NAME, PARAMETER_ID.DEST_RECIPIENT_NAME_IN_PRESET, true));
            AddToAllParams(Subject = SimpleSetting<string>.CreateNew(PARAMETER_ID.DEST_SUBJECT, PARAMETER_ID.DEST_SUBJECT_IN_PRESET, true));
            AddToAllParams(Message = SimpleSetting<string>.CreateNew(PARAMETER_ID.DEST_MESSAGE, PARAMETER_ID.DEST_MESSAGE_IN_PRESET, true));

            // All format-specific options share DEST_FILEFORMATTYPE_IN_PRESET as their in-preset
            // id, the same one used for FileFormat.
            AddToAllParams(BmpCompression = EnumSetting<BmpCompressionType>.CreateNew(PARAMETER_ID.DEST_FILE_BMP_COMPRESSION, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(BmpDirection = EnumSetting<BmpDirectionType>.CreateNew(PARAMETER_ID.DEST_FILE_BMP_DIRECTION, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));

            AddToAllParams(CalsOrientation = EnumSetting<CalsOrientationType>.CreateNew(PARAMETER_ID.DEST_FILE_CALS_ORIENTATION, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(CalsSubType = EnumSetting<CalsSubTypeType>.CreateNew(PARAMETER_ID.DEST_FILE_CALS_SUBTYPE, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));

            AddToAllParams(JpegQuality = RangeSetting<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG_QUALITY, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));

            AddToAllParams(Jpeg2000ProgressiveScanLayers = RangeSetting<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG2000_PROGRESSIVESCANLAYERS, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(Jpeg2000CompressionMode = EnumSetting<Jpeg2000CompressionModeType>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG2000_COMPRESSIONMODE, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(Jpeg2000Ratio = RangeSetting<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG2000_RATIO, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(Jpeg2000FileSize = RangeSetting<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG2000_FILESIZE, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));

            AddToAllParams(PdfArchive = SimpleSetting<bool>.CreateNew(PARAMETER_ID.DEST_FILE_PDF_ARCHIVE, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(PdfLossless = SimpleSetting<bool>.CreateNew(PARAMETER_ID.DEST_FILE_PDF_LOSSLESS, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(PdfQuality = RangeSetting<int>.CreateNew(PARAMETER_ID.DEST_FILE_PDF_QUALITY, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));

            AddToAllParams(TiffUseBigTiff = SimpleSetting<bool>.CreateNew(PARAMETER_ID.DEST_FILE_TIFF_USEBIGTIFF, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(TiffSaveAs16Bit = SimpleSetting<bool>.CreateNew(PARAMETER_ID.DEST_FILE_TIFF_SAVEAS16BIT, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(TiffByteOrder = EnumSetting<TiffByteOrderType>.CreateNew(PARAMETER_ID.DEST_FILE_TIFF_BYTEORDER, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET,true));
            AddToAllParams(TiffCompression = EnumSetting<TiffCompressionType>.CreateNew(PARAMETER_ID.DEST_FILE_TIFF_COMPRESSION, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(TiffBwCompression = EnumSetting<TiffBwCompressionType>.CreateNew(PARAMETER_ID.DEST_FILE_TIFF_BWCOMPRESSION, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));

            AddToAllParams(DwfQuality = RangeSetting<int>.CreateNew(PARAMETER_ID.DEST_FILE_DWF_QUALITY, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(DwfSmoothing = RangeSetting<int>.CreateNew(PARAMETER_ID.DEST_FILE_DWF_SMOOTHING, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(DwfBwCompression = EnumSetting<DwfBwCompressionType>.CreateNew(PARAMETER_ID.DEST_FILE_DWF_BWCOMPRESSION ,
                                                PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));

            AddToAllParams(PngSaveAs16Bit = SimpleSetting<bool>.CreateNew(PARAMETER_ID.DEST_FILE_PNG_SAVEAS16BIT, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));
            AddToAllParams(PngCompression = RangeSetting<int>.CreateNew(PARAMETER_ID.DEST_FILE_PNG_COMPRESSION, PARAMETER_ID.DEST_FILEFORMATTYPE_IN_PRESET, true));

            AddToAllParams(IfFileExists = EnumSetting<IfFileExistsType>.CreateNew(PARAMETER_ID.DEST_IFFILEEXISTS,
                PARAMETER_ID.DEST_IFFILEEXISTS_INPRESET, true));
            AddToAllParams(FileDeviceIccFile = EnumSetting<string>.CreateNew(PARAMETER_ID.DEST_FILE_DEVICE_ICC_FILE, PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET, true));
            AddToAllParams(FileColorSpace = EnumSetting<ColorSpaceType>.CreateNew(PARAMETER_ID.DEST_FILE_COLOR_SPACE, PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET, true));
            AddToAllParams(FileIccRenderingIntent = EnumSetting<IccRenderIntentType>.CreateNew(PARAMETER_ID.DEST_FILE_ICC_RENDERING_INTENT, PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET, true));


            AddToAllParams(PrintIccFileSource = EnumSetting<string>.CreateNew(PARAMETER_ID.DEST_PRINTICCFILESOURCE, PARAMETER_ID.DEST_PRINTICCFILESOURCE_IN_PRESET, true));
            AddToAllParams(PrintICCProfileDestination = SimpleSetting<string>.CreateNew(PARAMETER_ID.DEST_PRINTICCPROFILEDESTINATION, PARAMETER_ID.DEST_PRINTICCPROFILEDESTINATION_IN_PRESET, true));
            AddToAllParams(PrintICCRenderIntent = EnumSetting<IccRenderIntentType>.CreateNew(PARAMETER_ID.DEST_PRINTICCRENDERINTENT, PARAMETER_ID.DEST_PRINTICCRENDERINTENT_IN_PRESET, true));
            AddToAllParams(PrintCLCProfile = SimpleSetting<string>.CreateNew(PARAMETER_ID.DEST_PRINTCLCPROFILE, PARAMETER_ID.DEST_PRINTCLCPROFILE_IN_PRESET, true));

            AddToAllParams(PrintColorManagementMode = EnumSetting<ColorManagementType>.CreateNew(PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE, PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE_IN_PRESET, true));

            AddToAllParams(InheritFilename = SimpleSetting<bool>.CreateNew(PARAMETER_ID.DEST_INHERIT_FILENAME ,PARAMETER_ID.DEST_INHERIT_FILENAME_IN_PRESET, true));
            AddToAllParams(ShareDestination = EnumSetting<ShareDestinationType>.CreateNew(PARAMETER_ID.DEST_SHARE_DESTINATION, PARAMETER_ID.DEST_SHARE_IN_PRESET, true));
            AddToAllParams(SharePlmTenant = SimpleSetting<string>.CreateNew(PARAMETER_ID.DEST_SHARE_PLM_TENANT, PARAMETER_ID.DEST_SHARE_IN_PRESET, true));
            AddToAllParams(SharePlmWorkspace = SimpleSetting<int>.CreateNew(PARAMETER_ID.DEST_SHARE_PLM_WORKSPACE, PARAMETER_ID.DEST_SHARE_IN_PRESET, true));
            AddToAllParams(SharePlmItem = SimpleSetting<int>.CreateNew(PARAMETER_ID.DEST_SHARE_PLM_ITEM, PARAMETER_ID.DEST_SHARE_IN_PRESET, true));

            // Contains every setting created above except ScanMode, which is loaded and saved
            // separately in LoadSettings and SaveSettings.
            ParamsWithNullArg = new ISettingPersistance[]
                                    {
                                        FileDestination,
                                        OutputScale, OutputWidth, OutputLength, OutputXOffset, OutputYOffset, OutputSizeMethod,
                                        FileNameWithoutExtension, FilePath, FileFormat,
                                        ToAddress, RecipientName, Subject, Message,
                                        BmpCompression,BmpDirection,
                                        CalsOrientation, CalsSubType, JpegQuality,
                                        Jpeg2000ProgressiveScanLayers, Jpeg2000CompressionMode, Jpeg2000Ratio, Jpeg2000FileSize,
                                        PdfArchive, PdfLossless, PdfQuality ,
                                        TiffUseBigTiff, TiffSaveAs16Bit, TiffByteOrder, TiffCompression, TiffBwCompression,
                                        DwfQuality, DwfSmoothing, DwfBwCompression,
                                        PngSaveAs16Bit, PngCompression,
                                        IfFileExists, FileDeviceIccFile, FileColorSpace,
                                        FileIccRenderingIntent,
                                        PrintIccFileSource, PrintICCProfileDestination, PrintICCRenderIntent, PrintCLCProfile,
                                        PrintColorManagementMode,
                                        InheritFilename, ShareDestination, SharePlmTenant,
                                        SharePlmWorkspace, SharePlmItem
                                    };
            // The output size settings are listed here and then handled by hand in SaveSettings
            // and LoadSettings.
            ParamsNotToSaveAndLoad = new ISettingPersistance[]
                                         {
                                             OutputScale, OutputWidth, OutputLength, OutputXOffset, OutputYOffset, OutputSizeMethod
                                         };
            // FileDeviceIccFile is loaded from presets by LoadDeviceIccFile, which replaces the
            // "<AUTO>" and "<FADGI>" tokens with scanner profiles.
            ParamsNotToAutoLoadFromPreset = new ISettingPersistance[]
                                                {
                                                    FileDeviceIccFile
                                                };
        }


        /// <summary>
        /// Rebuilds the FileFormat list for the current ScanMode, then raises DEST_SCANMODE.
        /// </summary>
        private void ChangeScanMode()
        {
            // If firing the change leads back here through ScanMode_ParamChanged, the flag returns
            // at once instead of recursing.
            if (inChangeScanmode)
                return;
            try
            {
                inChangeScanmode = true;
                UpdateFileFormatList();
                FireParamChanged(PARAMETER_ID.DEST_SCANMODE, false);
            }
            finally
            {
                // Cleared in finally, so an exception during the update cannot leave scan-mode
                // changes blocked for good.
                inChangeScanmode = false;
            }
        }

        /// <summary>
        /// Keeps FileFormat valid after the allowed list changes. Example: Jpeg is chosen in
        /// COLOR24BIT and the mode switches to BWTHRESHOLD. The new list has no Jpeg, so
        /// lastFormat[BWTHRESHOLD] is used, Tiff unless another format was picked there. Switching
        /// from COLOR24BIT to GRAYTONE instead keeps Jpeg.
        /// </summary>
        private void UpdateFileFormatList()
        {
            //We have to update the file format because its valid values depend on the scanmode
            var current = FileFormat.Value;
            // The value is read before the list is replaced so the check below can compare it with
            // the new list.
            SetFileFormatEnumeration();

            var validFormats = FileFormat.ValidEnums;
            if (validFormats.Contains(current))
                FileFormat.Value = current;
            else if (validFormats.Contains(lastFormat[ScanMode.Value]))
                FileFormat.Value = lastFormat[ScanMode.Value];
            else
                FileFormat.SetValidValue();
        }

        /// <summary>
        /// Pushes the precomputed format list for ScanMode.Value, with each entry's localized text
        /// as display, in the same order as GetValidFormats.
        /// </summary>
        private void SetFileFormatEnumeration()
        {
            // Every ScanModeType value has an entry from the constructor, so this lookup does not
            // miss.
            var list = validFormats[ScanMode.Value];
            var display = list.Select(x => x.ToLocalizedString()).ToList();
            FileFormat.SetValidEnumsUnfiltered(list, display);
        }

        //Determine the valid file formats for a given scanmode
        private List<FormatType> GetValidFormats(ScanModeType scanMode)
        {
            // A scan mode not named in the switch gets an empty list, leaving FileFormat with no
            // allowed values.
            var list = new List<FormatType>();
            switch (scanMode)
            {
                // Grayscale and 24-bit colour allow Jpeg but not Jpeg2000 or Cals.
                case ScanModeType.GRAYTONE:
                case ScanModeType.COLOR24BIT:
                    list.Add(FormatType.Bmp);
                    list.Add(FormatType.Jpeg);
                    list.Add(FormatType.Pdf);
                    list.Add(FormatType.Dwf);
                    list.Add(FormatType.Png);
                    list.Add(FormatType.Tiff);
                    break;
                // Both black-and-white modes add Jpeg2000, Cals and Jpeg2000Extended and drop
                // Jpeg.
                case ScanModeType.BWTHRESHOLD:
                case ScanModeType.BWADAPTIVE:
                    list.Add(FormatType.Bmp);
                    list.Add(FormatType.Pdf);
                    list.Add(FormatType.Jpeg2000);
                    list.Add(FormatType.Cals);
                    list.Add(FormatType.Jpeg2000Extended);
                    list.Add(FormatType.Dwf);
                    list.Add(FormatType.Png);
                    list.Add(FormatType.Tiff);
                    break;
                // Indexed colour is the same as the colour list without Jpeg.
                case ScanModeType.COLORINDEXED:
                    list.Add(FormatType.Bmp);
                    list.Add(FormatType.Pdf);
                    list.Add(FormatType.Dwf);
                    list.Add(FormatType.Png);
                    list.Add(FormatType.Tiff);
                    break;
            }
            return list;
        }

        /// <summary>
        /// Creats the event handler that defines the main settings interdependancy.  In Scan mode, for example, the file format depends on the scanmode
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            // Any ScanMode change, from the UI or a load that notifies, goes through
            // ChangeScanMode.
            ScanMode.ParamChanged += ScanMode_ParamChanged;
            FileFormat.ParamChanged += 
                    (sender, a) =>
                        {
                            // Making the chosen format the default means a later FileFormat.Reset
                            // returns to it, until SetFileDefaults sets Tiff again.
                            FileFormat.SetDefault(FileFormat.Value);
                            // Remembers the choice per scan mode for UpdateFileFormatList to
                            // restore after a mode switch.
                            lastFormat[ScanMode.Value] = FileFormat.Value;
                        };

            // The base handlers are attached after the two above.
            base.AddPropertyEventHandlers();
        }

        private void ScanMode_ParamChanged(object sender, EventArgsSetting a)
        {
            ChangeScanMode();
        }


        /// <summary>
        /// Returns false if either reset throws and true otherwise. Output file settings are reset
        /// only when resetOutputFile is true, while output size settings are always reset.
        /// </summary>
        public bool SetParametersLoadFile(bool resetOutputFile)
        {
            try
            {


                if (resetOutputFile)
                    ResetOutputFile();
                ResetParamImageAdjustment();
            }
            catch
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// SetFileDefaults runs first so each Reset below takes the fresh defaults.
        /// FileDestination's default is set elsewhere, in ResetParamDefaults. All resets use
        /// ParameterNotifyType.Never, so no change events fire here.
        /// </summary>
        private void ResetOutputFile()
        {
            SetFileDefaults();
            FileDestination.Reset(ParameterNotifyType.Never);
            InheritFilename.Reset(ParameterNotifyType.Never);
            FileNameWithoutExtension.Reset(ParameterNotifyType.Never);
            FilePath.Reset(ParameterNotifyType.Never);
            RecipientName.Reset(ParameterNotifyType.Never);
            ToAddress.Reset(ParameterNotifyType.Never);
            Subject.Reset(ParameterNotifyType.Never);
            Message.Reset(ParameterNotifyType.Never);
            FileFormat.Reset(ParameterNotifyType.Never);
            BmpCompression.Reset(ParameterNotifyType.Never);
            BmpDirection.Reset(ParameterNotifyType.Never);
            CalsOrientation.Reset(ParameterNotifyType.Never);
            CalsSubType.Reset(ParameterNotifyType.Never);
            JpegQuality.Reset(ParameterNotifyType.Never);
            Jpeg2000ProgressiveScanLayers.Reset(ParameterNotifyType.Never);
            Jpeg2000CompressionMode.Reset(ParameterNotifyType.Never);
            Jpeg2000Ratio.Reset(ParameterNotifyType.Never);
            Jpeg2000FileSize.Reset(ParameterNotifyType.Never);
            PdfArchive.Reset(ParameterNotifyType.Never);
            PdfLossless.Reset(ParameterNotifyType.Never);
            PdfQuality.Reset(ParameterNotifyType.Never);
            TiffUseBigTiff.Reset(ParameterNotifyType.Never);
            TiffSaveAs16Bit.Reset(ParameterNotifyType.Never);
            TiffByteOrder.Reset(ParameterNotifyType.Never);
            TiffCompression.Reset(ParameterNotifyType.Never);
            TiffBwCompression.Reset(ParameterNotifyType.Never);
            DwfQuality.Reset(ParameterNotifyType.Never);
            DwfSmoothing.Reset(ParameterNotifyType.Never);
            DwfBwCompression.Reset(ParameterNotifyType.Never);
            PngSaveAs16Bit.Reset(ParameterNotifyType.Never);
            PngCompression.Reset(ParameterNotifyType.Never);
            IfFileExists.Reset(ParameterNotifyType.Never);
            // Its default comes from UpdateInputIccEnums, not SetFileDefaults, so the ICC list
            // must already be built.
            FileDeviceIccFile.Reset(ParameterNotifyType.Never);
            FileColorSpace.Reset(ParameterNotifyType.Never);
            FileIccRenderingIntent.Reset(ParameterNotifyType.Never);
        }
        /// <summary>
        /// Covers method, scale, width and length only; ResetParamDefaults resets the offsets
        /// separately.
        /// </summary>
        private void ResetParamImageAdjustment()
        {
            SetOutputSizeDefaults();
            OutputSizeMethod.Reset(ParameterNotifyType.Never);
            OutputScale.Reset(ParameterNotifyType.Never);
            OutputWidth.Reset(ParameterNotifyType.Never);
            OutputLength.Reset(ParameterNotifyType.Never);
        }
        /// <summary>
        /// PrintIccFileSource has no default in SetPrintDefaults; its reset uses the default from
        /// UpdateInputIccEnums.
        /// </summary>
        private void ResetParamOutputPrinter()
        {
            SetPrintDefaults();
            PrintColorManagementMode.Reset(ParameterNotifyType.Never);
            PrintIccFileSource.Reset(ParameterNotifyType.Never);
            PrintICCProfileDestination.Reset(ParameterNotifyType.Never);
            PrintICCRenderIntent.Reset(ParameterNotifyType.Never);
            PrintCLCProfile.Reset(ParameterNotifyType.Never);
        }

        /// <summary>
        /// Resets all settings in group to default values
        /// </summary>
        private void ResetParamDefaults()
        {
            // BWADAPTIVE is the default scan mode when the device offers it, otherwise BWTHRESHOLD. When
            // ScanMode has no valid list, both the default and the reset are skipped.
            if (ScanMode.ValidEnums != null)
            {
                // Both the default choice and the reset below need a value list; with a null list,
                // ScanMode keeps its current value and default.
                if (ScanMode.ValidEnums.Contains(ScanModeType.BWADAPTIVE))
                    ScanMode.SetDefault(ScanModeType.BWADAPTIVE);
                else
                    ScanMode.SetDefault(ScanModeType.BWTHRESHOLD);
            }

            // Set before ResetOutputFile, which resets FileDestination but does not set its
            // default.
            FileDestination.SetDefault(FileDestinationType.FOLDER);
            if (ScanMode.ValidEnums != null)
                ScanMode.Reset(ParameterNotifyType.Never);
            ResetOutputFile();
            ResetParamImageAdjustment();
            OutputXOffset.Reset(ParameterNotifyType.Never);
            OutputYOffset.Reset(ParameterNotifyType.Never);
            // Printer and share settings are reset only on a full reset, not through
            // SetParametersLoadFile.
            ResetParamOutputPrinter();
            ResetParamShare();
        }

        /// <summary>
        /// Sets and applies the share defaults: Dropbox, an empty tenant, and -1 for workspace and
        /// item.
        /// </summary>
        private void ResetParamShare()
        {
            ShareDestination.SetDefault(ShareDestinationType.Dropbox);
            SharePlmTenant.SetDefault("");
            SharePlmWorkspace.SetDefault(-1);
            SharePlmItem.SetDefault(-1);
            ShareDestination.Reset(ParameterNotifyType.Never);
            SharePlmTenant.Reset(ParameterNotifyType.Never);
            SharePlmWorkspace.Reset(ParameterNotifyType.Never);
            SharePlmItem.Reset(ParameterNotifyType.Never);
        }

        //Define our default Output File Defaults
        private void SetFileDefaults()
        {
             
            InheritFilename.SetDefault(true);
            // The file name and folder defaults contain angle-bracket tokens that are stored as
            // given; nothing in this class expands them.
            FileNameWithoutExtension.SetDefault("scan <001>");
            // The embedded edition gets a fixed drive root; other editions get the folder token.
            FilePath.SetDefault((SystemOptions.IsEmbeddedEdition) ? @"E:\" : "<MYPICTURES>");
            RecipientName.SetDefault("");
            ToAddress.SetDefault("");
            Subject.SetDefault(Resource.SettingsDestination_EmailSubjectDefault);
            // The default message is two resource lines separated by a blank line, built from two
            // Environment.NewLine values.
            Message.SetDefault($"{Resource.SettingsDestination_EmailMessageDefault_Line1}{Environment.NewLine}{Environment.NewLine}{Resource.SettingsDestination_EmailMessageDefault_Line2}");
            // Tiff is allowed in every non-empty list from GetValidFormats, so this default
            // survives any scan-mode filter.
            FileFormat.SetDefault(FormatType.Tiff);
            IfFileExists.SetDefault(IfFileExistsType.ASK);
            FileColorSpace.SetDefault(ColorSpaceType.sRGB);
            FileIccRenderingIntent.SetDefault(IccRenderIntentType.RELATIVE_COLORIMETRIC);


            BmpCompression.SetDefault(BmpCompressionType.Uncompressed);
            BmpDirection.SetDefault(BmpDirectionType.BottomUp);

            CalsOrientation.SetDefault(CalsOrientationType.Deg0);
            CalsSubType.SetDefault(CalsSubTypeType.Type1);

            // Each numeric default here lies within the bounds SetRanges gives that setting. For
            // example, JPEG quality 75 and PNG compression 6 fall within 0 to 100 and 0 to 9.
            JpegQuality.SetDefault(75);

            Jpeg2000ProgressiveScanLayers.SetDefault(0);
            Jpeg2000CompressionMode.SetDefault(Jpeg2000CompressionModeType.FixedRatio);
            Jpeg2000Ratio.SetDefault(10);
            Jpeg2000FileSize.SetDefault(1);

            PdfArchive.SetDefault(false);
            PdfLossless.SetDefault(false);
            PdfQuality.SetDefault(75);

            TiffUseBigTiff.SetDefault(false);
            TiffSaveAs16Bit.SetDefault(false);
            TiffByteOrder.SetDefault(TiffByteOrderType.Intel);
            TiffCompression.SetDefault(TiffCompressionType.LZW);
            TiffBwCompression.SetDefault(TiffBwCompressionType.Group4);

            DwfQuality.SetDefault(50);
            DwfSmoothing.SetDefault(0);
            DwfBwCompression.SetDefault(DwfBwCompressionType.Group4);

            PngSaveAs16Bit.SetDefault(false);
            PngCompression.SetDefault(6);
        }

        //Define our default PrintSettings
        private void SetPrintDefaults()
        {
            PrintColorManagementMode.SetDefault(ColorManagementType.OFF);
            PrintICCProfileDestination.SetDefault("");
            PrintICCRenderIntent.SetDefault(IccRenderIntentType.PERCEPTUAL);
            PrintCLCProfile.SetDefault("");
        }

        //Define our default Output Size Defaults
        private void SetOutputSizeDefaults()
        {
            // A scale of 100.0 lies inside OutputScale's range of 1 to 10000.
            OutputScale.SetDefault(100.0);
            // Scan destinations size from the scanner's maximum width; file destinations take
            // width and length from the file reader.
            if (setup.IsScanDestination)
            {
                OutputWidth.SetDefault(setup.Scanner.MaxWidth);
                OutputLength.SetDefault(setup.Scanner.MaxWidth);
            }
            else
            {
                OutputWidth.SetDefault(setup.FileReader.Width);
                OutputLength.SetDefault(setup.FileReader.Length);
            }
            // Offsets start at zero in both modes.
            OutputXOffset.SetDefault(0.0);
            OutputYOffset.SetDefault(0.0);
            OutputSizeMethod.SetDefault(SizeMethodType.AUTOSIZE);
        }


        //Define all valid enums that are independant of the scanmode
        private void SetValidEnums()
        {
            // Called before Reset in the constructor, so every value list exists before defaults
            // are applied. FileFormat is filtered by the current ScanMode, and the ICC lists are
            // built from installed profiles.
            ScanMode.SetValidEnumsUnfiltered();
            FileDestination.SetValidEnumsUnfiltered();
            IfFileExists.SetValidEnumsUnfiltered();
            OutputSizeMethod.SetValidEnumsUnfiltered();
            PrintColorManagementMode.SetValidEnumsUnfiltered();
            PrintICCRenderIntent.SetValidEnumsUnfiltered();
            SetFileFormatEnumeration();
            BmpCompression.SetValidEnumsUnfiltered();
            BmpDirection.SetValidEnumsUnfiltered();
            CalsOrientation.SetValidEnumsUnfiltered();
            CalsSubType.SetValidEnumsUnfiltered();
            Jpeg2000CompressionMode.SetValidEnumsUnfiltered();
            TiffByteOrder.SetValidEnumsUnfiltered();
            TiffCompression.SetValidEnumsUnfiltered();
            TiffBwCompression.SetValidEnumsUnfiltered();
            DwfBwCompression.SetValidEnumsUnfiltered();

            UpdateColorSpaceEnums();
            // This also sets the ICC defaults that ResetOutputFile and ResetParamOutputPrinter
            // apply.
            UpdateInputIccEnums();
            FileIccRenderingIntent.SetValidEnumsUnfiltered();
            ShareDestination.SetValidEnumsUnfiltered();
        }


        //*******************************************************************************
        //Main Public functions
        //*******************************************************************************

        /// <summary>
        /// //Define our group parameters to their defaults, and set up any interdependancies AFTER loading the settings file
        /// </summary>
        public override void Reset()
        {
            SetRanges();
            ResetParamDefaults();
            UpdateFileFormatList();
        }

        //Set range for parameters 
        private void SetRanges()
        {
            // The upper bound of 10000 is the OutputScale.Max that LoadSettings multiplies when it
            // limits loaded widths and lengths.
            OutputScale.SetRange(1, 10000.0, 0.001);
            JpegQuality.SetRange(0, 100, 1);
            Jpeg2000ProgressiveScanLayers.SetRange(0, 100, 1);
            Jpeg2000Ratio.SetRange(0, 100, 1);
            Jpeg2000FileSize.SetRange(1, 100, 1);
            PdfQuality.SetRange(0, 100, 1);
            DwfQuality.SetRange(0, 100, 1);
            DwfSmoothing.SetRange(0, 100, 1);
            // PNG compression is limited to 0 to 9, unlike the other 0 to 100 ranges.
            PngCompression.SetRange(0, 9, 1);
        }


        /// <summary>
        /// Returns null for an unset value or one equal to its default, using string value
        /// equality. Only a value the user moved away from the default is treated as a choice worth
        /// keeping.
        /// </summary>
        private static string GetCurrentValueIfNotDefault(SimpleSetting<string> param)
        {
            if (param.Value == null)
                return null;
            if (param.Value == param.Default)
                return null;
            return param.Value;
        }

        /// <summary>
        /// Rebuilds the ICC lists and keeps each setting's explicit choice if it is still
        /// installed. Otherwise, or when selectDefault is true, the setting resets to the new
        /// default. A value that matched the old default counts as no choice, so it follows the new
        /// default.
        /// </summary>
        public void UpdateInputIcc(bool selectDefault)
        {
            // Captured before UpdateInputIccEnums, which replaces both the lists and the defaults
            // used in the comparison.
            var printfilesource = GetCurrentValueIfNotDefault(PrintIccFileSource);
            var defaultdevicesource = GetCurrentValueIfNotDefault(FileDeviceIccFile);

            UpdateInputIccEnums();

            if (selectDefault || printfilesource == null || !PrintIccFileSource.ValidEnums.Contains(printfilesource))
            {
                PrintIccFileSource.Reset(ParameterNotifyType.Never);
            }
            if (selectDefault || defaultdevicesource == null || !FileDeviceIccFile.ValidEnums.Contains(defaultdevicesource))
            {
                FileDeviceIccFile.Reset(ParameterNotifyType.Never);
            }
            // The resets above are silent, so these forced notifications report the new state even
            // when a value did not change.
            PrintIccFileSource.ForceNotifyValueChanged();
            FileDeviceIccFile.ForceNotifyValueChanged();
            ScanMode.ForceNotifyValueChanged();
        }


        /// <summary>
        /// Puts the default profile first in both parallel lists. Index 0 of defaultIcc is the
        /// stored value and index 1 its display text. An existing copy is removed first so the
        /// entry appears only once, and with addDefaultWrapper the display text is formatted
        /// through DefaultPropertyWrapperText.
        /// </summary>
        private static void AddIccDefault(List<string> icc, List<string> iccLocalized, string[] defaultIcc, bool addDefaultWrapper)
        {
            //remove original
            if (icc.Contains(defaultIcc[0]))
            {
                icc.Remove(defaultIcc[0]);
                iccLocalized.Remove(defaultIcc[1]);
            }
            icc.Insert(0, defaultIcc[0]);
            if (addDefaultWrapper)
                iccLocalized.Insert(0, string.Format(Resource.DefaultPropertyWrapperText, defaultIcc[1]));
            else
                iccLocalized.Insert(0, defaultIcc[1]);
        }

        //Update the valid input ICC profiles and select the default profile
        private void UpdateInputIccEnums()
        {
            // The installed profile list comes from the engine's property interface.
            // value2localized maps each value to its display text for the lookups below.
            var icclist = GalretiaColorManagementInputIcc.GetInstalledInputIccProfiles(setup.Engine.PropertyInterface);

            icclist.SortLocalized();
            var value2localized = icclist.ToDictionary();

            var icc = new List<string>(icclist.Hardcoded);
            // Fallback default: an empty value shown as NoProfileSelected, used when no better
            // profile is found.
            string[] selectedSource = { "", GalretiaColorManagementInputIcc.NoProfileSelected };
            if (setup.IsScanDestination)
            {
                // The scanner's device RGB profile becomes the default only when it is installed,
                // that is, present in value2localized.
                if (setup.Scanner.IccProfileDeviceRGB != null)
                {
                    if (value2localized.ContainsKey(setup.Scanner.IccProfileDeviceRGB))
                    {
                        selectedSource = new[] { setup.Scanner.IccProfileDeviceRGB, value2localized[setup.Scanner.IccProfileDeviceRGB] };
                    }
                }

                var iccKeep = setup.Scanner.IccProfileRoot;
                // Keeps profiles that start with the scanner's IccProfileRoot, and any profile not
                // starting with "CB".
                icc = icclist.Hardcoded.Where(x => (x.StartsWith(iccKeep) || !x.StartsWith("CB"))).ToList();

            }
            else if (File.Exists(GalretiaColorManagementInputIcc.CurrentEmbeddedIcc))
            {
                // For file destinations with an embedded profile on disk, the engine's description
                // becomes the display text. Wait blocks the calling thread until the task
                // finishes.
                var desctask = setup.Engine.GetIccDescription(GalretiaColorManagementInputIcc.CurrentEmbeddedIcc);
                desctask.Wait();
                var desc = desctask.Result;
                selectedSource = new[] { GalretiaColorManagementInputIcc.CurrentEmbeddedIcc, desc };
            }
            // Display text is built in the same order as icc so the two lists stay index-aligned
            // for SetValidEnumsUnfiltered.
            var localized = icc.Select(x => value2localized[x]).ToList();
            AddIccDefault(icc, localized, selectedSource, !setup.IsScanDestination);


            // With an embedded profile the default is that file, so an extra empty entry shown as
            // NoProfileSelected goes in front to allow choosing no profile. Without one the
            // default is already the empty entry, so it is not added twice.
            if (!setup.IsScanDestination)
            {
                if (File.Exists(GalretiaColorManagementInputIcc.CurrentEmbeddedIcc))
                {
                    icc.Insert(0, "");
                    localized.Insert(0, GalretiaColorManagementInputIcc.NoProfileSelected);
                }
            }

            // Both settings get the same lists and the same default, so they always offer
            // identical choices.
            PrintIccFileSource.SetValidEnumsUnfiltered(icc, localized);
            FileDeviceIccFile.SetValidEnumsUnfiltered(icc, localized);

            PrintIccFileSource.SetDefault(selectedSource[0]);
            FileDeviceIccFile.SetDefault(selectedSource[0]);
        }


        private void UpdateColorSpaceEnums()
        {
            // Every ColorSpaceType value is allowed, shown with its localized text.
            var enums = Enum.GetValues(typeof(ColorSpaceType)).Cast<ColorSpaceType>().ToList();
            var localized = enums.Select(x => x.ToLocalizedString()).ToList();
            FileColorSpace.SetValidEnumsUnfiltered(enums, localized);
        }


        /// <summary>
        /// Returns true whether or not the profile has the preset section. When it does, the
        /// regular settings go to historyActions first, then the device ICC file, which automatic
        /// preset loading skips.
        /// </summary>
        public bool LoadPresetToHistory(IReadOnlyProfile profile, string presetsection, List<HistoryAction> historyActions)
        {
            {
                var sSections = profile.GetSectionNames();
                if (!sSections.Contains(presetsection))
                    return true;

                LoadSettingsToHistory(profile, presetsection, historyActions);

                LoadDeviceIccFile (profile,presetsection,historyActions);
                return true;
            }

        }

        /// <summary>
        /// Reads the key from the fixed section in the constant, with "" when it is missing. The
        /// exact, case-sensitive tokens "&lt;AUTO&gt;" and "&lt;FADGI&gt;" become the scanner's
        /// device RGB or FADGI profile; other values pass through unchanged.
        /// </summary>
        private void LoadDeviceIccFile(IReadOnlyProfile profile, string presetsection, List<HistoryAction> historyActions)
        {
            const string section = "Destination settings";
            const string key = "DEST_FILE_DEVICE_ICC_FILE";
            var value = profile.GetValue(section, key, "");
            if (value.Equals("<AUTO>", StringComparison.Ordinal))
            {
                value = setup.Scanner.IccProfileDeviceRGB;
            }
            else if (value.Equals("<FADGI>", StringComparison.Ordinal))
            {
                value = setup.Scanner.IccProfileFadgi;
            }
            FileDeviceIccFile.LoadSettingToHistory(value, historyActions);
        }

        /// <summary>
        /// Returns false only when CheckPresetValid fails. Each group flag is only ever set to
        /// true, so flags already set by the caller stay set. Each else-if chain stops at the first
        /// setting whose LoadSetting result is non-null.
        /// </summary>
        public bool CheckPresetGroups(IReadOnlyProfile profile, string presetsection, ref PresetGroups presetGroupes)
        {
            {

                if (!CheckPresetValid(profile, presetsection))
                    return false;

                if (FileDestination.LoadSetting(profile, presetsection) != null)
                    presetGroupes.FileDestination = true;

                // FileName is set by FileFormat, any format option or the file name. FilePath and
                // the e-mail fields are not probed.
                if (FileFormat.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (BmpCompression.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (BmpDirection.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (CalsOrientation.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (CalsSubType.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (JpegQuality.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (Jpeg2000ProgressiveScanLayers.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (Jpeg2000CompressionMode.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (Jpeg2000Ratio.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (Jpeg2000FileSize.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (PdfArchive.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (PdfLossless.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (PdfQuality.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (TiffUseBigTiff.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (TiffSaveAs16Bit.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (TiffByteOrder.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (TiffCompression.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (TiffBwCompression.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (DwfQuality.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (DwfSmoothing.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (DwfBwCompression.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (PngSaveAs16Bit.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (PngCompression.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                else if (FileNameWithoutExtension.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.FileName = true;
                }
                // The Options probes are skipped when the caller already set that flag.
                if (!presetGroupes.Options)
                {
                    if (IfFileExists.LoadSetting(profile, presetsection) != null)
                        presetGroupes.Options = true;
                    else if (FileDeviceIccFile.LoadSetting(profile, presetsection) != null)
                        presetGroupes.Options = true;
                    else if (FileColorSpace.LoadSetting(profile, presetsection) != null)
                        presetGroupes.Options = true;
                    else if (FileIccRenderingIntent.LoadSetting(profile, presetsection) != null)
                        presetGroupes.Options = true;
                }

                // Any of the six output size settings marks the Resize group.
                if (OutputSizeMethod.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.Resize = presetGroupes.Resize = true;
                }
                else if (OutputScale.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.Resize = presetGroupes.Resize = true;
                }
                else if (OutputWidth.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.Resize = presetGroupes.Resize = true;
                }
                else if (OutputLength.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.Resize = presetGroupes.Resize = true;
                }
                else if (OutputXOffset.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.Resize = presetGroupes.Resize = true;
                }
                else if (OutputYOffset.LoadSetting(profile, presetsection) != null)
                {
                    presetGroupes.Resize = presetGroupes.Resize = true;
                }

                // Any of the five print colour settings marks ColorManagement.
                if (PrintIccFileSource.LoadSetting(profile, presetsection) != null)
                    presetGroupes.ColorManagement = true;
                else if (PrintICCProfileDestination.LoadSetting(profile, presetsection) != null)
                    presetGroupes.ColorManagement = true;
                else if (PrintICCRenderIntent.LoadSetting(profile, presetsection) != null)
                    presetGroupes.ColorManagement = true;
                else if (PrintCLCProfile.LoadSetting(profile, presetsection) != null)
                    presetGroupes.ColorManagement = true;
                else if (PrintColorManagementMode.LoadSetting(profile, presetsection) != null)
                    presetGroupes.ColorManagement = true;


                return true;
            }

        }


        
        /// <summary>
        /// ScanMode is loaded and the FileFormat list rebuilt before base.LoadSettings, so the
        /// allowed formats already match the loaded mode when the group's settings are read.
        /// </summary>
        public override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
        {
            _settingsFileName = profile.Name;
            if (setup.IsScanDestination)
                ScanMode.LoadSetting(profile, SectionSettings, bNotify);
            UpdateFileFormatList();


            base.LoadSettings(profile, bNotify);

            if (setup.IsScanDestination)
            {
                // Output size settings are loaded only for scan destinations, because they are in
                // ParamsNotToSaveAndLoad.
                OutputSizeMethod.LoadSetting(profile, SectionSettings, bNotify);
                OutputLength.LoadSetting(profile, SectionSettings, bNotify);
                OutputWidth.LoadSetting(profile, SectionSettings, bNotify);
                OutputXOffset.LoadSetting(profile, SectionSettings, bNotify);
                OutputYOffset.LoadSetting(profile, SectionSettings, bNotify);
                OutputScale.LoadSetting(profile, SectionSettings, bNotify);


                const double maxAbsScale  = 10000.0;
            
                // The limit is OutputScale.Max, 10000 after SetRanges, times 10000 pixels
                // converted to the current Units. A larger width is replaced by the scanner's
                // maximum width.
                if (OutputWidth.Value > OutputScale.Max * Units.ConvertToCurrent(maxAbsScale,unitType.pixels))
                {
                    // History is switched off only for this internal write and then restored to
                    // its previous state, so the correction adds no history entry.
                    var historychanged = OutputWidth.UseHistory;
                    OutputWidth.UseHistory = false;
                    OutputWidth.ValueInternal = setup.Scanner.MaxWidth;
                    OutputWidth.UseHistory = historychanged;
                }

                if (OutputLength.Value > OutputScale.Max * Units.ConvertToCurrent(maxAbsScale, unitType.pixels))
                {
                    var historychanged = OutputLength.UseHistory;
                    OutputLength.UseHistory = false;
                    // An over-limit length falls back to the width, which the check above may
                    // already have corrected.
                    OutputLength.ValueInternal = OutputWidth.Value;
                    OutputLength.UseHistory = historychanged;
                }
            }
            else
            {
                // For file destinations that inherit the name, the loaded folder and name are
                // silently replaced by their defaults.
                if (InheritFilename.Value)
                {
                    FilePath.Reset(ParameterNotifyType.Never);
                    FileNameWithoutExtension.Reset(ParameterNotifyType.Never);
                }
            }
        }

        /// <summary>
        ///     Overrides the SaveSettings
        /// </summary>
        /// <param name="profile">Our preferences file</param>
        public override void SaveSettings(IProfile profile)
        {
            // ScanMode is written only for scan destinations, matching LoadSettings.
            if (setup.IsScanDestination)
            {
                ScanMode.SaveSetting(profile, SectionSettings);
            }
            base.SaveSettings(profile);
            // Output size settings are written in both modes even though LoadSettings reads them
            // back only for scan destinations.
            OutputSizeMethod.SaveSetting(profile, SectionSettings);
            OutputScale.SaveSetting(profile, SectionSettings);
            OutputLength.SaveSetting(profile, SectionSettings);
            OutputWidth.SaveSetting(profile, SectionSettings);
            OutputXOffset.SaveSetting(profile, SectionSettings);
            OutputYOffset.SaveSetting(profile, SectionSettings);
        }


        /// <summary>
        /// Starts empty and never holds null, because the setter throws on null.
        /// </summary>
        private List<string> saveFilenames = new List<string>();
        public List<string> SaveFileNames
        {
            get { return saveFilenames; }
            set
            {
                if (value == null) throw new Exception("Never set value to null.");
                saveFilenames = value;
            }
        }


        /// <summary>
        /// Replaces the extension with "_raw.tif" in the same folder. Example: "C:\out\scan.png"
        /// gives "C:\out\scan_raw.tif", and a bare "scan.png" gives "scan_raw.tif".
        /// </summary>
        public static string Determine16BitRawFileDuplicateFilename(string filename) 
        {
            return Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + "_raw.tif");
        }

        public DestinationType Destination { get; set; }


        /// <summary>
        /// Only Tiff and Png can be written at 16 bits, each by its own flag. Every other format
        /// returns false whatever the flags hold.
        /// </summary>
        public bool Use16BitToFile()
        {
            switch (FileFormat.Value)
            {
                case FormatType.Tiff: return TiffSaveAs16Bit.Value;
                case FormatType.Png: return PngSaveAs16Bit.Value;
                default: return false;
            }
        }
    }
}
