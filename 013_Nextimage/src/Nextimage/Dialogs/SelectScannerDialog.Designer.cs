namespace Nextimage.Dialogs
{
    partial class SelectScannerDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.buttonSelect = new IxroRo.ButtonSimple();
            this.buttonCancel = new IxroRo.ButtonSimple();
            this.listScanners = new System.Windows.Forms.ListBox();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple1
            // 
            this.tableLayoutPanelSimple1.ColumnCount = 2;
            this.tableLayoutPanelSimple1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSimple1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonSelect, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonCancel, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.listScanners, 0, 0);
            this.tableLayoutPanelSimple1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSimple1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            this.tableLayoutPanelSimple1.RowCount = 2;
            this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSimple1.Size = new System.Drawing.Size(273, 155);
            this.tableLayoutPanelSimple1.TabIndex = 0;
            // 
            // buttonSelect
            // 
            this.buttonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelect.Header = false;
            this.buttonSelect.Location = new System.Drawing.Point(100, 116);
            this.buttonSelect.Margin = new System.Windows.Forms.Padding(3, 13, 10, 3);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(75, 30);
            this.buttonSelect.TabIndex = 0;
            this.buttonSelect.Text = "Select";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.Header = false;
            this.buttonCancel.Location = new System.Drawing.Point(188, 116);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 13, 10, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 30);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // listScanners
            // 
            this.tableLayoutPanelSimple1.SetColumnSpan(this.listScanners, 2);
            this.listScanners.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listScanners.FormattingEnabled = true;
            this.listScanners.ItemHeight = 16;
            this.listScanners.Location = new System.Drawing.Point(10, 10);
            this.listScanners.Margin = new System.Windows.Forms.Padding(10, 10, 10, 3);
            this.listScanners.MinimumSize = new System.Drawing.Size(4, 90);
            this.listScanners.Name = "listScanners";
            this.listScanners.Size = new System.Drawing.Size(253, 90);
            this.listScanners.TabIndex = 2;
            this.listScanners.DoubleClick += new System.EventHandler(this.listScanners_DoubleClick);
            // 
            // SelectScannerDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(273, 155);
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectScannerDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Scanner";
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
        }

        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.ButtonSimple buttonSelect;
        private IxroRo.ButtonSimple buttonCancel;
        private System.Windows.Forms.ListBox listScanners;
    }
}
