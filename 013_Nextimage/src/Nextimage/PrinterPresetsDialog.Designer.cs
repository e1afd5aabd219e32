namespace Nextimage
{
  partial class PrinterPresetsDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterPresetsDialog));
        this.propertyGridEx1 = new IxroRo.PropertyGridEx.PropertyGridEx();
        this.label1 = new System.Windows.Forms.Label();
        this.buttonOK = new System.Windows.Forms.Button();
        this.buttonCancel = new System.Windows.Forms.Button();
        this.textBoxPrinterDisplayName = new IxroRo.TextBoxSimple();
        this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
        this.tableLayoutPanelSimple1.SuspendLayout();
        this.SuspendLayout();
        // 
        // propertyGridEx1
        // 
        resources.ApplyResources(this.propertyGridEx1, "propertyGridEx1");
        this.propertyGridEx1.AutoSizeSplitter = false;
        this.propertyGridEx1.DisabledItemForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        this.propertyGridEx1.Name = "propertyGridEx1";
        this.propertyGridEx1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
        this.propertyGridEx1.ToolbarVisible = false;
        this.propertyGridEx1.ViewBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
        this.propertyGridEx1.ViewForeColor = System.Drawing.Color.White;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // buttonOK
        // 
        resources.ApplyResources(this.buttonOK, "buttonOK");
        this.buttonOK.BackColor = System.Drawing.Color.DimGray;
        this.buttonOK.FlatAppearance.BorderSize = 0;
        this.buttonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
        this.buttonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
        this.buttonOK.Name = "buttonOK";
        this.buttonOK.UseVisualStyleBackColor = false;
        this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.BackColor = System.Drawing.Color.DimGray;
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttonCancel.FlatAppearance.BorderSize = 0;
        this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
        this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.UseVisualStyleBackColor = false;
        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // textBoxPrinterDisplayName
        // 
        this.textBoxPrinterDisplayName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
        this.textBoxPrinterDisplayName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.textBoxPrinterDisplayName.ForeColor = System.Drawing.Color.White;
        resources.ApplyResources(this.textBoxPrinterDisplayName, "textBoxPrinterDisplayName");
        this.textBoxPrinterDisplayName.Name = "textBoxPrinterDisplayName";
        this.textBoxPrinterDisplayName.ReadOnly = true;
        this.textBoxPrinterDisplayName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPrinterDisplayName_KeyPress);
        // 
        // tableLayoutPanelSimple1
        // 
        resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
        this.tableLayoutPanelSimple1.Controls.Add(this.label1, 0, 0);
        this.tableLayoutPanelSimple1.Controls.Add(this.textBoxPrinterDisplayName, 1, 0);
        this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
        // 
        // PrinterPresetsDialog
        // 
        this.AcceptButton = this.buttonOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
        this.Controls.Add(this.tableLayoutPanelSimple1);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.buttonOK);
        this.Controls.Add(this.propertyGridEx1);
        this.ForeColor = System.Drawing.Color.White;
        this.HelpButton = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "PrinterPresetsDialog";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.PrinterPresetsDialog_HelpButtonClicked);
        this.Shown += new System.EventHandler(this.PrinterPresetsDialog_Shown);
        this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PrinterPresetsDialog_HelpRequested);
        this.tableLayoutPanelSimple1.ResumeLayout(false);
        this.tableLayoutPanelSimple1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private IxroRo.PropertyGridEx.PropertyGridEx propertyGridEx1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private IxroRo.TextBoxSimple textBoxPrinterDisplayName;
    private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
  }
}
