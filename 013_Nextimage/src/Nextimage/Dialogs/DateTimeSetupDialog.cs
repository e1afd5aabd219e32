/*
 * Shows a modal dialog for setting the system date, time and time zone, offered only in the
 * embedded edition. On open it fills the fields from the clock, builds the time-zone menu from
 * TimeZoneSetup's list, and starts a timer that keeps the time fields current until the user
 * focuses one of them. OK applies the chosen zone, then the entered local time, then clears cached
 * culture data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using Galretia.EmbeddedSetup;

namespace NEXTImage.Dialogs
{
    public partial class DateTimeSetupDialog : Form
    {
        #region Initialisation

        private DateTimeSetupDialog()
        {
            this.InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// Outside the embedded edition it shows a warning and returns OK without creating the
        /// dialog.
        /// </summary>
        public static DialogResult Run(IWin32Window parent)
        {
            if (!EmbeddedOptions.IsEmbeddedEdition)
            {
                IxroRo.MessageBox.Show(parent, Properties.Resources.EmbeddedOnlyFeatureText,
                    Properties.Resources.EmbeddedOnlyFeatureTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return DialogResult.OK;
            }
            var dialog = new DateTimeSetupDialog();
            IxroRo.ControlHelper.ScaleFont(dialog);
            return dialog.ShowDialog(parent);
        }

        private void Initialize()
        {
            // These handlers are attached before UpdateDate runs. Setting the year and month
            // therefore clamps the day maximum before the day is written.
            this.numericUpDownYear.ValueChanged += (_, __) => this.UpdateDaysInMonth();
            this.numericUpDownMonth.ValueChanged += (_, __) => this.UpdateDaysInMonth();
            this.UpdateDate();
            this.UpdateTime();
            this.UpdateTimezone();
            // This is a Windows Forms timer, so Tick runs on the UI thread. Every 250 ms it copies
            // the clock into the time fields and leaves the date fields alone.
            updateTimeTimer = new Timer();
            this.updateTimeTimer.Tick += delegate { this.UpdateTime(); };
            this.updateTimeTimer.Interval = 250;
            // Focusing any time field stops the refresh so the user's edits are not overwritten.
            // Nothing here restarts the timer.
            this.numericUpDownHour.Enter += delegate { this.updateTimeTimer.Stop(); };
            this.numericUpDownMinute.Enter += delegate { this.updateTimeTimer.Stop(); };
            this.numericUpDownSecond.Enter += delegate { this.updateTimeTimer.Stop(); };
            updateTimeTimer.Start();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The timer is stopped first so a tick cannot overwrite the time fields while they are
            // read.
            this.updateTimeTimer.Stop();
            // SelectedIndex maps straight into timeZones because the menu was filled from that
            // list in the same order. The second argument is the negated checkbox, matching the
            // customized flag read in UpdateTimezone.
            TimeZoneSetup.Set(timeZones[this.dropDownTextBoxMenuTimezone.SelectedIndex], !this.checkBoxAutomaticAdjustment.Checked);
            var current = new DateTime((int)this.numericUpDownYear.Value,
                (int)this.numericUpDownMonth.Value,
                (int)this.numericUpDownDay.Value,
                (int)this.numericUpDownHour.Value,
                (int)this.numericUpDownMinute.Value,
                (int)this.numericUpDownSecond.Value);
            DateTimeSetup.SetLocalTime(current);
            // Drops cached culture and time-zone data so later reads of local time use the new
            // settings.
            System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region User interface

        private void UpdateTime()
        {
            var time = DateTime.Now;
            this.numericUpDownHour.Value = time.Hour;
            this.numericUpDownMinute.Value = time.Minute;
            this.numericUpDownSecond.Value = time.Second;
        }

        private void UpdateDate()
        {
            var time = DateTime.Now;
            this.numericUpDownYear.Value = time.Year;
            this.numericUpDownMonth.Value = time.Month;
            this.numericUpDownDay.Value = time.Day;
        }

        /// <summary>
        /// Year 2023 with month 2 gives a maximum of 28, so a day of 31 drops to 28. Year 2024
        /// gives 29.
        /// </summary>
        private void UpdateDaysInMonth()
        {
            numericUpDownDay.Maximum = DateTime.DaysInMonth((int)numericUpDownYear.Value, (int)numericUpDownMonth.Value);
            numericUpDownDay.Value = Math.Min(numericUpDownDay.Value, numericUpDownDay.Maximum);
        }

        private void UpdateTimezone()
        {
            this.timeZones = TimeZoneSetup.GetList();
            this.dropDownTextBoxMenuTimezone.MenuItemsClear();
            this.dropDownTextBoxMenuTimezone.MenuItemsAddRange(this.timeZones.Select(x => x.DisplayName).ToArray());
            bool customized = false;
            var curTimezone = TimeZoneSetup.GetCurrent(out customized);
            // The current zone is selected by matching its display name. The checkbox shows the
            // inverse of the customized flag.
            this.dropDownTextBoxMenuTimezone.SelectedString = curTimezone.DisplayName;
            this.checkBoxAutomaticAdjustment.Checked = !customized;
        }

        private List<TimeZoneSetup.TimeZoneInfo> timeZones;

        private Timer updateTimeTimer;

        #endregion
    }
}
