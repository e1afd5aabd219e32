using IxroRo;

namespace Galretia.SetupPanel.SubPanels
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class CropViewControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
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
            components = new System.ComponentModel.Container();
            cropLayout = new TableLayoutPanelSimple();
            LengthControl = new LengthControl();
            WidthControl = new LengthControl();
            ToolTip = new ToolTip(components);
            cropLayout.SuspendLayout();
            SuspendLayout();
            
            // 
            // cropLayout
            // 
            cropLayout.AutoSize = true;
            cropLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cropLayout.ColumnCount = 1;
            cropLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            cropLayout.Controls.Add(LengthControl, 0, 1);
            cropLayout.Controls.Add(WidthControl, 0, 0);
            cropLayout.Dock = DockStyle.Fill;
            cropLayout.Location = new Point(0, 0);
            cropLayout.Margin = new Padding(2);
            cropLayout.Name = "cropLayout";
            cropLayout.RowCount = 2;
            cropLayout.RowStyles.Add(new RowStyle());
            cropLayout.RowStyles.Add(new RowStyle());
            cropLayout.Size = new Size(318, 58);
            cropLayout.TabIndex = 0;
            // 
            // LengthControl
            // 
            LengthControl.Anchor = (AnchorStyles) (AnchorStyles.Left | AnchorStyles.Right);
            LengthControl.AutoSize = true;
            LengthControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            LengthControl.BackColor = Color.FromArgb(((int) (((byte) (43)))), ((int) (((byte) (43)))), ((int) (((byte) (43)))));
            LengthControl.ForeColor = Color.White;
            LengthControl.Location = new Point(2, 31);
            LengthControl.Margin = new Padding(2);
            LengthControl.Name = "LengthControl";
            LengthControl.Size = new Size(314, 25);
            LengthControl.TabIndex = 5;
            // 
            // WidthControl
            // 
            WidthControl.Anchor = (AnchorStyles) (AnchorStyles.Left | AnchorStyles.Right);
            WidthControl.AutoSize = true;
            WidthControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            WidthControl.BackColor = Color.FromArgb(((int) (((byte) (43)))), ((int) (((byte) (43)))), ((int) (((byte) (43)))));
            WidthControl.ForeColor = Color.White;
            WidthControl.Location = new Point(2, 2);
            WidthControl.Margin = new Padding(2);
            WidthControl.Name = "WidthControl";
            WidthControl.Size = new Size(314, 25);
            WidthControl.TabIndex = 0;
            // 
            // ToolTip
            // 
            ToolTip.AutoPopDelay = 5000;
            ToolTip.InitialDelay = 2000;
            ToolTip.ReshowDelay = 2000;
            
            // 
            // CropViewControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.FromArgb(((int) (((byte) (43)))), ((int) (((byte) (43)))), ((int) (((byte) (43)))));
            Controls.Add(cropLayout);
            ForeColor = Color.White;
            Margin = new Padding(2);
            Name = "CropViewControl";
            Size = new Size(318, 58);
            cropLayout.ResumeLayout(false);
            cropLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        
        private TableLayoutPanelSimple cropLayout;
        public LengthControl LengthControl;
        public LengthControl WidthControl;
        private ToolTip ToolTip;
    }
}
