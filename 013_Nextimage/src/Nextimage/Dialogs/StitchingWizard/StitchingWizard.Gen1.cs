/*
 * Shows a dialog that guides the user through a multi-pass oversize scan. It creates a state
 * manager and subscribes to its completion and error events. After each scan start or task
 * completion, it redraws the buttons, instruction text, illustration and progress wheel from the
 * manager's current state. Reaching the finished state closes the dialog with OK, while a
 * cancelled task or an engine error closes it with Cancel. On closing, it unsubscribes from the
 * manager and disposes it.
 */
using IxroRo;
using IxnoRel.TaskEngine;
using NEXTImage.Properties;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using IxroRo.Progress;

namespace NEXTImage.Dialogs.StitchingWizard
{
	public class StitchingWizard : Form
	{
		private StitchingWizardStateManager stitchingWizardStateManager;

		private IContainer components;
		private PictureBox IllustrationPictureBox;
		private Button ScanButton;
		private Button CancellingButton;
		private Label InstructionLabel;
		private ProgressWheel ProgressWheel;
		private TableLayoutPanel OuterTableLayoutPanel;
		private TableLayoutPanel ButtonTableLayoutPanel;
		private TableLayoutPanel InstructionTableLayoutPanel;
		private TableLayoutPanel PictureTableLayoutPanel;
		public StitchingWizard()
		{

			InitializeComponent();

			stitchingWizardStateManager = new StitchingWizardStateManager();

			// This must be subscribed before any scan starts, because StartScan throws when no
			// TaskComplete handler is attached.
			stitchingWizardStateManager.TaskComplete += StitchingWizardStateManager_TaskComplete;
			
			stitchingWizardStateManager.TaskEngineErrorMessage += StitchingWizardStateManager_TaskEngineErrorMessage;

			//Do things to intialize the gui
			UpdateGui();
		}

		/// <summary>
		/// Scan if possible
		/// </summary>
		public void Scan()
		{
			Focus();
			// A key press only triggers a scan while the button is enabled, so Space or F3 does
			// nothing during processing.
			if (ScanButton.Enabled)
			{
				ScanButton_Click(null, null);
			}
		}

		private void StitchingWizardStateManager_TaskEngineErrorMessage(uint hresultErrcode, string message)
		{
			string errorMessage = "The oversize scan was unsuccessful!" + Environment.NewLine;

			// A fixed text is shown, and the dialog then closes with Cancel.
			IxroRo.MessageBox.Show(this, errorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.None);

			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void StitchingWizardStateManager_TaskComplete(object sender, TaskCompleteEventArgs taskCompleteEventArgs)
		{
			// A cancelled result is forwarded here only after CancelCurrentTask was called, so the
			// dialog closes. Any other completion leaves the manager in a new state for UpdateGui,
			// for example BeforeSecondScan after the first pass.
			if (taskCompleteEventArgs.Cancelled)
			{
				DialogResult = DialogResult.Cancel;
				Close();
				return;
			}
			UpdateGui();
		}

		private void ScanButton_Click(object sender, EventArgs e)
		{
			//scan...
			stitchingWizardStateManager.StartScan();
			// StartScan has already moved the manager into a Processing state, so this starts the
			// wheel and disables the inputs.
			UpdateGui();
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			switch (stitchingWizardStateManager.State)
			{
				case StitchingStateEnum.BeforeFirstScan:
				case StitchingStateEnum.BeforeSecondScan:
				case StitchingStateEnum.BeforeThirdScan:
					DialogResult = DialogResult.Cancel;
					Close();
					break;

				// The task is cancelled asynchronously and the dialog stays open. The later
				// Cancelled completion closes it.
				case StitchingStateEnum.ProcessingFirstScan:
				case StitchingStateEnum.ProcessingSecondScan:
				case StitchingStateEnum.ProcessingThirdScan:
					stitchingWizardStateManager.CancelCurrentTask();
					DialogResult = DialogResult.None;
					break;

				// While stitching runs or after it finishes, Cancel is ignored.
				case StitchingStateEnum.ProcessingStitching:
				case StitchingStateEnum.Finished:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void UpdateGui()
		{
			var processing = false;

			switch (stitchingWizardStateManager.State)
			{
				case StitchingStateEnum.BeforeFirstScan:
				case StitchingStateEnum.BeforeSecondScan:
				case StitchingStateEnum.BeforeThirdScan:
					ScanButton.Enabled = true;
					InstructionLabel.Text = stitchingWizardStateManager.GetIllustrationText();
					ProgressWheel.Stop();
					processing = false;
					break;

				case StitchingStateEnum.ProcessingFirstScan:
				case StitchingStateEnum.ProcessingSecondScan:
				case StitchingStateEnum.ProcessingThirdScan:
				case StitchingStateEnum.ProcessingStitching:
					ProgressWheel.Start();
					processing = true;
					break;
				case StitchingStateEnum.Finished:
					// The lines after the switch still run on the closing form.
					DialogResult = DialogResult.OK;
					Close();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// The image is set in every state, so processing states show their own picture.
			IllustrationPictureBox.Image = stitchingWizardStateManager.GetIllustrationImage();
			ScanButton.Enabled = !processing;
			IllustrationPictureBox.Enabled = !processing;
			InstructionLabel.Enabled = !processing;
		}

		private void StitchingWizard_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Unsubscribing before disposal keeps late engine events from reaching a closed form.
			stitchingWizardStateManager.TaskComplete -= StitchingWizardStateManager_TaskComplete;
			stitchingWizardStateManager.TaskEngineErrorMessage -= StitchingWizardStateManager_TaskEngineErrorMessage;
			stitchingWizardStateManager.Dispose();
		}

		private void StitchingWizard_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Space:
				case Keys.F3:
					Scan();
					break;
				case Keys.Escape:
					// KeyPreview is set, so the form sees Escape first and sends it through the
					// same path as the Cancel button.
					CancelButton_Click(sender, new EventArgs());
					break;
			}
		}

		private void StitchingWizard_Resize(object sender, EventArgs e)
		{
			PlaceProgressWheel();
		}

		private void PlaceProgressWheel()
		{
			// This pins the wheel 2 pixels inside the picture box's bottom-left corner. For
			// example, with the box at (10,20), a box height of 200 and a wheel height of 32, the
			// wheel goes to (12,186).
			ProgressWheel.Location = new Point(IllustrationPictureBox.Location.X + 2, IllustrationPictureBox.Location.Y + IllustrationPictureBox.Height - ProgressWheel.Height - 2);
			// The wheel was added to the form after the layout panel, which puts it behind that
			// panel, so it must be raised to show over the picture.
			ProgressWheel.BringToFront();
		}

		#region Dispose

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(StitchingWizard));
			this.IllustrationPictureBox = new PictureBox();
			this.ScanButton = new Button();
			this.CancellingButton = new Button();
			this.InstructionLabel = new Label();
			this.ProgressWheel = new ProgressWheel();
			this.OuterTableLayoutPanel = new TableLayoutPanel();
			this.ButtonTableLayoutPanel = new TableLayoutPanel();
			this.InstructionTableLayoutPanel = new TableLayoutPanel();
			this.PictureTableLayoutPanel = new TableLayoutPanel();
			((ISupportInitialize)(this.IllustrationPictureBox)).BeginInit();
			this.OuterTableLayoutPanel.SuspendLayout();
			this.ButtonTableLayoutPanel.SuspendLayout();
			this.InstructionTableLayoutPanel.SuspendLayout();
			this.PictureTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// IllustrationPictureBox
			// 
			this.IllustrationPictureBox.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.IllustrationPictureBox, "IllustrationPictureBox");
			this.IllustrationPictureBox.Name = "IllustrationPictureBox";
			this.IllustrationPictureBox.TabStop = false;
			// 
			// ScanButton
			// 
			resources.ApplyResources(this.ScanButton, "ScanButton");
			this.ScanButton.Name = "ScanButton";
			this.ScanButton.UseVisualStyleBackColor = true;
			this.ScanButton.Click += new EventHandler(this.ScanButton_Click);
			// 
			// CancellingButton
			// 
			resources.ApplyResources(this.CancellingButton, "CancelButton");
			this.CancellingButton.DialogResult = DialogResult.None;
			this.CancellingButton.Name = "CancelButton";
			this.CancellingButton.UseVisualStyleBackColor = true;
			this.CancellingButton.Click += new EventHandler(this.CancelButton_Click);
			// 
			// InstructionLabel
			// 
			resources.ApplyResources(this.InstructionLabel, "InstructionLabel");
			this.InstructionLabel.Name = "InstructionLabel";
			// 
			// ProgressWheel
			// 
			resources.ApplyResources(this.ProgressWheel, "ProgressWheel");
			this.ProgressWheel.Name = "ProgressWheel";
			this.ProgressWheel.Transparent = true;
			// 
			// OuterTableLayoutPanel
			// 
			resources.ApplyResources(this.OuterTableLayoutPanel, "OuterTableLayoutPanel");
			this.OuterTableLayoutPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.OuterTableLayoutPanel.Controls.Add(this.PictureTableLayoutPanel, 0, 0);
			this.OuterTableLayoutPanel.Controls.Add(this.ButtonTableLayoutPanel, 0, 2);
			this.OuterTableLayoutPanel.Controls.Add(this.InstructionTableLayoutPanel, 0, 1);
			this.OuterTableLayoutPanel.Name = "OuterTableLayoutPanel";
			// 
			// ButtonTableLayoutPanel
			// 
			resources.ApplyResources(this.ButtonTableLayoutPanel, "ButtonTableLayoutPanel");
			this.ButtonTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
			this.ButtonTableLayoutPanel.Controls.Add(this.ScanButton, 2, 0);
			this.ButtonTableLayoutPanel.Controls.Add(this.CancellingButton, 1, 0);
			this.ButtonTableLayoutPanel.Name = "ButtonTableLayoutPanel";
			// 
			// InstructionTableLayoutPanel
			// 
			resources.ApplyResources(this.InstructionTableLayoutPanel, "InstructionTableLayoutPanel");
			this.InstructionTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
			this.InstructionTableLayoutPanel.Controls.Add(this.InstructionLabel, 1, 0);
			this.InstructionTableLayoutPanel.Name = "InstructionTableLayoutPanel";
			// 
			// PictureTableLayoutPanel
			// 
			resources.ApplyResources(this.PictureTableLayoutPanel, "PictureTableLayoutPanel");
			this.PictureTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
			this.PictureTableLayoutPanel.Controls.Add(this.IllustrationPictureBox, 1, 0);
			this.PictureTableLayoutPanel.Name = "PictureTableLayoutPanel";
			// 
			// StitchingWizard
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.OuterTableLayoutPanel);
			this.Controls.Add(this.ProgressWheel);
			this.KeyPreview = true;
			this.Name = "StitchingWizard";
			this.ShowIcon = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.FormClosing += new FormClosingEventHandler(this.StitchingWizard_FormClosing);
			this.KeyDown += new KeyEventHandler(StitchingWizard_KeyDown);
			this.Resize += new EventHandler(StitchingWizard_Resize);
			((ISupportInitialize)(this.IllustrationPictureBox)).EndInit();
			this.OuterTableLayoutPanel.ResumeLayout(false);
			this.OuterTableLayoutPanel.PerformLayout();
			this.ButtonTableLayoutPanel.ResumeLayout(false);
			this.ButtonTableLayoutPanel.PerformLayout();
			this.InstructionTableLayoutPanel.ResumeLayout(false);
			this.InstructionTableLayoutPanel.PerformLayout();
			this.PictureTableLayoutPanel.ResumeLayout(false);
			this.PictureTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
