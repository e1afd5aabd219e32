/*
 * Presents the output file settings of the current destination as notifying values and writes the
 * user's edits back; FileMode chooses between the scan operations and the file operations.
 * InitializeEngine stores both operations and subscribes to both destination settings, so a change
 * in either one triggers Refresh. It also hands the format options object a getter for the current
 * destination. Refresh copies settings into the values under a refreshing flag and then refreshes
 * the format options. OnValueChanged writes an edit back only while that flag is clear, and it
 * always passes the change notification on.
 */
namespace Galretia.SetupPanel
{
  using System;
  using System.ComponentModel;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using IxnoRel.Settings.Group;
  using IxnoRel.Settings.Item;
  using IxnoRel.StateMachine;
  using IxnoRel.TaskEngine;
  using Galretia.SetupPanel.Annotations;

  /// <summary>
  /// The output file section's values: destination, folder, file name, file format, what to do
  /// when the file exists, colour space, ICC profile, rendering intent and the e-mail fields. They
  /// are read from and written to the destination settings of the scan operations, or of the file
  /// operations in file mode.
  /// </summary>
  public class OutputFileViewModel : INotifyPropertyChanged
  {
    GalretiaFileOperations fileOperations;
    GalretiaScanOperations scanOperations;
    /// <summary>
    /// Must be assigned through the property before InitializeEngine; if it is assigned afterwards,
    /// it never receives a getter and its Refresh finds no destination and does nothing.
    /// </summary>
    OutputFileFormatOptionsViewModel formatOptions;
    /// <summary>
    /// Blocks write-back and nested refreshes while settings are being copied in.
    /// </summary>
    bool refreshing;

    public OutputFileViewModel()
    {
      // Enabled starts true; it has no case in the write switch, so it only affects the view.
      Enabled = Notify(new NotifyingProperty<bool>("Enabled", true));
      FileDestination = Notify(new NotifyingStringMenu("FileDestination"));
      FileFormat = Notify(new NotifyingMenu<FormatType>("FileFormat"));
      IfFileExist = Notify(new NotifyingStringMenu("IfFileExist"));
      ColorSpace = Notify(new NotifyingStringMenu("ColorSpace"));
      ICCProfile = Notify(new NotifyingStringMenu("ICCProfile"));
      RenderingIntent = Notify(new NotifyingStringMenu("RenderingIntent"));
      FolderPath = Notify(new NotifyingString("FolderPath"));
      FileName = Notify(new NotifyingString("FileName"));
      SaveToOriginal = Notify(new NotifyingProperty<bool>("SaveToOriginal"));
      MailName = Notify(new NotifyingString("MailName"));
      MailAddress = Notify(new NotifyingString("MailAddress"));
      MailSubject = Notify(new NotifyingString("MailSubject"));
      MailMessage = Notify(new NotifyingString("MailMessage"));
    }

    T Notify<T>(T value) where T : NotifyingObject
    {
      value.PropertyChanged += OnValueChanged;
      return value;
    }

    public NotifyingProperty<bool> Enabled { get; }
    public NotifyingStringMenu FileDestination { get; }
    public NotifyingMenu<FormatType> FileFormat { get; }
    public NotifyingStringMenu IfFileExist { get; }
    public NotifyingStringMenu ColorSpace { get; }
    public NotifyingStringMenu ICCProfile { get; }
    public NotifyingStringMenu RenderingIntent { get; }
    public NotifyingString FolderPath { get; }
    public NotifyingString FileName { get; }
    public NotifyingProperty<bool> SaveToOriginal { get; }
    public NotifyingString MailName { get; }
    public NotifyingString MailAddress { get; }
    public NotifyingString MailSubject { get; }
    public NotifyingString MailMessage { get; }

    /// <summary>Set when the next folder or format change must also clear "save to original".</summary>
    public bool ClearSaveToOriginal { get; set; }

    /// <summary>
    /// Chooses which operations' destination settings are used. Setting it does not refresh, so the
    /// values show the previous destination until the next Refresh.
    /// </summary>
    public bool FileMode { get; set; }

    public bool IsEngineEnabled => fileOperations != null && scanOperations != null;

    /// <summary>
    /// Null until InitializeEngine has stored the operations for the chosen mode; until then
    /// Refresh and OnValueChanged do nothing.
    /// </summary>
    public DestinationSettings DestinationSettings => FileMode ? fileOperations?.DestinationSettings : scanOperations?.DestinationSettings;

    public bool IsDestinationEmail => DestinationSettings?.FileDestination.Value == FileDestinationType.EMAIL;

    /// <summary>
    /// In file mode the multipage export flag decides; in scan mode a non-empty multipage temp file
    /// path does.
    /// </summary>
    public bool IsMultipageFileOpen => FileMode ? fileOperations?.MultipageExport == true : !string.IsNullOrEmpty(scanOperations?.MultipageTempFile);

    /// <summary>The format can be chosen only when there is more than one to choose from.</summary>
    public bool FileFormatPanelEnabled => FileFormat.Entries.Count > 1;

    public OutputFileFormatOptionsViewModel OutputFileFormatOptionsViewModel
    {
      get => formatOptions;
      set => formatOptions = value;
    }

    public void InitializeEngine(GalretiaFileOperations fileOp, GalretiaScanOperations scanOp, Events events)
    {
      fileOperations = fileOp;
      scanOperations = scanOp;
      // Both settings objects are subscribed, not just the current one, so a change to either
      // refreshes the values for whichever mode is active.
      fileOperations.DestinationSettings.ParamChanged += OnSettingChanged;
      scanOperations.DestinationSettings.ParamChanged += OnSettingChanged;
      // The lambda reads DestinationSettings each time it is called, so the format options follow
      // later FileMode changes.
      formatOptions?.InitializeEngine(() => DestinationSettings);
      Refresh();
    }

    void OnSettingChanged(object sender, EventArgsSetting e)
    {
      Refresh();
    }

    static void Menu<T>(NotifyingStringMenu menu, EnumSetting<T> setting)
    {
      menu.Entries = setting.ValidEnumStrings;
      menu.Selected = setting.ValueLocalized;
      // A menu with one entry or none is shown but cannot be changed.
      menu.IsEnabled = menu.Entries.Count > 1;
    }

    public void Refresh()
    {
      var d = DestinationSettings;
      if (d == null || refreshing)
        return;
      refreshing = true;
      try
      {
        Menu(FileDestination, d.FileDestination);
        // Zip pairs each format with its display string by position and drops any items left over
        // in the longer list. For example, formats [TIFF, PDF] with strings ["TIFF", "PDF"] give
        // two entries.
        FileFormat.Entries = d.FileFormat.ValidEnums.Zip(d.FileFormat.ValidEnumStrings, Tuple.Create).ToList();
        FileFormat.Value = d.FileFormat.Value;
        Menu(IfFileExist, d.IfFileExists);
        Menu(ColorSpace, d.FileColorSpace);
        Menu(ICCProfile, d.FileDeviceIccFile);
        Menu(RenderingIntent, d.FileIccRenderingIntent);
        // The colour space and ICC menus are hidden when there is nothing to choose; the rendering
        // intent menu is shown exactly when the ICC menu is.
        ColorSpace.IsVisible = ColorSpace.Entries.Count > 1;
        ICCProfile.IsVisible = ICCProfile.Entries.Count > 1;
        RenderingIntent.IsVisible = ICCProfile.IsVisible;
        // Null text settings are shown as empty strings.
        FolderPath.Value = d.FilePath.Value ?? string.Empty;
        FileName.Value = d.FileNameWithoutExtension.Value ?? string.Empty;
        SaveToOriginal.Value = d.InheritFilename.Value;
        MailName.Value = d.RecipientName.Value ?? string.Empty;
        MailAddress.Value = d.ToAddress.Value ?? string.Empty;
        MailSubject.Value = d.Subject.Value ?? string.Empty;
        MailMessage.Value = d.Message.Value ?? string.Empty;
      }
      finally
      {
        refreshing = false;
      }
      // Runs after the flag is cleared; the format options have their own guard.
      formatOptions?.Refresh();
    }

    void OnValueChanged(object sender, PropertyChangedEventArgs e)
    {
      var d = DestinationSettings;
      if (d != null && !refreshing)
      {
        switch (e.PropertyName)
        {
          case "FileDestination.Selected":
            // An empty or null selection is not written, so the setting keeps its value.
            if (!string.IsNullOrEmpty(FileDestination.Selected)) d.FileDestination.ValueLocalized = FileDestination.Selected;
            break;
          case "FileFormat.Selected":
            // The enum value is written, not the display string; this menu holds pairs of both.
            if (!string.IsNullOrEmpty(FileFormat.Selected)) d.FileFormat.Value = FileFormat.Value;
            break;
          case "IfFileExist.Selected":
            if (!string.IsNullOrEmpty(IfFileExist.Selected)) d.IfFileExists.ValueLocalized = IfFileExist.Selected;
            break;
          case "ColorSpace.Selected":
            if (!string.IsNullOrEmpty(ColorSpace.Selected)) d.FileColorSpace.ValueLocalized = ColorSpace.Selected;
            break;
          case "ICCProfile.Selected":
            if (!string.IsNullOrEmpty(ICCProfile.Selected)) d.FileDeviceIccFile.ValueLocalized = ICCProfile.Selected;
            break;
          case "RenderingIntent.Selected":
            if (!string.IsNullOrEmpty(RenderingIntent.Selected)) d.FileIccRenderingIntent.ValueLocalized = RenderingIntent.Selected;
            break;
          case "FolderPath": d.FilePath.Value = FolderPath.Value; break;
          case "FileName": d.FileNameWithoutExtension.Value = FileName.Value; break;
          case "SaveToOriginal": d.InheritFilename.Value = SaveToOriginal.Value; break;
          case "MailName": d.RecipientName.Value = MailName.Value; break;
          case "MailAddress": d.ToAddress.Value = MailAddress.Value; break;
          case "MailSubject": d.Subject.Value = MailSubject.Value; break;
          case "MailMessage": d.Message.Value = MailMessage.Value; break;
        }
      }
      // Passed on for every change, including those made during Refresh, so the view sees the
      // values Refresh sets.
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
