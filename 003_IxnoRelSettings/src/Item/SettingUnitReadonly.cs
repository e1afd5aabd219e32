/*
 * Exposes a unit setting whose public Value can only be read in current units, while code that
 * holds the concrete type writes through ValueInternal.
 */
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;

namespace IxnoRel.Settings.Item
{
    public class SettingUnitReadonly:SettingUnit
    {
        public SettingUnitReadonly(ref CTParameter<bool> inPreset, PARAMETER_ID param, GalretiaUnits galretiaUnits)
            : base(ref inPreset, param, galretiaUnits)
        {
        }
        public static SettingUnitReadonly CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset, GalretiaUnits galretiaUnits)
        {
            var inPresetParam = SettingSimple<double>.CreateNewInPreset(paramInPreset, bIsInPreset);
            return new SettingUnitReadonly(ref inPresetParam, param, galretiaUnits);
        }


        public new double Value { get { return base.Value; } } //read only 
        /// <summary>
        /// Goes through SettingUnit.Value, so the number is taken in current units and converted
        /// before it is stored.
        /// </summary>
        public double ValueInternal { set { base.Value = value; } }
        
        
    }
}
