/*
 * Holds every output-destination setting for a scan or file-conversion job. This covers file
 * format and per-format options, e-mail fields, printer options, ICC profiles, share targets,
 * thumbnails and output size, each as a setting object registered with the base class through
 * AddToAllParams. The constructor creates the settings, wires change handlers, fills valid-value
 * lists from the file writer, printer and scanner property interfaces, resets everything to
 * defaults and picks a usable printer. After that, change handlers keep the printer-dependent
 * lists and the file format list in step with the chosen printer and scan mode. A flag fixed at
 * construction selects scan or file mode, which changes units, persistence, output-size defaults
 * and ICC defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AMS.Profile;
using TELSALIA.Logic.OS;
using IxnoRel.Features.ColorManagement;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.Settings.Properties;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.PropertyInterface;

namespace IxnoRel.Settings.Group
{
	/// <summary>
	/// One instance serves either a scan destination or a file destination, chosen by the last
	/// constructor argument and never changed afterwards.
	/// </summary>
	public class SettingsDestination : SettingsWithModeBase
	{
		/// <summary>
		/// Supplies the writable file formats, the last format used per scan mode and the
		/// color-depth property that SetDestinationScanMode writes.
		/// </summary>
		private readonly FileWriterPropertyInterface outputFileSpecs;
		/// <summary>
		/// Printer capabilities and presets; most print handlers push values into it and rebuild
		/// lists from it.
		/// </summary>
		private readonly PrinterPropertyInterface printerSpecs;
		private readonly BasePropertyInterface propertyInterface;
		/// <summary>
		/// Read for the scanner's maximum width, its ICC profiles and its software option.
		/// </summary>
		private readonly ScannerPropertyInterface scannerSpecs;

		/// <summary>
		/// File-mode source image; SetOutputSizeDefaults takes the output width and length from it
		/// when it is set.
		/// </summary>
		private FileReaderPropertyInterface _inputFileSpecs;
		/// <summary>
		/// Overwritten by the constructor before any other use, so the initializer has no effect on
		/// a constructed instance.
		/// </summary>
		private bool _bIsScanDestination = true;

		/// <summary>
		/// Re-entrancy guard for ChangeScanMode, because firing the scan-mode change can lead back
		/// into it.
		/// </summary>
		private bool inChangeScanmode;
		/// <summary>
		/// Stays null until the first ResetParamOutputPrinter, so PrinterName changes made during
		/// construction do not load a printer preset; afterwards it holds the name whose preset was
		/// last loaded.
		/// </summary>
		private string oldPrinterName;

		/// <summary>
		/// Set to the profile name on each LoadSettings call.
		/// </summary>
		private string _settingsFileName;

		public SettingEnum<DestinationType> Destination;

		#region Parameter
		public SettingEnum<FileDestinationType> FileDestination;
		/// <summary>
		/// The output geometry settings use readonly setting types and are measured in the Units
		/// chosen by destination mode.
		/// </summary>
		public SettingUnitReadonly OutputWidth;
		public SettingRangeReadonly<double> OutputScale;
		public SettingUnitReadonly OutputLength;
		public SettingUnitReadonly OutputXOffset;
		public SettingUnitReadonly OutputYOffset;
		public SettingEnumReadonly<SizeMethodType> OutputSizeMethod;
		public SettingSimple<string> FileNameWithoutExtension;
		public SettingSimple<string> FilePath;
		public SettingEnum<string> FileFormat;
		public SettingEnum<IfFileExistsType> IfFileExists;
		public SettingEnum<string> FileIccFile;
		public SettingEnum<string> FileDeviceIccFile;
		public SettingEnum<string> FileRawIccFile;
		public SettingEnum<ColorSpaceType> FileColorSpace;
		public SettingSimple<bool> InheritFilename;
		public SettingSimple<bool> Create16BitFileDuplicate;

		public SettingEnum<BmpCompressionType> BmpCompression;
		public SettingEnum<BmpDirectionType> BmpDirection;
		public SettingEnum<CalsOrientationType> CalsOrientation;
		public SettingEnum<CalsSubTypeType> CalsSubType;
		public SettingRange<int> JpegQuality;
		public SettingRange<int> JpegSmoothing;
		public SettingRange<int> Jpeg2000ProgressiveScanLayers;
		public SettingEnum<Jpeg2000CompressionModeType> Jpeg2000CompressionMode;
		public SettingRange<int> Jpeg2000Ratio;
		public SettingRange<int> Jpeg2000FileSize;
		public SettingSimple<bool> PdfArchive;
		public SettingRange<int> PdfQuality;
		public SettingRange<int> PdfSmoothing;
		public SettingEnum<TiffByteOrderType> TiffByteOrder;
		public SettingEnum<TiffCompressionType> TiffCompression;
		public SettingEnum<TiffBwCompressionType> TiffBwCompression;
		public SettingRange<int> DwfQuality;
		public SettingRange<int> DwfSmoothing;
		public SettingEnum<DwfBwCompressionType> DwfBwCompression;
		public SettingRange<int> PngCompression;
		public SettingSimple<string> RecipientName;
		public SettingSimple<string> ToAddress;
		public SettingSimple<string> Subject;
		public SettingSimple<string> Message;
		public SettingSimple<string> PrinterName;
		public SettingRange<int> NumPrintCopies;
		public SettingEnum<ColorManagementType> PrintColorManagementMode;
		public SettingEnum<string> PrintIccFileSource;
		public SettingSimple<bool> CompensateForMargins;

		public SettingSimple<bool> IsUsbPrinter;
		public SettingSimple<string> IpAddress;

		/// <summary>
		/// A plain string that is not registered through AddToAllParams, so the generic load and
		/// save in this class do not include it.
		/// </summary>
		public string PrinterJobName;

		public SettingEnum<ShareDestinationType> ShareDestination;
		public SettingSimple<string> SharePlmTenant;
		public SettingSimple<int> SharePlmWorkspace;
		public SettingSimple<int> SharePlmItem;

		public SettingSimple<string> ThumbnailFilename;
		public SettingSimple<bool> ThumbnailFileActivated;
		public SettingSimple<int> ThumbnailWidth;

		public SettingSimple<string> PrintICCProfileDestination;
		public SettingEnum<IccRenderIntentType> PrintICCRenderIntent;
		public SettingSimple<string> PrintCLCProfile;
		public SettingEnum<string> PrintMediaName;
		public SettingEnum<string> PrintQuality;
		public SettingEnum<string> PrintPaperSource;
		public SettingEnum<string> PrintMediaDestination;
		public SettingEnum<string> PrintFoldingStyle;

		#endregion
		/// <summary>
		/// Constructor for SettingsDestination
		/// </summary>
		/// <param name="outputFileSpecs"></param>
		/// <param name="printerSpecs"></param>
		/// <param name="scannerSpecs"></param>
		/// <param name="scannerParams">SettingScanner</param>
		/// <param name="propertyInterface">BasePropertyInterface</param>
		/// <param name="destination"></param>
		/// <param name="bIsScanDestination">If false, it is a File Destination, otherwise a Scan Destination</param>

		public SettingsDestination(FileWriterPropertyInterface outputFileSpecs,
			PrinterPropertyInterface printerSpecs, ScannerPropertyInterface scannerSpecs, SettingsScanner scannerParams,
			BasePropertyInterface propertyInterface, string destination, bool bIsScanDestination)
			: base(destination)
		{
			// The mode flag is stored first because CreateProperties, the Units property and the
			// default setters all branch on it.
			_bIsScanDestination = bIsScanDestination;

			this.outputFileSpecs = outputFileSpecs;
			this.printerSpecs = printerSpecs;
			this.propertyInterface = propertyInterface;
			this.scannerSpecs = scannerSpecs;

			UseHistory = true;

			// The settings must exist before AddPropertyEventHandlers subscribes to them and
			// before any Update or Reset touches them.
			CreateProperties();

			AddPropertyEventHandlers();

			// Fills the printer-dependent lists for the current printer without loading its
			// preset, so Reset can test those lists against null.
			UpdatePrinter(false);

			// Valid lists are set before Reset so that ResetParamDefaults sees a ScanMode list and
			// can choose SMART or GREYSCALE_8BIT.
			SetValidEnums();
			Reset();

			// Chooses a printer that exists in the printer presets after defaults are in place.
			FilterPrinters();

			// Any change to a scanner parameter re-runs printer filtering, because the printer's
			// software option is copied from the scanner.
			scannerParams.Scanner.ParamChanged +=
				delegate(object _, SettingEventArgs __) { FilterPrinters(); };
			// Pushes the final scan mode to the file writer and notifies listeners once
			// construction is done.
			ChangeScanMode();
		}

		/// <summary>
		/// Assigning a new input file resets all settings so the output size defaults follow that
		/// file's width and length; only this class can read it back.
		/// </summary>
		public FileReaderPropertyInterface InputFileSpecs
		{
			private get { return _inputFileSpecs; }
			set
			{
				_inputFileSpecs = value;
				Reset();
			}
		}

		/// <summary>
		/// File mode measures output geometry in file units and scan mode in scan-edit units;
		/// CreateProperties reads this while creating the four geometry settings.
		/// </summary>
		private GalretiaUnits Units
		{
			get
			{
				if (!_bIsScanDestination)
					return GalretiaUnits.File;

				return GalretiaUnits.ScanEdit;
			}
		}

		/// <summary>
		/// Each setting gets its own parameter ID, a second ID that groups it within presets, and a
		/// boolean flag. All per-format options share DEST_FILEFORMAT_IN_PRESET, and so does
		/// ScanMode. Thumbnail, margin, USB and IP settings pass false for the flag.
		/// </summary>
		private void CreateProperties()
		{
			//Add all params
			AddToAllParams(ScanMode = SettingEnum<ScanModeType>.CreateNew(PARAMETER_ID.DEST_SCANMODE,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(Destination = SettingEnum<DestinationType>.CreateNew(PARAMETER_ID.DEST_DESTINATION,
				PARAMETER_ID.DEST_DESTINATION_IN_PRESET, true));
			AddToAllParams(FileDestination =
				SettingEnum<FileDestinationType>.CreateNew(PARAMETER_ID.DEST_FILEDESTINATION,
					PARAMETER_ID.DEST_FILEDESTINATION_IN_PRESET, true));
			AddToAllParams(OutputScale = SettingRangeReadonly<double>.CreateNew(PARAMETER_ID.DEST_OUTPUTSCALE,
				PARAMETER_ID.DEST_OUTPUTSCALE_IN_PRESET, true));
			AddToAllParams(OutputWidth = SettingUnitReadonly.CreateNew(PARAMETER_ID.DEST_OUTPUTWIDTH,
				PARAMETER_ID.DEST_OUTPUTWIDTH_IN_PRESET, true, Units));
			AddToAllParams(OutputLength = SettingUnitReadonly.CreateNew(PARAMETER_ID.DEST_OUTPUTLENGTH,
				PARAMETER_ID.DEST_OUTPUTLENGTH_IN_PRESET, true, Units));
			AddToAllParams(OutputXOffset = SettingUnitReadonly.CreateNew(PARAMETER_ID.DEST_OUTPUTXOFFSET,
				PARAMETER_ID.DEST_OUTPUTXOFFSET_IN_PRESET, true, Units));
			AddToAllParams(OutputYOffset = SettingUnitReadonly.CreateNew(PARAMETER_ID.DEST_OUTPUTYOFFSET,
				PARAMETER_ID.DEST_OUTPUTYOFFSET_IN_PRESET, true, Units));
			AddToAllParams(OutputSizeMethod =
				SettingEnumReadonly<SizeMethodType>.CreateNew(PARAMETER_ID.DEST_OUTPUTSIZEMETHOD,
					PARAMETER_ID.DEST_OUTPUTSIZEMETHOD_IN_PRESET, true));
			AddToAllParams(PrinterName = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTER,
				PARAMETER_ID.DEST_PRINTER_IN_PRESET, true));
			AddToAllParams(FileNameWithoutExtension =
				SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_FILENAME, PARAMETER_ID.DEST_FILENAME_IN_PRESET, true));
			AddToAllParams(FilePath = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_FILEFOLDER,
				PARAMETER_ID.DEST_FILEFOLDER_IN_PRESET, true));
			AddToAllParams(FileFormat = SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_FILEFORMAT,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(ToAddress = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_TOADDRESS,
				PARAMETER_ID.DEST_TOADDRESS_IN_PRESET, true));
			AddToAllParams(RecipientName = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_RECIPIENT_NAME,
				PARAMETER_ID.DEST_RECIPIENT_NAME_IN_PRESET, true));
			AddToAllParams(Subject = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_SUBJECT,
				PARAMETER_ID.DEST_SUBJECT_IN_PRESET, true));
			AddToAllParams(Message = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_MESSAGE,
				PARAMETER_ID.DEST_MESSAGE_IN_PRESET, true));
			AddToAllParams(BmpCompression = SettingEnum<BmpCompressionType>.CreateNew(
				PARAMETER_ID.DEST_FILE_BMP_COMPRESSION, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(BmpDirection = SettingEnum<BmpDirectionType>.CreateNew(PARAMETER_ID.DEST_FILE_BMP_DIRECTION,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(CalsOrientation = SettingEnum<CalsOrientationType>.CreateNew(
				PARAMETER_ID.DEST_FILE_CALS_ORIENTATION, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(CalsSubType = SettingEnum<CalsSubTypeType>.CreateNew(PARAMETER_ID.DEST_FILE_CALS_SUBTYPE,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(JpegQuality = SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG_QUALITY,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(JpegSmoothing = SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG_SMOOTHING,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(Jpeg2000ProgressiveScanLayers = SettingRange<int>.CreateNew(
				PARAMETER_ID.DEST_FILE_JPEG2000_PROGRESSIVESCANLAYERS, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(Jpeg2000CompressionMode = SettingEnum<Jpeg2000CompressionModeType>.CreateNew(
				PARAMETER_ID.DEST_FILE_JPEG2000_COMPRESSIONMODE, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(Jpeg2000Ratio = SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG2000_RATIO,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(Jpeg2000FileSize = SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_JPEG2000_FILESIZE,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(PdfArchive = SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_FILE_PDF_ARCHIVE,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(PdfQuality = SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_PDF_QUALITY,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(PdfSmoothing = SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_PDF_SMOOTHING,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(Create16BitFileDuplicate = SettingSimple<bool>.CreateNew(
				PARAMETER_ID.DEST_FILE_TIFF_CREATE16BITFILEDUPLICATE, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(TiffByteOrder = SettingEnum<TiffByteOrderType>.CreateNew(
				PARAMETER_ID.DEST_FILE_TIFF_BYTEORDER, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(TiffCompression = SettingEnum<TiffCompressionType>.CreateNew(
				PARAMETER_ID.DEST_FILE_TIFF_COMPRESSION, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(TiffBwCompression = SettingEnum<TiffBwCompressionType>.CreateNew(
				PARAMETER_ID.DEST_FILE_TIFF_BWCOMPRESSION, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(DwfQuality = SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_DWF_QUALITY,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(DwfSmoothing = SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_DWF_SMOOTHING,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(DwfBwCompression = SettingEnum<DwfBwCompressionType>.CreateNew(
				PARAMETER_ID.DEST_FILE_DWF_BWCOMPRESSION, PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(PngCompression = SettingRange<int>.CreateNew(PARAMETER_ID.DEST_FILE_PNG_COMPRESSION,
				PARAMETER_ID.DEST_FILEFORMAT_IN_PRESET, true));
			AddToAllParams(IfFileExists = SettingEnum<IfFileExistsType>.CreateNew(PARAMETER_ID.DEST_IFFILEEXISTS,
				PARAMETER_ID.DEST_IFFILEEXISTS_INPRESET, true));
			AddToAllParams(FileIccFile = SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_FILE_ICC_FILE,
				PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET, true));
			AddToAllParams(FileDeviceIccFile = SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_FILE_DEVICE_ICC_FILE,
				PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET, true));
			AddToAllParams(FileRawIccFile = SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_FILE_RAW_ICC_FILE,
				PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET, true));
			AddToAllParams(FileColorSpace = SettingEnum<ColorSpaceType>.CreateNew(PARAMETER_ID.DEST_FILE_COLOR_SPACE,
				PARAMETER_ID.DEST_FILE_ICC_FILE_INPRESET, true));
			AddToAllParams(NumPrintCopies = SettingRange<int>.CreateNew(PARAMETER_ID.DEST_PRINTCOPIES,
				PARAMETER_ID.DEST_PRINTCOPIES_IN_PRESET, true));
			AddToAllParams(PrintIccFileSource = SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_PRINTICCFILESOURCE,
				PARAMETER_ID.DEST_PRINTICCFILESOURCE_IN_PRESET, true));
			AddToAllParams(PrintICCProfileDestination = SettingSimple<string>.CreateNew(
				PARAMETER_ID.DEST_PRINTICCPROFILEDESTINATION, PARAMETER_ID.DEST_PRINTICCPROFILEDESTINATION_IN_PRESET,
				true));
			AddToAllParams(PrintICCRenderIntent = SettingEnum<IccRenderIntentType>.CreateNew(
				PARAMETER_ID.DEST_PRINTICCRENDERINTENT, PARAMETER_ID.DEST_PRINTICCRENDERINTENT_IN_PRESET, true));
			AddToAllParams(PrintCLCProfile = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_PRINTCLCPROFILE,
				PARAMETER_ID.DEST_PRINTCLCPROFILE_IN_PRESET, true));
			AddToAllParams(PrintMediaName = SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_PRINTMEDIANAME,
				PARAMETER_ID.DEST_PRINTMEDIANAME_IN_PRESET, true));
			AddToAllParams(PrintQuality = SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_PRINTQUALITY,
				PARAMETER_ID.DEST_PRINTQUALITY_IN_PRESET, true));
			AddToAllParams(PrintPaperSource = SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_PRINTPAPERSOURCE,
				PARAMETER_ID.DEST_PRINTPAPERSOURCE_IN_PRESET, true));
			AddToAllParams(PrintColorManagementMode = SettingEnum<ColorManagementType>.CreateNew(
				PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE, PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE_IN_PRESET, true));
			AddToAllParams(PrintMediaDestination = SettingEnum<string>.CreateNew(
				PARAMETER_ID.DEST_PRINTMEDIADESTINATION, PARAMETER_ID.DEST_PRINTMEDIADESTINATION_IN_PRESET, true));
			AddToAllParams(PrintFoldingStyle = SettingEnum<string>.CreateNew(PARAMETER_ID.DEST_PRINTFOLDINGSTYLE,
				PARAMETER_ID.DEST_PRINTFOLDINGSTYLE_IN_PRESET, true));

			// InheritFilename is the only setting whose flag depends on the mode: false for a scan
			// destination and true for a file destination.
			if (_bIsScanDestination)
				AddToAllParams(InheritFilename = SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_INHERIT_FILENAME,
					PARAMETER_ID.DEST_INHERIT_FILENAME_IN_PRESET, false));
			else
				AddToAllParams(InheritFilename = SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_INHERIT_FILENAME,
					PARAMETER_ID.DEST_INHERIT_FILENAME_IN_PRESET, true));
			AddToAllParams(ThumbnailFilename = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_THUMBNAIL_FILENAME,
				PARAMETER_ID.DEST_THUMBNAIL_IN_PRESET, false));
			AddToAllParams(ThumbnailWidth = SettingSimple<int>.CreateNew(PARAMETER_ID.DEST_THUMBNAIL_WIDTH,
				PARAMETER_ID.DEST_THUMBNAIL_IN_PRESET, false));
			AddToAllParams(ThumbnailFileActivated = SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_THUMBNAIL_ACTIVATED,
				PARAMETER_ID.DEST_THUMBNAIL_IN_PRESET, false));
			AddToAllParams(CompensateForMargins = SettingSimple<bool>.CreateNew(
				PARAMETER_ID.DEST_COMPENSATE_FOR_MARGINS, PARAMETER_ID.DEST_MARGINS_IN_PRESET, false));

			AddToAllParams(IsUsbPrinter = SettingSimple<bool>.CreateNew(PARAMETER_ID.DEST_IS_USB_PRINTER,
				PARAMETER_ID.DEST_IS_USB_PRINTER_IN_PRESET, false));
			AddToAllParams(IpAddress = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_IP_ADDRESS,
				PARAMETER_ID.DEST_IP_ADDRESS_IN_PRESET, false));
			AddToAllParams(ShareDestination = SettingEnum<ShareDestinationType>.CreateNew(
				PARAMETER_ID.DEST_SHARE_DESTINATION, PARAMETER_ID.DEST_SHARE_IN_PRESET, true));
			AddToAllParams(SharePlmTenant = SettingSimple<string>.CreateNew(PARAMETER_ID.DEST_SHARE_PLM_TENANT,
				PARAMETER_ID.DEST_SHARE_IN_PRESET, true));
			AddToAllParams(SharePlmWorkspace = SettingSimple<int>.CreateNew(PARAMETER_ID.DEST_SHARE_PLM_WORKSPACE,
				PARAMETER_ID.DEST_SHARE_IN_PRESET, true));
			AddToAllParams(SharePlmItem = SettingSimple<int>.CreateNew(PARAMETER_ID.DEST_SHARE_PLM_ITEM,
				PARAMETER_ID.DEST_SHARE_IN_PRESET, true));


			//Create parameters with null argument (meaningfull for command line use)
			ParamsWithNullArg = new ISettingPersistance[]
			{
				Destination, FileDestination, OutputScale, OutputWidth, OutputLength, OutputXOffset,
				OutputYOffset, OutputSizeMethod, PrinterName, FileNameWithoutExtension, FilePath, FileFormat, ToAddress,
				RecipientName, Subject, Message, BmpCompression, BmpDirection, CalsOrientation, CalsSubType, JpegQuality
				,
				JpegSmoothing, Jpeg2000ProgressiveScanLayers, Jpeg2000CompressionMode, Jpeg2000Ratio, Jpeg2000FileSize,
				PdfArchive, PdfQuality, PdfSmoothing, Create16BitFileDuplicate, TiffByteOrder, TiffCompression,
				TiffBwCompression, DwfQuality, DwfSmoothing,
				DwfBwCompression, PngCompression, IfFileExists, FileIccFile, FileDeviceIccFile, FileRawIccFile,
				FileColorSpace, NumPrintCopies, PrintIccFileSource, PrintICCProfileDestination, PrintICCRenderIntent,
				PrintCLCProfile, PrintMediaName, PrintQuality, PrintPaperSource, PrintColorManagementMode,
				PrintMediaDestination, PrintFoldingStyle, InheritFilename, ThumbnailFileActivated, ThumbnailFilename,
				ThumbnailWidth, CompensateForMargins, IsUsbPrinter, IpAddress, ShareDestination, SharePlmTenant,
				SharePlmWorkspace, SharePlmItem
			};

			// The output geometry settings are left out of the generic load and save in both
			// modes; LoadSettings and SaveSettings handle them explicitly. File mode also excludes
			// Destination and PrintIccFileSource.
			if (!_bIsScanDestination)
				ParamsNotToSaveAndLoad = new ISettingPersistance[]
				{
					Destination, OutputScale, OutputWidth, OutputLength, OutputXOffset, OutputYOffset, OutputSizeMethod,
					PrintIccFileSource
				};
			else
				ParamsNotToSaveAndLoad = new ISettingPersistance[]
                {
                    OutputScale, OutputWidth, OutputLength, OutputXOffset, OutputYOffset, OutputSizeMethod
                };
		}

		/// <summary>
		/// Converts the scan mode to a color depth string and writes it into the file writer
		/// without notification. The format list is then rebuilt from outputFileSpecs.Formats,
		/// which is read after the new depth has been written.
		/// </summary>
		public void SetDestinationScanMode(ScanModeType mode)
		{
			string colorDepth = mode.ToColorDepth();

			outputFileSpecs.SetValue("IMG_IO_W_ColorDepth", colorDepth, false); 
			UpdateFileFormatList();
		}

		/// <summary>
		/// The flag is cleared in finally, so an exception from the writer or a listener does not
		/// leave scan-mode changes blocked for good.
		/// </summary>
		private void ChangeScanMode()
		{
			if (inChangeScanmode) return;

			try
			{
				inChangeScanmode = true;
				SetDestinationScanMode(ScanMode.Value);

				// Raised here and not by ScanMode itself, so listeners hear about the scan mode
				// only after the color depth and format list are updated.
				FireParamChanged(PARAMETER_ID.DEST_SCANMODE, false);
			}
			finally
			{
				inChangeScanmode = false;
			}
		}

		/// <summary>
		/// Picks the format after the valid list changes. The current value is kept if it is still
		/// offered, otherwise the last format remembered for this scan mode, otherwise whatever
		/// SetValidValue chooses. For example, if "TIFF" is selected and the new list still holds
		/// it, TIFF stays; if it does not, the remembered format for the scan mode is used when it
		/// is offered.
		/// </summary>
		private void UpdateFileFormatList()
		{
			string fileFormat = FileFormat.Value;
            FileFormat.SetValidEnumsUnfiltered(outputFileSpecs.Formats, outputFileSpecs.FormatsLocalized);
			if (FileFormat.ValidEnums.Contains(fileFormat))
				FileFormat.Value = fileFormat; 
			else if (FileFormat.ValidEnums.Contains(outputFileSpecs.LastFormat[ScanMode.Value]))
				FileFormat.Value = outputFileSpecs.LastFormat[ScanMode.Value];
			else
			{
				FileFormat.SetValidValue();
			}

			// Records the resulting format as the last one used, whichever branch chose it.
			outputFileSpecs.UpdateLastFormat();
		}


		/// <summary>
		/// Registers the handlers that keep printer lists and file format state consistent, then
		/// lets the base class add its own.
		/// </summary>
		protected override void AddPropertyEventHandlers()
		{
			ScanMode.ParamChanged += ScanMode_ParamChanged;

			PrintMediaName.ParamChanged += PrintMediaName_ParamChanged;
			PrinterName.ParamChanged += PrinterName_ParamChanged;
			FileFormat.ParamChanged += FileFormat_ParamChanged;
			PrintQuality.ParamChanged += PrintQuality_ParamChanged;
			PrintPaperSource.ParamChanged += PrintPaperSource_ParamChanged;
			PrintMediaDestination.ParamChanged += PrintMediaDestination_ParamChanged;
			PrintFoldingStyle.ParamChanged += PrintFoldingStyle_ParamChanged;
			base.AddPropertyEventHandlers();
		}
		/// <summary>
		/// The localized value is sent to the printer only when the printer supports folding
		/// styles; the list is rebuilt in either case.
		/// </summary>
		private void PrintFoldingStyle_ParamChanged(object sender, SettingEventArgs e)
		{
			if (printerSpecs.IsFoldingStyleSupported)
				printerSpecs.FoldingStyle = PrintFoldingStyle.ValueLocalized;
			UpdateFoldingStyle();
		}
		/// <summary>
		/// Folding styles are rebuilt after the media destination, because the printer's valid
		/// folding styles are read again once the destination has been applied.
		/// </summary>
		private void PrintMediaDestination_ParamChanged(object sender, SettingEventArgs e)
		{
			if (printerSpecs.IsMediaDestinationSupported)
				printerSpecs.MediaDestination = PrintMediaDestination.ValueLocalized;
			UpdateMediaDestination();
			UpdateFoldingStyle();
		}

		/// <summary>
		/// The printer's cached qualities are cleared before the quality list is rebuilt, because
		/// valid qualities are re-read after the media name changes.
		/// </summary>
		private void PrintMediaName_ParamChanged(object sender, SettingEventArgs a)
		{
			if (printerSpecs.IsMediaNameSupported)
				printerSpecs.MediaName = PrintMediaName.ValueLocalized;

			printerSpecs.ValidQualitiesClear();
			UpdatePrintQuality();
		}

		/// <summary>
		/// Same sequence as for media name: apply if supported, drop cached qualities, then rebuild
		/// the quality list.
		/// </summary>
		private void PrintPaperSource_ParamChanged(object sender, SettingEventArgs a)
		{
			if (printerSpecs.IsPaperSourceSupported)
				printerSpecs.PaperSource = PrintPaperSource.ValueLocalized;

			printerSpecs.ValidQualitiesClear();
			UpdatePrintQuality();
		}

		/// <summary>
		/// Only forwards the choice to the printer; no lists depend on quality.
		/// </summary>
		private void PrintQuality_ParamChanged(object sender, SettingEventArgs a)
		{
			if (printerSpecs.IsQualitySupported)
			{
				printerSpecs.Quality = PrintQuality.ValueLocalized;
			}
		}

		/// <summary>
		/// The chosen format becomes the new default, so a later Reset of FileFormat keeps it
		/// instead of going back to "TIFF".
		/// </summary>
		private void FileFormat_ParamChanged(object sender, SettingEventArgs a)
		{
			FileFormat.SetDefault(FileFormat.Value);
			outputFileSpecs.UpdateLastFormat();
		}

		private void ScanMode_ParamChanged(object sender, SettingEventArgs a)
		{
			ChangeScanMode();
		}

		/// <summary>
		/// Does nothing before the first printer reset (oldPrinterName null) or when the name has
		/// not really changed. Otherwise it remembers the new name and loads that printer's preset,
		/// which rebuilds every printer-dependent list.
		/// </summary>
		private void PrinterName_ParamChanged(object sender, SettingEventArgs a)
		{
			if (oldPrinterName == null || oldPrinterName == PrinterName.Value)
				return;

			oldPrinterName = PrinterName.Value;
			UpdatePrinter(true);
		}

		/// <summary>
		/// Returns false if any of the resets throws, and the exception is discarded. The output
		/// file settings are reset only on request; thumbnail and output-size settings are always
		/// reset.
		/// </summary>
		public bool SetParametersLoadFile(bool resetOutputFile)
		{
			try
			{
				if (resetOutputFile)
					ResetOutputFile();

				ResetParamThumbnail();
				ResetParamImageAjustment();
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Defaults are assigned first so that each Reset below takes the freshly set default
		/// value.
		/// </summary>
		private void ResetOutputFile()
		{
			SetFileDefaults();
			FileDestination.Reset();
			InheritFilename.Reset();
			FileNameWithoutExtension.Reset();
			FilePath.Reset();
			RecipientName.Reset(); 
			ToAddress.Reset();
			IsUsbPrinter.Reset();
			IpAddress.Reset();
			Subject.Reset();
			Message.Reset();
			FileFormat.Reset();
			BmpCompression.Reset();
			BmpDirection.Reset();
			CalsOrientation.Reset();
			CalsSubType.Reset();
			JpegQuality.Reset();
			JpegSmoothing.Reset();
			Jpeg2000ProgressiveScanLayers.Reset();
			Jpeg2000CompressionMode.Reset();
			Jpeg2000Ratio.Reset();
			Jpeg2000FileSize.Reset();
			PdfArchive.Reset();
			PdfQuality.Reset();
			PdfSmoothing.Reset();
			Create16BitFileDuplicate.Reset();
			TiffByteOrder.Reset();
			TiffCompression.Reset();
			TiffBwCompression.Reset();
			DwfQuality.Reset();
			DwfSmoothing.Reset();
			DwfBwCompression.Reset();
			PngCompression.Reset();
			IfFileExists.Reset();
			FileIccFile.Reset();
			FileDeviceIccFile.Reset();
			FileRawIccFile.Reset();
			FileColorSpace.Reset();
		}

		/// <summary>
		/// Resets thumbnail settings after SetThumbnailDefaults has also switched off their
		/// history.
		/// </summary>
		private void ResetParamThumbnail()
		{
			SetThumbnailDefaults();
			ThumbnailFileActivated.Reset();
			ThumbnailFilename.Reset();
			ThumbnailWidth.Reset();
		}

		/// <summary>
		/// Output offsets are not reset here; ResetParamDefaults resets them separately.
		/// </summary>
		private void ResetParamImageAjustment()
		{
			SetOutputSizeDefaults();
			OutputSizeMethod.Reset();
			OutputScale.Reset();
			OutputWidth.Reset();
			OutputLength.Reset();
		}

		/// <summary>
		/// UpdatePrinter runs before PrinterName.Reset, using the name the setting holds at that
		/// moment. oldPrinterName is captured after the reset only when still null, which enables
		/// PrinterName_ParamChanged from this point on.
		/// </summary>
		private void ResetParamOutputPrinter(bool loadPrinter)
		{
			SetPrintDefaults();
			UpdatePrinter(loadPrinter);
			NumPrintCopies.Reset();
			PrinterName.Reset();
			if (oldPrinterName == null)
				oldPrinterName = PrinterName.Value;
			PrintColorManagementMode.Reset();
			PrintIccFileSource.Reset();
			PrintICCProfileDestination.Reset();
			PrintICCRenderIntent.Reset();
			PrintCLCProfile.Reset();
			// The five list-based print settings are reset only when their list is null; when a
			// list exists, the Update methods called from UpdatePrinter have already set its
			// default and reset invalid values.
			if (PrintMediaName.ValidEnums == null)
				PrintMediaName.Reset();
			if (PrintQuality.ValidEnums == null)
				PrintQuality.Reset();
			if (PrintPaperSource.ValidEnums == null)
				PrintPaperSource.Reset();
			if (PrintMediaDestination.ValidEnums == null)
				PrintMediaDestination.Reset();
			if (PrintFoldingStyle.ValidEnums == null)
				PrintFoldingStyle.Reset();
			CompensateForMargins.Reset();
		}

		private void ResetParamShare()
		{
			SetShareDefaults();
			ShareDestination.Reset();
			SharePlmTenant.Reset();
			SharePlmWorkspace.Reset();
			SharePlmItem.Reset();
		}

		/// <summary>
		/// Restores every group to its defaults in a fixed order: scan mode and destination, file
		/// output, size and offsets, printer, thumbnail, then share.
		/// </summary>
		private void ResetParamDefaults(bool loadPrinter)
		{
			// The scan mode default is SMART when the valid list offers it, otherwise
			// GREYSCALE_8BIT. Without a valid list, both the default and the reset are skipped.
			if (ScanMode.ValidEnums != null)
			{
				if (ScanMode.ValidEnums.Contains(ScanModeType.SMART))
					ScanMode.SetDefault(ScanModeType.SMART);
			    else 
					ScanMode.SetDefault(ScanModeType.GREYSCALE_8BIT);
			}
			Destination.SetDefault(DestinationType.FILE);
			FileDestination.SetDefault(FileDestinationType.FOLDER);

			if (ScanMode.ValidEnums != null)
				ScanMode.Reset();
			Destination.Reset();
			ResetOutputFile();
			ResetParamImageAjustment();

			OutputXOffset.Reset();
			OutputYOffset.Reset();

			ResetParamOutputPrinter(loadPrinter);
			ResetParamThumbnail();
			ResetParamShare();
		}

		/// <summary>
		/// Sets defaults only; the callers reset the values afterwards. The file path default
		/// depends on SystemOptions.IsEmbeddedEdition, and the e-mail subject and message come from
		/// localized resources.
		/// </summary>
		private void SetFileDefaults()
		{
			InheritFilename.SetDefault(true);
			FileNameWithoutExtension.SetDefault("scan <001>");
			FilePath.SetDefault(SystemOptions.IsEmbeddedEdition ? @"E:\" : "<MYPICTURES>");
			RecipientName.SetDefault("");
			ToAddress.SetDefault("");
			IsUsbPrinter.SetDefault(true);
			IpAddress.SetDefault("0.0.0.0");
			Subject.SetDefault(IxnoRel.Settings.Properties.Resource.SettingsDestination_EmailSubjectDefault);
			// The default message is two resource lines separated by one blank line.
			Message.SetDefault(IxnoRel.Settings.Properties.Resource.SettingsDestination_EmailMessageDefault_Line1 +
			                   Environment.NewLine + Environment.NewLine +
			                   IxnoRel.Settings.Properties.Resource.SettingsDestination_EmailMessageDefault_Line2);

			// This default can be replaced later, because FileFormat_ParamChanged makes each
			// chosen format the new default.
			FileFormat.SetDefault("TIFF");
			IfFileExists.SetDefault(IfFileExistsType.ASK);
			FileColorSpace.SetDefault(ColorSpaceType.sRGB);

			BmpCompression.SetDefault(BmpCompressionType.Uncompressed);
			BmpDirection.SetDefault(BmpDirectionType.BottomUp);
			CalsOrientation.SetDefault(CalsOrientationType.Deg0);
			CalsSubType.SetDefault(CalsSubTypeType.Type1);
			JpegQuality.SetDefault(75);
			JpegSmoothing.SetDefault(0);
			Jpeg2000ProgressiveScanLayers.SetDefault(0);
			Jpeg2000CompressionMode.SetDefault(Jpeg2000CompressionModeType.FixedRatio);
			Jpeg2000Ratio.SetDefault(10);
			Jpeg2000FileSize.SetDefault(1);
			PdfArchive.SetDefault(false);
			PdfQuality.SetDefault(75);
			PdfSmoothing.SetDefault(0);
			Create16BitFileDuplicate.SetDefault(false);
			TiffByteOrder.SetDefault(TiffByteOrderType.Intel);
			TiffCompression.SetDefault(TiffCompressionType.LZW);
			TiffBwCompression.SetDefault(TiffBwCompressionType.Group4);
			DwfQuality.SetDefault(50);
			DwfSmoothing.SetDefault(0);
			DwfBwCompression.SetDefault(DwfBwCompressionType.Group4);
			PngCompression.SetDefault(6);
		}

		/// <summary>
		/// The default printer comes from the printer interface when one exists, otherwise it is an
		/// empty name.
		/// </summary>
		private void SetPrintDefaults()
		{
			if (printerSpecs != null)
				PrinterName.SetDefault(printerSpecs.DefaultPrintername());
			else
				PrinterName.SetDefault("");

			PrintColorManagementMode.SetDefault(ColorManagementType.OFF);
			PrintICCProfileDestination.SetDefault("");
			PrintICCRenderIntent.SetDefault(IccRenderIntentType.PERCEPTUAL);
			PrintCLCProfile.SetDefault(""); 

			CompensateForMargins.SetDefault(true);
		}

		/// <summary>
		/// Workspace and item default to -1 and the tenant to an empty string.
		/// </summary>
		private void SetShareDefaults()
		{
			ShareDestination.SetDefault(ShareDestinationType.Dropbox);
			SharePlmTenant.SetDefault("");
			SharePlmWorkspace.SetDefault(-1);
			SharePlmItem.SetDefault(-1);
		}

		/// <summary>
		/// Besides setting defaults, this switches off history for the three thumbnail settings,
		/// and nothing shown here switches it back on.
		/// </summary>
		private void SetThumbnailDefaults()
		{
			ThumbnailFileActivated.SetDefault(false);
			ThumbnailFilename.SetDefault("");
			ThumbnailWidth.SetDefault(500);

			ThumbnailFileActivated.UseHistory = false;
			ThumbnailFilename.UseHistory = false;
			ThumbnailWidth.UseHistory = false;
		}

		/// <summary>
		/// In scan mode, both width and length default to the scanner's MaxWidth, or to 100.0
		/// without scanner specs. In file mode they come from the input file, or 0.0 when none is
		/// set.
		/// </summary>
		private void SetOutputSizeDefaults()
		{
			OutputScale.SetDefault(100.0);
			if (_bIsScanDestination)
			{
				if (scannerSpecs != null)
				{
					OutputWidth.SetDefault(scannerSpecs.MaxWidth);
					OutputLength.SetDefault(scannerSpecs.MaxWidth);
				}
				else
				{
					OutputWidth.SetDefault(100.0);
					OutputLength.SetDefault(100.0);
				}
			}
			else
			{
				if (InputFileSpecs != null)
				{
					OutputWidth.SetDefault(InputFileSpecs.Width);
					OutputLength.SetDefault(InputFileSpecs.Length);
				}
				else
				{
					OutputWidth.SetDefault(0.0);
					OutputLength.SetDefault(0.0);
				}
			}
			OutputXOffset.SetDefault(0.0);
			OutputYOffset.SetDefault(0.0);
			OutputSizeMethod.SetDefault(SizeMethodType.SizeBoth);
		}

		/// <summary>
		/// Enum-backed settings get every enum value. FileFormat gets the writer's formats, color
		/// space gets all ColorSpaceType values, and the ICC settings get the installed profiles.
		/// </summary>
		private void SetValidEnums()
		{
			ScanMode.SetValidEnumsUnfiltered();
			Destination.SetValidEnumsUnfiltered();
			FileDestination.SetValidEnumsUnfiltered();

			IfFileExists.SetValidEnumsUnfiltered();
			OutputSizeMethod.SetValidEnumsUnfiltered();
			PrintColorManagementMode.SetValidEnumsUnfiltered();
			PrintICCRenderIntent.SetValidEnumsUnfiltered();
            FileFormat.SetValidEnumsUnfiltered(outputFileSpecs.Formats, outputFileSpecs.FormatsLocalized);

			// fileproperties
			BmpCompression.SetValidEnumsUnfiltered();
			BmpDirection.SetValidEnumsUnfiltered();
			CalsOrientation.SetValidEnumsUnfiltered();
			CalsSubType.SetValidEnumsUnfiltered();
			Jpeg2000CompressionMode.SetValidEnumsUnfiltered();
			TiffByteOrder.SetValidEnumsUnfiltered();
			TiffCompression.SetValidEnumsUnfiltered();
			TiffBwCompression.SetValidEnumsUnfiltered();
			DwfBwCompression.SetValidEnumsUnfiltered();

			ShareDestination.SetValidEnumsUnfiltered();

			UpdateColorSpaceEnums();
			UpdateInputIccEnums();
		}

		/// <summary>
		/// A plain Reset restores defaults without loading the printer preset; UseDefaultSettings
		/// does the same but loads it.
		/// </summary>
		public override void Reset()
		{
			Reset(false);
		}

		/// <summary>
		/// Ranges are set before defaults are applied, and the resulting scan mode is then pushed
		/// to the writer, which also rebuilds the format list.
		/// </summary>
		private void Reset(bool loadPrinter)
		{
			SetRanges();

			ResetParamDefaults(loadPrinter);
			SetDestinationScanMode(ScanMode.Value);
		}

		public override void UseDefaultSettings()
		{
			Reset(true);
		}


		/// <summary>
		/// The first two arguments are the minimum and maximum. OutputScale allows 1 to 10000,
		/// PngCompression 0 to 9, and most quality and smoothing settings 0 to 100.
		/// </summary>
		private void SetRanges()
		{
			OutputScale.SetRange(1, 10000, 0.001);
			JpegQuality.SetRange(0, 100, 1);
			JpegSmoothing.SetRange(0, 100, 1);
			Jpeg2000ProgressiveScanLayers.SetRange(0, 100, 1);
			Jpeg2000Ratio.SetRange(0, 100, 1);
			Jpeg2000FileSize.SetRange(1, 100, 1);
			PdfQuality.SetRange(0, 100, 1);
			PdfSmoothing.SetRange(0, 100, 1);
			DwfQuality.SetRange(0, 100, 1);
			DwfSmoothing.SetRange(0, 100, 1);
			PngCompression.SetRange(0, 9, 1);
		}

		/// <summary>
		/// With loadPrinter true, the preset named by PrinterName is loaded into the printer
		/// interface first. All six printer-dependent settings are then rebuilt from whatever the
		/// interface now reports.
		/// </summary>
		public void UpdatePrinter(bool loadPrinter)
		{
			if (loadPrinter)
			{
				printerSpecs.LoadPreset(PrinterName.Value, false);
			}

			UpdatePrintQuality();
			UpdatePrintPaperSource();
			UpdatePrintNumberOfCopies();
			UpdateMediaNames();
			UpdateMediaDestination();
			UpdateFoldingStyle();
		}

		/// <summary>
		/// Picks a printer name. It keeps the current name if it is among the printer presets,
		/// otherwise takes the first preset whose mode has the PRODUCTION flag, otherwise the first
		/// preset, and uses an empty name when there are none. For example, with presets A (not
		/// production) and B (production) and current name X, PrinterName becomes B.
		/// </summary>
		private void FilterPrinters()
		{
			// The scanner's software option is copied to the printer before Clear and before the
			// presets are examined.
			printerSpecs.SoftwareOption = scannerSpecs.SoftwareOption;
		    
            printerSpecs.Clear();
            
            if (printerSpecs.PrinterPresets.Contains(PrinterName.Value))
				return;

			var first =
				printerSpecs.PrinterPresets.Where(x => printerSpecs.GetPrinterMode(x).HasFlag(PrinterModeType.PRODUCTION))
					.FirstOrDefault();
			if (!string.IsNullOrEmpty(first))
			{
				PrinterName.Value = first;
				return;
			}

			if (printerSpecs.PrinterPresets.Count == 0)
				PrinterName.Value = "";
			else
				PrinterName.Value = printerSpecs.PrinterPresets.First();
		}

		/// <summary>
		/// Updates PrintQuality.ValidEnums
		/// </summary>
		public void UpdatePrintQuality()
		{
			// Without a printer interface, the list is set to null and the else branch sets an
			// empty default and resets the value.
			if (printerSpecs == null)
				PrintQuality.SetValidEnumsUnfiltered(null);
			else
                PrintQuality.SetValidEnumsUnfiltered(printerSpecs.ValidQualities, printerSpecs.ValidQualitiesLocalized);

			// History is switched off while the list and default are rebuilt, and switched back on
			// unconditionally at the end.
			PrintQuality.UseHistory = false;
			if ((PrintQuality.ValidEnums != null) && (PrintQuality.ValidEnums.Count > 0))
			{
				// The default prefers an entry matching "Fast", then one matching "Draft",
				// ignoring case, and otherwise falls back to the first valid entry. When a match
				// is found, the default is the literal from the array, not the entry as the list
				// spells it.
				string sel = PrintQuality.ValidEnums.First();
				var matches = new[] {"Fast", "Draft"};
				foreach (var match in matches)
					if (PrintQuality.ValidEnums.Any(x => x.Equals(match, StringComparison.OrdinalIgnoreCase)))
					{
						sel = match;
						break;
					}

				PrintQuality.SetDefault(sel);
				// The current value is kept if it is still offered; otherwise it is reset to the
				// new default.
				if (!PrintQuality.ValidEnums.Contains(PrintQuality.Value))
					PrintQuality.Reset();
			}
			else
			{
				PrintQuality.SetDefault("");
				PrintQuality.Reset();
			}
			PrintQuality.UseHistory = true;
		}

		/// <summary>
		/// Same pattern as the quality list, with the first valid paper source as the default.
		/// </summary>
		private void UpdatePrintPaperSource()
		{
			if (printerSpecs == null)
				PrintPaperSource.SetValidEnumsUnfiltered(null);
			else
				PrintPaperSource.SetValidEnumsUnfiltered(printerSpecs.ValidPaperSources, printerSpecs.ValidPaperSourcesLocalized);

			PrintPaperSource.UseHistory = false;
			if ((PrintPaperSource.ValidEnums != null) && (PrintPaperSource.ValidEnums.Count > 0))
			{
				PrintPaperSource.SetDefault(PrintPaperSource.ValidEnums[0]);
				if (!PrintPaperSource.ValidEnums.Contains(PrintPaperSource.Value))
					PrintPaperSource.Reset();
			}
			else
			{
				PrintPaperSource.SetDefault("");
				PrintPaperSource.Reset();
			}
			PrintPaperSource.UseHistory = true;
		}

		/// <summary>
		/// The previous history flag is saved and restored here, unlike the other Update methods,
		/// which always turn history back on.
		/// </summary>
		private void UpdatePrintNumberOfCopies()
		{
			var bt = NumPrintCopies.UseHistory;
			NumPrintCopies.UseHistory = false;
			if ((printerSpecs != null) && (printerSpecs.IsCopiesSupported))
			{
				// With copies supported, the value is clamped into the printer's range. For
				// example, with a range of 1 to 99, a value of 150 becomes 99 and 0 becomes 1.
				// Without support, range, default and value are all 0.
				NumPrintCopies.SetRange(printerSpecs.CopiesRange);
				NumPrintCopies.SetDefault(1);
				NumPrintCopies.Value = Math.Max(NumPrintCopies.Min, Math.Min(NumPrintCopies.Max, NumPrintCopies.Value));
			}
			else
			{
				NumPrintCopies.SetRange(0, 0, 0);
				NumPrintCopies.SetDefault(0);
				NumPrintCopies.Value = 0;
			}
			NumPrintCopies.UseHistory = bt;
		}

		/// <summary>
		/// The default is the printer's own default media name when it is not empty, otherwise the
		/// first valid entry.
		/// </summary>
		public void UpdateMediaNames()
		{
			if (printerSpecs == null)
				PrintMediaName.SetValidEnumsUnfiltered(null);
			else
				PrintMediaName.SetValidEnumsUnfiltered(printerSpecs.ValidMediaNames, printerSpecs.ValidMediaNamesLocalized);

			PrintMediaName.UseHistory = false;
			if ((PrintMediaName.ValidEnums != null) && (PrintMediaName.ValidEnums.Count > 0))
			{
				// This branch only runs with a non-empty list, which requires a non-null
				// printerSpecs.
				string def = printerSpecs.DefaultMediaName;
				if (string.IsNullOrEmpty(def))
					def = PrintMediaName.ValidEnums[0];
				PrintMediaName.SetDefault(def);
				if (!PrintMediaName.ValidEnums.Contains(PrintMediaName.Value))
					PrintMediaName.Reset();
			}
			else
			{
				PrintMediaName.SetDefault("");
				PrintMediaName.Reset();
			}
			PrintMediaName.UseHistory = true;
		}

		/// <summary>
		/// Same pattern as paper source: the first valid media destination is the default, and an
		/// invalid current value is reset.
		/// </summary>
		private void UpdateMediaDestination()
		{
			if (printerSpecs == null)
				PrintMediaDestination.SetValidEnumsUnfiltered(null);
			else
				PrintMediaDestination.SetValidEnumsUnfiltered(printerSpecs.ValidMediaDestinations,
					printerSpecs.ValidMediaDestinationsLocalized);

			PrintMediaDestination.UseHistory = false;
			if ((PrintMediaDestination.ValidEnums != null) && (PrintMediaDestination.ValidEnums.Count > 0))
			{
				PrintMediaDestination.SetDefault(PrintMediaDestination.ValidEnums[0]);
				if (!PrintMediaDestination.ValidEnums.Contains(PrintMediaDestination.Value))
					PrintMediaDestination.Reset();
			}
			else
			{
				PrintMediaDestination.SetDefault("");
				PrintMediaDestination.Reset();
			}
			PrintMediaDestination.UseHistory = true;
		}

		/// <summary>
		/// Same pattern again for folding styles, which PrintMediaDestination_ParamChanged also
		/// rebuilds.
		/// </summary>
		private void UpdateFoldingStyle()
		{
			if (printerSpecs == null)
				PrintFoldingStyle.SetValidEnumsUnfiltered(null);
			else
				PrintFoldingStyle.SetValidEnumsUnfiltered(printerSpecs.ValidFoldingStyles, printerSpecs.ValidFoldingStylesLocalized);

			PrintFoldingStyle.UseHistory = false;
			if ((PrintFoldingStyle.ValidEnums != null) && (PrintFoldingStyle.ValidEnums.Count > 0))
			{
				PrintFoldingStyle.SetDefault(PrintFoldingStyle.ValidEnums[0]);
				if (!PrintFoldingStyle.ValidEnums.Contains(PrintFoldingStyle.Value))
					PrintFoldingStyle.Reset();
			}
			else
			{
				PrintFoldingStyle.SetDefault("");
				PrintFoldingStyle.Reset();
			}
			PrintFoldingStyle.UseHistory = true;
		}

		/// <summary>
		/// Returns null when the value is null or equal to the default, so callers treat a value
		/// still at its default as nothing to preserve.
		/// </summary>
		static private string GetCurrentValueIfNotDefault(SettingSimple<string> param)
		{
			if (param.Value == null)
				return null;
			if (param.Value == param.Default)
				return null;
			return param.Value;
		}

		/// <summary>
		/// Captures the ICC selections that differ from their defaults, rebuilds the lists and
		/// defaults, then resets any setting that was at its default or whose value is no longer
		/// offered. Resetting a setting that was at its old default moves it to the new default.
		/// </summary>
		public void UpdateInputIcc()
		{
			string printIccFileSource = GetCurrentValueIfNotDefault(PrintIccFileSource);
			string fileIccFile = GetCurrentValueIfNotDefault(FileIccFile);
			string fileDeviceIccFile = GetCurrentValueIfNotDefault(FileDeviceIccFile);
			string fileRawIccFile = GetCurrentValueIfNotDefault(FileRawIccFile);
			UpdateInputIccEnums();

			if ((printIccFileSource == null) || (!PrintIccFileSource.ValidEnums.Contains(printIccFileSource)))
				PrintIccFileSource.Reset();
			if ((fileIccFile == null) || (!FileIccFile.ValidEnums.Contains(fileIccFile)))
				FileIccFile.Reset();
			if ((fileDeviceIccFile == null) || (!FileDeviceIccFile.ValidEnums.Contains(fileDeviceIccFile)))
				FileDeviceIccFile.Reset();
			if ((fileRawIccFile == null) || (!FileRawIccFile.ValidEnums.Contains(fileRawIccFile)))
				FileRawIccFile.Reset();

			// Notifications are forced for the four ICC settings and ScanMode even when no value
			// changed, so listeners re-read the rebuilt lists.
			PrintIccFileSource.ForceNotifyValueChanged();
			FileIccFile.ForceNotifyValueChanged();
			FileDeviceIccFile.ForceNotifyValueChanged();
			FileRawIccFile.ForceNotifyValueChanged();
			ScanMode.ForceNotifyValueChanged();
		}

		/// <summary>
		/// Forces a change notification for the 16-bit duplicate setting without changing its
		/// value.
		/// </summary>
		public void Update16_48Bit()
		{
			Create16BitFileDuplicate.ForceNotifyValueChanged();
		}

		/// <summary>
		/// Moves the default entry to the front of both lists. Any existing copy is removed first
		/// (List.Remove takes only the first match), so a default that is also an installed profile
		/// appears once. For example, with defaultIcc {"", NoProfileSelected}, "" becomes entry 0.
		/// In file mode, the localized label is wrapped in the resource's default-property text.
		/// </summary>
		private static void AddIccDefault(List<string> icc, List<string> iccLocalized, string[] defaultIcc,
			bool addDefaultWrapper)
		{
			if (icc.Contains(defaultIcc[0]))
				icc.Remove(defaultIcc[0]);
			icc.Insert(0, defaultIcc[0]);
			if (iccLocalized.Contains(defaultIcc[1]))
				iccLocalized.Remove(defaultIcc[1]);
			if (addDefaultWrapper)
                iccLocalized.Insert(0, string.Format(Resource.DefaultPropertyWrapperText, defaultIcc[1]));
			else
                iccLocalized.Insert(0, defaultIcc[1]);
		}

		/// <summary>
		/// Builds the four ICC value lists with their localized labels and picks their defaults. In
		/// scan mode the defaults come from the scanner's profiles; in file mode, when an embedded
		/// profile file exists, they come from that file.
		/// </summary>
		private void UpdateInputIccEnums()
		{
			var iccInstalled = GalretiaColorManagementInputIcc.GetInstalledInputIccProfiles(propertyInterface).ToList();
            var iccInstalledLocalized = GalretiaColorManagementInputIcc.GetInstalledInputIccProfilesLocalized(propertyInterface).ToList();
            // Sorts both lists by localized label with a pairwise swap, moving values and labels
            // together so that index i in one list still matches index i in the other.
            // String.Compare uses the current culture.
            for (int i = 0; i < iccInstalledLocalized.Count - 1; i++)
                for (int j = i + 1; j < iccInstalledLocalized.Count; j++)
                if (String.Compare(iccInstalledLocalized[i], iccInstalledLocalized[j]) > 0)
                {
                    string tempIccInstalled = iccInstalled[i];
                    iccInstalled[i] = iccInstalled[j];
                    iccInstalled[j] = tempIccInstalled;
                    string tempIccInstalledLocalized = iccInstalledLocalized[i];
                    iccInstalledLocalized[i] = iccInstalledLocalized[j];
                    iccInstalledLocalized[j] = tempIccInstalledLocalized;
                }

            // Maps each profile value to its label; ToDictionary throws if two installed profiles
            // share the same value.
            Dictionary<string, string> value2localized = Enumerable.Range(0, iccInstalled.Count)
                .ToDictionary(i => iccInstalled[i], i => iccInstalledLocalized[i]);
            List<string>
                iccPrint = new List<string>(iccInstalled), 
                iccFile = new List<string>(iccInstalled),
                iccDeviceFile = new List<string>(iccInstalled),
                iccRawFile = new List<string>(iccInstalled);

            // Each list starts with an empty-value default labeled NoProfileSelected; the branches
            // below replace these where a better default exists.
            var iccPrintDefault = new[] { "", GalretiaColorManagementInputIcc.NoProfileSelected };
            var iccFileDefault = new[] { "", GalretiaColorManagementInputIcc.NoProfileSelected };
            var iccDeviceFileDefault = new[] { "", GalretiaColorManagementInputIcc.NoProfileSelected };
            var iccRawFileDefault = new[] { "", GalretiaColorManagementInputIcc.NoProfileSelected };

            if (_bIsScanDestination)
            {
                if (scannerSpecs != null)
                {
                    // A scanner profile becomes a default only if it is among the installed
                    // profiles. The device-RGB default also needs multiple-color-space support,
                    // and the raw default needs 16-bit duplicate support.
                    if (scannerSpecs.IccProfile_sRGB != null
                        && value2localized.ContainsKey(scannerSpecs.IccProfile_sRGB))
                        iccPrintDefault = new[] { scannerSpecs.IccProfile_sRGB, value2localized[scannerSpecs.IccProfile_sRGB] };
                    if (scannerSpecs.SupportsMultipleColorSpaces &&
                        scannerSpecs.IccProfile_DeviceRGB != null
                        && value2localized.ContainsKey(scannerSpecs.IccProfile_DeviceRGB))
                        iccDeviceFileDefault = new[] { scannerSpecs.IccProfile_DeviceRGB,
                            value2localized[scannerSpecs.IccProfile_DeviceRGB] };
                    if (scannerSpecs.Supports16BitFileDuplicate &&
                        scannerSpecs.IccProfile_Raw != null
                        && value2localized.ContainsKey(scannerSpecs.IccProfile_Raw))
                        iccRawFileDefault = new[] { scannerSpecs.IccProfile_Raw,
                            value2localized[scannerSpecs.IccProfile_Raw] };

                    // These are the scanner profiles that survive the filter below for each list.
                    // Without multiple color spaces, the device list keeps the sRGB profile;
                    // without 16-bit duplicate support, the raw list keeps no "CB" profile, since
                    // "" never matches an installed value.
                    string iccPrintKeep = scannerSpecs.IccProfile_sRGB;
                    string iccFileKeep = scannerSpecs.IccProfile_sRGB;
                    string iccDeviceFileKeep = scannerSpecs.SupportsMultipleColorSpaces ? scannerSpecs.IccProfile_DeviceRGB : scannerSpecs.IccProfile_sRGB;
                    string iccRawFileKeep = scannerSpecs.Supports16BitFileDuplicate ? scannerSpecs.IccProfile_Raw : "";

                    // Installed profiles whose value starts with "CB" are dropped from each list,
                    // except that list's own kept scanner profile.
                    iccPrint = iccInstalled.Where(x => x.Equals(iccPrintKeep) || !x.StartsWith("CB")).ToList();
                    iccFile = iccInstalled.Where(x => x.Equals(iccFileKeep) || !x.StartsWith("CB")).ToList();
                    iccDeviceFile = iccInstalled.Where(x => x.Equals(iccDeviceFileKeep) || !x.StartsWith("CB")).ToList();
                    iccRawFile = iccInstalled.Where(x => x.Equals(iccRawFileKeep) || !x.StartsWith("CB")).ToList();
                }
            }
            else if (File.Exists(GalretiaColorManagementInputIcc.CurrentEmbeddedIcc))
            {
                // The embedded file's description is obtained by writing its path to the
                // TE_ReadIccDescription property and reading the same property back. The
                // device-file default is not changed in this branch.
                propertyInterface.SetValue("TE_ReadIccDescription", GalretiaColorManagementInputIcc.CurrentEmbeddedIcc);
                string iccDescription = (string)propertyInterface.GetValue("TE_ReadIccDescription"); 

                iccPrintDefault =
                    new[] { GalretiaColorManagementInputIcc.CurrentEmbeddedIcc, iccDescription };
                iccFileDefault =
                    new[] { GalretiaColorManagementInputIcc.CurrentEmbeddedIcc, iccDescription };
                iccRawFileDefault =
                    new[] { GalretiaColorManagementInputIcc.CurrentEmbeddedIcc, iccDescription };
            }

            // Labels are looked up from the map built above; every value in these lists comes from
            // the installed set, so each lookup finds its key.
            var iccLocalizedPrint = iccPrint.Select(x => value2localized[x]).ToList();
            var iccLocalizedFile = iccFile.Select(x => value2localized[x]).ToList();
            var iccLocalizedDeviceFile = iccDeviceFile.Select(x => value2localized[x]).ToList();
            var iccLocalizedRawFile = iccRawFile.Select(x => value2localized[x]).ToList();
            AddIccDefault(iccPrint, iccLocalizedPrint, iccPrintDefault, !_bIsScanDestination);
            AddIccDefault(iccFile, iccLocalizedFile, iccFileDefault, !_bIsScanDestination);
            AddIccDefault(iccDeviceFile, iccLocalizedDeviceFile, iccDeviceFileDefault, !_bIsScanDestination);
            AddIccDefault(iccRawFile, iccLocalizedRawFile, iccRawFileDefault, !_bIsScanDestination);
            // In file mode with an embedded profile, the file and print lists also get an empty
            // "no profile" entry in front of the embedded default.
            if (!_bIsScanDestination && File.Exists(GalretiaColorManagementInputIcc.CurrentEmbeddedIcc))
            {
                iccFile.Insert(0, "");
                iccLocalizedFile.Insert(0, GalretiaColorManagementInputIcc.NoProfileSelected);
                iccPrint.Insert(0, "");
                iccLocalizedPrint.Insert(0, GalretiaColorManagementInputIcc.NoProfileSelected);
            }

            PrintIccFileSource.SetValidEnumsUnfiltered(iccPrint, iccLocalizedPrint);
            FileIccFile.SetValidEnumsUnfiltered(iccFile, iccLocalizedFile);
            FileDeviceIccFile.SetValidEnumsUnfiltered(iccDeviceFile, iccLocalizedDeviceFile);
            FileRawIccFile.SetValidEnumsUnfiltered(iccRawFile, iccLocalizedRawFile);

            // Only the defaults are set here; UpdateInputIcc decides which current values to
            // reset.
            PrintIccFileSource.SetDefault(iccPrintDefault[0]);
            FileIccFile.SetDefault(iccFileDefault[0]);
            FileDeviceIccFile.SetDefault(iccDeviceFileDefault[0]);
            FileRawIccFile.SetDefault(iccRawFileDefault[0]);
        }

		/// <summary>
		/// Offers every ColorSpaceType value, each paired with its localized text.
		/// </summary>
		private void UpdateColorSpaceEnums()
		{
			var colorSpaceValues = Enum.GetValues(typeof (ColorSpaceType)).Cast<ColorSpaceType>().ToList();
			var colorSpaceLocalized = colorSpaceValues.Select(x => x.ToLocalizedString()).ToList();

			FileColorSpace.SetValidEnumsUnfiltered(colorSpaceValues, colorSpaceLocalized);
		}

		/// <summary>
		/// Returns true without changes when the profile has no such section, and returns true in
		/// every path. After the generic load into history, media source and destination actions
		/// are removed, and quality, paper source, media destination and folding style are read
		/// straight from the profile and added to history.
		/// </summary>
		public bool LoadPresetToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
		{
			if (!profile.GetSectionNames().Contains(presetsection))
				return true;

			LoadSettingsToHistory(ref profile, presetsection, ref historyActions);

			historyActions.RemoveAll(ExcludeFromActions);

			var loadThumbnail = new SettingSimple<string>[] {PrintQuality, PrintPaperSource, PrintMediaDestination, PrintFoldingStyle};
			foreach (var s in loadThumbnail)
			{
				object val = s.LoadSetting(profile, presetsection);
                if (val != null) 
                    s.AddValueToHistory(val, ref historyActions);
			}

			return true;
		}

		/// <summary>
		/// Excludes PrinterMediaSource, PrintMediaDestination from generic history actions
		/// </summary>
		/// <param name="hs"></param>
		/// <returns></returns>
		static bool ExcludeFromActions(HistoryAction hs)
		{
			switch (hs.ID)
			{
				case GalretiaHistoryActionID.PRINTER_MEDIA_SOURCE:
				case GalretiaHistoryActionID.PRINTER_MEDIA_DESTINATION:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Marks which setting groups the preset section contains. Returns false only when
		/// CheckPresetValid rejects the section. Within each else-if chain, the first setting found
		/// sets the flag and the later ones are not loaded.
		/// </summary>
		public bool CheckPresetGroups(ref IReadOnlyProfile profile, string presetsection, ref PresetGroups presetGroupes)
		{
			//Load from preset
			if (!CheckPresetValid(ref profile, presetsection))
				return false;


			if (FileDestination.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileDestination = true;

			// Any file format option, or the file name, marks the FileName group.
			if (FileFormat.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (BmpCompression.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (BmpDirection.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (CalsOrientation.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (CalsSubType.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (JpegQuality.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (JpegSmoothing.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (Jpeg2000ProgressiveScanLayers.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (Jpeg2000CompressionMode.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (Jpeg2000Ratio.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (Jpeg2000FileSize.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (PdfArchive.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (PdfQuality.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (PdfSmoothing.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (TiffByteOrder.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (TiffCompression.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (TiffBwCompression.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (DwfQuality.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (DwfSmoothing.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (DwfBwCompression.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (PngCompression.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;
			else if (FileNameWithoutExtension.LoadSetting(profile, presetsection) != null)
				presetGroupes.FileName = true;

			// The options group is checked only when an earlier preset has not already marked it.
			if (!presetGroupes.Options)
			{
				if (IfFileExists.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
				else if (FileIccFile.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
				else if (FileDeviceIccFile.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
				else if (FileRawIccFile.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
				else if (FileColorSpace.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
				else if (Create16BitFileDuplicate.LoadSetting(profile, presetsection) != null)
					presetGroupes.Options = true;
			}

			if (OutputSizeMethod.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;
			else if (OutputScale.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;
			else if (OutputWidth.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;
			else if (OutputLength.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;
			else if (OutputXOffset.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;
			else if (OutputYOffset.LoadSetting(profile, presetsection) != null)
				presetGroupes.Resize = presetGroupes.Resize = true;

			if (PrinterName.LoadSetting(profile, presetsection) != null)
				presetGroupes.Printer = true;
			if (NumPrintCopies.LoadSetting(profile, presetsection) != null)
				presetGroupes.Copies = true;
			if (PrintQuality.LoadSetting(profile, presetsection) != null)
				presetGroupes.Quality = true;
			if (PrintPaperSource.LoadSetting(profile, presetsection) != null)
				presetGroupes.MediaSource = true;
			// Media destination and folding style both mark the PrintDestination group.
			if (PrintMediaDestination.LoadSetting(profile, presetsection) != null)
				presetGroupes.PrintDestination = true;
			if (PrintFoldingStyle.LoadSetting(profile, presetsection) != null)
				presetGroupes.PrintDestination = true;

			// PrintMediaName counts toward the ColorManagement group here, not toward a printer
			// media group.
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
			else if (PrintMediaName.LoadSetting(profile, presetsection) != null)
				presetGroupes.ColorManagement = true;

			// Each share setting is tested on its own, so all four are loaded even after the flag
			// is set.
			if (ShareDestination.LoadSetting(profile, presetsection) != null)
				presetGroupes.Share = true;
			if (SharePlmTenant.LoadSetting(profile, presetsection) != null)
				presetGroupes.Share = true;
			if (SharePlmWorkspace.LoadSetting(profile, presetsection) != null)
				presetGroupes.Share = true;
			if (SharePlmItem.LoadSetting(profile, presetsection) != null)
				presetGroupes.Share = true;
			if (CompensateForMargins.LoadSetting(profile, presetsection) != null)
				presetGroupes.Margins = true;

			return true;
		}

		/// <summary>
		/// In scan mode, ScanMode is loaded and applied before the base load, so the format list
		/// matches the saved mode when the base class loads FileFormat.
		/// </summary>
		public override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
		{
			_settingsFileName = profile.Name;
			if (_bIsScanDestination)
				ScanMode.LoadSetting(profile, SectionSettings, bNotify);
			SetDestinationScanMode(ScanMode.Value);
			base.LoadSettings(profile, bNotify);

			// The printer block runs when PrinterName is in ParamsWithNullArg, which the array
			// built in CreateProperties includes. After the printer preset is loaded and its lists
			// are rebuilt, the five list-based values are loaded again. They come last because
			// rebuilding the lists resets values that are not offered.
			if ((ParamsWithNullArg!=null) && (ParamsWithNullArg.Contains(PrinterName)))
			{
				FilterPrinters();
				UpdatePrinter(true);
				PrintMediaName.LoadSetting(profile, SectionSettings, bNotify);
				PrintQuality.LoadSetting(profile, SectionSettings, bNotify);
				PrintPaperSource.LoadSetting(profile, SectionSettings, bNotify);
				PrintMediaDestination.LoadSetting(profile, SectionSettings, bNotify);
				PrintFoldingStyle.LoadSetting(profile, SectionSettings, bNotify);
			}

			// Output geometry is excluded from the generic load, so scan mode loads it here. File
			// mode does not load it.
			if (_bIsScanDestination)
			{
				OutputSizeMethod.LoadSetting(profile, SectionSettings, bNotify);
				OutputLength.LoadSetting(profile, SectionSettings, bNotify);
				OutputWidth.LoadSetting(profile, SectionSettings, bNotify);
				OutputXOffset.LoadSetting(profile, SectionSettings, bNotify);
				OutputYOffset.LoadSetting(profile, SectionSettings, bNotify);
				OutputScale.LoadSetting(profile, SectionSettings, bNotify);
				// A width above OutputScale.Max times the converted value of 10000.0 is replaced
				// with the scanner's MaxWidth. A length above the same limit is replaced with the
				// resulting width. History is switched off around both changes and then restored.
				if (OutputWidth.Value > OutputScale.Max*Units.ConvertToCurrent(10000.0, unitType.FromScanner))
				{
					var bHist = OutputWidth.UseHistory;
					OutputWidth.UseHistory = false;
					OutputWidth.ValueInternal = scannerSpecs.MaxWidth;
					OutputWidth.UseHistory = bHist;
				}
				if (OutputLength.Value > OutputScale.Max*Units.ConvertToCurrent(10000.0, unitType.FromScanner))
				{
					var bHist = OutputLength.UseHistory;
					OutputLength.UseHistory = false;
					OutputLength.ValueInternal = OutputWidth.Value;
					OutputLength.UseHistory = bHist;
				}
			}
			else
			{
				// When the file name is inherited, the stored path and name are discarded in
				// favour of their defaults.
				if (InheritFilename.Value)
				{
					FilePath.Reset();
					FileNameWithoutExtension.Reset();
				}
			}

			//Ensure only printers defined in printer presets may be used. However the assigned printer may be unknown 
			//Example: The preset was already deleted, however still is referenced from some other preset.
			if (!printerSpecs.PrinterPresets.Any(p => p.Equals(PrinterName.Value)))
				PrinterName.Reset();
		}

		/// <summary>
		/// Saves ScanMode only for a scan destination. The output geometry is written explicitly in
		/// both modes, even though ParamsNotToSaveAndLoad keeps it out of the base save.
		/// </summary>
		public override void SaveSettings(IProfile profile)
		{
			if (_bIsScanDestination)
				ScanMode.SaveSetting(profile, SectionSettings);

			base.SaveSettings(profile);

			OutputSizeMethod.SaveSetting(profile, SectionSettings);
			OutputScale.SaveSetting(profile, SectionSettings);
			OutputLength.SaveSetting(profile, SectionSettings);
			OutputWidth.SaveSetting(profile, SectionSettings);
			OutputXOffset.SaveSetting(profile, SectionSettings);
			OutputYOffset.SaveSetting(profile, SectionSettings);
		}

		public string SaveFileName { get; set; }

		/// <summary>
		/// Builds the companion raw file name in the same folder. For example, "C:\scans\a.tif"
		/// becomes "C:\scans\a_raw.tif", and "x.jpg" becomes "x_raw.tif", always with a .tif
		/// extension.
		/// </summary>
		public static string Determine16BitRawFileDuplicateFilename(string filename)
		{
			return Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + "_raw.tif");
		}
	}
}
