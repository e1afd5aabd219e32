/*
 * Runs a service-file export in the background while showing a read-only description and a marquee
 * progress bar, then reports the outcome and closes itself. The constructor starts the worker at
 * once, so the export begins as soon as the dialog is created. The worker first runs SCANdump, but
 * only for a live, non-demo scanner. It then runs the support-package tool, which writes the zip
 * file passed to the constructor. The boolean result travels from the worker's result to the
 * completion handler, which picks the success or failure message.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using IxnoRel.Settings;
using IxnoRel.Primitives;
using IxnoRel.StateMachine;
using VelnoTia;

namespace Nextimage.Dialogs
{
	public class ExportServiceFilesDialog : Form
	{
		private string zipFile;
		private System.ComponentModel.IContainer components;
		private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
		private IxroRo.TextBoxSimple textBoxDescription;
		private System.Windows.Forms.ProgressBar progressBar;
		/// <summary>
		/// Runs the SCANdump and package steps off the UI thread, so the marquee bar keeps
		/// animating while the external tools run.
		/// </summary>
		private System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();

		public ExportServiceFilesDialog(string zipFile)
		{
			InitializeComponent();

			// The description shows only the zip's file name, not its full path.
			this.textBoxDescription.Text = string.Format(Nextimage.Properties.Resources.ExportServiceFilesDialog_Description, Path.GetFileName(zipFile));

			this.zipFile = zipFile;

			worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
			worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
			// Started here rather than on Load, so the caller does not need to trigger the export.
			worker.RunWorkerAsync();
		}

		string ScanDumpExe
		{
			get
			{
				return Path.Combine(VelnoTiaModule.WideSystem.Path, "SCANdump.exe");
			}
		}

		string ScanDumpLogPath
		{
			get
			{
				return Path.Combine(LogicPaths.Temp, "SCANdump");
			}
		}

		string SupportPackageExe
		{
			get
			{
				return Path.Combine(VelnoTiaModule.WideSystem.Path, "SupportPackage.exe");
			}
		}

		string SupportPackageXml
		{
			get
			{
				return Path.Combine(VelnoTiaModule.WideSystem.Path, "SupportPackage.xml");
			}
		}

		void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Defaults to success, and only a failed package step clears it: a SCANdump failure is
			// logged but still counts as success.
			e.Result = true;

			try
			{
				// Start SCANdump only if this is a real scanner
				GalretiaScanOperations scanner = BusinessEngine.Instance.ScanOperations;
				// All three checks must hold, so with no SCANdump executable, a demo scanner or an
				// unresponsive scanner, the package is built without a fresh dump.
				if (File.Exists(ScanDumpExe) && !scanner.ScannerPropertyInterface.IsDemoScanner && scanner.ScannerPropertyInterface.IsScannerAlive)
				{
					ScanDump();
				}
			}
			catch (Exception exc)
			{
				CtxLog.Log.LogException(exc);
				CtxLog.Log.WriteLine(CtxLog.Log.Level.Errors, "Failed running SCANdump.");
			}

			try
			{
				CreatePackage();
			}
			catch (Exception exc)
			{
				e.Result = false;

				CtxLog.Log.LogException(exc);
				CtxLog.Log.WriteLine(CtxLog.Log.Level.Errors, "Failed exporting support files to USB.");
			}
		}

		delegate void CompletedDelegate(bool success);
		/// <summary>
		/// Marshals the boxed boolean result back through BeginInvoke, where the delegate unboxes
		/// it into Completed's parameter.
		/// </summary>
		void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			BeginInvoke(new CompletedDelegate(Completed), new object[] { e.Result });
		}

		void Completed(bool success)
		{
			if (success)
			{
				// Let user know operation is complete
				IxroRo.MessageBox.MessageBox.Show(this, Nextimage.Properties.Resources.ExportingServiceFiles_ResultSuccessText, Nextimage.Properties.Resources.ExportingServiceFiles_ResultTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				IxroRo.MessageBox.MessageBox.Show(this, Nextimage.Properties.Resources.ExportingServiceFiles_ResultFailedText, Nextimage.Properties.Resources.ExportingServiceFiles_ResultTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// The dialog closes only after the user dismisses the result message box.
			Close();
		}

		void ScanDump()
		{
			// Make sure there are no pre-existing logs
			try
			{
				// Snapshots the file list before deleting so the directory is not modified while
				// it is being enumerated; a missing directory is treated as already empty.
				foreach (String file in new List<String>(Directory.EnumerateFiles(ScanDumpLogPath)))
				{
					System.IO.File.Delete(file);
				}
			}
			catch (System.IO.DirectoryNotFoundException)
			{ }

			// Start it
			string args = "/NOGUI /SAVEPATH \"" + ScanDumpLogPath + "\"";
			// The quoted save path lets the log directory contain spaces.
			MainHelper.RunProcessAndWait(ScanDumpExe, args, false, false);

			// Keep the mouse cursor hidden after SCANdump
			Cursor.Hide();
			Application.DoEvents();
		}

		void CreatePackage()
		{
			// Both paths are quoted, so the support-package tool receives the XML description and
			// the target zip as exactly two arguments.
			string args = string.Format("\"{0}\" \"{1}\"", SupportPackageXml, zipFile);
			MainHelper.RunProcessAndWait(SupportPackageExe, args, true, false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportServiceFilesDialog));
			this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
			this.textBoxDescription = new IxroRo.TextBoxSimple();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.tableLayoutPanelSimple1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelSimple1
			// 
			resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
			this.tableLayoutPanelSimple1.Controls.Add(this.textBoxDescription, 0, 0);
			this.tableLayoutPanelSimple1.Controls.Add(this.progressBar, 0, 1);
			this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
			// 
			// textBoxDescription
			// 
			resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
			this.textBoxDescription.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.textBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxDescription.ForeColor = System.Drawing.Color.White;
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.ReadOnly = true;
			this.textBoxDescription.TabStop = false;
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			// 
			// ExportServiceFilesDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.ControlBox = false;
			this.Controls.Add(this.tableLayoutPanelSimple1);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ExportServiceFilesDialog";
			this.tableLayoutPanelSimple1.ResumeLayout(false);
			this.tableLayoutPanelSimple1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
