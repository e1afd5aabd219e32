/*
 * Adds a numeric range to a setting. RangeSetting<T> keeps Min, Max and Increment, filled by one
 * of the SetRange overloads, and uses them on two paths. Writes through Value reach DoSetValue,
 * which clamps into the range before passing on to SimpleSetting's change logic. The constructor
 * also hooks ValidateValue onto the parameter's CheckAndCorrectValue event, where out-of-range or
 * off-step values are replaced by Default instead of clamped. Only double, int and long values are
 * handled; other types are logged and not stored. RangeReadonlySetting reuses all of this and
 * writes through ValueInternal.
 */
using System;
using System.Globalization;
using AMS.Profile;
using GalretiaLog;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;

namespace IxnoRel.Settings.Item
{
    public class RangeSetting<T> : SimpleSetting<T>
    {
        public RangeSetting(CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(inPreset, param)
        {
            // ValidateValue is virtual, so a subclass override is what this subscription ends up
            // calling.
            m_var.CheckAndCorrectValue += ValidateValue;
        }

        public T Min { get; protected set; }
        public T Max { get; protected set; }
        public T Increment { get; protected set; }

        /// <summary>
        /// Set only by the SetRange overloads; DoSetValue stores nothing until it is true.
        /// </summary>
        private bool m_bRangeSet;

        public static RangeSetting<T> CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            return new RangeSetting<T>(CreateNewInPreset(paramInPreset, bIsInPreset), param);
        }

        internal void SetRange(T min, T max, T inc)
        {
            Min = min;
            Max = max;
            Increment = inc;
            m_bRangeSet = true;
        }

        internal void SetRange(TaskEngine.Property.PropertyRange<T> range)
        {
            Min = range.Min;
            Max = range.Max;
            Increment = range.Inc;
            m_bRangeSet = true;
        }

        /// <summary>
        /// Clamps instead of rejecting, so setting 150 with a range of 0..100 stores 100. Nothing
        /// is stored before SetRange has been called or while Min or Max is still null.
        /// </summary>
        protected override void DoSetValue(T value)
        {
            // For value types such as double the null comparisons are always false, so m_bRangeSet
            // is what blocks stores before SetRange.
            if (!m_bRangeSet
                || Min == null
                || Max == null)
            {
                Log.WriteLine(Log.Level.Err, "_min == null || _max == null");
                return;
            }

            if (value is double d)
            {
                // These unboxing casts assume Min and Max have the same runtime type as value.
                double dMin = (double)(object)Min;
                double dMax = (double)(object)Max;

                // Example with Min 0 and Max 100: -5.5 gives Math.Min(100, -5.5) = -5.5, then
                // Math.Max(0, -5.5) = 0.
                base.DoSetValue((T)(object)Math.Max(dMin, Math.Min(dMax, d)));
            }
            else if (value is int i)
            {
                int dMin = (int)(object)Min;
                int dMax = (int)(object)Max;

                base.DoSetValue((T)(object)Math.Max(dMin, Math.Min(dMax, i)));
            }
            else if (value is long l)
            {
                long dMin = (long)(object)Min;
                long dMax = (long)(object)Max;

                base.DoSetValue((T)(object)Math.Max(dMin, Math.Min(dMax, l)));
            }
            else
            {
                // A float or decimal value lands here and is logged, not stored.
                Log.WriteLine(Log.Level.Err, String.Format(CultureInfo.InvariantCulture, "Invalid type {0}, value: {1}", value.GetType(), value));
            }
        }

        /// <summary>
        /// newval starts as value and becomes Default when out of range. Unlike DoSetValue, this
        /// method does not check m_bRangeSet, so before SetRange it compares against default(T),
        /// which is zero for numeric T.
        /// </summary>
        protected override bool ValidateValue(ref object newval, object value)
        {
            if (Min == null
                || Max == null)
            {
                Log.WriteLine(Log.Level.Err, "_min == null || _max == null");
                return false;
            }

            object dMin = Min;
            object dMax = Max;
            newval = value;


            // Doubles get the range check only; Increment is not used for them.
            if (value is double)
            {
                if ((double)newval < (double)dMin || (double)newval > (double)dMax)
                {
                    Log.WriteStackTrace(Log.Level.Warn, $"Out of range: Value={newval}, Min={dMin}, Max={dMax}, NewValue={Default}");
                    newval = Default;
                }
            }
            else if (value is int)
            {
                // For int and long, an Increment above zero also requires (value - Min) to be a
                // whole multiple of Increment; zero or negative turns the step check off.
                object inc = Increment;
                if ((int)newval < (int)dMin || (int)newval > (int)dMax)
                {
                    Log.WriteStackTrace(Log.Level.Warn, $"Out of range: Value={newval}, Min={dMin}, Max={dMax}, NewValue={Default}");
                    newval = Default;
                }
                // Runs after the range check, so a Default that replaced an out-of-range value is
                // step-checked too. Example with Min 0 and Increment 5: 37 leaves remainder 2 and
                // becomes Default, while 35 passes.
                if ((int) inc > 0)
                {
                    int remainder;
                    // checked makes an overflowing difference throw OverflowException instead of
                    // wrapping.
                    Math.DivRem(checked((int)newval - (int)dMin), (int)inc, out remainder);
                    if (remainder != 0)
                    {
                        newval = Default;
                    }
                }

            }
            else if (value is long)
            {
                object inc = Increment;
                if ((long)newval < (long)dMin || (long)newval > (long)dMax)
                {
                    Log.WriteStackTrace(Log.Level.Warn, $"Out of range: Value={newval}, Min={dMin}, Max={dMax}, NewValue={Default}");
                    newval = Default;
                }
                if ((long)inc > 0L)
                {
                    long remainder;
                    Math.DivRem(checked((long)newval - (long) dMin), (long) inc, out remainder);
                    if (remainder != 0L)
                    {
                        newval = Default;
                    }
                }
            }
            else
            {
                Log.WriteLine(Log.Level.Err, String.Format(CultureInfo.InvariantCulture, "Invalid type {0}, value: {1}", value.GetType(), value));
                return false;
            }
            // At this point newval holds either the incoming value or Default.
            return true;
        }
    }

    public class RangeReadonlySetting<T> : RangeSetting<T>
    {
        public RangeReadonlySetting(CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(inPreset, param)
        {
        }

        public static RangeReadonlySetting<T> CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            return new RangeReadonlySetting<T>(CreateNewInPreset(paramInPreset, bIsInPreset), param);
        }

        public override T Value
        {
            get
            {
                return base.Value;
            }
        }

        /// <summary>
        /// Writes through base.Value, so the clamping in DoSetValue still applies. The Value
        /// override above only supplies a getter returning base.Value.
        /// </summary>
        public T ValueInternal { set => base.Value = value; }
    }
}
