/*
 * Mirrors the engine's scanner and destination settings into notifying values for the quick
 * settings view, and writes the view's edits back. Initialize joins the engine and hooks its
 * ParamChanged events to Refresh, which copies every setting into the values while the refreshing
 * flag is set. Each value reports to OnValueChanged, which writes it to the engine under its
 * reported name, except during a refresh or before an engine has been joined. A change reaches the
 * view only while MonitorSettingChanges is on, whether it comes from a refresh or from an edit.
 */
namespace Galretia.SetupPanel
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using System.Windows.Forms;
  using IxnoRel.Primitives;
  using IxnoRel.Settings.Group;
  using IxnoRel.Settings.Item;
  using IxnoRel.StateMachine;
  using IxnoRel.TaskEngine;
  using Galretia.SetupPanel.Annotations;

  /// <summary>
  /// The quick settings panel: resolution, scan mode, brightness, rotation, mirror, negative,
  /// auto-align, paper size and where the scan goes (folder or e-mail, folder, file name and file
  /// type). Every value is read from and written to the scan operations' settings of the business
  /// engine; while MonitorSettingChanges is off the panel is hidden and nothing is reported.
  /// </summary>
  public class FreePanelViewModel : INotifyPropertyChanged, IDisposable
  {
    /// <summary>
    /// Choices shown in the file type list. Pdf and PdfA both map to the engine's Pdf format; the
    /// archive flag is kept separately in IsPdfArchive.
    /// </summary>
    public enum FileFormatsEnum
    {
      Tif,
      Jpg,
      Pdf,
      PdfA,
      Png,
      Bmp
    }

    /// <summary>
    /// Offered resolutions. Refresh keeps only those inside the scanner's current range.
    /// </summary>
    static readonly int[] CommonResolutions = { 75, 100, 150, 200, 300, 400, 600, 1200 };

    GalretiaScanOperations scanOperations;
    GalretiaGeneralOperations generalOperations;
    /// <summary>
    /// Set only while Refresh copies engine values. It keeps OnValueChanged from writing those
    /// values back to the engine, and it keeps a Refresh triggered from within Refresh from
    /// starting over.
    /// </summary>
    bool refreshing;

    public FreePanelViewModel()
    {
      Enabled = Notify(new NotifyingProperty<bool>("Enabled", true));
      Resolution = Notify(new NotifyingProperty<int>("Resolution"));
      ScanMode = Notify(new NotifyingString("ScanMode"));
      BrightnessValue = Notify(new LimitedInt("BrightnessValue", 0, 100));
      BwaBrightnessValue = Notify(new LimitedInt("BwaBrightnessValue", 0, 100));
      // The names given here are the keys that OnValueChanged switches on. Brightness, Enabled,
      // IsTwain and Paper have no case there, so their changes are only passed on to the view.
      ShowBrightness = Notify(new NotifyingProperty<bool>("Brightness"));
      NegativeOriginal = Notify(new NotifyingProperty<bool>("NegativeOriginal"));
      Rotate = Notify(new NotifyingString("Rotate"));
      AutoAlign = Notify(new NotifyingProperty<bool>("AlignAuto"));
      Mirror = Notify(new NotifyingProperty<bool>("Mirror"));
      FileDestination = Notify(new NotifyingProperty<FileDestinationType>("FileDestination"));
      FolderName = Notify(new NotifyingString("FolderName"));
      FileName = Notify(new NotifyingString("FileName"));
      FileType = Notify(new NotifyingString("FileType"));
      IsPdfArchive = Notify(new NotifyingProperty<bool>("IsPdfArchive"));
      IsTwain = Notify(new NotifyingProperty<bool>("IsTwain"));
      Paper = Notify(new NotifyingString("Paper"));
      // Not hooked through Notify, so its changes never reach OnValueChanged. They are always
      // reported to the view as PaperSizes, whatever MonitorSettingChanges says.
      PaperSizes = new NotifyingStringMenu("PaperSizes");
      PaperSizes.PropertyChanged += (s, e) => OnPropertyChanged("PaperSizes");
      FileDestinationPairs = new List<Tuple<FileDestinationType, string>>
      {
        Tuple.Create(FileDestinationType.FOLDER, "Folder"),
        Tuple.Create(FileDestinationType.EMAIL, "E-mail")
      };
      FileFormatPairs = new List<Tuple<FileFormatsEnum, string>>
      {
        Tuple.Create(FileFormatsEnum.Tif, "TIFF"),
        Tuple.Create(FileFormatsEnum.Jpg, "JPG"),
        Tuple.Create(FileFormatsEnum.Pdf, "PDF"),
        Tuple.Create(FileFormatsEnum.PdfA, "PDF/A"),
        Tuple.Create(FileFormatsEnum.Png, "PNG"),
        Tuple.Create(FileFormatsEnum.Bmp, "BMP")
      };
      // Starts with every scan mode; Refresh replaces it with the modes the scanner accepts.
      ScanModePairs = Enum.GetValues(typeof(ScanModeType)).Cast<ScanModeType>().Select(m => Tuple.Create(m, m.ToString())).ToList();
    }

    T Notify<T>(T value) where T : NotifyingObject
    {
      value.PropertyChanged += OnValueChanged;
      return value;
    }

    /// <summary>
    /// While false, value changes are still written to the engine, but no PropertyChanged is raised
    /// for them.
    /// </summary>
    public bool MonitorSettingChanges { get; set; }

    public NotifyingProperty<bool> Enabled { get; }
    public NotifyingProperty<int> Resolution { get; }
    public NotifyingString ScanMode { get; }
    public LimitedInt BrightnessValue { get; }
    public LimitedInt BwaBrightnessValue { get; }
    /// <summary>True while the adaptive black-and-white brightness is shown instead of the plain one.</summary>
    public NotifyingProperty<bool> ShowBrightness { get; }
    public NotifyingProperty<bool> NegativeOriginal { get; }
    public NotifyingString Rotate { get; }
    public NotifyingProperty<bool> AutoAlign { get; }
    public NotifyingProperty<bool> Mirror { get; }
    public NotifyingProperty<FileDestinationType> FileDestination { get; }
    public NotifyingString FolderName { get; }
    public NotifyingString FileName { get; }
    public NotifyingString FileType { get; }
    public NotifyingProperty<bool> IsPdfArchive { get; }
    public NotifyingProperty<bool> IsTwain { get; }
    public NotifyingString Paper { get; }
    public NotifyingStringMenu PaperSizes { get; }

    public List<Tuple<FileDestinationType, string>> FileDestinationPairs { get; }
    public List<Tuple<FileFormatsEnum, string>> FileFormatPairs { get; }
    public List<Tuple<ScanModeType, string>> ScanModePairs { get; private set; }

    public string[] Resolutions { get; private set; } = new string[0];
    public string[] ScanModes => ScanModePairs.Select(x => x.Item2).ToArray();
    public string[] Rotates { get; private set; } = new string[0];
    public string[] Destinations => FileDestinationPairs.Select(x => x.Item2).ToArray();
    public string[] SaveAsFileTypes => FileFormatPairs.Select(x => x.Item2).ToArray();

    /// <summary>
    /// Both read through scanOperations, so they can be used only after Initialize has joined the
    /// engine. Every caller below checks scanOperations first.
    /// </summary>
    ScannerSettings Scanner => scanOperations.ScannerSettings;
    DestinationSettings Destination => scanOperations.DestinationSettings;

    /// <summary>Joins the engine's scan operations once it is ready.</summary>
    public void Initialize()
    {
      // Before the engine is ready, the call ends in a Refresh that returns at once because
      // scanOperations is still null. Once the engine is joined, the scanOperations check stops
      // the events from being hooked a second time.
      if (!BusinessEngine.IsInstanceReady || scanOperations != null)
      {
        Refresh();
        return;
      }
      scanOperations = BusinessEngine.Instance.ScanOperations;
      generalOperations = BusinessEngine.Instance.GeneralOperations;
      Scanner.ParamChanged += (s, e) => Refresh();
      Destination.ParamChanged += (s, e) => Refresh();
      scanOperations.OriginalSettingsScan.ParamChanged += (s, e) => Refresh();
      Refresh();
    }

    /// <summary>
    /// Any value without its own case falls through to TIFF.
    /// </summary>
    FormatType ToFormat(FileFormatsEnum format)
    {
      switch (format)
      {
        case FileFormatsEnum.Jpg: return FormatType.Jpeg;
        case FileFormatsEnum.Pdf:
        case FileFormatsEnum.PdfA: return FormatType.Pdf;
        case FileFormatsEnum.Png: return FormatType.Png;
        case FileFormatsEnum.Bmp: return FormatType.Bmp;
        default: return FormatType.Tiff;
      }
    }

    void Refresh()
    {
      if (scanOperations == null || refreshing)
        return;
      refreshing = true;
      try
      {
        var res = Scanner.Resolution;
        // For example, a range of 100 to 600 keeps 100, 150, 200, 300, 400 and 600, formatted
        // without culture-specific digits.
        Resolutions = CommonResolutions.Where(r => r >= res.Min && r <= res.Max).Select(r => r.ToString(CultureInfo.InvariantCulture)).ToArray();
        Resolution.Value = res.Value;
        // Pairs each valid mode with its localized text by position.
        ScanModePairs = Scanner.ScanMode.ValidEnums.Zip(Scanner.ScanMode.ValidEnumStrings, Tuple.Create).ToList();
        ScanMode.Value = Scanner.ScanMode.ValueLocalized;
        // SetRange also takes the engine's current value, and reports it even when it is
        // unchanged.
        BrightnessValue.SetRange(Scanner.Brightness);
        BwaBrightnessValue.SetRange(Scanner.BwAdaptiveLevel);
        // The adaptive black-and-white level replaces the plain brightness only in BWADAPTIVE
        // mode.
        ShowBrightness.Value = Scanner.ScanMode.Value == ScanModeType.BWADAPTIVE;
        NegativeOriginal.Value = Scanner.Invert.Value;
        Rotates = Scanner.FixedRotation.ValidEnumStrings.ToArray();
        Rotate.Value = Scanner.FixedRotation.ValueLocalized;
        AutoAlign.Value = Scanner.AutoAlign.Value;
        Mirror.Value = Scanner.Mirror.Value;
        FileDestination.Value = Destination.FileDestination.Value;
        FolderName.Value = Destination.FilePath.Value ?? string.Empty;
        FileName.Value = Destination.FileNameWithoutExtension.Value ?? string.Empty;
        IsPdfArchive.Value = Destination.PdfArchive.Value;
        // Finds the display text for the engine's format. Pdf comes before PdfA in the list, so a
        // Pdf format is shown as PDF; a format with no entry shows an empty text.
        var pair = FileFormatPairs.Find(x => ToFormat(x.Item1) == Destination.FileFormat.Value);
        FileType.Value = pair?.Item2 ?? string.Empty;
        var paperSeries = scanOperations.SizePolicyScan?.Setup.PaperSeries;
        // Auto always heads the list; the named sizes of the paper series follow it when a series
        // exists.
        var sizes = new List<string> { Properties.Resources.Auto };
        if (paperSeries != null)
          sizes.AddRange(paperSeries.ValidSizeFormats.Select(f => f.Name));
        PaperSizes.Entries = sizes;
        var original = scanOperations.OriginalSettingsScan;
        // With AUTOSIZE the paper reads Auto. Otherwise it reads the named size that matches the
        // original's width and length within the preferred maximum deviation, or an empty text
        // when none matches.
        Paper.Value = original.SizeMethod.Value == SizeMethodType.AUTOSIZE
          ? Properties.Resources.Auto
          : paperSeries?.FindSizeFormat(original.Width.Value, original.Length.Value, generalOperations.PreferenceSettings.PaperSizeMaxDeviation.Value)?.Name ?? string.Empty;
      }
      finally
      {
        // Cleared even if reading a setting throws, so later edits are written again.
        refreshing = false;
      }
      // Raised only after a refresh that completes.
      OnPropertyChanged("MenuItems");
    }

    public void SetScanMode(string scanMode)
    {
      ScanMode.Value = scanMode;
    }

    public bool IsDestination(FileDestinationType destination)
    {
      return FileDestination.Value == destination;
    }

    /// <summary>Auto measures the original; otherwise the paper named by Paper is scanned.</summary>
    public void PaperSizeMode(SizeMethodType method)
    {
      if (scanOperations == null)
        return;
      // Any other method uses the size format named by Paper. Paper changes are not written by
      // OnValueChanged, so this call is what applies them.
      if (method == SizeMethodType.AUTOSIZE)
        scanOperations.SizePolicyScan.ChangeInputSizeMethod(SizeMethodType.AUTOSIZE);
      else
        scanOperations.SizePolicyScan.ChangeInputPaperFormat(Paper.Value);
    }

    /// <summary>Keeps the typed file name in the name history of the destination settings.</summary>
    public void AddToHistory(string fileName)
    {
      if (scanOperations != null)
        Destination.FileNameWithoutExtension.AddValueToHistory(fileName);
    }

    /// <summary>Characters that no file or folder name may hold are swallowed.</summary>
    public void HandleValidKeys(KeyPressEventArgs e)
    {
      // Swallows characters that are invalid in file names, except backslash and colon, which let
      // a path be typed, and control keys such as Backspace.
      if (Path.GetInvalidFileNameChars().Contains(e.KeyChar) && e.KeyChar != '\\' && e.KeyChar != ':' && !char.IsControl(e.KeyChar))
        e.Handled = true;
    }

    public void LaunchFileBrowser()
    {
      // Opens at the current folder. Only OK changes it, and the change then reaches
      // Destination.FilePath through OnValueChanged.
      using (var dialog = new FolderBrowserDialog { SelectedPath = FolderName.Value })
      {
        if (dialog.ShowDialog() == DialogResult.OK)
          FolderName.Value = dialog.SelectedPath;
      }
    }

    /// <summary>The panel can be used only while there is no image being edited or exported.</summary>
    public void UpdateButtons(bool editingOrEmpty, bool exportingMultipageFile)
    {
      // For example, (true, true) disables the panel, and only (true, false) enables it.
      Enabled.Value = editingOrEmpty && !exportingMultipageFile;
    }

    /// <summary>
    /// Receives the PropertyChanged of every value hooked by Notify and writes the value to the
    /// matching engine setting by its reported name.
    /// </summary>
    void OnValueChanged(object sender, PropertyChangedEventArgs e)
    {
      if (scanOperations != null && !refreshing)
      {
        switch (e.PropertyName)
        {
          case "Resolution": Scanner.Resolution.Value = Resolution.Value; break;
          case "ScanMode":
            // An empty text is not written, so clearing the list's selection leaves the engine's
            // mode as it is; Rotate below follows the same rule.
            if (!string.IsNullOrEmpty(ScanMode.Value)) Scanner.ScanMode.ValueLocalized = ScanMode.Value;
            break;
          case "BrightnessValue": Scanner.Brightness.Value = BrightnessValue.Value; break;
          case "BwaBrightnessValue": Scanner.BwAdaptiveLevel.Value = BwaBrightnessValue.Value; break;
          case "NegativeOriginal": Scanner.Invert.Value = NegativeOriginal.Value; break;
          case "Rotate":
            if (!string.IsNullOrEmpty(Rotate.Value)) Scanner.FixedRotation.ValueLocalized = Rotate.Value;
            break;
          case "AlignAuto": Scanner.AutoAlign.ValueInternal = AutoAlign.Value; break;
          case "Mirror": Scanner.Mirror.ValueInternal = Mirror.Value; break;
          case "FileDestination": Destination.FileDestination.Value = FileDestination.Value; break;
          case "FolderName": Destination.FilePath.Value = FolderName.Value; break;
          case "FileName": Destination.FileNameWithoutExtension.Value = FileName.Value; break;
          case "IsPdfArchive": Destination.PdfArchive.Value = IsPdfArchive.Value; break;
          case "FileType":
            // Maps the display text back to a format; a text with no entry is ignored. For
            // example, PDF/A is written as the Pdf format.
            var pair = FileFormatPairs.Find(x => x.Item2 == FileType.Value);
            if (pair != null) Destination.FileFormat.Value = ToFormat(pair.Item1);
            break;
        }
      }
      // Passed on after the write, and also for values changed during a refresh.
      if (MonitorSettingChanges)
        OnPropertyChanged(e.PropertyName);
    }

    public void Dispose()
    {
      // Drops every subscriber to this panel's PropertyChanged.
      PropertyChanged = null;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
