/*
 * A wizard page where the user types a serial number and hands it to the native worker
 * PInvoke.ManagedWorkThread8. While the user types, the text is forced to upper case. The box
 * turns light green, and ok is enabled through evButtonHandler, only when the length equals
 * FormActivationWizard.SERIALNUMBERLENGTH. Native callbacks are moved onto the UI thread and then
 * show progress, forward button flags unchanged, or raise evNextStep with a success flag.
 */
namespace Nextimage.Dialogs.ActivationWizard.Pages
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public class Serial : UserControl
    {
        private PInvoke.SAWCallbacks callbacks;
        public delegate void NextStepHandler(bool Success);
        public event NextStepHandler evNextStep;
        public delegate void ButtonHandler(bool cancel, bool ok);
        public event ButtonHandler evButtonHandler;

        /// <summary>
        /// Set while OnSerialChanged rewrites the text, because that assignment raises TextChanged
        /// again and would otherwise re-enter the handler.
        /// </summary>
        private bool ignoreChange = false;
        /// <summary>
        /// The box's background is captured on the first text change, so the colour restored later
        /// is whatever the box had at that moment.
        /// </summary>
        private Color? colorDefault = null;

        private System.ComponentModel.IContainer components = null;
        private IxroRo.TextBoxSimple textBoxIntro;
        private IxroRo.PictureBoxSimple pictureBoxError;
        private IxroRo.LabelSimple labelSerial;
        private IxroRo.TextBoxSimple textBoxSerial;
        private IxroRo.TextBoxSimple textBoxProgress;

        public Serial()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because it writes to textBoxProgress.
            Initialize();
        }
        private void Initialize()
        {
            SetMessageOut(Properties.Resources.SerialHelp, Color.Black);
        }
        public bool SetSerial()
        {
            callbacks = new PInvoke.SAWCallbacks();
            callbacks.setMessageEventHandler = new PInvoke.SetMessageEventHandler(OnSetMessage);
            callbacks.enableButtonsEventHandler = new PInvoke.EnableButtonsEventHandler(OnEnableButtons);
            callbacks.nextStepEventHandler = new PInvoke.NextStepEventHandler(OnNextStep);

            // The native call receives a builder seeded with the text currently in the box.
            StringBuilder builder = new StringBuilder(textBoxSerial.Text);

            // A nonzero native result counts as success here.
            if (PInvoke.ManagedWorkThread8(builder, ref callbacks) != 0)
            {
                return true;
            }
            return false;

        }
        public string GetSerial()
        {
            return textBoxSerial.Text;
        }
        protected void SetMessageOut(string message, Color color)
        {
            textBoxProgress.Text = message;
            textBoxProgress.ForeColor = color;
            textBoxProgress.Refresh();
        }
        protected void OnSetMessage(StringBuilder message)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new System.Action(() =>
                {
                    SetMessageOut(message.ToString(), Color.Black);
                }));
            }
            else
            {
                SetMessageOut(message.ToString(), Color.Black);
            }
        }
        /// <summary>
        /// Unlike SelectType, this page has no buttons of its own and passes both flags through
        /// unchanged.
        /// </summary>
        protected void OnEnableButtons(bool cancel, bool ok)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new System.Action(() =>
                {
                    OnEnableButtons(cancel, ok);
                }));
            }
            else
            {
                if (evButtonHandler != null)
                    evButtonHandler(cancel, ok);
            }
        }
        protected void OnNextStep(int next, int current)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new System.Action(() =>
                {
                    OnNextStep(next, current);
                }));
            }
            else
            {
                if (evNextStep != null)
                    evNextStep(next != 4/*STATE_FAILED*/);
            }
        }

        private void OnSerialChanged(object sender, EventArgs e)
        {
            if (ignoreChange)
                return;

            ignoreChange = true;
            // Assigning Text resets the caret, so its position is saved and restored. Typing "ab1"
            // with the caret at 3 yields "AB1" with the caret still at 3.
            int selPos = textBoxSerial.SelectionStart;
            textBoxSerial.Text = textBoxSerial.Text.ToUpper();
            textBoxSerial.Select(selPos, 0);
            ignoreChange = false;

            if (!colorDefault.HasValue)
                colorDefault = textBoxSerial.BackColor;
            // Only an exact length match enables ok; one character short or over, the box reverts
            // to its captured colour and ok is disabled.
            if (textBoxSerial.Text.Length == FormActivationWizard.SERIALNUMBERLENGTH)
            {
                // This runs on the UI thread, so the listener receives (true, true) at once.
                OnEnableButtons(true, true);
                textBoxSerial.BackColor = Color.LightGreen;
            }
            else
            {
                OnEnableButtons(true, false);
                textBoxSerial.BackColor = colorDefault.Value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Serial));
            textBoxIntro = new IxroRo.TextBoxSimple();
            pictureBoxError = new IxroRo.PictureBoxSimple();
            labelSerial = new IxroRo.LabelSimple();
            textBoxSerial = new IxroRo.TextBoxSimple();
            textBoxProgress = new IxroRo.TextBoxSimple();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxError)).BeginInit();
            this.SuspendLayout();
            // textBoxIntro
            textBoxIntro.BackColor = System.Drawing.SystemColors.Control;
            textBoxIntro.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(textBoxIntro, "textBoxIntro");
            textBoxIntro.Name = "textBoxIntro";
            textBoxIntro.ReadOnly = true;
            textBoxIntro.TabStop = false;
            // pictureBoxError
            resources.ApplyResources(pictureBoxError, "pictureBoxError");
            pictureBoxError.Name = "pictureBoxError";
            pictureBoxError.TabStop = false;
            // labelSerial
            resources.ApplyResources(labelSerial, "labelSerial");
            labelSerial.Name = "labelSerial";
            // textBoxSerial
            resources.ApplyResources(textBoxSerial, "textBoxSerial");
            textBoxSerial.Name = "textBoxSerial";
            textBoxSerial.TabStop = false;
            textBoxSerial.TextChanged += new System.EventHandler(OnSerialChanged);
            // textBoxProgress
            resources.ApplyResources(textBoxProgress, "textBoxProgress");
            textBoxProgress.BackColor = System.Drawing.SystemColors.Control;
            textBoxProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBoxProgress.Name = "textBoxProgress";
            textBoxProgress.ReadOnly = true;
            textBoxProgress.TabStop = false;
            // Serial
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(textBoxProgress);
            this.Controls.Add(textBoxSerial);
            this.Controls.Add(labelSerial);
            this.Controls.Add(textBoxIntro);
            this.Controls.Add(pictureBoxError);
            this.Name = "Serial";
            ((System.ComponentModel.ISupportInitialize)(pictureBoxError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
