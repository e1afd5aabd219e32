/*
 * Builds a modal message dialog in code: a two-column table holds an optional system icon and the
 * wrapped text, with a right-anchored row of buttons spanning both columns below them. Setting
 * Buttons rebuilds the buttons from the MessageBoxButtons choice and applies again, by index, the
 * captions saved by SetButtonText. Clicking a button records its DialogResult in Result, and
 * OnFormClosed fills in a fallback result when no button was clicked. Between OnShown and
 * OnFormClosed the box is published in ShownMessageBox with a StatusMessage built from the icon's
 * status kind, the text and the caption.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxroRo.Interfaces;
using IxroRo.Properties;

namespace IxroRo.MessageBox
{
    /// <summary>
    /// The application's message box: a modal dialog with a text, a caption, an icon and the
    /// buttons of a MessageBoxButtons choice, captioned from this library's resources. While it is
    /// shown it is ShownMessageBox, so the remote control can read its message and buttons.
    /// </summary>
    public class MessageBox : Form
    {
        private readonly TableLayoutPanel layoutPanel = new TableLayoutPanel();
        private readonly PictureBox iconBox = new PictureBox();
        private readonly Label descriptionLabel = new Label();
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
        private readonly List<Button> buttons = new List<Button>();
        /// <summary>
        /// Captions set through SetButtonText, keyed by index so they survive CreateButtons
        /// rebuilding the buttons when Buttons changes later.
        /// </summary>
        private readonly Dictionary<int, string> buttonTexts = new Dictionary<int, string>();
        /// <summary>
        /// OK until Buttons is set, so the constructor builds a single OK button.
        /// </summary>
        private MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
        /// <summary>
        /// Info until SetStatus picks a kind from the icon; OnShown reads it for the remote status
        /// message.
        /// </summary>
        private StatusType statusType = StatusType.Info;

        /// <summary>
        /// The message box being shown, or null.
        /// </summary>
        public static MessageBox ShownMessageBox { get; private set; }

        /// <summary>
        /// Follows the application's touch mode.
        /// </summary>
        public MessageBox() : this(AppMode.TouchMode)
        {
        }

        public MessageBox(bool touch)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(10);
            // The font is scaled before the child controls are created, so those without their own
            // font take the larger size.
            if (touch)
                Font = new Font(Font.FontFamily, Font.Size * AppMode.TouchFontScaleFactor);

            iconBox.SizeMode = PictureBoxSizeMode.AutoSize;
            iconBox.Margin = new Padding(0, 0, 10, 10);
            iconBox.Visible = false;
            descriptionLabel.AutoSize = true;
            // Long text wraps at half the primary screen's working-area width; for example, a
            // 1920-pixel work area wraps at 960. A height of 0 leaves the height unlimited.
            descriptionLabel.MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width / 2, 0);
            descriptionLabel.Margin = new Padding(0, 0, 0, 10);
            buttonPanel.AutoSize = true;
            buttonPanel.FlowDirection = FlowDirection.LeftToRight;
            buttonPanel.Anchor = AnchorStyles.Right;

            layoutPanel.AutoSize = true;
            layoutPanel.ColumnCount = 2;
            layoutPanel.RowCount = 2;
            layoutPanel.Controls.Add(iconBox, 0, 0);
            layoutPanel.Controls.Add(descriptionLabel, 1, 0);
            layoutPanel.Controls.Add(buttonPanel, 0, 1);
            // The button row spans both columns so it can anchor to the right edge under the icon
            // and the text together.
            layoutPanel.SetColumnSpan(buttonPanel, 2);
            Controls.Add(layoutPanel);

            // Gives a box whose Buttons is never set its OK button.
            CreateButtons();
        }

        public string Description
        {
            get { return descriptionLabel.Text; }
            set { descriptionLabel.Text = value; }
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public MessageBoxButtons Buttons
        {
            get { return messageBoxButtons; }
            set
            {
                messageBoxButtons = value;
                // Replaces the current buttons at once, so a change after showing also takes
                // effect.
                CreateButtons();
            }
        }

        /// <summary>
        /// The button pressed; Cancel (or the only button's result) when the box was closed
        /// otherwise.
        /// </summary>
        public DialogResult Result { get; private set; } = DialogResult.None;

        /// <summary>
        /// The message the remote control reports while the box is shown.
        /// </summary>
        public StatusMessage RemoteStatusMessage { get; private set; }

        /// <summary>
        /// Sets the icon, and the kind of status the box reports to the remote control.
        /// </summary>
        public void SetStatus(MessageBoxIcon icon)
        {
            Icon systemIcon = null;
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    systemIcon = SystemIcons.Error;
                    statusType = StatusType.Error;
                    break;
                case MessageBoxIcon.Warning:
                    systemIcon = SystemIcons.Warning;
                    statusType = StatusType.Warning;
                    break;
                case MessageBoxIcon.Information:
                    systemIcon = SystemIcons.Information;
                    statusType = StatusType.Info;
                    break;
                // Question shares Info with Information; None and any other value also report
                // Info, but with no icon.
                case MessageBoxIcon.Question:
                    systemIcon = SystemIcons.Question;
                    statusType = StatusType.Info;
                    break;
                default:
                    statusType = StatusType.Info;
                    break;
            }

            // Without an icon the picture box is hidden and its image is cleared.
            iconBox.Image = systemIcon?.ToBitmap();
            iconBox.Visible = systemIcon != null;
        }

        /// <summary>
        /// Replaces the caption of a button, counted from the left from 0.
        /// </summary>
        public void SetButtonText(int index, string text)
        {
            // The caption is stored even for an index beyond the current buttons, so a later
            // rebuild with more buttons picks it up.
            buttonTexts[index] = text;
            if (index >= 0 && index < buttons.Count)
                buttons[index].Text = text;
        }

        /// <summary>
        /// The button captions from left to right.
        /// </summary>
        public List<string> GetButtonsInfo()
        {
            // The order follows ResultsOf; for example, YesNoCancel gives the Yes, No and Cancel
            // captions unless they were replaced.
            return buttons.Select(b => b.Text).ToList();
        }

        /// <summary>
        /// The controls of type T on the box.
        /// </summary>
        public IList<T> GetLogicalChildCollection<T>()
        {
            // Filters the controls returned by GetAllChildControls to type T and copies them into
            // a new list.
            return this.GetAllChildControls().OfType<T>().ToList();
        }

        /// <summary>
        /// Wraps a raw owner window handle in a NativeWindow so WinForms can parent the dialog to
        /// it; a zero handle shows the box with no owner.
        /// </summary>
        public DialogResult ShowDialog(IntPtr owner)
        {
            var window = new NativeWindow();
            try
            {
                if (owner != IntPtr.Zero)
                    window.AssignHandle(owner);
                return ShowDialog(owner != IntPtr.Zero ? window : null);
            }
            finally
            {
                // Released in finally, so the NativeWindow lets go of the owner's handle even when
                // showing throws.
                if (owner != IntPtr.Zero)
                    window.ReleaseHandle();
            }
        }

        public static DialogResult ShowDialog(IWin32Window owner, string text, string caption = "",
            MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            // A box asked for from another thread is shown on the owner's thread.
            if (owner is Control control && control.InvokeRequired)
                return (DialogResult)control.Invoke(new Func<DialogResult>(() => ShowDialog(owner, text, caption, buttons, icon)));

            // The using block disposes the form after Result is read; setting Buttons in the
            // initializer rebuilds the OK button made by the constructor.
            using (var box = new MessageBox(AppMode.TouchMode) { Description = text, Title = caption, Buttons = buttons })
            {
                box.SetStatus(icon);
                // The return value of the instance ShowDialog is not used; Result holds the
                // clicked button's result or the fallback from OnFormClosed.
                box.ShowDialog(owner);
                return box.Result;
            }
        }

        /// <summary>
        /// Same as ShowDialog; the box is modal either way.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption = "",
            MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            return ShowDialog(owner, text, caption, buttons, icon);
        }

        protected override void OnShown(EventArgs e)
        {
            // Built at show time, so it carries the text, caption and icon kind set before
            // showing.
            RemoteStatusMessage = new StatusMessage(statusType, Description, Title);
            // Published only while shown; a box shown later replaces it here.
            ShownMessageBox = this;
            base.OnShown(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Cleared only while it still points at this box, so a box closing after another took
            // its place leaves the other one published.
            if (ShownMessageBox == this)
                ShownMessageBox = null;
            RemoteStatusMessage = null;
            // Fallback when no button was clicked: Cancel when a cancel button exists, else the
            // single button's result, else Cancel. With YesNo, closing the window therefore gives
            // Cancel, although no Cancel button is shown.
            if (Result == DialogResult.None)
                Result = CancelButton != null ? DialogResult.Cancel : buttons.Count == 1 ? buttons[0].DialogResult : DialogResult.Cancel;
            base.OnFormClosed(e);
        }

        private void CreateButtons()
        {
            // The old buttons are removed and disposed before the new ones are made, so repeated
            // Buttons changes leave none behind.
            foreach (Button button in buttons)
            {
                buttonPanel.Controls.Remove(button);
                button.Dispose();
            }
            buttons.Clear();

            foreach (DialogResult result in ResultsOf(messageBoxButtons))
            {
                var button = new Button
                {
                    Text = CaptionOf(result),
                    DialogResult = result,
                    AutoSize = true,
                    MinimumSize = new Size(AppMode.FontScaledValue(75), 0),
                    UseVisualStyleBackColor = true
                };
                // Click runs before the modal loop closes the form for the button's DialogResult,
                // so OnFormClosed finds Result already set.
                button.Click += (sender, args) => Result = ((Button)sender).DialogResult;
                buttons.Add(button);
                buttonPanel.Controls.Add(button);
            }

            // Saved captions are applied again by index; indexes beyond the new button count stay
            // stored for a later rebuild.
            foreach (var text in buttonTexts)
                if (text.Key < buttons.Count)
                    buttons[text.Key].Text = text.Value;

            // Enter presses the leftmost button. Escape presses the Cancel button, or the only
            // button of a one-button box; YesNo and AbortRetryIgnore get no cancel button.
            AcceptButton = buttons.FirstOrDefault();
            CancelButton = buttons.FirstOrDefault(b => b.DialogResult == DialogResult.Cancel)
                           ?? (buttons.Count == 1 ? buttons[0] : null);
        }

        /// <summary>
        /// Buttons from left to right for each choice; any value not listed gives a single OK.
        /// </summary>
        private static DialogResult[] ResultsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Retry, DialogResult.Cancel };
                default:
                    return new[] { DialogResult.OK };
            }
        }

        /// <summary>
        /// Captions come from this library's resources; OK and any result not listed use DialogOk.
        /// </summary>
        private static string CaptionOf(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.Cancel:
                    return Resources.DialogCancel;
                case DialogResult.Abort:
                    return Resources.Abort;
                case DialogResult.Retry:
                    return Resources.Retry;
                case DialogResult.Ignore:
                    return Resources.Ignore;
                case DialogResult.Yes:
                    return Resources.Yes;
                case DialogResult.No:
                    return Resources.No;
                default:
                    return Resources.DialogOk;
            }
        }
    }
}
