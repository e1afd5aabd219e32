namespace NEXTImage.Dialogs.ActivationWizard.Pages
{
    partial class Register
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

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
            resources.ApplyResources(this.textBoxCompany, "textBoxCompany");
            this.textBoxCompany.Name = "textBoxCompany";
            // 
            // textBoxFirst
            // 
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
            this.dropDownCountry.BackColor = System.Drawing.SystemColors.Window;
            this.dropDownCountry.DropDownEnable = true;
            this.dropDownCountry.ForeColorDisabled = System.Drawing.Color.Black;
            resources.ApplyResources(this.dropDownCountry, "dropDownCountry");
            this.dropDownCountry.Name = "dropDownCountry";
            this.dropDownCountry.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.dropDownCountry.TextBoxReadOnly = true;
            // 
            // checkBoxMail
            // 
            resources.ApplyResources(this.checkBoxMail, "checkBoxMail");
            this.checkBoxMail.Checked = true;
            this.checkBoxMail.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMail.Name = "checkBoxMail";
            this.checkBoxMail.UseVisualStyleBackColor = true;
            // 
            // Register
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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
            this.Name = "Register";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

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
