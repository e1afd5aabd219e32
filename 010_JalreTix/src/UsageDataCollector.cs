/*
 * Defines plain data holders for single usage events: system facts, an action with the options it
 * used, a cancelled action, an error code and a one-touch press. They carry no logic, and every
 * field is public and starts at a default.
 */
using System;

namespace JalreTix
{
	using IxnoRel.Settings.Group;
	using IxnoRel.Primitives;
	using IxnoRel.TaskEngine;

	class UsageDataSystem
	{
		public int NoOfScanners = 0;
		public String CurrentScannerModel = "";
		public String CurrentPrinterModel = "";
	}

	class UsageDataAction
	{
		public UsageAction Action = UsageAction.Other;
		public string FileName = "";
		public string FilePath = "";
		public bool AutoAlign = false;
		public bool AutoEnhanceBlack = false;
		public bool AutoEnhanceWhite = false;
		public bool AutoLoad = false;
		public bool AutoPalette = false;
		public bool Batch = false;
		/// <summary>
		/// Fields without an initializer, such as this one, FileDestination, Dpi and SizeMethod,
		/// start at their type's zero value.
		/// </summary>
		public ColorManagementType ColorManagementMode;
		public FileDestinationType FileDestination;
		public int Dpi;
		public long FileSizeUnpacked = 0;
		public bool Mirror = false;
		public double OverSize = 0.0;
		public double Rotation = 0.0;
		public double Scale = 0.0;
		public ScanModeType ImageType = ScanModeType.COLOR24BIT;
		public double ScanSizeWidthInches = 0.0;
		public double ScanSizeHeightInches = 0.0;
		public SizeMethodType SizeMethod;
		public bool WindowsPrinterDrivers = false;
		/// <summary>
		/// Count-like fields such as NoOfFrames, NoOfPrints and ExposuresPerLine default to 1
		/// rather than 0.
		/// </summary>
		public int NoOfFrames = 1;
		public bool MultiPage = false;
		public bool Accounting = false;
		public int NoOfPrints = 1;
		public bool RawFile = false;
		public bool ImageStitching = false;
		public bool OffsetLoad = false;
		public bool Nesting = false;
		public bool RemoteControlled = false;
		public bool Receive16Bit = false;
		public int ExposuresPerLine = 1;
		public bool SaveAs16Bit = false;

		/// <summary>
		/// Nullable, so null marks that no light source was recorded, distinct from every
		/// LightSourceType value.
		/// </summary>
		public LightSourceType? LightSource = null;
	}

	class UsageDataActionCancelled
	{
		public UsageAction Action = UsageAction.Other;
	}

	class UsageDataError
	{
		public UInt32 ErrCode = 0;
	}

	class UsageOneTouchPressed
	{
		public bool OneTouch = false;
	}
}
