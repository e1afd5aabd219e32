/*
 * Declares the object tree for a usage-statistics summary whose root type carries the XmlRoot name
 * UsageStatistics. Each group of data sits in its own nested class: system facts, action counters,
 * scan and copy property counters, feature counters and error counters. Every member is a public
 * field, so XML serialization maps each one to an element and reads it back without custom code.
 * Every nested group is created by a field initializer, so a new summary is already a complete
 * tree of zeroed counters and empty strings. Callers can increment those counters without null
 * checks.
 */
namespace JalreTix
{
	using System;
	using System.Xml.Serialization;

	//------------------------------------------------------------
	// XML representation for DataAdapterSummaryData XML Configuration Database
	//------------------------------------------------------------

	[XmlRoot(ElementName = "UsageStatistics", IsNullable = false)]
	public class DataAdapterSummaryData
	{
		//------------------------------------------------------------
		// XML representation for XML element 'System'
		//------------------------------------------------------------
		[XmlRoot(ElementName = "System", IsNullable = false)]
		public class DataAdapterSummaryDataSystem
		{
			/// <summary>
			/// Strings here default to empty rather than null, so a serializer that skips null
			/// references still writes an element for each one.
			/// </summary>
			public string CUSFileVersion = "";
			/// <summary>
			/// Stamped with the current UTC time whenever an instance is constructed, including the
			/// instance a deserializer builds before applying stored values, so only a present
			/// element replaces it.
			/// </summary>
			public DateTime FileCreationDate = DateTime.UtcNow;
			/// <summary>
			/// Zero ticks, the same as DateTime.MinValue, is the starting value here and for
			/// LastActiveDate below.
			/// </summary>
			public DateTime LastUpdateDate = new DateTime(0);
			public DateTime LastActiveDate = new DateTime(0);
			public int TotalActiveWorkingDays = 0;
			public string CountryCodeApplication = "";
			public string CountryCodePlatform = "";
			public string ApplicationInfo = "";
			public string CurrentScannerModel = "";
			public int MaxNumberOfScanners = 0;
			public string CurrentPrinterModel = "";
			public string CurrentOS = "";
			public string Edition = "";
			/// <summary>
			/// Kept as a double so fractional inches survive; the two size fields below are long
			/// rather than int, so they are not capped at int.MaxValue.
			/// </summary>
			public double LongestScanOrCopyMadeInches = 0.0;

			public long LargestFileOpenedUnpackedMB = 0;

			public long CurrentOSBitDepth = 0;
		}

		//------------------------------------------------------------
		// XML representation for XML element 'Actions'
		//------------------------------------------------------------
		[XmlRoot(ElementName = "Actions", IsNullable = false)]
		public class DataAdapterSummaryDataActions
		{
			/// <summary>
			/// Flat action counters, one per kind of user action, all starting at zero.
			/// </summary>
			[XmlRoot(ElementName = "ImageType", IsNullable = false)]
			public class DataAdapterSummaryDataActionsTotalCount
			{
				public int Scans = 0;
				public int Copies = 0;
				public int Prints = 0;
				public int Saves = 0;
				public int Shares = 0;
				public int PreviewScans = 0;
				public int FilesOpened = 0;
				public int MultipageFilesOpened = 0;
				public int CancelledScan = 0;
				public int CancelledPreviewAndDetailScans = 0;
				public int OneTouch = 0;
				public int EditSave = 0;
				public int EditPrint = 0;
				public int EditTwain = 0;
				public int EditShare = 0;
				public int HistoryOpened = 0;
			}

			/// <summary>
			/// Created with its parent, so action counters can be incremented straight away on a
			/// new summary.
			/// </summary>
			public DataAdapterSummaryDataActionsTotalCount TotalCount = new DataAdapterSummaryDataActionsTotalCount();
		}

		//------------------------------------------------------------
		// XML representation for XML element 'PrimaryProperties'
		//------------------------------------------------------------
		[XmlRoot(ElementName = "PrimaryProperties", IsNullable = false)]
		public class DataAdapterSummaryDataPrimaryProperties
		{
			//------------------------------------------------------------
			// XML representation for XML element 'ImageType'
			//------------------------------------------------------------
			[XmlRoot(ElementName = "ImageType", IsNullable = false)]
			public class DataAdapterSummaryDataPrimaryPropertiesTotalCount
			{
				[XmlRoot(ElementName = "ImageType", IsNullable = false)]
				public class DataAdapterSummaryDataPrimaryPropertiesImageType
				{
					/// <summary>
					/// Five counters, one per image mode, whose names line up with the five
					/// ScanModeType cases in Helpers.GetBitsPerPixel.
					/// </summary>
					public int Threshold = 0;
					public int Adaptive = 0;
					public int GrayScale = 0;
					public int IndexedColor = 0;
					public int Color = 0;
				}

				public DataAdapterSummaryDataPrimaryPropertiesImageType ImageType = new DataAdapterSummaryDataPrimaryPropertiesImageType();

				[XmlRoot(ElementName = "Width", IsNullable = false)]
				public class DataAdapterSummaryDataPrimaryPropertiesWidth
				{
					/// <summary>
					/// A C# field name can't contain a dot, so XmlElement gives this counter the
					/// element name UpTo8.5 while the field keeps a legal identifier.
					/// </summary>
					[XmlElement(ElementName = "UpTo8.5")]
					public int UpTo8Dot5Inches = 0;
					/// <summary>
					/// The width buckets are independent counters; nothing in this class ties a
					/// measured width to one of them.
					/// </summary>
					public int UpTo36Inches = 0;
					public int UpTo44Inches = 0;
					public int Above44Inches = 0;
				}

				public DataAdapterSummaryDataPrimaryPropertiesWidth Width = new DataAdapterSummaryDataPrimaryPropertiesWidth();

				[XmlRoot(ElementName = "Resolution", IsNullable = false)]
				public class DataAdapterSummaryDataPrimaryPropertiesDpi
				{
					/// <summary>
					/// Like the width buckets, these resolution counters carry no built-in rule
					/// linking a dpi value to a bucket.
					/// </summary>
					public int UpTo200Dpi = 0;
					public int UpTo300Dpi = 0;
					public int UpTo400Dpi = 0;
					public int UpTo600Dpi = 0;
					public int Above600Dpi = 0;
				}

				public DataAdapterSummaryDataPrimaryPropertiesDpi Resolution = new DataAdapterSummaryDataPrimaryPropertiesDpi();
			}

			/// <summary>
			/// Groups image type, width and resolution counters for scans and copies, with all
			/// three sub-objects created along with it.
			/// </summary>
			public DataAdapterSummaryDataPrimaryPropertiesTotalCount TotalCountScansAndCopies = new DataAdapterSummaryDataPrimaryPropertiesTotalCount();
		}

		//------------------------------------------------------------
		// XML representation for XML element 'Features'
		//------------------------------------------------------------
		[XmlRoot(ElementName = "Features", IsNullable = false)]
		public class DataAdapterSummaryDataFeatures
		{
			public int FieldsInDestination = 0;

			[XmlRoot(ElementName = "ScanUsage", IsNullable = false)]
			public class DataAdapterSummaryDataFeaturesScan
			{
				[XmlRoot(ElementName = "Auto", IsNullable = false)]
				public class DataAdapterSummaryDataFeaturesScanAuto
				{
					public int AutoSize = 0;
					public int AutoEnhanceBlackWhite = 0;
					public int AutoAlign = 0;
					public int AutoPalette = 0;
				}

				/// <summary>
				/// Auto-feature counters live in their own object, created here, so they serialize
				/// as one nested element inside the scan group.
				/// </summary>
				public DataAdapterSummaryDataFeaturesScanAuto AutoFeatures = new DataAdapterSummaryDataFeaturesScanAuto();

				public int OverSize = 0;
				public int Resizing = 0;
				public int Rotation = 0;
				public int Mirror = 0;
				public int AutoLoad = 0;
				public int Batch = 0;
				public int MultiFrame = 0;
				public int Twain = 0;
				public int Email = 0;
				public int MultiPage = 0;
				public int Accounting = 0;
				public int RawFile = 0;
				public int ImageStitching = 0;
				public int OffsetLoad = 0;
				public int RemoteControlled = 0;
				public int Receive16Bit = 0;
				public int MultipleExposuresPerLine = 0;
				public int SaveAs16Bit = 0;
				public int LightSourceTopOnly = 0;
				public int LightSourceBottomOnly = 0;
			}

			/// <summary>
			/// Each usage group below is constructed with its parent, so a new Features object
			/// already holds zeroed scan, print and share counters.
			/// </summary>
			public DataAdapterSummaryDataFeaturesScan ScanFeatures = new DataAdapterSummaryDataFeaturesScan();

			[XmlRoot(ElementName = "PrintUsage", IsNullable = false)]
			public class DataAdapterSummaryDataFeaturesPrint
			{
				public int WindowsPrinterDrivers = 0;
				public int CLC = 0;
				public int ICC = 0;
				public int MultiPrint = 0;
				public int Accounting = 0;
				public int Set = 0;
				public int Nesting = 0;
			}

			public DataAdapterSummaryDataFeaturesPrint PrintFeatures = new DataAdapterSummaryDataFeaturesPrint();

			[XmlRoot(ElementName = "ShareUsage", IsNullable = false)]
			public class DataAdapterSummaryDataFeaturesShare
			{
				public int Dropbox = 0;
				public int Box = 0;
				public int GoogleDriver = 0;
				public int MicrosoftOneDrive = 0;
				public int AutodeskPlm360 = 0;
			}

			public DataAdapterSummaryDataFeaturesShare ShareFeatures = new DataAdapterSummaryDataFeaturesShare();
		}

		//------------------------------------------------------------
		// XML representation for XML element 'Errors'
		//------------------------------------------------------------
		[XmlRoot(ElementName = "Errors", IsNullable = false)]
		public class DataAdapterSummaryDataErrors
		{
			/// <summary>
			/// Errors are counted in four coarse buckets, each starting at zero.
			/// </summary>
			public int ScannerErrors = 0;
			public int SoftwareErrors = 0;
			public int WindowsErrors = 0;
			public int OtherErrors = 0;
		}

		//------------------------------------------------------------
		// XML representation for XML element 'system'
		//------------------------------------------------------------
		public DataAdapterSummaryDataSystem SystemData = new DataAdapterSummaryDataSystem();

		//------------------------------------------------------------
		// XML representation for XML element 'actions'
		//------------------------------------------------------------
		public DataAdapterSummaryDataActions ActionsData = new DataAdapterSummaryDataActions();

		//------------------------------------------------------------
		// XML representation for XML element 'PrimaryProperties'
		//------------------------------------------------------------
		public DataAdapterSummaryDataPrimaryProperties PrimaryProperties = new DataAdapterSummaryDataPrimaryProperties();

		//------------------------------------------------------------
		// XML representation for XML element 'Features'
		//------------------------------------------------------------
		public DataAdapterSummaryDataFeatures Features = new DataAdapterSummaryDataFeatures();

		//------------------------------------------------------------
		// XML representation for XML element 'Errors'
		//------------------------------------------------------------
		public DataAdapterSummaryDataErrors Errors = new DataAdapterSummaryDataErrors();

	}
}
