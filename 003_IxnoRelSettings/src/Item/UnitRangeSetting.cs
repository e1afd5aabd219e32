/*
 * Specialises RangeSetting<double> so that values are read and written in switchable units. m_var
 * and the range keep raw numbers. Value, Default, Min, Max, Increment, SetDefault, SetRange and
 * the double AddValueToHistory overloads pass them through GalretiaUnits with unitType.mm:
 * ConvertToCurrent going out, ConvertFromCurrent coming in. RawValue, SetRawDefault and
 * SetRawRange skip conversion. A change of units raises a parameter change, and this ValidateValue
 * clamps rather than falling back to Default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using AMS.Profile;
using GalretiaLog;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;

namespace IxnoRel.Settings.Item
{
    public class UnitRangeSetting : RangeSetting<double>
    {
        private readonly GalretiaUnits galretiaUnits;

        protected UnitRangeSetting(CTParameter<bool> inPreset, PARAMETER_ID param, GalretiaUnits galretiaUnits)
            : base(inPreset, param)
        {
            this.galretiaUnits = galretiaUnits;
            // The stored raw value is unchanged when units change; only its converted reading
            // differs, so a change is raised for param.
            galretiaUnits.UnitsChanged += () => FireParamChanged(param, false);
            m_var.CheckAndCorrectValue += ValidateValue;
        }

        public static UnitRangeSetting CreateNewSettingUnitRange(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset, GalretiaUnits galretiaUnits)
        {
            return new UnitRangeSetting(CreateNewInPreset(paramInPreset, bIsInPreset), param, galretiaUnits);
        }

        /// <summary>
        /// The tolerance is half a pixel converted to current units, and obj is compared with the
        /// converted Value, so obj must be given in current units. Since the stored value is a
        /// double, an obj of any other type already returns -1 above.
        /// </summary>
        public override int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            if (id != ParameterID)
            {
                return -1;
            }
            Type oType = obj?.GetType();
            if (obj == null || m_var.Get().GetType() != oType)
            {
                return -1;
            }

            if (oType.Equals(typeof(Double)))
            {


                Double currVal = (Double)Value;
                

                Double newVal = (Double)obj;
                if (Math.Abs(newVal - currVal) < galretiaUnits.ConvertToCurrent(0.5, unitType.pixels))
                {
                    return 0;
                }
            }


            return 1;
        }

        public void Reset(ParameterNotifyType notifyType = ParameterNotifyType.Never)
        {
            // Hides the base Reset; it writes the raw default with no conversion and no clamping.
            m_var.Set(m_var.Default, notifyType);
        }

        public void SetDefault(double val)
        {
            // val is in current units; SetRawDefault takes an already stored-form value as it is.
            m_var.Default = galretiaUnits.ConvertFromCurrent(val, unitType.mm);
        }

        public void SetRawDefault(double val)
        {
            m_var.Default = val;
        }

        public new double Default
        {
            get { return galretiaUnits.ConvertToCurrent(m_var.Default, unitType.mm); }
        }

        /// <summary>
        /// An override, not new, so code holding this as SimpleSetting&lt;double&gt; or
        /// RangeSetting&lt;double&gt; also gets converted values, ToString included.
        /// </summary>
        public override double Value
        {
            get
            {
                return galretiaUnits.ConvertToCurrent(base.Value, unitType.mm);
            }

            set
            {
                // Converted to raw first; base.Value then reaches RangeSetting.DoSetValue, which
                // clamps against the raw base.Min and base.Max.
                base.Value = galretiaUnits.ConvertFromCurrent(value, unitType.mm);
            }

        }

        /// <summary>
        /// Same store path without conversion, so clamping and the unchanged-value check still
        /// apply.
        /// </summary>
        public double RawValue
        {
            get
            {
                return base.Value;
            }

            set
            {
                base.Value = value;
            }

        }

        /// <summary>
        /// Hides the base SetRange with the same signature; all three bounds arrive in current
        /// units and are stored raw.
        /// </summary>
        internal void SetRange(double min, double max, double inc)
        {
            SetRawRange(galretiaUnits.ConvertFromCurrent(min, unitType.mm), galretiaUnits.ConvertFromCurrent(max, unitType.mm), galretiaUnits.ConvertFromCurrent(inc, unitType.mm));
        }

        internal void SetRawRange(double min, double max, double inc)
        {
            base.SetRange(min, max, inc);
        }

        /// <summary>
        /// Min, Max and Increment hide the base properties; RangeSetting's own code still reads the
        /// raw values.
        /// </summary>
        public new double Min
        {
            get { return galretiaUnits.ConvertToCurrent(base.Min, unitType.mm); }
        }

        public new double Max
        {
            get { return galretiaUnits.ConvertToCurrent(base.Max, unitType.mm); }
        }

        public new double Increment
        {
            get { return galretiaUnits.ConvertToCurrent(base.Increment, unitType.mm); }
        }

        /// <summary>
        /// A double argument binds to these overloads and is converted to raw before queuing. An
        /// argument typed object binds to SimpleSetting's overload and is queued unconverted.
        /// </summary>
        public void AddValueToHistory(double val, List<HistoryAction> historyActions)
        {
            double storeVal = galretiaUnits.ConvertFromCurrent(val, unitType.mm);
            historyActions.Add(new genericParamSettingsCmd<double>(storeVal, m_var));
        }

        public void AddValueToHistory(double val)
        {
            double storeVal = galretiaUnits.ConvertFromCurrent(val, unitType.mm);
            HistoryActionManager.Instance.HistoryActions.Add(new genericParamSettingsCmd<double>(storeVal, m_var));
        }

        /// <summary>
        /// Only rejects an empty range. Before SetRange, base.Min and base.Max are both 0, so every
        /// value is rejected. Otherwise the value is clamped, with no Increment check: a raw range
        /// of 0..10 turns 12 into 10.
        /// </summary>
        protected override bool ValidateValue(ref object newval, object value)
        {
            if (base.Min == base.Max)
            {
                Log.WriteLine(Log.Level.Err, String.Format(CultureInfo.InvariantCulture, "base.Min == base.Max == {0}.", base.Min));
                return false;
            }

            newval = Math.Max(base.Min, Math.Min(base.Max, (double)value));

            return true;
        }
    }

    public class UnitRangeReadonlySetting : UnitRangeSetting
    {
        protected UnitRangeReadonlySetting(CTParameter<bool> inPreset, PARAMETER_ID param, GalretiaUnits galretiaUnits)
            : base(inPreset, param, galretiaUnits)
        {
        }

        public static UnitRangeReadonlySetting CreateNewSettingUnitRangeReadonly(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset, GalretiaUnits galretiaUnits)
        {
            return new UnitRangeReadonlySetting(CreateNewInPreset(paramInPreset, bIsInPreset), param, galretiaUnits);
        }

        public override double Value
        {
            get
            {
                return base.Value;
            }
        }

        /// <summary>
        /// Goes through UnitRangeSetting.Value, so it takes current units.
        /// </summary>
        public double ValueInternal { set => base.Value = value; }
    }
}
