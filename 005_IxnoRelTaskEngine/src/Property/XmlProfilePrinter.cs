using System;
using System.Collections.Generic;
using AMS.Profile;

using IxnoRel.Primitives;

namespace IxnoRel.TaskEngine.Property
{
    /// <summary>
    /// XML based profile of printer specifice XML data. Keeps track of same parameters as
    /// old PRINT PRESET section. Individual properties of the XML file
    /// </summary>
    public class XmlProfilePrinter : XmlProfileBase
    {
        #region Constructors & Destructor
        public XmlProfilePrinter()
            : base(defaultVersion, section)
        {
            PropertyKeys = new List<string>();
            Properties = new Dictionary<string, object>();
        }


        #endregion 

        #region Properties
        public List<string> PropertyKeys { get; private set; }

        /// <summary>
        /// Values of the printer properties, by key
        /// </summary>
        public Dictionary<string, object> Properties { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Keeps insertion order in PropertyKeys for saving. Adding an existing key overwrites its
        /// value but lists the key twice, so Save writes it twice.
        /// </summary>
        public void AddProperty(string property, object value)
        {
            PropertyKeys.Add(property);
            Properties[property] = value;
        }

       /// <summary>
       /// Check if a profile is a printer preset.
       /// </summary>
        internal static Boolean IsPreset(string file)
        {
            return IsProfile(file, section);
        }

        /// <summary>
        /// Check if a profile is a printer preset and get the printer key. This
        /// is done by opening the file, look for an IMG_IO_P_PrinterName entry in
        /// the printer preset section. If that entry is found, its string value
        /// is returned. Otherwise empty string is returned.
        /// </summary>
        internal static string PrinterName(string file)
        {
            // Any failure, such as a missing file or bad XML, gives an empty name rather than an
            // exception.
            try
            {
                IReadOnlyProfile profile = new Xml(file);
                if (!profile.HasSection(section))
                {
                    return "";
                }
                object printerName = profile.GetValue(section, "IMG_IO_P_PrinterName");
                if (printerName == null)
                {
                    return "";
                }
                // The cast throws InvalidCastException if the stored value is not a string, and
                // the catch below turns that into an empty name.
                return (string)printerName;
            }
            catch (Exception)
            {
                return "";
            }
        }

        protected override Boolean Save(IProfile profile)
        {
            if (!base.Save(profile))
            {
                return false;
            }
            // Properties are written in the order they were added, after the base entries.
            foreach (string property in PropertyKeys)
            {
                profile.SetValue(section, property, Properties[property]);
            }
            
            return true;
        }

        protected override Boolean Load(IReadOnlyProfile profile)
        {
            if (!base.Load(profile))
            {
                return false;
            }

            // Both collections are cleared first, so a load replaces earlier values rather than
            // merging into them.
            PropertyKeys.Clear();
            Properties.Clear();
            foreach (string property in profile.GetEntryNames(section))
            {
                // These entries are skipped because they are base bookkeeping, so saving after a
                // load does not copy them in as printer properties.
                if (
                    !property.Equals("Version", StringComparison.OrdinalIgnoreCase) &&
                    !property.Equals("Creation Time", StringComparison.OrdinalIgnoreCase)
                    )
                {
                    object value = profile.GetValue(section, property);
                    AddProperty(property, value);
                }
            }
            return true;
        }

        #endregion

        #region Private Members ***********************************************

        private const int defaultVersion = 1;
        private const string section = "PRINTER PRESET";
        #endregion
    }
}
