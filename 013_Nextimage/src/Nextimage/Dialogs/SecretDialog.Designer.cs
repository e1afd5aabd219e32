using IxroRo;
namespace NEXTImage.Dialogs
{
    partial class SecretDialog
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
        private ButtonSimple buttonCommandLine;
        private ButtonSimple buttonFileExplorer;
        private ButtonSimple buttonTaskManager;
        private ButtonSimple buttonClose;
        private ButtonSimple buttonOK;
        private ButtonSimple buttonControlPanel;
        private ButtonSimple buttonCloseNetworkConnections;

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.buttonCommandLine = new IxroRo.ButtonSimple();
            this.buttonFileExplorer = new IxroRo.ButtonSimple();
            this.buttonTaskManager = new IxroRo.ButtonSimple();
            this.buttonClose = new IxroRo.ButtonSimple();
            this.buttonOK = new IxroRo.ButtonSimple();
            this.buttonControlPanel = new IxroRo.ButtonSimple();
            this.buttonCloseNetworkConnections = new IxroRo.ButtonSimple();
            this.SuspendLayout();
            // 
            // buttonCommandLine
            // 
            this.buttonCommandLine.Location = new System.Drawing.Point(16, 15);
            this.buttonCommandLine.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCommandLine.Name = "buttonCommandLine";
            this.buttonCommandLine.Size = new System.Drawing.Size(133, 49);
            this.buttonCommandLine.TabIndex = 0;
            this.buttonCommandLine.Text = "Command Line";
            this.buttonCommandLine.UseVisualStyleBackColor = true;
            this.buttonCommandLine.Click += new System.EventHandler(this.buttonCommandLine_Click);
            // 
            // buttonFileExplorer
            // 
            this.buttonFileExplorer.Location = new System.Drawing.Point(157, 15);
            this.buttonFileExplorer.Margin = new System.Windows.Forms.Padding(4);
            this.buttonFileExplorer.Name = "buttonFileExplorer";
            this.buttonFileExplorer.Size = new System.Drawing.Size(133, 49);
            this.buttonFileExplorer.TabIndex = 1;
            this.buttonFileExplorer.Text = "File Explorer";
            this.buttonFileExplorer.UseVisualStyleBackColor = true;
            this.buttonFileExplorer.Click += new System.EventHandler(this.buttonFileExplorer_Click);
            // 
            // buttonTaskManager
            // 
            this.buttonTaskManager.Location = new System.Drawing.Point(299, 15);
            this.buttonTaskManager.Margin = new System.Windows.Forms.Padding(4);
            this.buttonTaskManager.Name = "buttonTaskManager";
            this.buttonTaskManager.Size = new System.Drawing.Size(133, 49);
            this.buttonTaskManager.TabIndex = 2;
            this.buttonTaskManager.Text = "Task Manager";
            this.buttonTaskManager.UseVisualStyleBackColor = true;
            this.buttonTaskManager.Click += new System.EventHandler(this.buttonTaskManager_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(16, 257);
            this.buttonClose.Margin = new System.Windows.Forms.Padding(4);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(133, 49);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "Kill Shell and Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(299, 257);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(133, 49);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonControlPanel
            // 
            this.buttonControlPanel.Location = new System.Drawing.Point(16, 71);
            this.buttonControlPanel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonControlPanel.Name = "buttonControlPanel";
            this.buttonControlPanel.Size = new System.Drawing.Size(133, 49);
            this.buttonControlPanel.TabIndex = 5;
            this.buttonControlPanel.Text = "Control Panel";
            this.buttonControlPanel.UseVisualStyleBackColor = true;
            this.buttonControlPanel.Click += new System.EventHandler(this.buttonControlPanel_Click);
            // 
            // buttonCloseNetworkConnections
            // 
            this.buttonCloseNetworkConnections.Location = new System.Drawing.Point(16, 201);
            this.buttonCloseNetworkConnections.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCloseNetworkConnections.Name = "buttonCloseNetworkConnections";
            this.buttonCloseNetworkConnections.Size = new System.Drawing.Size(133, 49);
            this.buttonCloseNetworkConnections.TabIndex = 6;
            this.buttonCloseNetworkConnections.Text = "Close Network Connections";
            this.buttonCloseNetworkConnections.UseVisualStyleBackColor = true;
            this.buttonCloseNetworkConnections.Click += new System.EventHandler(this.buttonCloseNetworkConnections_Click);
            // 
            // SecretDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(448, 319);
            this.ControlBox = false;
            this.Controls.Add(this.buttonCloseNetworkConnections);
            this.Controls.Add(this.buttonControlPanel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonTaskManager);
            this.Controls.Add(this.buttonFileExplorer);
            this.Controls.Add(this.buttonCommandLine);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SecretDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Secret Dialog";
            this.Shown += new System.EventHandler(this.SecretDialog_Shown);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
