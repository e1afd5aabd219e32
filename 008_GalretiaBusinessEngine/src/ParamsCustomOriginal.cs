/*
 * Holds the custom original's three scan resolution parameters, stored under the "CUSTOMOriginal"
 * section. The constructor order matters: items are created and put into ParamsWithNullArg before
 * the base attaches its forwarding handlers, and only then are defaults set and values reset.
 * FileStateHandlerBase gives file state handlers access to GalretiaFileOperations, alongside the
 * common variables and events passed to StateHandlerBase.
 */
using System;
using System.Collections.Generic;

namespace Galretia.BusinessEngine
{
	/// <summary>
	/// Only one original possible
	/// </summary>
  public class ParamsCustomOriginal : ParamsBase
  {
    public ParamItemSimple<bool> ManualSize;
    public ParamItemSimple<int> ScanResolutionFast;
    public ParamItemSimple<int> ScanResolutionNormal;
    public ParamItemSimple<int> ScanResolutionBest;

    #region init methods
    public ParamsCustomOriginal()
      : base("CUSTOMOriginal")
    {
      CreateProperties();

      AddPropertyEventHandlers();

      Reset();
    }

    private void CreateProperties()
    {
      // Each item is added to AllParams, which IsThisAChangedValueYouKnow searches, and also
      // listed in ParamsWithNullArg, which drives events and persistence.
      AddToAllParams(ScanResolutionFast = ParamItemSimple<int>.CreateNew(PARAMETER_ID.CUSTOM_ORIGINAL_SCANRESOLUTIONFAST, PARAMETER_ID.CUSTOM_ORIGINAL_IN_PRESET, false));
      AddToAllParams(ScanResolutionNormal = ParamItemSimple<int>.CreateNew(PARAMETER_ID.CUSTOM_ORIGINAL_SCANRESOLUTIONNORMAL, PARAMETER_ID.CUSTOM_ORIGINAL_IN_PRESET, false));
      AddToAllParams(ScanResolutionBest = ParamItemSimple<int>.CreateNew(PARAMETER_ID.CUSTOM_ORIGINAL_SCANRESOLUTIONBEST, PARAMETER_ID.CUSTOM_ORIGINAL_IN_PRESET, false));
      ParamsWithNullArg = new ISettingPersistance[] {
        ScanResolutionFast, ScanResolutionNormal, ScanResolutionBest};
    }

    // Helper member of base's "property setups" method
    protected override void AddPropertyEventHandlers()
    {
      // Attach base handlers
      base.AddPropertyEventHandlers();
    }
    #endregion
    #region set default values
    /// <summary>
    /// All defaults are zero, and every item records its changes through history once this runs.
    /// Reset calls this before ResetParams, so the defaults are in place when the items reset.
    /// </summary>
    private void SetDefaults()
    {
      ScanResolutionFast.SetDefault(0);
      ScanResolutionNormal.SetDefault(0);
      ScanResolutionBest.SetDefault(0);

      ScanResolutionFast.UseHistory = true;
      ScanResolutionNormal.UseHistory = true;
      ScanResolutionBest.UseHistory = true;
    }
    #endregion

    #region reset params
    private void ResetParams()
    {
      ScanResolutionFast.Reset();
      ScanResolutionNormal.Reset();
      ScanResolutionBest.Reset();
    }
    #endregion

    public void Reset()
    {
      SetDefaults();
      ResetParams();
    }

    #region presets

    /// <summary>
    /// Returns true whether or not the section exists. The items' values are loaded into
    /// historyActions only when presetsection is among the profile's section names.
    /// </summary>
    internal virtual bool LoadPresetToHistory(ref AMS.Profile.IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
    {
      bool found = false;
      
      String[] names = profile.GetSectionNames();
      foreach (string name in names)
      {
        if (name == presetsection)
          found = true;
      }

      if (!found)
      {
        return true;
      }

      LoadSettingsToHistory(ref profile, presetsection, ref historyActions);

      return true;
    }

    /// <summary>
    /// Performs the same steps as LoadPresetToHistory, so a missing section leaves historyActions
    /// untouched.
    /// </summary>
    internal virtual bool DoSetPreset(ref AMS.Profile.IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
    {
      bool found = false;
      
      String[] names = profile.GetSectionNames();
      foreach (string name in names)
      {
        if (name == presetsection)
          found = true;
      }

      if (!found)
      {
        return true;
      }

      LoadSettingsToHistory(ref profile, presetsection, ref historyActions);

      return true;
    }

    #endregion
  }

	abstract class FileStateHandlerBase : StateHandlerBase
	{
		protected GalretiaFileOperations FileOperations;

		internal FileStateHandlerBase(
			GalretiaFileOperations fileOperations,
			CommonOperationsVariables commonOperationsVars,
			GalretiaBusinessLogicEvents events) : base(commonOperationsVars, events)
		{
			FileOperations = fileOperations;
		}
	}
}
