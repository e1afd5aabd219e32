using System.ComponentModel;
using System.Runtime.CompilerServices;
using Galretia.SetupPanel.Annotations;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.ActionPanel
{
    /// <summary>
    /// The batch, book, preview and set toggles of the action panel. The modes themselves belong to
    /// the action panel handler; this model hands them to the view and relays their changes under
    /// the handler's names ("BatchMode", "BatchMode.Visible", "ActionMode", ...).
    /// </summary>
    public class ActionStateViewModel : INotifyPropertyChanged
    {
        private IActionPanelHandler actionPanelHandler;

        public ActionStateViewModel()
        {
            SetModeText = new NotifyingString(nameof(SetModeText)) { Value = Resources.ActionStateMultipage };
        }

        public IActionPanelHandler ActionPanelHandler
        {
            get => actionPanelHandler;
            set
            {
                if (Equals(value, actionPanelHandler)) return;
                if (actionPanelHandler != null)
                {
                    actionPanelHandler.PropertyChanged -= OnHandlerPropertyChanged;
                }
                actionPanelHandler = value;
                if (actionPanelHandler != null)
                {
                    actionPanelHandler.PropertyChanged += OnHandlerPropertyChanged;
                    UpdateSetModeText();
                }
            }
        }

        public ManualNotifyingProperty<ActionModes> ActionMode => ActionPanelHandler?.ActionMode;

        public NotifyingProperty<bool> BatchMode => ActionPanelHandler?.BatchMode;

        public NotifyingProperty<bool> BookMode => ActionPanelHandler?.BookMode;

        public NotifyingProperty<bool> PreviewMode => ActionPanelHandler?.PreviewMode;

        public NotifyingProperty<bool> SetMode => ActionPanelHandler?.SetMode;

        /// <summary>"Set" while copying, "Multipage" for every other target.</summary>
        public NotifyingString SetModeText { get; }

        public string BookModeText => Resources.ActionStateBook;

        /// <summary>Set while a multipage scan runs; the handler clears it when the buttons are re-enabled.</summary>
        public bool MultipageScanInProgress { get; set; }

        /// <summary>Batch scanning is offered only while book mode is hidden (both share one row).</summary>
        public bool IsBatchModeVisible()
        {
            return BookMode == null || !BookMode.IsVisible;
        }

        private void UpdateSetModeText()
        {
            SetModeText.Value = ActionPanelHandler?.ActionMode?.Value == ActionModes.Scan2Printer
                ? Resources.ActionStateSet
                : Resources.ActionStateMultipage;
        }

        private void OnHandlerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ActionPanelHandler.ActionMode))
            {
                UpdateSetModeText();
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
