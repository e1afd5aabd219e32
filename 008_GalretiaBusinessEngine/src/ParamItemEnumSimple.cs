/*
 * Restricts a parameter of type T to a list of allowed values, each paired with a display string
 * at the same index. Callers set the source lists through SetValidEnumsUnfiltered, and an optional
 * filter narrows them. The filtered lists are cached and rebuilt lazily on the first read after
 * either input changes. Setting values, the correction hook on m_var, Default, and loading and
 * saving all read the filtered lists, so they do nothing useful until the source lists are set.
 */
using AMS.Profile;
using GalretiaLog;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System;

namespace Galretia.BusinessEngine
{
    public class ParamItemEnumSimple<T> : ParamItemSimple<T>
    {
        /// <summary>
        /// Filtered caches. Null means stale, and the next read of ValidEnums or ValidEnumStrings
        /// rebuilds them. Entry i of one always pairs with entry i of the other.
        /// </summary>
        List<T> _ValidEnums;
        List<string> _ValidEnumStrings;
        IList<T> _ValidEnumsFilter;
        /// <summary>
        /// Source lists set by SetValidEnumsUnfiltered. Both stay null until it is called.
        /// </summary>
        List<T> _ValidEnumsUnfiltered;
        List<string> _ValidEnumStringsUnfiltered;

        internal ParamItemEnumSimple(ref CTParameter<Boolean> inPreset, PARAMETER_ID param) : base(ref inPreset, param)
        {
            // Routes every value checked by m_var through ValidateValue, which swaps values
            // outside the allowed list for Default.
            m_var.CheckAndCorrectValue += this.ValidateValue;
        }

        internal static ParamItemEnumSimple<T> CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            var paramInPreset1 = ParamItemSimple<T>.CreateNewInPreset(paramInPreset, bIsInPreset);
            return new ParamItemEnumSimple<T>(ref paramInPreset1, param);

        }

        public override T Default
        {
            get
            {
                // With no filter, the base default is returned even if it is not allowed. With
                // base default 3 and filter {1,2}, the result is ValidEnums[0], the first filtered
                // value.
                if (ValidEnumsFilter == null || ValidEnumsFilter.Contains(base.Default))
                    return base.Default;
                else if (ValidEnums != null && ValidEnums.Count > 0)
                    return ValidEnums[0];
                else
                    return default(T);
            }
        }

        public List<T> ValidEnums
        {
            get
            {
                // If the source lists were never set, the rebuild leaves this null, so the getter
                // returns null.
                if (_ValidEnums == null)
                    this.UpdateFilteredEnumsAndStrings();
                return _ValidEnums;
            }
        }

        public List<string> ValidEnumStrings
        {
            get
            {
                if (_ValidEnumStrings == null)
                    this.UpdateFilteredEnumsAndStrings();
                return _ValidEnumStrings;
            }
        }

        void ClearValidEnumsFiltered()
        {
            _ValidEnums = null;
            _ValidEnumStrings = null;
        }

        public virtual IList<T> ValidEnumsFilter
        {
            get
            {
                return _ValidEnumsFilter;
            }
            set
            {
                _ValidEnumsFilter = value;
                // Clearing the caches makes the next ValidEnums read apply the new filter.
                ClearValidEnumsFiltered();
            }
        }

        void UpdateFilteredEnumsAndStrings()
        {
            // With no source lists, the caches stay null, which callers read as "no allowed
            // values".
            if(_ValidEnumsUnfiltered == null || _ValidEnumStringsUnfiltered == null)
            {
                _ValidEnums = null;
                _ValidEnumStrings = null;
                return;
            }
            if (_ValidEnumsFilter == null)
            {
                _ValidEnums = new List<T>(_ValidEnumsUnfiltered);
                _ValidEnumStrings = new List<string>(_ValidEnumStringsUnfiltered);
                return;
            }
            _ValidEnums = new List<T>();
            _ValidEnumStrings = new List<string>();
            // Walks the unfiltered order and copies the string at the same index. So source
            // {A,B,C} with filter {C,A} yields {A,C} and their two strings.
            for (int i = 0; i < _ValidEnumsUnfiltered.Count; i++)
            {
                if (_ValidEnumsFilter.Contains(_ValidEnumsUnfiltered[i]))
                {
                    _ValidEnums.Add(_ValidEnumsUnfiltered[i]);
                    _ValidEnumStrings.Add(_ValidEnumStringsUnfiltered[i]);
                }
            }
        }

        internal void SetValidValue()
        {
            if (ValidEnums == null || ValidEnums.Count <= 0)
            {
                Log.WriteLine(Log.Level.ERROR_, "No valid values");
                return;
            }

            // Picks the first filter entry that is also allowed, in filter order, before falling
            // back to the first allowed value. For example, filter {C,A} with allowed {A,C} picks
            // C.
            if (ValidEnumsFilter != null)
            {
                foreach (T t in ValidEnumsFilter)
                {
                    if (ValidEnums.Contains(t))
                    {
                        Value = t;
                        return;
                    }
                }
            }

            Value = ValidEnums[0];
        }

        internal void SetValidEnumsUnfiltered(IList<T> validEnums)
        {
            if (validEnums == null)
                SetValidEnumsUnfiltered(null, null);
            else
            {
                // Display strings default to each value's ToString.
                IList<string> strings = new List<string>();
                for (int i = 0; i < validEnums.Count; i++)
                {
                    strings.Add(validEnums[i].ToString());
                }
                SetValidEnumsUnfiltered(validEnums, strings);
            }
        }

        internal void SetValidEnumsUnfiltered(IList<T> validEnums, IList<string> validEnumStrings)
        {
            if (validEnums == null)
                validEnums = new List<T>();
            if (validEnumStrings == null)
                validEnumStrings = new List<string>();
            // A length mismatch is only logged, and both lists are still stored.
            if (validEnums.Count != validEnumStrings.Count)
                Log.WriteLine(Log.Level.ERROR_, "Length of enums and strings differ.");
            // Copies the inputs, so later edits to the caller's lists do not change the stored
            // ones.
            _ValidEnumsUnfiltered = new List<T>(validEnums);
            _ValidEnumStringsUnfiltered = new List<string>(validEnumStrings);
            ClearValidEnumsFiltered();
        }

        protected override bool ValidateValue(ref object newval, object value)
        {
            // Rejects the change when no allowed list exists yet.
            if (ValidEnums == null)
            {
                Log.WriteLine(Log.Level.ERROR_, string.Format(CultureInfo.InvariantCulture, @"_ValidEnums == null ({0})", m_var));
                return false;
            }

            if (ValidEnums.Contains((T)value)) 
                return true;

            // A value outside the list is replaced by Default and accepted, rather than rejected.
            newval = Default;
            return true;
        }

        internal override object LoadSetting(IReadOnlyProfile profile, string presetname)
        {
            // Forwards to the generic loader with this item's variable.
            return this.LoadSetting<T>(profile, presetname, m_var);
        }

        /// <summary>
        /// Same as the other overload, but also passes back unValidated from the generic loader.
        /// </summary>
        internal object LoadSetting(IReadOnlyProfile profile, string presetname, out object unValidated)
        {
            return this.LoadSetting<T>(profile, presetname, m_var, out unValidated);
        }

        internal void SaveSetting(IProfile profile, string sSection, string name)
        {
            // Reads the cache field directly, so a cleared or never-built cache falls through to
            // the generic save. Otherwise a stored value that equals a display string is mapped
            // back to the value at that index. A value whose text is empty is not written.
            if (_ValidEnumStrings != null)
            {
                object v = m_var.Get();
                for (int i = 0; i < _ValidEnumStrings.Count; ++i)
                {
                    if (v.Equals(_ValidEnumStrings[i]))
                    {
                        v = ValidEnums[i];
                        break;
                    }
                }
                if (v.ToString().Length > 0) profile.SetValue(sSection, name, v);
            }
            else
                this.SaveSetting<T>(profile, sSection, m_var);
        }

        public string ValueLocalized
        {
            get
            {
                var val = Value;
                // Returns the paired display string when the value is allowed, otherwise its
                // ToString.
                if (ValidEnumStrings != null && ValidEnums.Contains(val))
                    return ValidEnumStrings[ValidEnums.IndexOf(val)];
                return val.ToString();
            }
            set
            {
                // Looks the text up among the display strings and sets the value at that index. It
                // calls the base setter, because the value already comes from the allowed list.
                // Unknown text is only logged, and the value stays unchanged.
                if (ValidEnumStrings != null && ValidEnumStrings.Contains(value.ToString()))
                    base.DoSetValue(ValidEnums[ValidEnumStrings.IndexOf(value.ToString())]);
                else Log.WriteLine(Log.Level.ERROR_,
                        string.Format(CultureInfo.InvariantCulture, @"_ValidEnumStrings does not contain {0}.", value));
            }
        }

        protected override void DoSetValue(T value)
        {
            // Accepts an allowed value directly. A value whose ToString equals a display string is
            // replaced by the paired value. Anything else is logged and leaves the current value
            // unchanged.
            if (ValidEnums != null && ValidEnums.Contains(value))
            {
                base.DoSetValue(value);
            }
            else if (ValidEnumStrings != null && ValidEnumStrings.Contains(value.ToString()))
            {
                base.DoSetValue(ValidEnums[ValidEnumStrings.IndexOf(value.ToString())]);
            }
            else
            {
                Log.WriteLine(Log.Level.ERROR_,
                        string.Format(CultureInfo.InvariantCulture, @"_ValidEnums and _ValidEnumStrings does not contain {0}.", value));
            }
        }
    }
}
