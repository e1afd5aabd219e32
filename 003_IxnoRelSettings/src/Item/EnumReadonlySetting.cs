/*
 * Enum setting whose Value override only reads the inherited value. ValueInternal is a write-only
 * route to the inherited setter. CreateNew builds the setting with a preset flag made from
 * paramInPreset and bIsInPreset.
 */
using AMS.Profile;

namespace IxnoRel.Settings.Item
{
    public class EnumReadonlySetting<T> : EnumSetting<T>
    {
        public EnumReadonlySetting(CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(inPreset, param)
        {
        }

        public static EnumReadonlySetting<T> CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            return new EnumReadonlySetting<T>(CreateNewInPreset(paramInPreset, bIsInPreset), param);
        }

        #region PROPERTIES

        public override T Value => base.Value;

        public T ValueInternal
        {
            set { base.Value = value; }
        }

        #endregion
    }
}
