/*
 * Modal dialog that sets the local date, time and time zone. Run shows only a warning outside the
 * embedded edition; otherwise it builds the dialog, scales its font and shows it. On construction
 * the fields are filled from the clock and the time zone list, and a 250 ms timer keeps the time
 * fields current until the user enters one of them. Changing the year or month caps the day field.
 * OK applies the zone and adjustment flag, then the local time, then refreshes cached culture
 * data.
 */
using TELSALIA.Logic.OS;
using TELSALIA.Logic.OS.Setup;
using Nextimage.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using IxroRo;

namespace Nextimage.Dialogs
{
  
  public class DateTimeSetupDialog : Form
  {
    /// <summary>
    /// Private, so Run is the only way in; InitializeComponent must run first because Initialize
    /// uses the controls it creates.
    /// </summary>
    private DateTimeSetupDialog()
    {
        InitializeComponent();
        Initialize();
    }

        #region Overrides

        /// <summary>
        /// The timer is not held in components, so it is disposed separately here.
        /// </summary>
        protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        components?.Dispose();
        updateTimeTimer?.Dispose();
      }

      base.Dispose(disposing);
    }

        #endregion

        #region Public methods

        /// <summary>
        /// Outside the embedded edition nothing is changed, yet OK is returned.
        /// </summary>
        public static DialogResult Run(IWin32Window parent)
    {
      if (!SystemOptions.IsEmbeddedEdition)
      {
        IxroRo.MessageBox.MessageBox.ShowDialog(parent, Resources.EmbeddedOnlyFeatureText, Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return DialogResult.OK;
      }

      using (DateTimeSetupDialog dlg = new DateTimeSetupDialog())
      {
        ControlHelper.ScaleFont(dlg, null);
        return dlg.ShowDialog(parent);
      }
    }

        #endregion

        #region Private methods

        private void Initialize()
    {
        // Hooked before UpdateDate, so setting year and month there recomputes the day maximum
        // before the day is set.
        numericUpDownYear.ValueChanged += (_, __) => 
        { UpdateDaysInMonth(); };
        numericUpDownMonth.ValueChanged += (_, __) =>
        { UpdateDaysInMonth(); };

        UpdateDate();
        UpdateTime();
        UpdateTimezone();

        updateTimeTimer = new Timer();
        updateTimeTimer.Tick += (_, __) =>
        { UpdateTime(); };
        // Each tick refreshes the hour, minute and second fields from the clock.
        updateTimeTimer.Interval = 250;

        // Entering any time field stops the timer, and nothing restarts it, so user edits are not
        // overwritten.
        numericUpDownHour.Enter += (_, __) =>
        { updateTimeTimer.Stop(); };
        numericUpDownMinute.Enter += (_, __) =>
        { updateTimeTimer.Stop(); };
        numericUpDownSecond.Enter += (_, __) =>
        { updateTimeTimer.Stop(); };

        updateTimeTimer.Start();
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      updateTimeTimer.Stop();

      // The box and the flag have opposite senses, so the flag passed is the inverse of Checked.
      // UpdateTimezone inverts it the same way when loading, and the two must change together. The index
      // is valid only while timeZones stays in the same order as the menu items added from it.
      TimeZoneSetup.Set(timeZones[dropDownTextBoxMenuTimezone.SelectedIndex], checkBoxAutomaticAdjustment.Checked == false);

      // The day cannot exceed the month's length because UpdateDaysInMonth caps it, so this
      // constructor gets a valid date.
      DateTimeSetup.SetLocalTime(new DateTime((int)numericUpDownYear.Value, (int)numericUpDownMonth.Value, (int)numericUpDownDay.Value, (int)numericUpDownHour.Value, (int)numericUpDownMinute.Value, (int)numericUpDownSecond.Value));
   
      // Refreshes cached culture and time zone information so this process sees the new settings.
      CultureInfo.CurrentCulture.ClearCachedData();
      this.DialogResult = DialogResult.OK;
      Close();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Called once at startup and on every timer tick.
    /// </summary>
    private void UpdateTime()
    {
        DateTime now = DateTime.Now;
        numericUpDownHour.Value = now.Hour;
        numericUpDownMinute.Value = now.Minute;
        numericUpDownSecond.Value = now.Second;
    }

    private void UpdateDate()
    {
        DateTime now = DateTime.Now;
        numericUpDownYear.Value = now.Year;
        numericUpDownMonth.Value = now.Month;
        numericUpDownDay.Value = now.Day;
    }

    /// <summary>
    /// Example: day 31, then month set to 2 in 2023, gives a maximum of 28 and the day drops to 28.
    /// </summary>
    private void UpdateDaysInMonth()
    {       
        numericUpDownDay.Maximum = DateTime.DaysInMonth((int)numericUpDownYear.Value, (int)numericUpDownMonth.Value);
        numericUpDownDay.Value = Math.Min(numericUpDownDay.Value, numericUpDownDay.Maximum);
    }

    /// <summary>
    /// The menu is built from timeZones in the same order, so a menu index maps to a list entry.
    /// The current zone is selected by display name.
    /// </summary>
    private void UpdateTimezone()
    {
        timeZones = TimeZoneSetup.GetList();
        dropDownTextBoxMenuTimezone.MenuItemsClear();
        dropDownTextBoxMenuTimezone.MenuItemsAddRange(timeZones.Select(x => x.DisplayName).ToArray());
        bool isAutomaticAdjustment = false;
        var current = TimeZoneSetup.GetCurrent(ref isAutomaticAdjustment);
        dropDownTextBoxMenuTimezone.SelectedString = current.DisplayName;
        checkBoxAutomaticAdjustment.Checked = isAutomaticAdjustment == false;
    }

    /// <summary>
    /// Replaces the designer's button colours when the form loads.
    /// </summary>
    private void DateTimeSetupDialog_Load(object sender, EventArgs e)
    {
        buttonCancel.BackColor = Color.DimGray;
        buttonOK.BackColor = Color.DimGray;
    }

    /// <summary>
    /// Year allows 2010 to 2110 and hour 0 to 23; the preset values are replaced by the current
    /// date and time in Initialize.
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
        this.buttonOK.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
        this.buttonOK.FlatAppearance.BorderSize = 0;
        this.buttonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
        this.buttonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
        this.buttonOK.Header = false;
        this.buttonOK.IgnoreSwipe = true;
        this.buttonOK.Name = "buttonOK";
        this.buttonOK.UseVisualStyleBackColor = false;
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
        this.labelYear.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
        this.labelYear.Name = "labelYear";
        // 
        // labelMonth
        // 
        resources.ApplyResources(this.labelMonth, "labelMonth");
        this.labelMonth.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
        this.labelMonth.Name = "labelMonth";
        // 
        // labelDay
        // 
        resources.ApplyResources(this.labelDay, "labelDay");
        this.labelDay.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
        this.labelDay.Name = "labelDay";
        // 
        // labelHour
        // 
        resources.ApplyResources(this.labelHour, "labelHour");
        this.labelHour.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
        this.labelHour.Name = "labelHour";
        // 
        // labelMinute
        // 
        resources.ApplyResources(this.labelMinute, "labelMinute");
        this.labelMinute.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
        this.labelMinute.Name = "labelMinute";
        // 
        // labelSecond
        // 
        resources.ApplyResources(this.labelSecond, "labelSecond");
        this.labelSecond.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
        this.labelSecond.Name = "labelSecond";
        // 
        // labelSimple7
        // 
        resources.ApplyResources(this.labelSimple7, "labelSimple7");
        this.labelSimple7.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
        this.labelSimple7.Name = "labelSimple7";
        // 
        // labelSimple8
        // 
        resources.ApplyResources(this.labelSimple8, "labelSimple8");
        this.labelSimple8.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
        this.labelSimple8.Name = "labelSimple8";
        // 
        // labelSimple9
        // 
        resources.ApplyResources(this.labelSimple9, "labelSimple9");
        this.labelSimple9.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
        this.labelSimple9.Name = "labelSimple9";
        // 
        // labelSimple10
        // 
        resources.ApplyResources(this.labelSimple10, "labelSimple10");
        this.labelSimple10.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
        this.labelSimple10.Name = "labelSimple10";
        // 
        // dropDownTextBoxMenuTimezone
        // 
        resources.ApplyResources(this.dropDownTextBoxMenuTimezone, "dropDownTextBoxMenuTimezone");
        this.tableLayoutPanel1.SetColumnSpan(this.dropDownTextBoxMenuTimezone, 5);
        this.dropDownTextBoxMenuTimezone.DropDownEnable = true;
        this.dropDownTextBoxMenuTimezone.ForeColorDisabled = System.Drawing.Color.White;
        this.dropDownTextBoxMenuTimezone.Name = "dropDownTextBoxMenuTimezone";
        this.dropDownTextBoxMenuTimezone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // checkBoxAutomaticAdjustment
        // 
        resources.ApplyResources(this.checkBoxAutomaticAdjustment, "checkBoxAutomaticAdjustment");
        this.checkBoxAutomaticAdjustment.BackColor = System.Drawing.Color.Transparent;
        this.tableLayoutPanel1.SetColumnSpan(this.checkBoxAutomaticAdjustment, 5);
        this.checkBoxAutomaticAdjustment.Name = "checkBoxAutomaticAdjustment";
        this.checkBoxAutomaticAdjustment.UseVisualStyleBackColor = true;
        // 
        // numericUpDownYear
        // 
        resources.ApplyResources(this.numericUpDownYear, "numericUpDownYear");
        this.numericUpDownYear.AutoValidation = true;
        this.numericUpDownYear.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
        this.numericUpDownYear.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.numericUpDownYear.ForeColor = System.Drawing.Color.White;
        this.numericUpDownYear.Maximum = new decimal(new int[] { 2110, 0, 0, 0 });
        this.numericUpDownYear.Minimum = new decimal(new int[] { 2010, 0, 0, 0 });
        this.numericUpDownYear.Name = "numericUpDownYear";
        this.numericUpDownYear.ValidationDelay = 1500;
        this.numericUpDownYear.Value = new decimal(new int[] { 2012, 0, 0, 0 });
        // 
        // numericUpDownMonth
        // 
        resources.ApplyResources(this.numericUpDownMonth, "numericUpDownMonth");
        this.numericUpDownMonth.AutoValidation = true;
        this.numericUpDownMonth.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
        this.numericUpDownMonth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.numericUpDownMonth.ForeColor = System.Drawing.Color.White;
        this.numericUpDownMonth.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
        this.numericUpDownMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        this.numericUpDownMonth.Name = "numericUpDownMonth";
        this.numericUpDownMonth.ValidationDelay = 1500;
        this.numericUpDownMonth.Value = new decimal(new int[] { 12, 0, 0, 0 });
        // 
        // numericUpDownDay
        // 
        resources.ApplyResources(this.numericUpDownDay, "numericUpDownDay");
        this.numericUpDownDay.AutoValidation = true;
        this.numericUpDownDay.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
        this.numericUpDownDay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.numericUpDownDay.ForeColor = System.Drawing.Color.White;
        this.numericUpDownDay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
        this.numericUpDownDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        this.numericUpDownDay.Name = "numericUpDownDay";
        this.numericUpDownDay.ValidationDelay = 1500;
        this.numericUpDownDay.Value = new decimal(new int[] { 12, 0, 0, 0 });
        // 
        // numericUpDownHour
        // 
        resources.ApplyResources(this.numericUpDownHour, "numericUpDownHour");
        this.numericUpDownHour.AutoValidation = true;
        this.numericUpDownHour.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
        this.numericUpDownHour.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.numericUpDownHour.ForeColor = System.Drawing.Color.White;
        this.numericUpDownHour.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
        this.numericUpDownHour.Name = "numericUpDownHour";
        this.numericUpDownHour.ValidationDelay = 1500;
        this.numericUpDownHour.Value = new decimal(new int[] { 12, 0, 0, 0 });
        // 
        // numericUpDownMinute
        // 
        resources.ApplyResources(this.numericUpDownMinute, "numericUpDownMinute");
        this.numericUpDownMinute.AutoValidation = true;
        this.numericUpDownMinute.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
        this.numericUpDownMinute.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.numericUpDownMinute.ForeColor = System.Drawing.Color.White;
        this.numericUpDownMinute.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
        this.numericUpDownMinute.Name = "numericUpDownMinute";
        this.numericUpDownMinute.ValidationDelay = 1500;
        this.numericUpDownMinute.Value = new decimal(new int[] { 12, 0, 0, 0 });
        // 
        // numericUpDownSecond
        // 
        resources.ApplyResources(this.numericUpDownSecond, "numericUpDownSecond");
        this.numericUpDownSecond.AutoValidation = true;
        this.numericUpDownSecond.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
        this.numericUpDownSecond.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.numericUpDownSecond.ForeColor = System.Drawing.Color.White;
        this.numericUpDownSecond.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
        this.numericUpDownSecond.Name = "numericUpDownSecond";
        this.numericUpDownSecond.ValidationDelay = 1500;
        this.numericUpDownSecond.Value = new decimal(new int[] { 12, 0, 0, 0 });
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
        this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttonCancel.FlatAppearance.BorderSize = 0;
        this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
        this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
        this.buttonCancel.Header = false;
        this.buttonCancel.IgnoreSwipe = true;
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.UseVisualStyleBackColor = false;
        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // DateTimeSetupDialog
        // 
        this.AcceptButton = this.buttonOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
        this.CancelButton = this.buttonCancel;
        this.ControlBox = false;
        this.Controls.Add(this.tableLayoutPanel1);
        this.ForeColor = System.Drawing.Color.White;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Name = "DateTimeSetupDialog";
        this.Load += new System.EventHandler(this.DateTimeSetupDialog_Load);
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

    #region Private data

    private System.ComponentModel.IContainer components;
    private Timer updateTimeTimer;
    /// <summary>
    /// Kept in the same order as the time zone menu items.
    /// </summary>
    private List<TimeZoneSetup.TimeZoneInfo> timeZones;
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
    private ButtonSimple buttonCancel;
    private CheckBoxSimple checkBoxAutomaticAdjustment;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private IxroRo.NumericUpDown numericUpDownYear;
    private IxroRo.NumericUpDown numericUpDownMonth;
    private IxroRo.NumericUpDown numericUpDownDay;
    private IxroRo.NumericUpDown numericUpDownHour;
    private IxroRo.NumericUpDown numericUpDownMinute;
    private IxroRo.NumericUpDown numericUpDownSecond;
    private Panel panel1;

    #endregion
  }
}
