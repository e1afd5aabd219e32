/*
 * Adds unit conversion to an unbounded double setting. The stored value stays raw, and conversion
 * with GalretiaUnits and unitType.mm happens at the edges: Value, Default and SetDefault work in
 * current units, and the double AddValueToHistory overloads convert before queuing. A change of
 * units raises a parameter change. Value and Default hide the base members with new rather than
 * overriding them, so code reaching the setting as SimpleSetting<double>, including ToString, sees
 * raw numbers.
 */
using System;
using System.Collections.Generic;
using AMS.Profile;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;

namespace IxnoRel.Settings.Item
{
    public class UnitSetting : SimpleSetting<double>
    {
        private readonly GalretiaUnits galretiaUnits;

        public UnitSetting(CTParameter<bool> inPreset, PARAMETER_ID param, GalretiaUnits galretiaUnits)
            : base(inPreset, param)
        {
            this.galretiaUnits = galretiaUnits;
            // Only the converted reading changes with units, so a change is raised for listeners
            // to re-read it.
            galretiaUnits.UnitsChanged += () => FireParamChanged(param, false);

        }

        public static UnitSetting CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset, GalretiaUnits galretiaUnits)
        {
            return new UnitSetting(CreateNewInPreset(paramInPreset, bIsInPreset), param, galretiaUnits);
        }

        /// <summary>
        /// Same test as UnitRangeSetting: half a pixel in current units, compared against the
        /// converted Value.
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
            // Writes the raw default directly, with no conversion.
            m_var.Set(m_var.Default, notifyType);
        }

        public void SetDefault(double val)
        {
            m_var.Default = galretiaUnits.ConvertFromCurrent(val, unitType.mm);
        }

        public new double Default
        {
            get { return galretiaUnits.ConvertToCurrent(m_var.Default, unitType.mm); }
        }

        public new double Value
        {
            get
            {
                return galretiaUnits.ConvertToCurrent(base.Value, unitType.mm);
            }

            set
            {
                // Converted to raw before SimpleSetting's DoSetValue compares it with the stored
                // value.
                base.Value = galretiaUnits.ConvertFromCurrent(value, unitType.mm);
            }

        }

        /// <summary>
        /// val is in current units and is converted to raw before the command is queued; nothing is
        /// executed here.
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
    }


    public class UnitReadonlySetting : UnitSetting
    {
        public UnitReadonlySetting(CTParameter<bool> inPreset, PARAMETER_ID param, GalretiaUnits galretiaUnits)
            : base(inPreset, param, galretiaUnits)
        {
        }

        /// <summary>
        /// Hides UnitSetting.CreateNew so that calling it on this type builds a
        /// UnitReadonlySetting.
        /// </summary>
        public static new UnitReadonlySetting CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset, GalretiaUnits galretiaUnits)
        {
            return new UnitReadonlySetting(CreateNewInPreset(paramInPreset, bIsInPreset), param, galretiaUnits);
        }

        /// <summary>
        /// Hides the settable Value with a getter only, so Value cannot be assigned through this
        /// type.
        /// </summary>
        public new double Value
        {
            get
            {
                return base.Value;
            }
        }

        /// <summary>
        /// Writes through UnitSetting.Value, so it takes current units.
        /// </summary>
        public double ValueInternal { set => base.Value = value; }
    }
}
