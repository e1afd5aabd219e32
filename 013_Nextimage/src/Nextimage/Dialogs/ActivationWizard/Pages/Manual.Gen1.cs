using System;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using IxroRo;

namespace NEXTImage.Dialogs.ActivationWizard.Pages
{
    ///////////////////////////////////////////////////////////////////////////
    // Class Manual
    ///////////////////////////////////////////////////////////////////////////
    public partial class Manual : UserControl
    {
        /////////////////////////////////////////////////////////////////////
        #region Fields and Defines

        private const int Length = 36;
        /// <summary>
        /// The formatted code has a dash every 6 characters but none at the end, so MaxCapacity is
        /// 36 + 36/6 - 1 = 41.
        /// </summary>
        private const int DashInterval = 6;
        private const int MaxCapacity = Length + Length / DashInterval - 1;

        private const Int32 CTXAUTH_PROCESS = 9;

        private String _aCode;

        // Delegates to next wizard step processing.
        public delegate void NextStepHandler(Boolean Success);
        public event NextStepHandler evNextStep;

        // Delegates to button processing.
        public delegate void ButtonHandler(Boolean cancel, Boolean ok);
        public event ButtonHandler evButtonHandler;

        // Callbacks into Full Authorization code.
        private PInvoke.SAWCallbacks callbacks;
        #endregion Fields
        /////////////////////////////////////////////////////////////////////

        // Default background color of the activation code box.
        Color? colorDefault = null;

        /////////////////////////////////////////////////////////////////////
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public Manual()
        {
            InitializeComponent();
        }

        #endregion Constructors
        /////////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////////////
        #region Methods

        /// <summary>
        /// Entry point to set required information.
        /// </summary>
        /// <param name="aCode">The expected start of the activation code.</param>
        public void SetInfo(String aCode)
        {
            // Only the first call substitutes anything, because the {0} placeholder is gone from
            // the text afterwards.
            textBoxStartsWith.Text = textBoxStartsWith.Text.Replace(@"{0}", aCode);
            _aCode = aCode;
        }

        /// <summary>
        /// Entry point to run the wizard.
        /// </summary>
        /// <returns>True if successful, else false.</returns>
        public Boolean RunActivation()
        {
            // Define the callbacks.
            callbacks = new PInvoke.SAWCallbacks();
            // The callbacks are kept in a field so the delegates stay reachable for as long as the
            // page lives, while native code may still call them.
            callbacks.setMessageEventHandler = OnSetMessage;
            callbacks.enableButtonsEventHandler = OnEnableButtons;
            callbacks.nextStepEventHandler = OnNextStep;

            // Process the data
            StringBuilder activationCode = new StringBuilder(textBoxActivationCode.Text);
            Int32 ret = PInvoke.ManagedWorkThread5(activationCode, ref callbacks);

            // Only ERROR_SUCCESS counts as success; every other code returns false.
            if (ret == PInvoke.ERROR_SUCCESS)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Entry point to restore cursor location to the end of the string after it is
        /// copied from the Manual code.
        /// </summary>
        public void RefreshActivationCode()
        {
            textBoxActivationCode.Focus();
            Int32 iPos = textBoxActivationCode.TextLength;
            textBoxActivationCode.Select(iPos, 0);
            // The caret is moved to the end first, so the rerun reads that position as iPos. The
            // handler ignores sender and e, so passing null is harmless.
            OnCodeChanged(null, null);
        }

        /// <summary>
        /// Helper to set message and color.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="color">The color.</param>
        protected void SetMessageOut(String message, Color color)
        {
            textBoxProgress.Text = message;
            textBoxProgress.ForeColor = color;
            textBoxProgress.Refresh();
        }

        /// <summary>
        /// Set the progress in the current text box based on the callback
        /// from Full Authorization code.
        /// </summary>
        /// <param name="message">The message.</param>
        protected void OnSetMessage(StringBuilder message)
        {
            // BeginInvoke posts the update to the UI thread without making the calling worker
            // thread wait for it.
            if (InvokeRequired == true)
                BeginInvoke(new Action(() => SetMessageOut(message.ToString(), Color.Black)));
            else
                SetMessageOut(message.ToString(), Color.Black);
        }

        /// <summary>
        /// Callback to enable or disable the "Cancel / OK" buttons based on the
        /// callback from Full Authorization code.
        /// </summary>
        /// <param name="cancel">Whether Cancel is enabled.</param>
        /// <param name="ok">Whether OK is enabled.</param>
        protected void OnEnableButtons(bool cancel, bool ok)
        {
            if (InvokeRequired == true)
            {
                // Re-posts itself so that evButtonHandler always runs on the UI thread.
                BeginInvoke(new Action(() => OnEnableButtons(cancel, ok)));
                return;
            }
            if (evButtonHandler != null)
            {
                evButtonHandler(cancel, ok);
            }
        }

        /// <summary>
        /// Callback to get the next step in the wizard based on the callback
        /// from Full Authorization code.
        /// </summary>
        /// <param name="next">The next step.</param>
        /// <param name="current">The current step.</param>
        protected void OnNextStep(Int32 next, Int32 current)
        {
            if (InvokeRequired == true)
            {
                BeginInvoke(new Action(() => OnNextStep(next, current)));
                return;
            }
            // The local copy keeps an unsubscribe between the null check and the call from leaving
            // a null delegate.
            NextStepHandler nextStep = evNextStep;
            if (nextStep != null)
            {
                // Reports success only when the native code moves on to the CTXAUTH_PROCESS step;
                // any other step reports false.
                nextStep(next == CTXAUTH_PROCESS);
            }
        }

        /// <summary>
        /// Runs whenever the activation code TextBox changes.
        /// It calls VerifyKey to determine if the code is valid and colors the box.
        /// </summary>
        /// <param name="sender">Control making the call.</param>
        /// <param name="e">The event handlers.</param>
        private void OnCodeChanged(object sender, EventArgs e)
        {
            // Set the default color
            if (colorDefault == null)
                colorDefault = textBoxActivationCode.BackColor;

            // Get current activation code and cursor position.
            Int32 iPos = textBoxActivationCode.SelectionStart;
            // VerifyKey rewrites this buffer in place, so the length checks below see the
            // reformatted code, not the raw input.
            StringBuilder ActivationCode = new StringBuilder(textBoxActivationCode.Text, MaxCapacity);

            // Validate the code.
            Boolean IsValidCode = VerifyKey(ActivationCode, ref iPos, true);
            // colorDefault was captured on the first change, before any tint, so resetting to it
            // restores the box's original color.
            Color color = (Color)colorDefault;

            // Check if the serial begins correctly
            switch (ActivationCode.Length)
            {
                //Initializing a string?
                case 0:
                    color = (Color)colorDefault; break;
                //Entering the first char
                case 1:
                    // SetInfo must run before any typing: this needs a non-empty _aCode, and the
                    // comparison is case-sensitive.
                    if (ActivationCode[0] != _aCode[0])
                        color = Color.LightPink; break;
                //Check valid code?
                case MaxCapacity:
                    // Green is possible only at the full formatted length of 41; a shorter code
                    // never turns green, even if valid.
                    if (IsValidCode == true)
                        color = Color.LightGreen; break;
            }

            // Make sure the key is valid so far.
            if (ActivationCode.Length > 1 && !ActivationCode.ToString(0, 2).Equals(_aCode, StringComparison.OrdinalIgnoreCase))
                color = Color.LightPink;

            // Update the color.
            textBoxActivationCode.BackColor = color;
            // OK is enabled only for a valid code; Cancel stays enabled.
            OnEnableButtons(true, IsValidCode);
        }

        /// <summary>
        /// Validates the serial number.
        /// </summary>
        /// <param name="ActivationCode">The activation code, reformatted in place.</param>
        /// <param name="iPos">The cursor position.</param>
        /// <param name="adjustActivationCodeTextBox">Whether to write the result back to the text box.</param>
        /// <returns>True if the code is valid.</returns>
        private Boolean VerifyKey(StringBuilder ActivationCode, ref Int32 iPos, Boolean adjustActivationCodeTextBox)
        {
            Boolean IsValidCode = PInvoke.ValidateData(ActivationCode, _aCode, Length, DashInterval, ref iPos);

            // Change the activation code and cursor position based on verification.
            if (adjustActivationCodeTextBox)
            {
                // Assigning Text raises TextChanged again when the reformatted text differs, so
                // this handler re-enters with the new text.
                textBoxActivationCode.Text = ActivationCode.ToString().TrimEnd(new char[] { ' ' });
                // Puts the caret where ValidateData left iPos, so inserted dashes don't strand it.
                textBoxActivationCode.Select(iPos, 0);
            }

            return (IsValidCode);
        }
        #endregion Methods
        /////////////////////////////////////////////////////////////////////
    }
}
