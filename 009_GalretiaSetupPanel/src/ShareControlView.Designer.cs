using IxroRo;

namespace Galretia.SetupPanel
{
    partial class ShareControl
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
            // Disposes only the designer's component container; child controls are disposed by the
            // base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Must be called last so the base can release the window handle and child controls.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShareControl));
            this.tableLayoutDestination = new IxroRo.TableLayoutPanelSimple();
            this.buttonDropbox = new IxroRo.StateButton();
            this.buttonBox = new IxroRo.StateButton();
            this.buttonAutodeskPlm360 = new IxroRo.StateButton();
            this.buttonMicrosoftOneDrive = new IxroRo.StateButton();
            this.buttonGoogleDrive = new IxroRo.StateButton();
            this.horizontalLine = new IxroRo.HorizontalLine();
            this.tableLayoutOuter = new IxroRo.TableLayoutPanelSimple();
            this.tableLayoutAutodeskPlm360 = new IxroRo.TableLayoutPanelSimple();
            this.labelPlmTenant = new IxroRo.LabelSimple();
            this.labelPlmTenantText = new IxroRo.LabelSimple();
            this.labelPlmWorkspace = new IxroRo.LabelSimple();
            this.labelPlmItem = new IxroRo.LabelSimple();
            this.dropDownPlmWorkspaces = new IxroRo.ComboBox();
            this.dropDownPlmItems = new IxroRo.ComboBox();
            this.buttonPlmTenant = new IxroRo.ButtonSimple();
            this.buttonLogout = new IxroRo.ButtonSimple();
            this.tableLayoutDestination.SuspendLayout();
            this.tableLayoutOuter.SuspendLayout();
            this.tableLayoutAutodeskPlm360.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutDestination
            // 
            resources.ApplyResources(this.tableLayoutDestination, "tableLayoutDestination");
            this.tableLayoutDestination.Controls.Add(this.buttonDropbox, 0, 0);
            this.tableLayoutDestination.Controls.Add(this.buttonBox, 1, 0);
            this.tableLayoutDestination.Controls.Add(this.buttonAutodeskPlm360, 0, 2);
            this.tableLayoutDestination.Controls.Add(this.buttonMicrosoftOneDrive, 0, 1);
            this.tableLayoutDestination.Controls.Add(this.buttonGoogleDrive, 1, 1);
            this.tableLayoutDestination.Name = "tableLayoutDestination";
            // 
            // buttonDropbox
            // 
            resources.ApplyResources(this.buttonDropbox, "buttonDropbox");
            this.buttonDropbox.BackColor = System.Drawing.Color.Transparent;
            this.buttonDropbox.FlatAppearance.BorderSize = 0;
            this.buttonDropbox.ForeColor = System.Drawing.Color.White;
            this.buttonDropbox.Header = false;
            this.buttonDropbox.Image = global::Galretia.SetupPanel.Properties.Resources.IconDropbox;
            this.buttonDropbox.Name = "buttonDropbox";
            this.buttonDropbox.UseVisualStyleBackColor = false;
            this.buttonDropbox.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonBox
            // 
            resources.ApplyResources(this.buttonBox, "buttonBox");
            this.buttonBox.BackColor = System.Drawing.Color.Transparent;
            this.buttonBox.FlatAppearance.BorderSize = 0;
            this.buttonBox.ForeColor = System.Drawing.Color.White;
            this.buttonBox.Header = false;
            this.buttonBox.Image = global::Galretia.SetupPanel.Properties.Resources.IconBox;
            this.buttonBox.Name = "buttonBox";
            this.buttonBox.UseVisualStyleBackColor = false;
            this.buttonBox.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonAutodeskPlm360
            // 
            resources.ApplyResources(this.buttonAutodeskPlm360, "buttonAutodeskPlm360");
            this.buttonAutodeskPlm360.BackColor = System.Drawing.Color.Transparent;
            this.buttonAutodeskPlm360.FlatAppearance.BorderSize = 0;
            this.buttonAutodeskPlm360.ForeColor = System.Drawing.Color.White;
            this.buttonAutodeskPlm360.Header = false;
            this.buttonAutodeskPlm360.Image = global::Galretia.SetupPanel.Properties.Resources.IconAutodeskPlm360;
            this.buttonAutodeskPlm360.Name = "buttonAutodeskPlm360";
            this.buttonAutodeskPlm360.UseVisualStyleBackColor = false;
            this.buttonAutodeskPlm360.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonMicrosoftOneDrive
            // 
            resources.ApplyResources(this.buttonMicrosoftOneDrive, "buttonMicrosoftOneDrive");
            this.buttonMicrosoftOneDrive.BackColor = System.Drawing.Color.Transparent;
            this.buttonMicrosoftOneDrive.FlatAppearance.BorderSize = 0;
            this.buttonMicrosoftOneDrive.ForeColor = System.Drawing.Color.White;
            this.buttonMicrosoftOneDrive.Header = false;
            this.buttonMicrosoftOneDrive.Image = global::Galretia.SetupPanel.Properties.Resources.IconMicrosoftOneDrive;
            this.buttonMicrosoftOneDrive.Name = "buttonMicrosoftOneDrive";
            this.buttonMicrosoftOneDrive.UseVisualStyleBackColor = false;
            this.buttonMicrosoftOneDrive.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonGoogleDrive
            // 
            resources.ApplyResources(this.buttonGoogleDrive, "buttonGoogleDrive");
            this.buttonGoogleDrive.BackColor = System.Drawing.Color.Transparent;
            this.buttonGoogleDrive.FlatAppearance.BorderSize = 0;
            this.buttonGoogleDrive.ForeColor = System.Drawing.Color.White;
            this.buttonGoogleDrive.Header = false;
            this.buttonGoogleDrive.Image = global::Galretia.SetupPanel.Properties.Resources.IconGoogleDrive;
            this.buttonGoogleDrive.Name = "buttonGoogleDrive";
            this.buttonGoogleDrive.UseVisualStyleBackColor = false;
            this.buttonGoogleDrive.Click += new System.EventHandler(this.button_Click);
            // 
            // horizontalLine
            // 
            resources.ApplyResources(this.horizontalLine, "horizontalLine");
            this.horizontalLine.DoubleLine = false;
            this.horizontalLine.LineColor = System.Drawing.SystemColors.ControlLight;
            this.horizontalLine.LineMargin = new System.Windows.Forms.Padding(0);
            this.horizontalLine.Name = "horizontalLine";
            // 
            // tableLayoutOuter
            // 
            resources.ApplyResources(this.tableLayoutOuter, "tableLayoutOuter");
            this.tableLayoutOuter.Controls.Add(this.horizontalLine, 0, 1);
            this.tableLayoutOuter.Controls.Add(this.tableLayoutDestination, 0, 0);
            this.tableLayoutOuter.Controls.Add(this.tableLayoutAutodeskPlm360, 0, 2);
            this.tableLayoutOuter.Controls.Add(this.buttonLogout, 0, 3);
            this.tableLayoutOuter.Name = "tableLayoutOuter";
            // 
            // tableLayoutAutodeskPlm360
            // 
            resources.ApplyResources(this.tableLayoutAutodeskPlm360, "tableLayoutAutodeskPlm360");
            this.tableLayoutAutodeskPlm360.Controls.Add(this.labelPlmTenant, 0, 0);
            this.tableLayoutAutodeskPlm360.Controls.Add(this.labelPlmTenantText, 1, 0);
            this.tableLayoutAutodeskPlm360.Controls.Add(this.labelPlmWorkspace, 0, 1);
            this.tableLayoutAutodeskPlm360.Controls.Add(this.labelPlmItem, 0, 2);
            this.tableLayoutAutodeskPlm360.Controls.Add(this.dropDownPlmWorkspaces, 1, 1);
            this.tableLayoutAutodeskPlm360.Controls.Add(this.dropDownPlmItems, 1, 2);
            this.tableLayoutAutodeskPlm360.Controls.Add(this.buttonPlmTenant, 2, 0);
            this.tableLayoutAutodeskPlm360.Name = "tableLayoutAutodeskPlm360";
            // 
            // labelPlmTenant
            // 
            resources.ApplyResources(this.labelPlmTenant, "labelPlmTenant");
            this.labelPlmTenant.ForeColor = System.Drawing.Color.White;
            this.labelPlmTenant.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelPlmTenant.Name = "labelPlmTenant";
            // 
            // labelPlmTenantText
            // 
            resources.ApplyResources(this.labelPlmTenantText, "labelPlmTenantText");
            this.labelPlmTenantText.ForeColor = System.Drawing.Color.White;
            this.labelPlmTenantText.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelPlmTenantText.Name = "labelPlmTenantText";
            // 
            // labelPlmWorkspace
            // 
            resources.ApplyResources(this.labelPlmWorkspace, "labelPlmWorkspace");
            this.labelPlmWorkspace.ForeColor = System.Drawing.Color.White;
            this.labelPlmWorkspace.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelPlmWorkspace.Name = "labelPlmWorkspace";
            // 
            // labelPlmItem
            // 
            resources.ApplyResources(this.labelPlmItem, "labelPlmItem");
            this.labelPlmItem.ForeColor = System.Drawing.Color.White;
            this.labelPlmItem.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelPlmItem.Name = "labelPlmItem";
            // 
            // dropDownPlmWorkspaces
            // 
            this.tableLayoutAutodeskPlm360.SetColumnSpan(this.dropDownPlmWorkspaces, 2);
            resources.ApplyResources(this.dropDownPlmWorkspaces, "dropDownPlmWorkspaces");
            this.dropDownPlmWorkspaces.DropDownEnable = true;
            this.dropDownPlmWorkspaces.ForeColor = System.Drawing.Color.White;
            this.dropDownPlmWorkspaces.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.dropDownPlmWorkspaces.Name = "dropDownPlmWorkspaces";
            this.dropDownPlmWorkspaces.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.dropDownPlmWorkspaces.MenuItemSelected += new System.EventHandler<int>(this.dropDownPlmWorkspace_MenuItemSelected);
            // 
            // dropDownPlmItems
            // 
            this.tableLayoutAutodeskPlm360.SetColumnSpan(this.dropDownPlmItems, 2);
            resources.ApplyResources(this.dropDownPlmItems, "dropDownPlmItems");
            this.dropDownPlmItems.DropDownEnable = true;
            this.dropDownPlmItems.ForeColor = System.Drawing.Color.White;
            this.dropDownPlmItems.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.dropDownPlmItems.Name = "dropDownPlmItems";
            this.dropDownPlmItems.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.dropDownPlmItems.MenuItemSelected += new System.EventHandler<int>(this.dropDownPlmItem_MenuItemSelected);
            // 
            // buttonPlmTenant
            // 
            resources.ApplyResources(this.buttonPlmTenant, "buttonPlmTenant");
            this.buttonPlmTenant.BackColor = System.Drawing.Color.Transparent;
            this.buttonPlmTenant.ForeColor = System.Drawing.Color.White;
            this.buttonPlmTenant.Header = false;
            this.buttonPlmTenant.Name = "buttonPlmTenant";
            this.buttonPlmTenant.UseVisualStyleBackColor = false;
            this.buttonPlmTenant.Click += new System.EventHandler(this.buttonTenant_Click);
            // 
            // buttonLogout
            // 
            resources.ApplyResources(this.buttonLogout, "buttonLogout");
            this.buttonLogout.BackColor = System.Drawing.Color.Transparent;
            this.buttonLogout.FlatAppearance.BorderSize = 0;
            this.buttonLogout.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonLogout.Header = false;
            this.buttonLogout.Name = "buttonLogout";
            this.buttonLogout.UseVisualStyleBackColor = false;
            this.buttonLogout.Click += new System.EventHandler(this.buttonLogout_Click);
            // 
            // ShareControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutOuter);
            this.Name = "ShareControl";
            this.tableLayoutDestination.ResumeLayout(false);
            this.tableLayoutDestination.PerformLayout();
            this.tableLayoutOuter.ResumeLayout(false);
            this.tableLayoutAutodeskPlm360.ResumeLayout(false);
            this.tableLayoutAutodeskPlm360.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private TableLayoutPanelSimple tableLayoutDestination;
        private StateButton buttonDropbox;
        private StateButton buttonBox;
        private StateButton buttonAutodeskPlm360;
        private StateButton buttonMicrosoftOneDrive;
        private StateButton buttonGoogleDrive;
        private HorizontalLine horizontalLine;
        private TableLayoutPanelSimple tableLayoutOuter;
        private TableLayoutPanelSimple tableLayoutAutodeskPlm360;
        private LabelSimple labelPlmTenant;
        private LabelSimple labelPlmTenantText;
        private LabelSimple labelPlmWorkspace;
        private LabelSimple labelPlmItem;
        /// <summary>
        /// ComboBox here resolves to the IxroRo type, which raises MenuItemSelected and
        /// DroppingDown.
        /// </summary>
        private ComboBox dropDownPlmWorkspaces;
        private ComboBox dropDownPlmItems;
        private ButtonSimple buttonPlmTenant;
        private ButtonSimple buttonLogout;
    }
}
