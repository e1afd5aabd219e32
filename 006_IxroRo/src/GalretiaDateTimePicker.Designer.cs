using System.Drawing;
using System.Windows.Forms;

namespace IxroRo;

/// <summary>
/// Designer class of the GalretiaDateTimePicker.
/// </summary>
partial class GalretiaDateTimePicker
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    private LabelSimple labelSimpleDay;

    private LabelSimple labelSimpleMonth;

    private LabelSimple labelSimpleYear;

    private DateTimePicker dateTimePicker1;

    private NumericUpDown numericUpDownDay;
    private NumericUpDown numericUpDownMonth;
    private NumericUpDown numericUpDownYear;
    private TableLayoutPanelSimple tlp_datapickertoutch;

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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        dateTimePicker1 = new DateTimePicker();
        tlp_datapickertoutch = new TableLayoutPanelSimple();
        labelSimpleDay = new LabelSimple();
        numericUpDownYear = new NumericUpDown();
        numericUpDownDay = new NumericUpDown();
        labelSimpleYear = new LabelSimple();
        numericUpDownMonth = new NumericUpDown();
        labelSimpleMonth = new LabelSimple();
        tlp_datapickertoutch.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)numericUpDownYear).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDownDay).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDownMonth).BeginInit();
        SuspendLayout();
        // 
        // dateTimePicker1
        // 
        dateTimePicker1.Dock = DockStyle.Fill;
        dateTimePicker1.Location = new Point(0, 0);
        dateTimePicker1.Name = "dateTimePicker1";
        dateTimePicker1.Size = new Size(267, 20);
        dateTimePicker1.TabIndex = 6;
        // 
        // tlp_datapickertoutch
        // 
        tlp_datapickertoutch.ColumnCount = 7;
        tlp_datapickertoutch.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 4F));
        tlp_datapickertoutch.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        tlp_datapickertoutch.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
        tlp_datapickertoutch.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        tlp_datapickertoutch.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
        tlp_datapickertoutch.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        tlp_datapickertoutch.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
        tlp_datapickertoutch.Controls.Add(labelSimpleDay, 1, 0);
        tlp_datapickertoutch.Controls.Add(numericUpDownYear, 6, 0);
        tlp_datapickertoutch.Controls.Add(numericUpDownDay, 2, 0);
        tlp_datapickertoutch.Controls.Add(labelSimpleYear, 5, 0);
        tlp_datapickertoutch.Controls.Add(numericUpDownMonth, 4, 0);
        tlp_datapickertoutch.Controls.Add(labelSimpleMonth, 3, 0);
        tlp_datapickertoutch.Dock = DockStyle.Fill;
        tlp_datapickertoutch.Location = new Point(0, 0);
        tlp_datapickertoutch.Name = "tlp_datapickertoutch";
        tlp_datapickertoutch.RowCount = 1;
        tlp_datapickertoutch.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tlp_datapickertoutch.Size = new Size(267, 23);
        tlp_datapickertoutch.TabIndex = 10;
        // 
        // labelSimpleDay
        // 
        labelSimpleDay.Dock = DockStyle.Fill;
        labelSimpleDay.Location = new Point(7, 0);
        labelSimpleDay.Name = "labelSimpleDay";
        labelSimpleDay.Size = new Size(29, 23);
        labelSimpleDay.TabIndex = 1;
        labelSimpleDay.Text = "Day:";
        labelSimpleDay.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // numericUpDownYear
        // 
        numericUpDownYear.AutoValidation = true;
        numericUpDownYear.BorderStyle = BorderStyle.None;
        numericUpDownYear.Dock = DockStyle.Fill;
        numericUpDownYear.Location = new Point(222, 3);
        numericUpDownYear.Maximum = new decimal(new int[]
        {
            2050,
            0,
            0,
            0
        });
        numericUpDownYear.Minimum = new decimal(new int[]
        {
            2010,
            0,
            0,
            0
        });
        numericUpDownYear.Name = "numericUpDownYear";
        numericUpDownYear.Size = new Size(42, 16);
        numericUpDownYear.TabIndex = 9;
        numericUpDownYear.ValidationDelay = 1500;
        numericUpDownYear.Value = new decimal(new int[]
        {
            2011,
            0,
            0,
            0
        });
        // 
        // numericUpDownDay
        // 
        numericUpDownDay.AutoValidation = true;
        numericUpDownDay.BorderStyle = BorderStyle.None;
        numericUpDownDay.Dock = DockStyle.Fill;
        numericUpDownDay.Location = new Point(42, 3);
        numericUpDownDay.Maximum = new decimal(new int[]
        {
            31,
            0,
            0,
            0
        });
        numericUpDownDay.Minimum = new decimal(new int[]
        {
            1,
            0,
            0,
            0
        });
        numericUpDownDay.Name = "numericUpDownDay";
        numericUpDownDay.Size = new Size(42, 16);
        numericUpDownDay.TabIndex = 7;
        numericUpDownDay.ValidationDelay = 1500;
        numericUpDownDay.Value = new decimal(new int[]
        {
            1,
            0,
            0,
            0
        });
        // 
        // labelSimpleYear
        // 
        labelSimpleYear.Dock = DockStyle.Fill;
        labelSimpleYear.Location = new Point(184, 0);
        labelSimpleYear.Name = "labelSimpleYear";
        labelSimpleYear.Size = new Size(32, 23);
        labelSimpleYear.TabIndex = 5;
        labelSimpleYear.Text = "Year:";
        labelSimpleYear.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // numericUpDownMonth
        // 
        numericUpDownMonth.AutoValidation = true;
        numericUpDownMonth.BorderStyle = BorderStyle.None;
        numericUpDownMonth.Dock = DockStyle.Fill;
        numericUpDownMonth.Location = new Point(136, 3);
        numericUpDownMonth.Maximum = new decimal(new int[]
        {
            12,
            0,
            0,
            0
        });
        numericUpDownMonth.Minimum = new decimal(new int[]
        {
            1,
            0,
            0,
            0
        });
        numericUpDownMonth.Name = "numericUpDownMonth";
        numericUpDownMonth.Size = new Size(42, 16);
        numericUpDownMonth.TabIndex = 8;
        numericUpDownMonth.ValidationDelay = 1500;
        numericUpDownMonth.Value = new decimal(new int[]
        {
            1,
            0,
            0,
            0
        });
        // 
        // labelSimpleMonth
        // 
        labelSimpleMonth.Dock = DockStyle.Fill;
        labelSimpleMonth.Location = new Point(90, 0);
        labelSimpleMonth.Name = "labelSimpleMonth";
        labelSimpleMonth.Size = new Size(40, 23);
        labelSimpleMonth.TabIndex = 3;
        labelSimpleMonth.Text = "Month:";
        labelSimpleMonth.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // GalretiaDateTimePicker
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(tlp_datapickertoutch);
        Controls.Add(dateTimePicker1);
        Name = "GalretiaDateTimePicker";
        Size = new Size(267, 23);
        tlp_datapickertoutch.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)numericUpDownYear).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDownDay).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDownMonth).EndInit();
        ResumeLayout(false);
    }

    #endregion Component Designer generated code
}
