using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{
		private void CheckIfPresetValueIsChanged(PARAMETER_ID id)
		{
			// Preset changes are tracked only in state group 0.
			if (CommonOperationsVars._inStateGroup != 0)
			{
				return;
			}

			// Only check if pressets are defined
			if (this.TheScanPresets.CurrentPreset != null)
			{
				bool bPresetValueChanged = this.TheScanPresets.IsChangedFromCurrentPreset;

				// Get the value from preset based on the parameter id
				object presetValue = this.TheScanPresets.GetPresetValueFromId(id);
				if (presetValue != null)
				{
					// Compare the preset value with the corresponding parameter value
					int retValue;

					// Each parameter set returns -1 for IDs it does not own, so the first owner
					// decides.
					retValue = this.TheScannerParams.IsThisAChangedValueYouKnow(id, ref presetValue);

					if (-1 == retValue)
					{
						retValue = this.TheOriginalParams.IsThisAChangedValueYouKnow(id, ref presetValue);
					}
					if (-1 == retValue)
					{
						retValue = this.TheRegionParams.IsThisAChangedValueYouKnow(id, ref presetValue);
					}
					if (-1 == retValue)
					{
						retValue = this.TheDestinationParams.IsThisAChangedValueYouKnow(id, ref presetValue);
					}
					if (-1 == retValue)
					{
						retValue = this.TheBatchParams.IsThisAChangedValueYouKnow(id, ref presetValue);
					}
					if (-1 == retValue)
					{
						retValue = this.generalOperations.TheCustomParams.IsThisAChangedValueYouKnow(id, ref presetValue);
					}
					if (-1 == retValue)
					{
						retValue = this.generalOperations.TheCustomOriginalParams.IsThisAChangedValueYouKnow(id, ref presetValue);
					}

					// The preset value differs
					if (1 == retValue)
					{
						bPresetValueChanged = true;
					}
					// The preset value is unchanged
					else if (0 == retValue)
					{
						bPresetValueChanged = false;
					}

					// 0 and 1 indicates this is a preset id
					if (-1 != retValue)
					{
						this.TheScanPresets.SetPresetIdChangeState(id, bPresetValueChanged);
					}
				}
			}
		}
	}
}
