namespace Nextimage.Dialogs
{
    partial class MultipageDialog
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
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipageDialog));
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.CancelBtn = new System.Windows.Forms.Button();
            this.btMoveUp = new System.Windows.Forms.Button();
            this.btDelete = new System.Windows.Forms.Button();
            this.btReverse = new System.Windows.Forms.Button();
            this.btMoveDown = new System.Windows.Forms.Button();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.flowScrollPanel1 = new IxroRo.WrapScrollPanel();
            this.textBoxSimple1 = new IxroRo.TextBoxSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1.PanelMain)).BeginInit();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.BackColor = System.Drawing.Color.DimGray;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatAppearance.BorderSize = 0;
            this.CancelBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.CancelBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.CancelBtn.Name = "CancelBtn";
            this.toolTip1.SetToolTip(this.CancelBtn, resources.GetString("CancelBtn.ToolTip"));
            this.CancelBtn.UseVisualStyleBackColor = false;
            // 
            // btMoveUp
            // 
            resources.ApplyResources(this.btMoveUp, "btMoveUp");
            this.btMoveUp.BackColor = System.Drawing.Color.DimGray;
            this.btMoveUp.FlatAppearance.BorderSize = 0;
            this.btMoveUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.btMoveUp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.btMoveUp.Name = "btMoveUp";
            this.toolTip1.SetToolTip(this.btMoveUp, resources.GetString("btMoveUp.ToolTip"));
            this.btMoveUp.UseVisualStyleBackColor = false;
            this.btMoveUp.Click += new System.EventHandler(this.btMoveUp_Click);
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.BackColor = System.Drawing.Color.DimGray;
            this.btDelete.FlatAppearance.BorderSize = 0;
            this.btDelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.btDelete.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.btDelete.Name = "btDelete";
            this.toolTip1.SetToolTip(this.btDelete, resources.GetString("btDelete.ToolTip"));
            this.btDelete.UseVisualStyleBackColor = false;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btReverse
            // 
            resources.ApplyResources(this.btReverse, "btReverse");
            this.btReverse.BackColor = System.Drawing.Color.DimGray;
            this.btReverse.FlatAppearance.BorderSize = 0;
            this.btReverse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.btReverse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.btReverse.Name = "btReverse";
            this.toolTip1.SetToolTip(this.btReverse, resources.GetString("btReverse.ToolTip"));
            this.btReverse.UseVisualStyleBackColor = false;
            this.btReverse.Click += new System.EventHandler(this.btReverse_Click);
            // 
            // btMoveDown
            // 
            resources.ApplyResources(this.btMoveDown, "btMoveDown");
            this.btMoveDown.BackColor = System.Drawing.Color.DimGray;
            this.btMoveDown.FlatAppearance.BorderSize = 0;
            this.btMoveDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.btMoveDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.btMoveDown.Name = "btMoveDown";
            this.toolTip1.SetToolTip(this.btMoveDown, resources.GetString("btMoveDown.ToolTip"));
            this.btMoveDown.UseVisualStyleBackColor = false;
            this.btMoveDown.Click += new System.EventHandler(this.btMoveDown_Click);
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.btMoveUp, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.flowScrollPanel1, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.btReverse, 3, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.CancelBtn, 5, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.btMoveDown, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.btDelete, 2, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxSimple1, 0, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // flowScrollPanel1
            // 
            resources.ApplyResources(this.flowScrollPanel1, "flowScrollPanel1");
            this.flowScrollPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.flowScrollPanel1, 6);
            this.flowScrollPanel1.Name = "flowScrollPanel1";
            // 
            // flowScrollPanel1.PanelMain
            // 
            this.flowScrollPanel1.PanelMain.BorderColor = System.Drawing.Color.Black;
            this.flowScrollPanel1.PanelMain.BorderThickness = 0;
            this.flowScrollPanel1.PanelMain.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.flowScrollPanel1.PanelMain.Location = ((System.Drawing.Point)(resources.GetObject("resource.Location")));
            this.flowScrollPanel1.PanelMain.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("resource.Margin")));
            this.flowScrollPanel1.PanelMain.Name = "MainPanel";
            this.flowScrollPanel1.PanelMain.Padding = ((System.Windows.Forms.Padding)(resources.GetObject("resource.Padding")));
            this.flowScrollPanel1.PanelMain.RoundedRectRadiusLower = 0;
            this.flowScrollPanel1.PanelMain.RoundedRectRadiusUpper = 0;
            this.flowScrollPanel1.PanelMain.Size = ((System.Drawing.Size)(resources.GetObject("resource.Size")));
            this.flowScrollPanel1.PanelMain.TabIndex = ((int)(resources.GetObject("resource.TabIndex")));
            this.flowScrollPanel1.ScrollButtonDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(104)))), ((int)(((byte)(130)))));
            this.flowScrollPanel1.ScrollButtonUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(104)))), ((int)(((byte)(130)))));
            this.flowScrollPanel1.ScrollPanelPadding = new System.Windows.Forms.Padding(0);
            // 
            // textBoxSimple1
            // 
            resources.ApplyResources(this.textBoxSimple1, "textBoxSimple1");
            this.textBoxSimple1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxSimple1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.textBoxSimple1, 6);
            this.textBoxSimple1.ForeColor = System.Drawing.Color.White;
            this.textBoxSimple1.Name = "textBoxSimple1";
            this.textBoxSimple1.ReadOnly = true;
            this.textBoxSimple1.TabStop = false;
            // 
            // MultipageDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultipageDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.MultipageDialog_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MultipageDialog_HelpRequested);
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1.PanelMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.flowScrollPanel1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
