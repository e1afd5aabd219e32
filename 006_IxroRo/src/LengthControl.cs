/*
 * Shows a title, a number box and a unit in one table row, and passes the box's value changes on
 * through the public ValueChanged field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxroRo
{
    public class LengthControl : UserControl
    {
        public EventHandler ValueChanged;

        private System.ComponentModel.IContainer components;
        public TableLayoutPanelSimple LegthTable;
        public NumericUpDown ValueEdit;
        public LabelSimple UnitLabel;
        public LabelSimple TitleLabel;

        public LengthControl() => InitializeComponent();

        /// <summary>
        /// The sender passed on is the inner edit box, not this control, and nothing is raised when
        /// no handler is attached.
        /// </summary>
        private void ValueEdit_ValueChanged(object sender, EventArgs e) => ValueChanged?.Invoke(sender, e);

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LengthControl));
            this.LegthTable = new IxroRo.TableLayoutPanelSimple();
            this.UnitLabel = new IxroRo.LabelSimple();
            this.TitleLabel = new IxroRo.LabelSimple();
            this.ValueEdit = new IxroRo.NumericUpDown();
            this.LegthTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ValueEdit)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.LegthTable, "LegthTable");
            this.LegthTable.Controls.Add(this.UnitLabel, 2, 0);
            this.LegthTable.Controls.Add(this.TitleLabel, 0, 0);
            this.LegthTable.Controls.Add(this.ValueEdit, 1, 0);
            this.LegthTable.Name = "LegthTable";
            resources.ApplyResources(this.UnitLabel, "UnitLabel");
            this.UnitLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.UnitLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.UnitLabel.Name = "UnitLabel";
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TitleLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.TitleLabel.Name = "TitleLabel";
            resources.ApplyResources(this.ValueEdit, "ValueEdit");
            this.ValueEdit.AutoValidation = true;
            this.ValueEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.ValueEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ValueEdit.ForeColor = System.Drawing.Color.White;
            this.ValueEdit.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.ValueEdit.Name = "ValueEdit";
            this.ValueEdit.ValidationDelay = 1500;
            this.ValueEdit.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ValueEdit.ValueChanged += new System.EventHandler(this.ValueEdit_ValueChanged);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.Controls.Add(this.LegthTable);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "LengthControl";
            this.LegthTable.ResumeLayout(false);
            this.LegthTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ValueEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
