/*
 * Holds thirteen user preferences, plus two hidden preset names, as parameter items. The scanner
 * specs given to the constructor bound and default the prescan resolution. CreateProperties
 * registers the items and checks whether the factory test add-on file exists; that flag then
 * switches SetRanges and SetDefaults to a factory range and default. Reset installs the valid
 * units, sets defaults, resets values and applies ranges, in that order. Changes to Units are
 * pushed into the global GalretiaUnits both from the Units change event and after LoadSettings.
 * The hidden preset params forward their change events through this object.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.VisualBasic;
using VelnoTia;

namespace Galretia.BusinessEngine
{
  public class ParamsPreferences : ParamsBase
  {
    //---------------------------------------------------------
    #region Data Members
    //---------------------------------------------------------
    // Public properties
    public ParamItemRangeSimple<int> PrescanResolution;
    public ParamItemUnitSimple AutoScanLength;
    public ParamItemUnitSimple PaperSizeMaxDeviation;
    public ParamItemEnumSimple<GalretiaUnits.unitType> Units;
    public ParamItemSimple<string> DataManagerCacheLocation;
    /// <summary>
    /// Marked not CLS-compliant because its type argument, UInt32, is an unsigned type outside the
    /// CLS.
    /// </summary>
    [CLSCompliant(false)]
    public ParamItemSimple<UInt32> FileDataManagerMemoryLimit;
    public ParamItemSimple<bool> ShowPaperSeriesIsoA;
    public ParamItemSimple<bool> ShowPaperSeriesIsoB;
    public ParamItemSimple<bool> ShowPaperSeriesAnsi;
    public ParamItemSimple<bool> ShowPaperSeriesArch;
    public ParamItemSimple<bool> ShowPaperSeriesGeneric;
    public ParamItemSimple<bool> ShowPredefinedPresets;
    public ParamItemSimple<int> LargeFileForEmailLimit;
    // Hidden params, not stored - available in presets only
    internal CTParameter<string> m_ScanCopyModePreset = new CTParameter<string>(PARAMETER_ID.SCAN_PRESET);
    internal CTParameter<string> m_FileModePreset = new CTParameter<string>(PARAMETER_ID.FILE_PRESET);

    // Private properties
    private GalretiaScannerSpecs _scannerSpecs;
    /// <summary>
    /// Set once in CreateProperties, before Reset runs; it selects the factory branches in
    /// SetRanges and SetDefaults.
    /// </summary>
    bool _bFactoryAddOnPresent = false;
    bool _bInChangeUnits = false;
    #endregion
    //----------------------------------------------------------
    #region Constructor & Init
    //----------------------------------------------------------
    public ParamsPreferences(GalretiaScannerSpecs scannerSpecs) :
      base("PREFERENCES")
    {
      // Assigned before Reset because SetRanges and SetDefaults read the specs through
      // ScannerSpecs. CreateProperties must also precede Reset so that the items and the add-on
      // flag already exist.
      _scannerSpecs = scannerSpecs;
      CreateProperties();
      AddPropertyEventHandlers();
      Reset();
    }
    #endregion
    //----------------------------------------------------------
    #region Properties
    //----------------------------------------------------------
    private GalretiaScannerSpecs ScannerSpecs
    {
      get { return _scannerSpecs; }
    }
    #endregion
    //----------------------------------------------------------
    #region Private Methods
    //-----------------------------------------------------
    private void CreateProperties()
    {
      AddToAllParams(PrescanResolution =
        ParamItemRangeSimple<int>.CreateNew(
        PARAMETER_ID.PREF_PRESCANRESOLUTION,
        PARAMETER_ID.PREF_PRESCANRESOLUTION_IN_PRESET,
        false));
      AddToAllParams(AutoScanLength =
        ParamItemUnitSimple.CreateNew(
        PARAMETER_ID.PREF_AUTOSCANLENGTH,
        PARAMETER_ID.PREF_AUTOSCANLENGTH_IN_PRESET,
        false));
      AddToAllParams(PaperSizeMaxDeviation =
        ParamItemUnitSimple.CreateNew(
        PARAMETER_ID.PREF_PAPERSIZE_MAX_DEVIATION,
        PARAMETER_ID.PREF_PAPERSIZE_MAX_DEVIATION_IN_PRESET,
        false));
      AddToAllParams(Units =
        ParamItemEnumSimple<GalretiaUnits.unitType>.CreateNew(
        PARAMETER_ID.PREF_UNITS,
        PARAMETER_ID.PREF_UNITS_IN_PRESET,
        false));
      AddToAllParams(DataManagerCacheLocation =
        ParamItemSimple<string>.CreateNew(
        PARAMETER_ID.PREF_DATAMANAGER_CACHE_LOCATION,
        PARAMETER_ID.PREF_DATAMANAGER_CACHE_LOCATION_IN_PRESET,
        false));
      AddToAllParams(FileDataManagerMemoryLimit =
        ParamItemSimple<UInt32>.CreateNew(
        PARAMETER_ID.PREF_FILE_DATAMANAGER_MEMORY_LIMIT,
        PARAMETER_ID.PREF_FILE_DATAMANAGER_MEMORY_LIMIT_IN_PRESET,
        false));
      AddToAllParams(ShowPaperSeriesIsoA =
        ParamItemSimple<bool>.CreateNew(
        PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ISO_A,
        PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET,
        false));
      AddToAllParams(ShowPaperSeriesIsoB =
        ParamItemSimple<bool>.CreateNew(
        PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ISO_B,
        PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET,
        false));
      AddToAllParams(ShowPaperSeriesAnsi =
        ParamItemSimple<bool>.CreateNew(
        PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ANSI,
        PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET,
        false));
      AddToAllParams(ShowPaperSeriesArch =
        ParamItemSimple<bool>.CreateNew(
        PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ARCH,
        PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET,
        false));
      AddToAllParams(ShowPaperSeriesGeneric =
        ParamItemSimple<bool>.CreateNew(
        PARAMETER_ID.PREF_SHOW_PAPER_SERIES_GENERIC,
        PARAMETER_ID.PREF_SHOW_PAPER_SERIES_IN_PRESET,
        false));
      AddToAllParams(ShowPredefinedPresets =
        ParamItemSimple<bool>.CreateNew(
        PARAMETER_ID.PREF_SHOW_PREDEFINED_PRESETS,
        PARAMETER_ID.PREF_SHOW_PREDEFINED_PRESETS_IN_PRESET,
        false));
      AddToAllParams(LargeFileForEmailLimit =
        ParamItemSimple<int>.CreateNew(
        PARAMETER_ID.PREF_LARGE_FILE_FOR_EMAIL_LIMIT,
        PARAMETER_ID.PREF_LARGE_FILE_FOR_EMAIL_LIMIT_IN_PRESET, 
        false));

      // Holds the thirteen public items in declaration order; the two hidden CTParameter fields
      // are not part of this array.
      ParamsWithNullArg =
        new ISettingPersistance[]{PrescanResolution,
                                  AutoScanLength, PaperSizeMaxDeviation, Units,
                                  DataManagerCacheLocation,
                                  FileDataManagerMemoryLimit,
                                  ShowPaperSeriesIsoA, ShowPaperSeriesIsoB,
                                  ShowPaperSeriesAnsi, ShowPaperSeriesArch,
                                  ShowPaperSeriesGeneric,
                                  ShowPredefinedPresets,
                                  LargeFileForEmailLimit};

      // The add-on counts as present only when the ScanTest product exists, its path is non-empty
      // and the named ini file exists in that path; otherwise the flag stays false.
      if (VelnoTiaModule.ScanTest.ProductExists &&
          !string.IsNullOrEmpty(VelnoTiaModule.ScanTest.Path))
      {
        string factoryFile = Path.Combine(
          VelnoTiaModule.ScanTest.Path, "Fct_Tst6.ini");
        _bFactoryAddOnPresent = File.Exists(factoryFile);
      }
    }

    /// <summary>
    /// Pushes the Units preference into the global GalretiaUnits. The flag stops a re-entrant call
    /// while the global value is being set.
    /// </summary>
    private void ChangeUnits()
    {
      if (_bInChangeUnits)
        return;

      if (GalretiaUnits.CurrentUnits == Units.Value)
        return;  // no updated is required

      _bInChangeUnits = true;
      GalretiaUnits.CurrentUnits = Units.Value;
      _bInChangeUnits = false;
    }

    protected override void AddPropertyEventHandlers()
    {
      // Registered before the base handlers. Every ParamChanged raised by Units funnels into
      // ChangeUnits, whose guard and equality test absorb repeated calls.
      Units.ParamChanged += delegate(object sender, ParamEventArgs args)
      {
        // Change global units based on preference settings
        this.ChangeUnits();
      };

      base.AddPropertyEventHandlers();

      // Re-raises changes of the hidden preset params as this object's own change notifications,
      // keeping the parameter id and forced flag, so listeners on this object also see them.
      m_ScanCopyModePreset.ParamChanged += delegate(object sender, ParamEventArgs a)
        {FireParamChanged(a.paramId, a.bForced);};
      m_FileModePreset.ParamChanged += delegate(object sender, ParamEventArgs a)
        {FireParamChanged(a.paramId, a.bForced);};
    }

    private void SetRanges()
    {
      if (_bFactoryAddOnPresent)
      {
        // Limit the range on factory testing addon
        int min = 100; // Preferable value for factory test
        // With PhysicalResX 600 the call is SetRange(100, 600, 500), where the third argument
        // equals the whole span between minimum and maximum.
        int max = ScannerSpecs.PhysicalResX;
        PrescanResolution.SetRange(min, max, (max - min));
      }
      else
      {
        // Non-factory bounds start at 50 to 600 and are narrowed to the scanner's X limits. For
        // example, ResolutionMinX 75 and ResolutionMaxX 1200 give SetRange(75, 600, 50).
        int minPrescanResolution = 50;
        int maxPrescanResolution = 600;

        if (ScannerSpecs.ResolutionMinX > minPrescanResolution)
          minPrescanResolution = ScannerSpecs.ResolutionMinX;
        if (ScannerSpecs.ResolutionMaxX < maxPrescanResolution)
          maxPrescanResolution = ScannerSpecs.ResolutionMaxX;

        PrescanResolution.SetRange(
          minPrescanResolution, maxPrescanResolution, 50);
      }
    }

    private void SetDefaults()
    {
      // The factory default is PhysicalResX, the same value SetRanges uses as the factory maximum;
      // otherwise the default is 100.
      if (_bFactoryAddOnPresent)
      {
        // Factory Test
        PrescanResolution.SetDefault(ScannerSpecs.PhysicalResX);
      }
      else
      {
        // Not Factory Test
        PrescanResolution.SetDefault(100);
      }

      // Units defaults to whatever global units are current, and the two length defaults below are
      // converted into those same units: 3 inches and 0.95 mm, each expressed in the current unit.
      Units.SetDefault(GalretiaUnits.CurrentUnits);

      AutoScanLength.SetDefault(GalretiaUnits.Convert(
        3, GalretiaUnits.unitType.inch, GalretiaUnits.CurrentUnits));
      PaperSizeMaxDeviation.SetDefault(GalretiaUnits.Convert(
        .95, GalretiaUnits.unitType.mm, GalretiaUnits.CurrentUnits));

      // GetTempPath returns the current user's temporary directory, ending with a directory
      // separator.
      string defaultCacheLocation = System.IO.Path.GetTempPath();

      DataManagerCacheLocation.SetDefault(defaultCacheLocation);

      ShowPaperSeriesIsoA.SetDefault(true);
      ShowPaperSeriesIsoB.SetDefault(false);
      ShowPaperSeriesAnsi.SetDefault(true);
      ShowPaperSeriesArch.SetDefault(false);
      ShowPaperSeriesGeneric.SetDefault(true);

      ShowPredefinedPresets.SetDefault(true);

      // 10 * 1024 * 1024 = 10,485,760.
      LargeFileForEmailLimit.SetDefault(10 * 1024 * 1024);

      //The default value is 512MB
      FileDataManagerMemoryLimit.SetDefault(512 * (1024 * 1024));

      // PrescanResolution is the only item not switched off here, so its UseHistory setting is
      // left as it was.
      AutoScanLength.UseHistory = false;
      PaperSizeMaxDeviation.UseHistory = false;
      DataManagerCacheLocation.UseHistory = false;
      FileDataManagerMemoryLimit.UseHistory = false;
      ShowPaperSeriesIsoA.UseHistory = false;
      ShowPaperSeriesIsoB.UseHistory = false;
      ShowPaperSeriesAnsi.UseHistory = false;
      ShowPaperSeriesArch.UseHistory = false;
      ShowPaperSeriesGeneric.UseHistory = false;
      ShowPredefinedPresets.UseHistory = false;
      LargeFileForEmailLimit.UseHistory = false;
      Units.UseHistory = false;
    }

    /// <summary>
    /// Resets only the prescan resolution; when bNotify is true, ForceNotifyValueChanged is then
    /// called to tell listeners explicitly.
    /// </summary>
    internal void ResetPrescanResolution(bool bNotify)
    {
      PrescanResolution.Reset();
      if (bNotify)
        PrescanResolution.ForceNotifyValueChanged();
    }

    /// <summary>
    /// Relies on SetDefaults having run first, since each item resets to the default set there;
    /// Reset calls the two methods in that order.
    /// </summary>
    private void ResetParamDefaults()
    {
      //---------------------------------------------------
      // Reset all public parameters to their default values
      //---------------------------------------------------
      PrescanResolution.Reset();
      AutoScanLength.Reset();
      PaperSizeMaxDeviation.Reset();
      Units.Reset();
      DataManagerCacheLocation.Reset();
      FileDataManagerMemoryLimit.Reset();
      ShowPaperSeriesIsoA.Reset();
      ShowPaperSeriesIsoB.Reset();
      ShowPaperSeriesAnsi.Reset();
      ShowPaperSeriesArch.Reset();
      ShowPaperSeriesGeneric.Reset();
      ShowPredefinedPresets.Reset();
      LargeFileForEmailLimit.Reset();
    }
    #endregion
    //----------------------------------------------------------
    #region Public Methods
    //----------------------------------------------------------
    public void Reset()
    {
      // Set up valid units and defaults
      List<GalretiaUnits.unitType> unitsType = new List<GalretiaUnits.unitType>();
      // The unit list and the label list are paired by position, so each unit must stay aligned
      // with its label. This setup runs before SetDefaults so that Units has its valid values
      // before its default is assigned.
      unitsType.Add(GalretiaUnits.unitType.inch);
      unitsType.Add(GalretiaUnits.unitType.mm);
      unitsType.Add(GalretiaUnits.unitType.cm);
      List<string> unitStrings = new List<string>();
      unitStrings.Add(BusinessEngine.Properties.Resource.Unit_inch);
      unitStrings.Add(BusinessEngine.Properties.Resource.Unit_mm);
      unitStrings.Add(BusinessEngine.Properties.Resource.Unit_cm);
      Units.SetValidEnumsUnfiltered(unitsType, unitStrings);

      SetDefaults();
      ResetParamDefaults();
      SetRanges();
    }

    internal override void LoadSettings(
      AMS.Profile.IReadOnlyProfile profile, bool bNotify)
    {
      // After the base load, the loaded Units value is pushed to the global units. If the change
      // handler already did so, ChangeUnits finds the two equal and returns.
      base.LoadSettings(profile, bNotify);
      this.ChangeUnits();
    }

    internal bool CheckPresetGroups(
      ref AMS.Profile.IReadOnlyProfile profile,
      string presetsection, ref GalretiaPresets.presetGroupType presetGroupes)
    {
      // An invalid preset section returns false before anything is read.
      if (!base.CheckPresetValid(ref profile, presetsection))
        return false;

      ISetting rangeCheck = null;

      // Only PrescanResolution is probed. A non-null setting from the section marks the Resolution
      // group, and the method returns true whether or not one was found.
      rangeCheck = PrescanResolution.LoadSetting(profile, presetsection);

      if (rangeCheck != null)
        presetGroupes.Resolution = true;

      return true;
    }

    internal virtual bool LoadPresetToHistory(
      ref AMS.Profile.IReadOnlyProfile profile, string presetsection,
      ref List<HistoryAction> historyActions)
    {
      bool found = false;
      // Case-sensitive exact match over every section name. As in ParamsCustom, a missing section
      // returns true, and only a found one adds history actions.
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
      return true;
    }
    #endregion
  }
}
