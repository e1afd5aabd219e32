/*
 * Collects registration details and hands them to native code as one tab-separated record. The
 * constructor builds the controls and fills the country list, and SetInfo puts the serial into the
 * intro text. Submit packs the fields and starts the native call with OnNextStep as the callback.
 * That callback is moved to the UI thread and raised as evNextStep.
 */
using IxroRo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using static Nextimage.Dialogs.ActivationWizard.FormActivationWizard;

namespace Nextimage.Dialogs.ActivationWizard.Pages
{
    public class Register : UserControl
    {
        /// <summary>
        /// Tab character, written after every field of the record.
        /// </summary>
        private const char TOKEN = (char)9;

        /// <summary>
        /// Kept in a field so the delegate passed to native code stays referenced while this page
        /// exists.
        /// </summary>
        private PInvoke.SAWCallbacks callbacks;

        #region StateMachine Event Handlers

        public delegate void NextStepHandler(bool Success);
        public event NextStepHandler evNextStep;

        #endregion


        public Register()
        {
            this.InitializeComponent();
            // Must come after InitializeComponent, which creates dropDownCountry.
            this.UpdateContries();
        }

        public void SetInfo(string serial)
        {
            // Replaces every "{0}", so a second call has nothing left to replace unless the serial
            // itself contains "{0}".
            textBoxIntro.Text = textBoxIntro.Text.Replace("{0}", serial);
        }


        private void UpdateContries()
        {
            // Clearing first stops repeated calls from listing countries twice.
            this.dropDownCountry.MenuItemsClear();
            this.dropDownCountry.MenuItemsAddRange(Helpers.Countries.GetCountries());
        }

        public Boolean Submit()
        {

            // Builds 14 tab-terminated fields: company, first name, last name, email, country,
            // eight single spaces, then the mail flag. Text fields get a trailing space and an
            // unselected country becomes a single space, so an empty box yields " \t" and no field
            // is empty.
            StringBuilder sb = new StringBuilder(2048);

            sb.Append(this.textBoxCompany.Text + " ");
            sb.Append(TOKEN);
            sb.Append(this.textBoxFirst.Text + " ");
            sb.Append(TOKEN);
            sb.Append(this.textBoxLast.Text + " ");
            sb.Append(TOKEN);
            sb.Append(this.textBoxEmail.Text + " ");
            sb.Append(TOKEN);
            sb.Append(this.dropDownCountry.SelectedIndex != -1 ? this.dropDownCountry.Text : " ");
            sb.Append(TOKEN);
            sb.Append(" ");
            sb.Append(TOKEN);
            sb.Append(" ");
            sb.Append(TOKEN);
            sb.Append(" ");
            sb.Append(TOKEN);
            sb.Append(" ");
            sb.Append(TOKEN);
            sb.Append(" ");
            sb.Append(TOKEN);
            sb.Append(" ");
            sb.Append(TOKEN);
            sb.Append(" ");
            sb.Append(TOKEN);
            sb.Append(" ");
            sb.Append(TOKEN);
            // "1" when the mail box is ticked, which InitializeComponent sets as the default.
            sb.Append(this.checkBoxMail.Checked ? "1" : "0");
            sb.Append(TOKEN);


            this.callbacks = new PInvoke.SAWCallbacks();
            this.callbacks.nextStepEventHandler = this.OnNextStep;

            // A nonzero return counts as success here, while SelectType.GetPreActivation treats
            // zero as success.
            return PInvoke.ManagedWorkThread2(sb, this.callbacks.nextStepEventHandler) != 0;
        }

        #region Event Handlers
        protected void OnNextStep(int next, int current)
        {
            // Callbacks may arrive off the UI thread, so the call is queued with BeginInvoke and
            // runs again on the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.OnNextStep(next, current);
                }));
                return;
            }
            if (this.evNextStep != null)
            {
                // Always reports true, and next and current are never read.
                this.evNextStep(true);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if(disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Register));
            this.textBoxIntro = new IxroRo.TextBoxSimple();
            this.labelCompany = new System.Windows.Forms.Label();
            this.textBoxCompany = new IxroRo.TextBoxSimple();
            this.textBoxFirst = new IxroRo.TextBoxSimple();
            this.labelFirst = new System.Windows.Forms.Label();
            this.textBoxLast = new IxroRo.TextBoxSimple();
            this.labelLast = new System.Windows.Forms.Label();
            this.textBoxEmail = new IxroRo.TextBoxSimple();
            this.labelEmail = new System.Windows.Forms.Label();
            this.labelCountry = new System.Windows.Forms.Label();
            this.dropDownCountry = new IxroRo.ComboBox();
            this.checkBoxMail = new IxroRo.CheckBoxSimple();
            this.SuspendLayout();
            // 
            // textBoxIntro
            // 
            this.textBoxIntro.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxIntro, "textBoxIntro");
            this.textBoxIntro.Name = "textBoxIntro";
            this.textBoxIntro.ReadOnly = true;
            this.textBoxIntro.TabStop = false;
            // 
            // labelCompany
            // 
            resources.ApplyResources(this.labelCompany, "labelCompany");
            this.labelCompany.Name = "labelCompany";
            // 
            // textBoxCompany
            // 
            this.textBoxCompany.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxCompany.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxCompany.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxCompany, "textBoxCompany");
            this.textBoxCompany.Name = "textBoxCompany";
            // 
            // textBoxFirst
            // 
            this.textBoxFirst.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxFirst.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFirst.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxFirst, "textBoxFirst");
            this.textBoxFirst.Name = "textBoxFirst";
            // 
            // labelFirst
            // 
            resources.ApplyResources(this.labelFirst, "labelFirst");
            this.labelFirst.Name = "labelFirst";
            // 
            // textBoxLast
            // 
            this.textBoxLast.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxLast.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxLast.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxLast, "textBoxLast");
            this.textBoxLast.Name = "textBoxLast";
            // 
            // labelLast
            // 
            resources.ApplyResources(this.labelLast, "labelLast");
            this.labelLast.Name = "labelLast";
            // 
            // textBoxEmail
            // 
            this.textBoxEmail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxEmail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxEmail.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxEmail, "textBoxEmail");
            this.textBoxEmail.Name = "textBoxEmail";
            // 
            // labelEmail
            // 
            resources.ApplyResources(this.labelEmail, "labelEmail");
            this.labelEmail.Name = "labelEmail";
            // 
            // labelCountry
            // 
            resources.ApplyResources(this.labelCountry, "labelCountry");
            this.labelCountry.Name = "labelCountry";
            // 
            // dropDownCountry
            // 
            this.dropDownCountry.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.dropDownCountry.DropDownEnable = true;
            this.dropDownCountry.ForeColor = System.Drawing.Color.White;
            this.dropDownCountry.ForeColorDisabled = System.Drawing.Color.White;
            resources.ApplyResources(this.dropDownCountry, "dropDownCountry");
            this.dropDownCountry.Name = "dropDownCountry";
            this.dropDownCountry.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.dropDownCountry.TextBoxReadOnly = true;
            // 
            // checkBoxMail
            // 
            resources.ApplyResources(this.checkBoxMail, "checkBoxMail");
            this.checkBoxMail.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxMail.Checked = true;
            this.checkBoxMail.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMail.Name = "checkBoxMail";
            this.checkBoxMail.UseVisualStyleBackColor = true;
            // 
            // Register
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.Controls.Add(this.dropDownCountry);
            this.Controls.Add(this.checkBoxMail);
            this.Controls.Add(this.labelCountry);
            this.Controls.Add(this.textBoxEmail);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.textBoxLast);
            this.Controls.Add(this.labelLast);
            this.Controls.Add(this.textBoxFirst);
            this.Controls.Add(this.labelFirst);
            this.Controls.Add(this.textBoxCompany);
            this.Controls.Add(this.labelCompany);
            this.Controls.Add(this.textBoxIntro);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "Register";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        private IxroRo.TextBoxSimple textBoxIntro;
        private System.Windows.Forms.Label labelCompany;
        private IxroRo.TextBoxSimple textBoxCompany;
        private IxroRo.TextBoxSimple textBoxFirst;
        private System.Windows.Forms.Label labelFirst;
        private IxroRo.TextBoxSimple textBoxLast;
        private System.Windows.Forms.Label labelLast;
        private IxroRo.TextBoxSimple textBoxEmail;
        private System.Windows.Forms.Label labelEmail;
        private System.Windows.Forms.Label labelCountry;
        private IxroRo.ComboBox dropDownCountry;
        private IxroRo.CheckBoxSimple checkBoxMail;
    }
}
