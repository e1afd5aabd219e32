/*
 * Holds one snapshot of print and save settings. These are the selected preset and two preset name
 * lists, the input size and resolution, eject, image, handling and speed options, and the printer,
 * copies, quality and media. It also holds nesting and order flags and the folder, file name and
 * type to save as. Value equality lets a caller tell whether any setting changed between two
 * snapshots. Scalars are compared directly and both preset lists item by item in order. As a
 * struct, a copy shares the same list objects rather than their contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace INextimage.Status
{
    public struct SettingsStatus : IEquatable<SettingsStatus>
    {
        public string Preset;
        public List<string> StarPresetList;
        public List<string> NormalPresetList;
        public string InputSize;
        public int Resolution;
        public string EjectDirection;
        public string ImageType;
        public bool SoftHandling;
        public string SpeedControl;
        public bool? ExtendedThickness;
        public string Printer;
        public int Copies;
        public string Quality;
        public string Media;
        public bool Nesting;
        public bool ReverseOrder;
        public string SaveIn;
        public string FileName;
        public string SaveAsType;

        /// <summary>
        /// A null list matches only null, so an empty list and null differ. ExtendedThickness uses
        /// the lifted nullable ==, so null equals null but null differs from false. The string
        /// fields compare ordinally and case-sensitively.
        /// </summary>
        public bool Equals(SettingsStatus other)
        {
            return
                Preset == other.Preset &&
                ((StarPresetList == null && other.StarPresetList == null) || (StarPresetList != null && other.StarPresetList != null && StarPresetList.SequenceEqual(other.StarPresetList))) &&
                ((NormalPresetList == null && other.NormalPresetList == null) || (NormalPresetList != null && other.NormalPresetList != null && NormalPresetList.SequenceEqual(other.NormalPresetList))) &&
                InputSize == other.InputSize &&
                Resolution == other.Resolution &&
                EjectDirection == other.EjectDirection &&
                ImageType == other.ImageType &&
                SoftHandling == other.SoftHandling &&
                SpeedControl == other.SpeedControl &&
                ExtendedThickness == other.ExtendedThickness &&
                Printer == other.Printer &&
                Copies == other.Copies &&
                Quality == other.Quality &&
                Media == other.Media &&
                Nesting == other.Nesting &&
                ReverseOrder == other.ReverseOrder &&
                SaveIn == other.SaveIn &&
                FileName == other.FileName &&
                SaveAsType == other.SaveAsType;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Rejects any object that is not a boxed SettingsStatus before the unboxing cast.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((SettingsStatus)obj);
        }

        /// <summary>
        /// Delegates to the typed Equals, so == compares every field's contents.
        /// </summary>
        public static bool operator ==(SettingsStatus left, SettingsStatus right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(SettingsStatus left, SettingsStatus right)
        {
            return !(left == right);
        }
    }
}
