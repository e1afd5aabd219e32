/*
 * Keeps a printer preset as ordered name/value pairs in the "PRINTER PRESET" section of an XML
 * profile read and written through AMS.Profile. Save and Load override the base class and always
 * run the base step first. A false result from the base stops the step before any preset entries
 * are touched. A static helper reads the printer name from a preset file without loading the whole
 * preset.
 */
using IxnoRel.Primitives;
using System;
using System.Collections.Generic;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public class XmlProfilePrinter : XmlProfileBase
    {
        private const int defaultVersion = 1;
        private const string section = "PRINTER PRESET";

        public XmlProfilePrinter()
			: base(defaultVersion, section)
		{
            // PropertyKeys keeps insertion order, which Save follows, while Properties holds the
            // values.
            PropertyKeys = new List<string>();
            Properties = new Dictionary<string, object>();
        }

        public List<string> PropertyKeys { get; private set; }
        public Dictionary<string, object> Properties { get; private set; }

        /// <summary>
        /// Duplicates are not checked. For example, adding "A"=1 and then "A"=2 leaves PropertyKeys
        /// as [A, A] and Properties[A]=2, so Save writes A twice, both times with the value 2.
        /// </summary>
        public void AddProperty(string property, object value)
        {
            PropertyKeys.Add(property);
            Properties[property] = value;
        }

        internal static bool IsPreset(string file)
        {
            return IsProfile(file, section);
        }

        /// <summary>
        /// Returns an empty string if the section or the entry is missing or the read throws. A
        /// stored value that is not a string makes the cast throw, and that is also caught and
        /// gives "".
        /// </summary>
        internal static string PrinterName(string file)
        {

            try
            {
                AMS.Profile.IReadOnlyProfile profile = new AMS.Profile.Xml(file);
                if (!profile.HasSection(section))
                    return "";

                object value = profile.GetValue(section, "IMG_IO_P_PrinterName");
                if (value == null)
                    return "";

                return (string)value;
            }
            catch (Exception)
            {
                return "";
            }
        }

        protected override bool Save(AMS.Profile.IProfile profile)
        {
            if (!base.Save(profile))
				return false;

            foreach (string k in PropertyKeys)
            {
                profile.SetValue(section, k, Properties[k]);
            }

			return true;
        }
		protected override bool Load(AMS.Profile.IReadOnlyProfile profile)
        {
			if (!base.Load(profile))
				return false;

            // The lists are cleared first, so a Load replaces any properties already held instead
            // of merging with them.
            PropertyKeys.Clear();
            Properties.Clear();

            string[] keys = profile.GetEntryNames(section);
            foreach (string k in keys)
            {
                // These two names are compared case-insensitively and skipped, so they never
                // become preset properties and are not written back by Save.
                if (k.Equals("Version", StringComparison.OrdinalIgnoreCase) ||
                    k.Equals("Creation Time", StringComparison.OrdinalIgnoreCase))
                    continue;

                object value = profile.GetValue(section, k);
                AddProperty(k, value);
            }

			return true;
		}
	}
}
