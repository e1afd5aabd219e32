/*
 * Holds one color management profile: its type, title, media and device names, ink level,
 * per-channel color balance, version and printer color space. These are read and written as
 * entries of the COLOR MANAGEMENT PROFILE section. Each constructor first calls Initialize to set
 * defaults. The default constructor keeps them, the copy constructor takes most fields from
 * another profile, and the file constructor passes the path to Load. Load and Save run the base
 * class step first and return false if it fails.
 */
using System;
using System.IO;
using AMS.Profile;
using IxnoRel.StateMachine.Multipage;
using IxnoRel.StateMachine.Properties;
using IxnoRel.StateMachine.Settings;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using IxnoRel.Primitives;
using TELSALIA.Logic.OS;

using LogLevel = GalretiaLog.Log.Level;

namespace IxnoRel.StateMachine.XmlProfile
{
    public class XmlProfileColorManagement : XmlProfileBase

    {
        const int defaultVersion = 1;
        const string section = "COLOR MANAGEMENT PROFILE";

        const string entryType = "Type";
        const string entryTitle = "Title";
        const string entryPrinterMediaId = "Printer Media ID";
        const string entryFilePath = "File Path";
        const string entryPrinter = "Printer";
        const string entryScanner = "Scanner";
        const string entryInkLevel = "Ink Level";
        const string entryBalanceRed = "Balance Red";
        const string entryBalanceGreen = "Balance Green";
        const string entryBalanceBlue = "Balance Blue";
        const string entryClcVersion = "CLC Version";
        const string entryDefaultProfile = "Default Profile";
        const string entryPrinterColorSpace = "Printer Color Space";

        public XmlProfileColorManagement() : base(defaultVersion, section)
        {
            Initialize();
            PrinterColorSpace = PrinterColorSpaceType.SGray;
        }

        /// <summary>
        /// DefaultProfile and CreateTime are not copied, so a copy stays non-default and is stamped
        /// with the current time by Initialize.
        /// </summary>
        public XmlProfileColorManagement(XmlProfileColorManagement copy) : base(copy)
        {
            Initialize();
            Type = copy.Type;
            Title = copy.Title;
            PrinterMediaId = copy.PrinterMediaId;
            FilePath = copy.FilePath;
            Printer = copy.Printer;
            Scanner = copy.Scanner;
            InkLevel = copy.InkLevel;
            BalanceRed = copy.BalanceRed;
            BalanceGreen = copy.BalanceGreen;
            BalanceBlue = copy.BalanceBlue;
            ClcVersion = copy.ClcVersion;
            PrinterColorSpace = copy.PrinterColorSpace;
        }

        /// <summary>
        /// Defaults are set before loading, so any property the load leaves untouched keeps its
        /// Initialize value.
        /// </summary>
        public XmlProfileColorManagement(string file) : base(file, section)
        {
            Initialize();

            Load(file);
        }

        private void Initialize()
        {
            CreateTime = DateTime.Now;
            Type = ColorManagementProfileType.CLC;
            Title = "";
            PrinterMediaId = "";
            FilePath = "";
            Printer = "";
            Scanner = "";
            InkLevel = 100;
            BalanceRed = 1.0;
            BalanceGreen = 1.0;
            BalanceBlue = 1.0;
            DefaultProfile = false;
            ClcVersion = 1;
            PrinterColorSpace = PrinterColorSpaceType.SGray;
        }

        public DateTime CreateTime { get; set; }
        public ColorManagementProfileType Type { get; set; }
        public string Title { get; set; }
        public string PrinterMediaId { get; set; }
        public string FilePath { get; set; }
        public string Printer { get; set; }
        public string Scanner { get; set; }
        public int InkLevel { get; set; }
        public double BalanceRed { get; set; }
        public double BalanceGreen { get; set; }
        public double BalanceBlue { get; set; }
        public bool DefaultProfile { get; set; }
        public int ClcVersion { get; set; }
        public PrinterColorSpaceType PrinterColorSpace { get; set; }

        /// <summary>
        /// Divides each balance by the geometric mean of the three, so the results multiply to 1
        /// while keeping their ratios. For 2, 2 and 2 the mean is 2 and all three become 1; for 2,
        /// 1 and 0.5 the product is already 1 and they come back unchanged.
        /// </summary>
        public void BalanceLuminosityAdjusted(ref double red, ref double green, ref double blue)
        {
            // A balance near zero is only logged; the math still runs, and an exact zero makes the
            // denominator 0, so the divisions give infinity or NaN.
            if (Math.Abs(BalanceRed) < 0.000001 || Math.Abs(BalanceGreen) < 0.000001 || Math.Abs(BalanceBlue) < 0.000001)
            {
                GalretiaLog.Log.WriteLine(LogLevel.Error, "Balance = 0");
            }

            double denominator = Math.Pow(BalanceRed*BalanceGreen*BalanceBlue, 1.0/3.0);
            red = BalanceRed/denominator;
            green = BalanceGreen/denominator;
            blue = BalanceBlue/denominator;
        }

        /// <summary>
        /// Hides the base IsProfile and checks the file against this class's section name.
        /// </summary>
        internal static new bool IsProfile(string file)
        {
            return XmlProfileBase.IsProfile(file, section);
        }

        /// <summary>
        /// Missing entries fall back to the defaults given in each call, which for InkLevel (0) and
        /// ClcVersion (0) differ from Initialize (100 and 1).
        /// </summary>
        protected override bool Load(IReadOnlyProfile profile)
        {
            if (!base.Load(profile)) return false;

            // An absent Type entry passes an empty string to Enum.Parse, which throws; parsing
            // ignores case.
            string entryColorManagementType = profile.GetValue(section, entryType, "");
            Type = (ColorManagementProfileType) Enum.Parse(typeof (ColorManagementProfileType), entryColorManagementType, true);

            // Likewise an absent Creation Time makes DateTime.Parse throw, so the load ends with
            // an exception rather than false.
            CreateTime = DateTime.Parse(profile.GetValue(section, "Creation Time", ""));
            Title = profile.GetValue(section, entryTitle, "");
            PrinterMediaId = profile.GetValue(section, entryPrinterMediaId, "");
            FilePath = profile.GetValue(section, entryFilePath, "");
            Printer = profile.GetValue(section, entryPrinter, "");
            Scanner = profile.GetValue(section, entryScanner, "");
            InkLevel = profile.GetValue(section, entryInkLevel, 0);
            BalanceRed = profile.GetValue(section, entryBalanceRed, 1.0);
            BalanceGreen = profile.GetValue(section, entryBalanceGreen, 1.0);
            BalanceBlue = profile.GetValue(section, entryBalanceBlue, 1.0);

            ClcVersion = profile.GetValue(section, entryClcVersion, 0);

            DefaultProfile = profile.GetValue(section, entryDefaultProfile, false);

            string entryPrinterColorSpaceType = profile.GetValue(section, entryPrinterColorSpace, "");
            // An empty or absent color space entry falls back to SGray.
            if (entryPrinterColorSpaceType == "")
            {
                PrinterColorSpace = PrinterColorSpaceType.SGray;
            }
            else
            {
                PrinterColorSpace = entryPrinterColorSpaceType.ToPrinterColorSpaceType();                
            }

            return true;
        }

        protected override bool Save(IProfile profile)
        {
            if (!base.Save(profile)) return false;

            profile.SetValue(section, entryType, Type);
            profile.SetValue(section, entryTitle, Title);
            profile.SetValue(section, entryPrinterMediaId, PrinterMediaId);
            profile.SetValue(section, entryFilePath, FilePath);
            profile.SetValue(section, entryPrinter, Printer);
            profile.SetValue(section, entryScanner, Scanner);
            profile.SetValue(section, entryInkLevel, InkLevel);
            // Balances are written only for CLC profiles; other types load back with the 1.0
            // fallbacks unless the file already holds those entries.
            if (Type == ColorManagementProfileType.CLC)
            {
                profile.SetValue(section, entryBalanceRed, BalanceRed);
                profile.SetValue(section, entryBalanceGreen, BalanceGreen);
                profile.SetValue(section, entryBalanceBlue, BalanceBlue);
            }

            profile.SetValue(section, entryClcVersion, ClcVersion);

            profile.SetValue(section, entryDefaultProfile, DefaultProfile);

            profile.SetValue(section, entryPrinterColorSpace, PrinterColorSpace);

            return true;
        }
    }
}
