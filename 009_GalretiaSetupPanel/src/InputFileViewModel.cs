/*
 * Shows the folder, name, format, image type, resolution and size of the file loaded in file mode.
 * InitializeEngine reads them once and hooks the state machine's entry into editing a file or into
 * the empty file state to read them again. Each shown value reports its changes straight on to the
 * view.
 */
namespace Galretia.SetupPanel
{
  using System.ComponentModel;
  using System.Globalization;
  using System.IO;
  using System.Runtime.CompilerServices;
  using IxnoRel.StateMachine;
  using IxnoRel.TaskEngine.ExtensionMethods;
  using Galretia.SetupPanel.Annotations;

  /// <summary>
  /// The properties of the file loaded in file mode (folder, name, type, image type, resolution,
  /// size), read from the engine's file reader whenever a file has been imported.
  /// </summary>
  public class InputFileViewModel : INotifyPropertyChanged
  {
    BusinessEngine engine;

    public InputFileViewModel()
    {
      Enabled = Notify(new NotifyingProperty<bool>("Enabled", true));
      FolderName = Notify(new NotifyingString("FolderName"));
      FileName = Notify(new NotifyingString("FileName"));
      FileType = Notify(new NotifyingString("FileType"));
      ImageType = Notify(new NotifyingString("ImageType"));
      Resolution = Notify(new NotifyingString("Resolution"));
      Size = Notify(new NotifyingString("Size"));
    }

    T Notify<T>(T value) where T : NotifyingObject
    {
      // Every change is forwarded under its own name, without a filter.
      value.PropertyChanged += (s, e) => OnPropertyChanged(e.PropertyName);
      return value;
    }

    public NotifyingProperty<bool> Enabled { get; }
    public NotifyingString FolderName { get; }
    public NotifyingString FileName { get; }
    public NotifyingString FileType { get; }
    public NotifyingString ImageType { get; }
    public NotifyingString Resolution { get; }
    public NotifyingString Size { get; }

    public void InitializeEngine(BusinessEngine businessEngine)
    {
      engine = businessEngine;
      // Entering either state rereads the properties, so loading a file fills them and emptying
      // clears them.
      engine.StateMachine.NotifyEntryEditFile += () => UpdateFileProperties(this, true);
      engine.StateMachine.NotifyEntryEmptyFile += () => UpdateFileProperties(this, true);
      UpdateFileProperties(this, true);
    }

    /// <summary>
    /// Reads the current file's properties. A resize (changed false) only asks the view to shorten
    /// the file name header again.
    /// </summary>
    public void UpdateFileProperties(object sender, bool changed)
    {
      // A call with changed false, or one made before InitializeEngine, changes no value and only
      // raises FileNameHeader.
      if (changed && engine != null)
      {
        var fileOperations = engine.FileOperations;
        var reader = fileOperations?.FileReaderInterface;
        // Treated as no file unless the file operations report a loaded file.
        var file = fileOperations != null && fileOperations.HaveLoadedFile ? reader?.CurrentFile : null;
        if (string.IsNullOrEmpty(file))
        {
          FolderName.Value = string.Empty;
          FileName.Value = string.Empty;
          FileType.Value = string.Empty;
          ImageType.Value = string.Empty;
          Resolution.Value = string.Empty;
          Size.Value = string.Empty;
        }
        else
        {
          // Keeps a trailing separator on the folder; for example, C:\scans\page.tif shows
          // C:\scans\ as the folder and page.tif as the name.
          FolderName.Value = Path.GetDirectoryName(file) + Path.DirectorySeparatorChar;
          FileName.Value = Path.GetFileName(file);
          FileType.Value = reader.FileFormat.ToString();
          ImageType.Value = reader.NativeScanMode.ToString();
          // The resolution is formatted for the user's culture, while the size is given in the
          // preferred units.
          Resolution.Value = reader.Resolution.ToString(CultureInfo.CurrentCulture);
          Size.Value = Helpers.SizeString(reader.Width, reader.Length, engine.GeneralOperations.PreferenceSettings.Units.Value);
        }
      }
      // Raised on every call, so the view re-fits the header after a resize as well as after a new
      // file.
      OnPropertyChanged("FileNameHeader");
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
