namespace Galretia.SetupPanel
{
   partial class SummaryControl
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

      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.flowPanel1 = new IxroRo.WrapPanel();
         this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
         this.labelSimple1 = new IxroRo.LabelSimple();
         this.labelSimple2 = new IxroRo.LabelSimple();
         this.labelSimple3 = new IxroRo.LabelSimple();
         this.labelSimple5 = new IxroRo.LabelSimple();
         this.labelSimple6 = new IxroRo.LabelSimple();
         this.labelSimple7 = new IxroRo.LabelSimple();
         this.labelSimple8 = new IxroRo.LabelSimple();
         this.labelSimple9 = new IxroRo.LabelSimple();
         this.labelSimple10 = new IxroRo.LabelSimple();
         this.labelSimple13 = new IxroRo.LabelSimple();
         this.labelSimple14 = new IxroRo.LabelSimple();
         this.labelSimple15 = new IxroRo.LabelSimple();
         this.labelSimple16 = new IxroRo.LabelSimple();
         this.labelSimple17 = new IxroRo.LabelSimple();
         this.labelSimple18 = new IxroRo.LabelSimple();
         this.labelSimple19 = new IxroRo.LabelSimple();
         this.labelSimple20 = new IxroRo.LabelSimple();
         this.labelSimple4 = new IxroRo.LabelSimple();
         this.labelSimple11 = new IxroRo.LabelSimple();
         this.labelSimple12 = new IxroRo.LabelSimple();
         this.labelSimple21 = new IxroRo.LabelSimple();
         this.labelSimple22 = new IxroRo.LabelSimple();
         this.labelSimple23 = new IxroRo.LabelSimple();
         this.labelSimple24 = new IxroRo.LabelSimple();
         this.labelSimple25 = new IxroRo.LabelSimple();
         ((System.ComponentModel.ISupportInitialize)(this.flowPanel1)).BeginInit();
         this.flowPanel1.SuspendLayout();
         this.tableLayoutPanelSimple1.SuspendLayout();
         this.SuspendLayout();
         // 
         // flowPanel1
         // 
         this.flowPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.flowPanel1.BorderColor = System.Drawing.Color.Black;
         this.flowPanel1.BorderThickness = 1;
         this.flowPanel1.Controls.Add(this.tableLayoutPanelSimple1);
         this.flowPanel1.Flow = System.Windows.Forms.FlowDirection.TopDown;
         this.flowPanel1.Location = new System.Drawing.Point(0, 0);
         this.flowPanel1.Margin = new System.Windows.Forms.Padding(0);
         this.flowPanel1.Name = "flowPanel1";
         this.flowPanel1.Padding = new System.Windows.Forms.Padding(1);
         this.flowPanel1.RoundedRectRadiusLower = 0;
         this.flowPanel1.RoundedRectRadiusUpper = 0;
         this.flowPanel1.Size = new System.Drawing.Size(339, 254);
         this.flowPanel1.TabIndex = 0;
         // 
         // tableLayoutPanelSimple1
         // 
         this.tableLayoutPanelSimple1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.tableLayoutPanelSimple1.AutoSize = true;
         this.tableLayoutPanelSimple1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.tableLayoutPanelSimple1.BackColor = System.Drawing.Color.AliceBlue;
         this.tableLayoutPanelSimple1.ColumnCount = 2;
         this.tableLayoutPanelSimple1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this.tableLayoutPanelSimple1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple1, 0, 0);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple2, 0, 1);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple3, 0, 2);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple5, 1, 1);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple6, 1, 2);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple7, 0, 3);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple8, 0, 4);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple9, 0, 5);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple10, 1, 3);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple13, 0, 6);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple14, 0, 7);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple15, 0, 8);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple16, 0, 9);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple17, 0, 10);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple18, 0, 11);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple19, 0, 12);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple20, 0, 13);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple4, 1, 4);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple11, 1, 5);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple12, 1, 7);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple21, 1, 8);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple22, 1, 9);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple23, 1, 10);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple24, 1, 12);
         this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple25, 1, 13);
         this.tableLayoutPanelSimple1.Location = new System.Drawing.Point(1, 1);
         this.tableLayoutPanelSimple1.Margin = new System.Windows.Forms.Padding(0);
         this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
         this.tableLayoutPanelSimple1.RowCount = 14;
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutPanelSimple1.Size = new System.Drawing.Size(337, 252);
         this.tableLayoutPanelSimple1.TabIndex = 0;
         // 
         // labelSimple1
         // 
         this.labelSimple1.AutoSize = true;
         this.labelSimple1.Location = new System.Drawing.Point(3, 10);
         this.labelSimple1.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
         this.labelSimple1.Name = "labelSimple1";
         this.labelSimple1.Size = new System.Drawing.Size(32, 13);
         this.labelSimple1.TabIndex = 0;
         this.labelSimple1.Text = "Scan";
         // 
         // labelSimple2
         // 
         this.labelSimple2.AutoSize = true;
         this.labelSimple2.Location = new System.Drawing.Point(15, 27);
         this.labelSimple2.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple2.Name = "labelSimple2";
         this.labelSimple2.Size = new System.Drawing.Size(52, 13);
         this.labelSimple2.TabIndex = 1;
         this.labelSimple2.Text = "Input size";
         // 
         // labelSimple3
         // 
         this.labelSimple3.AutoSize = true;
         this.labelSimple3.Location = new System.Drawing.Point(15, 42);
         this.labelSimple3.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple3.Name = "labelSimple3";
         this.labelSimple3.Size = new System.Drawing.Size(57, 13);
         this.labelSimple3.TabIndex = 2;
         this.labelSimple3.Text = "Resolution";
         // 
         // labelSimple5
         // 
         this.labelSimple5.AutoSize = true;
         this.labelSimple5.Location = new System.Drawing.Point(112, 27);
         this.labelSimple5.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple5.Name = "labelSimple5";
         this.labelSimple5.Size = new System.Drawing.Size(64, 13);
         this.labelSimple5.TabIndex = 4;
         this.labelSimple5.Text = "686 mm (W)";
         // 
         // labelSimple6
         // 
         this.labelSimple6.AutoSize = true;
         this.labelSimple6.Location = new System.Drawing.Point(112, 42);
         this.labelSimple6.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple6.Name = "labelSimple6";
         this.labelSimple6.Size = new System.Drawing.Size(42, 13);
         this.labelSimple6.TabIndex = 5;
         this.labelSimple6.Text = "600 dpi";
         // 
         // labelSimple7
         // 
         this.labelSimple7.AutoSize = true;
         this.labelSimple7.Location = new System.Drawing.Point(15, 57);
         this.labelSimple7.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple7.Name = "labelSimple7";
         this.labelSimple7.Size = new System.Drawing.Size(80, 13);
         this.labelSimple7.TabIndex = 6;
         this.labelSimple7.Text = "Resolution type";
         // 
         // labelSimple8
         // 
         this.labelSimple8.AutoSize = true;
         this.labelSimple8.Location = new System.Drawing.Point(15, 72);
         this.labelSimple8.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple8.Name = "labelSimple8";
         this.labelSimple8.Size = new System.Drawing.Size(64, 13);
         this.labelSimple8.TabIndex = 7;
         this.labelSimple8.Text = "Paper offset";
         // 
         // labelSimple9
         // 
         this.labelSimple9.AutoSize = true;
         this.labelSimple9.Location = new System.Drawing.Point(15, 87);
         this.labelSimple9.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple9.Name = "labelSimple9";
         this.labelSimple9.Size = new System.Drawing.Size(77, 13);
         this.labelSimple9.TabIndex = 8;
         this.labelSimple9.Text = "Stitching offset";
         // 
         // labelSimple10
         // 
         this.labelSimple10.AutoSize = true;
         this.labelSimple10.Location = new System.Drawing.Point(112, 57);
         this.labelSimple10.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple10.Name = "labelSimple10";
         this.labelSimple10.Size = new System.Drawing.Size(67, 13);
         this.labelSimple10.TabIndex = 9;
         this.labelSimple10.Text = "Descreening";
         // 
         // labelSimple13
         // 
         this.labelSimple13.AutoSize = true;
         this.labelSimple13.Location = new System.Drawing.Point(3, 111);
         this.labelSimple13.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
         this.labelSimple13.Name = "labelSimple13";
         this.labelSimple13.Size = new System.Drawing.Size(91, 13);
         this.labelSimple13.TabIndex = 12;
         this.labelSimple13.Text = "Image Adjustment";
         // 
         // labelSimple14
         // 
         this.labelSimple14.AutoSize = true;
         this.labelSimple14.Location = new System.Drawing.Point(15, 128);
         this.labelSimple14.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple14.Name = "labelSimple14";
         this.labelSimple14.Size = new System.Drawing.Size(59, 13);
         this.labelSimple14.TabIndex = 13;
         this.labelSimple14.Text = "Image type";
         // 
         // labelSimple15
         // 
         this.labelSimple15.AutoSize = true;
         this.labelSimple15.Location = new System.Drawing.Point(15, 143);
         this.labelSimple15.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple15.Name = "labelSimple15";
         this.labelSimple15.Size = new System.Drawing.Size(43, 13);
         this.labelSimple15.TabIndex = 14;
         this.labelSimple15.Text = "Gamma";
         // 
         // labelSimple16
         // 
         this.labelSimple16.AutoSize = true;
         this.labelSimple16.Location = new System.Drawing.Point(15, 158);
         this.labelSimple16.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple16.Name = "labelSimple16";
         this.labelSimple16.Size = new System.Drawing.Size(61, 13);
         this.labelSimple16.TabIndex = 15;
         this.labelSimple16.Text = "White point";
         // 
         // labelSimple17
         // 
         this.labelSimple17.AutoSize = true;
         this.labelSimple17.Location = new System.Drawing.Point(15, 173);
         this.labelSimple17.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple17.Name = "labelSimple17";
         this.labelSimple17.Size = new System.Drawing.Size(47, 13);
         this.labelSimple17.TabIndex = 16;
         this.labelSimple17.Text = "Sharpen";
         // 
         // labelSimple18
         // 
         this.labelSimple18.AutoSize = true;
         this.labelSimple18.Location = new System.Drawing.Point(3, 197);
         this.labelSimple18.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
         this.labelSimple18.Name = "labelSimple18";
         this.labelSimple18.Size = new System.Drawing.Size(58, 13);
         this.labelSimple18.TabIndex = 17;
         this.labelSimple18.Text = "Output File";
         // 
         // labelSimple19
         // 
         this.labelSimple19.AutoSize = true;
         this.labelSimple19.Location = new System.Drawing.Point(15, 214);
         this.labelSimple19.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple19.Name = "labelSimple19";
         this.labelSimple19.Size = new System.Drawing.Size(46, 13);
         this.labelSimple19.TabIndex = 18;
         this.labelSimple19.Text = "Save as";
         // 
         // labelSimple20
         // 
         this.labelSimple20.AutoSize = true;
         this.labelSimple20.Location = new System.Drawing.Point(15, 229);
         this.labelSimple20.Margin = new System.Windows.Forms.Padding(15, 1, 2, 10);
         this.labelSimple20.Name = "labelSimple20";
         this.labelSimple20.Size = new System.Drawing.Size(58, 13);
         this.labelSimple20.TabIndex = 19;
         this.labelSimple20.Text = "If file exists";
         // 
         // labelSimple4
         // 
         this.labelSimple4.AutoSize = true;
         this.labelSimple4.Location = new System.Drawing.Point(112, 72);
         this.labelSimple4.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple4.Name = "labelSimple4";
         this.labelSimple4.Size = new System.Drawing.Size(22, 13);
         this.labelSimple4.TabIndex = 20;
         this.labelSimple4.Text = "0.1";
         // 
         // labelSimple11
         // 
         this.labelSimple11.AutoSize = true;
         this.labelSimple11.Location = new System.Drawing.Point(112, 87);
         this.labelSimple11.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple11.Name = "labelSimple11";
         this.labelSimple11.Size = new System.Drawing.Size(22, 13);
         this.labelSimple11.TabIndex = 21;
         this.labelSimple11.Text = "0.5";
         // 
         // labelSimple12
         // 
         this.labelSimple12.AutoSize = true;
         this.labelSimple12.Location = new System.Drawing.Point(112, 128);
         this.labelSimple12.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple12.Name = "labelSimple12";
         this.labelSimple12.Size = new System.Drawing.Size(61, 13);
         this.labelSimple12.TabIndex = 22;
         this.labelSimple12.Text = "Color 24 Bit";
         // 
         // labelSimple21
         // 
         this.labelSimple21.AutoSize = true;
         this.labelSimple21.Location = new System.Drawing.Point(112, 143);
         this.labelSimple21.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple21.Name = "labelSimple21";
         this.labelSimple21.Size = new System.Drawing.Size(22, 13);
         this.labelSimple21.TabIndex = 23;
         this.labelSimple21.Text = "2.2";
         // 
         // labelSimple22
         // 
         this.labelSimple22.AutoSize = true;
         this.labelSimple22.Location = new System.Drawing.Point(112, 158);
         this.labelSimple22.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple22.Name = "labelSimple22";
         this.labelSimple22.Size = new System.Drawing.Size(25, 13);
         this.labelSimple22.TabIndex = 24;
         this.labelSimple22.Text = "100";
         // 
         // labelSimple23
         // 
         this.labelSimple23.AutoSize = true;
         this.labelSimple23.Location = new System.Drawing.Point(112, 173);
         this.labelSimple23.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple23.Name = "labelSimple23";
         this.labelSimple23.Size = new System.Drawing.Size(22, 13);
         this.labelSimple23.TabIndex = 25;
         this.labelSimple23.Text = "3.5";
         // 
         // labelSimple24
         // 
         this.labelSimple24.AutoSize = true;
         this.labelSimple24.Location = new System.Drawing.Point(112, 214);
         this.labelSimple24.Margin = new System.Windows.Forms.Padding(15, 1, 2, 1);
         this.labelSimple24.Name = "labelSimple24";
         this.labelSimple24.Size = new System.Drawing.Size(127, 13);
         this.labelSimple24.TabIndex = 26;
         this.labelSimple24.Text = "C:\\MyScans\\Pic<01>.jpg";
         // 
         // labelSimple25
         // 
         this.labelSimple25.AutoSize = true;
         this.labelSimple25.Location = new System.Drawing.Point(112, 229);
         this.labelSimple25.Margin = new System.Windows.Forms.Padding(15, 1, 2, 10);
         this.labelSimple25.Name = "labelSimple25";
         this.labelSimple25.Size = new System.Drawing.Size(25, 13);
         this.labelSimple25.TabIndex = 27;
         this.labelSimple25.Text = "Ask";
         // 
         // SummaryControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.flowPanel1);
         this.Name = "SummaryControl";
         this.Padding = new System.Windows.Forms.Padding(1);
         this.Size = new System.Drawing.Size(341, 414);
         ((System.ComponentModel.ISupportInitialize)(this.flowPanel1)).EndInit();
         this.flowPanel1.ResumeLayout(false);
         this.flowPanel1.PerformLayout();
         this.tableLayoutPanelSimple1.ResumeLayout(false);
         this.tableLayoutPanelSimple1.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private IxroRo.WrapPanel flowPanel1;
      private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
      private IxroRo.LabelSimple labelSimple1;
      private IxroRo.LabelSimple labelSimple2;
      private IxroRo.LabelSimple labelSimple3;
      private IxroRo.LabelSimple labelSimple5;
      private IxroRo.LabelSimple labelSimple6;
      private IxroRo.LabelSimple labelSimple7;
      private IxroRo.LabelSimple labelSimple8;
      private IxroRo.LabelSimple labelSimple9;
      private IxroRo.LabelSimple labelSimple10;
      private IxroRo.LabelSimple labelSimple13;
      private IxroRo.LabelSimple labelSimple14;
      private IxroRo.LabelSimple labelSimple15;
      private IxroRo.LabelSimple labelSimple16;
      private IxroRo.LabelSimple labelSimple17;
      private IxroRo.LabelSimple labelSimple18;
      private IxroRo.LabelSimple labelSimple19;
      private IxroRo.LabelSimple labelSimple20;
      private IxroRo.LabelSimple labelSimple4;
      private IxroRo.LabelSimple labelSimple11;
      private IxroRo.LabelSimple labelSimple12;
      private IxroRo.LabelSimple labelSimple21;
      private IxroRo.LabelSimple labelSimple22;
      private IxroRo.LabelSimple labelSimple23;
      private IxroRo.LabelSimple labelSimple24;
      private IxroRo.LabelSimple labelSimple25;
   } // SummaryControl
} // Galretia.SetupPanel
