/*
 * Builds a snapshot of application state for a remote client and returns it serialized as the
 * command result. Execute gathers control status (task, state, button modes and enablement), then
 * the settings, the current message with its button captions, and the remote session path.
 * Settings are read only while the state is passive; otherwise the copy cached in a static field
 * by an earlier passive call is sent again. The speed-control and thickness readers also fall back
 * to that cache when the scanner is not alive. Message buttons come from the first source that
 * applies: a shown message box, then a status warning, then an open dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using IxroRo;
using IxroRo.Helpers;
using IxroRo.Interfaces;
using IxroRo.MessageBox;
using IxnoRel.Features.PaperSeries;
using IxnoRel.Primitives;
using IxnoRel.Primitives.InputOutputFormat;
using IxnoRel.Settings.ExtensionMethods;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Preset;
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using IxnoRel.TaskEngine.Interfaces;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using Nextimage.Helpers;
using INextimage.Pipes;
using INextimage.Pipes.Helpers;
using INextimage.Status;
using IxnoRel.Settings;

namespace Nextimage.Remote.Commands
{
    internal class RemoteGetInfoCommand : RemoteCommand
    {
        /// <summary>
        /// Shared by every instance and null until an Execute has run in the passive state. Until
        /// then, Settings in the snapshot is null.
        /// </summary>
        private static SettingsStatus LastSettingsStatus;

        public RemoteGetInfoCommand(CommandType type)
            : base(type)
        {
        }

        public ActionPanelViewModel ActionModel { get; set; }

        public ActionStateViewModel ActionStateModel { get; set; }

        public DestinationSettings File { get; set; }

        public NextimageForm MainForm { get; set; }

        public OriginalSettings Original { get; set; }

        public PaperSeries PaperSeries { get; set; }

        public PreferencesSettings Preference { get; set; }

        public GalretiaPresets Presets { get; set; }

        public PrinterSettings Printer { get; set; }

        public IPrinterPropertyInterface PrinterInterface { get; set; }

        public RemoteHandler Remote { get; set; }

        public ScannerSettings Scanner { get; set; }

        public PropertyCollection StateMachine { get; set; }

        public SetHandler SetHandler { get; set; }

        public IScannerPropertyInterface ScannerInterface { get; set; }

        public override void Execute()
        {
            RemoteStatus remoteStatus = new RemoteStatus();
            remoteStatus.Control = GetControlStatus();
            if (remoteStatus.Control.State == ControlStatus.StateType.Passive)
            {
                // The assignment happens after GetSettingsStatus returns. Any cache fallback
                // inside it therefore reads the previous snapshot, not the one being built.
                LastSettingsStatus = GetSettingsStatus();
            }
            remoteStatus.Settings = LastSettingsStatus;
            remoteStatus.Message = GetMessageStatus();
            remoteStatus.Thumbnails.Session = Remote.SessionPath;

            // The serialized snapshot is the whole reply, and the status is Ok whatever the
            // contents.
            Result = SerializeHelper.Serialize(remoteStatus);

			CommandStatus = PipeCommandStatusType.Ok;
        }

        private ControlStatus GetControlStatus()
        {
            ControlStatus controlStatus = new ControlStatus();
            // Task is computed first because the three button-enabled lines below depend on it.
            controlStatus.Task = GetCurrentTask();
            controlStatus.State = GetCurrentState();
            controlStatus.BatchMode = GetButtonMode(ActionStateModel.BatchMode);
            controlStatus.PreviewMode = Preference.PreviewMode.Value;
            controlStatus.SetMode = Preference.MultipageOrSetMode.Value;
            controlStatus.DeleteSetMode = SetHandler.IsOpen;
            // Scan and cancel need a Scan or Copy task, while print needs Copy specifically. For
            // example, a Copy task with FinishMode enabled gives PrintButtonEnabled true, but the
            // same state under Scan gives false.
            controlStatus.ScanButtonEnabled = ActionModel.StartMode.IsEnabled && controlStatus.Task != ControlStatus.TaskType.Other;
            controlStatus.PrintButtonEnabled = ActionModel.FinishMode.IsEnabled && controlStatus.Task == ControlStatus.TaskType.Copy;
            controlStatus.CancelButtonEnabled = ActionModel.CancelMode.IsEnabled && controlStatus.Task != ControlStatus.TaskType.Other;
            return controlStatus;
        }

        /// <summary>
        /// Starts from Default and ORs in a flag for each condition. A property whose value is true
        /// and that is enabled yields Selected | Enabled; a false, disabled one stays Default.
        /// </summary>
        private ControlStatus.ButtonModeType GetButtonMode(NotifyingProperty<bool> mode)
        {
            ControlStatus.ButtonModeType buttonModeType = ControlStatus.ButtonModeType.Default;
            if (mode.Value)
            {
                buttonModeType |= ControlStatus.ButtonModeType.Selected;
            }
            if (mode.IsEnabled)
            {
                buttonModeType |= ControlStatus.ButtonModeType.Enabled;
            }
            return buttonModeType;
        }

        /// <summary>
        /// Copies current scanner, printer, original and destination settings into a new status.
        /// Several entries are localized display strings rather than raw values.
        /// </summary>
        private SettingsStatus GetSettingsStatus()
        {
            SettingsStatus settingsStatus = new SettingsStatus();
            settingsStatus.Preset = GetPreset();
            (settingsStatus.StarPresetList, settingsStatus.NormalPresetList) = GetPresetLists();
            settingsStatus.InputSize = GetInputSize();
            settingsStatus.Resolution = Scanner.Resolution.Value;
            settingsStatus.EjectDirection = Scanner.EjectMethod.Value.ToLocalizedString();
            settingsStatus.ImageType = Scanner.ScanMode.Value.ToLocalizedString();
            settingsStatus.SpeedControl = GetSpeedControl();
            settingsStatus.SoftHandling = Scanner.SoftLoad.Value;
            settingsStatus.ExtendedThickness = GetExtendedThickness();
            settingsStatus.Printer = Printer.Printer.Value;
            settingsStatus.Copies = Printer.Copies.Value;
            settingsStatus.Quality = Printer.Quality.ValueLocalized;
            settingsStatus.Media = GetMedia();
            settingsStatus.Nesting = Printer.Nesting.Value;
            settingsStatus.ReverseOrder = Printer.ReverseOrder.Value;
            settingsStatus.SaveIn = File.FilePath.Value;
            settingsStatus.FileName = File.FileNameWithoutExtension.Value;
            settingsStatus.SaveAsType = File.FileFormat.ValueLocalized;
            return settingsStatus;
        }

        private MessageStatus GetMessageStatus()
        {

            // Starts with no message; FillMessage may replace the whole value through the ref
            // parameter.
            MessageStatus status = new MessageStatus { HasMessage = false };
            FillMessage(ref status);
            if (!status.HasMessage)
            {
                return status;
            }
            // A null result means no source supplied buttons, and Buttons is then left as the
            // status message set it. A non-null list, even an empty one, switches Buttons to
            // Custom with mnemonic markers stripped from each caption.
            status.CustomButtons = GetButtonStatus();
            if (status.CustomButtons != null)
            {
                status.CustomButtons = status.CustomButtons.Select(x => x.RemoveMnemonic()).ToList();
                status.Buttons = MessageStatus.ButtonsType.Custom;
            }
            return status;
        }

        /// <summary>
        /// A missing status or an hourglass status counts as no message, leaving the caller's
        /// default in place.
        /// </summary>
        private void FillMessage(ref MessageStatus status)
        {
            StatusMessage statusMessage = MainForm.Remote.StatusController.GetStatus();
            if (statusMessage == null || statusMessage.Status == StatusType.Hourglass)
            {
                return;
            }
            status = statusMessage.GetMessageStatus();
        }

        /// <summary>
        /// Each source is tried in priority order and the first that claims the message wins, so an
        /// open message box hides a warning or dialog behind it.
        /// </summary>
        private List<string> GetButtonStatus()
        {
            List<string> buttonStatusList = new List<string>();
            if (FillButtonsFromMessageBox(ref buttonStatusList))
            {
                return buttonStatusList;
            }
            if (FillButtonsFromStatusWarning(ref buttonStatusList))
            {
                return buttonStatusList;
            }
            if (FillButtonsFromDialog(ref buttonStatusList))
            {
                return buttonStatusList;
            }
            return null;
        }

        internal bool FillButtonsFromMessageBox(ref List<string> list)
        {
            if (MessageBox.ShownMessageBox == null)
                return false;

            list = MessageBox.ShownMessageBox.GetButtonsInfo();
            return true;
        }

        /// <summary>
        /// A warning status offers exactly one button, the clear-warning caption.
        /// </summary>
        private bool FillButtonsFromStatusWarning(ref List<string> list)
        {
            if (MainForm.Remote.StatusController.GetStatus().Status == StatusType.Warning)
            {
                list = new List<string> { Nextimage.Properties.Resources.ClearWarningButtonText };
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only one open form is taken as the main form alone, giving false. Otherwise the most
        /// recently opened form is inspected.
        /// </summary>
        internal bool FillButtonsFromDialog(ref List<string> list)
        {
            if (System.Windows.Forms.Application.OpenForms.Count == 1)
            {
                return false;
            }
            System.Windows.Forms.Form lastForm = System.Windows.Forms.Application.OpenForms[System.Windows.Forms.Application.OpenForms.Count - 1];
            if (lastForm.GetType() == typeof(DropDownListForm))
            {
                return false;
            }
            // Only a MediaInsertDialog on top supplies buttons; any other top form, including a
            // drop-down list form, yields false.
            if (lastForm.GetType() != typeof(Nextimage.Dialogs.MediaInsertDialog))
            {
                return false;
            }
            string button1Text = "";
            string button2Text = "";
            string button3Text = "";
            // Buttons are recognised by the tags button1 to button3, so untagged buttons are
            // ignored. If two buttons share a tag, the later one found wins.
            foreach (System.Windows.Forms.Button button in lastForm.GetAllChildControlsOfType<System.Windows.Forms.Button>())
            {
                if (button.Tag == null) continue;
                string tag = button.Tag.ToString();

                if (string.CompareOrdinal(tag, "button1") == 0)
                {
                    button1Text = button.Text;
                }
                if (string.CompareOrdinal(tag, "button2") == 0)
                {
                    button2Text = button.Text;
                }
                if (string.CompareOrdinal(tag, "button3") == 0)
                {
                    button3Text = button.Text;
                }
            }
            // Captions are added in tag order regardless of control order, and empty captions are
            // skipped. The method still returns true with an empty list if none has text.
            if (!string.IsNullOrEmpty(button1Text))
            {
                list.Add(button1Text);
            }
            if (!string.IsNullOrEmpty(button2Text))
            {
                list.Add(button2Text);
            }
            if (!string.IsNullOrEmpty(button3Text))
            {
                list.Add(button3Text);
            }
            return true;
        }

        /// <summary>
        /// A null or empty current preset is reported with the resource title used when no preset
        /// is selected.
        /// </summary>
        private string GetPreset()
        {
            string currentPreset = Presets.CurrentPreset;
            if (!string.IsNullOrEmpty(currentPreset))
            {
                return currentPreset;
            }
            return Nextimage.Properties.Resources.PresetTitleWhenNoPresetSelected;
        }

        /// <summary>
        /// Favorites come from storage, with null treated as none. All presets are sorted and split
        /// by membership, so stored favorites absent from PresetsAll are dropped. For example,
        /// presets [B, A, C] with favorites [C, X] give star [C] and normal [A, B].
        /// </summary>
        private (List<string>, List<string>) GetPresetLists()
        {
            List<string> storedFavorites = Helpers.FavoritePresetStorage.Read() ?? new List<string>();
            List<string> presets = Presets.PresetsAll.OrderBy(x => x).ToList();

            List<string> starPresets = presets.Where(x => storedFavorites.Contains(x)).ToList();
            List<string> normalPresets = presets.Where(x => !storedFavorites.Contains(x)).ToList();

            return (starPresets, normalPresets);
        }

        private string GetInputSize()
        {
            // Each automatic dimension is shown as the Auto text, and fixed dimensions as size
            // strings in the current units.
            switch (Original.SizeMethod.Value)
            {
                case SizeMethodType.AUTOSIZE:
                    // A non-zero auto-size method is appended in parentheses after the Auto text.
                    if (Original.AutoSizeMethod.Value != 0)
                    {
                        return Nextimage.Properties.Resources.SizeMethod_Auto + " (" + Original.AutoSizeMethod.ValueLocalized + ")";
                    }
                    return Nextimage.Properties.Resources.SizeMethod_Auto ?? "";
                case SizeMethodType.AUTOWIDTH:
                    return Nextimage.Properties.Resources.SizeMethod_Auto + " x " + Galretia.SetupPanel.Helpers.SizeString(Original.Length.Value, GalretiaUnits.CurrentUnits);
                case SizeMethodType.AUTOLENGTH:
                    return Galretia.SetupPanel.Helpers.SizeString(Original.Width.Value, GalretiaUnits.CurrentUnits) + " x " + Nextimage.Properties.Resources.SizeMethod_Auto;
                default:
                    {
                        // Fixed sizes are named after a paper format when one matches width and
                        // length within the preference's maximum deviation. Otherwise they are
                        // shown as a width-by-length size string.
                        InputOutputFormatSize inputOutputFormatSize = PaperSeries.FindSizeFormat(Original.Width.Value, Original.Length.Value, Preference.PaperSizeMaxDeviation.Value);
                        if (inputOutputFormatSize != null)
                        {
                            return inputOutputFormatSize.Name;
                        }
                        return Galretia.SetupPanel.Helpers.SizeString(Original.Width.Value, Original.Length.Value, GalretiaUnits.CurrentUnits);
                    }
            }
        }

        /// <summary>
        /// Null means the scanner cannot report speed control; a scanner that is not alive repeats
        /// the cached value.
        /// </summary>
        private string GetSpeedControl()
        {
            if (!ScannerInterface.IsSpeedControlSupported)
            {
                return null;
            }
            if (!ScannerInterface.IsScannerAlive)
            {
                return LastSettingsStatus.SpeedControl;
            }
            return ScannerInterface.SpeedControl.ToLocalizedString();
        }

        /// <summary>
        /// Null means the scanner family has no thickness sensor; a scanner that is not alive
        /// repeats the cached value.
        /// </summary>
        private bool? GetExtendedThickness()
        {
            if (!ScannerInterface.Family.HasThicknessSensor)
            {
                return null;
            }
            if (!ScannerInterface.IsScannerAlive)
            {
                return LastSettingsStatus.ExtendedThickness;
            }
            return ScannerInterface.IsPaperGuideInExtendedPosition;
        }

        /// <summary>
        /// Any mode other than Scan or Copy maps to Other, which disables the scan, print and
        /// cancel buttons in GetControlStatus.
        /// </summary>
        private ControlStatus.TaskType GetCurrentTask()
        {
            return StateMachine.Mode switch
            {
                Visible.Scan => ControlStatus.TaskType.Scan,
                Visible.Copy => ControlStatus.TaskType.Copy,
                _ => ControlStatus.TaskType.Other,
            };
        }

        private ControlStatus.StateType GetCurrentState()
        {
            // Importing is checked first, so a state with both importing and exporting flags
            // reports Importing. Analyzing also counts as Importing.
            if (StateMachine.State.HasFlag(GuiStateType.ActionImporting) || StateMachine.State.HasFlag(GuiStateType.ActionAnalyzing))
            {
                return ControlStatus.StateType.Importing;
            }
            if (StateMachine.State.HasFlag(GuiStateType.ActionExporting))
            {
                return ControlStatus.StateType.Exporting;
            }
            return ControlStatus.StateType.Passive;
        }

        private string GetMedia()
        {
            // The media source is prefixed, as "source (media)", only when bidirectional sources
            // are supported and the selected source is not the first valid entry. A value missing
            // from ValidEnums gives index -1 and is prefixed as well.
            if (PrinterInterface.IsBidirMediaSourcesSupported && Printer.BidirMediaSourceName.ValidEnums.IndexOf(Printer.BidirMediaSourceName.Value) != 0)
            {
                return Printer.BidirMediaSourceName.ValueLocalized + " (" + Printer.MediaName.ValueLocalized + ")";
            }
            return Printer.MediaName.ValueLocalized;
        }
    }
}
