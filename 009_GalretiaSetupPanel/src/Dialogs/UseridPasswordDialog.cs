/*
 * Collects a user ID and password for a network path that starts with \\. Depending on the mode,
 * it either uses them to add a connection through StoredConnections or simply returns them. The
 * public constructor gives the plain mode, in which OK only closes the dialog and the caller reads
 * UserId and Password. The two static helpers open the temporary or permanent login modes only
 * when the program mode and the path call for it; otherwise they return OK without showing
 * anything. In the login modes the connection attempt runs as a task while the form is disabled
 * and a progress wheel spins, and its result decides whether the dialog closes or stays open for
 * another try.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxroRo;
using MessageBox = IxroRo.MessageBox.MessageBox;
using IxroRo.Progress;
using Galretia.SetupPanel.Properties;
using GalretiaLog;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;

namespace Galretia.SetupPanel.Dialogs
{
    public partial class UseridPasswordDialog : Form
    {
        private readonly DialogType dialogType;
        private readonly string path;

        /// <summary>
        /// These are the timeouts passed to StoredConnections.Add. The shorter one is used when no
        /// credentials are stored for the path, the longer one for logins with credentials.
        /// </summary>
        private const int timeoutAnonymous = 2000;
        private const int timeoutLogin = 10000;

        private bool busy;
        private ProgressWheel busyWheel;

        private enum DialogType
        {
            UserPassword,
            TemporaryLogin,
            PermanentLogin
        }

        public UseridPasswordDialog(string path)
            : this(path, DialogType.UserPassword)
        {
            buttonCancel.BackColor = System.Drawing.Color.DimGray;
            buttonOk.BackColor = System.Drawing.Color.DimGray;
        }

        private UseridPasswordDialog(string path, DialogType dialogType)
        {
            InitializeComponent();

            this.ScaleFont();

            // Any {0} placeholder in the title is replaced by the path.
            this.Text = this.Text.Replace("{0}", path);
            this.textBoxUserId.Focus();
            this.path = path;
            this.dialogType = dialogType;
            switch (dialogType)
            {
                case DialogType.UserPassword:
                case DialogType.TemporaryLogin:
                    // Modes other than permanent login have no intro text, so its row is removed
                    // and the form is shrunk by the row's height.
                    this.tableLayoutPanelSimple1.Controls.RemoveByKey(this.textBoxIntroText.Name);
                    this.Height -= this.textBoxIntroText.Height;
                    break;
                case DialogType.PermanentLogin:
                    this.textBoxIntroText.Text = Resources.UseridPasswordDialog_PermanentConnectionIntroText;
                    break;
                default:
                    Log.WriteLine(Log.Level.Error, $"Invalid dialog type ({dialogType}).");
                    Close(DialogResult.Abort);
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                busyWheel?.Dispose();
            }
            base.Dispose(disposing);
        }

        public static DialogResult ShowPermanentLogin(IWin32Window owner, string path)
        {
            if (!SystemOptions.IsEmbeddedEdition)
            {
                return DialogResult.OK;
            }

            // Only paths beginning with \\ get the dialog. For example, C:\data returns OK at
            // once, while \\server\share opens the permanent login.
            if (path == null ||
                path.Length < 2 ||
                (!path.StartsWith(@"\\")))
            {
                return DialogResult.OK;
            }

            UseridPasswordDialog dlg = new UseridPasswordDialog(path, DialogType.PermanentLogin);
            dlg.ScaleFont();
            return dlg.ShowDialog(owner);
        }

        public static DialogResult ShowTemporaryLoginIfNecessary(IWin32Window owner, string path)
        {
            if (!AppMode.TouchMode)
            {
                return DialogResult.OK;
            }

            if (path == null ||
                path.Length < 2 ||
                (!path.StartsWith(@"\\")))
            {
                return DialogResult.OK;
            }

            // First tries to connect without credentials and waits for the task on the calling
            // thread. If that attempt succeeds, no dialog is needed.
            int timeout = StoredConnections.Instance.HasCredentials(path) ? timeoutLogin : timeoutAnonymous;
            Task<FileSystemResult> connectTask = StoredConnections.Instance.Add(path, null, null, timeout, false);
            connectTask.RunSynchronously();
            switch (connectTask.Result.ErrorCode)
            {
                case FileSystemErrorType.OK:
                    return DialogResult.OK;

                case FileSystemErrorType.AccessDenied:
                case FileSystemErrorType.DirectoryNotFound:
                    // Access denied or a missing directory is treated as needing credentials, so
                    // the user is asked to log in. Any other error is shown and ends with Abort.
                    UseridPasswordDialog dlg = new UseridPasswordDialog(path, DialogType.TemporaryLogin);
                    dlg.ScaleFont();
                    return dlg.ShowDialog(owner);

                default:
                    ShowNetworkError(owner, connectTask.Result);
                    return DialogResult.Abort;
            }
        }

        public string UserId => this.textBoxUserId.Text;

        public string Password => this.textBoxPassword.Text;

        private bool Busy
        {
            get
            {
                return this.busy;
            }

            set
            {
                // Ignoring an unchanged value keeps the wheel from being started or stopped twice.
                if (this.busy == value)
                {
                    return;
                }

                this.busy = value;
                UpdateBusy();
            }
        }

        private void UpdateBusy()
        {
            this.Enabled = !this.Busy;
            // The wheel is created on first use and afterwards stays in Controls, stopped. Dispose
            // releases it.
            if (this.busyWheel == null)
            {
                this.busyWheel = new ProgressWheel();
                this.busyWheel.Transparent = true;
                this.Controls.Add(this.busyWheel);
                this.busyWheel.Stop();
                this.busyWheel.BringToFront();
            }

            if (this.Busy)
            {
                // Centers the wheel in the form. For a 400 by 300 form and a 50 by 50 wheel, it
                // lands at (175, 125).
                this.busyWheel.Location = new System.Drawing.Point(
                    (this.Width - this.busyWheel.Width) / 2,
                    (this.Height - this.busyWheel.Height) / 2);
                this.busyWheel.Start();
            }
            else
            {
                this.busyWheel.Stop();
            }
        }

        private static void ShowNetworkError(IWin32Window owner, FileSystemResult result)
        {
            string text = FolderBrowser.GetErrorText(result);
            MessageBox.ShowDialog(owner, text, Resources.Browse_AccessError, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            switch (this.dialogType)
            {
                case DialogType.TemporaryLogin:
                    LoginStart(this.UserId, this.Password, timeoutLogin, false);
                    break;

                case DialogType.PermanentLogin:
                    // In permanent mode, an empty user ID and password close the dialog with OK
                    // without connecting.
                    if (this.UserId == "" && this.Password == "")
                    {
                        Close(DialogResult.OK);
                    }
                    else
                    {
                        LoginStart(this.UserId, this.Password, timeoutLogin, true);
                    }
                    break;

                case DialogType.UserPassword:
                    // Plain mode does not connect; the caller reads UserId and Password after OK.
                    Close(DialogResult.OK);
                    break;

                default:
                    Log.WriteLine(Log.Level.Error, $"Invalid dialog type ({this.dialogType}).");
                    Close(DialogResult.Abort);
                    break;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close(DialogResult.Cancel);
        }

        /// <summary>
        /// Sets DialogResult before closing so that ShowDialog returns the given result.
        /// </summary>
        private void Close(DialogResult result)
        {
            this.DialogResult = result;
            this.Close();
        }

        private void LoginStart(string user, string password, int timeout, bool permanent)
        {
            this.Busy = true;
            Task<FileSystemResult> loginTask = StoredConnections.Instance.Add(this.path, user, password, timeout, permanent);
            // The continuation may run off the UI thread, so BeginInvoke moves LoginDone onto the
            // form's thread. The task is started only after the continuation is attached.
            loginTask.ContinueWith(x => this.BeginInvoke(new Action(() => LoginDone(x.Result))));
            loginTask.Start();
        }

        private void LoginDone(FileSystemResult result)
        {
            // Clearing Busy first re-enables the form, so after an access-denied or not-found
            // result the user can edit the fields and try again while the dialog stays open.
            this.Busy = false;
            switch (result.ErrorCode)
            {
                case FileSystemErrorType.OK:
                    this.Close(DialogResult.OK);
                    break;

                case FileSystemErrorType.AccessDenied:
                case FileSystemErrorType.DirectoryNotFound:
                    // Wrong user or password.
                    break;

                default:
                    ShowNetworkError(this, result);
                    this.Close(DialogResult.Abort);
                    break;
            }
        }
    }
}
