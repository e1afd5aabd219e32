using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Owns the one touch keyboard that may be open, shows it beside the control it types into,
    /// and carries the keyboard's requests to that control on the control's own thread.
    /// </summary>
    public static class KeyboardSingleton
    {
        private static KeyboardBase keyboard;
        private static KeyboardType keyboardType;
        private static bool busy;

        /// <summary>
        /// Layout of the alpha keyboard; the current UI culture until set.
        /// </summary>
        public static CultureInfo KeyboardCulture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Shows the wait cursor on the open keyboard while the application is busy.
        /// </summary>
        public static bool Busy
        {
            get { return busy; }
            set
            {
                busy = value;
                NotifyBackgroundWorker(AsyncEnum.Busy, value ? Cursors.WaitCursor : Cursors.Default);
            }
        }

        /// <summary>
        /// True when the open keyboard is of the given type.
        /// </summary>
        public static bool TypeOf(KeyboardType type)
        {
            return keyboard != null && keyboardType == type;
        }

        /// <summary>
        /// Closes any open keyboard and opens one of the given type for destination; it places
        /// itself beside the destination once its window exists.
        /// </summary>
        public static void ShowAtCurrentLocation(KeyboardType type, Control destination,
            NumericButtons buttons = NumericButtons.None, CultureInfo culture = null)
        {
            CloseKeyboard();

            KeyboardBase newKeyboard;
            switch (type)
            {
                case KeyboardType.Numeric:
                    newKeyboard = new NumericKeyboard { ShowButtons = buttons };
                    break;
                case KeyboardType.Slider:
                    newKeyboard = new SliderKeyboard();
                    break;
                default:
                    newKeyboard = new AlphaKeyboard(culture ?? KeyboardCulture);
                    break;
            }

            keyboard = newKeyboard;
            keyboardType = type;
            newKeyboard.DestinationControl = destination;
            if (busy)
                newKeyboard.Cursor = Cursors.WaitCursor;
            newKeyboard.Show(destination.FindForm());
        }

        public static void CloseKeyboard()
        {
            // Cleared first: closing destroys the handle, and the keyboard then calls back here.
            KeyboardBase closing = keyboard;
            keyboard = null;
            if (closing == null || closing.IsDisposed)
                return;

            if (closing.InvokeRequired)
                closing.BeginInvoke(new Action(closing.Close));
            else
                closing.Close();
        }

        /// <summary>
        /// Requests for the keyboard form go to it; values typed on the keyboard go to the control
        /// it types into.
        /// </summary>
        public static void NotifyBackgroundWorker(AsyncEnum progress, object userState)
        {
            KeyboardBase current = keyboard;
            if (current == null)
                return;

            Control destination = current.DestinationControl;
            switch (progress)
            {
                case AsyncEnum.KeyboardLocation:
                    if (destination == null)
                        return;
                    current.NotifyBackgroundWorker(progress, destination.RectangleToScreen(destination.ClientRectangle));
                    return;

                case AsyncEnum.CloseKeyboard:
                case AsyncEnum.Busy:
                    current.NotifyBackgroundWorker(progress, userState);
                    return;
            }

            if (destination == null)
                return;

            if (destination.InvokeRequired)
                destination.BeginInvoke(new Action(() => SetDestinationValue(destination, progress, userState)));
            else
                SetDestinationValue(destination, progress, userState);
        }

        private static void SetDestinationValue(Control destination, AsyncEnum progress, object userState)
        {
            try
            {
                switch (progress)
                {
                    case AsyncEnum.NumericUpDown:
                        if (destination is NumericUpDown numericUpDown)
                        {
                            switch ((KeyButtonFunction)userState)
                            {
                                case KeyButtonFunction.IncrementUp:
                                    numericUpDown.UpButton();
                                    break;
                                case KeyButtonFunction.IncrementDown:
                                    numericUpDown.DownButton();
                                    break;
                                case KeyButtonFunction.Negate:
                                    numericUpDown.Value = -numericUpDown.Value;
                                    break;
                            }
                        }
                        break;

                    case AsyncEnum.NumericDropDownMenu:
                        if (destination is NumericComboBox numericComboBox)
                        {
                            numericComboBox.Text = Convert.ToInt32(userState).ToString(CultureInfo.InvariantCulture);
                            numericComboBox.DoValidate();
                        }
                        break;

                    case AsyncEnum.SliderControl:
                    case AsyncEnum.SliderControlDelayed:
                        if (destination is SliderControl slider)
                        {
                            slider.Value = Convert.ToDouble(userState);
                            if (progress == AsyncEnum.SliderControl)
                                slider.OnValueChanged();
                            else
                                slider.DelayedOnValueChanged();
                        }
                        break;

                    // The negate key sends the current text; the control gets it with the sign
                    // flipped.
                    case AsyncEnum.ComboBox:
                        if (destination is ComboBox comboBox)
                            comboBox.Text = Helper.GetNegatedValue((string)userState);
                        break;

                    case AsyncEnum.TextBox:
                        if (destination is TextBox textBox)
                        {
                            textBox.Text = Helper.GetNegatedValue((string)userState);
                            textBox.SelectionStart = textBox.TextLength;
                        }
                        break;

                    case AsyncEnum.PropertyGrid:
                        if (destination is PropertyGridEx.PropertyGridEx grid && grid.TextBox != null)
                            grid.TextBox.Text = Helper.GetNegatedValue((string)userState);
                        break;
                }
            }
            catch (Exception e)
            {
                Helper.LogError(e);
            }
        }
    }
}
