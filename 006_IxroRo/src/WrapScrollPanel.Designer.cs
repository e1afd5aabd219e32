namespace IxroRo
{
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  partial class WrapScrollPanel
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
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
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
      MainPanelHolder = new PanelSimple();
      MainPanel = new WrapPanel();
      ScrollBar = new ScrollBarSimple();
      ScrollButtonUp = new RepeatButtonShaped();
      ScrollButtonDown = new RepeatButtonShaped();
      MainPanelHolder.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)MainPanel).BeginInit();
      SuspendLayout();
      //
      // MainPanelHolder
      //
      MainPanelHolder.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right;
      MainPanelHolder.Controls.Add(MainPanel);
      MainPanelHolder.Location = new System.Drawing.Point(0, 0);
      MainPanelHolder.Margin = new Padding(0, 0, 0, 0);
      MainPanelHolder.Name = "MainPanelHolder";
      MainPanelHolder.Size = new System.Drawing.Size(225, 148);
      MainPanelHolder.TabIndex = 0;
      //
      // MainPanel
      //
      MainPanel.BorderColor = Color.Black;
      MainPanel.BorderThickness = 0;
      MainPanel.Flow = FlowDirection.LeftToRight;
      MainPanel.Location = new System.Drawing.Point(0, 0);
      MainPanel.Name = "MainPanel";
      MainPanel.Padding = new Padding(1);
      MainPanel.RoundedRectRadiusLower = 0;
      MainPanel.RoundedRectRadiusUpper = 0;
      MainPanel.TabIndex = 0;
      MainPanel.Size = new System.Drawing.Size(225, 80);
      //
      // ScrollBar
      //
      ScrollBar.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);
      ScrollBar.BackColor = Color.Transparent;
      ScrollBar.LargeChange = 10;
      ScrollBar.Location = new System.Drawing.Point(225, 0);
      ScrollBar.Maximum = 100;
      ScrollBar.Minimum = 0;
      ScrollBar.Name = "ScrollBar";
      ScrollBar.Size = new System.Drawing.Size(17, 148);
      ScrollBar.SmallChange = 1;
      ScrollBar.TabIndex = 1;
      ScrollBar.Value = 0;
      //
      // ScrollButtonUp
      //
      ScrollButtonUp.Location = new System.Drawing.Point(4, 4);
      ScrollButtonUp.Name = "ScrollButtonUp";
      ScrollButtonUp.Padding = new Padding(0, 0, 0, 1);
      ScrollButtonUp.Size = new System.Drawing.Size(209, 23);
      ScrollButtonUp.TabIndex = 0;
      ScrollButtonUp.Tag = "Top";
      ScrollButtonUp.Visible = false;
      ScrollButtonUp.RepeatClickIncremented += new System.EventHandler<int>(ScrollButtonUp_RepeatClickIncremented);
      //
      // ScrollButtonDown
      //
      ScrollButtonDown.Location = new System.Drawing.Point(4, 33);
      ScrollButtonDown.Name = "ScrollButtonDown";
      ScrollButtonDown.Padding = new Padding(0, 1, 0, 0);
      ScrollButtonDown.Size = new System.Drawing.Size(209, 23);
      ScrollButtonDown.TabIndex = 1;
      ScrollButtonDown.Tag = "Top";
      ScrollButtonDown.Visible = false;
      ScrollButtonDown.RepeatClickIncremented += new System.EventHandler<int>(ScrollButtonDown_RepeatClickIncremented);
      //
      // WrapScrollPanel
      //
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(MainPanelHolder);
      Controls.Add(ScrollBar);
      Controls.Add(ScrollButtonUp);
      Controls.Add(ScrollButtonDown);
      Name = "WrapScrollPanel";
      Size = new System.Drawing.Size(242, 148);
      MainPanelHolder.ResumeLayout(false);
      MainPanelHolder.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)MainPanel).EndInit();
      ResumeLayout(false);
    }

    #endregion

    private WrapPanel MainPanel;
    private ScrollBarSimple ScrollBar;
    private RepeatButtonShaped ScrollButtonUp;
    private RepeatButtonShaped ScrollButtonDown;
    private PanelSimple MainPanelHolder;

  }

}
