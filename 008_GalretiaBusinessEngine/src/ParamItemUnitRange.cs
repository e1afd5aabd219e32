/*
 * Lets callers work with a double range parameter in display units while the underlying variable
 * holds inchDiv1200. A change of units raises a parameter-changed notification so that listeners
 * re-read the converted numbers. Every value set on the variable passes through ValidateValue,
 * which replaces out-of-range input with the default. History commands receive the stored-unit
 * value, and the read-only subclass limits the Value setter to this assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

#pragma warning disable 1591
namespace Galretia.BusinessEngine
{
    /// <summary>
    /// Range parameter whose value, default, limits and increment are stored in inchDiv1200 and
    /// shown in GalretiaUnits.CurrentUnits; every public getter converts out and every setter
    /// converts in.
    /// </summary>
    public class ParamItemUnitRange : ParamItemRangeSimple<double>
    {
        internal ParamItemUnitRange(ref CTParameter<bool> inPreset, PARAMETER_ID param) : base(ref inPreset, param)
        {
            // The stored value stays the same when the units change, but every converted reading
            // changes, so listeners are told to refresh.
            GalretiaUnits.UnitsChanged += delegate { FireParamChanged(param, false); };

            // This hook makes ValidateValue run whenever the underlying variable is set.
            m_var.CheckAndCorrectValue += ValidateValue;
        }
        internal static ParamItemUnitRange CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            CTParameter<bool> inPreset = ParamItemSimple<double>.CreateNewInPreset(paramInPreset, bIsInPreset);

            return new ParamItemUnitRange(ref inPreset, param);
        }

        /// <summary>
        /// Returns -1 for a different parameter id, a null object or a type that differs from the
        /// stored value's type. Otherwise it returns 0 when the object lies within half a
        /// millimetre of Value and 1 when it does not.
        /// </summary>
        internal override int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            if (id != ParameterID)
                return -1;

            if (obj == null)
                return -1;
            Type objType = obj.GetType();
            if (obj == null || objType != m_var.Get().GetType())
                return -1;

            // The object is compared with the converted Value, so it must be given in current
            // units. With mm current, 10.3 against 10.0 gives 0 and 10.6 gives 1.
            if (objType.Equals(typeof(double)))
                if (Math.Abs((double)obj - Value) < GalretiaUnits.Convert(0.5, GalretiaUnits.unitType.mm, GalretiaUnits.CurrentUnits))
                    return 0;
            return 1;

        }
        internal void Reset()
        {
            // Default and the stored value share one unit, so no conversion is needed.
            m_var.Set(m_var.Default, false);
        }
        internal void SetDefault(double val)
        {
            // The caller supplies the default in current units.
            double VAL = GalretiaUnits.Convert(val, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);

            m_var.Default = VAL;
        }
        public new double Default
        {
            get
            {
                double val = m_var.Default;
                return GalretiaUnits.Convert(val, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
            }
        }
        public new double Value
        {
            get
            {
                double val = base.Value;
                return GalretiaUnits.Convert(val, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
            }
            set
            {
                double VAL = GalretiaUnits.Convert(value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
                base.Value = VAL;
            }
        }

        internal void SetRange(double min, double max, double inc)
        {
            // Min, max and increment are each taken in current units and stored in inchDiv1200.
            double MIN = GalretiaUnits.Convert(min, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
            base.Min = MIN;
            double MAX = GalretiaUnits.Convert(max, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
            base.Max = MAX;
            double INC = GalretiaUnits.Convert(inc, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
            base.Increment = INC;
        }
        public new double Min
        {
            get
            {
                double val = base.Min;
                return GalretiaUnits.Convert(val, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
            }
        }
        public new double Max
        {
            get
            {
                double val = base.Max;
                return GalretiaUnits.Convert(val, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
            }
        }
        public new double Increment
        {
            get
            {
                double val = base.Increment;
                return GalretiaUnits.Convert(val, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
            }
        }
        internal void AddValueToHistory(double val, ref List<HistoryAction> historyActions)
        {
            double VAL = GalretiaUnits.Convert(val, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
            // The command holds the stored-unit value and the variable itself, so replaying it
            // writes storage directly without conversion.
            historyActions.Add(new genericParamSettingsCmd<double>(VAL, this.m_var));
        }
        internal void AddValueToHistory(double val)
        {
            double VAL = GalretiaUnits.Convert(val, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
            // Records into the shared history list rather than a list supplied by the caller.
            HistoryActionManager._historyActions.Add(new genericParamSettingsCmd<double>(VAL, this.m_var));
        }
        #region validation
        protected override bool ValidateValue(ref object newval, object value)
        {
            // Equal limits are treated as an invalid range, and the check fails without setting
            // newval.
            if (base.Min == base.Max)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.debug, string.Format(System.Globalization.CultureInfo.InvariantCulture, "base.Min == base.Max == {0}.", base.Min));
                return false;
            }

            object THE_MIN = base.Min;
            object THE_MAX = base.Max;

            // Limits and default are compared in stored units. Out-of-range input becomes Default
            // rather than the nearest limit: with Min 0 and Max 1000, 1200 becomes Default.
            newval = value;
            if ((double)newval < (double)THE_MIN)
                newval = base.Default;
            if ((double)newval > (double)THE_MAX)
                newval = base.Default;
            return true;
        }
        #endregion
    }
    /// <summary>
    /// Reads still come back converted by the base class. Only this assembly can assign Value.
    /// </summary>
    public class ParamItemUnitRangeReadOnly : ParamItemUnitRange
    {
        internal ParamItemUnitRangeReadOnly(ref CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(ref inPreset, param)
        {
        }

        internal static ParamItemUnitRangeReadOnly CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            CTParameter<bool> inPreset = ParamItemSimple<double>.CreateNewInPreset(paramInPreset, bIsInPreset);

            return new ParamItemUnitRangeReadOnly(ref inPreset, param);
        }

        public new double Value
        {
            get { return base.Value; }
            internal set { base.Value = value; }
        }
    }
}
