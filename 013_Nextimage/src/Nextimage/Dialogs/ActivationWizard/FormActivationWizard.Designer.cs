using System.Drawing;
using System.Windows.Forms;

namespace Nextimage.Dialogs.ActivationWizard
{
  partial class FormActivationWizard
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;


    private Panel panelTop;

    private Button buttonAction;
    private Button buttonActivate;
    private Button buttonGuide;
    private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
    private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple2;

    /// <summary>
    /// Initialize the wizard
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormActivationWizard));
      this.panelTop = new System.Windows.Forms.Panel();
      this.buttonAction = new System.Windows.Forms.Button();
      this.buttonActivate = new System.Windows.Forms.Button();
      this.buttonGuide = new System.Windows.Forms.Button();
      this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
      this.tableLayoutPanelSimple2 = new IxroRo.TableLayoutPanelSimple();
      this.tableLayoutPanelSimple1.SuspendLayout();
      this.tableLayoutPanelSimple2.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelTop
      // 
      this.panelTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.panelTop, "panelTop");
      this.panelTop.Name = "panelTop";
      // 
      // buttonAction
      // 
      resources.ApplyResources(this.buttonAction, "buttonAction");
      this.buttonAction.BackColor = System.Drawing.Color.DimGray;
      this.buttonAction.FlatAppearance.BorderSize = 0;
      this.buttonAction.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
      this.buttonAction.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
      this.buttonAction.Name = "buttonAction";
      this.buttonAction.UseVisualStyleBackColor = false;
      this.buttonAction.Click += new System.EventHandler(this.buttonAction_Click);
      // 
      // buttonActivate
      // 
      resources.ApplyResources(this.buttonActivate, "buttonActivate");
      this.buttonActivate.BackColor = System.Drawing.Color.DimGray;
      this.buttonActivate.FlatAppearance.BorderSize = 0;
      this.buttonActivate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
      this.buttonActivate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
      this.buttonActivate.Name = "buttonActivate";
      this.buttonActivate.UseVisualStyleBackColor = false;
      this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
      // 
      // buttonGuide
      // 
      resources.ApplyResources(this.buttonGuide, "buttonGuide");
      this.buttonGuide.BackColor = System.Drawing.Color.DimGray;
      this.buttonGuide.FlatAppearance.BorderSize = 0;
      this.buttonGuide.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
      this.buttonGuide.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
      this.buttonGuide.Name = "buttonGuide";
      this.buttonGuide.UseVisualStyleBackColor = false;
      this.buttonGuide.Click += new System.EventHandler(this.buttonGuide_Click);
      // 
      // tableLayoutPanelSimple1
      // 
      resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
      this.tableLayoutPanelSimple1.Controls.Add(this.tableLayoutPanelSimple2, 0, 1);
      this.tableLayoutPanelSimple1.Controls.Add(this.panelTop, 0, 0);
      this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
      // 
      // tableLayoutPanelSimple2
      // 
      resources.ApplyResources(this.tableLayoutPanelSimple2, "tableLayoutPanelSimple2");
      this.tableLayoutPanelSimple2.Controls.Add(this.buttonAction, 5, 0);
      this.tableLayoutPanelSimple2.Controls.Add(this.buttonActivate, 3, 0);
      this.tableLayoutPanelSimple2.Controls.Add(this.buttonGuide, 1, 0);
      this.tableLayoutPanelSimple2.Name = "tableLayoutPanelSimple2";
      // 
      // FormActivationWizard
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
      this.ControlBox = false;
      this.Controls.Add(this.tableLayoutPanelSimple1);
      this.ForeColor = System.Drawing.Color.White;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormActivationWizard";
      this.ShowInTaskbar = false;
      this.TopMost = true;
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormActivationWizard_HelpButtonClicked);
      this.Shown += new System.EventHandler(this.FormActivationWizard_Shown);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormActivationWizard_HelpRequested);
      this.tableLayoutPanelSimple1.ResumeLayout(false);
      this.tableLayoutPanelSimple2.ResumeLayout(false);
      this.ResumeLayout(false);

    }


  }
}
