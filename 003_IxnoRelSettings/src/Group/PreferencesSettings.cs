/*
 * Keeps the application-wide preference settings (units, paper-series visibility, cache location,
 * scan history, e-mail, timeouts, action modes and remote access) as one settings section. The
 * public constructor builds every setting, attaches change handlers and then calls Reset. Reset
 * installs the valid choice lists, refreshes the remote IP list, assigns defaults and resets each
 * value to its default. Changes to Units and to the series flags are pushed into GalretiaUnits and
 * the PaperSeries object. History size and image-clear timeout come from AdminSettings when those
 * are in use, and are loaded and saved only when they are not.
 */
using AMS.Profile;
using GalretiaLog;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.OS.Setup;
using TELSALIA.Logic.TaskWrapper;
using IxnoRel.Features.PaperSeries;
using IxnoRel.TaskEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace IxnoRel.Settings.Group
{
  public class PreferencesSettings : CollectionBaseSettings
  {
    public const string SectionName = "PREFERENCES";

    public bool Use2ndPass;
    public bool UseNewBWPoint;
    public bool UseModifiedGamma;

    public UnitSetting PaperSizeMaxDeviation;
    public EnumSetting<unitType> Units;
    public SimpleSetting<string> DataManagerCacheLocation;
    public SimpleSetting<string> DataManagerCacheLocationEmbedded;
    public SimpleSetting<double> ScanHistoryMinimumFreeSpaceOnDriveGb;
    public SimpleSetting<int> ScanHistoryMaxEntries;
    public SimpleSetting<double> DataManagerMemoryLimitPercent;
    public SimpleSetting<bool> ShowPaperSeriesIsoA;
    public SimpleSetting<bool> ShowPaperSeriesIsoB;
    public SimpleSetting<bool> ShowPaperSeriesAnsi;
    public SimpleSetting<bool> ShowPaperSeriesArch;
    public SimpleSetting<bool> ShowPaperSeriesGeneric;
    public SimpleSetting<bool> ShowPredefinedPresets;
    public SimpleSetting<int> AttachmentSizeWarnLimit;
    public SimpleSetting<string> FromAddress;
    public SimpleSetting<string> DisplayName;
    public SimpleSetting<string> SmtpServer;
    public SimpleSetting<string> Port;
    public SimpleSetting<string> UserName;
    public SimpleSetting<string> Password;
    public SimpleSetting<bool> EnableSsl;
    public SimpleSetting<int> SleepTimeout;
    public SimpleSetting<int> NetworkTimeout;
    public SimpleSetting<bool> AutoSoftwareUpdate;
    public EnumSetting<ImageClearTimeOuts> ImageClearTimeOptions;
    public SimpleSetting<bool> FirstTimeMessagesShown;
    public SimpleSetting<bool> BatchMode;
    public SimpleSetting<bool> PreviewMode;
    public SimpleSetting<bool> MultipageOrSetMode;
    public SimpleSetting<bool> BookMode;
    public SimpleSetting<bool> PowerDownScannerWhenClosing;
    public SimpleSetting<bool> RemoteAccessAllowed;
    public EnumSetting<string> RemoteIPAddress;
    public SimpleSetting<int> RemotePortNo;

    /// <summary>
    /// Neither preset parameter is registered through AddToAllParams. Their changes reach listeners
    /// of this group only through the forwarding handlers in AddPropertyEventHandlers.
    /// </summary>
    public readonly CTParameter<string> ScanPreset = new CTParameter<string>(PARAMETER_ID.SCAN_PRESET);
    public readonly CTParameter<string> FilePreset = new CTParameter<string>(PARAMETER_ID.FILE_PRESET);

    /// <summary>
    /// Get-only, but the unit-test constructor sets it to false, which turns
    /// RefreshRemoteIPAddresses into a no-op.
    /// </summary>
    private bool UpdateNetworkSettings { get; } = true;
    /// <summary>
    /// Starts true so the first Reset reads the adapters. The NetworkAddressChanged handler sets it
    /// back to true so that the next refresh re-reads them.
    /// </summary>
    private bool NetworkChanged = true;

    /// <summary>
    /// Reads and writes whichever of the two cache-location settings matches the OS kind, so
    /// callers never pick one themselves.
    /// </summary>
    public string DataCacheLocation
    {
      get
      {
        if (SystemOptions.IsEmbeddedOS)
          return DataManagerCacheLocationEmbedded.Value;
        else
          return DataManagerCacheLocation.Value;
      }

      set
      {
        // The value must not be null, because EndsWith would throw. The trailing backslash is
        // appended once: "C:\Cache" is stored as "C:\Cache\", while "C:\Cache\" is stored
        // unchanged.
        string newValue = value;
        if (!newValue.EndsWith(@"\"))
          newValue += @"\";

        if (SystemOptions.IsEmbeddedOS)
          DataManagerCacheLocationEmbedded.Value = newValue;
        else
          DataManagerCacheLocation.Value = newValue;
      }
    }

    private IxnoRel.Features.PaperSeries.PaperSeries PaperSeries { get; set; }
    public AdminSettings AdminSettings { get; private set; }

    /// <summary>
    /// Builds the settings only. No handlers are attached, Reset is not called, and PaperSeries and
    /// AdminSettings stay null.
    /// </summary>
    protected PreferencesSettings()
      : base("PREFERENCES for unit testing")
    {
      CreateProperties();

      UpdateNetworkSettings = false;
    }

    public PreferencesSettings(IxnoRel.Features.PaperSeries.PaperSeries paperSeries)
      : base(SectionName)
    {
      // PaperSeries and AdminSettings must be set before Reset. Reset reaches
      // UpdateEnabledPaperSeries, which writes into PaperSeries, and SetDefaults, which reads
      // AdminSettings.
      PaperSeries = paperSeries;

      AdminSettings = CreateAdminSettings();
      CreateProperties();

      // Handlers are attached before Reset, so resetting the series flags and units also updates
      // PaperSeries and GalretiaUnits.
      AddPropertyEventHandlers();
      Reset();

      // Subscribed after Reset. The first adapter read relies on NetworkChanged starting true, not
      // on this event.
      NetworkChange.NetworkAddressChanged += (_, __) => NetworkChanged = true;
    }

    private AdminSettings CreateAdminSettings()
    {
      // A null result from LoadSecurityConfig falls back to a fresh AdminSettings, so
      // AdminSettings is non-null after the public constructor.
      var adminSettings = AdminSettings.LoadSecurityConfig();
      return adminSettings ?? new AdminSettings();
    }

    private void CreateProperties()
    {
      #region Properties
      // Each assignment both stores the setting in its field and registers it with the base
      // collection. FirstTimeMessagesShown is the one setting whose second ID is its own rather
      // than PREF_NO_PREFERENCES_IN_PRESET.
      AddToAllParams(PaperSizeMaxDeviation = UnitSetting.CreateNew(PARAMETER_ID.PREF_PAPERSIZE_MAX_DEVIATION, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false, GalretiaUnits.Scan));
      AddToAllParams(Units = EnumSetting<unitType>.CreateNew(PARAMETER_ID.PREF_UNITS, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, true));
      AddToAllParams(DataManagerCacheLocation = SimpleSetting<string>.CreateNew(PARAMETER_ID.PREF_DATAMANAGER_CACHE_LOCATION, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(DataManagerCacheLocationEmbedded = SimpleSetting<string>.CreateNew(PARAMETER_ID.PREF_DATAMANAGER_CACHE_LOCATION_EMBEDDED, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(ScanHistoryMinimumFreeSpaceOnDriveGb = SimpleSetting<double>.CreateNew(PARAMETER_ID.PREF_SCAN_HISTORY_MINIMUM_FREE_SPACE_ON_DRIVE_GB, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(ScanHistoryMaxEntries = SimpleSetting<int>.CreateNew(PARAMETER_ID.PREF_SCAN_HISTORY_MAX_ENTRIES_2016, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(DataManagerMemoryLimitPercent = SimpleSetting<double>.CreateNew(PARAMETER_ID.PREF_DATAMANAGER_MEMORY_LIMIT_PERCENT, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(ShowPaperSeriesIsoA = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ISO_A, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, true));
      AddToAllParams(ShowPaperSeriesIsoB = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ISO_B, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, true));
      AddToAllParams(ShowPaperSeriesAnsi = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ANSI, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, true));
      AddToAllParams(ShowPaperSeriesArch = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PAPER_SERIES_ARCH, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, true));
      AddToAllParams(ShowPaperSeriesGeneric = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PAPER_SERIES_GENERIC, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(ShowPredefinedPresets = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_SHOW_PREDEFINED_PRESETS, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(AttachmentSizeWarnLimit = SimpleSetting<int>.CreateNew(PARAMETER_ID.PREF_LARGE_FILE_FOR_EMAIL_LIMIT, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(FromAddress = SimpleSetting<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_FROM_ADDRESS, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(DisplayName = SimpleSetting<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_FROM_DISPLAY_NAME, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(SmtpServer = SimpleSetting<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_SMTP_SERVER, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(Port = SimpleSetting<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_PORT, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(UserName = SimpleSetting<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_USER_NAME, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(Password = SimpleSetting<string>.CreateNew(PARAMETER_ID.PREF_EMAIL_PASSWORD, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(EnableSsl = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_EMAIL_ENABLE_SSL, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(SleepTimeout = SimpleSetting<int>.CreateNew(PARAMETER_ID.PREF_SLEEP_TIMEOUT, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(NetworkTimeout = SimpleSetting<int>.CreateNew(PARAMETER_ID.PREF_NETWORK_TIMEOUT, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(AutoSoftwareUpdate = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_AUTO_SOFTWARE_UPDATE, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(ImageClearTimeOptions = EnumSetting<ImageClearTimeOuts>.CreateNew(PARAMETER_ID.PREF_IMAGE_CLEAR_RULES, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(FirstTimeMessagesShown = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_FIRST_TIME_MESSAGES_SHOWN, PARAMETER_ID.PREF_FIRST_TIME_MESSAGES_SHOWN, false));
      AddToAllParams(BatchMode = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_BATCH_ACTION_MODE, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(PreviewMode = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_PREVIEW_ACTION_MODE, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(MultipageOrSetMode = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_SET_ACTION_MODE, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(BookMode = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_BOOK_ACTION_MODE, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(PowerDownScannerWhenClosing = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_POWER_DOWN_SCANNER_WHEN_CLOSING, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(RemoteAccessAllowed = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PREF_REMOTEACCESS_ALLOWED, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(RemotePortNo = SimpleSetting<int>.CreateNew(PARAMETER_ID.PREF_REMOTEACCESS_PORTNO, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));
      AddToAllParams(RemoteIPAddress = EnumSetting<string>.CreateNew(PARAMETER_ID.PREF_REMOTEACCESS_IPADDRESS, PARAMETER_ID.PREF_NO_PREFERENCES_IN_PRESET, false));

      // Holds every registered setting except ScanHistoryMaxEntries and ImageClearTimeOptions.
      // Those two are the ones LoadSettings and SaveSettings handle themselves, depending on
      // AdminSettings.UseAdminSettings.
      ParamsWithNullArg = new ISettingPersistance[] {PaperSizeMaxDeviation, Units, DataManagerCacheLocation, DataManagerCacheLocationEmbedded, ScanHistoryMinimumFreeSpaceOnDriveGb,
          DataManagerMemoryLimitPercent, ShowPaperSeriesIsoA, ShowPaperSeriesIsoB, ShowPaperSeriesAnsi, ShowPaperSeriesArch, ShowPaperSeriesGeneric, ShowPredefinedPresets, AttachmentSizeWarnLimit,
          FromAddress, DisplayName, SmtpServer, Port, UserName, Password, EnableSsl, SleepTimeout, NetworkTimeout, AutoSoftwareUpdate, FirstTimeMessagesShown, BatchMode, PreviewMode, MultipageOrSetMode,
          BookMode, PowerDownScannerWhenClosing, RemoteAccessAllowed, RemotePortNo, RemoteIPAddress};
      #endregion
    }

    /// <summary>
    /// True only while ChangeUnits is writing GalretiaUnits.CurrentUnits.
    /// </summary>
    private bool _bInChangeUnits;
    private void ChangeUnits()
    {
      // Setting GalretiaUnits.CurrentUnits can lead back into a Units change. The guard stops that
      // re-entry from recursing.
      if (_bInChangeUnits)
        return;

      // Skipping an unchanged unit avoids a redundant global write, for example when LoadSettings
      // calls this with the unit already in effect.
      if (GalretiaUnits.CurrentUnits == Units.Value)
        return;

      _bInChangeUnits = true;
      GalretiaUnits.CurrentUnits = Units.Value;
      _bInChangeUnits = false;
    }

    protected override void AddPropertyEventHandlers()
    {
      // Every Units change, including one made by Reset, goes through ChangeUnits to keep
      // GalretiaUnits.CurrentUnits in step.
      Units.ParamChanged += (a, e) => ChangeUnits();

      // Preset parameter changes are re-raised as changes of this group, keeping the original ID
      // and Forced flag.
      ScanPreset.ParamChanged += (_, a) => FireParamChanged(a.ID, a.Forced);
      FilePreset.ParamChanged += (_, a) => FireParamChanged(a.ID, a.Forced);

      // Only the four series flags are wired to the handler. ShowPaperSeriesGeneric has no
      // handler, and GENERIC is always enabled in UpdateEnabledPaperSeries.
      ShowPaperSeriesIsoA.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
      ShowPaperSeriesIsoB.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
      ShowPaperSeriesAnsi.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
      ShowPaperSeriesArch.ParamChanged += (_, __) => UpdateEnabledPaperSeries();
      base.AddPropertyEventHandlers();
    }

    private void SetDefaults()
    {
      // The unit default is whatever GalretiaUnits holds at reset time. The deviation default below
      // is converted into that same unit.
      Units.SetDefault(GalretiaUnits.CurrentUnits);
      // The 0.95 mm default is converted into the current unit at reset time, so it follows
      // whatever unit GalretiaUnits holds then.
      PaperSizeMaxDeviation.SetDefault(GalretiaUnits.Convert(0.95, unitType.mm, GalretiaUnits.CurrentUnits, 100));

      // The desktop default lives under the user's roaming application-data folder. The embedded
      // default is a fixed path on drive D.
      var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Belmetor\Nextimage\DatamanagerCache";

      DataManagerCacheLocation.SetDefault(folder);
      DataManagerCacheLocationEmbedded.SetDefault(@"D:\DatamanagerCache");
      ScanHistoryMinimumFreeSpaceOnDriveGb.SetDefault(10);
      ScanHistoryMaxEntries.SetDefault(-1);
      ShowPaperSeriesIsoA.SetDefault(true);
      ShowPaperSeriesIsoB.SetDefault(false);
      ShowPaperSeriesAnsi.SetDefault(true);
      ShowPaperSeriesArch.SetDefault(false);
      ShowPaperSeriesGeneric.SetDefault(true);
      ShowPredefinedPresets.SetDefault(true);
      AttachmentSizeWarnLimit.SetDefault(9);
      Port.SetDefault("25");

      try
      {
        // A failure here is logged and rethrown, so it aborts SetDefaults and the Reset that
        // called it.
        DataManagerMemoryLimitPercent.SetDefault(50);
      }
      catch (Exception ex)
      {
        Log.LogException(ex);
        throw;
      }

      FromAddress.SetDefault("");
      SmtpServer.SetDefault("");
      Port.SetDefault("");
      UserName.SetDefault("");
      Password.SetDefault("");
      PowerDownScannerWhenClosing.SetDefault(true);
      SleepTimeout.SetDefault(15);
      NetworkTimeout.SetDefault(2);
      AutoSoftwareUpdate.SetDefault(true);
      FirstTimeMessagesShown.SetDefault(false);
      // With admin settings in use, the two admin-controlled values get their defaults from
      // AdminSettings and are reset right away. LoadSettings then leaves them untouched, so the
      // admin values stay in force.
      if (AdminSettings.UseAdminSettings)
      {
        ScanHistoryMaxEntries.SetDefault(AdminSettings.HistorySize);
        ScanHistoryMaxEntries.Reset();
        ImageClearTimeOptions.SetDefault(AdminSettings.ImageClearTimeOuts);
        ImageClearTimeOptions.Reset();
      }
      else
      {
        ImageClearTimeOptions.SetDefault(ImageClearTimeOuts.Never);
        ScanHistoryMaxEntries.SetDefault(-1);
      }
      BatchMode.SetDefault(false);
      PreviewMode.SetDefault(false);
      MultipageOrSetMode.SetDefault(false);
      BookMode.SetDefault(false);
      RemoteAccessAllowed.SetDefault(false);
      RemotePortNo.SetDefault(8080);
      RemoteIPAddress.SetDefault(RemoteIPAddress.ValidEnums.FirstOrDefault() ?? IPAddress.Any.ToString());

      // Only the e-mail fields (FromAddress, DisplayName, SmtpServer, Port, UserName, Password,
      // EnableSsl) have UseHistory set to true. Every other setting assigned here has it set to
      // false.
      PaperSizeMaxDeviation.UseHistory = false;
      DataManagerCacheLocation.UseHistory = false;
      DataManagerCacheLocationEmbedded.UseHistory = false;
      ScanHistoryMinimumFreeSpaceOnDriveGb.UseHistory = false;
      ScanHistoryMaxEntries.UseHistory = false;
      DataManagerMemoryLimitPercent.UseHistory = false;
      ShowPaperSeriesIsoA.UseHistory = false;
      ShowPaperSeriesIsoB.UseHistory = false;
      ShowPaperSeriesAnsi.UseHistory = false;
      ShowPaperSeriesArch.UseHistory = false;
      ShowPaperSeriesGeneric.UseHistory = false;
      ShowPredefinedPresets.UseHistory = false;
      AttachmentSizeWarnLimit.UseHistory = false;
      Units.UseHistory = false;
      FromAddress.UseHistory = true;
      DisplayName.UseHistory = true;
      SmtpServer.UseHistory = true;
      Port.UseHistory = true;
      UserName.UseHistory = true;
      Password.UseHistory = true;
      EnableSsl.UseHistory = true;
      SleepTimeout.UseHistory = false;
      NetworkTimeout.UseHistory = false;
      AutoSoftwareUpdate.UseHistory = false;
      ImageClearTimeOptions.UseHistory = false;
      FirstTimeMessagesShown.UseHistory = false;
      BatchMode.UseHistory = false;
      PreviewMode.UseHistory = false;
      MultipageOrSetMode.UseHistory = false;
      PowerDownScannerWhenClosing.UseHistory = false;
      RemoteAccessAllowed.UseHistory = false;
      RemotePortNo.UseHistory = false;
      RemoteIPAddress.UseHistory = false;
    }

    /// <summary>
    /// Moves each setting back to the default that SetDefaults just assigned, raising the normal
    /// change handlers where a value changes.
    /// </summary>
    private void ResetParamDefaults()
    {
      PaperSizeMaxDeviation.Reset();
      Units.Reset();
      DataManagerCacheLocation.Reset();
      DataManagerCacheLocationEmbedded.Reset();
      ScanHistoryMinimumFreeSpaceOnDriveGb.Reset();
      ScanHistoryMaxEntries.Reset();
      DataManagerMemoryLimitPercent.Reset();
      ShowPaperSeriesIsoA.Reset();
      ShowPaperSeriesIsoB.Reset();
      ShowPaperSeriesAnsi.Reset();
      ShowPaperSeriesArch.Reset();
      // Called explicitly once all four series flags hold their defaults. PaperSeries is then
      // updated even when resetting the flags raised no change.
      UpdateEnabledPaperSeries();
      ShowPaperSeriesGeneric.Reset();
      ShowPredefinedPresets.Reset();
      AttachmentSizeWarnLimit.Reset();
      FromAddress.Reset();
      DisplayName.Reset();
      SmtpServer.Reset();
      Port.Reset();
      UserName.Reset();
      Password.Reset();
      EnableSsl.Reset();
      SleepTimeout.Reset();
      NetworkTimeout.Reset();
      AutoSoftwareUpdate.Reset();
      ImageClearTimeOptions.Reset();
      FirstTimeMessagesShown.Reset();
      BatchMode.Reset();
      PreviewMode.Reset();
      MultipageOrSetMode.Reset();
      BookMode.Reset();
      PowerDownScannerWhenClosing.Reset();
      RemoteAccessAllowed.Reset();
      RemotePortNo.Reset();
      RemoteIPAddress.Reset();
    }

    private void UpdateEnabledPaperSeries()
    {
      // The whole dictionary is replaced, not edited, and each flag drives both the plain series
      // and its _L variant. With the defaults (IsoA true, IsoB false, Ansi true, Arch false),
      // GENERIC, ISOA, ISOA_L, ANSI and ANSI_L are enabled and the rest are disabled.
      PaperSeries.EnabledPaperSeries = new Dictionary<PaperSeriesType, bool>
      {
        { PaperSeriesType.GENERIC, true },
        { PaperSeriesType.ISOA, ShowPaperSeriesIsoA.Value },
        { PaperSeriesType.ISOB, ShowPaperSeriesIsoB.Value },
        { PaperSeriesType.ANSI, ShowPaperSeriesAnsi.Value },
        { PaperSeriesType.ARCH, ShowPaperSeriesArch.Value },
        { PaperSeriesType.ISOA_L, ShowPaperSeriesIsoA.Value },
        { PaperSeriesType.ISOB_L, ShowPaperSeriesIsoB.Value },
        { PaperSeriesType.ANSI_L, ShowPaperSeriesAnsi.Value },
        { PaperSeriesType.ARCH_L, ShowPaperSeriesArch.Value }
      };
    }

    /// <summary>
    /// The order matters here. Valid choice lists come first, then the IP refresh, then defaults,
    /// then values, because each step relies on the one before it.
    /// </summary>
    public override void Reset()
    {
      // Units offers only inch, mm and cm. The display names pair with the values by position, so
      // both lists must keep the same order.
      var validUnits = new List<unitType>() { unitType.inch, unitType.mm, unitType.cm };
      var unitNames = new List<string>() { Properties.Resource.Unit_inch, Properties.Resource.Unit_mm, Properties.Resource.Unit_cm };
      Units.SetValidEnumsUnfiltered(validUnits, unitNames);
      // The six image-clear values and their resource names also pair by position.
      var imageClearRulesValues = new List<ImageClearTimeOuts> { ImageClearTimeOuts.Sec10, ImageClearTimeOuts.Sec30, ImageClearTimeOuts.Min1, ImageClearTimeOuts.Min5, ImageClearTimeOuts.Min10, ImageClearTimeOuts.Never };
      var imageClearRulesNames = new List<string> { Properties.Resource.ImageRule10Sec, Properties.Resource.ImageRule30Sec, Properties.Resource.ImageRule1Min, Properties.Resource.ImageRule5Min, Properties.Resource.ImageRule10Min, Properties.Resource.ImageRuleNever };
      ImageClearTimeOptions.SetValidEnumsUnfiltered(imageClearRulesValues, imageClearRulesNames);

      RefreshRemoteIPAddresses();
      SetDefaults();
      ResetParamDefaults();
    }

    public void RefreshRemoteIPAddresses()
    {
      // Does nothing for the unit-test instance, and does nothing when no address change has been
      // seen since the last read.
      if (!UpdateNetworkSettings || !NetworkChanged)
        return;

      // The flag is cleared before reading, so an address change that arrives during the read
      // marks the list stale again.
      NetworkChanged = false;

      // Keeps only adapters with IP enabled, in the order NetworkSetup returns them. That order
      // decides which address becomes the RemoteIPAddress default.
      var adapters = NetworkSetup.GetAdapters().Where(x => x.IPEnabled == true).Select(x => x.IPAddress).ToList();
      RemoteIPAddress.SetValidEnumsUnfiltered(adapters);
    }

    public override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
    {
      // The base loads the registered settings. The two admin-controlled values are read from the
      // profile only when admin settings are off.
      base.LoadSettings(profile, bNotify);
      if (!AdminSettings.UseAdminSettings)
      {
        ScanHistoryMaxEntries.LoadSetting(profile, SectionSettings, bNotify);
        ImageClearTimeOptions.LoadSetting(profile, SectionSettings, bNotify);
      }
      // The loaded unit is pushed to GalretiaUnits even when bNotify is false, so global
      // conversions always match the loaded preference.
      ChangeUnits();

    }

    /// <summary>
    /// Mirrors LoadSettings: the admin-controlled pair is written to the profile only when admin
    /// settings are off, so admin-supplied values are not persisted as user preferences.
    /// </summary>
    public override void SaveSettings(IProfile profile)
    {
      base.SaveSettings(profile);
      if (!AdminSettings.UseAdminSettings)
      {
        ScanHistoryMaxEntries.SaveSetting(profile, SectionSettings);
        ImageClearTimeOptions.SaveSetting(profile, SectionSettings);
      }
    }

    /// <summary>
    /// The result depends only on CheckPresetValid. The presetGroupes argument is neither read nor
    /// changed.
    /// </summary>
    public bool CheckPresetGroups(IReadOnlyProfile profile, string presetsection, ref PresetGroups presetGroupes)
    {
      if (!CheckPresetValid(profile, presetsection))
        return false;

      return true;

    }

    /// <summary>
    /// Adds history actions for the preset section, leaving the current values as they are.
    /// </summary>
    public virtual bool LoadPresetToHistory(IReadOnlyProfile profile, string presetsection, List<HistoryAction> historyActions)
    {
      var sections = profile.GetSectionNames();

      // A profile without the section yields true and adds no history actions.
      if (!sections.Contains(presetsection))
        return true;       // did not find section - temporarly not an error

      // The four series flags and Units are loaded explicitly before the base pass that handles
      // the remaining settings.
      ShowPaperSeriesIsoA.LoadSettingToHistory(profile, presetsection, historyActions);
      ShowPaperSeriesIsoB.LoadSettingToHistory(profile, presetsection, historyActions);
      ShowPaperSeriesAnsi.LoadSettingToHistory(profile, presetsection, historyActions);
      ShowPaperSeriesArch.LoadSettingToHistory(profile, presetsection, historyActions);
      Units.LoadSettingToHistory(profile, presetsection, historyActions);

      LoadSettingsToHistory(profile, presetsection, historyActions);

      return true;
    }

  }
}
