/*
 * Holds the image adjust section's rotation, scale, crop list and colour picker state, and links
 * them to the adjustment, destination and size policy settings. FileMode decides whether those
 * settings come from the file operations or the scan operations. EngineInitialized stores both
 * operation sets, hooks the current mode's ParamChanged events to Refresh, and copies the settings
 * in once. Changes to the hooked values pass through OnValueChanged, which writes rotation and
 * scale method to the engine, turns colour picker changes into start and stop events, and forwards
 * every change to the view.
 */
namespace Galretia.SetupPanel
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using IxnoRel.Primitives.InputOutputFormat;
  using IxnoRel.Settings.Group;
  using IxnoRel.StateMachine;
  using Galretia.SetupPanel.Annotations;
  using Galretia.SetupPanel.SubPanels;

  /// <summary>
  /// The image adjust section's own state beside the adjust settings it shows: fixed rotation,
  /// output scale and size, the crop choice, and the colour picker that sets white point, black
  /// point or gray balance from a colour picked in the viewer.
  /// </summary>
  public class ImageAdjustViewModel : INotifyPropertyChanged
  {
    public enum ColorPickerMode
    {
      Off,
      WhitePoint,
      BlackPoint,
      GrayBalance
    }

    GalretiaScanOperations scanOperations;
    GalretiaFileOperations fileOperations;

    public ImageAdjustViewModel()
    {
      FixedRotationMenu = Notify(new NotifyingMenu<int>("FixedRotationMenu"));
      ResetMenuList = Notify(new NotifyingStringMenu("ResetMenuList"));
      CropDropDownList = Notify(new NotifyingMenu<InputOutputFormatSize>("CropDropDownList"));
      UseScale = Notify(new NotifyingProperty<bool>("UseScale"));
      Scale = Notify(new LimitedDouble("Scale", 1, 1000));
      CurrentColorPicker = Notify(new NotifyingProperty<ColorPickerMode>("CurrentColorPicker"));
      FixedRotationMenu.Entries = new[] { 0, 90, 180, 270 }.Select(a => Tuple.Create(a, a + "°")).ToList();
      ResetMenuList.Entries = new System.Collections.Generic.List<string> { Properties.Resources.Reset };
    }

    T Notify<T>(T value) where T : NotifyingObject
    {
      value.PropertyChanged += OnValueChanged;
      return value;
    }

    public bool FileMode { get; set; }

    public bool ViewerHasImage { get; set; }

    public CropDataModel CropDataModel { get; set; }

    public NotifyingMenu<int> FixedRotationMenu { get; }
    public NotifyingStringMenu ResetMenuList { get; }
    public NotifyingMenu<InputOutputFormatSize> CropDropDownList { get; }
    public NotifyingProperty<bool> UseScale { get; }
    public LimitedDouble Scale { get; }
    public NotifyingProperty<ColorPickerMode> CurrentColorPicker { get; }

    public event EventHandler ColorPickerStart;
    public event EventHandler ColorPickerStop;
    public event EventHandler AlignedToMeasureTool;

    /// <summary>
    /// Null until EngineInitialized has stored the operations for the current mode. Each caller
    /// checks for null or uses ?. here.
    /// </summary>
    AdjustBaseSettings Adjust => FileMode ? (AdjustBaseSettings)fileOperations?.AdjustmentSettings : scanOperations?.ScannerSettings;

    DestinationSettings Destination => FileMode ? fileOperations?.DestinationSettings : scanOperations?.DestinationSettings;

    /// <summary>
    /// In scan mode, the edit size policy is used when there is one, and otherwise the scan size
    /// policy.
    /// </summary>
    IxnoRel.Settings.SizePolicy.InputOutputSizePolicy SizePolicy => FileMode ? fileOperations?.SizePolicy : scanOperations?.SizePolicyEdit ?? scanOperations?.SizePolicyScan;

    public void EngineInitialized(GalretiaScanOperations scanOps, GalretiaFileOperations fileOps)
    {
      scanOperations = scanOps;
      fileOperations = fileOps;
      // Hooked on the settings of the mode current at this call; a later change of FileMode leaves
      // these hooks as they are.
      Adjust.ParamChanged += (s, e) => Refresh();
      Destination.ParamChanged += (s, e) => Refresh();
      Refresh();
    }

    void Refresh()
    {
      var adjust = Adjust;
      var destination = Destination;
      if (adjust == null || destination == null)
        return;
      // The menu holds only 0, 90, 180 and 270, so a rotation outside these leaves the selection
      // unchanged.
      FixedRotationMenu.Value = (int)adjust.FixedRotation.Value;
      Scale.SetRange(destination.OutputScale);
      // The scale is used only when the output size method is MANUAL.
      UseScale.Value = destination.OutputSizeMethod.Value == IxnoRel.Primitives.SizeMethodType.MANUAL;
      var paperSeries = SizePolicy?.Setup.PaperSeries;
      // Without a paper series the crop list keeps its previous entries.
      if (paperSeries != null)
        CropDropDownList.Entries = paperSeries.ValidSizeFormats.Select(f => Tuple.Create(f, f.Name)).ToList();
    }

    public void SetScale(double scale)
    {
      SizePolicy?.ChangeOutputScaleOnly(scale);
    }

    public void SetWidth(double width)
    {
      SizePolicy?.ChangeOutputWidthOnly(width);
    }

    public void SetLength(double length)
    {
      SizePolicy?.ChangeOutputLengthOnly(length);
    }

    /// <summary>
    /// A colour picked in the viewer sets the white point, black point or gray balance that the
    /// picker was started for; the picker is then off.
    /// </summary>
    public void ColorPickerDone(Color color, Rectangle selection, double zoom, double rotationInDegrees, bool mirror)
    {
      var adjust = Adjust;
      if (adjust != null)
      {
        // Turns the picked colour into one gray level with the 0.299, 0.587 and 0.114 luma
        // weights. For example, (200, 100, 50) gives 59.8 + 58.7 + 5.7 = 124.2, which rounds to
        // 124.
        var gray = (int)Math.Round(0.299 * color.R + 0.587 * color.G + 0.114 * color.B);
        switch (CurrentColorPicker.Value)
        {
          case ColorPickerMode.WhitePoint:
            // The automatic white point is switched off first, so that the picked level is kept;
            // the black point below is handled the same way.
            adjust.AutoWhitePoint.ValueInternal = false;
            adjust.SetWhitePoint(gray);
            break;
          case ColorPickerMode.BlackPoint:
            adjust.AutoBlackPoint.ValueInternal = false;
            adjust.BlackPoint.ValueInternal = gray;
            break;
          case ColorPickerMode.GrayBalance:
            // The balance moves each channel towards the gray of the picked colour.
            adjust.BalanceR.Value = gray - color.R;
            adjust.BalanceG.Value = gray - color.G;
            adjust.BalanceB.Value = gray - color.B;
            break;
        }
      }
      // Ending the pick raises ColorPickerStop through OnValueChanged, but only when the picker
      // was on.
      CurrentColorPicker.Value = ColorPickerMode.Off;
    }

    /// <summary>The measure tool's angle became the align angle.</summary>
    public void OnAlignedToMeasureTool()
    {
      AlignedToMeasureTool?.Invoke(this, EventArgs.Empty);
    }

    void OnValueChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        // A menu reports .Selected and then its own name. Only .Selected writes the angle, and it
        // does so only when an entry is selected.
        case "FixedRotationMenu.Selected":
          if (Adjust != null && !string.IsNullOrEmpty(FixedRotationMenu.Selected))
            Adjust.FixedRotation.Value = FixedRotationMenu.Value;
          break;
        case "UseScale":
          // Checked means MANUAL scaling; unchecked goes back to FIXEDSIZE.
          SizePolicy?.ChangeOutputSizeMethod(UseScale.Value ? IxnoRel.Primitives.SizeMethodType.MANUAL : IxnoRel.Primitives.SizeMethodType.FIXEDSIZE);
          break;
        case "CurrentColorPicker":
          if (CurrentColorPicker.Value == ColorPickerMode.Off)
            ColorPickerStop?.Invoke(this, EventArgs.Empty);
          else
            ColorPickerStart?.Invoke(this, EventArgs.Empty);
          break;
      }
      // Every name is forwarded, including .Entries and .Selected.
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
