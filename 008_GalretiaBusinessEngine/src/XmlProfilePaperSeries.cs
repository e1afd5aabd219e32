/*
 * Stores one output format in the "PAPER SERIES PROFILE" section of a profile and rebuilds it
 * later. Save works out whether the held format is a size format or a scale format and writes
 * every entry, filling the ones the other kind lacks with defaults. Load reads all those entries
 * back, turns the stored names into enum values, and builds a new format of the recorded kind. One
 * constructor wraps an existing format for saving, and the other fills the format from a file.
 */
using System;
using System.Globalization;

using AMS.Profile;
using GalretiaLog;

namespace Galretia.BusinessEngine
    {
    public class XmlProfilePaperSeries : XmlProfileBase
        {
        // The format for printing
        enum eFormatType { SIZE, SCALE }

        // The default values for the profile
        private const int defaultVersion = 1;
        /// <summary>
        /// This section name is shared by IsProfile, Load and Save, and the entry names below must
        /// match between Load and Save.
        /// </summary>
        private const string section     = "PAPER SERIES PROFILE";
        private const string entryType   = "Type";
        private const string entryName   = "Name";

        private const string entryPaperSeries  = "Paper Serie";
        private const string entrySizeMethod   = "Size Method";
        private const string entryWidth        = "Width";
        private const string entryLength       = "Length";
        private const string entryUnits        = "Units";

        private const string entryScale        = "Scale";
        private const string entryAutoScale    = "AutoScale";

        // the format reference
        internal InputOutputFormatBase format;

        /// <summary>
        /// This constructor only keeps the given format for a later Save and reads nothing.
        /// </summary>
        public XmlProfilePaperSeries(InputOutputFormatBase format)
            : base(defaultVersion, section)
            {
            this.format = format;
        }
        
        public XmlProfilePaperSeries(string file)
            : base(file, section)
            {
            Load(file);
            }

        /// <summary>
        /// The check is delegated to the base class, using this class's section name.
        /// </summary>
        internal static bool IsProfile(string file)
            {
            return XmlProfileBase.IsProfile(file, section);
            }

        internal override bool Load(IReadOnlyProfile profile)
            {
            if (!base.Load(profile))
                return false;

            // Now read the entries
            string str1 = profile.GetValue(section, entryType, "");
            // A missing entry comes back as the empty string, and Enum.Parse throws on that, so
            // Type, series, method and units must all be present even when the stored kind does
            // not use them.
            eFormatType type = (eFormatType) Enum.Parse(typeof(eFormatType), str1);

            string name = profile.GetValue(section, entryName, "");

            // the size
            string strS = profile.GetValue(section, entryPaperSeries, "");
            PAPERSERIES serie = (PAPERSERIES) Enum.Parse(typeof(PAPERSERIES), strS);

            string strM =  profile.GetValue(section, entrySizeMethod, "");
            SIZEMETHOD method = (SIZEMETHOD) Enum.Parse(typeof(SIZEMETHOD), strM);

            // Missing numeric entries fall back to 0, and a missing AutoScale falls back to false.
            double width    = profile.GetValue(section, entryWidth,    (double) 0);
            double length   = profile.GetValue(section, entryLength,   (double) 0);

            string strU     = profile.GetValue(section, entryUnits, ""); 
            GalretiaUnits.unitType units = (GalretiaUnits.unitType)
                Enum.Parse(typeof(GalretiaUnits.unitType),strU);;

            // the scale
            double scale     = profile.GetValue(section, entryScale,     (double) 0);

            // The autoscaling
            bool   autoscale  = profile.GetValue(section, entryAutoScale, (bool) false);

            // set the thing
            switch (type)
                {
                // Only the values for the recorded kind reach the new format, and the rest are
                // read and dropped.
                case eFormatType.SCALE:
                    format = new InputOutputFormatScale(name, scale, autoscale);
                    break;
                case eFormatType.SIZE:
                    format = new InputOutputFormatSize (name, serie, method, width, length, units);
                    break;
                // This is reached only when Type parses to a value outside the two declared names,
                // for example a numeric string. The format is then left unchanged and Load still
                // returns true.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR,
                        string.Format(CultureInfo.InvariantCulture,
                        "Invalid type {0}.", type));
                    break;
                }

            return true;
            }

        internal override bool Save(IProfile profile)
            {
            if (!base.Save(profile))
                return false;

            string name = format.Name;
            eFormatType type;
            if (format is InputOutputFormatSize)
                type = eFormatType.SIZE;
            else if (format is InputOutputFormatScale)
                type = eFormatType.SCALE;
            else
                {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR,
                    string.Format(CultureInfo.InvariantCulture,
                    "Invalid type {0}.", format.GetType()));

                // A format of any other kind is logged and nothing is written.
                return false;
                }

            // prepare some defaults
            PAPERSERIES   serie    = PAPERSERIES.CUSTOM;
            SIZEMETHOD    method   = SIZEMETHOD.FIXEDSIZE;
            double        width    = 0;
            double        length   = 0;
            GalretiaUnits.unitType units  = GalretiaUnits.CurrentUnits;
            double        scale    = 0;
            bool          autoscale = false;

            // cast to the corresponding type
            switch (type)
                {
                case eFormatType.SIZE:
                    InputOutputFormatSize format1 = (InputOutputFormatSize) format;
                    serie  = format1.PaperSerie;
                    method = format1.SizeMethod;
                    width  = format1.Width;
                    length = format1.Length;
                    // The units are taken from GalretiaUnits.CurrentUnits, not from the format
                    // being saved.
                    units  = GalretiaUnits.CurrentUnits;
                    break;

                case eFormatType.SCALE:
                    InputOutputFormatScale format2 = (InputOutputFormatScale) format;
                    scale     = format2.Scale;
                    autoscale = format2.AutoScale;
                    break;
                }

            // Save the entries
            profile.SetValue(section, entryName,        name);

            // All eight entries are written on every save, whatever the kind, so that Load can
            // parse each of them.
            profile.SetValue(section, entryType,        type);
            profile.SetValue(section, entryPaperSeries, serie);
            profile.SetValue(section, entrySizeMethod,  method);
            profile.SetValue(section, entryWidth,       width);
            profile.SetValue(section, entryLength,      length);
            profile.SetValue(section, entryUnits,       units);
            profile.SetValue(section, entryScale,       scale);
            profile.SetValue(section, entryAutoScale,   autoscale);

            return true;
            }
        }
    }
