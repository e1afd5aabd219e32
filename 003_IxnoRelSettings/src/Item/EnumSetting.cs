/*
 * Restricts an enum-typed setting to a configured set of allowed values, each paired with a
 * display string at the same index. Callers first supply the unfiltered value/string pairs through
 * SetValidEnumsUnfiltered. They may then narrow them with ValidEnumsFilter. The filtered pair
 * lists are built lazily on first read and dropped whenever either input changes. Values written
 * to the underlying parameter pass through ValidateValue, which replaces any value outside the
 * filtered list with Default. ValueLocalized and SaveSetting translate between display strings and
 * enum values by shared index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Globalization;
using AMS.Profile;
using IxnoRel.TaskEngine.Property;
using IxnoRel.Settings.Group;

namespace IxnoRel.Settings.Item
{
    public class EnumSetting<T> : SimpleSetting<T>
    {
        #region FIELDS

        /// <summary>Filtered list</summary>
        /// <remarks>Contains only enums, which are also defined in validEnumsFilter</remarks>
        internal List<T> validEnums;

        /// <summary>Filtered list</summary>
        /// <remarks>Strings of filtered enums</remarks>
        protected List<string> validEnumStrings;

        /// <summary>
        /// Optional subset of allowed values; null means no filtering.
        /// </summary>
        private IList<T> validEnumsFilter;
        private List<T> validEnumsUnfiltered;
        /// <summary>
        /// Kept index-aligned with validEnumsUnfiltered; the filtered lists rely on that pairing.
        /// </summary>
        internal List<string> validEnumStringsUnfiltered;

        #endregion

        #region CONSTRUCTOR

        public EnumSetting(CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(inPreset, param)
        {
            // Every value stored in m_var from now on is checked here first, including undo/redo
            // and profile loads that go through Set.
            m_var.CheckAndCorrectValue += ValidateValue;
        }

        public static EnumSetting<T> CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            return new EnumSetting<T>(CreateNewInPreset(paramInPreset, bIsInPreset), param);
        }

        #endregion

        #region PROPERTIES

        public override T Default
        {
            get
            {
                // Keeps the base default when there is no filter or the filter allows it. Example:
                // default A, filter {B, C}, valid values {B, C}: A is rejected and B is returned.
                if ((null == ValidEnumsFilter) || ((ValidEnumsFilter.Contains(base.Default))))
                    return base.Default;

                if (ValidEnums != null && ValidEnums.Count > 0)
                    return ValidEnums[0];

                // Reached only when no valid values exist at all.
                return default(T);
            }
        }

        public List<T> ValidEnums
        {
            get
            {
                // The null check rebuilds after the cache was cleared, but can stay null if no
                // unfiltered lists have been set yet.
                if (validEnums == null)
                    UpdateFilteredEnumsAndStrings();
                return validEnums;
            }
        }

        public List<string> ValidEnumStrings
        {
            get
            {
                if (validEnumStrings == null)
                    UpdateFilteredEnumsAndStrings();
                return validEnumStrings;
            }
        }

        /// <summary>
        /// Clearing rather than rebuilding defers the work to the next ValidEnums or
        /// ValidEnumStrings read.
        /// </summary>
        private void ClearValidEnumsFiltered()
        {
            validEnums = null;
            validEnumStrings = null;
        }

        public virtual IList<T> ValidEnumsFilter
        {
            set
            {
                // Changing the filter does not touch the current value; call SetValidValue to move
                // it into the new range.
                validEnumsFilter = value;
                ClearValidEnumsFiltered();
            }
            get { return validEnumsFilter; }
        }

        /// <summary>
        /// Regenerates filtered lists from unfilterd lists and filter
        /// </summary>
        internal void UpdateFilteredEnumsAndStrings()
        {
            // Without unfiltered lists, both filtered lists stay null, which ValidateValue and
            // SetValidValue treat as having no valid values.
            if ((null == validEnumsUnfiltered) || (null == validEnumStringsUnfiltered))
            {
                validEnums = null;
                validEnumStrings = null;
            }
            else
            {
                if (validEnumsFilter == null)
                {
                    // Copies are made so later changes to the filtered lists do not alter the
                    // unfiltered source.
                    validEnums = new List<T>(validEnumsUnfiltered);
                    validEnumStrings = new List<string>(validEnumStringsUnfiltered);
                }
                else
                {
                    validEnums = new List<T>();
                    validEnumStrings = new List<string>();
                    // Walks by index and adds value and string together, so the filtered lists
                    // keep the same pairing and the order of the unfiltered list.
                    for (int i = 0; i < validEnumsUnfiltered.Count; i++)
                    {
                        if (validEnumsFilter.Contains(validEnumsUnfiltered[i]))
                        {
                            validEnums.Add(validEnumsUnfiltered[i]);
                            validEnumStrings.Add(validEnumStringsUnfiltered[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the value to the first valid enum, which is also passed by the _validEnumsFilter parameter.
        /// If the filter parameter is not set, the value defaults to the first valid enum in list.
        /// </summary>
        public void SetValidValue()
        {
            // Logs and leaves the value unchanged when nothing is allowed.
            if (null == ValidEnums || ValidEnums.Count <= 0)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, "No valid values",
                    nameof(SetValidValue));
                return;
            }

            // Filter order wins: the first filter entry that is also a valid value is chosen, even
            // if it comes later in ValidEnums.
            if (ValidEnumsFilter != null)
            {
                foreach (var val in ValidEnumsFilter)
                {
                    if (ValidEnums.Contains(val))
                    {
                        Value = val;
                        return;
                    }
                }
            }

            Value = ValidEnums[0];
        }

        public void SetValidEnumsUnfiltered()
        {
            // Uses every declared member of T, with display strings equal to the member names.
            SetValidEnumsUnfiltered(Enum.GetValues(typeof(T)).Cast<T>().ToList());
        }

        public void SetValidEnumsUnfiltered(IList<T> validEnums)
        {
            if (null == validEnums)
            {
                SetValidEnumsUnfiltered(null, null);
            }
            else
            {
                IList<string> validStrings = new List<string>();
                for (int i = 0; i < validEnums.Count; i++)
                {
                    // Display strings are the plain ToString names, index-aligned with the values.
                    validStrings.Add(validEnums[i].ToString());
                }

                SetValidEnumsUnfiltered(validEnums, validStrings);
            }
        }

        public void SetValidEnumsUnfiltered(EnumerationResult<T> enumeration)
        {
            // A null enumeration becomes two nulls, which the final overload turns into empty
            // lists.
            SetValidEnumsUnfiltered(enumeration?.Hardcoded, enumeration?.Localized);
        }

        /// <summary>
        /// Sets the unfiltered list of enums and their string counterparts.
        /// </summary>
        /// <param name="validEnums">The list of the unfiltered enums.</param>
        /// <param name="validEnumStrings">The list of the unfiltered strings.</param>
        // ReSharper disable once MemberCanBePrivate.Global
        // class is inherited in generated code
        // ReSharper disable once MemberCanBeProtected.Global
        public void SetValidEnumsUnfiltered(IList<T> validEnums, IList<string> validEnumStrings)
        {
            // Null inputs become empty lists, so the filtered lists become empty rather than null.
            if (null == validEnums)
                validEnums = new List<T>();

            if (null == validEnumStrings)
                validEnumStrings = new List<string>();

            // A count mismatch is only logged; the lists are still stored, and the filtered lists
            // then rely on the strings list being at least as long.
            if (validEnums.Count != validEnumStrings.Count)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, "Length of enums and strings differ.",
                    nameof(SetValidEnumsUnfiltered));
            }

            // Stores copies, so later changes to the caller's lists have no effect here.
            validEnumsUnfiltered = new List<T>(validEnums);
            validEnumStringsUnfiltered = new List<string>(validEnumStrings);
            ClearValidEnumsFiltered();
        }

        protected override bool ValidateValue(ref object newval, object value)
        {
            // With no valid-value list, null passes, and any other value returns false.
            // CTParameter then keeps the value as given, because only a true result applies
            // newval.
            if (ValidEnums == null)
            {
                if (null == newval)
                    return true;

                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error,
                    string.Format(CultureInfo.InvariantCulture, "ValidEnums == null ({0})", m_var),
                    nameof(ValidateValue));
                return false;
            }

            // An allowed value returns true with newval untouched, so it is stored as is.
            if (ValidEnums.Contains((T)value))
            {
                return true;
            }

            // An unknown value is replaced by Default rather than rejected, so Set still stores a
            // change if Default differs from the current value.
            newval = Default;
            return true;
        }

        public override object LoadSetting(IReadOnlyProfile profile, string presetname)
        {
            // Returns the corrected profile value without applying it; the caller decides whether
            // to set it.
            return LoadSetting(profile, presetname, m_var);
        }

        /// <summary>
        /// unValidated receives the same corrected object that is returned.
        /// </summary>
        public object LoadSetting(IReadOnlyProfile profile, string presetname, out object unValidated)
        {
            return base.LoadSetting(profile, presetname, m_var, out unValidated);
        }

        public void SaveSetting(IProfile profile, string sSection, string name)
        {
            // Tests the cached field rather than the property, so a not yet built string list
            // falls through to the generic save.
            if (validEnumStrings != null)
            {
                object val = m_var.Get();

                for (int i = 0, iLen = validEnumStrings.Count; i < iLen; i++)
                {
                    // If the stored value equals one of the display strings, the enum value at the
                    // same index is written instead.
                    if (val.Equals(validEnumStrings[i]))
                    {
                        val = ValidEnums[i];
                        break;
                    }
                }

                // Empty text is skipped, so an entry that would be blank is never written.
                if (val.ToString().Length != 0)
                    profile.SetValue(sSection, name, val);
            }
            else
                SaveSetting(profile, sSection, m_var);
        }

        public string ValueLocalized
        {
            get
            {
                // Matches by name, ignoring case, and returns the display string at the same
                // index.
                string currentValue = Value.ToString();
                int j = ValidEnums.FindIndex(x => currentValue.Equals(x.ToString(), StringComparison.OrdinalIgnoreCase));
                if (j >= 0)
                    return ValidEnumStrings[j];

                // A value not in the list is logged only when a list exists, and its raw name is
                // returned.
                if (ValidEnums != null && ValidEnums.Count > 0)
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error,
                        string.Format(CultureInfo.InvariantCulture,
                            "Value not found." + Environment.NewLine + "ParameterID: {0}" + Environment.NewLine +
                            "ValidEnums: {1}" + Environment.NewLine + "currentValue: {2}",
                            ParameterID,
                            ValidEnums == null ? "null" : String.Join(";", ValidEnums), currentValue),
                        nameof(ValueLocalized));
                }

                return currentValue;
            }
            set
            {
                // The lookup ignores case. A matching entry goes straight to base.DoSetValue,
                // skipping this class's own membership check, since the index already comes from
                // the valid lists.
                var i = ValidEnumStrings.FindIndex(x => x.Equals(value, StringComparison.OrdinalIgnoreCase));
                if (i >= 0)
                {
                    base.DoSetValue(ValidEnums[i]);
                    return;
                }

                // An unknown display string leaves the value unchanged and is logged only when
                // valid values exist.
                if (ValidEnums != null && ValidEnums.Count > 0)
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error,
                        string.Format(CultureInfo.InvariantCulture,
                            "Localized value not found." + Environment.NewLine + "ParameterID: {0}" + Environment.NewLine +
                            "ValidEnumStrings: {1}" + Environment.NewLine + "value: {2}",
                            ParameterID,
                            ValidEnumStrings == null ? "null" : String.Join(";", ValidEnumStrings),
                            value), nameof(ValueLocalized));
                }
            }
        }

        /// <summary>
        /// Accepts a value that is in ValidEnums. Otherwise it accepts a value whose name equals
        /// one of the display strings, using the enum at that index. Anything else is logged and
        /// ignored.
        /// </summary>
        protected override void DoSetValue(T value)
        {
            if (ValidEnums != null && ValidEnums.Contains(value))
            {
                base.DoSetValue(value);
            }
            else
            {
                if (ValidEnumStrings != null && ValidEnumStrings.Contains(value.ToString()))
                {
                    base.DoSetValue(ValidEnums[ValidEnumStrings.IndexOf(value.ToString())]);
                }
                else
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format(CultureInfo.InvariantCulture,
                        "_ValidEnums and _ValidEnumStrings does not contain {0}.", value), nameof(DoSetValue));
                }
            }
        }

        #endregion
    }
}
