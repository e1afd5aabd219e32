/*
 * A WinForms user control that lays out a row of action buttons, each with a caption under it,
 * from the right edge leftwards, and gives the space to the left of them to an ActionStateView.
 * The view model drives the control: each property-change notification name picks which button and
 * caption pair to refresh, which captions to rewrite, or whether to run the layout again. Clicks
 * on the buttons, and mouse enter and leave on Finish, go back to view model methods.
 * InitializeGui must be called after construction to push the view model's current state into the
 * controls, because the change handler only reacts to later notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.TaskEngine.Interfaces;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.ActionPanel
{
    public partial class ActionPanel : UserControl
    {
        public ActionPanelViewModel ViewModel { get; }
        public MediaButtonHandler MediaButtonHandler { get; private set;}

        /// <summary>
        /// Write-only: the same handler goes to both this panel's view model and the
        /// ActionStateView's view model, so the two share one handler.
        /// </summary>
        public IActionPanelHandler ActionPanelHandler
        {
            set 
            {
                ViewModel.ActionPanelHandler = value;
                ActionStateView.ViewModel.ActionPanelHandler = value;
            }
        }

        public ActionPanel()
        {
            ViewModel = new ActionPanelViewModel();

            InitializeComponent();

            // Subscribed only after InitializeComponent, because the handler writes to
            // designer-created buttons and labels that are null before that call.
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;

            // The media handler is given both media buttons, which exist only once
            // InitializeComponent has run.
            MediaButtonHandler = new MediaButtonHandler(MediaForwardButton, MediaBackButton);
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each action button has three names (the whole mode, .Visible, .Enabled). All three
            // rebuild the same pair from the current mode, so any one change refreshes visibility,
            // image, text and tooltip together. The Option names end in "Mode" and the others do
            // not. A name that matches no case only leads to the Invalidate below.
            switch (e.PropertyName)
            {
                case "Start":
                case "Start.Visible":
                case "Start.Enabled":
                    UpdateControl(StartButton, startLabel, ViewModel.StartMode);
                    break;
                case "Finish":
                case "Finish.Visible":
                case "Finish.Enabled":
                    UpdateControl(FinishButton, finishLabel, ViewModel.FinishMode);
                    break;
                case "Option1Mode":
                case "Option1Mode.Visible":
                case "Option1Mode.Enabled":
                    UpdateControl(Option1Button, option1Label, ViewModel.Option1Mode);
                    break;
                case "Option2Mode":
                case "Option2Mode.Visible":
                case "Option2Mode.Enabled":
                    UpdateControl(Option2Button, option2Label, ViewModel.Option2Mode);
                    break;
                case "Cancel":
                case "Cancel.Visible":
                case "Cancel.Enabled":
                    UpdateControl(CancelButton, cancelLabel, ViewModel.CancelMode);
                    break;
                case "Size":
                    ReSize();
                    break;
                // SetMode and PreviewMode only rewrite the start caption and its tooltips; Start's
                // visibility and enabled state are left alone.
                case "SetMode":
                    UpdateStartButtonText();
                    break;
                case "PreviewMode":
                    UpdateStartButtonText();
                    break;
                // This name only toggles enabled state. The plain "MediaButton" name below toggles
                // visibility and lays out again, because a hidden back button drops out of ReSize.
                case "MediaButton.Enabled":
                    var enabledMediaSupported = ViewModel.MediaButtonSupport.Value;
                    MediaForwardButton.Enabled = enabledMediaSupported;
                    MediaBackButton.Enabled = enabledMediaSupported;
                    mediaLabel.Enabled = enabledMediaSupported;
                    break;
                case "MediaButton":
                    var mediaSupported = ViewModel.MediaButtonSupport.Value;
                    MediaBackButton.Visible = mediaSupported;
                    MediaForwardButton.Visible = mediaSupported;
                    mediaLabel.Visible = mediaSupported;
                    ReSize();
                    break;
            }
            // Repaints after every notification so OnPaintBackground works out the filled
            // rectangle from the current button visibility.
            Invalidate();
        }

        private void UpdateStartButtonText()
        {
            // The view model supplies both strings, and the same tooltip goes on the button and
            // its caption so hovering over either one shows it.
            ViewModel.UpdateStartText(out string text, out string tooltip);
            startLabel.Text = text;
            this.toolTip.SetToolTip(StartButton, tooltip);
            this.toolTip.SetToolTip(startLabel, tooltip);
        }

        private void UpdateControl(StateButton button, LabelSimple label, NotifyWithUIInfo<bool> mode)
        {
            button.Visible = mode.IsVisible;
            label.Visible = mode.IsVisible;
            // The images are replaced only when both are non-null; otherwise the button keeps its
            // previous images, while visibility, enabled state, text and tooltips are always
            // overwritten.
            if (mode.Image != null && mode.DisabledImage != null)
            {
                button.SetImage(mode.Image, mode.DisabledImage);
            }
            button.Enabled = mode.IsEnabled;
            this.toolTip.SetToolTip(button, mode.ToolTip);
            label.Text = mode.Text;
            label.Enabled = mode.IsEnabled;
            this.toolTip.SetToolTip(label, mode.ToolTip);
        }


        private void OnStart(object sender, EventArgs e)
        {
            ViewModel.Start();
        }

        private void OnFinish(object sender, EventArgs e)
        {
            ViewModel.Finish();
        }

        private void OnOption1(object sender, EventArgs e)
        {
            ViewModel.Option1();
        }

        private void OnOption2(object sender, EventArgs e)
        {
            ViewModel.Option2();
        }
        
        private void OnCancel(object sender, EventArgs e)
        {
            ViewModel.Cancel();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            StartButton.Click += OnStart;
            FinishButton.Click += OnFinish;
            
            // Finish alone reports hover to the view model, as SetCursor(true) on enter and
            // SetCursor(false) on leave.
            FinishButton.MouseEnter += FinishButtonOnMouseEnter;
            
            FinishButton.MouseLeave += FinishButtonOnMouseLeave;
            Option1Button.Click += OnOption1;
            Option2Button.Click += OnOption2;
            CancelButton.Click += OnCancel;

            // The media buttons get fixed images and tooltips from resources here, not from view
            // model notifications.
            MediaForwardButton.SetImage(Resources.move_up, Resources.move_up_off);
            toolTip.SetToolTip(MediaForwardButton, Resources.ActionPanelMoveForwardToolTip);
            MediaBackButton.SetImage(Resources.move_down, Resources.move_down_off);
            toolTip.SetToolTip(MediaBackButton, Resources.ActionPanelMoveBackwardToolTip);

            DisableWhiteBorder(StartButton);
            DisableWhiteBorder(FinishButton);
            DisableWhiteBorder(Option1Button);
            DisableWhiteBorder(Option2Button);
            DisableWhiteBorder(CancelButton);
            DisableWhiteBorder(MediaForwardButton);
            DisableWhiteBorder(MediaBackButton);
            // ShowAlways lets tooltips appear even when the form holding the control is not
            // active.
            toolTip.ShowAlways = true;
        }

        /// <summary>
        /// Takes the button out of the tab order and gives it a flat, zero-width border; alpha 0
        /// makes the border colour fully transparent.
        /// </summary>
        private static void DisableWhiteBorder(ButtonBase button)
        {
            button.TabStop = false;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
        }

        /// Easier to use, then error prone constructors, sometimes the MediaSupport can not yet be set.
        public void InitializeGui(IScannerPropertyInterface scannerProperty)
        {
            MediaButtonHandler.Initialize(scannerProperty);

            // Pushes the current state of every mode into its pair, since values set before this
            // call raised no notification that the panel handled.
            UpdateControls();
        }

        private void UpdateControls()
        {
            UpdateControl(StartButton, startLabel, ViewModel.StartMode);
            UpdateControl(FinishButton, finishLabel, ViewModel.FinishMode);
            UpdateControl(Option1Button, option1Label, ViewModel.Option1Mode);
            UpdateControl(Option2Button, option2Label, ViewModel.Option2Mode);
            UpdateControl(CancelButton, cancelLabel, ViewModel.CancelMode);
            // Unlike the "MediaButton" notification, this path sets only the two buttons'
            // visibility, not mediaLabel's, and runs ReSize only when media is supported.
            bool mediaSupported = ViewModel.MediaButtonSupport.Value;
            MediaForwardButton.Visible = mediaSupported;
            MediaBackButton.Visible = mediaSupported;
            
            if (mediaSupported)
            {
                ReSize();
            }
        }

        private void FinishButtonOnMouseLeave(object sender, EventArgs e)
        {
            ViewModel.SetCursor(false);
        }

        private void FinishButtonOnMouseEnter(object sender, EventArgs eventArgs)
        {
            ViewModel.SetCursor(true);
        }
        
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ReSize();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // The fill starts one pixel left of the leftmost group: the forward media button if
            // shown, otherwise Cancel. Its width is 5 plus each visible button's width, with Start
            // counted as a fixed 80. Example: media hidden, Cancel 60, Finish 70, options hidden,
            // Start visible gives 5+60+70+80 = 215.
            var startOfDarkRectangle = MediaForwardButton.Visible
                ? MediaForwardButton.Location.X - 1
                : CancelButton.Location.X - 1;
            var width = 5;
            if (MediaForwardButton.Visible)
                width += MediaForwardButton.Width;
            if (CancelButton.Visible)
                width += CancelButton.Width;
            if (Option2Button.Visible)
                width += Option2Button.Width;
            if (Option1Button.Visible)
                width += Option1Button.Width;
            if (FinishButton.Visible)
                width += FinishButton.Width;
            if (StartButton.Visible)
                width += 80;
            var height = Height;

            using (Brush b = new SolidBrush(GalretiaColors.PanelBlue))
            {
                e.Graphics.FillRectangle(b, startOfDarkRectangle, 0, width, height);                
            }
        }

        private void ReSize()
        {
            // place buttons: start, finish, options, cancel, right to left
            var allPairs
                = new List<Tuple<ButtonSimple, LabelSimple>>
                {
                    new Tuple<ButtonSimple, LabelSimple>(StartButton, startLabel),
                    new Tuple<ButtonSimple, LabelSimple>(FinishButton, finishLabel),
                    new Tuple<ButtonSimple, LabelSimple>(Option1Button, option1Label),
                    new Tuple<ButtonSimple, LabelSimple>(Option2Button, option2Label),
                    new Tuple<ButtonSimple, LabelSimple>(CancelButton, cancelLabel),
                    new Tuple<ButtonSimple, LabelSimple>(MediaBackButton, mediaLabel)
                };
            // placementPosition is the running distance from the right edge, starting with a
            // 10-pixel margin. Each visible pair adds its needed width and gets its left edge at
            // panelWidth - placementPosition, so Start lands rightmost. Example: width 800, Start
            // needs 80, Finish 70: Start at 710, Finish at 640. Hidden pairs take no space.
            int placementPosition = 10;
            int panelWidth = Width;

            foreach (Tuple<ButtonSimple, LabelSimple> pair in allPairs)
            {
                if (pair.Item1.Visible)
                {
                    placementPosition += WidthNeeded(pair);
                    PlacePair(pair, panelWidth - placementPosition);
                }
            }

            // The forward width subtracted here is added back when the width is worked out below,
            // so the state view's right edge lands on the x of the leftmost placed pair.
            placementPosition = panelWidth - placementPosition- (MediaForwardButton.Visible ? MediaForwardButton.Width : 0);
            // The forward button takes the back button's x and width at y 10, so both media
            // buttons share one column.
            MediaForwardButton.Location = new Point(MediaBackButton.Location.X, 10);
            MediaForwardButton.Width = MediaBackButton.Width;

            // place the stateview
            var x = ActionStateView.Left;
            var y = ActionStateView.Top;
            var width = placementPosition - x + (MediaForwardButton.Visible ? MediaForwardButton.Width : 0);
            var height = Height;
            // The extra 2 makes the state view reach two pixels past the panel's bottom.
            ActionStateView.SetBounds(x, y, width, height+ 2);

            BackColor = GalretiaColors.PanelBlue;
            Invalidate();
        }

        /// <summary>
        /// The button keeps its Top and takes the needed width. The caption sits directly under the
        /// button, has the same width and visibility, and fills the height down to the parent's
        /// bottom, so label.Parent must be set.
        /// </summary>
        private static void PlacePair(Tuple<ButtonSimple, LabelSimple> pair, int xpos)
        {
            var button = pair.Item1;

            button.Location = new Point(xpos, button.Top);
            button.Width = WidthNeeded(pair);

            var label = pair.Item2;
            label.Location = new Point(button.Location.X, button.Bottom);
            label.Width = button.Width;
            label.Visible = button.Visible;
            label.Height = label.Parent.Height - button.Bottom;
        }

        /// <summary>
        /// Returns the largest of the button width, the label width and the measured caption text
        /// width, or 0 for a hidden button. Example: 64, 64, 92 gives 92. PlacePair writes this
        /// back into both widths, so a pair never gets narrower on later layouts even if its text
        /// gets shorter.
        /// </summary>
        private static int WidthNeeded(Tuple<ButtonSimple, LabelSimple> pair)
        {
            var button = pair.Item1;
            var label = pair.Item2;
            if (!button.Visible)
                return 0;
            var buttonWidth = button.Width;
            var labelWidth = label.Width;
            var textWidth = TextRenderer.MeasureText(label.Text, label.Font).Width;
            return Math.Max(buttonWidth,Math.Max(labelWidth, textWidth));
        }
    }
}
