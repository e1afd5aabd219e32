/*
 * Shows four toggle buttons (book, batch, preview, set), each beside a label in a two-column
 * table, and keeps them in step with an ActionStateViewModel. Clicking a button or its label flips
 * the matching view-model value. Changes come back through PropertyChanged, and
 * ViewModel_PropertyChanged updates visibility, enabled state, active state and back color. A
 * change of ActionMode runs UpdateActionMode, which resets every button from the view model and
 * picks images and tooltips for that mode. A label is shown only while its button is visible and
 * its text fits the second column, and this is checked again on every resize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxroRo;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.ActionPanel
{
    /// <summary>
    /// This user control is used to set the basic actions of the app.
    /// </summary>
    public partial class ActionStateView : UserControl
    {
        #region Public properties

        /// <summary>
        /// Created once in the constructor and never replaced, so outside code reaches the mode
        /// properties through this instance.
        /// </summary>
        public ActionStateViewModel ViewModel { get; }

        #endregion

        #region Constructor

        public ActionStateView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the buttons it configures exist only after
            // that call.
            InitializeStateButtons();
            ViewModel = new ActionStateViewModel();
            // The handler is attached after the view model is built, so any change raised while it
            // is being constructed is not seen; until a later notification arrives, the controls
            // keep their designer values.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }
        #endregion

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A name is either the bare property name, meaning its Value changed, or a name
            // composed with nameof such as "BatchMode.Visible" or "BookMode.Enabled"; the view
            // model must raise exactly these strings or no case matches.
            switch (e.PropertyName)
            {
                case nameof(ViewModel.ActionMode):
                    UpdateActionMode();
                    break;
                case nameof(ViewModel.BatchMode) + "." + nameof(NotifyingProperty<bool>.Visible):
                    bool batchVisible = ViewModel.BatchMode.IsVisible;
                    batchButton.Visible = batchVisible;
                    batchLabel.Visible = batchVisible;
                    // Book and batch are kept from showing together: if batch becomes visible
                    // while book is shown, book and its label are hidden. A book that is already
                    // hidden is left alone.
                    if (bookButton.Visible)
                    {
                        bookButton.Visible = !batchVisible;
                        bookLabel.Visible = !batchVisible;
                    }
                    // Only showing a row triggers a resize; hiding one leaves the height as it is.
                    if (batchVisible)
                        ResizeTable();
                    break;
                case nameof(ViewModel.BatchMode) + "." + nameof(NotifyingProperty<bool>.Enabled):
                    bool batchEnabled = ViewModel.BatchMode.IsEnabled;
                    batchButton.Enabled = batchEnabled;
                    batchLabel.Enabled = batchEnabled;
                    break;
                case nameof(ViewModel.BatchMode):
                    bool isBatch = ViewModel.BatchMode.Value;
                    batchButton.IsActiveState = isBatch;
                    // GetBackColor chooses the color from the active flag. Setting the same color
                    // for mouse-down and mouse-over stops hovering or pressing from changing the
                    // shown state.
                    Color batchColor = GalretiaColors.GetBackColor(isBatch);

                    batchButton.BackColor = batchColor;
                    batchButton.FlatAppearance.MouseDownBackColor = batchColor;
                    batchButton.FlatAppearance.MouseOverBackColor = batchColor;
                    break;
                case nameof(ViewModel.BookMode) + "." + nameof(NotifyingProperty<bool>.Visible):
                    bool bookVisible = ViewModel.BookMode.IsVisible;
                    bookButton.Visible = bookVisible;
                    bookLabel.Visible = bookVisible;
                    if (batchButton.Visible)
                    {
                        batchButton.Visible = !bookVisible;
                        batchLabel.Visible = !bookVisible;
                    }
                    if (bookVisible)
                        ResizeTable();
                    // Unlike the batch case, a change in book visibility also splits the height
                    // again between row 1 (book) and row 2 (batch).
                    UpdateBookOrBatchRow();
                    break;
                case nameof(ViewModel.BookMode) + "." + nameof(NotifyingProperty<bool>.Enabled):
                    bool bookEnabled = ViewModel.BookMode.IsEnabled;
                    bookButton.Enabled = bookEnabled;
                    bookLabel.Enabled = bookEnabled;
                    break;
                case nameof(ViewModel.BookMode):
                    bool isBook = ViewModel.BookMode.Value;
                    bookButton.IsActiveState = isBook;
                    Color bookColor = GalretiaColors.GetBackColor(isBook);

                    bookButton.BackColor = bookColor;
                    bookButton.FlatAppearance.MouseDownBackColor = bookColor;
                    bookButton.FlatAppearance.MouseOverBackColor = bookColor;
                    break;

                case nameof(ViewModel.PreviewMode) + "." + nameof(NotifyingProperty<bool>.Visible):
                    bool previewVisible = ViewModel.PreviewMode.IsVisible;
                    previewButton.Visible = previewVisible;
                    previewLabel.Visible = previewVisible;
                    if (previewVisible)
                        ResizeTable();
                    break;
                case nameof(ViewModel.PreviewMode) + "." + nameof(NotifyingProperty<bool>.Enabled):
                    // Preview is disabled while the action mode is Scan2Printer and SetMode is on,
                    // even when PreviewMode itself is enabled. This is evaluated only when a
                    // PreviewMode.Enabled notification arrives, not when SetMode changes.
                    bool previewEnabled = ViewModel.PreviewMode.IsEnabled && !(ViewModel.ActionPanelHandler.ActionMode.Value == ActionModes.Scan2Printer && ViewModel.SetMode.Value);
                    previewButton.Enabled = previewEnabled;
                    previewLabel.Enabled = previewEnabled;
                    break;
                case nameof(ViewModel.PreviewMode):
                    bool isPreview = ViewModel.PreviewMode.Value;
                    previewButton.IsActiveState = isPreview;

                    Color previewColor = GalretiaColors.GetBackColor(isPreview);
                    previewButton.BackColor = previewColor;
                    previewButton.FlatAppearance.MouseDownBackColor = previewColor;
                    previewButton.FlatAppearance.MouseOverBackColor = previewColor;
                    break;
                case nameof(ViewModel.SetMode) + "." + nameof(NotifyingProperty<bool>.Visible):
                    bool setVisible = ViewModel.SetMode.IsVisible;
                    setButton.Visible = setVisible;
                    setLabel.Visible = setVisible;
                    if (setVisible)
                        ResizeTable();
                    break;
                case nameof(ViewModel.SetMode) + "." + nameof(NotifyingProperty<bool>.Enabled):
                    bool setEnabled = ViewModel.SetMode.IsEnabled;
                    setButton.Enabled = setEnabled;
                    setLabel.Enabled = setEnabled;
                    break;
                case nameof(ViewModel.SetMode):
                    bool isSet = ViewModel.SetMode.Value;
                    setButton.IsActiveState = isSet;
                    Color backColor = GalretiaColors.GetBackColor(isSet);
                    setButton.BackColor = backColor;
                    setButton.FlatAppearance.MouseOverBackColor = backColor;
                    // In Scan2Printer and Scan2Mail the preview button's color shows set OR
                    // preview. For example, set on and preview off paints preview in the active
                    // color, while its IsActiveState stays unchanged.
                    if (ViewModel.ActionPanelHandler.ActionMode.Value == ActionModes.Scan2Printer || 
                        ViewModel.ActionPanelHandler.ActionMode.Value == ActionModes.Scan2Mail)
                    {
                        backColor = GalretiaColors.GetBackColor(isSet || ViewModel.PreviewMode.Value);
                        previewButton.BackColor = backColor;
                        previewButton.FlatAppearance.MouseDownBackColor = backColor;
                        previewButton.FlatAppearance.MouseOverBackColor = backColor;
                    }
                    break;
            }
        }

        internal void ResizeTable()
        {
            // Takes the full height of the parent, so the control must already be placed in a
            // parent, then recomputes which labels fit.
            Height = Parent.Height;
            ShowControlText();
        }

        private void UpdateBookOrBatchRow()
        {
            // Height is split into three equal rows with integer division; for example, Height 301
            // gives 100. The book row gets 100 and the batch row 0 when book is visible, and the
            // reverse when it is not. Rows 3 and 4 always get 100, and row 0 is not changed.
            int rowHeight = Height / 3;
            tableLayoutPanelSimple.RowStyles[1].Height = ViewModel.BookMode.IsVisible ? rowHeight : 0;
            tableLayoutPanelSimple.RowStyles[2].Height = ViewModel.BookMode.IsVisible ? 0 : rowHeight;
            tableLayoutPanelSimple.RowStyles[3].Height = rowHeight;
            tableLayoutPanelSimple.RowStyles[4].Height = rowHeight;
            if (ViewModel.BookMode.IsVisible)
            {
                // Only the button whose row is visible gets its images applied again.
                bookButton.SetImage(Resources.book, Resources.book_off);
            }
            else
            {
                batchButton.SetImage(Resources.batch, Resources.batch_off);
            }
        }

        private void UpdateActionMode()
        {
            ActionModes actionMode = ViewModel.ActionPanelHandler.ActionMode.Value;
            UpdateBookOrBatchRow();
            // Scan2Printer uses the set images and every other mode uses the multipage images, on
            // the same button.
            if (actionMode == ActionModes.Scan2Printer)
            {
                setButton.SetImage(Resources.set, Resources.set_off);
            }
            else
            {
                setButton.SetImage(Resources.multipage, Resources.multipage_off);
            }

            NotifyingProperty<bool> batchMode = ViewModel.BatchMode;
            batchButton.Visible = batchMode.IsVisible;
            // Label visibility here also needs the label's right edge inside the control.
            // ShowControlText at the end of this method recomputes all four labels from measured
            // text.
            batchLabel.Visible = batchMode.IsVisible && batchLabel.Right < Width;
            batchButton.Enabled = batchMode.IsEnabled;
            batchLabel.Enabled = batchMode.IsEnabled;
            batchButton.IsActiveState = batchMode.Value;

            toolTip.SetToolTip(batchButton, Resources.ActionStateBatchToolTip);
            toolTip.SetToolTip(batchLabel, Resources.ActionStateBatchToolTip);

            NotifyingProperty<bool> bookMode = ViewModel.BookMode;
            bookButton.Visible = bookMode.IsVisible;
            bookLabel.Visible = bookMode.IsVisible && bookLabel.Right < Width;
            bookButton.Enabled = bookMode.IsEnabled;
            bookLabel.Enabled = bookMode.IsEnabled;
            bookButton.IsActiveState = bookMode.Value;
            toolTip.SetToolTip(bookButton, Resources.ActionStateBookToolTip);
            toolTip.SetToolTip(bookLabel, Resources.ActionStateBookToolTip);

            NotifyingProperty<bool> multipageMode = ViewModel.SetMode;
            // In Scan2Twain the set button stays hidden even when SetMode is visible. Its label is
            // then hidden by ShowControlText, which requires the button to be visible.
            setButton.Visible = multipageMode.IsVisible && actionMode != ActionModes.Scan2Twain;
            setLabel.Visible = multipageMode.IsVisible && setLabel.Right < Width;
            setButton.Enabled = multipageMode.IsEnabled;
            setLabel.Enabled = multipageMode.IsEnabled;
            setButton.IsActiveState = multipageMode.Value;
            // The tooltip follows the image choice: the set text for Scan2Printer and the
            // multipage text for every other mode.
            if (actionMode == ActionModes.Scan2Printer)
            {
                toolTip.SetToolTip(setLabel, Resources.ActionStateSetToolTip);
                toolTip.SetToolTip(setButton, Resources.ActionStateSetToolTip);
            }
            else
            {
                toolTip.SetToolTip(setLabel, Resources.ActionStateMultipageToolTip);
                toolTip.SetToolTip(setButton, Resources.ActionStateMultipageToolTip);
            }

            NotifyingProperty<bool> previewMode = ViewModel.PreviewMode;
            previewButton.Visible = previewMode.IsVisible;
            previewLabel.Visible = previewMode.IsVisible && previewLabel.Right < Width;
            previewButton.Enabled = previewMode.IsEnabled;
            previewLabel.Enabled = previewMode.IsEnabled;
            previewButton.IsActiveState = previewMode.Value;
            toolTip.SetToolTip(previewButton, Resources.ActionStatePreviewToolTip);
            toolTip.SetToolTip(previewLabel, Resources.ActionStatePreviewToolTip);

            // The text is assigned before ShowControlText so that the fit check measures the new
            // text.
            setLabel.Text = ViewModel.SetModeText.Value;

            ShowControlText();
        }

        /// <summary>
        /// This method is used to initialize all the buttons used to control the 
        /// different modes.
        /// </summary>
        private void InitializeStateButtons()
        {
            // Set starts with the multipage images until UpdateActionMode chooses the set images
            // for Scan2Printer.
            batchButton.SetImage(Resources.batch, Resources.batch_off);
            bookButton.SetImage(Resources.book, Resources.book_off);
            previewButton.SetImage(Resources.preview, Resources.preview_off);
            setButton.SetImage(Resources.multipage, Resources.multipage_off);

            DisableWhiteBorder(batchButton);
            DisableWhiteBorder(bookButton);
            DisableWhiteBorder(previewButton);
            DisableWhiteBorder(setButton);
        }

        /// <summary>
        /// Disable the white border around the button when the button is checked.
        /// </summary>
        /// <param name="button">The object owning the option</param>
        private static void DisableWhiteBorder(ButtonBase button)
        {
            button.TabStop = false;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            // Alpha 0 makes the border color fully transparent, so no border shows even if a size
            // is set later.
            button.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
        }

        #region Button events

        private void batchButton_Click(object sender, EventArgs e)
        {
            // Only the view-model value is flipped; the button's look is updated when the
            // resulting notification comes back through ViewModel_PropertyChanged. The label's
            // Click is wired to this same handler.
            ViewModel.BatchMode.Value = !ViewModel.BatchMode.Value;
        }

        private void bookButton_Click(object sender, EventArgs e)
        {
            ViewModel.BookMode.Value = !ViewModel.BookMode.Value;
        }

        private void previewButton_Click(object sender, EventArgs e)
        {
            ViewModel.PreviewMode.Value = !ViewModel.PreviewMode.Value;
        }

        private void setButton_Click(object sender, EventArgs e)
        {
            ViewModel.SetMode.Value = !ViewModel.SetMode.Value;
        }
        #endregion

        protected override void OnSizeChanged(EventArgs e)
        {
            // A resize can change the second column's width, so the labels are checked again.
            base.OnSizeChanged(e);
            ShowControlText();
        }

        private void ShowControlText()
        {
            // With any column count other than two, every label is hidden. Otherwise a label is
            // shown only if its button is visible and its text is strictly narrower than column 1;
            // for example, 85-pixel text in an 80-pixel column stays hidden.
            int[] columnWidths = tableLayoutPanelSimple.GetColumnWidths();
            if (columnWidths.Length != 2)
            {
                batchLabel.Visible = false;
                bookLabel.Visible = false;
                previewLabel.Visible = false;
                setLabel.Visible = false;
                return;
            }
            int width = columnWidths[1];
            batchLabel.Visible = batchButton.Visible && TextRenderer.MeasureText(batchLabel.Text, batchLabel.Font).Width < width;
            bookLabel.Visible = bookButton.Visible && TextRenderer.MeasureText(bookLabel.Text, bookLabel.Font).Width < width;
            previewLabel.Visible = previewButton.Visible && TextRenderer.MeasureText(previewLabel.Text, previewLabel.Font).Width < width;
            setLabel.Visible = setButton.Visible && TextRenderer.MeasureText(setLabel.Text, setLabel.Font).Width < width;
        }
    }
}
