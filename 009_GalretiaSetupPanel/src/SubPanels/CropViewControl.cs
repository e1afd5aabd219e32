/*
 * Binds two length editors to a CropViewModel in both directions. Edits in the numeric boxes are
 * written into the model's Width and Length, and the model's PropertyChanged notifications are
 * written back into the boxes, unit labels and captions. In book mode the Length box shows a value
 * derived from the stored length and the spine radius, using a pair of inverse formulas. ViewModel
 * must be assigned before the user edits a value, because the edit handler dereferences it.
 */
namespace Galretia.SetupPanel.SubPanels
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using IxnoRel.Primitives;
    using Galretia.SetupPanel.Properties;

    public partial class CropViewControl : UserControl
    {
        private CropViewModel viewModel;

        /// <summary>
        /// Swapping models moves the subscription, so only the current model drives the editors;
        /// assigning null just detaches.
        /// </summary>
        public CropViewModel ViewModel
        {
            get => viewModel;
            set
            {
                if (viewModel != null)
                {
                    ViewModel.PropertyChanged -= PropertyChangedEventHandler;
                }

                viewModel = value;

                if (viewModel != null)
                {
                    ViewModel.PropertyChanged += PropertyChangedEventHandler;
                }
            }
        }

        public CropViewControl()
        {
            InitializeComponent();
            // ViewModel is still null here, so this installs the plain Length and Width captions.
            UpdateText();
            WidthControl.ValueEdit.ValueChanged += ValueEditOnValueChanged;
            LengthControl.ValueEdit.ValueChanged += ValueEditOnValueChanged;
            WidthControl.ValueChanged += ValueEditOnValueChanged;
            LengthControl.ValueChanged += ValueEditOnValueChanged;
        }

        public new void Dispose()
        {
            WidthControl.ValueEdit.ValueChanged -= ValueEditOnValueChanged;
            LengthControl.ValueEdit.ValueChanged -= ValueEditOnValueChanged;
            base.Dispose();
        }

        /// <summary>
        /// Dispatches by comparing the sender with each editor's NumericUpDown. Width is stored as
        /// shown, while Length goes through the book-mode conversion.
        /// </summary>
        internal void ValueEditOnValueChanged(object sender, EventArgs e)
        {
            var senderUpDown = (NumericUpDown) sender;
            var number = (double) senderUpDown.Value;
            if (senderUpDown == WidthControl.ValueEdit)
            {
                ViewModel.Width.Value = number;
            }

            if (senderUpDown == LengthControl.ValueEdit)
            {
                WriteLegthToStore(number);
            }
        }

        private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.Width):
                    // When the value differs, setting Value raises ValueChanged, so the number
                    // also flows back through ValueEditOnValueChanged into the model.
                    WidthControl.ValueEdit.Value = (decimal) ViewModel.Width.Value;
                    break;
                case nameof(ViewModel.Length):
                // A radius change leaves the stored length alone but shifts the shown page width,
                // so both cases re-derive the display.
                case nameof(ViewModel.BookSpineRadius):
                    ReadLengthToDisplay(ViewModel.Length.Value);
                    break;
                case nameof(ViewModel.Unit):
                    UpdateUnit();
                    break;
                case nameof(ViewModel.BookMode):
                    UpdateText();
                    break;
            }
        }

        /// <summary>
        /// In book mode the stored length is 2 × (shown width + radius). For example, 100 with
        /// radius 5 stores 210.
        /// </summary>
        internal void WriteLegthToStore(double length)
        {
            ViewModel.Length.Value = ViewModel.BookMode.Value ? 2 * (length + ViewModel.BookSpineRadius.Value) : length;
        }

        /// <summary>
        /// Inverse of WriteLegthToStore: 210 with radius 5 shows 210 / 2 − 5 = 100, so a round trip
        /// returns the typed value.
        /// </summary>
        internal void ReadLengthToDisplay(double length)
        {
            LengthControl.ValueEdit.Value = ViewModel.BookMode.Value
                ? (decimal) (length / 2 - ViewModel.BookSpineRadius.Value)
                : (decimal) length;
        }

        private void UpdateUnit()
        {
            var unitMenu = viewModel.Unit;
            WidthControl.UnitLabel.Text = unitMenu.Selected;
            WidthControl.ValueEdit.Increment = UnitDefines.Increment(unitMenu.Value);
            WidthControl.ValueEdit.DecimalPlaces = UnitDefines.DecimalPlaces(unitMenu.Value);
            // Widens the range by a tenth of the increment, for example by 0.01 for an increment
            // of 0.1. The change is relative to the current bounds, so it adds up on every unit
            // change.
            WidthControl.ValueEdit.Minimum -= (decimal) (0.1 * (double) WidthControl.ValueEdit.Increment);
            WidthControl.ValueEdit.Maximum += (decimal) (0.1 * (double) WidthControl.ValueEdit.Increment);
            LengthControl.UnitLabel.Text = unitMenu.Selected;
            LengthControl.ValueEdit.Increment = UnitDefines.Increment(unitMenu.Value);
            LengthControl.ValueEdit.DecimalPlaces = UnitDefines.DecimalPlaces(unitMenu.Value);
            LengthControl.ValueEdit.Minimum -= (decimal) (0.1 * (double) LengthControl.ValueEdit.Increment);
            LengthControl.ValueEdit.Maximum += (decimal) (0.1 * (double) LengthControl.ValueEdit.Increment);
        }

        private void UpdateText()
        {
            // In book mode the Length box holds the page width and the Width box the page height.
            if (ViewModel != null && ViewModel.BookMode.Value)
            {
                LengthControl.TitleLabel.Text = Resources.PageWidth;
                WidthControl.TitleLabel.Text = Resources.PageHeight;
            }
            else
            {
                LengthControl.TitleLabel.Text = Resources.Length;
                WidthControl.TitleLabel.Text = Resources.Width;
            }
        }
    }
}
