/*
 * Holds the action panel buttons as notifying values and turns button presses into calls on the
 * current IActionPanelHandler. Each button value and the media button flag relay their own changes
 * to this model's PropertyChanged under their own names, while of the handler's changes only
 * "SetMode" and "PreviewMode" are passed on. ShowButtons sets which buttons are visible and how
 * Finish is labelled for a mode given by the caller; Start and Finish instead read the handler's
 * current action mode, so the two are not tied together here. With no handler every press does
 * nothing.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Galretia.SetupPanel.Annotations;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.ActionPanel
{
    /// <summary>
    /// The start, finish, option and cancel buttons of the action panel. Each button is a mode
    /// reported under its own name ("Start", "Finish", "Option1Mode", "Option2Mode", "Cancel",
    /// "MediaButton"); a press is handed to the action panel handler by the current action mode.
    /// </summary>
    public class ActionPanelViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The handler is subscribed while it is set and unsubscribed when replaced, so only the
        /// current handler's changes reach the view.
        /// </summary>
        private IActionPanelHandler actionPanelHandler;

        public ActionPanelViewModel()
        {
            // The first argument is the name under which the view is told of changes; FinishMode
            // starts with the save labels, which ShowButtons replaces per mode.
            StartMode = CreateMode("Start", Resources.ActionPanelStart, Resources.ActionPanelStartToolTip);
            FinishMode = CreateMode("Finish", Resources.ActionPanelSave, Resources.ActionPanelSaveToolTip);
            Option1Mode = CreateMode("Option1Mode", Resources.ActionPanelUpdate, Resources.ActionPanelUpdateToolTip);
            Option2Mode = CreateMode("Option2Mode", Resources.ActionPanelMultipage, Resources.ActionPanelMultipageToolTip);
            CancelMode = CreateMode("Cancel", Resources.ActionPanelCancel, Resources.ActionPanelCancelToolTip);
            MediaButtonSupport = new NotifyingProperty<bool>("MediaButton");
            MediaButtonSupport.PropertyChanged += (s, e) => OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Each mode relays its own changes under its own name, so the view can tell the buttons
        /// apart by PropertyName.
        /// </summary>
        private NotifyWithUIInfo<bool> CreateMode(string name, string text, string toolTip)
        {
            var mode = new NotifyWithUIInfo<bool>(name) { Text = text, ToolTip = toolTip };
            mode.PropertyChanged += (s, e) => OnPropertyChanged(e.PropertyName);
            return mode;
        }

        public NotifyWithUIInfo<bool> StartMode { get; }
        public NotifyWithUIInfo<bool> FinishMode { get; }
        public NotifyWithUIInfo<bool> Option1Mode { get; }
        public NotifyWithUIInfo<bool> Option2Mode { get; }
        public NotifyWithUIInfo<bool> CancelMode { get; }
        public NotifyingProperty<bool> MediaButtonSupport { get; }

        /// <summary>Whether a start is allowed by the batch rules, even while StartMode is disabled.</summary>
        public bool BatchStartModeAllowed { get; set; }

        public IActionPanelHandler ActionPanelHandler
        {
            get => actionPanelHandler;
            set
            {
                // Setting the same handler again returns here, so it is never subscribed twice.
                if (Equals(value, actionPanelHandler)) return;
                if (actionPanelHandler != null)
                {
                    actionPanelHandler.PropertyChanged -= OnHandlerPropertyChanged;
                }
                actionPanelHandler = value;
                if (actionPanelHandler != null)
                {
                    actionPanelHandler.PropertyChanged += OnHandlerPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Without a handler or action mode this falls back to UnknownMode, which Start treats as a
        /// scan and Finish as a save.
        /// </summary>
        private ActionModes Mode => ActionPanelHandler?.ActionMode?.Value ?? ActionModes.UnknownMode;

        private void OnHandlerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // These are the two values UpdateStartText reads, so the view can relabel the start
            // button when either changes.
            switch (e.PropertyName)
            {
                case "SetMode":
                case "PreviewMode":
                    OnPropertyChanged(e.PropertyName);
                    break;
            }
        }

        /// <summary>
        /// Shows the buttons the mode uses and names them: copying prints, a TWAIN session
        /// transfers, the editor and the viewer have nothing to start.
        /// </summary>
        public void ShowButtons(ActionModes mode)
        {
            // Every mode but Editor, ViewerOnly and UnknownMode scans; for Editor, Start is hidden
            // but Cancel stays visible.
            bool scans = mode != ActionModes.Editor && mode != ActionModes.ViewerOnly && mode != ActionModes.UnknownMode;
            StartMode.IsVisible = scans;
            CancelMode.IsVisible = scans || mode == ActionModes.Editor;
            switch (mode)
            {
                case ActionModes.Scan2Printer:
                    FinishMode.Text = Resources.ActionPanelPrint;
                    FinishMode.ToolTip = Resources.ActionPanelPrintToolTip;
                    break;
                case ActionModes.Scan2Twain:
                case ActionModes.Scan2FreeTwain:
                case ActionModes.TwainApp:
                    FinishMode.Text = Resources.ActionPanelTransfer;
                    FinishMode.ToolTip = Resources.ActionPanelTransferToolTip;
                    break;
                case ActionModes.Scan2Mail:
                    FinishMode.Text = Resources.ActionPanelSend;
                    FinishMode.ToolTip = Resources.ActionPanelSendToolTip;
                    break;
                default:
                    FinishMode.Text = Resources.ActionPanelSave;
                    FinishMode.ToolTip = Resources.ActionPanelSaveToolTip;
                    break;
            }
            // Finish is shown for scanning modes and for Editor, keeping the label chosen by the
            // switch above.
            FinishMode.IsVisible = mode != ActionModes.ViewerOnly && mode != ActionModes.UnknownMode;
            // Option1 is shown for Scan2File, Scan2Mail, File and Scan2Printer; Option2 is shown
            // for the same modes except Scan2Printer, so copying offers Update but not Multipage.
            bool pages = mode == ActionModes.Scan2File || mode == ActionModes.Scan2Mail || mode == ActionModes.File || mode == ActionModes.Scan2Printer;
            Option1Mode.IsVisible = pages;
            Option2Mode.IsVisible = pages && mode != ActionModes.Scan2Printer;
            // Raised once after all visibility and label changes under the name "Size", which no
            // property of this class carries.
            OnPropertyChanged("Size");
        }

        public void UpdateStartText(out string text, out string tooltip)
        {
            // Preview is named only while preview mode is on and set mode is not true; a missing
            // SetMode counts as off, so PreviewMode on with SetMode null gives the preview text.
            if (ActionPanelHandler?.PreviewMode?.Value == true && ActionPanelHandler.SetMode?.Value != true)
            {
                text = Resources.ActionPanelPreview;
                tooltip = Resources.ActionPanelPreviewToolTip;
            }
            else
            {
                text = Resources.ActionPanelStart;
                tooltip = Resources.ActionPanelStartToolTip;
            }
        }

        public void Start()
        {
            // Importing files loads a file through the handler instead of starting a scan.
            if (Mode == ActionModes.ImportFiles)
            {
                ActionPanelHandler?.LoadFile();
                return;
            }
            ActionPanelHandler?.StartScan();
        }

        public void Finish()
        {
            // The call follows the handler's current mode, matching the labels of ShowButtons for
            // printer and TWAIN modes; Scan2Mail, labelled Send there, reaches SaveFile through
            // the default case.
            switch (Mode)
            {
                case ActionModes.Scan2Printer:
                    ActionPanelHandler?.PrintFile();
                    break;
                case ActionModes.Scan2Twain:
                case ActionModes.Scan2FreeTwain:
                case ActionModes.TwainApp:
                    ActionPanelHandler?.SaveFile2Twain();
                    break;
                default:
                    ActionPanelHandler?.SaveFile();
                    break;
            }
        }

        /// <summary>
        /// This and the following press methods pass straight to the handler and do nothing when no
        /// handler is set.
        /// </summary>
        public void Option1()
        {
            ActionPanelHandler?.UpdateFile();
        }

        public void Option2()
        {
            ActionPanelHandler?.OpenMultiPage();
        }

        public void Cancel()
        {
            ActionPanelHandler?.Cancel();
        }

        public void SetCursor(bool isOverStopButton)
        {
            ActionPanelHandler?.SetCursor(isOverStopButton);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
