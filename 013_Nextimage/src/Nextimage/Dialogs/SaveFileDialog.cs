/*
 * Shows a dark-themed modal form that offers overwrite, automatic rename, or a new folder and file
 * name. The caller sets Extension, ExtensionFilter, Folder, FileName, FileMode and Action; Action
 * checks a radio whose CheckedChanged handler enables or disables NewFileNameGroupBox. Browse
 * picks either the touch browser or the standard Windows save dialog through two helpers, and both
 * write the folder and name back into the text boxes. Leaving the name box runs a check through an
 * OutputFileControl tied to the shared BusinessEngine. OK copies the radio state into Action and
 * closes with DialogResult.OK.
 */
using IxroRo;
using Galretia.EmbeddedSetup;
using Galretia.SetupPanel;
using Galretia.SetupPanel.Dialogs;
using IxnoRel.StateMachine;
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Nextimage.Dialogs
{
    public class SaveFileDialog : Form
    {
        /// <summary>
        /// Holds the value last written through Action, which the radios reflect only after it has
        /// been set.
        /// </summary>
        private ActionEnum action;
        /// <summary>
        /// Appended after a "." by both browse helpers, so "pdf" turns "scan" into "scan.pdf".
        /// </summary>
        private string extension;
        /// <summary>
        /// Must hold a filter in "description|pattern" form before Browse is clicked, because
        /// ShowTouchBrowser calls IndexOf on it.
        /// </summary>
        private string extensionFilter;
        /// <summary>
        /// Released by Dispose; InitializeComponent never assigns it, so it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private class UpdateFileName
        {
            public void Updatefilename(bool fileMode, ref TextBoxSimple fileNameTextBox)
            {
                OutputFileControl outputFilecontrol = new OutputFileControl
                {
                    FileMode = fileMode
                };

                // The engine's file and scan operations are attached to the control before the
                // check runs against the name.
                BusinessEngine be = BusinessEngine.Instance;
                outputFilecontrol.EngineInitialized(be.FileOperations, be.ScanOperations);

                // The text box is passed by ref, so the callee can read and rewrite the form's own
                // name box.
                outputFilecontrol.CheckAndSetFileNameAndExtension(ref fileNameTextBox);
            }

        }
        public SaveFileDialog()
        {
            InitializeComponent();
            // Starting with no radio checked means that if Action is never set and nothing is
            // picked, OK records Rename.
            NewNameRadioButton.Checked = false;
            OverWriteRadioButton.Checked = false;
            AutoRenameRadioButton.Checked = false;
        }

        public ActionEnum Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;

                // Each checked radio raises its CheckedChanged handler to set the state of the
                // name fields. A value outside these three cases only stores the field.
                switch (action)
                {
                    case ActionEnum.NewFileName:
                        NewNameRadioButton.Checked = true;
                        // Focus goes to the name box so the new name can be typed straight away.
                        this.ActiveControl = FileNameTextBox;
                        break;
                    case ActionEnum.Overwrite:
                        OverWriteRadioButton.Checked = true;
                        break;
                    case ActionEnum.Rename:
                        AutoRenameRadioButton.Checked = true;
                        break;
                }
            }
        }

        public string Extension
        {
            set { extension = value; }
        }

        public string ExtensionFilter
        {
            set { extensionFilter = value; }
        }

        public string FileName
        {
            get
            {
                return FileNameTextBox.Text;
            }
            set
            {
                // Keeps only the bare name, so "D:\out\scan.pdf" shows "scan". The getter returns
                // the box text as it stands, including any extension added by Browse.
                FileNameTextBox.Text = Path.GetFileNameWithoutExtension(value);
            }
        }

        public string Folder
        {
            get
            {
                return FolderTextBox.Text;
            }
            set
            {
                FolderTextBox.Text = value;
            }
        }

        /// <summary>
        /// Copied into each OutputFileControl the name check creates.
        /// </summary>
        public Boolean FileMode
        {
            get;
            set;
        }


        protected override void OnShown(EventArgs e)
        {
            // Puts the caret at the end with no selection, so typing extends the name rather than
            // overwriting it.
            FileNameTextBox.SelectionStart = FileNameTextBox.Text.Length;
            FileNameTextBox.SelectionLength = 0;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Set before Close so ShowDialog returns OK. The branches below then copy the radio
            // choice into Action.
            DialogResult = DialogResult.OK;

            if (NewNameRadioButton.Checked)
            {
                Action = ActionEnum.NewFileName;
            }
            else if (OverWriteRadioButton.Checked)
            {
                Action = ActionEnum.Overwrite;
            }
            else
            {
                Action = ActionEnum.Rename;
            }

            this.Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // CancelBtn also carries DialogResult.Cancel from the designer.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            if (AppMode.TouchMode)
            {
                ShowTouchBrowser();
            }
            else
            {
                ShowWindowsBrowser();
            }
        }

        private void ShowTouchBrowser()
        {
            // The using block disposes the browser after its results have been copied into the
            // text boxes.
            using (FolderBrowser folderBrowser = new FolderBrowser(true, true, !EmbeddedOptions.IsEmbeddedEdition))
            {
                folderBrowser.InitialDirectory = Folder;
                // Takes the text after the first '|', so "TIFF|*.tif" gives "*.tif". With no '|',
                // IndexOf returns -1 and the whole filter is used.
                folderBrowser.Filter = extensionFilter.Substring(extensionFilter.IndexOf('|') + 1);
                folderBrowser.SelectionMode = FolderBrowser.SelectionModeType.File;
                if (folderBrowser.ShowDialog() == DialogResult.OK)
                {
                    // A folder result changes only the folder box; a file result sets the folder
                    // and replaces the name with the bare name plus Extension.
                    if (folderBrowser.IsSelectedFile == false)
                    {
                        this.FolderTextBox.Text = folderBrowser.SelectedPath;
                    }
                    else
                    {
                        this.FolderTextBox.Text = Path.GetDirectoryName(folderBrowser.SelectedPath);

                        if (folderBrowser.IsSelectedFile)
                        {
                            FileNameTextBox.Text = Path.GetFileNameWithoutExtension(folderBrowser.SelectedPath) + "." + extension;
                        }
                    }
                }
            }
        }

        private void ShowWindowsBrowser()
        {
            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                // Seeds the dialog with the current box text. Because AddExtension and
                // OverwritePrompt are off, the extension and the choice about an existing file
                // stay with this form.
                saveFileDialog.FileName = Path.GetFileName(FileName);
                saveFileDialog.Filter = extensionFilter;
                saveFileDialog.AddExtension = false;
                saveFileDialog.DefaultExt = extension;
                saveFileDialog.OverwritePrompt = false;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    FolderTextBox.Text = Path.GetDirectoryName(saveFileDialog.FileName);
                    // A typed extension is replaced, so "page.jpg" with Extension "pdf" becomes
                    // "page.pdf".
                    FileNameTextBox.Text = Path.GetFileNameWithoutExtension(saveFileDialog.FileName) + "." + extension;
                }
            }
        }

        private void NewNameRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            NewFileNameGroupBox.Enabled = true;
        }

        private void OverWriteRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            NewFileNameGroupBox.Enabled = false;
        }

        private void AutoRenameRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Only NewNameRadioButton enables the group; the other two choices disable it, which
            // also fires the group's EnabledChanged recolouring.
            NewFileNameGroupBox.Enabled = false;
        }
        private void SaveFileDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CtxHelpProvider.ShowHelp(this, "Main.htm", "OutputFileSaveAs");
        }

        private void SaveFileDialog_HelpRequested(object sender, HelpEventArgs helpEvent)
        {
            // HelpRequested bubbles up from the focused control until Handled is true; this check
            // keeps one F1 press from opening the topic twice.
            if (helpEvent.Handled)
            {
                return;
            }
            CtxHelpProvider.ShowHelp(this, "Main.htm", "OutputFileSaveAs");
            helpEvent.Handled = true;
        }

        private void FileNameTextBox_Validated(object sender, EventArgs e)
        {
            UpdateFileName updateFileName = new UpdateFileName();
            // The check runs on the UI thread, which owns the text box; it runs after each
            // validation, not before OK.
            updateFileName.Updatefilename(FileMode, ref FileNameTextBox);
        }

        private void SaveFileDialog_Load(object sender, EventArgs e)
        {
            // Reapplies the DimGray button backgrounds on Load, after the designer values.
            CancelBtn.BackColor = Color.DimGray;
            OKButton.BackColor = Color.DimGray;
            BrowseButton.BackColor = Color.DimGray;
        }

        private void Button_EnabledChanged(object sender, EventArgs e)
        {
            // This handler serves EnabledChanged on the buttons, text boxes and group box, and
            // Enter on the two labels. A sender that is not a Control is ignored.
            Control control = sender as Control;
            if (control == null)
            {
                return;
            }
            // An enabled control gets the light colour, and a disabled one gets the disabled
            // colour.
            control.ForeColor = control.Enabled ? CtxColors.ForeColorLight : CtxColors.ForeColorDisabled;
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveFileDialog));
            this.OKButton = new IxroRo.ButtonSimple();
            this.groupBox1 = new IxroRo.CtxGroupBox();
            this.AutoRenameRadioButton = new IxroRo.RadioButtonSimple();
            this.OverWriteRadioButton = new IxroRo.RadioButtonSimple();
            this.NewNameRadioButton = new IxroRo.RadioButtonSimple();
            this.BrowseButton = new IxroRo.ButtonSimple();
            this.FileNameTextBox = new IxroRo.TextBoxSimple();
            this.CancelBtn = new IxroRo.ButtonSimple();
            this.label2 = new IxroRo.LabelSimple();
            this.NewFileNameGroupBox = new IxroRo.CtxGroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.FolderTextBox = new IxroRo.TextBoxSimple();
            this.FileLabel = new IxroRo.LabelSimple();
            this.FolderLabel = new IxroRo.LabelSimple();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.groupBox1.SuspendLayout();
            this.NewFileNameGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.BackColor = System.Drawing.Color.DimGray;
            this.OKButton.FlatAppearance.BorderSize = 0;
            this.OKButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.OKButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.OKButton.Header = false;
            this.OKButton.IgnoreSwipe = false;
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = false;
            this.OKButton.EnabledChanged += new System.EventHandler(this.Button_EnabledChanged);
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BorderColor = System.Drawing.Color.White;
            this.groupBox1.Controls.Add(this.AutoRenameRadioButton);
            this.groupBox1.Controls.Add(this.OverWriteRadioButton);
            this.groupBox1.Controls.Add(this.NewNameRadioButton);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // AutoRenameRadioButton
            // 
            resources.ApplyResources(this.AutoRenameRadioButton, "AutoRenameRadioButton");
            this.AutoRenameRadioButton.Name = "AutoRenameRadioButton";
            this.AutoRenameRadioButton.TabStop = true;
            this.AutoRenameRadioButton.UseVisualStyleBackColor = true;
            this.AutoRenameRadioButton.CheckedChanged += new System.EventHandler(this.AutoRenameRadioButton_CheckedChanged);
            // 
            // OverWriteRadioButton
            // 
            resources.ApplyResources(this.OverWriteRadioButton, "OverWriteRadioButton");
            this.OverWriteRadioButton.Name = "OverWriteRadioButton";
            this.OverWriteRadioButton.TabStop = true;
            this.OverWriteRadioButton.UseVisualStyleBackColor = true;
            this.OverWriteRadioButton.CheckedChanged += new System.EventHandler(this.OverWriteRadioButton_CheckedChanged);
            // 
            // NewNameRadioButton
            // 
            resources.ApplyResources(this.NewNameRadioButton, "NewNameRadioButton");
            this.NewNameRadioButton.Name = "NewNameRadioButton";
            this.NewNameRadioButton.TabStop = true;
            this.NewNameRadioButton.UseVisualStyleBackColor = true;
            this.NewNameRadioButton.CheckedChanged += new System.EventHandler(this.NewNameRadioButton_CheckedChanged);
            // 
            // BrowseButton
            // 
            this.BrowseButton.BackColor = System.Drawing.Color.DimGray;
            this.BrowseButton.FlatAppearance.BorderSize = 0;
            this.BrowseButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.BrowseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.BrowseButton, "BrowseButton");
            this.BrowseButton.Header = false;
            this.BrowseButton.IgnoreSwipe = false;
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.UseVisualStyleBackColor = false;
            this.BrowseButton.EnabledChanged += new System.EventHandler(this.Button_EnabledChanged);
            this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // FileNameTextBox
            // 
            resources.ApplyResources(this.FileNameTextBox, "FileNameTextBox");
            this.FileNameTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.FileNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FileNameTextBox.ForeColor = System.Drawing.Color.White;
            this.FileNameTextBox.Name = "FileNameTextBox";
            this.FileNameTextBox.EnabledChanged += new System.EventHandler(this.Button_EnabledChanged);
            this.FileNameTextBox.Validated += new System.EventHandler(this.FileNameTextBox_Validated);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.BackColor = System.Drawing.Color.DimGray;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatAppearance.BorderSize = 0;
            this.CancelBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.CancelBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.CancelBtn.Header = false;
            this.CancelBtn.IgnoreSwipe = false;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = false;
            this.CancelBtn.EnabledChanged += new System.EventHandler(this.Button_EnabledChanged);
            this.CancelBtn.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.flowLayoutPanel2.SetFlowBreak(this.label2, true);
            this.label2.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.label2.Name = "label2";
            // 
            // NewFileNameGroupBox
            // 
            resources.ApplyResources(this.NewFileNameGroupBox, "NewFileNameGroupBox");
            this.NewFileNameGroupBox.BorderColor = System.Drawing.Color.White;
            this.NewFileNameGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.NewFileNameGroupBox.Name = "NewFileNameGroupBox";
            this.NewFileNameGroupBox.TabStop = false;
            this.NewFileNameGroupBox.EnabledChanged += new System.EventHandler(this.Button_EnabledChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.FolderTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.BrowseButton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.FileNameTextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.FileLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.FolderLabel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // FolderTextBox
            // 
            resources.ApplyResources(this.FolderTextBox, "FolderTextBox");
            this.FolderTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.FolderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FolderTextBox.ForeColor = System.Drawing.Color.White;
            this.FolderTextBox.Name = "FolderTextBox";
            this.FolderTextBox.EnabledChanged += new System.EventHandler(this.Button_EnabledChanged);
            // 
            // FileLabel
            // 
            resources.ApplyResources(this.FileLabel, "FileLabel");
            this.FileLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.FileLabel.Name = "FileLabel";
            this.FileLabel.Enter += new System.EventHandler(this.Button_EnabledChanged);
            // 
            // FolderLabel
            // 
            resources.ApplyResources(this.FolderLabel, "FolderLabel");
            this.FolderLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.FolderLabel.Name = "FolderLabel";
            this.FolderLabel.Enter += new System.EventHandler(this.Button_EnabledChanged);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label2);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.OKButton, 1, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.CancelBtn, 3, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // SaveFileDialog
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.NewFileNameGroupBox);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveFileDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.SaveFileDialog_HelpButtonClicked);
            this.Load += new System.EventHandler(this.SaveFileDialog_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SaveFileDialog_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.NewFileNameGroupBox.ResumeLayout(false);
            this.NewFileNameGroupBox.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// Created and laid out by InitializeComponent, so they are null until the constructor has
        /// called it.
        /// </summary>
        private ButtonSimple OKButton;
        private CtxGroupBox groupBox1;
        private RadioButtonSimple AutoRenameRadioButton;
        private RadioButtonSimple OverWriteRadioButton;
        private RadioButtonSimple NewNameRadioButton;
        private TextBoxSimple FileNameTextBox;
        private ButtonSimple CancelBtn;
        private ButtonSimple BrowseButton;
        private LabelSimple label2;
        private CtxGroupBox NewFileNameGroupBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private TextBoxSimple FolderTextBox;
        private LabelSimple FileLabel;
        private LabelSimple FolderLabel;
        private TableLayoutPanelSimple tableLayoutPanelSimple1;
    }
}
