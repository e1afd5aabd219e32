/*
 * Lets the user choose between online and manual activation and runs a native pre-activation step
 * that reports back through three callbacks. GetPreActivation registers OnSetMessage,
 * OnEnableButtons and OnNextStep. Each callback may run off the UI thread, so each one reposts
 * itself with BeginInvoke before it touches controls. Progress messages go to textBoxProgress,
 * button state is passed on to evButtonHandler, and the native next-step code is mapped to an
 * ePAGE and raised as evNextStep. The two buttons only raise evButtonSelector, with true for
 * online and false for manual.
 */
using Nextimage.Properties;
using IxroRo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using static Nextimage.Dialogs.ActivationWizard.FormActivationWizard;

namespace Nextimage.Dialogs.ActivationWizard.Pages
{
    public class SelectType : UserControl
    {
        /// <summary>
        /// Kept in a field so the callback delegates handed to native code stay referenced while
        /// the page exists.
        /// </summary>
        private PInvoke.SAWCallbacks callbacks;


        #region StateMachine Event Handlers

        public delegate void ButtonHandler(Boolean cancel, Boolean ok);
        public event ButtonHandler evButtonHandler;
        public delegate void NextStepHandler(ePAGE next);
        public event NextStepHandler evNextStep;

        #endregion

        #region UI Event Handlers
        public delegate void ButtonSelectorHandler(Boolean Online);
        public event ButtonSelectorHandler evButtonSelector;
        #endregion


        public SelectType()
        {
            this.InitializeComponent();
        }

        public void SetInfo(string serial, int oob)
        {
            // Replaces every "{0}": the first box gets the number and the second gets the serial.
            // A second call finds no placeholder left.
            this.textBoxIntro.Text = this.textBoxIntro.Text.Replace("{0}", oob.ToString());
            this.textBoxIntro1.Text = this.textBoxIntro1.Text.Replace("{0}", serial);
        }

        public Boolean GetPreActivation()
        {
            callbacks = new PInvoke.SAWCallbacks();
            callbacks.setMessageEventHandler = this.OnSetMessage;
            callbacks.enableButtonsEventHandler = this.OnEnableButtons;
            callbacks.nextStepEventHandler = this.OnNextStep;
            // The callbacks are passed by ref. Zero counts as success here, while Register.Submit
            // treats a nonzero return as success.
            if(PInvoke.ManagedWorkThread1(ref callbacks) == 0) 
            {
                return true;
            }
            return false;
        }

        public void SetUpgradeMode()
        {
            // Overwrites the whole intro text, so any substitution SetInfo made earlier is lost.
            this.textBoxIntro.Text = Resources.ContactForUpgrade;
        }

        protected void EnableButtons(Boolean Enable)
        {
            this.buttonOnline.Enabled = Enable;
            this.buttonManual.Enabled = Enable;
        }
        protected void SetMessageOut(string message, Color color)
        {
            this.textBoxProgress.Text = message;
            this.textBoxProgress.ForeColor = color;
            // Refresh repaints the box at once instead of waiting for the next paint cycle.
            this.textBoxProgress.Refresh();
        }

        #region Event Handlers
        protected void OnSetMessage(StringBuilder message)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    // ToString runs when the queued delegate executes, so it reads the builder's
                    // content at that moment, not when the callback fired. Messages appear in
                    // black, replacing the white set in InitializeComponent.
                    this.SetMessageOut(message.ToString(), Color.Black);
                }));
                return;
            }
            this.SetMessageOut(message.ToString(), Color.Black);
        }
        protected void OnEnableButtons(Boolean cancel, Boolean ok)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.OnEnableButtons(cancel, ok);
                }));
                return;
            }
            // Both buttons follow the cancel flag, and listeners always receive false for ok,
            // whatever the native side passed.
            this.EnableButtons(cancel);
            if (this.evButtonHandler != null)
            {
                this.evButtonHandler(cancel, false);
            }
        }

        protected void OnNextStep(int next, int current)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.OnNextStep(next, current);
                }));
                return;
            }
            // With no subscriber nothing happens, not even the error log for an unknown code. The
            // current argument is never read.
            if (this.evNextStep != null)
            {
                switch (next)
                {
                    case 2: // register
                        this.evNextStep(ePAGE.REGISTER);
                        break;
                    case 3://online
                        this.evNextStep(ePAGE.ONLINE);
                        break;
                    case 4: // failed
                        this.evNextStep(ePAGE.FAILED);
                        break;
                    // Any other code, such as 0 or 5, is logged with its value and then handled as
                    // a failure.
                    default: // error
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, "Error: Next state is " + next.ToString());
                        this.evNextStep(ePAGE.FAILED);
                        break;
                }
            }
        }
        private void buttonOnline_Click(object sender, EventArgs e)
        {
            if (this.evButtonSelector != null)
            {
                this.evButtonSelector(true);
            }
        }

        private void buttonManual_Click(object sender, EventArgs e)
        {
            if (this.evButtonSelector != null)
            {
                this.evButtonSelector(false);
            }
        }

        private void tableLayoutPanelSimple1_Paint(object sender, PaintEventArgs e)
        {

        }

        #endregion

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
            this.textBoxIntro = new IxroRo.TextBoxSimple();
            this.textBoxWhat = new IxroRo.TextBoxSimple();
            this.buttonOnline = new System.Windows.Forms.Button();
            this.buttonManual = new System.Windows.Forms.Button();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.textBoxProgress = new IxroRo.TextBoxSimple();
            this.textBoxIntro1 = new IxroRo.TextBoxSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxIntro
            // 
            this.textBoxIntro.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxIntro, "textBoxIntro");
            this.textBoxIntro.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxIntro.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxIntro.ForeColor = System.Drawing.Color.White;
            this.textBoxIntro.Name = "textBoxIntro";
            this.textBoxIntro.ReadOnly = true;
            this.textBoxIntro.TabStop = false;
            // 
            // textBoxWhat
            // 
            this.textBoxWhat.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxWhat, "textBoxWhat");
            this.textBoxWhat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxWhat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxWhat.ForeColor = System.Drawing.Color.White;
            this.textBoxWhat.Name = "textBoxWhat";
            this.textBoxWhat.ReadOnly = true;
            this.textBoxWhat.TabStop = false;
            // 
            // buttonOnline
            // 
            resources.ApplyResources(this.buttonOnline, "buttonOnline");
            this.buttonOnline.BackColor = System.Drawing.Color.DimGray;
            this.buttonOnline.FlatAppearance.BorderSize = 0;
            this.buttonOnline.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonOnline.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonOnline.Image = global::Nextimage.Properties.Resources.Internet;
            this.buttonOnline.Name = "buttonOnline";
            this.buttonOnline.UseVisualStyleBackColor = false;
            this.buttonOnline.Click += new System.EventHandler(this.buttonOnline_Click);
            // 
            // buttonManual
            // 
            resources.ApplyResources(this.buttonManual, "buttonManual");
            this.buttonManual.BackColor = System.Drawing.Color.DimGray;
            this.buttonManual.FlatAppearance.BorderSize = 0;
            this.buttonManual.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonManual.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonManual.Image = global::Nextimage.Properties.Resources.Manual;
            this.buttonManual.Name = "buttonManual";
            this.buttonManual.UseVisualStyleBackColor = false;
            this.buttonManual.Click += new System.EventHandler(this.buttonManual_Click);
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonManual, 3, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonOnline, 1, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // textBoxProgress
            // 
            resources.ApplyResources(this.textBoxProgress, "textBoxProgress");
            this.textBoxProgress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxProgress.ForeColor = System.Drawing.Color.White;
            this.textBoxProgress.Name = "textBoxProgress";
            this.textBoxProgress.ReadOnly = true;
            this.textBoxProgress.TabStop = false;
            // 
            // textBoxIntro1
            // 
            this.textBoxIntro1.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxIntro1, "textBoxIntro1");
            this.textBoxIntro1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxIntro1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxIntro1.ForeColor = System.Drawing.Color.White;
            this.textBoxIntro1.Name = "textBoxIntro1";
            this.textBoxIntro1.ReadOnly = true;
            this.textBoxIntro1.TabStop = false;
            // 
            // SelectType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.Controls.Add(this.textBoxIntro1);
            this.Controls.Add(this.textBoxProgress);
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.Controls.Add(this.textBoxWhat);
            this.Controls.Add(this.textBoxIntro);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "SelectType";
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        private IxroRo.TextBoxSimple textBoxIntro;
        private IxroRo.TextBoxSimple textBoxWhat;
        private System.Windows.Forms.Button buttonOnline;
        private System.Windows.Forms.Button buttonManual;
        /// <summary>
        /// Holds the two buttons: online in column 1 and manual in column 3, both in row 0.
        /// </summary>
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.TextBoxSimple textBoxProgress;
        private IxroRo.TextBoxSimple textBoxIntro1;
    }
}
