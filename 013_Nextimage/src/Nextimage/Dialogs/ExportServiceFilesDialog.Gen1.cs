/*
 * Runs the support-file export on a background worker as soon as the dialog is constructed, while
 * a marquee progress bar is shown. The worker first refreshes a scanner dump when the dump tool
 * exists and a real, responsive scanner is attached. It then runs the support package tool to
 * write the zip. Only the package step decides success, and dump failures are just logged. When
 * the worker finishes, the result is handed to the UI thread, which shows a success or failure
 * message and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using IxroRo;
using NEXTImage.Properties;
using IxnoRel.Primitives;
using IxnoRel.StateMachine;
using VelnoTia;
using MessageBox = IxroRo.MessageBox;

namespace NEXTImage.Dialogs
{
    public partial class ExportServiceFilesDialog : Form
    {
        /// <summary>
        /// Started at the end of the constructor, so callers only need to show the dialog.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();

        private readonly string zipFile;

        public ExportServiceFilesDialog(string zipFile)
        {
            InitializeComponent();

            textBoxDescription.Text = String.Format(Resources.ExportServiceFilesDialog_Description,
                                                    Path.GetFileName(zipFile));

            // The zip path is assigned before RunWorkerAsync so that the worker's CreatePackage
            // sees it.
            this.zipFile = zipFile;

            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }
        
        private string ScanDumpExe
        {
            get { return Path.Combine(VelnoTiaModule.WideSystem.Path, "SCANdump.exe"); }
        }

        private string ScanDumpLogPath
        {
            // The folder the dump tool writes into; it is emptied before each dump.
            get { return Path.Combine(SystemUser.Temp, "SCANdump"); }
        }

        private string SupportPackageExe
        {
            get { return Path.Combine(VelnoTiaModule.WideSystem.Path, "SupportPackage.exe"); }
        }

        private string SupportPackageXml
        {
            get { return Path.Combine(VelnoTiaModule.WideSystem.Path, "SupportPackage.xml"); }
        }

        #region Work thread

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The result starts as true and becomes false only when CreatePackage throws, so a
            // failed or skipped dump still reports success.
            e.Result = true;

            try
            {
                CtxScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

                // A demo scanner, or one that does not answer, skips the dump entirely.
                if (File.Exists(ScanDumpExe) && !scanOperations.ScannerInterface.IsDemoScanner && scanOperations.ScannerInterface.IsScannerAlive)    
                {
                    ScanDump();
                }                   
            }
            catch (Exception exception)
            {
                CtxLog.Log.LogException(exception);

                CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, "Failed running SCANdump.");
            }

            try
            {
                CreatePackage();
            }
            catch (Exception exception)
            {
                e.Result = false;

                CtxLog.Log.LogException(exception);

                CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, "Failed exporting support files to USB.");
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is the bool set in DoWork. BeginInvoke queues Completed on the form's
            // thread, so the message box and Close run there.
            BeginInvoke(new CompletedDelegate(Completed), e.Result);
        }

        #endregion

        #region UI thread

        private delegate void CompletedDelegate(bool success);

        private void Completed(bool success)
        {
            if (success)
            {
                MessageBox.Show(this, Resources.ExportingServiceFiles_ResultSuccessText, Resources.ExportingServiceFiles_ResultTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(this, Resources.ExportingServiceFiles_ResultFailedText, Resources.ExportingServiceFiles_ResultTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Close();
        }
        #endregion

        #region Helpers

        private void ScanDump()
        {
            // A missing log folder throws DirectoryNotFoundException and is ignored, so the dump
            // still runs. Any other error propagates to DoWork, which skips the dump and continues
            // with the package.
            try
            {
                List<string> files = new List<string>(Directory.EnumerateFiles(ScanDumpLogPath));

                foreach (string file in files)
                {
                    File.Delete(file);
                }
            }
            catch (DirectoryNotFoundException)
            {
                // We don't care...
            }

            // The save path is quoted so a temp folder whose path contains spaces stays one
            // argument.
            var parameters = string.Format("/NOGUI /SAVEPATH \"{0}\"", ScanDumpLogPath);

            MainHelper.RunProcessAndWait(ScanDumpExe, parameters, false);

            Cursor.Hide();
            Application.DoEvents();
        }

        private void CreatePackage()
        {
            // Both paths are quoted so that paths with spaces reach the tool as exactly two
            // arguments, the XML file first and then the zip.
            var parameters = string.Format("\"{0}\" \"{1}\"", SupportPackageXml, zipFile);
            MainHelper.RunProcessAndWait(SupportPackageExe, parameters, true);
        }
                        
        #endregion
    }
}
