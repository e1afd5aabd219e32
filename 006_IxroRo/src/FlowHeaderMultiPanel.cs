/*
 * Shows one FlowContainedPanel child of MainPanel at a time, picked from a drop-down selector in
 * the header. When the control is created, children of other types are removed and the rest are
 * hidden. The selector then lists each child whose AllowPanel is true, and child 0 is shown.
 * Because the selector skips disallowed children, two mapping methods convert between selector
 * positions and child indices.
 */
using System;
using System.Windows.Forms;

namespace IxroRo
{
	[System.ComponentModel.Designer(typeof(FlowHeaderPanelDesigner))]
	public class FlowHeaderMultiPanel : FlowHeaderPanel, System.ComponentModel.ISupportInitialize
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		protected internal ComboBox DropDownPanelSelector;

		public FlowHeaderMultiPanel()
		{
			InitializeComponent();
			ForeColor = GalretiaColors.TopPanelColor;
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Walks backwards so that removing a child does not shift children still to be
			// visited.
			for (int i = MainPanel.Controls.Count - 1; i >= 0; i--)
			{
				Control r = MainPanel.Controls[i];
				if (r as FlowContainedPanel != null)
				{
					r.Visible = false;
				}
				else
				{
					MainPanel.Controls.Remove(r);
				}
			}
			UpdateDropDown();
			SelectedPanel = 0;
			this.DropDownPanelSelector.Click += DropDownPanelSelector_Click;
			this.DropDownPanelSelector.MenuItemSelected += dropDownMenu_MenuItemSelected;
		}

		/// <summary>
		/// Expects every MainPanel child to be a FlowContainedPanel, as OnCreateControl arranges.
		/// </summary>
		public void UpdateDropDown()
		{
			DropDownPanelSelector.MenuItemsClear();
			foreach (Control c in this.MainPanel.Controls)
			{
				var p = c as FlowContainedPanel;
				if (p.AllowPanel)
				{
					DropDownPanelSelector.MenuItemsAdd(p.Text, true, MenuItemStyle.TouchModeDependant, null);
				}
			}
			DropDownPanelSelector.SelectedIndex = PanelToDropDownIndex(SelectedPanel);
		}

		public event EventHandler<PanelChangedEventArgs> SelectedPanelChanged;
		
		/// <summary>
		/// -1 means nothing is shown yet, so the first assignment of 0 counts as a change.
		/// </summary>
		private int selectedPanel = -1;

		public int SelectedPanel
		{
			get { return selectedPanel; }
			set
			{
				if (value == selectedPanel) { return; }
				// Out-of-range values, including the -1 from DropDownToPanelIndex, are ignored
				// without raising the event.
				if (value >= 0 && value < MainPanel.Controls.Count)
				{
					foreach (Control c in MainPanel.Controls) { c.Visible = false; }
					selectedPanel = value;
					MainPanel.Controls[selectedPanel].Visible = true;
					DropDownPanelSelector.SelectedIndex = PanelToDropDownIndex(selectedPanel);
					SelectedPanelChanged?.Invoke(this, new PanelChangedEventArgs{Index = selectedPanel, Name = DropDownPanelSelector.SelectedString});
				}
			}
		}

		private void LayoutControls()
		{
			if (appearance != null) {
				this.DropDownPanelSelector.BackColor = appearance.HeaderColor;
			}
			base.LayoutControls();
		}

		private void dropDownMenu_MenuItemSelected(object sender, int index)
		{
			// Acts only when the picked entry differs from the entry of the panel already shown.
			if (DropDownPanelSelector.SelectedIndex != PanelToDropDownIndex(this.SelectedPanel))
			{
				SelectedPanel = DropDownToPanelIndex(DropDownPanelSelector.SelectedIndex);
			}
		}

		/// <summary>
		/// Counts index down at each allowed child. With [A allowed, B not, C allowed], index 1
		/// passes A (1 becomes 0), skips B and returns 2 at C; returns -1 if no child matches.
		/// </summary>
		private int DropDownToPanelIndex(int index)
		{
			for (int i = 0; i < MainPanel.Controls.Count; i++)
			{
				var p = MainPanel.Controls[i] as FlowContainedPanel;
				if (p != null && p.AllowPanel && index-- == 0) { return i; }
			}
			return -1;
		}

		/// <summary>
		/// Inverse mapping: child 2 in that example gives 1, and a disallowed or out-of-range child
		/// gives -1.
		/// </summary>
		private int PanelToDropDownIndex(int panel)
		{
			int index = -1;
			for (int i = 0; i < MainPanel.Controls.Count; i++)
			{
				var p = MainPanel.Controls[i] as FlowContainedPanel;
				if (p != null && p.AllowPanel) { index++; if (i == panel) { return index; } }
			}
			return -1;
		}
		
		private void DropDownPanelSelector_Click(object sender, System.EventArgs e)
		{
			PanelStateSwap();
		}
		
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.DropDownPanelSelector = new ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.HeaderPanel)).BeginInit();
			this.HeaderPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// appearance
			// 
			this.appearance.ButtonMargin = new System.Windows.Forms.Padding(0, 3, 3, 0);
			this.appearance.LineColor = System.Drawing.Color.Transparent;
			// 
			// HeaderPanel
			// 
			this.HeaderPanel.BackColor = System.Drawing.Color.DarkGray;
			this.HeaderPanel.BorderColor = System.Drawing.Color.Turquoise;
			this.HeaderPanel.Controls.Add(this.DropDownPanelSelector);
			this.HeaderPanel.Controls.SetChildIndex(this.DropDownPanelSelector, 0);
			this.HeaderPanel.Controls.SetChildIndex(this.HeaderLabel, 0);
			this.HeaderPanel.Controls.SetChildIndex(this.ButtonExpand, 0);
			// 
			// MainPanel
			// 
			this.MainPanel.BackColor = System.Drawing.Color.LightGray;
			this.MainPanel.BorderColor = System.Drawing.Color.Maroon;
			// 
			// ButtonExpand
			// 
			this.ButtonExpand.BackColor = System.Drawing.Color.LightGray;
			this.ButtonExpand.ButtonSize = ExpandButtonSize.Small;
			this.ButtonExpand.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
			this.ButtonExpand.ForeColor = System.Drawing.Color.DarkBlue;
			this.ButtonExpand.Location = new System.Drawing.Point(233, 4);
			this.ButtonExpand.Margin = new System.Windows.Forms.Padding(0);
			this.ButtonExpand.Size = new System.Drawing.Size(11, 11);
			this.ButtonExpand.UseVisualStyleBackColor = false;
			// 
			// DropDownPanelSelector
			// 
			this.DropDownPanelSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
			this.DropDownPanelSelector.DropDownEnable = true;
			this.DropDownPanelSelector.ForeColorDisabled = System.Drawing.Color.Black;
			this.DropDownPanelSelector.Location = new System.Drawing.Point(69, 1);
			this.DropDownPanelSelector.Margin = new System.Windows.Forms.Padding(0);
			this.DropDownPanelSelector.Name = "DropDownPanelSelector";
			this.DropDownPanelSelector.Size = new System.Drawing.Size(164, 18);
			this.DropDownPanelSelector.TabIndex = 2;
			this.DropDownPanelSelector.Text = null;
			this.DropDownPanelSelector.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// FlowHeaderMultiPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "FlowHeaderMultiPanel";
			this.Size = new System.Drawing.Size(250, 20);
			((System.ComponentModel.ISupportInitialize)(this.HeaderPanel)).EndInit();
			this.HeaderPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.MainPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
