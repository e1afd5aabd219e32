/*
 * A modal WPF window that asks how a file should be saved: under a new name, by overwriting, or by
 * renaming. Only the new-name choice enables the folder and file fields and the browse button.
 * With the window itself as DataContext, the text boxes bind to Folder and FileName. Code that
 * changes those properties calls UpdateTargets to refresh the boxes, and OK calls UpdateSources to
 * copy the typed text back. Touch mode doubles Scale and swaps the Windows Forms save dialog for a
 * touch folder browser.
 */
using System;
using System.Windows.Controls;

using IxroRo.Helpers;
using IxroRo.Interfaces;
using IxroRo.Properties;

using TELSALIA.Logic.OS;

namespace Nextimage.Dialogs
{
    /// <summary>
    /// Interaction logic for SaveFileDialog.
    /// </summary>
    public partial class SaveFileDialog : System.Windows.Window, IModalWpfDialog
    {
        /// <summary>
        /// Set once in the constructor, before the XAML is built, so that the bindings read 2 for
        /// touch and 1 otherwise.
        /// </summary>
        public double Scale { get; set; }

        #region Variables

        /// <summary>
        /// Fixed at construction; it picks both Scale and which browser OnBrowseClick opens.
        /// </summary>
        private readonly bool isTouch;
        private ActionEnum    action;

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets whether a new file name may be entered.
        /// </summary>
        public bool Allow { get; set; }

        /// <summary>
        /// Sets the extension for the filename.
        /// </summary>
        public string Extension { private get; set; }

        /// <summary>
        /// Sets the filter for the dialog.
        /// </summary>
        public string ExtensionFilter { private get; set; }

        /// <summary>
        /// Gets and sets the name of the file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets and sets the name of the folder.
        /// </summary>
        public string Folder { get; set; }

        /// <summary>
        /// Gets and sets the current selected action.
        /// </summary>
        public ActionEnum Action
        {
            get => action;
            set
            {
                // The radio buttons only exist after InitializeComponent, so assign Action only
                // after construction. A value outside the three cases is stored but checks no
                // radio.
                action = value;
                switch (action)
                {
                    case ActionEnum.NewFileName:
                        NewNameRadio.IsChecked = true;

                        break;
                    case ActionEnum.Overwrite:
                        OverwriteNameRadio.IsChecked = true;

                        break;
                    case ActionEnum.Rename:
                        AutoNameRadio.IsChecked = true;

                        break;
                }
            }
        }

        /// <summary>
        /// Gets and sets the text for ok.
        /// </summary>
        public string OkText { get; set; } = IxroRo.Properties.Resources.DialogOk;

        /// <summary>
        /// Gets and sets the text for cancel.
        /// </summary>
        public string CancelText { get; set; } = IxroRo.Properties.Resources.DialogCancel;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SaveFileDialog.
        /// </summary>
        /// <param name="isTouch">The state of touch.</param>
        public SaveFileDialog(bool isTouch)
        {
            // DataContext is assigned before InitializeComponent so that the XAML bindings resolve
            // against this instance from the start.
            this.isTouch = isTouch;
            Scale = this.isTouch ? 2 : 1;
            DataContext = this;
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the dialog modally.
        /// </summary>
        /// <param name="ownerHandle">The pointer to the parent window.</param>
        /// <returns>The state of the dialog.</returns>
        public bool? ShowDialog(IntPtr ownerHandle) => WindowsHelper.ShowDialog(this, ownerHandle);

        #endregion

        #region Event handling

        private void OnOkClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Copies the text the user edited into FileName and Folder before the window closes,
            // so the caller reads the edited values.
            UpdateSources();

            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }

        private void OnRadioButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The sender is compared by reference with each radio, so at most one branch matches.
            if (NewNameRadio == sender)
            {
                Action = ActionEnum.NewFileName;
            }

            if (OverwriteNameRadio == sender)
            {
                Action = ActionEnum.Overwrite;
            }

            if (AutoNameRadio == sender)
            {
                Action = ActionEnum.Rename;
            }

            // Allow is true only for NewFileName. For example, clicking the overwrite radio sets
            // Allow to false and disables every name field.
            Allow = Action == ActionEnum.NewFileName;

            UpdateControls();
        }

        private void OnBrowseClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isTouch)
            {

                ShowTouchBrowser();

                return;
            }

            ShowWindowsBrowser();
        }

        private void ShowTouchBrowser()
        {
            using (var dialog = new Galretia.SetupPanel.Dialogs.FolderBrowser(true, true, !SystemOptions.IsEmbeddedEdition))
            {
                dialog.InitialDirectory = Folder;
                // Keeps the text after the first '|', so "Images|*.png" becomes "*.png". With no
                // '|', IndexOf gives -1 and the whole string is kept.
                dialog.Filter           = ExtensionFilter.Substring(ExtensionFilter.IndexOf('|') + 1);
                dialog.SelectionMode    = Galretia.SetupPanel.Dialogs.FolderBrowser.SelectionModeType.FileOnly;

                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                // When a folder is picked, only Folder changes and FileName stays as it was.
                if (!dialog.IsSelectedFile)
                {
                    Folder = dialog.SelectedPath;
                }
                else
                {
                    // For a picked file, the folder comes from its path and the name is rebuilt
                    // with Extension. For example, "C:\a\pic.jpg" with Extension "png" gives
                    // Folder "C:\a" and FileName "pic.png".
                    Folder = System.IO.Path.GetDirectoryName(dialog.SelectedPath);

                    if (dialog.IsSelectedFile)
                    {
                        FileName = System.IO.Path.GetFileNameWithoutExtension(dialog.SelectedPath) + "." + Extension;
                    }

                    UpdateTargets();
                }
            }
        }

        private void ShowWindowsBrowser()
        {
            using (var saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                // Only the name part of FileName seeds the dialog; the folder is not passed in.
                saveFileDialog.FileName      = System.IO.Path.GetFileName(FileName);
                saveFileDialog.Filter        = ExtensionFilter;
                // The Windows dialog neither appends an extension nor asks about overwriting.
                // Extension is applied below.
                saveFileDialog.AddExtension  = false;
                saveFileDialog.DefaultExt    = Extension;
                saveFileDialog.OverwritePrompt    = false;

                if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                // Splits the chosen path the same way as the touch branch, replacing any typed
                // extension with Extension.
                Folder   = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
                FileName = System.IO.Path.GetFileNameWithoutExtension(saveFileDialog.FileName) + "."+ Extension;

                UpdateTargets();
            }
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The Action setter does not touch Allow, so the enabled state is derived here from
            // whatever Action the caller set before showing.
            Allow = Action == ActionEnum.NewFileName;

            UpdateControls();
        }

        #endregion

        #region Privates

        /// <summary>
        /// Updates the controls inside the dialog.
        /// </summary>
        private void UpdateControls()
        {
            // Every field in the file-name area follows Allow together.
            FileNameGroupBox.IsEnabled = Allow;
            FolderText.IsEnabled       = Allow;
            FolderEdit.IsEnabled       = Allow;
            FileText.IsEnabled         = Allow;
            FileEdit.IsEnabled         = Allow;
            BrowseButton.IsEnabled     = Allow;

            UpdateTargets();
        }

        /// <summary>
        /// Updates the binding targets.
        /// </summary>
        private void UpdateTargets()
        {
            // Folder and FileName are plain auto-properties changed in code, so their new values
            // are pushed into the text boxes explicitly.
            FileEdit.GetBindingExpression(TextBox.TextProperty).UpdateTarget();

            FolderEdit.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }

        /// <summary>
        /// Updates the data sources.
        /// </summary>
        private void UpdateSources()
        {
            // Reverse direction: the text box contents are written back into FileName and Folder.
            FileEdit.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            FolderEdit.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        #endregion
    }
}
