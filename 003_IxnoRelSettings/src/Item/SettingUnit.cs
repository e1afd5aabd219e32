using System;
using System.Collections.Generic;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;

namespace IxnoRel.Settings.Item
{
    /// <summary>
    /// Setting that is represented as a double and has a unit
    /// Subscribes to Unit change notifications and handles teh unit conversions
    /// </summary>
    public class SettingUnit : SettingSimple<double>
    {
        private readonly GalretiaUnits galretiaUnits;
        public SettingUnit(ref CTParameter<bool> inPreset, PARAMETER_ID param, GalretiaUnits galretiaUnits)
            : base(ref inPreset, param)
        {
            this.galretiaUnits = galretiaUnits;
            // A unit switch changes the shown number but not the stored one, so listeners are told
            // the parameter changed.
            galretiaUnits.UnitsChanged += () => FireParamChanged(param, false);
        }

        public static SettingUnit CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset, GalretiaUnits galretiaUnits)
        {
            var inPresetParam = SettingSimple<double>.CreateNewInPreset(paramInPreset, bIsInPreset);
            return new SettingUnit(ref inPresetParam, param, galretiaUnits);
        }

        // To check if the value you are trying to send to GUI is the value you are currently holding
        public override int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            // -1 means the value belongs to another parameter and is not handled here.
            if (id != ParameterID) return -1;
	        Type currOperationsType = obj != null ? obj.GetType() : null;

            // A null or a value of a different type than the stored one is not recognised.
            if (obj == null || m_var.Get().GetType() != currOperationsType) return -1;

            if (currOperationsType.Equals(typeof(double)))
            {
                // The half-millimetre tolerance is converted to the current unit so it matches the
                // units of the value given. With centimetres as the current unit, values within
                // 0.05 count as unchanged (0).
                if ((Math.Abs((double)obj - Value)) < galretiaUnits.ConvertToCurrent(0.5, unitType.mm)) 
                {
                    return 0;
                }
                else
                    return 1;
            }

            return 1;
        }

        public void Reset() // set parameter to be the same as it was default - if exists
        {
            // Restores the stored default in base units without notifying anyone.
            m_var.Set(m_var.Default, ParameterNotifyType.Never);
        }

        /// <summary>
        /// set the default value. Do not compare or fire, just set. The rest must be DONE BY THE CALLER !
        /// </summary>
        /// <param name="val">new default</param>
        public void SetDefault(double val)
        {
            // Defaults are stored in base units, so later unit switches leave them intact.
            m_var.Default = galretiaUnits.ConvertFromCurrent(val, unitType.Other);
        }

        /// <summary>
        /// The default value converted to current units
        /// </summary>
        public double Default
        {
            get { return galretiaUnits.ConvertToCurrent(m_var.Default, unitType.Other); }
        }
        /// <summary>
        /// The value converted to current units
        /// </summary>
        public new double Value
        {
            // Storage is always in base units; callers see and supply current units.
            get { return galretiaUnits.ConvertToCurrent(base.Value, unitType.Other); }
            set { base.Value = galretiaUnits.ConvertFromCurrent(value, unitType.Other); }
        }

        public void AddValueToHistory(double val, ref List<HistoryAction> historyActions) //set the variable and makes some histroy
        {
            // The history keeps the base-unit value, so undo restores the same length even after a
            // unit switch.
            var valInner = (galretiaUnits.ConvertFromCurrent(val, unitType.Other));
            historyActions.Add(new genericParamSettingsCmd<double>(valInner, m_var));

        }
        public void AddValueToHistory(double val) //set the variable and makes some histroy
        {
            var valInner = (galretiaUnits.ConvertFromCurrent(val, unitType.Other));
            HistoryActionManager.Instance.HistoryActions.Add(new genericParamSettingsCmd<double>(valInner, m_var));

        }
    }
}
