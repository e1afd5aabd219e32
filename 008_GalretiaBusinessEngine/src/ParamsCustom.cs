/*
 * Holds seven custom settings as parameter items registered with the base params class. The
 * constructor builds and registers every item, attaches the base handlers, then calls Reset. Reset
 * first sets each default and turns history off, then resets each item. LoadPresetToHistory feeds
 * a named profile section into a list of history actions through the base LoadSettingsToHistory.
 */
using System.Collections.Generic;
using Galretia.BusinessEngine;

namespace Galretia.BusinessEngine
{
  public class ParamsCustom : ParamsBase
  {
    //---------------------------------------------------------
    #region Data Members
    //---------------------------------------------------------
    // Public properties
    public ParamItemSimple<bool> ManualSize;
    public ParamItemSimple<string> CurrentTypePreset;
    public ParamItemSimple<int> ResolutionBackupScan;
    public ParamItemSimple<int> ResolutionBackupCopy;
    public ParamItemSimple<int> DestinationSettingsIndex;
    public ParamItemSimple<string> CurrentPreset;
    public ParamItemSimple<bool> MemoryResidentTwain;
    #endregion
    //----------------------------------------------------------
    #region Constructor & Init
    //----------------------------------------------------------
    public ParamsCustom() :
      base("CUSTOM")
    {
      // The items must exist before handlers are attached and before Reset touches them; if these
      // calls were reordered, the fields would still be null when dereferenced.
      CreateProperties();
      AddPropertyEventHandlers();
      Reset();
    }
    #endregion
    //----------------------------------------------------------
    #region Private Methods
    //-------------------------------------------------------
    private void CreateProperties()
    {
      // Each item is created with its own parameter id and a second in-preset id, then added to
      // the base collection. Five of the seven items share CUSTOM_TOUCH_IMAGE_IN_PRESET as that
      // second id.
      AddToAllParams(ManualSize =
        ParamItemSimple<bool>.CreateNew(
        PARAMETER_ID.CUSTOM_MANUAL_SIZE,
        PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET,
        false));
      AddToAllParams(CurrentTypePreset =
        ParamItemSimple<string>.CreateNew(
        PARAMETER_ID.CUSTOM_CURRENT_TYPE_PRESET,
        PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET,
        false));
      AddToAllParams(ResolutionBackupScan =
        ParamItemSimple<int>.CreateNew(
        PARAMETER_ID.CUSTOM_RESOLUTION_BACKUP_SCAN,
        PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET,
        false));
      AddToAllParams(ResolutionBackupCopy =
        ParamItemSimple<int>.CreateNew(
        PARAMETER_ID.CUSTOM_RESOLUTION_BACKUP_COPY,
        PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET,
        false));
      AddToAllParams(DestinationSettingsIndex =
        ParamItemSimple<int>.CreateNew(
        PARAMETER_ID.CUSTOM_DESTINATION_SETTINGS_INDEX,
        PARAMETER_ID.CUSTOM_TOUCH_IMAGE_IN_PRESET,
        false));
      AddToAllParams(CurrentPreset =
        ParamItemSimple<string>.CreateNew(
        PARAMETER_ID.CUSTOM_CURRENT_PRESET,
        PARAMETER_ID.CUSTOM_CURRENT_PRESET_IN_PRESET,
        false));
      AddToAllParams(MemoryResidentTwain =
        ParamItemSimple<bool>.CreateNew(
        PARAMETER_ID.CUSTOM_MEMORY_RESIDENT_TWAIN,
        PARAMETER_ID.CUSTOM_MEMORY_RESIDENT_TWAIN_IN_PRESET,
        false));

      // Lists the same seven items, in declaration order, for the base class; an item created
      // above but left out here is absent from this array.
      ParamsWithNullArg =
        new ISettingPersistance[]{ManualSize, CurrentTypePreset,
                                  ResolutionBackupScan, ResolutionBackupCopy,
                                  DestinationSettingsIndex, CurrentPreset,
                                  MemoryResidentTwain};
    }

    /// <summary>
    /// Adds no handlers of its own, so only the base handlers are attached.
    /// </summary>
    protected override void AddPropertyEventHandlers()
    {
      base.AddPropertyEventHandlers();
    }

    /// <summary>
    /// ResolutionBackupCopy is the only item with a nonzero numeric default, 100; the strings start
    /// empty and the flags start false.
    /// </summary>
    private void SetDefaults()
    {
      ManualSize.SetDefault(false);
      CurrentTypePreset.SetDefault("");
      ResolutionBackupScan.SetDefault(0);
      ResolutionBackupCopy.SetDefault(100);
      DestinationSettingsIndex.SetDefault(0);
      CurrentPreset.SetDefault("");
      MemoryResidentTwain.SetDefault(false);

      ManualSize.UseHistory = false;
      CurrentTypePreset.UseHistory = false;
      ResolutionBackupScan.UseHistory = false;
      ResolutionBackupCopy.UseHistory = false;
      DestinationSettingsIndex.UseHistory = false;
      CurrentPreset.UseHistory = false;
      MemoryResidentTwain.UseHistory = false;
    }

    private void ResetParams()
    {
      //---------------------------------------------------
      // Reset all public parameters to their default values
      //---------------------------------------------------
      ManualSize.Reset();
      CurrentTypePreset.Reset();
      ResolutionBackupScan.Reset();
      ResolutionBackupCopy.Reset();
      DestinationSettingsIndex.Reset();
      CurrentPreset.Reset();
      MemoryResidentTwain.Reset();
    }
    #endregion
    //----------------------------------------------------------
    #region Public Methods
    //----------------------------------------------------------
    public void Reset()
    {
      // Defaults are set before ResetParams so that each item resets to the value just assigned in
      // SetDefaults.
      SetDefaults();
      ResetParams();
    }

    internal virtual bool LoadPresetToHistory(
      ref AMS.Profile.IReadOnlyProfile profile, string presetsection,
      ref List<HistoryAction> historyActions)
    {
      bool found = false;
      // This is an exact, case-sensitive match over all section names, and the loop does not stop
      // at the first hit.
      foreach (string section in profile.GetSectionNames())
      {
        if (section == presetsection)
        {
          found = true;
        }
      }
      if (!found)
      {
        return true;  // Section not found continue on
      }

      LoadSettingsToHistory(ref profile, presetsection, ref historyActions);
      // Both paths return true, so a missing section is not treated as a failure; only a found
      // section adds entries to historyActions.
      return true;
    }
    #endregion
  }
}
