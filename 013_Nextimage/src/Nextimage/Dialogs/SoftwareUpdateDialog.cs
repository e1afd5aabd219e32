/*
 * Shows the update state of up to three scanner software packages and lets the user start the
 * matching updater step. The constructor runs InitLists, then InitTable, then InitExplanation, and
 * that order matters. InitTable calls ReadStatusFile, which finds the XML status file through an
 * INI file and builds one Software per section. InitExplanation then merges every Status into the
 * single CurrentAction that the two button handlers act on. GetStatusFile sets the static
 * LocalFolder before any Software is built, because each Software reads it to resolve its
 * release-note path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using AMS.Profile;
using VelnoTia;
using System.IO;

namespace NEXTImage.Dialogs
{
    public partial class SoftwareUpdateDialog : Form
    {
        /// <summary>
        /// Static, so all dialog instances share it; it stays empty when the INI has no LocalFolder
        /// string.
        /// </summary>
        static string LocalFolder = "";

        /// <summary>
        /// Index i in these four lists is the row for Softwares[i], so the lists must stay in row
        /// order.
        /// </summary>
        private List<LabelSimple> labelSoftware;
        private List<LabelSimple> labelCurrent;
        private List<LabelSimple> labelLatest;
        private List<ButtonSimple> buttonOpen;

        /// <summary>
        /// Starts empty and is set by InitExplanation to one of the status words or to
        /// "INTERNALERROR"; both button handlers branch on it.
        /// </summary>
        string CurrentAction = "";
        List<Software> Softwares = new List<Software>();

        public SoftwareUpdateDialog()
        {
            // The dialog reports Cancel unless a button handler sets another result.
            this.DialogResult = DialogResult.Cancel;
            InitializeComponent();
            ControlHelper.ScaleFont(this, null);
            // InitLists must come first because InitTable indexes the lists, and InitTable must
            // come before InitExplanation because it is what fills Softwares.
            InitLists();
            InitTable();
            InitExplanation();
            buttonCancel.Focus();
        }

        private void InitLists()
        {
            this.labelSoftware = new List<LabelSimple>(new LabelSimple[] { this.labelSoftware1, this.labelSoftware2, this.labelSoftware3 });
            this.labelCurrent = new List<LabelSimple>(new LabelSimple[] { this.labelCurrent1, this.labelCurrent2, this.labelCurrent3 });
            this.labelLatest = new List<LabelSimple>(new LabelSimple[] { this.labelLatest1, this.labelLatest2, this.labelLatest3 });
            this.buttonOpen = new List<ButtonSimple>(new ButtonSimple[] { this.buttonOpen1, this.buttonOpen2, this.buttonOpen3 });
        }
        
        /// <summary>
        /// Layout is suspended while rows are filled and spare rows are dropped, so the table
        /// relayouts once at the end.
        /// </summary>
        private void InitTable()
        {
            tableLayoutPanelSimple1.SuspendLayout();
            ReadStatusFile();
            for (int i = 0; i < Softwares.Count; i++)
            {
                labelSoftware[i].Text = Softwares[i].Name;
                if (Softwares[i].CurVersion != "")
                {
                    // For example, version "2.1.0" with build 57 shows as "2.1.0  (b 57)".
                    labelCurrent[i].Text = Softwares[i].CurVersion + "  (b " + Softwares[i].CurBuild.ToString() + ")";
                }
                else
                {
                    labelCurrent[i].Text = "";
                }
                labelLatest[i].Text = Softwares[i].LastVersion + "  (b " + Softwares[i].LastBuild.ToString() + ")";
                buttonOpen[i].Click += buttonOpen_Click;
                // A Software without a Note keeps ReleaseNote empty, which File.Exists reports as
                // missing, so its Open button is disabled.
                if (!File.Exists(Softwares[i].ReleaseNote))
                {
                    buttonOpen[i].Enabled = false;
                }
            }
            // Drops unused rows from the bottom, one RowStyle per loop. With one Software, i runs
            // 1 and 2, so RowCount falls by two and only the header and the first row remain.
            for (int i = Softwares.Count; i < labelSoftware.Count; i++)
            {
                tableLayoutPanelSimple2.RowCount -= 1;
                tableLayoutPanelSimple2.RowStyles.RemoveAt(tableLayoutPanelSimple2.RowStyles.Count - 1);
                tableLayoutPanelSimple2.Controls.Remove(labelSoftware[i]);
                tableLayoutPanelSimple2.Controls.Remove(labelCurrent[i]);
                tableLayoutPanelSimple2.Controls.Remove(labelLatest[i]);
                tableLayoutPanelSimple2.Controls.Remove(buttonOpen[i]);
            }
            tableLayoutPanelSimple1.ResumeLayout();
        }

        /// <summary>
        /// Merges all statuses into one action. The first status seeds CurrentAction. OK never
        /// replaces anything. DOWNLOAD replaces only OK or INSTALL. LOADING replaces anything but
        /// ERROR. INSTALL replaces only OK. For example, INSTALL, DOWNLOAD, OK ends as DOWNLOAD. An
        /// empty list leaves CurrentAction empty, which falls to the default text with param "?".
        /// </summary>
        private void InitExplanation()
        {
            string param = "?";
            CurrentAction = "";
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
                        if (CurrentAction != "OK" && CurrentAction != "INSTALL")
                            break;
                        CurrentAction = "DOWNLOAD";
                        break;
                    case "LOADING":
                        if (CurrentAction == "ERROR")
                            break;
                        CurrentAction = "LOADING";
                        break;
                    case "INSTALL":
                        if (CurrentAction != "OK")
                            break;
                        CurrentAction = "INSTALL";
                        break;
                    case "ERROR":
                        CurrentAction = "ERROR";
                        param = Softwares[i].Error;
                        // Setting i to 99 ends the loop at the first failing entry, so param keeps
                        // that entry's error text.
                        i = 99;
                        break;
                    case "UNDETERMINED":
                        CurrentAction = "UNDETERMINED";
                        param = Softwares[i].Name;
                        i = 99;
                        break;
                    case "BLOCK":
                        CurrentAction = "BLOCK";
                        param = Softwares[i].Name;
                        i = 99;
                        break;
                    default:
                        CurrentAction = "INTERNALERROR";
                        // An unknown status word is kept in param, and CurrentAction becomes
                        // "INTERNALERROR".
                        param = Softwares[i].Status;
                        i = 99;
                        break;
                }
            }
            
            // BLOCK has no case here, so it uses the default text formatted with the blocked
            // software's name; "INTERNALERROR" ignores param.
            switch (CurrentAction)
            {
                case "OK":
                    this.labelExplain.Text = Properties.Resources.SoftwareUpdate_OK;
                    buttonAction.Hide();
                    break;
                case "DOWNLOAD":
                    this.labelExplain.Text = Properties.Resources.SoftwareUpdate_DOWNLOAD;
                    buttonAction.Text = Properties.Resources.SoftwareUpdate_Button_Download;
                    break;
                case "LOADING":
                    this.labelExplain.Text = Properties.Resources.SoftwareUpdate_LOADING;
                    buttonAction.Text = Properties.Resources.SoftwareUpdate_Button_Stop;
                    break;
                case "INSTALL":
                    this.labelExplain.Text = Properties.Resources.SoftwareUpdate_INSTALL;
                    buttonAction.Text = Properties.Resources.SoftwareUpdate_Button_Install;
                    break;
                case "ERROR":
                    this.labelExplain.Text = String.Format(Properties.Resources.SoftwareUpdate_ERROR, param);
                    buttonAction.Text = Properties.Resources.SoftwareUpdate_Button_Ok;
                    // With Cancel hidden, the error can only be closed through the action button,
                    // which sends Reset to the updater.
                    buttonCancel.Hide();
                    break;
                case "UNDETERMINED":
                    this.labelExplain.Text = Properties.Resources.SoftwareUpdate_UNDETERMINED;
                    // Nothing can be started in this state, so only the Cancel button remains.
                    buttonAction.Hide();
                    break;
                case "INTERNALERROR":
                    this.labelExplain.Text = Properties.Resources.SoftwareUpdate_INTERNALERROR;
                    buttonAction.Text = Properties.Resources.SoftwareUpdate_Button_Ok;
                    buttonCancel.Hide();
                    break;
                default:
                    this.labelExplain.Text = String.Format(Properties.Resources.SoftwareUpdate_DEFAULT, param);
                    buttonAction.Text = Properties.Resources.SoftwareUpdate_Button_Ok;
                    buttonCancel.Hide();
                    break;
            }
        }
        
        /// <summary>
        /// Reads the General section of ScannerSoftwareUpdater.ini under
        /// VelnoTiaModule.WideSystem.Path. It expands environment variables such as %ProgramData%
        /// in LocalFolder and joins StatusFile onto that folder. It returns "" when StatusFile is
        /// missing. It also sets the static LocalFolder.
        /// </summary>
        private String GetStatusFile()
        {
            String file = Path.Combine(VelnoTiaModule.WideSystem.Path, "ScannerSoftwareUpdater.ini");
            Ini ini = new Ini(file);
            String localfolder = "";
            String statusfile = "";
            if (ini.GetValue("General", "LocalFolder") is String)
            {
                localfolder = Environment.ExpandEnvironmentVariables((String)ini.GetValue("General", "LocalFolder"));
            }
            LocalFolder = localfolder;
            if (ini.GetValue("General", "StatusFile") is String)
            {
                statusfile = Path.Combine(localfolder, (String)ini.GetValue("General", "StatusFile"));
            }
            return statusfile;
        }

        /// <summary>
        /// Any exception returns false. Entries added before the failure stay in Softwares, so the
        /// table can show a partial list.
        /// </summary>
        private bool ReadStatusFile()
        {
            try
            {
                Xml xml = new Xml(GetStatusFile());
                xml.RootName = "Software";
                String[] sections = xml.GetSectionNames();
                foreach (String section in sections)
                {
                    Software s = new Software(section, xml);
                    // The "SSU" section is left out, so it never gets a table row.
                    if (s.Name != "SSU")
                    {
                        Softwares.Add(s);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Holds one section of the status file. All its values come from that section's keys, with
        /// "" or 0 when a key is absent.
        /// </summary>
        private class Software
        {
            public String Name = "";
            public String CurVersion = "";
            public int CurBuild;
            public String LastVersion = "";
            public int LastBuild;
            public String ReleaseNote = "";
            public String Status = "";
            public String Error = "";
            public Software(String section, IProfile soft)
            {
                Name = section;
                CurVersion = soft.GetValue(Name, "CurrentVersion", "");
                // Pads a short version once: "3.2" becomes "3.2.0", "3" becomes "3.0", and a
                // missing version becomes ".0".
                if (CurVersion.Count(c => c == '.') < 2)
                {
                    CurVersion = CurVersion + ".0";
                }
                CurBuild = soft.GetValue(Name, "CurrentBuild", 0);
                LastVersion = soft.GetValue(Name, "LatestVersion", "");
                LastBuild = soft.GetValue(Name, "LatestBuild", 0);
                string note = soft.GetValue(section, "Note", "");
                if (note != "")
                {
                    // The note name is relative to LocalFolder, so GetStatusFile must have run
                    // before this constructor.
                    ReleaseNote = Path.Combine(LocalFolder, note);
                }
                Status = soft.GetValue(Name, "Status", "");
                Error = soft.GetValue(Name, "Error", "");
            }
        }
        
        /// <summary>
        /// Recovers the row index from the sender's designer name, because one handler serves all
        /// three Open buttons.
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            ButtonSimple b = (ButtonSimple)sender;
            int indbutton = -1;
            switch (b.Name)
            {
                case "buttonOpen1":
                    indbutton = 0;
                    break;
                case "buttonOpen2":
                    indbutton = 1;
                    break;
                case "buttonOpen3":
                    indbutton = 2;
                    break;
            }
            CtxHelpProvider.ShowReleaseNotes(this, Softwares[indbutton].ReleaseNote);
        }

        /// <summary>
        /// Reports OK, then runs the updater step that matches CurrentAction. Every state without
        /// its own case, such as INTERNALERROR, BLOCK or an empty action, sends Clear.
        /// </summary>
        private void buttonAction_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            switch (CurrentAction)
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
                default:
                    MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Clear);
                    break;
            }
            this.Close();
        }

        /// <summary>
        /// When everything is up to date, Cancel is the only button shown, so closing through it
        /// still reports OK; every other state reports Cancel.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (CurrentAction == "OK")
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
            this.Close();
        }
    }
}
