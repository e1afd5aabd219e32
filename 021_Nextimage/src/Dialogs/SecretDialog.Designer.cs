using IxroRo;
namespace Nextimage.Dialogs
{
    partial class SecretDialog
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
        private void InitializeComponent()
        {
            this.buttonCommandLine = new ButtonSimple();
            this.buttonFileExplorer = new ButtonSimple();
            this.buttonTaskManager = new ButtonSimple();
            this.buttonClose = new ButtonSimple();
            this.buttonOK = new ButtonSimple();
            this.buttonControlPanel = new ButtonSimple();
            this.buttonCloseNetworkConnections = new ButtonSimple();
            this.SuspendLayout();
            // 
            // buttonCommandLine
            // 
            this.buttonCommandLine.BackColor = System.Drawing.Color.DimGray;
            this.buttonCommandLine.FlatAppearance.BorderSize = 0;
            this.buttonCommandLine.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonCommandLine.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonCommandLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCommandLine.Header = false;
            this.buttonCommandLine.IgnoreSwipe = true;
            this.buttonCommandLine.Location = new System.Drawing.Point(16, 15);
            this.buttonCommandLine.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCommandLine.Name = "buttonCommandLine";
            this.buttonCommandLine.Size = new System.Drawing.Size(133, 49);
            this.buttonCommandLine.TabIndex = 0;
            this.buttonCommandLine.Text = "Command Line";
            this.buttonCommandLine.UseVisualStyleBackColor = false;
            this.buttonCommandLine.Click += new System.EventHandler(this.buttonCommandLine_Click);
            // 
            // buttonFileExplorer
            // 
            this.buttonFileExplorer.BackColor = System.Drawing.Color.DimGray;
            this.buttonFileExplorer.FlatAppearance.BorderSize = 0;
            this.buttonFileExplorer.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonFileExplorer.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonFileExplorer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonFileExplorer.Header = false;
            this.buttonFileExplorer.IgnoreSwipe = true;
            this.buttonFileExplorer.Location = new System.Drawing.Point(157, 15);
            this.buttonFileExplorer.Margin = new System.Windows.Forms.Padding(4);
            this.buttonFileExplorer.Name = "buttonFileExplorer";
            this.buttonFileExplorer.Size = new System.Drawing.Size(133, 49);
            this.buttonFileExplorer.TabIndex = 1;
            this.buttonFileExplorer.Text = "File Explorer";
            this.buttonFileExplorer.UseVisualStyleBackColor = false;
            this.buttonFileExplorer.Click += new System.EventHandler(this.buttonFileExplorer_Click);
            // 
            // buttonTaskManager
            // 
            this.buttonTaskManager.BackColor = System.Drawing.Color.DimGray;
            this.buttonTaskManager.FlatAppearance.BorderSize = 0;
            this.buttonTaskManager.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonTaskManager.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonTaskManager.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonTaskManager.Header = false;
            this.buttonTaskManager.IgnoreSwipe = true;
            this.buttonTaskManager.Location = new System.Drawing.Point(299, 15);
            this.buttonTaskManager.Margin = new System.Windows.Forms.Padding(4);
            this.buttonTaskManager.Name = "buttonTaskManager";
            this.buttonTaskManager.Size = new System.Drawing.Size(133, 49);
            this.buttonTaskManager.TabIndex = 2;
            this.buttonTaskManager.Text = "Task Manager";
            this.buttonTaskManager.UseVisualStyleBackColor = false;
            this.buttonTaskManager.Click += new System.EventHandler(this.buttonTaskManager_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.Color.DimGray;
            this.buttonClose.FlatAppearance.BorderSize = 0;
            this.buttonClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClose.Header = false;
            this.buttonClose.IgnoreSwipe = true;
            this.buttonClose.Location = new System.Drawing.Point(16, 257);
            this.buttonClose.Margin = new System.Windows.Forms.Padding(4);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(133, 49);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "Kill Shell and Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.Color.DimGray;
            this.buttonOK.FlatAppearance.BorderSize = 0;
            this.buttonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOK.Header = false;
            this.buttonOK.IgnoreSwipe = true;
            this.buttonOK.Location = new System.Drawing.Point(299, 257);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(133, 49);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonControlPanel
            // 
            this.buttonControlPanel.BackColor = System.Drawing.Color.DimGray;
            this.buttonControlPanel.FlatAppearance.BorderSize = 0;
            this.buttonControlPanel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonControlPanel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonControlPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonControlPanel.Header = false;
            this.buttonControlPanel.IgnoreSwipe = true;
            this.buttonControlPanel.Location = new System.Drawing.Point(16, 71);
            this.buttonControlPanel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonControlPanel.Name = "buttonControlPanel";
            this.buttonControlPanel.Size = new System.Drawing.Size(133, 49);
            this.buttonControlPanel.TabIndex = 5;
            this.buttonControlPanel.Text = "Control Panel";
            this.buttonControlPanel.UseVisualStyleBackColor = false;
            this.buttonControlPanel.Click += new System.EventHandler(this.buttonControlPanel_Click);
            // 
            // buttonCloseNetworkConnections
            // 
            this.buttonCloseNetworkConnections.BackColor = System.Drawing.Color.DimGray;
            this.buttonCloseNetworkConnections.FlatAppearance.BorderSize = 0;
            this.buttonCloseNetworkConnections.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonCloseNetworkConnections.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonCloseNetworkConnections.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCloseNetworkConnections.Header = false;
            this.buttonCloseNetworkConnections.IgnoreSwipe = true;
            this.buttonCloseNetworkConnections.Location = new System.Drawing.Point(16, 201);
            this.buttonCloseNetworkConnections.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCloseNetworkConnections.Name = "buttonCloseNetworkConnections";
            this.buttonCloseNetworkConnections.Size = new System.Drawing.Size(133, 49);
            this.buttonCloseNetworkConnections.TabIndex = 6;
            this.buttonCloseNetworkConnections.Text = "Close Network Connections";
            this.buttonCloseNetworkConnections.UseVisualStyleBackColor = false;
            this.buttonCloseNetworkConnections.Click += new System.EventHandler(this.buttonCloseNetworkConnections_Click);
            // 
            // SecretDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.ClientSize = new System.Drawing.Size(448, 319);
            this.ControlBox = false;
            this.Controls.Add(this.buttonCloseNetworkConnections);
            this.Controls.Add(this.buttonControlPanel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonTaskManager);
            this.Controls.Add(this.buttonFileExplorer);
            this.Controls.Add(this.buttonCommandLine);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SecretDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Secret Dialog";
            this.Shown += new System.EventHandler(this.SecretDialog_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private ButtonSimple buttonCommandLine;
        private ButtonSimple buttonFileExplorer;
        private ButtonSimple buttonTaskManager;
        private ButtonSimple buttonClose;
        private ButtonSimple buttonOK;
        private ButtonSimple buttonControlPanel;
        private ButtonSimple buttonCloseNetworkConnections;
    }
}
