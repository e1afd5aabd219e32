/*
 * Binds a printer-output settings panel to an OutputPrinterViewModel and keeps the two in step in
 * both directions. View-model PropertyChanged notifications, keyed by names such as
 * "Quality.Selected", update drop-down text, enabled state and panel visibility. User picks flow
 * back through OnMenuItemSelected into the matching view-model property. Drop-down entries are
 * refilled from the view model each time a menu opens. Wiring happens in stages: the constructor,
 * then InitializeControls and EngineInitialized, which builds the colour-management control groups
 * that later visibility updates rely on. ValidatePrintSetup runs an ordered chain of printer,
 * link, status and colour-profile checks before a job is accepted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine.StatusInterface;
using Galretia.SetupPanel.Dialogs;
using Galretia.SetupPanel.Dialogs.ColorManagement;
using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Galretia.SetupPanel
{
    public partial class OutputPrinterControl : UserControl
    {
        /// <summary>
        /// Created with the control and owned by it, so Dispose disposes it as well.
        /// </summary>
        internal OutputPrinterViewModel ViewModel { get; } = new OutputPrinterViewModel();

        /// <summary>
        /// Pairs each colour-management row control with the ColorManagementType it belongs to. The
        /// list stays null until InitializeColorManagementGroups runs, and
        /// ColorManagementMenuItemSelectedEvent loops over it.
        /// </summary>
        private List<Tuple<Control, ColorManagementType>> colorManagementControlGroups;

        /// <summary>
        /// Wires the view model first and then the control events, so the handlers are in place
        /// before the view model is first used through this control.
        /// </summary>
        public OutputPrinterControl()
        {
            InitializeComponent();

            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            // Timer and timeout events are posted with BeginInvoke, so their handlers run on the
            // control's UI thread whatever thread raises them. This needs the control's window
            // handle to exist when the event fires.
            ViewModel.PrinterStatusTimerTickOccured += (_, __) => { BeginInvoke(new Action(ViewModel_PrinterStatusTimerTickOccurred)); };
            ViewModel.BidirTimeoutOccured += (_, __) => { BeginInvoke(new Action(ViewModel_BiDirTimeoutOccurred)); };
            // These three styles make painting double-buffered and repaint the whole control on
            // resize, which limits flicker while panels expand, collapse and reflow.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // With AutoSize on, the control grows and shrinks with flowPanel1 as header panels are
            // shown or hidden.
            AutoSize = true;

            AddEventHandlers();
        }

        protected override void Dispose(bool disposing)
        {
            // Runs whether or not disposing is true, and only detaches the subscriptions made in
            // AddEventHandlers.
            RemoveEventHandlers();

            if (disposing)
            {
                ViewModel.Dispose();
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Status polling is skipped while the control is hidden, so a hidden panel does no status
        /// work on each tick.
        /// </summary>
        private void ViewModel_PrinterStatusTimerTickOccurred()
        {
            if (!Visible)
            {
                return;
            }

            ViewModel.UpdatePrinterStatus();
        }

        /// <summary>
        /// The timeout warning is dropped while the control is hidden. Otherwise it opens over the
        /// first open form and names the current printer value in the text.
        /// </summary>
        private void ViewModel_BiDirTimeoutOccurred()
        {
            if (!Visible)
            {
                return;
            }

            MessageBox.ShowDialog(Application.OpenForms[0],
                string.Format(Properties.Resources.OutputPrinterControl_BidirTimeoutText, ViewModel.PrinterMenu.Value),
                Properties.Resources.OutputPrinterControl_BidirTimeoutTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Passes straight through to the view model. The ICC and CLC dialogs read this flag to
        /// choose file mode or physical-printer mode.
        /// </summary>
        public bool FileMode
        {
            get
            {
                return ViewModel.FileMode;
            }
            set
            {
                ViewModel.FileMode = value;
            }
        }

        /// <summary>
        /// Maps each view-model property name onto the controls that show it. Any name without a
        /// case is ignored.
        /// </summary>
        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler detaches itself while it runs. Writes made here, such as
            // ColorManager.Value in ColorManagementMenuItemSelectedEvent, can raise further
            // notifications, and this stops them re-entering the switch. Those nested
            // notifications are not seen by this handler.
            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;

            switch (e.PropertyName)
            {
                case "PrinterMenu.Visible":
                case "PrinterMenu.Enabled":
                    // Deferred with BeginInvoke, so UpdatePanelEnabling runs after this handler
                    // has returned and re-attached. Both the Visible and Enabled cases apply
                    // PrinterMenu.IsVisible.
                    BeginInvoke(new Action(UpdatePanelEnabling));
                    break;
                case "PrinterMenu.Entries":
                        // When no printer is selected, the box shows the NoPrinter resource text
                        // and SelectedString is left alone. Otherwise the selected URI is also
                        // pushed into SelectedString.
                        PrinterDropDownMenu.DropDownEnable = ViewModel.PrinterMenu.IsEnabled;
                        string uriString = ViewModel.PrinterMenu.Selected;
                        if (string.IsNullOrEmpty(uriString))
                        {
                            uriString = Properties.Resources.NoPrinter;
                        }
                        else
                        {
                            PrinterDropDownMenu.SelectedString = uriString;
                        }

                        PrinterDropDownMenu.Text = uriString;
                        break;
                case "PrinterMenu.Selected":
                    // The order matters here. The list selection is refreshed first, then the
                    // shown text, then the colour-management rows, and the media-name row only
                    // once ColorManager.Entries is loaded, because it reads ColorManager.Value.
                    UpdatePrinterList();
                    PrinterDropDownMenu.Text = ViewModel.PrinterMenu.Selected;
                    UpdateVisibility();
                    if (ViewModel.ColorManager.Entries != null)
                    {
                        UpdateMediaNameVisibility(ViewModel.ColorManager.Value);
                    }
                    break;
                case "InfoHeader.Visible":
                    PrinterInfoHeaderPanel.Visible = ViewModel.InfoHeader.IsVisible;
                    break;
                case "InfoHeader.Enabled":
                    // InfoHeader.IsEnabled is used as a "collapsed" flag: true collapses the panel
                    // and false expands it. The panel's Collapsed and Expanding handlers write the
                    // same flag back, so the panel and the flag stay in step.
                    if (ViewModel.InfoHeader.IsEnabled)
                    {
                        PrinterInfoHeaderPanel.Collapse();
                    }
                    else
                    {
                        PrinterInfoHeaderPanel.Expand();
                    }

                    break;
                case "InfoHeader":
                    // The one-line summary is shown only while the info panel is collapsed or
                    // collapsing. It is shortened to fit the box width minus its left margin, so a
                    // long header is compressed rather than cut off.
                    PrinterInfoPanelTextBox.Visible = ViewModel.InfoHeader.IsVisible && (PrinterInfoHeaderPanel.IsCollapsed || PrinterInfoHeaderPanel.IsCollapsing);
                    PrinterInfoPanelTextBox.Text = ControlHelper.GetCompressedString(ViewModel.InfoHeader.Value, PrinterInfoPanelTextBox.Font, PrinterInfoPanelTextBox.Width - PrinterInfoPanelTextBox.Margin.Left);
                    break;
                case "InfoStatus":
                    PrinterStatusTextBox.Text = ViewModel.InfoStatus.Value;
                    break;
                case "InfoMedia":
                    UpdateMedia();
                    break;
                case "InfoInkLevel":
                    InkLevelTextBox.Text = ViewModel.InfoInkLevel.Value;
                    break;
                case "NoOfCopies.Visible":
                    CopiesHeaderPanel.Visible = ViewModel.NoOfCopies.IsVisible;
                    break;
                case "NoOfCopies.Entries":
                    // A change to the copies entries only refreshes the enabled state. The entries
                    // themselves are loaded on the next drop-down.
                    CopiesDropDownMenu.Enabled = ViewModel.NoOfCopies.IsEnabled;
                    break;
                case "NoOfCopies.Selected":
                case "NoOfCopies":
                    CopiesDropDownMenu.SelectedString = ViewModel.NoOfCopies.Selected;
                    CopiesDropDownMenu.Text = ViewModel.NoOfCopies.Selected;
                    break;
                case "Quality.Visible":
                    QualityHeaderPanel.Visible = ViewModel.QualityMenu.IsVisible;
                    break;
                case "Quality.Entries":
                    QualityDropDownMenu.Enabled = ViewModel.QualityMenu.IsEnabled;
                    break;
                case "Quality.Selected":
                    QualityDropDownMenu.SelectedString = ViewModel.QualityMenu.Selected;
                    QualityDropDownMenu.Text = ViewModel.QualityMenu.Selected;
                    break;
                case "MediaSource.Visible":
                    // Both the menu and its header panel follow the flag, so a hidden source
                    // leaves no empty panel behind.
                    MediaSourceDropDownMenu.Visible = ViewModel.MediaSource.IsVisible;
                    MediaSourceHeaderPanel.Visible = ViewModel.MediaSource.IsVisible;
                    break;
                case "MediaSource.Enabled":
                    MediaSourceDropDownMenu.Enabled = ViewModel.MediaSource.IsEnabled;
                    break;
                case "MediaSource.Selected":
                    MediaSourceDropDownMenu.Text = ViewModel.MediaSource.Selected;
                    break;
                case "BidirMediaSource.Visible":
                    BidirMediaSourceDropDownMenu.Visible = ViewModel.BidirMediaSource.IsVisible;
                    BidirMediaSourceHeaderPanel.Visible = ViewModel.BidirMediaSource.IsVisible;
                    break;
                case "BidirMediaSource.Enabled":
                    BidirMediaSourceDropDownMenu.Enabled = ViewModel.BidirMediaSource.IsEnabled;
                    break;
                case "BidirMediaSource.Selected":
                    BidirMediaSourceDropDownMenu.Text = ViewModel.BidirMediaSource.Selected;
                    break;
                case "ColorManager.Visible":
                    ColorManagementCollapsableMultiFlowPanel.Visible = ViewModel.ColorManager.IsVisible;
                    break;
                case "ColorManager.Enabled":
                    colorManagementMenu.Enabled = ViewModel.ColorManager.IsEnabled;
                    break;
                case "ColorManager.Entries":
                    // This needs at least one entry. The first entry's display text becomes the
                    // menu text, and ColorManagementMenuItemSelectedEvent then maps that text back
                    // to its type and shows the matching rows.
                    colorManagementMenu.Text = ViewModel.ColorManager.Entries[0].Item2;
                    ColorManagementMenuItemSelectedEvent();
                    break;
                case "ColorManager.Selected":
                    var mediaType = ViewModel.ColorManager.Value;
                    // The selected type must appear in ColorManagementTuples, because Find returns
                    // null for an unknown type and Item2 is read straight from the result.
                    colorManagementMenu.Text = ViewModel.ColorManagementTuples.Find(x => x.Item1 == mediaType).Item2;
                    ColorManagementMenuItemSelectedEvent();
                    break;
                case "PrintMediaName.Visible":
                    mediaNameMenu.Visible = ViewModel.PrintMediaName.IsVisible;
                    mediaNameLabel.Visible = ViewModel.PrintMediaName.IsVisible;
                    break;
                case "PrintMediaName.Enabled":
                    mediaNameMenu.Enabled = ViewModel.PrintMediaName.IsEnabled;
                    break;
                case "PrintMediaName.Selected":
                    mediaNameMenu.Text = ViewModel.PrintMediaName.Value;
                    // Re-running the colour-management update makes the media-name row visibility
                    // reflect the newly selected name.
                    ColorManagementMenuItemSelectedEvent();
                    break;
                case "CLCColorProfile.Enabled":
                    clcProfileMenu.Enabled = ViewModel.CLCColorProfile.IsEnabled;
                    break;
                case "CLCColorProfile.Entries":
                    clcProfileMenu.Text = ViewModel.CLCColorProfile.Value;
                    break;
                case "CLCColorProfile.Selected":
                    clcProfileMenu.Text = ViewModel.CLCColorProfile.Value;
                    break;

                case "ICCColorInputFile.Enabled":
                    iccInputProfileMenu.Enabled = ViewModel.ICCColorInputFile.IsEnabled;
                    break;

                case "ICCColorInputFile.Selected":
                    iccInputProfileMenu.Text = ViewModel.ICCColorInputFile.Value;
                    // Text and enabled state are refreshed together, because the view model may
                    // change both when a new file is selected.
                    iccInputProfileMenu.Enabled = ViewModel.ICCColorInputFile.IsEnabled;
                    break;
                case "ICCColorOutputFile.Enabled":
                    iccOutputProfileMenu.Enabled = ViewModel.ICCColorOutputFile.IsEnabled;
                    break;
                case "ICCColorOutputFile.Selected":
                    iccOutputProfileMenu.Text = ViewModel.ICCColorOutputFile.Value;
                    iccOutputProfileMenu.Enabled = ViewModel.ICCColorOutputFile.IsEnabled;
                    break;
                case "ICCColorRenderIntent.Enabled":
                    iccColorRenderIntentMenu.Enabled = ViewModel.ICCColorRenderIntent.IsEnabled;
                    break;
                case "ICCColorRenderIntent.Selected":
                    var intent = ViewModel.ICCColorRenderIntent.Value;
                    // The intent value is turned into its display text through
                    // IccRenderIntentTuples, so the value must be present in that list.
                    iccColorRenderIntentMenu.Text = ViewModel.IccRenderIntentTuples.Find(x => x.Item1 == intent).Item2;
                    break;
                case "CompensateForMargin.Visible":
                    CompensateForMarginsFlowHeaderPanel.Visible = ViewModel.CompensateForMargin.IsVisible;
                    break;
                case "CompensateForMargin.Enabled":
                    // The whole header panel is enabled or disabled here, not just the drop-down
                    // inside it.
                    CompensateForMarginsFlowHeaderPanel.Enabled = ViewModel.CompensateForMargin.IsEnabled;
                    break;
                case "CompensateForMargin.Selected":
                    CompensateForMarginsDropDownMenu.SelectedString = ViewModel.CompensateForMargin.Selected;
                    CompensateForMarginsDropDownMenu.Text = ViewModel.CompensateForMargin.Selected;
                    break;
                case "MediaDestination.Visible":
                    MediaDestinationPanel.Visible = ViewModel.MediaDestination.IsVisible;
                    break;
                case "MediaDestination.Enabled":
                    MediaDestinationDropDownMenu.Enabled = ViewModel.MediaDestination.IsEnabled;
                    break;
                case "MediaDestination.Selected":
                    MediaDestinationDropDownMenu.SelectedString = ViewModel.MediaDestination.Selected;
                    MediaDestinationDropDownMenu.Text = ViewModel.MediaDestination.Selected;
                    break;
                case "FoldingStyle.Visible":
                    FoldingStylePanel.Visible = ViewModel.FoldingStyle.IsVisible;
                    FoldingStyleDropDownMenu.Visible = ViewModel.FoldingStyle.IsVisible;
                    break;
                case "FoldingStyle.Enabled":
                    FoldingStyleDropDownMenu.Enabled = ViewModel.FoldingStyle.IsEnabled;
                    break;
                case "FoldingStyle.Selected":
                    FoldingStyleDropDownMenu.SelectedString = ViewModel.FoldingStyle.Selected;
                    FoldingStyleDropDownMenu.Text = ViewModel.FoldingStyle.Selected;
                    break;
                case "Nesting.Visible":
                    NestingHeaderPanel.Visible = ViewModel.Nesting.IsVisible;
                    NestingDropDownMenu.Visible = ViewModel.Nesting.IsVisible;
                    break;
                case "Nesting.Entries":
                    NestingDropDownMenu.Enabled = ViewModel.Nesting.IsEnabled;
                    break;
                case "Nesting.Selected":
                    NestingDropDownMenu.SelectedString = ViewModel.Nesting.Selected;
                    NestingDropDownMenu.Text = ViewModel.Nesting.Selected;
                    break;
                case "ReverseOrder.Visible":
                    ReverseOrderHeaderPanel.Visible = ViewModel.ReverseOrder.IsVisible;
                    ReverseOrderDropDownMenu.Visible = ViewModel.ReverseOrder.IsVisible;
                    break;
                case "ReverseOrder.Entries":
                    ReverseOrderDropDownMenu.Enabled = ViewModel.ReverseOrder.IsEnabled;
                    break;
                case "ReverseOrder.Selected":
                    ReverseOrderDropDownMenu.SelectedString = ViewModel.ReverseOrder.Selected;
                    ReverseOrderDropDownMenu.Text = ViewModel.ReverseOrder.Selected;
                    break;
            }

            // Re-attaching here closes the window opened at the top of the method. The cursor is
            // then reset, ending any wait cursor that OnMenuItemSelected started.
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Turns the '|' separated media string into one line per non-empty segment and sizes the
        /// box to fit. For "A|B" the text is "A", a newline, then "B", and the height is (21 + 4) *
        /// 2 + 4 = 54.
        /// </summary>
        internal void UpdateMedia()
        {
            string result = "";
            string original = ViewModel.InfoMedia.Value;
            // The height below counts every segment, including empty ones. So "A|B|" shows "A" and
            // "B" (each followed by a newline) but still gets (25 * 3) + 4 = 79 pixels.
            string[] lines = original.Split('|');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (!string.IsNullOrEmpty(line))
                {
                    result += line;

                    // A newline follows every kept segment except the last one in the split, so a
                    // trailing empty segment leaves a trailing newline behind.
                    if (i != lines.Length - 1)
                    {
                        result += Environment.NewLine;
                    }
                }
            }

            // Returning when the text is unchanged avoids clearing the box and setting its height
            // again on every "InfoMedia" notification.
            if (MediaTextBox.Text == result)
            {
                return;
            }

            MediaTextBox.Clear();
            MediaTextBox.Text = result;

            int fontYPadding = 21;
            int textBoxPadding = 4;
            // Each line gets 21 pixels of font height plus 4 of padding, and one more padding unit
            // is added for the box border area.
            MediaTextBox.Height = ((fontYPadding + textBoxPadding) * lines.Length) + textBoxPadding;
        }

        /// <summary>
        /// Must run before ColorManagementMenuItemSelectedEvent loops over the groups.
        /// EngineInitialized calls it right after the engine is set up. The section labels
        /// noneLabel, clcLabel and iccLabel are not in any group, so type switches never hide them.
        /// </summary>
        internal void InitializeColorManagementGroups()
        {
            // A control shows only while its paired type is the active one. For example, choosing
            // ICC shows the five ICC entries and hides the media-name and CLC rows.
            colorManagementControlGroups = new
                List<Tuple<Control, ColorManagementType>>(new[]
                {
                    new Tuple<Control, ColorManagementType>(mediaNameLabel, ColorManagementType.OFF),
                    new Tuple<Control, ColorManagementType>(mediaNameMenu, ColorManagementType.OFF),
                    new Tuple<Control, ColorManagementType>(clcMediaProfileLabel, ColorManagementType.CLC),
                    new Tuple<Control, ColorManagementType>(clcProfileMenu, ColorManagementType.CLC),
                    new Tuple<Control, ColorManagementType>(clcProfileButton, ColorManagementType.CLC),
                    new Tuple<Control, ColorManagementType>(iccInputProfileLabel, ColorManagementType.ICC),
                    new Tuple<Control, ColorManagementType>(iccInputProfileMenu, ColorManagementType.ICC),
                    new Tuple<Control, ColorManagementType>(iccOutputProfileLabel, ColorManagementType.ICC),
                    new Tuple<Control, ColorManagementType>(iccOutputProfileMenu, ColorManagementType.ICC),
                    new Tuple<Control, ColorManagementType>(iccOutputProfileButton, ColorManagementType.ICC),
                    new Tuple<Control, ColorManagementType>(iccColorRenderIntentLabel, ColorManagementType.ICC),
                    new Tuple<Control, ColorManagementType>(iccColorRenderIntentMenu, ColorManagementType.ICC),
                });
        }

        /// <summary>
        /// Covers the controls that work from construction on. The colour-management menus are
        /// wired in InitializeControls, and margins, destination, folding, nesting and
        /// reverse-order are wired in EngineInitialized.
        /// </summary>
        private void AddEventHandlers()
        {
            PrinterDropDownMenu.MenuItemSelected += OnMenuItemSelected;
            PrinterDropDownMenu.DroppingDown += OnMenuDropDown;
            PrintQueueButton.Click += OnButtonClick;
            // Clicking the info summary box is routed through OnButtonClick, where it toggles the
            // info panel open or closed.
            PrinterInfoPanelTextBox.Click += OnButtonClick;
            PrinterInfoHeaderPanel.Expanding += PrinterInfoHeaderPanel_Expanding;
            PrinterInfoHeaderPanel.Collapsed += PrinterInfoHeaderPanel_Collapsed;
            PrinterInfoPanelTextBox.SizeChanged += PrinterInfoPanelTextBox_SizeChanged;
            ColorManagementCollapsableMultiFlowPanel.Expanding += ColorManagementCollapsibleMultiFlowPanelOnExpanding;
            clcProfileButton.Click += OnButtonClick;
            iccOutputProfileButton.Click += OnButtonClick;
            CopiesDropDownMenu.MenuItemSelected += OnMenuItemSelected;
            CopiesDropDownMenu.DroppingDown += OnMenuDropDown;
            QualityDropDownMenu.MenuItemSelected += OnMenuItemSelected;
            QualityDropDownMenu.DroppingDown += OnMenuDropDown;
            MediaSourceDropDownMenu.MenuItemSelected += OnMenuItemSelected;
            MediaSourceDropDownMenu.DroppingDown += OnMenuDropDown;
            BidirMediaSourceDropDownMenu.MenuItemSelected += OnMenuItemSelected;
            BidirMediaSourceDropDownMenu.DroppingDown += OnMenuDropDown;
        }

        /// <summary>
        /// Detaches exactly the subscriptions made in AddEventHandlers. The subscriptions made in
        /// InitializeControls and EngineInitialized are not part of this list.
        /// </summary>
        private void RemoveEventHandlers()
        {
            PrinterDropDownMenu.MenuItemSelected -= OnMenuItemSelected;
            PrinterDropDownMenu.DroppingDown -= OnMenuDropDown;
            PrintQueueButton.Click -= OnButtonClick;
            PrinterInfoPanelTextBox.Click -= OnButtonClick;
            PrinterInfoHeaderPanel.Expanding -= PrinterInfoHeaderPanel_Expanding;
            PrinterInfoHeaderPanel.Collapsed -= PrinterInfoHeaderPanel_Collapsed;
            PrinterInfoPanelTextBox.SizeChanged -= PrinterInfoPanelTextBox_SizeChanged;
            ColorManagementCollapsableMultiFlowPanel.Expanding -= ColorManagementCollapsibleMultiFlowPanelOnExpanding;
            clcProfileButton.Click -= OnButtonClick;
            iccOutputProfileButton.Click -= OnButtonClick;
            CopiesDropDownMenu.MenuItemSelected -= OnMenuItemSelected;
            CopiesDropDownMenu.DroppingDown -= OnMenuDropDown;
            QualityDropDownMenu.MenuItemSelected -= OnMenuItemSelected;
            QualityDropDownMenu.DroppingDown -= OnMenuDropDown;
            MediaSourceDropDownMenu.MenuItemSelected -= OnMenuItemSelected;
            MediaSourceDropDownMenu.DroppingDown -= OnMenuDropDown;
            BidirMediaSourceDropDownMenu.MenuItemSelected -= OnMenuItemSelected;
            BidirMediaSourceDropDownMenu.DroppingDown -= OnMenuDropDown;
        }

        /// <summary>
        /// Reloads a menu's entries from its view-model item just before the list opens, so the
        /// list reflects the current printer. Each sender matches at most one branch.
        /// </summary>
        private void OnMenuDropDown(object sender, EventArgs e)
        {
            if (sender == PrinterDropDownMenu)
            {
                // Only the printer menu passes the extra true argument to FillMenuEntries.
                Helpers.FillMenuEntries(PrinterDropDownMenu, ViewModel.PrinterMenu, true);
            }

            if (sender == CopiesDropDownMenu)
            {
                Helpers.FillMenuEntries(CopiesDropDownMenu, ViewModel.NoOfCopies);
            }

            if (sender == QualityDropDownMenu)
            {
                Helpers.FillMenuEntries(QualityDropDownMenu, ViewModel.QualityMenu);
            }

            if (sender == MediaSourceDropDownMenu)
            {
                Helpers.FillMenuEntries(MediaSourceDropDownMenu, ViewModel.MediaSource);
            }
            if (sender == BidirMediaSourceDropDownMenu)
            {
                Helpers.FillMenuEntries(BidirMediaSourceDropDownMenu, ViewModel.BidirMediaSource);
            }

            if (sender == colorManagementMenu)
            {
                Helpers.FillMenuEntries(colorManagementMenu, ViewModel.ColorManager);
            }

            if (sender == mediaNameMenu)
            {
                Helpers.FillMenuEntries(mediaNameMenu, ViewModel.PrintMediaName);
            }

            if (sender == clcProfileMenu)
            {
                Helpers.FillMenuEntries(clcProfileMenu, ViewModel.CLCColorProfile);
            }

            if (sender == iccInputProfileMenu)
            {
                Helpers.FillMenuEntries(iccInputProfileMenu, ViewModel.ICCColorInputFile);
            }
            if (sender == iccOutputProfileMenu)
            {
                Helpers.FillMenuEntries(iccOutputProfileMenu, ViewModel.ICCColorOutputFile);
            }
            if (sender == iccColorRenderIntentMenu)
            {
                Helpers.FillMenuEntries(iccColorRenderIntentMenu, ViewModel.ICCColorRenderIntent);
            }
            if (sender == MediaDestinationDropDownMenu)
            {
                Helpers.FillMenuEntries(MediaDestinationDropDownMenu, ViewModel.MediaDestination);
            }
            if (sender == FoldingStyleDropDownMenu)
            {
                Helpers.FillMenuEntries(FoldingStyleDropDownMenu, ViewModel.FoldingStyle);
            }
            if (sender == NestingDropDownMenu)
            {
                Helpers.FillMenuEntries(NestingDropDownMenu, ViewModel.Nesting);
            }
            if (sender == ReverseOrderDropDownMenu)
            {
                Helpers.FillMenuEntries(ReverseOrderDropDownMenu, ViewModel.ReverseOrder);
            }
        }

        /// <summary>
        /// Hooks up the colour-management drop-downs and copies the current enabled state of the
        /// profile and intent menus. Until this runs, those menus neither refill nor report a
        /// selection.
        /// </summary>
        public void InitializeControls()
        {
            colorManagementMenu.DroppingDown += OnMenuDropDown;
            colorManagementMenu.MenuItemSelected += OnMenuItemSelected;
            mediaNameMenu.DroppingDown += OnMenuDropDown;
            mediaNameMenu.MenuItemSelected += OnMenuItemSelected;
            clcProfileMenu.DroppingDown += OnMenuDropDown;
            clcProfileMenu.MenuItemSelected += OnMenuItemSelected;
            iccInputProfileMenu.DroppingDown += OnMenuDropDown;
            iccInputProfileMenu.MenuItemSelected += OnMenuItemSelected;
            iccOutputProfileMenu.DroppingDown += OnMenuDropDown;
            iccOutputProfileMenu.MenuItemSelected += OnMenuItemSelected;
            iccColorRenderIntentMenu.DroppingDown += OnMenuDropDown;
            iccColorRenderIntentMenu.MenuItemSelected += OnMenuItemSelected;
            clcProfileMenu.Enabled = ViewModel.CLCColorProfile.IsEnabled;
            iccInputProfileMenu.Enabled = ViewModel.ICCColorInputFile.IsEnabled;
            iccOutputProfileMenu.Enabled = ViewModel.ICCColorOutputFile.IsEnabled;
            iccColorRenderIntentMenu.Enabled = ViewModel.ICCColorRenderIntent.IsEnabled;
        }

        /// <summary>
        /// Handles several click sources in one place. Several independent if checks pick the
        /// action from the sender.
        /// </summary>
        private void OnButtonClick(object sender, EventArgs e)
        {
            if (sender == PrinterInfoPanelTextBox)
            {
                // The info summary box acts as a toggle for its own header panel.
                PrinterInfoHeaderPanel.PanelStateSwap();
            }

            // The first open form is used as the owner of any message box shown from here.
            Form mainForm = Application.OpenForms[0];
            if (sender == clcProfileButton)
            {
                // When the printer supports bidirectional communication but the link is down, an
                // error is shown instead of the CLC dialog. Printers without bidirectional support
                // go straight to the dialog.
                if (ViewModel.PrinterSpecs.IsBiDirectionalCommunicationSupported &&
                    !ViewModel.PrinterSpecs.IsBiDirectionalCommunicationUp)
                {
                    MessageBox.ShowDialog(mainForm, Properties.Resources.OutputPrinterControl_BidirDownText,
                        Properties.Resources.OutputPrinterControl_BidirDownTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                else
                {
                    ShowCLCProfileDialog();
                }
            }

            if (sender == iccOutputProfileButton)
            {
                // The same link check guards the ICC output dialog.
                if (ViewModel.PrinterSpecs.IsBiDirectionalCommunicationSupported &&
                    !ViewModel.PrinterSpecs.IsBiDirectionalCommunicationUp)
                {
                    MessageBox.ShowDialog(mainForm, Properties.Resources.OutputPrinterControl_BidirDownText,
                        Properties.Resources.OutputPrinterControl_BidirDownTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                else
                {
                    ShowOutputICCDialog();
                }
            }

            if (sender == PrintQueueButton)
            {
                ShowPrintQueueDialog();
            }
        }

        /// <summary>
        /// The dialog runs in file mode or physical-printer mode depending on FileMode and starts
        /// on the current output file. Only an OK result is passed to the view model, through
        /// UpdateICCColorOutputFile.
        /// </summary>
        private void ShowOutputICCDialog()
        {
            using (var colorDlg = new ColorManagementDialogOutputIcc(ViewModel.FileMode ? ColorManagementDialog.Mode.FILE : ColorManagementDialog.Mode.PHYSICAL_PRINTER))
            {
                colorDlg.Owner = ParentForm;
                colorDlg.StartPosition = FormStartPosition.CenterParent;
                colorDlg.InitialSelection = ViewModel.ICCColorOutputFile.Value;
                colorDlg.ScaleFont();
                if (DialogResult.OK == colorDlg.ShowDialog())
                {
                    ViewModel.UpdateICCColorOutputFile(colorDlg.Selection);
                }
            }
        }

        private void ShowCLCProfileDialog()
        {
            // The dialog starts from the current CLC profile value. On OK, the choice is written
            // straight to CLCColorProfile.Value.
            using (var colorDlg = new ColorManagementDialogCLC(ViewModel.FileMode ? ColorManagementDialog.Mode.FILE : ColorManagementDialog.Mode.PHYSICAL_PRINTER))
            {
                colorDlg.Owner = ParentForm;
                colorDlg.StartPosition = FormStartPosition.CenterParent;
                colorDlg.InitialSelection = ViewModel.CLCColorProfile.Value;
                colorDlg.ScaleFont();
                if (DialogResult.OK == colorDlg.ShowDialog())
                {
                    ViewModel.CLCColorProfile.Value = colorDlg.Selection;
                }
            }
        }

        private void ShowPrintQueueDialog()
        {
            // The queue dialog is modal and has no owner set, and its result is not used.
            using (var dialog = new PrintQueueDialog(ViewModel.FileMode))
            {
                dialog.ScaleFont();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// The wait cursor covers the view-model update. The finally block restores it even if a
        /// setter throws, and the PropertyChanged handler resets it as well.
        /// </summary>
        private void OnMenuItemSelected(object sender, int index)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (sender == PrinterDropDownMenu)
                {
                    // A printer change goes through UpdatePrinter so that every panel's visibility
                    // is recomputed for the new printer.
                    UpdatePrinter();
                }

                if (sender == CopiesDropDownMenu)
                {
                    ViewModel.NoOfCopies.Selected = CopiesDropDownMenu.SelectedString;
                }

                // Quality selections are applied only while the menu is enabled.
                if (sender == QualityDropDownMenu && QualityDropDownMenu.Enabled)
                {
                    ViewModel.QualityMenu.Selected = QualityDropDownMenu.SelectedString;
                }

                if (sender == MediaSourceDropDownMenu)
                {
                    ViewModel.MediaSource.Selected = MediaSourceDropDownMenu.SelectedString;
                }

                if (sender == BidirMediaSourceDropDownMenu)
                {
                    ViewModel.BidirMediaSource.Selected = BidirMediaSourceDropDownMenu.SelectedString;
                }

                if (sender == colorManagementMenu)
                {
                    ViewModel.ColorManager.Selected = colorManagementMenu.SelectedString;
                }

                if (sender == mediaNameMenu)
                {
                    ViewModel.PrintMediaName.Selected = mediaNameMenu.SelectedString;
                }

                if (sender == clcProfileMenu)
                {
                    ViewModel.CLCColorProfile.Selected = clcProfileMenu.SelectedString;
                }

                if (sender == iccInputProfileMenu)
                {
                    ViewModel.ICCColorInputFile.Selected = iccInputProfileMenu.SelectedString;
                }

                if (sender == iccOutputProfileMenu)
                {
                    ViewModel.ICCColorOutputFile.Selected = iccOutputProfileMenu.SelectedString;
                }

                if (sender == iccColorRenderIntentMenu)
                {
                    ViewModel.ICCColorRenderIntent.Selected = iccColorRenderIntentMenu.SelectedString;
                }
                if (sender == CompensateForMarginsDropDownMenu)
                {
                    ViewModel.CompensateForMargin.Selected = CompensateForMarginsDropDownMenu.SelectedString;
                }
                if (sender == MediaDestinationDropDownMenu)
                {
                    ViewModel.MediaDestination.Selected = MediaDestinationDropDownMenu.SelectedString;
                }
                if (sender == FoldingStyleDropDownMenu)
                {
                    // Folding style is written to PrinterParams.FoldingStyle.ValueLocalized, not
                    // through a Selected property like the other menus.
                    ViewModel.PrinterParams.FoldingStyle.ValueLocalized = FoldingStyleDropDownMenu.SelectedString;
                }
                if (sender == NestingDropDownMenu)
                {
                    ViewModel.Nesting.Selected = NestingDropDownMenu.SelectedString;
                }
                if (sender == ReverseOrderDropDownMenu)
                {
                    ViewModel.ReverseOrder.Selected = ReverseOrderDropDownMenu.SelectedString;
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Pushes the new printer choice first. The view model then reports which options the
        /// printer supports, and each header panel's visibility is set to match.
        /// </summary>
        private void UpdatePrinter()
        {
            ViewModel.PrinterMenu.Selected = PrinterDropDownMenu.SelectedString;
            PrinterInfoHeaderPanel.Visible = ViewModel.InfoHeader.IsVisible;
            CopiesHeaderPanel.Visible = ViewModel.NoOfCopies.IsVisible;
            QualityHeaderPanel.Visible = ViewModel.QualityMenu.IsVisible;
            MediaSourceHeaderPanel.Visible = ViewModel.MediaSource.IsVisible;
            BidirMediaSourceHeaderPanel.Visible = ViewModel.BidirMediaSource.IsVisible;
            ColorManagementCollapsableMultiFlowPanel.Visible = ViewModel.ColorManager.IsVisible;
            CompensateForMarginsFlowHeaderPanel.Visible = ViewModel.CompensateForMargin.IsVisible;
            MediaDestinationPanel.Visible = ViewModel.MediaDestination.IsVisible;
            FoldingStylePanel.Visible = ViewModel.FoldingStyle.IsVisible;
            NestingHeaderPanel.Visible = ViewModel.Nesting.IsVisible;
            ReverseOrderHeaderPanel.Visible = ViewModel.ReverseOrder.IsVisible;
        }

        /// <summary>
        /// Maps the menu text back to its ColorManagementType through the display-name tuples. It
        /// shows only the controls grouped under that type, stores the type in the view model, and
        /// then applies the media-name rule.
        /// </summary>
        private void ColorManagementMenuItemSelectedEvent()
        {
            var colorManagementTuple = ViewModel.ColorManagementTuples.Find(x => x.Item2 == colorManagementMenu.Text);
            // Text that matches no known display name, such as an empty menu, leaves all
            // visibility and the stored type unchanged.
            if (colorManagementTuple == null)
            {
                return;
            }

            var mediaType = colorManagementTuple.Item1;
            foreach (var controlGroup in colorManagementControlGroups)
            {
                controlGroup.Item1.Visible = controlGroup.Item2 == mediaType;
            }

            // This write can raise a view-model notification. When it is reached from
            // ViewModelOnPropertyChanged, that handler is detached, so the notification does not
            // loop back.
            ViewModel.ColorManager.Value = mediaType;
            // This runs after the group loop so it can override it. With type OFF but
            // PrintMediaName hidden, the loop shows the media-name row and this call hides it
            // again.
            UpdateMediaNameVisibility(colorManagementTuple.Item1);
        }

        /// <summary>
        /// The media-name row appears only when colour management is OFF and the view model marks
        /// the name as visible. Both the label and the menu follow the same test.
        /// </summary>
        private void UpdateMediaNameVisibility(ColorManagementType mediaType)
        {
            mediaNameLabel.Visible = mediaType == ColorManagementType.OFF && ViewModel.PrintMediaName.IsVisible;
            mediaNameMenu.Visible = mediaType == ColorManagementType.OFF && ViewModel.PrintMediaName.IsVisible;
        }

        /// <summary>
        /// Completes setup once the engine exists. The view model is initialised first, because the
        /// groups, menus and texts below all read from it. The control is enabled only after its
        /// menus and texts are seeded.
        /// </summary>
        public void EngineInitialized(GalretiaFileOperations fileOps, GalretiaScanOperations scanOps, GalretiaGeneralOperations generalOps, StateMachine state)
        {
            ViewModel.InitializeEngine(fileOps, scanOps, generalOps, state);

            InitializeColorManagementGroups();
            // These three menus are filled once up front so they have entries before their first
            // drop-down. The other menus are filled only when they open.
            Helpers.FillMenuEntries(CompensateForMarginsDropDownMenu, ViewModel.CompensateForMargin);
            Helpers.FillMenuEntries(NestingDropDownMenu, ViewModel.Nesting);
            Helpers.FillMenuEntries(ReverseOrderDropDownMenu, ViewModel.ReverseOrder);
            CompensateForMarginsDropDownMenu.DroppingDown += OnMenuDropDown;
            CompensateForMarginsDropDownMenu.MenuItemSelected += OnMenuItemSelected;
            MediaDestinationDropDownMenu.DroppingDown += OnMenuDropDown;
            MediaDestinationDropDownMenu.MenuItemSelected += OnMenuItemSelected;
            FoldingStyleDropDownMenu.DroppingDown += OnMenuDropDown;
            FoldingStyleDropDownMenu.MenuItemSelected += OnMenuItemSelected;
            NestingDropDownMenu.DroppingDown += OnMenuDropDown;
            NestingDropDownMenu.MenuItemSelected += OnMenuItemSelected;
            ReverseOrderDropDownMenu.DroppingDown += OnMenuDropDown;
            ReverseOrderDropDownMenu.MenuItemSelected += OnMenuItemSelected;

            // The menu texts are seeded from the view model here because no change notification
            // may arrive for values that were already set during engine start-up.
            colorManagementMenu.Text = ViewModel.ColorManager.Selected;
            mediaNameMenu.Text = ViewModel.PrintMediaName.Value;
            clcProfileMenu.Text = ViewModel.CLCColorProfile.Value;
            iccInputProfileMenu.Text = ViewModel.ICCColorInputFile.Value;
            iccOutputProfileMenu.Text = ViewModel.ICCColorOutputFile.Value;
            iccColorRenderIntentMenu.Text = ViewModel.ICCColorRenderIntent.Selected;
            NestingDropDownMenu.Text = ViewModel.Nesting.Selected;
            ReverseOrderDropDownMenu.Text = ViewModel.ReverseOrder.Selected;
            Enabled = true;
        }

        /// <summary>
        /// After a collapse the info is refreshed, and the flag is set to the "collapsed" meaning
        /// used by the "InfoHeader.Enabled" case.
        /// </summary>
        private void PrinterInfoHeaderPanel_Collapsed(object sender, EventArgs e)
        {
            ViewModel.UpdatePrinterInfo();
            ViewModel.InfoHeader.IsEnabled = true;
        }

        /// <summary>
        /// Before expanding, the info and the colour-profile rows are refreshed so the opened panel
        /// shows current data. The flag is then set to the expanded meaning.
        /// </summary>
        private void PrinterInfoHeaderPanel_Expanding(object sender, EventArgs e)
        {
            ViewModel.UpdatePrinterInfo();
            UpdateVisibility();
            ViewModel.InfoHeader.IsEnabled = false;
        }

        private void PrinterInfoPanelTextBox_SizeChanged(object sender, EventArgs e)
        {
            // The info is refreshed first so that the text recompressed for the new width uses the
            // current header value.
            ViewModel.UpdatePrinterInfo();
            // This writes the compressed header string into the header text box, the same box
            // that the "InfoHeader" case updates.
            PrinterInfoPanelTextBox.Text = ControlHelper.GetCompressedString(ViewModel.InfoHeader.Value, PrinterInfoPanelTextBox.Font, PrinterInfoPanelTextBox.Width - PrinterInfoPanelTextBox.Margin.Left);
        }

        /// <summary>
        /// Runs its checks in a fixed order and stops at the first failure. That failure shows its
        /// message and returns false. Passing every check returns true.
        /// </summary>
        public bool ValidatePrintSetup()
        {
            bool allControlsValid = ValidateChildren();
            if (!allControlsValid)
            {
                return false;
            }

            Form mainForm = Application.OpenForms[0];
            // A printer must be selected before any link, status or colour check runs.
            if (string.IsNullOrEmpty(ViewModel.PrinterMenu.Selected))
            {
                MessageBox.ShowDialog(mainForm, Properties.Resources.NoPrinterSelected,
                    Properties.Resources.NoPrinterSelectedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            
            // The link and status checks are skipped when the printer has no bidirectional support
            // or prints to file.
            if (ViewModel.PrinterSpecs.IsBiDirectionalCommunicationSupported
                && !ViewModel.PrinterSpecs.PrintToFile)
            {
                if (!ViewModel.PrinterSpecs.IsBiDirectionalCommunicationUp)
                {
                    MessageBox.ShowDialog(mainForm, Properties.Resources.OutputPrinterControl_BidirDownText,
                        Properties.Resources.OutputPrinterControl_BidirDownTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }

                // The status is refreshed just before it is read, so the severity reflects the
                // printer's state at submit time and not the last timer tick.
                ViewModel.StatusInterface.Update();
                var severity = ViewModel.StatusInterface.MostSeverePrinterStatus.SeverityLevel;
                if (severity == StatusBase.Severity.Error ||
                    severity == StatusBase.Severity.FatalError)
                {
                    MessageBox.ShowDialog(mainForm, ViewModel.StatusInterface.MostSeverePrinterStatus.Description,
                        Properties.Resources.OutputPrinterControl_PrinterStatus, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }
            }

            var isColorPrinter = ViewModel.PrinterSpecs.IsColorPrinter;
            var mediaType = ViewModel.ColorManager.Value;
            // Profile checks apply only while the colour panel is shown and the printer is a
            // colour printer. Monochrome printers skip them.
            if (ColorManagementCollapsableMultiFlowPanel.Visible && isColorPrinter)
            {
                if (mediaType == ColorManagementType.ICC)
                {
                    // ICC needs both an input and an output profile. Choosing OK opens the profile
                    // dialog seeded with the media name, but validation still fails, so the user
                    // submits again after creating the profile.
                    if (string.IsNullOrEmpty(iccInputProfileMenu.Text) || string.IsNullOrEmpty(iccOutputProfileMenu.Text))
                    {
                        var dialogResult = MessageBox.ShowDialog(mainForm, Properties.Resources.OutputPrinterControlMsgMissingICCProfileText,
                        Properties.Resources.OutputPrinterControlMissingICCProfileTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                        if (dialogResult == DialogResult.OK)
                        {
                            CreateNewICCProfile(ViewModel.PrintMediaName.Value);
                        }

                        return false;
                    }
                }
                else if (mediaType == ColorManagementType.CLC)
                {
                    // CLC needs both the menu text and the destination's CLC profile. As with ICC,
                    // OK starts profile creation and the check still returns false.
                    if (string.IsNullOrEmpty(clcProfileMenu.Text) || string.IsNullOrEmpty(ViewModel.DestinationParams.PrintCLCProfile.Value))
                    {
                        DialogResult clcResult = MessageBox.ShowDialog(mainForm, Properties.Resources.OutputPrinterControlMsgMissingCLCProfileText,
                        Properties.Resources.OutputPrinterControlMsgMissingCLCProfileTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                        if (clcResult == DialogResult.OK)
                        {
                            CreateNewCLCProfile(ViewModel.PrintMediaName.Value);
                        }

                        return false;
                    }

                    if (!CheckClcAndMediaMatching(mainForm))
                    {
                        return false;
                    }

                    // After all the CLC checks pass, a warning status built from the
                    // missing-profile texts is handed to the status controller's LeaveStatus.
                    var warning = new IxroRo.Interfaces.StatusMessage(IxroRo.Interfaces.StatusType.Warning, Properties.Resources.OutputPrinterControlMsgMissingCLCProfileText,
                        Properties.Resources.OutputPrinterControlMsgMissingCLCProfileTitle, false);
                    IxroRo.AppMode.StatusController.LeaveStatus(warning);
                }
            }

            return true;
        }

        /// <summary>
        /// Asks the user only when every condition holds: CLC is active, the bidirectional media
        /// source is enabled, a source other than the first entry is chosen, the link is supported
        /// and up, and the profile name differs from the media name. Every other path returns true
        /// without a prompt.
        /// </summary>
        public bool CheckClcAndMediaMatching(Form mainForm)
        {
            if (ViewModel.ColorManager.Value != ColorManagementType.CLC)
            {
                return true;
            }

            if (!ViewModel.BidirMediaSource.IsEnabled)
            {
                return true;
            }

            // The first source entry counts as a match, so it needs no comparison. If Entries is
            // null, the value is compared against null.
            if (ViewModel.BidirMediaSource.Value == ViewModel.BidirMediaSource.Entries?[0])
            {
                return true;
            }

            if (!ViewModel.PrinterSpecs.IsBiDirectionalCommunicationSupported || !ViewModel.PrinterSpecs.IsBiDirectionalCommunicationUp)
            {
                return true;
            }

            var clcProfile = ViewModel.DestinationParams.PrintCLCProfile.Value;
            var mediaName = ViewModel.PrinterParams.MediaName.ValueLocalized;
            // string.Compare here is case-sensitive and culture-aware, so "Glossy" and "glossy"
            // count as a mismatch and lead to the prompt.
            if (string.Compare(clcProfile, mediaName) == 0)
            {
                return true;
            }

            // Only a Yes answer lets validation go on. No rejects the setup.
            return DialogResult.Yes == MessageBox.ShowDialog(mainForm,
                string.Format(Properties.Resources.CLCProfileNotMatchingMedia, clcProfile, mediaName),
                Properties.Resources.CLCProfileNotMatchingMediaTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// With no printer value, the menu shows the NoPrinter text and SelectedString is left as
        /// it was.
        /// </summary>
        private void UpdatePrinterList()
        {
            if (string.IsNullOrEmpty(ViewModel.PrinterMenu.Value))
            {
                PrinterDropDownMenu.Text = Properties.Resources.NoPrinter;
                return;
            }

            PrinterDropDownMenu.SelectedString = ViewModel.PrinterMenu.Selected;
        }

        /// <summary>
        /// Every header panel in flowPanel1 except the printer selector follows
        /// PrinterMenu.IsVisible, so the printer choice itself always stays usable.
        /// </summary>
        private void UpdatePanelEnabling()
        {
            var panels = flowPanel1.Controls.OfType<FlowHeaderPanel>().Where(x => x != PrinterHeaderPanel).ToList();
            foreach (FlowHeaderPanel panel in panels)
            {
                panel.Enabled = ViewModel.PrinterMenu.IsVisible;
            }
        }

        private void UpdateVisibility()
        {
            // Copies the current selections into the colour-profile menus before visibility is
            // adjusted, so rows that become visible show current values.
            mediaNameMenu.Text = ViewModel.PrintMediaName.Selected;
            mediaNameMenu.Enabled = ViewModel.PrintMediaName.IsEnabled;
            clcProfileMenu.Text = ViewModel.CLCColorProfile.Selected;
            iccInputProfileMenu.Text = ViewModel.ICCColorInputFile.Selected;
            iccOutputProfileMenu.Text = ViewModel.ICCColorOutputFile.Selected;
            // The ICC output button and the copies panel depend only on whether any printers
            // exist.
            iccOutputProfileButton.Enabled = ViewModel.PrinterMenu.Entries.Count != 0;
            iccColorRenderIntentMenu.Text = ViewModel.ICCColorRenderIntent.Selected;

            PrinterInfoHeaderPanel.Visible = ViewModel.InfoHeader.IsVisible;
            CopiesHeaderPanel.Visible = ViewModel.PrinterMenu.Entries.Count != 0;
            // These three panels follow the printer's capability flags and not the view model's
            // own visibility items.
            CompensateForMarginsFlowHeaderPanel.Visible = ViewModel.PrinterSpecs.IsMarginsSupported;
            MediaDestinationPanel.Visible = ViewModel.PrinterSpecs.IsMediaDestinationSupported;
            FoldingStylePanel.Visible = ViewModel.PrinterSpecs.IsFoldingStyleSupported;
        }

        /// <summary>
        /// Attached in the designer to the copies header's Resize event. It re-applies the copies
        /// text-box colour after each resize.
        /// </summary>
        private void FlowPanel_Resize(object sender, EventArgs e)
        {
            CopiesDropDownMenu.TextboxBackColor = GalretiaColors.OtherPanelColor;
        }

        private void ColorManagementCollapsibleMultiFlowPanelOnExpanding(object sender, EventArgs expandEventArgs)
        {
            ColorManagementMenuItemSelectedEvent();
        }

        private void OutputPrinterControl_Load(object sender, EventArgs e)
        {
            // The queue button's look is set at load time, on top of the designer values.
            PrintQueueButton.BackColor = Color.DimGray;
            PrintQueueButton.FlatAppearance.BorderColor = Color.White;
            PrintQueueButton.FlatAppearance.BorderSize = 1;
        }

        /// <summary>
        /// Picks the first ICC input file whose name occurs inside mediaName, or falls back to the
        /// first entry. With entries "Matte" and "Glossy" and media "Glossy A4", "Glossy" is
        /// chosen. An empty name or an empty list returns false and changes nothing.
        /// </summary>
        internal bool SelectICCProfile(string mediaName)
        {
            if (string.IsNullOrEmpty(mediaName))
            {
                return false;
            }

            if (ViewModel.ICCColorInputFile.Entries.Count == 0)
            {
                return false;
            }

            String result = ViewModel.ICCColorInputFile.Entries[0];
            foreach (string file in ViewModel.ICCColorInputFile.Entries)
            {
                // This is a substring test in one direction only. The file name must appear within
                // the media name, not the other way round.
                bool nameFound = mediaName.Contains(file);
                if (nameFound)
                {
                    result = file;
                    break;
                }
            }

            ViewModel.ICCColorInputFile.Selected = result;
            ViewModel.PrintMediaName.Value = result;
            // The count was checked above, so this returns true unless the entries change while
            // the selection is being set.
            return ViewModel.ICCColorInputFile.Entries.Count > 0;
        }
        /// <summary>
        /// Works like SelectICCProfile, with two differences. It returns true at once, changing
        /// nothing, when the first open form is not shown in the taskbar. And with no substring
        /// match, it keeps the media name itself rather than the first entry.
        /// </summary>
        internal bool SelectCLCProfile(string mediaName)
        {
            if (string.IsNullOrEmpty(mediaName))
            {
                return false;
            }

            if (Application.OpenForms.Count > 0 && !Application.OpenForms[0].ShowInTaskbar)
            {
                return true;
            }

            if (ViewModel.CLCColorProfile.Entries.Count == 0)
            {
                return false;
            }

            // The fallback is the media name. With entries "Matte" and "Glossy" and media
            // "Canvas", "Canvas" becomes both the CLC selection and the print media name.
            var result = mediaName;
            foreach (string file in ViewModel.CLCColorProfile.Entries)
            {
                bool nameFound = mediaName.Contains(file);
                if (nameFound)
                {
                    result = file;
                    break;
                }
            }

            ViewModel.CLCColorProfile.Selected = result;
            ViewModel.PrintMediaName.Value = result;
            return ViewModel.CLCColorProfile.Entries.Count > 0;
        }

        /// <summary>
        /// Seeds the CLC profile with the media name first, because the dialog opens with the
        /// current profile value as its initial selection.
        /// </summary>
        internal void CreateNewCLCProfile(string mediaName)
        {
            ViewModel.CLCColorProfile.Value = mediaName;
            ShowCLCProfileDialog();
        }

        /// <summary>
        /// Seeds the ICC output file with the media name so the output dialog opens with it
        /// selected.
        /// </summary>
        internal void CreateNewICCProfile(string mediaName)
        {
            ViewModel.ICCColorOutputFile.Value = mediaName;
            ShowOutputICCDialog();
        }
    }
}
