/*
 * A user control that edits a date either through a standard DateTimePicker or through separate
 * day, month and year numeric fields, chosen by UseSimpleDateTimePicker. In field mode the date is
 * kept in lastValidDate and pushed into the fields by UpdateTextFields. IsValidDate reads the
 * fields back and stores the result through Value. OnLoad and the mode setter both call
 * UpdateVisibleTimePicker so that exactly one of the two editors is visible.
 */
using System;
using System.Windows.Forms;

namespace IxroRo;

public partial class GalretiaDateTimePicker : UserControl
{
    private bool useSimpleDateTimePicker;
    /// <summary>
    /// Holds the date while the numeric fields are in use; Value reads and writes it only in that
    /// mode.
    /// </summary>
    private DateTime lastValidDate;
    private bool isUpdating;

    public GalretiaDateTimePicker()
    {
        InitializeComponent();
        // The mode flag is still false here, so this sets the picker's date.
        Value = DateTime.Now;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        UpdateVisibleTimePicker();
    }

    public bool UseSimpleDateTimePicker
    {
        get { return useSimpleDateTimePicker; }
        set
        {
            // When switching into field mode, the picker's current date seeds the fields;
            // switching back leaves the picker with its own earlier value.
            if (value && !useSimpleDateTimePicker)
            {
                lastValidDate = dateTimePicker1.Value;
                UpdateTextFields();
            }
            useSimpleDateTimePicker = value;
            UpdateVisibleTimePicker();
        }
    }

    private void UpdateVisibleTimePicker()
    {
        tlp_datapickertoutch.Visible = UseSimpleDateTimePicker;
        dateTimePicker1.Visible = !UseSimpleDateTimePicker;
    }

    public DateTime Value
    {
        get
        {
            return UseSimpleDateTimePicker ? lastValidDate : dateTimePicker1.Value;
        }
        set
        {
            if (UseSimpleDateTimePicker)
            {
                // The fields are rewritten only when the date actually changes.
                if (lastValidDate != value)
                {
                    lastValidDate = value;
                    UpdateTextFields();
                }
            }
            else
            {
                dateTimePicker1.Value = value;
            }
        }
    }

    private void UpdateTextFields()
    {
        // Prevents re-entry while the three fields are being written.
        if (isUpdating)
        {
            return;
        }

        isUpdating = true;

        numericUpDownDay.Text = lastValidDate.Day.ToString();
        numericUpDownMonth.Text = lastValidDate.Month.ToString();
        numericUpDownYear.Text = lastValidDate.Year.ToString();

        isUpdating = false;
    }

    public bool IsValidDate
    {
        get
        {
            // Always true in picker mode. In field mode, day 31 with month 2 makes the DateTime
            // constructor throw, so the result is false.
            return !UseSimpleDateTimePicker || ReadDateTimeFromTextBoxes();
        }
    }

    private bool ReadDateTimeFromTextBoxes()
    {
        try
        {
            int day = Convert.ToInt32(numericUpDownDay.Value);
            int month = Convert.ToInt32(numericUpDownMonth.Value);
            int year = Convert.ToInt32(numericUpDownYear.Value);
            // In field mode this stores the date in lastValidDate and refreshes the fields if it
            // differs.
            Value = new DateTime(year, month, day);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
