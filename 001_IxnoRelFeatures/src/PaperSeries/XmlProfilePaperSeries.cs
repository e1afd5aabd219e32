/*
 * Persists one input/output format in a single profile section and rebuilds it on load. A format
 * is stored either as a sized entry (paper series, size method, width, length, units) or as a
 * scale entry (scale, auto-scale), tagged by a private type enum that is parsed back by name. Save
 * writes every key for either kind, filling unused ones with defaults. Load reads all keys before
 * choosing which format object to build. One constructor wraps an existing format for saving; the
 * other hands a file to the base for loading.
 */
using System;
using System.Globalization;

using AMS.Profile;

using IxnoRel.Primitives;
using IxnoRel.Primitives.InputOutputFormat;


namespace IxnoRel.Features.PaperSeries {
    public class XmlProfilePaperSeries : XmlProfileBase {
        #region Public Variables

        /// <summary>
        /// Set by the first constructor or by Load. Load leaves it unchanged when the stored type
        /// has no matching case.
        /// </summary>
        internal InputOutputFormatBase format;		//current input/output format

        #endregion

        #region Private Constants

        private const int defaultVersion = 1;
        /// <summary>
        /// Every key this class reads or writes lives under this one section, and IsProfile passes
        /// it to the base check.
        /// </summary>
        private const string section = "PAPER SERIES PROFILE";

        private const string entryType = "Type";
        private const string entryName = "Name";
        /// <summary>
        /// Load looks up values by these key strings, so renaming one makes older profiles fail to
        /// parse.
        /// </summary>
        private const string entryPaperSeries = "Paper Serie";
        private const string entrySizeMethod = "Size Method";
        private const string entryWidth = "Width";
        private const string entryLength = "Length";
        private const string entryUnits = "Units";
        private const string entryScale = "Scale";
        private const string entryAutoScale = "AutoScale";

        #endregion

        #region Private Enums

        /// <summary>
        /// Parsed back from text with Enum.Parse, so renaming a member breaks existing profiles.
        /// </summary>
        private enum eFormatType {
            SIZE,					//preset size
            SCALE					//scale
        };

        #endregion

        #region Public Methods

        public XmlProfilePaperSeries(InputOutputFormatBase format)
            :
            base(defaultVersion, section) {
            this.format = format;
        }

        public XmlProfilePaperSeries(string file)
            :
            base(file, section) {
            Load(file);
        }


        #endregion

        #region Internal methods

        internal static bool IsProfile(string file) { return IsProfile(file, section); }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Loads class variables from xml profile
        /// </summary>
        /// <param name="profile">Profile</param>
        /// <returns>Successful</returns>
        protected override bool Load(IReadOnlyProfile profile) {
            // The base load runs first. If it fails, no key of this section is read and format
            // stays as it was.
            if (!base.Load(profile)) return false;

            string typeText = profile.GetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryType, "");
            // Enum.Parse throws on an empty or unknown name, and the match is case-sensitive. A
            // missing Type, Paper Serie, Size Method or Units key therefore makes Load throw
            // rather than return false.
            eFormatType type = (eFormatType) Enum.Parse(typeof(eFormatType), typeText);

            string name = profile.GetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryName, "");

            string paperSerieText = profile.GetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryPaperSeries, "");
            PaperSeriesType paperSerie = (PaperSeriesType) Enum.Parse(typeof(PaperSeriesType), paperSerieText);

            string sizeMethodText = profile.GetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entrySizeMethod, "");
            SizeMethodType sizeMethod = (SizeMethodType) Enum.Parse(typeof(SizeMethodType), sizeMethodText);

            // Numeric and boolean keys fall back to 0.0 or false when absent, so only the
            // enum-valued keys are required.
            double width = profile.GetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryWidth, 0.0);
            double length = profile.GetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryLength, 0.0);

            string unitsText = profile.GetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryUnits, "");
            unitType units = (unitType) Enum.Parse(typeof(unitType), unitsText);

            double scale = profile.GetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryScale, 0.0);
            bool autoscale = profile.GetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryAutoScale, false);

            // Every key, including those of the other kind, is parsed before this switch. A scale
            // profile therefore still needs valid paper series, size method and units text.
            switch (type) {
                case eFormatType.SIZE:
                    format = new InputOutputFormatSize(name, paperSerie, sizeMethod, width, length, units);
                    break;
                case eFormatType.SCALE:
                    format = new InputOutputFormatScale(name, scale, autoscale);
                    break;
                // Reached only when Type parses to a value outside the enum, such as a numeric
                // string like "7". It logs the problem and still returns true.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Invalid type {0}.", type));
                    break;
            }

            return true;
        }

        /// <summary>
        /// Saves class variables to xml profile
        /// </summary>
        /// <param name="profile">Profile</param>
        /// <returns>Successful</returns>
        protected override bool Save(IProfile profile) {
            // If the base save fails, nothing of this section is written.
            if (!base.Save(profile)) return false;

            string name = format.Name;
            eFormatType type;
            // Only these two kinds can be saved. Any other format type logs an error and returns
            // false before any key is written.
            if (format is InputOutputFormatSize) {
                type = eFormatType.SIZE;
            } else if (format is InputOutputFormatScale) {
                type = eFormatType.SCALE;
            } else {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Invalid type {0}.", format.GetType()));
                return false;
            }

            // Defaults for fields the chosen kind does not use, so every key is always written.
            // For example, a scale format saves width and length as 0 and paper series as CUSTOM.
            PaperSeriesType paperSerie = PaperSeriesType.CUSTOM;
            SizeMethodType sizeMethod = SizeMethodType.MANUAL;
            double width = 0;
            double length = 0;
            unitType units = GalretiaUnits.CurrentUnits;
            double scale = 0;
            bool autoscale = false;

            switch (type) {
                case eFormatType.SIZE:
                    var formatSize = (InputOutputFormatSize) format;
                    paperSerie = formatSize.PaperSerie;
                    sizeMethod = formatSize.SizeMethod;
                    width = formatSize.Width;
                    length = formatSize.Length;
                    // Units come from the current global setting both here and in the default,
                    // never from the format itself.
                    units = GalretiaUnits.CurrentUnits;
                    break;
                case eFormatType.SCALE:
                    var formatScale = (InputOutputFormatScale) format;
                    scale = formatScale.Scale;
                    autoscale = formatScale.AutoScale;
                    break;
            }

            // Writing all keys for both kinds ensures Load later finds every enum key it requires.
            profile.SetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryName, name);
            profile.SetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryType, type);
            profile.SetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryPaperSeries, paperSerie);
            profile.SetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entrySizeMethod, sizeMethod);
            profile.SetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryWidth, width);
            profile.SetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryLength, length);
            profile.SetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryUnits, units);
            profile.SetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryScale, scale);
            profile.SetValue(XmlProfilePaperSeries.section, XmlProfilePaperSeries.entryAutoScale, autoscale);

            return true;
        }
        #endregion
    }
}
