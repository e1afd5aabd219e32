/*
 * Reads a scanner updater's XML status file and shows up to three software rows with current and
 * latest version and build, then picks one action from the combined statuses. The constructor
 * calls InitLists, then InitTable, which fills Softwares through ReadStatusFile and GetStatusFile,
 * then InitExplanation. That order matters, because each step indexes or reads what the previous
 * one built. CurrentAction is the shared state: InitExplanation sets it, and the button handlers
 * read it to choose the updater command and the DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using INextimage;

using VelnoTia;

using AMS.Profile;

using IxroRo;
using StateMachineToolkit;

namespace Nextimage.Dialogs
{
	public class SoftwareUpdateDialog : Form
	{
		#region Fields ************************************************************
		
		/// <summary>
		/// Empty, so Path.Combine(LocalFolder, note) returns note unchanged and a relative note
		/// resolves against the process's current directory.
		/// </summary>
		static readonly string LocalFolder = "";
		
		/// <summary>
		/// Merged status word. It is "" until InitExplanation runs, and stays "" when no entries
		/// were read.
		/// </summary>
		string                        CurrentAction = "";
		List<LabelSimple>             labelSoftware;
		List<LabelSimple>             labelCurrent;
		List<LabelSimple>             labelLatest;
		List<ButtonSimple>            buttonOpen;
		/// <summary>
		/// Entries in section order without the "SSU" section; entry i is shown in row i of the
		/// four control lists below.
		/// </summary>
		readonly List<Software>       Softwares = new List<Software>();

		#endregion


		#region Constructor *******************************************************
		
		public SoftwareUpdateDialog()
		{
			this.DialogResult = DialogResult.Cancel;
			
			InitializeComponent();
			ControlHelper.ScaleFont(this);
			
			// Must run before InitTable, which indexes these lists by entry position.
			InitLists();
			InitTable();
			InitExplanation();
			
			buttonCancel.Focus();
			buttonCancel.BackColor = Color.DimGray;
			buttonAction.BackColor = Color.DimGray;
			buttonOpen1 .BackColor = Color.DimGray;
			buttonOpen2 .BackColor = Color.DimGray;
			buttonOpen3 .BackColor = Color.DimGray;
		}

		void InitLists()
		{
			labelSoftware = new List<LabelSimple> { labelSoftware1, labelSoftware2, labelSoftware3 };
			labelCurrent  = new List<LabelSimple> { labelCurrent1,  labelCurrent2,  labelCurrent3  };
			labelLatest   = new List<LabelSimple> { labelLatest1,   labelLatest2,   labelLatest3   };
			buttonOpen    = new List<ButtonSimple>{ buttonOpen1,    buttonOpen2,    buttonOpen3     };
		}

		void InitTable()
		{		
			tableLayoutPanelSimple1.SuspendLayout();
			
			// The result is ignored. On failure Softwares keeps whatever was added before the
			// exception, possibly nothing, and the empty rows are removed below.
			ReadStatusFile();
			
			// The grid has three rows, so a status file may hold at most three non-SSU sections; a
			// fourth would index past the lists.
			for (int i = 0; i < Softwares.Count; i++)
			{
				labelSoftware[i].Text = Softwares[i].Name;
				if (Softwares[i].CurVersion != "")
				{
					// For example, "2.1.0" and build 345 give "2.1.0  (b 345)".
					labelCurrent[i].Text  = Softwares[i].CurVersion + "  (b " + Softwares[i].CurBuild.ToString() + ")";
				}
				else
				{
					labelCurrent[i].Text = "";
				}
				labelLatest[i].Text   = Softwares[i].LastVersion + "  (b " + Softwares[i].LastBuild.ToString() + ")";
				
				buttonOpen[i].Click += buttonOpen_Click;
				// File.Exists is false for an empty path, so an entry without a Note key gets a
				// disabled button.
				if (!System.IO.File.Exists(Softwares[i].ReleaseNote))
				{
					buttonOpen[i].Enabled = false;
				}
			}
			// Removes unused rows from the bottom. With one entry, rows for indexes 1 and 2 go,
			// RowCount drops by two and the last two RowStyles are removed, while header row 0
			// stays.
			for (int i = Softwares.Count; i < labelSoftware.Count; i++)
			{
				tableLayoutPanelSimple2.RowCount --;
				tableLayoutPanelSimple2.RowStyles.RemoveAt(tableLayoutPanelSimple2.RowStyles.Count - 1);
				tableLayoutPanelSimple2.Controls.Remove(labelSoftware[i]);
				tableLayoutPanelSimple2.Controls.Remove(labelCurrent[i]);
				tableLayoutPanelSimple2.Controls.Remove(labelLatest[i]);
				tableLayoutPanelSimple2.Controls.Remove(buttonOpen[i]);
			}
			
			tableLayoutPanelSimple1.ResumeLayout();
		}

		void InitExplanation()
		{
			string errorMsg = "?";
			CurrentAction = "";
			// Starts from the first entry's status, then merges by priority: LOADING beats
			// everything except ERROR, DOWNLOAD beats OK and INSTALL, and INSTALL beats OK. For
			// example, OK, INSTALL, DOWNLOAD gives DOWNLOAD, while LOADING followed by DOWNLOAD
			// stays LOADING.
			for (int i = 0; i < Softwares.Count; i++)
			{
				if (CurrentAction == "")
				{
					CurrentAction = Softwares[i].Status;
				}
				switch (Softwares[i].Status)
				{
					case "OK":
						break;
					case "DOWNLOAD":
						if ((CurrentAction == "OK") || (CurrentAction == "INSTALL"))
						{
							CurrentAction = "DOWNLOAD";
						}
						break;
					case "LOADING":
						if (CurrentAction != "ERROR")
						{
							CurrentAction = "LOADING";
						}
						break;
					case "INSTALL":
						if (CurrentAction == "OK")
						{
							CurrentAction = "INSTALL";
						}
						break;
					case "ERROR":
						CurrentAction = "ERROR";
						errorMsg = Softwares[i].Error;
						// Pushing i past the list ends the loop after this pass, so the first
						// terminal status (ERROR, UNDETERMINED, BLOCK or unknown) wins.
						i = 99;
						break;
					case "UNDETERMINED":
						CurrentAction = "UNDETERMINED";
						errorMsg = Softwares[i].Name;
						i = 99;
						break;
					case "BLOCK":
						CurrentAction = "BLOCK";
						errorMsg = Softwares[i].Name;
						i = 99;
						break;
					default:
						CurrentAction = "INTERNALERROR";
						errorMsg = Softwares[i].Status;
						i = 99;
						break;
				}
			}

			// BLOCK and "" have no case and reach default: BLOCK shows the entry's name, an empty
			// list shows "?".
			switch(CurrentAction)
			{
				case "OK":
					labelExplain.Text = Properties.Resources.SoftwareUpdate_OK;
					// With nothing to do only Cancel remains, and buttonCancel_Click then returns
					// OK.
					buttonAction.Hide();
					break;
				case "DOWNLOAD":
					labelExplain.Text = Properties.Resources.SoftwareUpdate_DOWNLOAD;
					buttonAction.Text  = Properties.Resources.SoftwareUpdate_Button_Download;
					break;
				case "LOADING":
					labelExplain.Text = Properties.Resources.SoftwareUpdate_LOADING;
					buttonAction.Text  = Properties.Resources.SoftwareUpdate_Button_Stop;
					break;
				case "INSTALL":
					labelExplain.Text = Properties.Resources.SoftwareUpdate_INSTALL;
					buttonAction.Text  = Properties.Resources.SoftwareUpdate_Button_Install;
					break;
				case "ERROR":
					labelExplain.Text = string.Format(Properties.Resources.SoftwareUpdate_ERROR, errorMsg);
					buttonAction.Text  = Properties.Resources.SoftwareUpdate_Button_Ok;
					buttonCancel.Hide();
					break;
				case "UNDETERMINED":
					labelExplain.Text = Properties.Resources.SoftwareUpdate_UNDETERMINED;
					buttonAction.Hide();
					break;
				case "INTERNALERROR":
					labelExplain.Text = Properties.Resources.SoftwareUpdate_INTERNALERROR;
					buttonAction.Text = Properties.Resources.SoftwareUpdate_Button_Ok;
					buttonCancel.Hide();
					break;
				default:
					labelExplain.Text = string.Format(Properties.Resources.SoftwareUpdate_DEFAULT, errorMsg);
					buttonAction.Text = Properties.Resources.SoftwareUpdate_Button_Ok;
					buttonCancel.Hide();
					break;
			}
		}
		#endregion
		#region Read Settings ****************************************************
		
		/// <summary>
		/// One section of the status file. Keys that are missing fall back to "" or 0.
		/// </summary>
		class Software
		{
			public string Name = "";
			public string CurVersion = "";
			public string LastVersion = "";
			public int  CurBuild   = 0;
			public int  LastBuild  = 0;
			public string ReleaseNote = "";
			public string Status = "";
			public string Error = "";

			public Software(string section, IProfile soft)
			{
				
				Name          = section;
				CurVersion    = soft.GetValue(Name, "CurrentVersion", "");
				// Appends ".0" once when there are fewer than two dots: "2.1" becomes "2.1.0", but
				// "2" becomes only "2.0".
				if (CurVersion != "" && CurVersion.Count(c => c == '.') < 2 )
				{
					CurVersion += ".0";        // Should be 3 - for version-major.version-minor.hotfix
				}
				CurBuild      = soft.GetValue(Name, "CurrentBuild", 0);
				LastVersion   = soft.GetValue(Name, "LatestVersion", "");
				LastBuild     = soft.GetValue(Name, "LatestBuild" , 0);
				string note   = soft.GetValue(section, "Note", "");
				if (note != "")
				{
					ReleaseNote   = Path.Combine(LocalFolder, note);
				}
				Status        = soft.GetValue(Name, "Status", "");
				Error         = soft.GetValue(Name, "Error", "");
			}
		}

		/// <summary>
		/// Reads LocalFolder and StatusFile under [General] of ScannerSoftwareUpdater.ini in the
		/// system path. Environment variables in LocalFolder are expanded, and an absent StatusFile
		/// key returns "".
		/// </summary>
		string GetStatusFile()
		{
			IProfile paths = new Ini(Path.Combine(VelnoTiaModule.WideSystem.Path, "ScannerSoftwareUpdater.ini"));
			string  local = "";
			string  file  = "";
			
			string temp;
			if ((temp = paths.GetValue("General", "LocalFolder") as string) != null) { local = Environment.ExpandEnvironmentVariables(temp);}
			if ((temp = paths.GetValue("General", "StatusFile")  as string) != null) { file  = Path.Combine(local, temp); }
			return file;
		}
		
		/// <summary>
		/// Any exception while opening or reading returns false, leaving in Softwares the entries
		/// already added.
		/// </summary>
		bool ReadStatusFile()
		{
			try
			{
				Xml status = new Xml(GetStatusFile());
				status.RootName = "Software";
				// All section reads happen inside one buffered session opened on the status
				// profile.
				using (status.Buffer(true))
				{
					foreach (var section in status.GetSectionNames())
					{
						Software soft = new Software(section, status);
						// The "SSU" section never gets a row and never affects CurrentAction.
						if (soft.Name != "SSU")
						{
							Softwares.Add(soft);
						}
					}
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
		
		#endregion

		#region Event handling ****************************************************
		
		/// <summary>
		/// Maps the designer names buttonOpen1..3 to rows 0..2, matching the order of the Softwares
		/// list.
		/// </summary>
		private void buttonOpen_Click(object sender, EventArgs e)
		{
			ButtonSimple button = (ButtonSimple)sender;
			int index = -1;
			switch (button.Name)
			{
				case "buttonOpen1":
					index = 0;
					break;
				case "buttonOpen2":
					index = 1;
					break;
				case "buttonOpen3":
					index = 2;
					break;
			}
			
			WebsiteHelper.OpenLocal(Softwares[index].ReleaseNote);
		}
		
		void buttonAction_Click(object sender, EventArgs e)
		{
			// Set before the command runs, so closing reports OK whichever command was sent.
			this.DialogResult = DialogResult.OK;
			switch(CurrentAction)
			{
				case "DOWNLOAD":
					MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Download);
					break;
				case "LOADING":
					MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Stop);
					break;
				case "INSTALL":
					MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Install);
					break;
				case "ERROR":
					MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Reset);
					break;
				// Reached by INTERNALERROR, BLOCK and an empty CurrentAction. OK and UNDETERMINED
				// hide this button, so they never get here.
				default:
					MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Clear);
					break;
			}
			
			this.Close();
		}

		void buttonCancel_Click(object sender, EventArgs e)
		{
			// Reports OK when everything was up to date, so a caller sees the same result as a
			// successful action.
			this.DialogResult = (CurrentAction == "OK") ? DialogResult.OK : DialogResult.Cancel;
			
			this.Close();
		}
		
		private void tableLayoutPanelSimple1_Layout(object sender, LayoutEventArgs e)
		{
			//experimental fix for ui scaling, because layout loses hardcoded backcolor
			buttonAction.BackColor = Color.DimGray;
			buttonCancel.BackColor = Color.DimGray;
		}
		#endregion
		#region Dispose ***********************************************************
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing ) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Designer **********************************************************

		private System.ComponentModel.IContainer components = null;
		private TableLayoutPanelSimple tableLayoutPanelSimple1;
		private ButtonSimple           buttonOpen3;
		private ButtonSimple           buttonOpen2;
		private LabelSimple            labelLatest3;
		private LabelSimple            labelLatest2;
		private LabelSimple            labelLatest1;
		private LabelSimple            labelSimple1;
		private LabelSimple            labelSimple2;
		private LabelSimple            labelSimple3;
		private LabelSimple            labelSimple4;
		private LabelSimple            labelSoftware1;
		private LabelSimple            labelSoftware2;
		private LabelSimple            labelSoftware3;
		private LabelSimple            labelCurrent1;
		private LabelSimple            labelCurrent2;
		private LabelSimple            labelCurrent3;
		private ButtonSimple           buttonOpen1;
		private ButtonSimple           buttonAction;
		private ButtonSimple           buttonCancel;
		private Label                  labelExplain;
		private TableLayoutPanelSimple tableLayoutPanelSimple2;

		/// <summary>
		/// The outer table holds the inner grid, the explanation and the two buttons. In the inner
		/// grid, row 0 holds the headers and rows 1–3 hold name, current, latest and open button in
		/// columns 0–3.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoftwareUpdateDialog));
			this.tableLayoutPanelSimple1 = new TableLayoutPanelSimple();
			this.tableLayoutPanelSimple2 = new TableLayoutPanelSimple();
			this.labelSimple1 = new LabelSimple();
			this.buttonOpen3 = new ButtonSimple();
			this.buttonOpen2 = new ButtonSimple();
			this.labelLatest2 = new LabelSimple();
			this.labelLatest3 = new LabelSimple();
			this.labelLatest1 = new LabelSimple();
			this.labelCurrent3 = new LabelSimple();
			this.labelSoftware3 = new LabelSimple();
			this.labelSimple3 = new LabelSimple();
			this.labelSimple2 = new LabelSimple();
			this.buttonOpen1 = new ButtonSimple();
			this.labelSimple4 = new LabelSimple();
			this.labelCurrent2 = new LabelSimple();
			this.labelSoftware2 = new LabelSimple();
			this.labelSoftware1 = new LabelSimple();
			this.labelCurrent1 = new LabelSimple();
			this.buttonAction = new ButtonSimple();
			this.buttonCancel = new ButtonSimple();
			this.labelExplain = new Label();
			this.tableLayoutPanelSimple1.SuspendLayout();
			this.tableLayoutPanelSimple2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelSimple1
			// 
			resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
			this.tableLayoutPanelSimple1.Controls.Add(this.tableLayoutPanelSimple2, 0, 0);
			this.tableLayoutPanelSimple1.Controls.Add(this.buttonAction, 1, 2);
			this.tableLayoutPanelSimple1.Controls.Add(this.buttonCancel, 3, 2);
			this.tableLayoutPanelSimple1.Controls.Add(this.labelExplain, 0, 1);
			this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
			this.tableLayoutPanelSimple1.Layout += new LayoutEventHandler(this.tableLayoutPanelSimple1_Layout);
			// 
			// tableLayoutPanelSimple2
			// 
			resources.ApplyResources(this.tableLayoutPanelSimple2, "tableLayoutPanelSimple2");
			this.tableLayoutPanelSimple1.SetColumnSpan(this.tableLayoutPanelSimple2, 5);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelSimple1, 0, 0);
			this.tableLayoutPanelSimple2.Controls.Add(this.buttonOpen3, 3, 3);
			this.tableLayoutPanelSimple2.Controls.Add(this.buttonOpen2, 3, 2);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelLatest2, 2, 2);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelLatest3, 2, 3);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelCurrent3, 1, 3);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelSoftware3, 0, 3);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelSimple3, 2, 0);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelSimple2, 1, 0);
			this.tableLayoutPanelSimple2.Controls.Add(this.buttonOpen1, 3, 1);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelSimple4, 3, 0);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelCurrent2, 1, 2);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelSoftware2, 0, 2);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelSoftware1, 0, 1);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelCurrent1, 1, 1);
			this.tableLayoutPanelSimple2.Controls.Add(this.labelLatest1, 2, 1);
			this.tableLayoutPanelSimple2.Name = "tableLayoutPanelSimple2";
			// 
			// labelSimple1
			// 
			resources.ApplyResources(this.labelSimple1, "labelSimple1");
			this.labelSimple1.BackColor = SystemColors.ScrollBar;
			this.labelSimple1.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelSimple1.Name = "labelSimple1";
			// 
			// buttonOpen3
			// 
			resources.ApplyResources(this.buttonOpen3, "buttonOpen3");
			this.buttonOpen3.BackColor = Color.DimGray;
			this.buttonOpen3.FlatAppearance.BorderSize = 0;
			this.buttonOpen3.FlatAppearance.MouseDownBackColor = Color.DarkGray;
			this.buttonOpen3.FlatAppearance.MouseOverBackColor = Color.DimGray;
			this.buttonOpen3.Header = false;
			this.buttonOpen3.IgnoreSwipe = true;
			this.buttonOpen3.Name = "buttonOpen3";
			this.buttonOpen3.UseVisualStyleBackColor = false;
			// 
			// buttonOpen2
			// 
			resources.ApplyResources(this.buttonOpen2, "buttonOpen2");
			this.buttonOpen2.BackColor = Color.DimGray;
			this.buttonOpen2.FlatAppearance.BorderSize = 0;
			this.buttonOpen2.FlatAppearance.MouseDownBackColor = Color.DarkGray;
			this.buttonOpen2.FlatAppearance.MouseOverBackColor = Color.DimGray;
			this.buttonOpen2.Header = false;
			this.buttonOpen2.IgnoreSwipe = true;
			this.buttonOpen2.Name = "buttonOpen2";
			this.buttonOpen2.UseVisualStyleBackColor = false;
			// 
			// labelLatest2
			// 
			resources.ApplyResources(this.labelLatest2, "labelLatest2");
			this.labelLatest2.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelLatest2.Name = "labelLatest2";
			// 
			// labelLatest3
			// 
			resources.ApplyResources(this.labelLatest3, "labelLatest3");
			this.labelLatest3.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelLatest3.Name = "labelLatest3";
			// 
			// labelLatest1
			// 
			resources.ApplyResources(this.labelLatest1, "labelLatest1");
			this.labelLatest1.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelLatest1.Name = "labelLatest1";
			// 
			// labelCurrent3
			// 
			resources.ApplyResources(this.labelCurrent3, "labelCurrent3");
			this.labelCurrent3.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelCurrent3.Name = "labelCurrent3";
			// 
			// labelSoftware3
			// 
			resources.ApplyResources(this.labelSoftware3, "labelSoftware3");
			this.labelSoftware3.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelSoftware3.Name = "labelSoftware3";
			// 
			// labelSimple3
			// 
			resources.ApplyResources(this.labelSimple3, "labelSimple3");
			this.labelSimple3.BackColor = SystemColors.ScrollBar;
			this.labelSimple3.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelSimple3.Name = "labelSimple3";
			// 
			// labelSimple2
			// 
			resources.ApplyResources(this.labelSimple2, "labelSimple2");
			this.labelSimple2.BackColor = SystemColors.ScrollBar;
			this.labelSimple2.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelSimple2.Name = "labelSimple2";
			// 
			// buttonOpen1
			// 
			resources.ApplyResources(this.buttonOpen1, "buttonOpen1");
			this.buttonOpen1.BackColor = Color.DimGray;
			this.buttonOpen1.FlatAppearance.BorderSize = 0;
			this.buttonOpen1.FlatAppearance.MouseDownBackColor = Color.DarkGray;
			this.buttonOpen1.FlatAppearance.MouseOverBackColor = Color.DimGray;
			this.buttonOpen1.Header = false;
			this.buttonOpen1.IgnoreSwipe = true;
			this.buttonOpen1.Name = "buttonOpen1";
			this.buttonOpen1.UseVisualStyleBackColor = false;
			// 
			// labelSimple4
			// 
			resources.ApplyResources(this.labelSimple4, "labelSimple4");
			this.labelSimple4.BackColor = SystemColors.ScrollBar;
			this.labelSimple4.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelSimple4.Name = "labelSimple4";
			// 
			// labelCurrent2
			// 
			resources.ApplyResources(this.labelCurrent2, "labelCurrent2");
			this.labelCurrent2.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelCurrent2.Name = "labelCurrent2";
			// 
			// labelSoftware2
			// 
			resources.ApplyResources(this.labelSoftware2, "labelSoftware2");
			this.labelSoftware2.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelSoftware2.Name = "labelSoftware2";
			// 
			// labelSoftware1
			// 
			resources.ApplyResources(this.labelSoftware1, "labelSoftware1");
			this.labelSoftware1.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelSoftware1.Name = "labelSoftware1";
			// 
			// labelCurrent1
			// 
			resources.ApplyResources(this.labelCurrent1, "labelCurrent1");
			this.labelCurrent1.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelCurrent1.Name = "labelCurrent1";
			// 
			// buttonAction
			// 
			this.buttonAction.BackColor = Color.DimGray;
			this.buttonAction.FlatAppearance.BorderSize = 0;
			this.buttonAction.FlatAppearance.MouseDownBackColor = Color.DarkGray;
			this.buttonAction.FlatAppearance.MouseOverBackColor = Color.DimGray;
			resources.ApplyResources(this.buttonAction, "buttonAction");
			this.buttonAction.Header = false;
			this.buttonAction.IgnoreSwipe = true;
			this.buttonAction.Name = "buttonAction";
			this.buttonAction.UseVisualStyleBackColor = false;
			this.buttonAction.Click += new EventHandler(this.buttonAction_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = Color.DimGray;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.FlatAppearance.BorderSize = 0;
			this.buttonCancel.FlatAppearance.MouseDownBackColor = Color.DarkGray;
			this.buttonCancel.FlatAppearance.MouseOverBackColor = Color.DimGray;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Header = false;
			this.buttonCancel.IgnoreSwipe = true;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = false;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// labelExplain
			// 
			resources.ApplyResources(this.labelExplain, "labelExplain");
			this.tableLayoutPanelSimple1.SetColumnSpan(this.labelExplain, 5);
			this.labelExplain.Name = "labelExplain";
			// 
			// SoftwareUpdateDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(43, 43, 43);
			this.Controls.Add(this.tableLayoutPanelSimple1);
			this.ForeColor = Color.White;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SoftwareUpdateDialog";
			this.tableLayoutPanelSimple1.ResumeLayout(false);
			this.tableLayoutPanelSimple1.PerformLayout();
			this.tableLayoutPanelSimple2.ResumeLayout(false);
			this.tableLayoutPanelSimple2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
