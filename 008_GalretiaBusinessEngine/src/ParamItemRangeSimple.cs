/*
 * Parameter items whose numeric values must fall within an inclusive min–max range and, for int
 * and long, on an increment grid. The constructor hooks ValidateValue into the underlying
 * parameter's CheckAndCorrectValue event; it replaces out-of-range or off-grid values with
 * Default. DoSetValue, by contrast, simply drops values outside the range. The read-only variant
 * keeps the value setter internal.
 */
using System;
using System.Globalization;

namespace Galretia.BusinessEngine
{
    public class ParamItemRangeSimple<T> : ParamItemSimple<T>
    {
        /// <summary>
        /// The bounds are inclusive. _inc is used only by ValidateValue for int and long, and a
        /// value of zero or less turns the step check off.
        /// </summary>
        private T _min;
        private T _max;
        private T _inc;

        /// <summary>
        /// ValidateValue is subscribed here, so correction applies from the moment the item is
        /// created.
        /// </summary>
        internal ParamItemRangeSimple(ref CtrlLibrary.CTParameter<bool> inPreset, PARAMETER_ID param)
            : base( ref inPreset, param)
        {
            m_var.CheckAndCorrectValue += ValidateValue;
        }

        /// <summary>
        /// Creates the in-preset flag under paramInPreset with its initial state, then the item
        /// itself.
        /// </summary>
        internal static ParamItemRangeSimple<T> CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset,
                                                          bool bIsInPreset)
        {
            CtrlLibrary.CTParameter<bool> presetflag = ParamItemSimple<T>.CreateNewInPreset(paramInPreset, bIsInPreset);
            return new ParamItemRangeSimple<T>(ref presetflag, param);
        }

        /// <summary>
        /// Stores the bounds as given, without checking that min is no greater than max.
        /// </summary>
        internal void SetRange(T min, T max, T inc)
        {
            _min = min;
            _max = max;
            _inc = inc;
        }
        internal void SetRange(PropertyRange<T> range)
        {
            _min = range.Min;
            _max = range.Max;
            _inc = range.Inc;
        }

        public T Min { get { return _min; } protected set { _min = value; } }
        public T Max { get { return _max; } protected set { _max = value; } }
        public T Increment { get { return _inc; } protected set { _inc = value; } }

        /// <summary>
        /// Only double, int and long within [min, max] reach the base setter. With a range of
        /// 0..100, a value of 150 is dropped and the old value stays; other types are logged and
        /// ignored. No increment check is done here. For a value-type T the null test can never be
        /// true.
        /// </summary>
        protected override void DoSetValue(T value)
        {
            if (_min == null || _max == null)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Debug, "_min == null || _max == null");
                return;
            }
            // Boxing lets the generic values be unboxed as the concrete type that the type test
            // found.
            object min = _min, max = _max;
            object val = value;
            if (value is double)
            {
                if ((double)val >= (double)min && (double)val <= (double)max)
                {
                    base.DoSetValue(value);
                }
            }
            else if (value is int)
            {
                if ((int)val >= (int)min && (int)val <= (int)max)
                {
                    base.DoSetValue(value);
                }
            }
            else if (value is long)
            {
                if ((long)val >= (long)min && (long)val <= (long)max)
                {
                    base.DoSetValue(value);
                }
            }
            else
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Debug, String.Format(CultureInfo.InvariantCulture,
                    "Invalid type {0}, value: {1}", value.GetType(), value));
            }
        }

        /// <summary>
        /// Out-of-range values are replaced with Default, not clamped. The method returns true with
        /// the corrected newval, and false when no range is set or the type is not supported.
        /// </summary>
        protected override bool ValidateValue(ref object newval, object value)
        {
            if (_min == null || _max == null)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Debug, "_min == null || _max == null");
                return false;
            }
            object min = _min, max = _max;
            newval = value;
            if (value is double)
            {
                if ((double)newval < (double)min)
                {
                    newval = Default;
                }
                if ((double)newval > (double)max)
                {
                    newval = Default;
                }
            }
            else if (value is int)
            {
                object inc = _inc;
                if ((int)newval < (int)min)
                {
                    newval = Default;
                }
                if ((int)newval > (int)max)
                {
                    newval = Default;
                }
                // The step is measured from min. With min 0 and inc 5, a value of 37 leaves a
                // remainder of 2 and becomes Default. The check then applies to Default itself.
                if ((int)inc > 0)
                {
                    int rest;
                    Math.DivRem((int)newval - (int)min, (int)inc, out rest);
                    if (rest != 0)
                    {
                        newval = Default;
                    }
                }                
            }
            else if (value is long)
            {
                object inc = _inc;
                if ((long)newval < (long)min)
                {
                    newval = Default;
                }
                if ((long)newval > (long)max)
                {
                    newval = Default;
                }
                if ((long)inc > 0)
                {
                    long rest;
                    Math.DivRem((long)newval - (long)min, (long)inc, out rest);
                    if (rest != 0)
                    {
                        newval = Default;
                    }
                }
            }
            else
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Debug, String.Format(CultureInfo.InvariantCulture, "Invalid type {0}, value: {1}", value.GetType(), value));
                return false;
            }
            return true;
            
        }
    }

    /// <summary>
    /// Range-checked item whose Value can be set only from inside this assembly.
    /// </summary>
    public class ParamItemRangeSimpleReadOnly<T> : ParamItemRangeSimple<T>
    {
        internal ParamItemRangeSimpleReadOnly(ref CtrlLibrary.CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(ref inPreset, param)
        {
        }

        internal static ParamItemRangeSimpleReadOnly<T> CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset,
                                                          bool bIsInPreset)
        {
            CtrlLibrary.CTParameter<bool> presetflag = ParamItemSimple<T>.CreateNewInPreset(paramInPreset, bIsInPreset);
            return new ParamItemRangeSimpleReadOnly<T>(ref presetflag, param);
        }

        /// <summary>
        /// new hides the inherited Value. The internal setter forwards to base.Value, so the base
        /// setting logic still runs.
        /// </summary>
        public new T Value { get { return base.Value; } internal set { base.Value = value; } }
    }
}
