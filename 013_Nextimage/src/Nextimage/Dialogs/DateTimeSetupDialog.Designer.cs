namespace NEXTImage.Dialogs
{
    partial class DateTimeSetupDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateTimeSetupDialog));
            this.buttonOK = new IxroRo.ButtonSimple();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelYear = new IxroRo.LabelSimple();
            this.labelMonth = new IxroRo.LabelSimple();
            this.labelDay = new IxroRo.LabelSimple();
            this.labelHour = new IxroRo.LabelSimple();
            this.labelMinute = new IxroRo.LabelSimple();
            this.labelSecond = new IxroRo.LabelSimple();
            this.labelSimple7 = new IxroRo.LabelSimple();
            this.labelSimple8 = new IxroRo.LabelSimple();
            this.labelSimple9 = new IxroRo.LabelSimple();
            this.labelSimple10 = new IxroRo.LabelSimple();
            this.dropDownTextBoxMenuTimezone = new IxroRo.ComboBox();
            this.checkBoxAutomaticAdjustment = new IxroRo.CheckBoxSimple();
            this.numericUpDownYear = new IxroRo.NumericUpDown();
            this.numericUpDownMonth = new IxroRo.NumericUpDown();
            this.numericUpDownDay = new IxroRo.NumericUpDown();
            this.numericUpDownHour = new IxroRo.NumericUpDown();
            this.numericUpDownMinute = new IxroRo.NumericUpDown();
            this.numericUpDownSecond = new IxroRo.NumericUpDown();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCancel = new IxroRo.ButtonSimple();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSecond)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Header = false;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelYear, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelMonth, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelDay, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelHour, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelMinute, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelSecond, 4, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelSimple7, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelSimple8, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelSimple9, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelSimple10, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.dropDownTextBoxMenuTimezone, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxAutomaticAdjustment, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownYear, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownMonth, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownDay, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownHour, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownMinute, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownSecond, 4, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 8);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelYear
            // 
            resources.ApplyResources(this.labelYear, "labelYear");
            this.labelYear.Name = "labelYear";
            // 
            // labelMonth
            // 
            resources.ApplyResources(this.labelMonth, "labelMonth");
            this.labelMonth.Name = "labelMonth";
            // 
            // labelDay
            // 
            resources.ApplyResources(this.labelDay, "labelDay");
            this.labelDay.Name = "labelDay";
            // 
            // labelHour
            // 
            resources.ApplyResources(this.labelHour, "labelHour");
            this.labelHour.Name = "labelHour";
            // 
            // labelMinute
            // 
            resources.ApplyResources(this.labelMinute, "labelMinute");
            this.labelMinute.Name = "labelMinute";
            // 
            // labelSecond
            // 
            resources.ApplyResources(this.labelSecond, "labelSecond");
            this.labelSecond.Name = "labelSecond";
            // 
            // labelSimple7
            // 
            resources.ApplyResources(this.labelSimple7, "labelSimple7");
            this.labelSimple7.Name = "labelSimple7";
            // 
            // labelSimple8
            // 
            resources.ApplyResources(this.labelSimple8, "labelSimple8");
            this.labelSimple8.Name = "labelSimple8";
            // 
            // labelSimple9
            // 
            resources.ApplyResources(this.labelSimple9, "labelSimple9");
            this.labelSimple9.Name = "labelSimple9";
            // 
            // labelSimple10
            // 
            resources.ApplyResources(this.labelSimple10, "labelSimple10");
            this.labelSimple10.Name = "labelSimple10";
            // 
            // dropDownTextBoxMenuTimezone
            // 
            resources.ApplyResources(this.dropDownTextBoxMenuTimezone, "dropDownTextBoxMenuTimezone");
            this.tableLayoutPanel1.SetColumnSpan(this.dropDownTextBoxMenuTimezone, 5);
            this.dropDownTextBoxMenuTimezone.DropDownEnable = true;
            this.dropDownTextBoxMenuTimezone.ForeColorDisabled = System.Drawing.Color.Black;
            this.dropDownTextBoxMenuTimezone.Name = "dropDownTextBoxMenuTimezone";
            this.dropDownTextBoxMenuTimezone.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // checkBoxAutomaticAdjustment
            // 
            resources.ApplyResources(this.checkBoxAutomaticAdjustment, "checkBoxAutomaticAdjustment");
            this.tableLayoutPanel1.SetColumnSpan(this.checkBoxAutomaticAdjustment, 5);
            this.checkBoxAutomaticAdjustment.Name = "checkBoxAutomaticAdjustment";
            this.checkBoxAutomaticAdjustment.UseVisualStyleBackColor = true;
            // 
            // numericUpDownYear
            // 
            resources.ApplyResources(this.numericUpDownYear, "numericUpDownYear");
            this.numericUpDownYear.AutoValidation = true;
            this.numericUpDownYear.Maximum = new decimal(new int[] {
            2110,
            0,
            0,
            0});
            this.numericUpDownYear.Minimum = new decimal(new int[] {
            2010,
            0,
            0,
            0});
            this.numericUpDownYear.Name = "numericUpDownYear";
            this.numericUpDownYear.ValidationDelay = 1500;
            this.numericUpDownYear.Value = new decimal(new int[] {
            2012,
            0,
            0,
            0});
            // 
            // numericUpDownMonth
            // 
            resources.ApplyResources(this.numericUpDownMonth, "numericUpDownMonth");
            this.numericUpDownMonth.AutoValidation = true;
            this.numericUpDownMonth.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.numericUpDownMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownMonth.Name = "numericUpDownMonth";
            this.numericUpDownMonth.ValidationDelay = 1500;
            this.numericUpDownMonth.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // numericUpDownDay
            // 
            resources.ApplyResources(this.numericUpDownDay, "numericUpDownDay");
            this.numericUpDownDay.AutoValidation = true;
            this.numericUpDownDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.numericUpDownDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownDay.Name = "numericUpDownDay";
            this.numericUpDownDay.ValidationDelay = 1500;
            this.numericUpDownDay.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // numericUpDownHour
            // 
            resources.ApplyResources(this.numericUpDownHour, "numericUpDownHour");
            this.numericUpDownHour.AutoValidation = true;
            this.numericUpDownHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.numericUpDownHour.Name = "numericUpDownHour";
            this.numericUpDownHour.ValidationDelay = 1500;
            this.numericUpDownHour.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // numericUpDownMinute
            // 
            resources.ApplyResources(this.numericUpDownMinute, "numericUpDownMinute");
            this.numericUpDownMinute.AutoValidation = true;
            this.numericUpDownMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownMinute.Name = "numericUpDownMinute";
            this.numericUpDownMinute.ValidationDelay = 1500;
            this.numericUpDownMinute.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // numericUpDownSecond
            // 
            resources.ApplyResources(this.numericUpDownSecond, "numericUpDownSecond");
            this.numericUpDownSecond.AutoValidation = true;
            this.numericUpDownSecond.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownSecond.Name = "numericUpDownSecond";
            this.numericUpDownSecond.ValidationDelay = 1500;
            this.numericUpDownSecond.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 5);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Name = "panel1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Header = false;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // DateTimeSetupDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DateTimeSetupDialog";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSecond)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IxroRo.ButtonSimple buttonOK;
        private IxroRo.LabelSimple labelYear;
        private IxroRo.LabelSimple labelMonth;
        private IxroRo.LabelSimple labelDay;
        private IxroRo.LabelSimple labelHour;
        private IxroRo.LabelSimple labelMinute;
        private IxroRo.LabelSimple labelSecond;
        private IxroRo.LabelSimple labelSimple7;
        private IxroRo.LabelSimple labelSimple8;
        private IxroRo.LabelSimple labelSimple9;
        private IxroRo.LabelSimple labelSimple10;
        private IxroRo.ComboBox dropDownTextBoxMenuTimezone;
        private IxroRo.ButtonSimple buttonCancel;
        private IxroRo.CheckBoxSimple checkBoxAutomaticAdjustment;
        private IxroRo.NumericUpDown numericUpDownYear;
        private IxroRo.NumericUpDown numericUpDownMonth;
        private IxroRo.NumericUpDown numericUpDownDay;
        private IxroRo.NumericUpDown numericUpDownHour;
        private IxroRo.NumericUpDown numericUpDownMinute;
        private IxroRo.NumericUpDown numericUpDownSecond;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
    }
}
