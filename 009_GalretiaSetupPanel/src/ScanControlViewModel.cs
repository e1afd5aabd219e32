/*
 * Backs the scan section by filling each value from the scanner settings, the scan original
 * settings, the unit preference and the scanner property interface. A value the user edits is
 * written back to its setting. EngineInitialized builds a list of refresh actions once and
 * subscribes to settings changes. Refresh runs that list in order under a refreshing flag, so the
 * changes it causes are reported but not written back. Input size edits go through the scan size
 * policy, after which UpdateInputPanel re-reads the size state. Stitch correction and speed limit
 * edits go to the scanner property interface through their own methods.
 */
namespace Galretia.SetupPanel
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using System.Windows.Forms;
  using IxnoRel.Primitives;
  using IxnoRel.Settings.ExtensionMethods;
  using IxnoRel.Settings.Group;
  using IxnoRel.Settings.Item;
  using IxnoRel.StateMachine;
  using IxnoRel.TaskEngine;
  using IxnoRel.TaskEngine.Interfaces;
  using Galretia.SetupPanel.ActionPanel;
  using Galretia.SetupPanel.Annotations;
  using Galretia.SetupPanel.Properties;

  /// <summary>
  /// The scan section's values. Each value is read from the scanner settings and the scan
  /// original settings of the business engine, and a value the user changes is written back to
  /// its setting; any settings change refreshes all values, and a value that did not change raises
  /// nothing.
  /// </summary>
  public class ScanControlViewModel : INotifyPropertyChanged
  {
    /// <summary>
    /// Kinds of entries in the input size menu. InputSizeMethodSelected acts on the kind and, for
    /// PaperSize, uses the entry's text as the format name. Separator has no action there, so
    /// choosing it only reloads the panel.
    /// </summary>
    public enum EInputSizeChoices
    {
      AutoSize,
      AutoWidth,
      AutoLength,
      PaperSize,
      Separator,
      Save,
      Delete
    }

    public const string ScanSpeedLimitUnit = "mm/s";

    /// <summary>
    /// Length of StitchCorrections; an area index at or above it counts as unsupported.
    /// </summary>
    const int StitchAreas = 7;
    /// <summary>
    /// Candidates for the resolution menus, filtered to the scanner's range. For a range of 100 to
    /// 600 the menus offer 100, 150, 200, 254, 300, 400, 508 and 600.
    /// </summary>
    static readonly int[] CommonResolutions = { 50, 75, 100, 150, 200, 254, 300, 400, 508, 600, 800, 1200, 2400 };

    /// <summary>
    /// Filled by BuildRefreshers and run by Refresh in list order; later actions depend on the
    /// results of earlier ones.
    /// </summary>
    readonly List<Action> refreshers = new List<Action>();
    /// <summary>
    /// True while the refreshers run: edits they cause are reported but not written, and a Refresh
    /// triggered meanwhile returns at once.
    /// </summary>
    bool refreshing;

    public ScanControlViewModel()
    {
      Enabled = Notify(new NotifyingProperty<bool>("Enabled", true));
      // Ranges given as 0 to 0 hold until the first Refresh sets them from the settings.
      Resolution = Notify(new LimitedInt("Resolution", 0, 0));
      ResolutionMethods = Notify(new NotifyingStringMenu("ResolutionMethods"));
      ResolutionPanelText = Notify(new NotifyingString("ResolutionPanelText"));
      ScannerMenu = Notify(new NotifyingStringMenu("ScannerMenu"));
      Units = Notify(new NotifyingMenu<unitType>("Units"));
      EjectDirectionMenu = Notify(new NotifyingStringMenu("EjectDirection"));
      OptimizeMenu = Notify(new NotifyingStringMenu("Optimize") { IsVisible = false });
      ExposuresPerLineMenu = Notify(new NotifyingMenu<int>("ExposuresPerLine"));
      LightSourceMenu = Notify(new NotifyingMenu<LightSourceType>("LightSource"));
      AlignmentMethodMenu = Notify(new NotifyingMenu<AlignmentMethodType>("AlignmentMethod"));
      AutoSizeMenu = Notify(new NotifyingStringMenu("AutoSize"));
      LoadPosition = Notify(new NotifyingStringMenu("LoadPosition"));
      SoftLoad = Notify(new NotifyingProperty<bool>("SoftLoad"));
      FastLoadPaper = Notify(new NotifyingProperty<bool>("FastLoad"));
      ALECorrection = Notify(new NotifyingProperty<bool>("ALECorrection"));
      EHACorrection = Notify(new NotifyingProperty<bool>("EHACorrection"));
      HighQuality = Notify(new NotifyingProperty<bool>("HighQuality"));
      AutoLoadPaper = Notify(new NotifyingProperty<bool>("AutoLoadPaper"));
      ManualLoad = Notify(new NotifyingProperty<bool>("ManualLoad"));
      DetectCenter = Notify(new NotifyingProperty<bool>("DetectCenter"));
      FullLengthAutoSize = Notify(new NotifyingProperty<bool>("FullLengthAutoSize"));
      OffsetForThinOriginal = Notify(new NotifyingProperty<bool>("OffsetForThinOriginal"));
      OffsetForThickOriginal = Notify(new NotifyingProperty<bool>("OffsetForThickOriginal"));
      AutoLoadDelay = Notify(new LimitedDouble("AutoLoadDelay", 0, 0));
      VerticalCorrectionFactor = Notify(new LimitedDouble("VerticalCorrectionFactor", 0, 0));
      HorizontalCorrectionFactor = Notify(new LimitedDouble("HorizontalCorrectionFactor", 0, 0));
      MediaTopOffset = Notify(new LimitedDouble("MediaTopOffset", 0, 0));
      MediaBottomOffset = Notify(new LimitedDouble("MediaBottomOffset", 0, 0));
      MediaSideOffset = Notify(new LimitedDouble("MediaSideOffset", 0, 0));
      // The speed limit starts disabled; only the refresher that checks speed control support
      // enables it.
      ScanSpeedLimit = Notify(new LimitedDouble("ScanSpeedLimit", 0, 0) { IsEnabled = false });
      Width = Notify(new LimitedDecimal("Width", 0, 0));
      Length = Notify(new LimitedDecimal("Length", 0, 0));
      WidthIsAuto = Notify(new NotifyingProperty<bool>("WidthIsAuto"));
      LengthIsAuto = Notify(new NotifyingProperty<bool>("LengthIsAuto"));
      OverSizeProcent = Notify(new LimitedDecimal("OverSizeProcent", 0, 100));
      InputSizeText = Notify(new NotifyingString("InputSizeText"));
      BookSpineRadius = Notify(new LimitedDecimal("BookSpineRadius", 0, 0));
      // Each stitch area has its own editor, named with its index after a comma. WriteSetting has
      // no case for these names, so their values reach the scanner only through
      // SetStitchCorrection.
      StitchCorrections = new LimitedInt[StitchAreas];
      for (var i = 0; i < StitchAreas; i++)
      {
        StitchCorrections[i] = Notify(new LimitedInt("StitchCorrection," + i, -10, 10));
      }
    }

    T Notify<T>(T value) where T : NotifyingObject
    {
      value.PropertyChanged += OnValueChanged;
      return value;
    }

    #region Values

    public NotifyingProperty<bool> Enabled { get; }
    public LimitedInt Resolution { get; }
    public NotifyingStringMenu ResolutionMethods { get; }
    public NotifyingString ResolutionPanelText { get; }
    public NotifyingStringMenu ScannerMenu { get; }
    public NotifyingMenu<unitType> Units { get; }
    public NotifyingStringMenu EjectDirectionMenu { get; }
    public NotifyingStringMenu OptimizeMenu { get; }
    public NotifyingMenu<int> ExposuresPerLineMenu { get; }
    public NotifyingMenu<LightSourceType> LightSourceMenu { get; }
    public NotifyingMenu<AlignmentMethodType> AlignmentMethodMenu { get; }
    public NotifyingStringMenu AutoSizeMenu { get; }
    public NotifyingStringMenu LoadPosition { get; }
    public NotifyingProperty<bool> SoftLoad { get; }
    public NotifyingProperty<bool> FastLoadPaper { get; }
    public NotifyingProperty<bool> ALECorrection { get; }
    public NotifyingProperty<bool> EHACorrection { get; }
    public NotifyingProperty<bool> HighQuality { get; }
    public NotifyingProperty<bool> AutoLoadPaper { get; }
    public NotifyingProperty<bool> ManualLoad { get; }
    public NotifyingProperty<bool> DetectCenter { get; }
    public NotifyingProperty<bool> FullLengthAutoSize { get; }
    public NotifyingProperty<bool> OffsetForThinOriginal { get; }
    public NotifyingProperty<bool> OffsetForThickOriginal { get; }
    public LimitedDouble AutoLoadDelay { get; }
    public LimitedDouble VerticalCorrectionFactor { get; }
    public LimitedDouble HorizontalCorrectionFactor { get; }
    public LimitedDouble MediaTopOffset { get; }
    public LimitedDouble MediaBottomOffset { get; }
    public LimitedDouble MediaSideOffset { get; }
    public LimitedDouble ScanSpeedLimit { get; }
    public LimitedDecimal Width { get; }
    public LimitedDecimal Length { get; }
    public NotifyingProperty<bool> WidthIsAuto { get; }
    public NotifyingProperty<bool> LengthIsAuto { get; }
    public LimitedDecimal OverSizeProcent { get; }
    public NotifyingString InputSizeText { get; }
    public LimitedDecimal BookSpineRadius { get; }
    public LimitedInt[] StitchCorrections { get; }

    public Form MainForm { get; set; }

    public GalretiaScanOperations ScannerOperations { get; private set; }

    GalretiaGeneralOperations GeneralOperations { get; set; }

    /// <summary>
    /// Scanner and Original dereference ScannerOperations directly, so they can only be used after
    /// EngineInitialized.
    /// </summary>
    ScannerSettings Scanner => ScannerOperations.ScannerSettings;

    OriginalSettings Original => ScannerOperations.OriginalSettingsScan;

    IScannerPropertyInterface ScannerProperty => ScannerOperations?.ScannerPropertyInterface;

    public bool SoftLoadSupported => SoftLoad.IsVisible;

    public bool ManualLoadSupported => ManualLoad.IsVisible;

    /// <summary>
    /// The delay is offered only when auto load applies and its range is wider than a single point.
    /// </summary>
    public bool AutoLoadDelaySupported => AutoLoadPaper.IsVisible && AutoLoadDelay.Max > AutoLoadDelay.Min;

    /// <summary>
    /// True when any of the stitch areas is supported.
    /// </summary>
    public bool IsStitchCorrectionSupported => Enumerable.Range(0, StitchAreas).Any(StitchCorrectionSupported);

    /// <summary>The advanced tabs are shown when any of their options applies to the scanner.</summary>
    public bool AdvancedTabVisible => SoftLoad.IsVisible || FastLoadPaper.IsVisible || HighQuality.IsVisible || ALECorrection.IsVisible ||
                                      EHACorrection.IsVisible || AutoLoadPaper.IsVisible || LightSourceMenu.IsVisible ||
                                      AlignmentMethodMenu.IsVisible || IsStitchCorrectionSupported;

    /// <summary>
    /// Rebuilt by a refresher from the delay editor's range and step; each refresh replaces the
    /// list rather than changing it.
    /// </summary>
    public List<double> AutoLoadDelays { get; private set; } = new List<double>();

    /// <summary>Resolutions offered in the menus: the common ones inside the scanner's range.</summary>
    public string[] ResolutionsToDisplay =>
      CommonResolutions.Where(r => r >= Resolution.Min && r <= Resolution.Max)
        .Select(r => r.ToString(CultureInfo.InvariantCulture)).ToArray();

    /// <summary>
    /// Rebuilt by UpdateInputPanel; empty until then.
    /// </summary>
    public List<Tuple<EInputSizeChoices, string>> InputSizeMethods { get; private set; } = new List<Tuple<EInputSizeChoices, string>>();

    public bool IsAuto => WidthIsAuto.Value || LengthIsAuto.Value;

    /// <summary>Only a user-defined paper size may be deleted.</summary>
    public bool IsDeletedEnabled =>
      ScannerOperations != null && PaperSeries != null && PaperSeries.IsDeletable(InputSizeText.Value);

    /// <summary>
    /// Null before the engine is set or when there is no size policy; the code that uses it checks
    /// for null.
    /// </summary>
    IxnoRel.Features.PaperSeries.PaperSeries PaperSeries => ScannerOperations?.SizePolicyScan?.Setup.PaperSeries;

    #endregion

    /// <summary>
    /// Order matters. The operations are stored before BuildRefreshers, whose actions capture the
    /// unit setting from GeneralOperations, and before the subscriptions and the first Refresh,
    /// which read Scanner and Original.
    /// </summary>
    public void EngineInitialized(GalretiaScanOperations scanOperations, GalretiaGeneralOperations generalOperations)
    {
      ScannerOperations = scanOperations;
      GeneralOperations = generalOperations;
      BuildRefreshers();
      Scanner.ParamChanged += OnSettingChanged;
      Original.ParamChanged += OnSettingChanged;
      // Unit changes refresh everything, because the size text is written in the current unit.
      GeneralOperations.PreferenceSettings.Units.ParamChanged += OnSettingChanged;
      Refresh();
    }

    void OnSettingChanged(object sender, EventArgsSetting e)
    {
      Refresh();
    }

    void Refresh()
    {
      // Returns before EngineInitialized, and when called from inside a refresh.
      if (refreshing || ScannerOperations == null)
        return;
      refreshing = true;
      try
      {
        foreach (var refresh in refreshers)
          refresh();
      }
      finally
      {
        refreshing = false;
      }
    }

    /// <summary>
    /// For settings menus: shown when there is at least one entry, changeable only when there is
    /// more than one.
    /// </summary>
    static void Menu<T>(NotifyingStringMenu menu, EnumSetting<T> setting)
    {
      menu.Entries = setting.ValidEnumStrings;
      menu.Selected = setting.ValueLocalized;
      menu.IsVisible = menu.Entries.Count > 0;
      menu.IsEnabled = menu.Entries.Count > 1;
    }

    /// <summary>
    /// For menus built from a list of values: both hidden and locked when there is one value or
    /// none. Each entry is shown by its value's ToString.
    /// </summary>
    static void Menu<T>(NotifyingMenu<T> menu, SimpleSetting<T> setting, IEnumerable<T> values)
    {
      menu.Entries = values.Select(v => Tuple.Create(v, v.ToString())).ToList();
      menu.Value = setting.Value;
      menu.IsVisible = menu.Entries.Count > 1;
      menu.IsEnabled = menu.Entries.Count > 1;
    }

    void BuildRefreshers()
    {
      // Clearing first means a second call rebuilds the list instead of doubling it.
      refreshers.Clear();
      var units = GeneralOperations.PreferenceSettings.Units;
      refreshers.Add(() =>
      {
        // Units are listed with their display text and selected by enum value, and an edit is
        // written back as the enum.
        Units.Entries = units.ValidEnums.Select(u => Tuple.Create(u, u.Text())).ToList();
        Units.Value = units.Value;
      });
      refreshers.Add(() =>
      {
        ScannerMenu.Entries = Scanner.Scanner.ValidEnumStrings;
        ScannerMenu.Selected = Scanner.Scanner.ValueLocalized;
      });
      refreshers.Add(() => Resolution.SetRange(Scanner.Resolution));
      refreshers.Add(() => Menu(ResolutionMethods, Scanner.ResolutionMethod));
      // Placed after the resolution and method refreshers, because the text combines both.
      refreshers.Add(UpdateResolutionPanelText);
      refreshers.Add(() => Menu(EjectDirectionMenu, Scanner.EjectMethod));
      refreshers.Add(() => Menu(LoadPosition, Scanner.LoadPosition));
      // UpdateInputPanel reads these entries later to decide whether the auto size menu is shown.
      refreshers.Add(() => Menu(AutoSizeMenu, Original.AutoSizeMethod));
      refreshers.Add(() =>
      {
        var epl = Scanner.ExposuresPerLine;
        // Lists every count from Min to Max, so Min 1 and Max 4 give 1, 2, 3, 4. When Max is below
        // Min, the count is clamped to 0, the list is empty and the menu is hidden.
        Menu(ExposuresPerLineMenu, epl, Enumerable.Range(epl.Min, Math.Max(0, epl.Max - epl.Min + 1)));
      });
      // Light source and alignment list every value of their enum; the visibility step further
      // down also requires the scanner to support them.
      refreshers.Add(() => Menu(LightSourceMenu, Scanner.LightSource, Enum.GetValues(typeof(LightSourceType)).Cast<LightSourceType>()));
      refreshers.Add(() => Menu(AlignmentMethodMenu, Scanner.AlignmentMethod, Enum.GetValues(typeof(AlignmentMethodType)).Cast<AlignmentMethodType>()));
      // Optional property blocks are compared with true, so a missing block counts as unsupported.
      refreshers.Add(() => Flag(SoftLoad, Scanner.SoftLoad, ScannerProperty.SoftLoad?.Supported == true));
      refreshers.Add(() => Flag(FastLoadPaper, Scanner.FastLoad, ScannerProperty.FastLoad?.Supported == true));
      refreshers.Add(() => Flag(ALECorrection, Scanner.ALE, ScannerProperty.IsALESupported));
      refreshers.Add(() => Flag(EHACorrection, Scanner.EHA, ScannerProperty.IsEHASupported));
      refreshers.Add(() => Flag(HighQuality, Scanner.HighQuality, ScannerProperty.IsHighQualitySupported));
      refreshers.Add(() => Flag(AutoLoadPaper, Scanner.AutoPaperLoad, ScannerProperty.AutoPaperLoad?.Supported == true));
      refreshers.Add(() => Flag(ManualLoad, Scanner.ManualLoad, ScannerProperty.IsManualLoadSupported));
      refreshers.Add(() => Flag(DetectCenter, Scanner.OffsetLoad, ScannerProperty.SupportsOffsetLoad));
      refreshers.Add(() => Flag(FullLengthAutoSize, Scanner.FullLengthAutoSize, ScannerProperty.SupportsFullLengthAutoSize));
      refreshers.Add(() => Flag(OffsetForThinOriginal, Scanner.StitchThin, ScannerProperty.IsCustomStitchingSupported));
      refreshers.Add(() => Flag(OffsetForThickOriginal, Scanner.StitchThick, ScannerProperty.IsCustomStitchingSupported));
      refreshers.Add(() =>
      {
        AutoLoadDelay.SetRange(Scanner.AutoPaperLoadDelay);
        var delays = new List<double>();
        // Steps from Min to Max by Increment, so Min 0, Max 2 and Increment 0.5 give 0, 0.5, 1,
        // 1.5, 2. A zero or negative increment yields an empty list instead of an endless loop.
        for (var d = AutoLoadDelay.Min; AutoLoadDelay.Increment > 0 && d <= AutoLoadDelay.Max; d += AutoLoadDelay.Increment)
          delays.Add(d);
        AutoLoadDelays = delays;
      });
      refreshers.Add(() => Range(VerticalCorrectionFactor, Scanner.VerticalAdjustmentFactor));
      refreshers.Add(() => Range(HorizontalCorrectionFactor, Scanner.HorizontalAdjustmentFactor));
      refreshers.Add(() => Range(MediaTopOffset, Scanner.TopOffset));
      refreshers.Add(() => Range(MediaBottomOffset, Scanner.BottomOffset));
      refreshers.Add(() => Range(MediaSideOffset, Scanner.LeftOffset));
      // Must run after the menu and range refreshers, because it narrows or overrides the
      // visibility they set.
      refreshers.Add(() =>
      {
        LightSourceMenu.IsVisible = LightSourceMenu.IsVisible && ScannerProperty.SupportsLightSource;
        AlignmentMethodMenu.IsVisible = AlignmentMethodMenu.IsVisible && ScannerProperty.SupportsAlignmentMethod;
        var offsets = ScannerProperty.SupportedPaperOffsets;
        // Each offset editor is shown only when its flag is in the supported set; this replaces
        // the visibility that Range set from the editor's range.
        MediaTopOffset.IsVisible = offsets.HasFlag(PaperOffsetType.Top);
        MediaBottomOffset.IsVisible = offsets.HasFlag(PaperOffsetType.Bottom);
        MediaSideOffset.IsVisible = offsets.HasFlag(PaperOffsetType.Left);
        var speed = ScannerProperty.ScanSpeedLimitAbs;
        // The range is loaded whenever the property exists, but the editor is enabled only when
        // speed control is supported and the property reports support.
        ScanSpeedLimit.IsEnabled = ScannerProperty.IsSpeedControlSupported && speed != null && speed.Supported;
        if (speed != null)
          ScanSpeedLimit.SetRange(speed.Range.Min, speed.Range.Max, speed.Range.Inc, speed.Default, speed.Value);
        var stitch = ScannerProperty.StitchCorrections;
        for (var i = 0; i < StitchAreas; i++)
        {
          // Areas beyond the scanner's list, or all areas when it has no list, are hidden and keep
          // their previous range.
          var area = stitch != null && i < stitch.Count ? stitch[i] : null;
          StitchCorrections[i].IsVisible = area != null && area.Supported;
          if (area != null)
            StitchCorrections[i].SetRange(area.Range.Min, area.Range.Max, area.Range.Inc, area.Default, area.Value);
        }
      });
      // Runs last, because it reads the auto size menu entries loaded earlier.
      refreshers.Add(UpdateInputPanel);
    }

    /// <summary>
    /// The value is copied even when the option is unsupported; the control is then hidden and
    /// disabled.
    /// </summary>
    static void Flag(NotifyingProperty<bool> flag, SimpleSetting<bool> setting, bool supported)
    {
      flag.IsVisible = supported;
      flag.IsEnabled = supported;
      flag.Value = setting.Value;
    }

    static void Range(LimitedDouble number, RangeSetting<double> setting)
    {
      // A unit-aware setting goes to its own SetRange overload. In either case the editor is
      // hidden when its range is a single point.
      if (setting is UnitRangeSetting unitSetting)
        number.SetRange(unitSetting);
      else
        number.SetRange(setting);
      number.IsVisible = number.Max > number.Min;
    }

    /// <summary>
    /// The lower bound is also the default, and a max below min is raised to min, so the range is
    /// never inverted: min 0 and max -5 give 0 to 0. The editor keeps its current increment.
    /// </summary>
    static void Range(LimitedDecimal number, double min, double max, double value)
    {
      number.SetRange((decimal)min, (decimal)Math.Max(min, max), number.Increment, (decimal)min, (decimal)value);
    }

    /// <summary>The input size section: width, length, auto flags, the size menu and its text.</summary>
    public void UpdateInputPanel()
    {
      // Public, so it can be called early; it does nothing before EngineInitialized.
      if (ScannerOperations == null)
        return;
      var method = Original.SizeMethod.Value;
      // AUTOSIZE sets both flags, AUTOWIDTH and AUTOLENGTH set one each, and any other method sets
      // neither. An automatic dimension cannot be typed in.
      WidthIsAuto.Value = method == SizeMethodType.AUTOSIZE || method == SizeMethodType.AUTOWIDTH;
      LengthIsAuto.Value = method == SizeMethodType.AUTOSIZE || method == SizeMethodType.AUTOLENGTH;
      Width.IsEnabled = !WidthIsAuto.Value;
      Length.IsEnabled = !LengthIsAuto.Value;
      // The size policy keeps the sizes inside what the scanner takes; the editors only refuse
      // negative sizes.
      Range(Width, 0, MaxEditorSize, Original.Width.Value);
      Range(Length, 0, MaxEditorSize, Original.Length.Value);
      Range(BookSpineRadius, 0, MaxEditorSize, Original.SpineCropRadius.Value);
      // Oversize takes its bounds, default and value from the original setting, with a step of 1.
      OverSizeProcent.SetRange((decimal)Original.OverSize.Min, (decimal)Original.OverSize.Max, 1, (decimal)Original.OverSize.Default, (decimal)Original.OverSize.Value);
      // The auto size menu needs auto width and at least one entry, which its refresher loaded
      // before this.
      AutoSizeMenu.IsVisible = WidthIsAuto.Value && AutoSizeMenu.Entries.Count > 0;

      var methods = new List<Tuple<EInputSizeChoices, string>>
      {
        Tuple.Create(EInputSizeChoices.AutoSize, Resources.Auto),
        Tuple.Create(EInputSizeChoices.AutoWidth, Resources.AutoWidth),
        Tuple.Create(EInputSizeChoices.AutoLength, Resources.AutoLength),
        Tuple.Create(EInputSizeChoices.Separator, "---")
      };
      // Without a paper series, the menu holds only the auto choices, the separators, save and
      // delete.
      if (PaperSeries != null)
      {
        methods.AddRange(PaperSeries.ValidSizeFormats.Select(f => Tuple.Create(EInputSizeChoices.PaperSize, f.Name)));
      }
      // The last two entries save the current size as a paper size and delete a saved one.
      methods.Add(Tuple.Create(EInputSizeChoices.Separator, "---"));
      methods.Add(Tuple.Create(EInputSizeChoices.Save, Resources.FolderDropDownButton_Save));
      methods.Add(Tuple.Create(EInputSizeChoices.Delete, Resources.FolderDropDownButton_Delete));
      InputSizeMethods = methods;
      // This text is shown as the current size and is also the name used by save and delete.
      InputSizeText.Value = InputSizeName(method);
    }

    string InputSizeName(SizeMethodType method)
    {
      switch (method)
      {
        case SizeMethodType.AUTOSIZE:
          return Resources.Auto;
        case SizeMethodType.AUTOWIDTH:
          return Resources.AutoWidth;
        case SizeMethodType.AUTOLENGTH:
          return Resources.AutoLength;
      }
      // A fixed size is named after the paper format that matches its width and length within the
      // preferred maximum deviation. If nothing matches, or there is no paper series, the size is
      // written out in the current unit.
      var format = PaperSeries?.FindSizeFormat(Original.Width.Value, Original.Length.Value,
        GeneralOperations.PreferenceSettings.PaperSizeMaxDeviation.Value);
      return format != null
        ? format.Name
        : Helpers.SizeString(Original.Width.Value, Original.Length.Value, GeneralOperations.PreferenceSettings.Units.Value);
    }

    /// <summary>A paper size is offered only when it fits the scanner's width.</summary>
    public bool DisablePaperSizeSupport(string name)
    {
      // Returns true, meaning the size may be offered, when the name is not a known sized format,
      // when there is no scanner property, when the scanner's maximum width is not positive, or
      // when the format's width fits that maximum converted from mm to the current unit. Only a
      // known format wider than the scanner gives false.
      var format = PaperSeries?.FindFormat(name) as IxnoRel.Primitives.InputOutputFormat.InputOutputFormatSize;
      return format == null || ScannerProperty == null || ScannerProperty.MaxWidth <= 0 ||
             format.Width <= GalretiaUnits.Scan.ConvertToCurrent(ScannerProperty.MaxWidth, unitType.mm);
    }

    public Tuple<EInputSizeChoices, string> InputSizeMethodSelected
    {
      set
      {
        // A null choice, or no engine, does nothing.
        if (value == null || ScannerOperations == null)
          return;
        var policy = ScannerOperations.SizePolicyScan;
        switch (value.Item1)
        {
          case EInputSizeChoices.AutoSize:
            policy.ChangeInputSizeMethod(SizeMethodType.AUTOSIZE);
            break;
          case EInputSizeChoices.AutoWidth:
            policy.ChangeInputSizeMethod(SizeMethodType.AUTOWIDTH);
            break;
          case EInputSizeChoices.AutoLength:
            policy.ChangeInputSizeMethod(SizeMethodType.AUTOLENGTH);
            break;
          case EInputSizeChoices.PaperSize:
            policy.ChangeInputPaperFormat(value.Item2);
            break;
          case EInputSizeChoices.Save:
            // Save stores the current width and length, in the current unit, as a custom fixed
            // size named after the size text.
            var name = InputSizeText.Value;
            PaperSeries?.SaveProfile(new IxnoRel.Features.PaperSeries.XmlProfilePaperSeries(
              new IxnoRel.Primitives.InputOutputFormat.InputOutputFormatSize(name, PaperSeriesType.CUSTOM, SizeMethodType.FIXEDSIZE,
                Original.Width.Value, Original.Length.Value, GeneralOperations.PreferenceSettings.Units.Value)));
            break;
          case EInputSizeChoices.Delete:
            PaperSeries?.DeleteProfile(InputSizeText.Value);
            break;
        }
        // Runs for every choice, Separator included, so the menu and the text match the policy
        // afterwards.
        UpdateInputPanel();
      }
    }

    public void SetWidth(decimal width)
    {
      // Ignored while the width is automatic. Otherwise the policy changes only the width and the
      // panel is re-read.
      if (ScannerOperations == null || WidthIsAuto.Value)
        return;
      ScannerOperations.SizePolicyScan.ChangeInputWidthOnly((double)width);
      UpdateInputPanel();
    }

    public void SetLength(decimal length)
    {
      if (ScannerOperations == null || LengthIsAuto.Value)
        return;
      ScannerOperations.SizePolicyScan.ChangeInputLengthOnly((double)length);
      UpdateInputPanel();
    }

    public void UpdateResolutionPanelText()
    {
      // A plain number when no method is selected or the method menu is hidden; otherwise
      // resolution 300 with method M reads "300 (M)".
      ResolutionPanelText.Value = string.IsNullOrEmpty(ResolutionMethods.Selected) || !ResolutionMethods.IsVisible
        ? Resolution.Value.ToString(CultureInfo.InvariantCulture)
        : $"{Resolution.Value} ({ResolutionMethods.Selected})";
    }

    public bool StitchCorrectionSupported(int area)
    {
      // Requires the scanner property interface, an index below StitchAreas, a visible editor, and
      // a range wider than a single point.
      return ScannerProperty != null && area < StitchAreas && StitchCorrections[area].IsVisible && StitchCorrections[area].Max > StitchCorrections[area].Min;
    }

    public void SetStitchCorrection(int area, int value)
    {
      // The editor is set first, and its value, not the argument, is written to the scanner's
      // area. For an area the scanner does not list, the value stays only in the editor. Setting
      // the editor raises a change that WriteSetting ignores.
      StitchCorrections[area].Value = value;
      var stitch = ScannerProperty?.StitchCorrections;
      if (stitch != null && area < stitch.Count)
        stitch[area].Value = StitchCorrections[area].Value;
    }

    public void ScanSpeedLimitChange(double value)
    {
      // The editor is set first, and its value is written to the scanner only while the editor is
      // enabled.
      ScanSpeedLimit.Value = value;
      if (ScannerProperty != null && ScanSpeedLimit.IsEnabled)
        ScannerProperty.ScanSpeedLimitAbs.Value = ScanSpeedLimit.Value;
    }

    const double MaxEditorSize = 100000;

    /// <summary>The action panel's handler; the scan section reads the batch and book modes from it.</summary>
    public IActionPanelHandler ActionPanelHandler { get; set; }

    /// <summary>Searches the scanners again; the section is enabled once the list is back.</summary>
    public async void ScannerRefresh(bool rescan)
    {
      // The section is disabled while the scanner search runs on a worker thread. The await
      // resumes on the calling context, where Refresh reloads the list. Enabled returns to true in
      // finally, even if the search throws.
      Enabled.Value = false;
      try
      {
        await System.Threading.Tasks.Task.Run(() => Scanner.UpdateScanners(rescan));
        Refresh();
      }
      finally
      {
        Enabled.Value = true;
      }
    }

    /// <summary>Writes a value the user changed to its setting, then reports it.</summary>
    void OnValueChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!refreshing && ScannerOperations != null)
      {
        WriteSetting(e.PropertyName);
      }
      OnPropertyChanged(e.PropertyName);
    }

    void WriteSetting(string name)
    {
      switch (name)
      {
        case "Resolution":
          // The panel text combines resolution and method, so it is rebuilt here as well.
          Scanner.Resolution.Value = Resolution.Value;
          UpdateResolutionPanelText();
          break;
        case "ResolutionMethods.Selected":
          if (!string.IsNullOrEmpty(ResolutionMethods.Selected))
            Scanner.ResolutionMethod.ValueLocalized = ResolutionMethods.Selected;
          break;
        case "ScannerMenu.Selected":
          // ChangeScanner runs only for a non-empty name that differs from the current scanner.
          if (!string.IsNullOrEmpty(ScannerMenu.Selected) && ScannerMenu.Selected != Scanner.Scanner.ValueLocalized)
            Scanner.ChangeScanner(ScannerMenu.Selected);
          break;
        case "Units.Selected":
          // The unit menu is written as its enum value, not its display text.
          GeneralOperations.PreferenceSettings.Units.Value = Units.Value;
          break;
        case "EjectDirection.Selected":
          if (!string.IsNullOrEmpty(EjectDirectionMenu.Selected))
            Scanner.EjectMethod.ValueLocalized = EjectDirectionMenu.Selected;
          break;
        case "LoadPosition.Selected":
          if (!string.IsNullOrEmpty(LoadPosition.Selected))
            Scanner.LoadPosition.ValueLocalized = LoadPosition.Selected;
          break;
        case "AutoSize.Selected":
          if (!string.IsNullOrEmpty(AutoSizeMenu.Selected))
            Original.AutoSizeMethod.ValueLocalized = AutoSizeMenu.Selected;
          break;
        case "ExposuresPerLine.Selected":
          Scanner.ExposuresPerLine.Value = ExposuresPerLineMenu.Value;
          break;
        case "LightSource.Selected":
          Scanner.LightSource.Value = LightSourceMenu.Value;
          break;
        case "AlignmentMethod.Selected":
          Scanner.AlignmentMethod.Value = AlignmentMethodMenu.Value;
          break;
        case "SoftLoad": Scanner.SoftLoad.Value = SoftLoad.Value; break;
        case "FastLoad": Scanner.FastLoad.Value = FastLoadPaper.Value; break;
        case "ALECorrection": Scanner.ALE.Value = ALECorrection.Value; break;
        case "EHACorrection": Scanner.EHA.Value = EHACorrection.Value; break;
        case "HighQuality": Scanner.HighQuality.Value = HighQuality.Value; break;
        case "AutoLoadPaper": Scanner.AutoPaperLoad.Value = AutoLoadPaper.Value; break;
        case "ManualLoad": Scanner.ManualLoad.Value = ManualLoad.Value; break;
        case "DetectCenter": Scanner.OffsetLoad.Value = DetectCenter.Value; break;
        case "FullLengthAutoSize": Scanner.FullLengthAutoSize.Value = FullLengthAutoSize.Value; break;
        case "OffsetForThinOriginal": Scanner.StitchThin.Value = OffsetForThinOriginal.Value; break;
        case "OffsetForThickOriginal": Scanner.StitchThick.Value = OffsetForThickOriginal.Value; break;
        case "AutoLoadDelay": Scanner.AutoPaperLoadDelay.Value = AutoLoadDelay.Value; break;
        case "VerticalCorrectionFactor": Scanner.VerticalAdjustmentFactor.Value = VerticalCorrectionFactor.Value; break;
        case "HorizontalCorrectionFactor": Scanner.HorizontalAdjustmentFactor.Value = HorizontalCorrectionFactor.Value; break;
        case "MediaTopOffset": Scanner.TopOffset.Value = MediaTopOffset.Value; break;
        case "MediaBottomOffset": Scanner.BottomOffset.Value = MediaBottomOffset.Value; break;
        case "MediaSideOffset": Scanner.LeftOffset.Value = MediaSideOffset.Value; break;
        // The decimal editor values are cast to the settings' double.
        case "OverSizeProcent": Original.OverSize.Value = (double)OverSizeProcent.Value; break;
        case "BookSpineRadius": Original.SpineCropRadius.Value = (double)BookSpineRadius.Value; break;
        case "WidthIsAuto":
        case "LengthIsAuto":
          // The two flags combine into one method: both true give AUTOSIZE, width only gives
          // AUTOWIDTH, length only gives AUTOLENGTH, and neither gives FIXEDSIZE. Refresh then
          // reloads all values, the input panel included.
          ScannerOperations.SizePolicyScan.ChangeInputSizeMethod(
            WidthIsAuto.Value && LengthIsAuto.Value ? SizeMethodType.AUTOSIZE
            : WidthIsAuto.Value ? SizeMethodType.AUTOWIDTH
            : LengthIsAuto.Value ? SizeMethodType.AUTOLENGTH
            : SizeMethodType.FIXEDSIZE);
          Refresh();
          break;
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
