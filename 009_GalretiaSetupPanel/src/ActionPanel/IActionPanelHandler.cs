using System.ComponentModel;


namespace Galretia.SetupPanel.ActionPanel
{
    /// <summary>
    /// Contract for the object behind the action panel: observable mode settings plus the commands
    /// its buttons invoke. ActionMode is a ManualNotifyingProperty while the five flags are
    /// NotifyingProperty&lt;bool&gt;, and the handler also raises PropertyChanged itself.
    /// </summary>
    public interface IActionPanelHandler : INotifyPropertyChanged
    {
        ManualNotifyingProperty<ActionModes> ActionMode { get; set; }
        NotifyingProperty<bool> BatchMode { get; set; }
        NotifyingProperty<bool> BookMode { get; set; }
        NotifyingProperty<bool> PreviewMode { get; set; }
        NotifyingProperty<bool> SetMode { get; set; }
        NotifyingProperty<bool> MultiPageFile { get; set; }

        void StartScan();
        void LoadFile();
        void Cancel();
        void UpdateFile();
        void SaveFile();
        void PrintFile();
        void SaveFile2Twain();
        void OpenMultiPage();
        void SetCursor(bool isOverStopButton);
        void EnableButtons();
        /// <summary>
        /// Overload that also takes whether a multi-page file is being exported.
        /// </summary>
        void EnableButtons(bool exportingMultiPageFile);
    }
}
