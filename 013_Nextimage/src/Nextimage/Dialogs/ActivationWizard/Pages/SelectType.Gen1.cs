/*
 * A wizard page where the user picks online or manual activation, and which can also start a
 * native worker through PInvoke.ManagedWorkThread1. The worker reports back through three
 * callbacks that may arrive off the UI thread, so each handler first re-queues itself onto the UI
 * thread with BeginInvoke. The handlers then update the progress box, set the two choice buttons
 * and forward the state through evButtonHandler, or turn the native next-state number into a
 * wizard page that is raised through evNextStep. Clicking a choice button raises evButtonSelector
 * with true for online and false for manual.
 */
namespace NEXTImage.Dialogs.ActivationWizard.Pages
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using Ctx;
    using CtxLog;

    public class SelectType : UserControl
    {
        /// <summary>
        /// Holding the callback structure in a field keeps its delegates referenced by this control
        /// after GetPreActivation returns.
        /// </summary>
        private PInvoke.SAWCallbacks callbacks;
        public delegate void NextStepHandler(FormActivationWizard.ePAGE next);
        public event NextStepHandler evNextStep;
        public delegate void ButtonHandler(bool cancel, bool ok);
        public event ButtonHandler evButtonHandler;

        private System.ComponentModel.IContainer components = null;
        private IxroRo.TextBoxSimple textBoxIntro;
        private IxroRo.TextBoxSimple textBoxWhat;
        private System.Windows.Forms.Button buttonOnline;
        private System.Windows.Forms.Button buttonManual;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.TextBoxSimple textBoxProgress;
        private IxroRo.TextBoxSimple textBoxIntro1;

        public SelectType()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Replace swaps every "{0}", so with oob 30 the text "{0} days" becomes "30 days"; once
        /// swapped the placeholder is gone and later calls change nothing.
        /// </summary>
        public void SetInfo(string serial, int oob)
        {
            textBoxIntro.Text = textBoxIntro.Text.Replace("{0}", oob.ToString());
            textBoxIntro1.Text = textBoxIntro1.Text.Replace("{0}", serial);
        }
        public bool GetPreActivation()
        {
            // A fresh callback structure is built on every call, so the field replaces any earlier
            // one.
            callbacks = new PInvoke.SAWCallbacks();
            callbacks.setMessageEventHandler = new PInvoke.SetMessageEventHandler(OnSetMessage);
            callbacks.enableButtonsEventHandler = new PInvoke.EnableButtonsEventHandler(OnEnableButtons);
            callbacks.nextStepEventHandler = new PInvoke.NextStepEventHandler(OnNextStep);

            // Only a native return of 0 counts as success here, unlike Serial.SetSerial, which
            // treats a nonzero result as success.
            if (PInvoke.ManagedWorkThread1(ref callbacks) == 0)
            {
                return true;
            }
            return false;
        }
        public void SetUpgradeMode()
        {
            // This replaces the whole intro text, including any "{0}" that SetInfo has not yet
            // filled.
            textBoxIntro.Text = Properties.Resources.ContactForUpgrade;
        }
        protected void EnableButtons(bool Enable)
        {
            buttonOnline.Enabled = Enable;
            buttonManual.Enabled = Enable;
        }
        protected void SetMessageOut(string message, Color color)
        {
            textBoxProgress.Text = message;
            textBoxProgress.ForeColor = color;
            textBoxProgress.Refresh();
        }
        /// <summary>
        /// When the call comes from another thread, the message is read only when the queued action
        /// runs on the UI thread, not at the moment of the callback.
        /// </summary>
        protected void OnSetMessage(System.Text.StringBuilder message)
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
        /// Both choice buttons follow the cancel flag, and listeners always receive false for ok;
        /// the ok argument is passed only into the re-queued call.
        /// </summary>
        protected void OnEnableButtons(bool cancel, bool ok)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new System.Action(() =>
                {
                    OnEnableButtons(cancel, ok);
                }));
                // Returning here means the handler body runs once, on the UI thread, from the
                // queued call.
                return;
            }
            EnableButtons(cancel);
            {
                if (evButtonHandler != null)
                    evButtonHandler(cancel, false);
            }
        }
        /// <summary>
        /// The current argument is not consulted; only next selects the page, and without a
        /// listener nothing happens, not even the error log.
        /// </summary>
        protected void OnNextStep(int next, int current)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new System.Action(() =>
                {
                    OnNextStep(next, current);
                }));
                return;
            }
            if (evNextStep != null)
            {
                switch (next)
                {
                    case 2/*STATE_STEP_1_REGISTER*/:
                        evNextStep(FormActivationWizard.ePAGE.REGISTER);
                        break;
                    case 3/*STATE_STEP_2_DLGONLINE*/:
                        evNextStep(FormActivationWizard.ePAGE.ONLINE);
                        break;
                    case 4/*STATE_FAILED*/:
                        evNextStep(FormActivationWizard.ePAGE.FAILED);
                        break;
                    // Any unmapped state is logged and treated as failure; for example next = 7
                    // logs "Error: Next state is 7" and moves to FAILED.
                    default:
                        CtxLog.Log.WriteLine(CtxLog.Log.Level.ERROR, "Error: Next state is " + next.ToString());
                        evNextStep(FormActivationWizard.ePAGE.FAILED);
                        break;
                }
            }
        }
        public delegate void ButtonSelectorHandler(bool Online);
        public event ButtonSelectorHandler evButtonSelector;
        private void buttonOnline_Click(object sender, EventArgs e)
        {
            if (evButtonSelector != null)
                evButtonSelector(true);
        }

        private void buttonManual_Click(object sender, EventArgs e)
        {
            if (evButtonSelector != null)
                evButtonSelector(false);
        }

        private void tableLayoutPanelSimple1_Paint(object sender, PaintEventArgs e)
        {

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectType));
            textBoxIntro = new IxroRo.TextBoxSimple();
            textBoxWhat = new IxroRo.TextBoxSimple();
            buttonOnline = new System.Windows.Forms.Button();
            buttonManual = new System.Windows.Forms.Button();
            tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            textBoxProgress = new IxroRo.TextBoxSimple();
            textBoxIntro1 = new IxroRo.TextBoxSimple();
            tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // textBoxIntro
            textBoxIntro.AcceptsReturn = true;
            resources.ApplyResources(textBoxIntro, "textBoxIntro");
            textBoxIntro.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBoxIntro.Name = "textBoxIntro";
            textBoxIntro.ReadOnly = true;
            textBoxIntro.TabStop = false;
            // textBoxWhat
            textBoxWhat.AcceptsReturn = true;
            resources.ApplyResources(textBoxWhat, "textBoxWhat");
            textBoxWhat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBoxWhat.Name = "textBoxWhat";
            textBoxWhat.ReadOnly = true;
            textBoxWhat.TabStop = false;
            // buttonOnline
            resources.ApplyResources(buttonOnline, "buttonOnline");
            buttonOnline.Image = Properties.Resources.Internet;
            buttonOnline.Name = "buttonOnline";
            buttonOnline.UseVisualStyleBackColor = true;
            buttonOnline.Click += new System.EventHandler(buttonOnline_Click);
            // buttonManual
            resources.ApplyResources(buttonManual, "buttonManual");
            buttonManual.Image = Properties.Resources.Manual;
            buttonManual.Name = "buttonManual";
            buttonManual.UseVisualStyleBackColor = true;
            buttonManual.Click += new System.EventHandler(buttonManual_Click);
            // tableLayoutPanelSimple1
            resources.ApplyResources(tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            tableLayoutPanelSimple1.Controls.Add(buttonManual, 3, 0);
            tableLayoutPanelSimple1.Controls.Add(buttonOnline, 1, 0);
            tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // textBoxProgress
            resources.ApplyResources(textBoxProgress, "textBoxProgress");
            textBoxProgress.BackColor = System.Drawing.SystemColors.Control;
            textBoxProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBoxProgress.Name = "textBoxProgress";
            textBoxProgress.ReadOnly = true;
            textBoxProgress.TabStop = false;
            // textBoxIntro1
            textBoxIntro1.AcceptsReturn = true;
            resources.ApplyResources(textBoxIntro1, "textBoxIntro1");
            textBoxIntro1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBoxIntro1.Name = "textBoxIntro1";
            textBoxIntro1.ReadOnly = true;
            textBoxIntro1.TabStop = false;
            // SelectType
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(textBoxIntro1);
            this.Controls.Add(textBoxProgress);
            this.Controls.Add(tableLayoutPanelSimple1);
            this.Controls.Add(textBoxWhat);
            this.Controls.Add(textBoxIntro);
            this.Name = "SelectType";
            tableLayoutPanelSimple1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
