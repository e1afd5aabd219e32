/*
 * Keeps the fields of one colour-management profile and moves them between memory and an
 * AMS.Profile store, all under a single section. Load and Save first delegate to the base class
 * and return false if it fails. They then read or write each entry by name, so the entry constants
 * are the stored keys. Balance factors are saved only for CLC profiles, and
 * BalanceLuminosityAdjusted can normalise them so their product is 1.
 */
using System;
using AMS.Profile;
using GalretiaLog;
using Galretia.BusinessEngine.Properties;

namespace Galretia.BusinessEngine
{
	/// <summary>
	// ----------------------------------------------------------------------------
	/// XmlProfileColorManagement extends XmlProfileBase. It has public and non-public properties
	/// representing information in a Clc profile. Override Load and Save methods to specific file format.
	/// </summary>
	//  ----------------------------------------------------------------------------
	public class XmlProfileColorManagement : XmlProfileBase
	{
		/// <summary>
		/// Load parses the stored type text with Enum.Parse, so renaming a member makes profiles
		/// saved under the old name fail to load.
		/// </summary>
		public enum eColorManagementProfileType
		{
			CLC,
			ICC_INPUT,
			ICC_OUPUT
		}

		private const int defaultVersion = 1;

		/// <summary>
		/// Every entry is read and written under this one section name, and IsProfile passes it on
		/// together with the file name.
		/// </summary>
		private const string section = "COLOR MANAGEMENT PROFILE";
		private const string entryType = "Type";
		private const string entryTitle = "Title";
		private const string entryPrinterMediaId = "Printer Media ID";
		private const string entryFilePath = "File Path";
		private const string entryPrinter = "Printer";
		private const string entryScanner = "Scanner";
		private const string entryInkLevel = "Ink Level";
		private const string entryBalanceRed = "Balance Red";
		private const string entryBalanceGreen = "Balance Green";
		private const string entryBalanceBlue = "Balance Blue";
		private const string entryClcVersion = "CLC Version";
		private const string entryDefaultProfile = "Default Profile";

		//-----------------------
		//    Non Public Data
		//-----------------------
		private DateTime createTime = DateTime.Now;
		private eColorManagementProfileType eType;
		private string title = "";
		private string printerMediaId = "";
		private string filePath = "";
		private string printer = "";
		private string scanner = "";
		private int inkLevel = 100;
		/// <summary>
		/// Balance factors start at 1, which the normalisation leaves unchanged.
		/// </summary>
		private double balanceRed = 1;
		private double balanceGreen = 1;
		private double balanceBlue = 1;
		private int clcVersion = 1;
		private bool defaultProfile = false;

		//---------------------------
		//    Public Properties
		//---------------------------
		/// <summary>
		/// CreateTime. It has date and time informaiton.
		/// </summary>
		public DateTime CreateTime
		{
			get { return this.createTime; }
			set { createTime = value; }
		}

		public eColorManagementProfileType Type
		{
			get { return this.eType; }
			set { this.eType = value; }
		}

		public string Title
		{
			get { return this.title; }
			set { this.title = value; }
		}

		public string PrinterMediaId
		{
			get { return this.printerMediaId; }
			set { this.printerMediaId = value; }
		}

		public string FilePath
		{
			get { return this.filePath; }
			set { this.filePath = value; }
		}

		public string Printer
		{
			get { return this.printer; }
			set { this.printer = value; }
		}

		public string Scanner
		{
			get { return this.scanner; }
			set { this.scanner = value; }
		}

		public int InkLevel
		{
			get { return this.inkLevel; }
			set { this.inkLevel = value; }
		}

		public double BalanceRed
		{
			get { return this.balanceRed; }
			set { this.balanceRed = value; }
		}

		public double BalanceGreen
		{
			get { return this.balanceGreen; }
			set { this.balanceGreen = value; }
		}

		public double BalanceBlue
		{
			get { return this.balanceBlue; }
			set { this.balanceBlue = value; }
		}

		public bool DefaultProfile
		{
			get { return this.defaultProfile; }
			set { this.defaultProfile = value; }
		}

		//---------------------------
		//		Public methods
		//---------------------------
		/// <summary>
		/// Normalize the balance values so that the product of the three values will be 1.
		/// </summary>
		public void BalanceLuminosityAdjusted(ref double red, ref double green, ref double blue)
		{
			// something is wrong if the value is below this limit
			if (Math.Abs(this.balanceRed) < 0.000001 || Math.Abs(this.balanceGreen) < 0.000001 || Math.Abs(this.balanceBlue) < 0.000001)
			{
				Log.WriteLine(Log.Level.err, "Balance = 0");
			}

			// The incoming values of red, green and blue are not read; the outputs are the stored
			// balances divided by their geometric mean, so their product is 1. Example: balances
			// 2, 2 and 0.5 have product 2 and mean about 1.26, giving about 1.59, 1.59 and 0.40. A
			// negative product makes Math.Pow return NaN, and all three outputs become NaN.
			double geometricMean = Math.Pow(this.balanceRed * this.balanceGreen * this.balanceBlue, 1.0 / 3.0);
			red = this.balanceRed / geometricMean;
			green = this.balanceGreen / geometricMean;
			blue = this.balanceBlue / geometricMean;
		}

		public int ClcVersion
		{
			get { return this.clcVersion; }
			set { this.clcVersion = value; }
		}

		//---------------------------
		//		Public constructors
		//---------------------------
		/// <summary>
		/// Constructor, with the default version value..
		/// </summary>
		public XmlProfileColorManagement() : base(defaultVersion, section)
		{
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="copy">The reference to be copied from</param>
		public XmlProfileColorManagement(XmlProfileColorManagement copy) : base(copy)
		{
			this.Type = copy.Type;
			this.Title = copy.Title;
			this.PrinterMediaId = copy.PrinterMediaId;
			this.FilePath = copy.FilePath;
			this.Printer = copy.Printer;
			this.Scanner = copy.Scanner;
			this.InkLevel = copy.InkLevel;
			this.BalanceRed = copy.BalanceRed;
			this.BalanceGreen = copy.BalanceGreen;
			this.BalanceBlue = copy.BalanceBlue;
			this.ClcVersion = copy.ClcVersion;
		}

		/// <summary>
		/// Constructor, so that a profile can be constructed 
		/// with profile file name, without Load being explicitly called.
		/// </summary>
		public XmlProfileColorManagement(string file) : base(file, section)
		{
			Load(file);
		}

		//---------------------------
		//		Non Public methods
		//---------------------------
		static internal bool IsProfile(string file)
		{
			// Supplies this class's section name to the general IsProfile overload.
			return IsProfile(file, section);
		}

		/// <summary>
		/// Load a Clc profile. Read common profile items. Read Clc profile items.
		/// </summary>
		internal override bool Load(IReadOnlyProfile profile)
		{
			// The base entries are read first; if that fails, nothing from this section is read
			// and the fields keep their earlier values.
			if (!base.Load(profile))
			{
				return false;
			}

			string typeString = profile.GetValue(section, entryType, "");

			// A missing creation time or type comes back as an empty string, which DateTime.Parse
			// and Enum.Parse reject by throwing. Such a profile therefore leaves Load with an
			// exception rather than a false result.
			this.CreateTime = DateTime.Parse(profile.GetValue(section, entryCreationTime, ""));
			this.Type = (eColorManagementProfileType)Enum.Parse(typeof(eColorManagementProfileType), typeString);
			this.Title = profile.GetValue(section, entryTitle, "");
			this.PrinterMediaId = profile.GetValue(section, entryPrinterMediaId, "");
			this.FilePath = profile.GetValue(section, entryFilePath, "");
			this.Printer = profile.GetValue(section, entryPrinter, "");
			this.Scanner = profile.GetValue(section, entryScanner, "");
			this.InkLevel = profile.GetValue(section, entryInkLevel, 0);
			// Absent balances read as 1.0, which is the normal case for the two ICC types because
			// Save writes balances only for CLC.
			this.BalanceRed = profile.GetValue(section, entryBalanceRed, 1.0);
			this.BalanceGreen = profile.GetValue(section, entryBalanceGreen, 1.0);
			this.BalanceBlue = profile.GetValue(section, entryBalanceBlue, 1.0);
			this.ClcVersion = profile.GetValue(section, entryClcVersion, 0);
			this.DefaultProfile = profile.GetValue(section, entryDefaultProfile, false);

			return true;
		}


		internal override bool Save(AMS.Profile.IProfile profile)
		{
			if (!base.Save(profile))
				return false;
			// Base values are written before this section's entries, the same order Load reads
			// them in.
			profile.SetValue(section, entryType, this.Type);
			profile.SetValue(section, entryTitle, this.Title);
			profile.SetValue(section, entryPrinterMediaId, this.PrinterMediaId);
			profile.SetValue(section, entryFilePath, this.FilePath);
			profile.SetValue(section, entryPrinter, this.Printer);
			profile.SetValue(section, entryScanner, this.Scanner);
			profile.SetValue(section, entryInkLevel, this.InkLevel);
			// Only CLC profiles store balance factors; for the ICC types these entries are left
			// out.
			if (this.Type == eColorManagementProfileType.CLC)
			{
				profile.SetValue(section, entryBalanceRed, this.BalanceRed);
				profile.SetValue(section, entryBalanceGreen, this.BalanceGreen);
				profile.SetValue(section, entryBalanceBlue, this.BalanceBlue);
			}
			profile.SetValue(section, entryClcVersion, this.ClcVersion);
			// DefaultProfile is written for every type, and Load reads it as false when absent.
			profile.SetValue(section, entryDefaultProfile, this.DefaultProfile);

			return true;
		}
	}
}
