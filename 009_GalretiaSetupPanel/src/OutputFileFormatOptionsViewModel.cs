/*
 * Mirrors the format options of one destination settings object into notifying values for the view
 * and writes the user's edits back. The settings object is fetched through a getter on every use,
 * so after the owner switches which settings are current, the next Refresh and the next edit
 * follow the new ones. Refresh copies settings into the values under a refreshing flag. Every
 * value reports its changes to OnValueChanged, which writes to the settings only while that flag
 * is clear and then raises PropertyChanged. Values with no case in the write switch, such as the
 * JPEG 2000 ones and the 16 bit flags, live only in this object.
 */
namespace Galretia.SetupPanel
{
  using System;
  using System.ComponentModel;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using IxnoRel.Settings.Group;
  using IxnoRel.Settings.Item;
  using IxnoRel.TaskEngine;
  using Galretia.SetupPanel.Annotations;

  /// <summary>
  /// The options of the chosen file format (TIFF, JPEG, PDF, BMP, CALS, DWF, PNG, JPEG 2000), read
  /// from and written to the destination settings that the output file section uses. Options the
  /// settings do not hold (JPEG 2000, 16 bit) are kept here.
  /// </summary>
  public class OutputFileFormatOptionsViewModel : INotifyPropertyChanged
  {
    /// <summary>
    /// Null until InitializeEngine runs; while it is null, Refresh does nothing and edits are
    /// reported but not stored.
    /// </summary>
    Func<DestinationSettings> destination;
    /// <summary>
    /// True while Refresh copies settings into the values, so the change events it causes are not
    /// written back into the settings they came from, and a nested Refresh returns at once.
    /// </summary>
    bool refreshing;

    public OutputFileFormatOptionsViewModel()
    {
      // Each value is subscribed through Notify, so any change to it, from the user or from
      // Refresh, reaches OnValueChanged under the property name the value reports.
      FileFormat = Notify(new NotifyingProperty<FormatType>("FileFormat"));
      BmpCompression = Notify(new NotifyingStringMenu("BmpCompression"));
      BmpDirection = Notify(new NotifyingStringMenu("BmpDirection"));
      CalsOrientation = Notify(new NotifyingStringMenu("CalsOrientation"));
      CalsSubType = Notify(new NotifyingStringMenu("CalsSubType"));
      Jpeg2000CompressionMode = Notify(new NotifyingMenu<Jpeg2000CompressionModeType>("Jpeg2000CompressionMode"));
      TiffByteOrder = Notify(new NotifyingStringMenu("TiffByteOrder"));
      TiffCompression = Notify(new NotifyingStringMenu("TiffCompression"));
      TiffBwCompression = Notify(new NotifyingStringMenu("TiffBwCompression"));
      DwfBwCompression = Notify(new NotifyingStringMenu("DwfBwCompression"));
      JpegQuality = Notify(new LimitedInt("JpegQuality", 0, 100));
      Jpeg2000ProgressiveScanLayers = Notify(new LimitedInt("Jpeg2000ProgressiveScanLayers", 1, 20));
      Jpeg2000Ratio = Notify(new LimitedInt("Jpeg2000Ratio", 1, 100));
      Jpeg2000FileSize = Notify(new LimitedInt("Jpeg2000FileSize", 1, 1000));
      PdfQuality = Notify(new LimitedInt("PdfQuality", 0, 100));
      DwfQuality = Notify(new LimitedInt("DwfQuality", 0, 100));
      DwfSmoothing = Notify(new LimitedInt("DwfSmoothing", 0, 100));
      PngCompression = Notify(new LimitedInt("PngCompression", 0, 9));
      PdfArchive = Notify(new NotifyingProperty<bool>("PdfArchive"));
      PdfLosslessCompression = Notify(new NotifyingProperty<bool>("PdfLosslessCompression"));
      TiffUseBigTiff = Notify(new NotifyingProperty<bool>("TiffUseBigTiff"));
      TiffSaveAs16Bit = Notify(new NotifyingProperty<bool>("TiffSaveAs16Bit"));
      PngSaveAs16Bit = Notify(new NotifyingProperty<bool>("PngSaveAs16Bit"));
      // The JPEG 2000 mode menu lists every value of its enum, each shown by its enum name, and
      // starts at FixedRatio; nothing reads it from the settings.
      Jpeg2000CompressionMode.Entries = Enum.GetValues(typeof(Jpeg2000CompressionModeType)).Cast<Jpeg2000CompressionModeType>()
        .Select(m => Tuple.Create(m, m.ToString())).ToList();
      Jpeg2000CompressionMode.Value = Jpeg2000CompressionModeType.FixedRatio;
    }

    /// <summary>
    /// Returns its argument, so construction and subscription fit in one assignment.
    /// </summary>
    T Notify<T>(T value) where T : NotifyingObject
    {
      value.PropertyChanged += OnValueChanged;
      return value;
    }

    public NotifyingProperty<FormatType> FileFormat { get; }
    public NotifyingStringMenu BmpCompression { get; }
    public NotifyingStringMenu BmpDirection { get; }
    public NotifyingStringMenu CalsOrientation { get; }
    public NotifyingStringMenu CalsSubType { get; }
    public NotifyingMenu<Jpeg2000CompressionModeType> Jpeg2000CompressionMode { get; }
    public NotifyingStringMenu TiffByteOrder { get; }
    public NotifyingStringMenu TiffCompression { get; }
    public NotifyingStringMenu TiffBwCompression { get; }
    public NotifyingStringMenu DwfBwCompression { get; }
    public LimitedInt JpegQuality { get; }
    public LimitedInt Jpeg2000ProgressiveScanLayers { get; }
    public LimitedInt Jpeg2000Ratio { get; }
    public LimitedInt Jpeg2000FileSize { get; }
    public LimitedInt PdfQuality { get; }
    public LimitedInt DwfQuality { get; }
    public LimitedInt DwfSmoothing { get; }
    public LimitedInt PngCompression { get; }
    public NotifyingProperty<bool> PdfArchive { get; }
    public NotifyingProperty<bool> PdfLosslessCompression { get; }
    public NotifyingProperty<bool> TiffUseBigTiff { get; }
    public NotifyingProperty<bool> TiffSaveAs16Bit { get; }
    public NotifyingProperty<bool> PngSaveAs16Bit { get; }

    /// <summary>
    /// Invokes the getter on each access; this is null before initialization or when the getter
    /// yields null.
    /// </summary>
    DestinationSettings Destination => destination?.Invoke();

    /// <summary>The getter is asked each time, so a switch between scan and file mode is followed.</summary>
    public void InitializeEngine(Func<DestinationSettings> destinationSettings)
    {
      // The getter is stored before Refresh, so the first refresh already reads from it.
      destination = destinationSettings;
      Refresh();
    }

    /// <summary>
    /// Menus hold the setting's localized strings, so OnValueChanged writes a selection back
    /// through ValueLocalized, not as an enum value.
    /// </summary>
    static void Menu<T>(NotifyingStringMenu menu, EnumSetting<T> setting)
    {
      menu.Entries = setting.ValidEnumStrings;
      menu.Selected = setting.ValueLocalized;
    }

    public void Refresh()
    {
      // Fetched once, so all values in one refresh come from the same settings object.
      var d = Destination;
      if (d == null || refreshing)
        return;
      // The flag is reset in finally, so an exception from a setting does not leave edits blocked
      // from being written.
      refreshing = true;
      try
      {
        // FileFormat is only copied in; OnValueChanged has no case for it, so its changes are just
        // reported.
        FileFormat.Value = d.FileFormat.Value;
        Menu(BmpCompression, d.BmpCompression);
        Menu(BmpDirection, d.BmpDirection);
        Menu(CalsOrientation, d.CalsOrientation);
        Menu(CalsSubType, d.CalsSubType);
        Menu(TiffByteOrder, d.TiffByteOrder);
        Menu(TiffCompression, d.TiffCompression);
        Menu(TiffBwCompression, d.TiffBwCompression);
        Menu(DwfBwCompression, d.DwfBwCompression);
        JpegQuality.SetRange(d.JpegQuality);
        PdfQuality.SetRange(d.PdfQuality);
        DwfQuality.SetRange(d.DwfQuality);
        DwfSmoothing.SetRange(d.DwfSmoothing);
        PngCompression.SetRange(d.PngCompression);
        PdfArchive.Value = d.PdfArchive.Value;
        PdfLosslessCompression.Value = d.PdfLossless.Value;
        // Lossless PDF has no quality to choose.
        PdfQuality.IsEnabled = !PdfLosslessCompression.Value;
        TiffUseBigTiff.Value = d.TiffUseBigTiff.Value;
      }
      finally
      {
        refreshing = false;
      }
    }

    /// <summary>
    /// Every change is passed on to listeners under the name the value gave, whether or not it was
    /// written, so bindings also update during Refresh. Menu selections arrive as the menu's name
    /// plus ".Selected".
    /// </summary>
    void OnValueChanged(object sender, PropertyChangedEventArgs e)
    {
      var d = Destination;
      if (d != null && !refreshing)
      {
        // A name with no case here, such as FileFormat, the JPEG 2000 values or the 16 bit flags,
        // is not written to the settings.
        switch (e.PropertyName)
        {
          case "BmpCompression.Selected": d.BmpCompression.ValueLocalized = BmpCompression.Selected; break;
          case "BmpDirection.Selected": d.BmpDirection.ValueLocalized = BmpDirection.Selected; break;
          case "CalsOrientation.Selected": d.CalsOrientation.ValueLocalized = CalsOrientation.Selected; break;
          case "CalsSubType.Selected": d.CalsSubType.ValueLocalized = CalsSubType.Selected; break;
          case "TiffByteOrder.Selected": d.TiffByteOrder.ValueLocalized = TiffByteOrder.Selected; break;
          case "TiffCompression.Selected": d.TiffCompression.ValueLocalized = TiffCompression.Selected; break;
          case "TiffBwCompression.Selected": d.TiffBwCompression.ValueLocalized = TiffBwCompression.Selected; break;
          case "DwfBwCompression.Selected": d.DwfBwCompression.ValueLocalized = DwfBwCompression.Selected; break;
          case "JpegQuality": d.JpegQuality.Value = JpegQuality.Value; break;
          case "PdfQuality": d.PdfQuality.Value = PdfQuality.Value; break;
          case "DwfQuality": d.DwfQuality.Value = DwfQuality.Value; break;
          case "DwfSmoothing": d.DwfSmoothing.Value = DwfSmoothing.Value; break;
          case "PngCompression": d.PngCompression.Value = PngCompression.Value; break;
          case "PdfArchive": d.PdfArchive.Value = PdfArchive.Value; break;
          // Turning lossless on disables the quality editor, matching what Refresh sets; the
          // quality value itself is kept.
          case "PdfLosslessCompression":
            d.PdfLossless.Value = PdfLosslessCompression.Value;
            PdfQuality.IsEnabled = !PdfLosslessCompression.Value;
            break;
          case "TiffUseBigTiff": d.TiffUseBigTiff.Value = TiffUseBigTiff.Value; break;
        }
      }
      OnPropertyChanged(e.PropertyName);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
