/*
 * A dialog base that lists colour profile names in a list box and reports the chosen one. The list
 * is filled in OnLoad from the abstract ProfileNames, which each subclass reads from either the
 * CLC or the output ICC profiles of a colour management object picked by the dialog mode.
 * InitialSelection, set before showing, preselects a listed name, and Selection returns the picked
 * name or falls back to InitialSelection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ColorManagement;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel.Dialogs.ColorManagement
{
    /// <summary>
    /// Lists the colour profiles that the print panel can choose from; printing to a file and
    /// printing to a physical printer keep their profiles apart. Selection is the chosen name.
    /// </summary>
    public abstract class ColorManagementDialog : Form
    {
        /// <summary>
        /// FILE reads profiles from the engine's file operations, PHYSICAL_PRINTER from its scan
        /// operations.
        /// </summary>
        public enum Mode
        {
            FILE,
            PHYSICAL_PRINTER
        }

        private readonly ListBox profileList = new ListBox { Dock = DockStyle.Fill };

        protected ColorManagementDialog(Mode mode, string title)
        {
            DialogMode = mode;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            BackColor = Color.FromArgb(43, 43, 43);
            ForeColor = Color.White;
            ClientSize = new Size(360, 300);
            profileList.BackColor = BackColor;
            profileList.ForeColor = ForeColor;
            var ok = new Button { Text = Resources.Dialog_OK, DialogResult = DialogResult.OK, Dock = DockStyle.Right, BackColor = Color.DimGray };
            var cancel = new Button { Text = Resources.Dialog_Cancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right, BackColor = Color.DimGray };
            // A double-click accepts the clicked profile just as the OK button does.
            profileList.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; Close(); };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(profileList);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public Mode DialogMode { get; }

        public string InitialSelection { get; set; }

        /// <summary>
        /// Returns InitialSelection, possibly null, when nothing is selected, and it does not check
        /// DialogResult, so callers must check whether OK was chosen.
        /// </summary>
        public string Selection => profileList.SelectedItem as string ?? InitialSelection;

        /// <summary>
        /// Looked up on each access through BusinessEngine.Instance, so the engine must be set up
        /// before the dialog loads.
        /// </summary>
        protected GalretiaColorManagement ColorManagement => DialogMode == Mode.FILE
            ? BusinessEngine.Instance.FileOperations.ColorManagement
            : BusinessEngine.Instance.ScanOperations.ColorManagement;

        protected abstract IEnumerable<string> ProfileNames { get; }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // ProfileNames is read here rather than in the base constructor, so the subclass
            // override runs on a fully constructed object.
            profileList.Items.AddRange(ProfileNames.Cast<object>().ToArray());
            // An initial name missing from the list selects nothing, yet Selection still returns
            // it.
            if (InitialSelection != null && profileList.Items.Contains(InitialSelection))
                profileList.SelectedItem = InitialSelection;
        }
    }

    public class ColorManagementDialogCLC : ColorManagementDialog
    {
        public ColorManagementDialogCLC(Mode mode) : base(mode, Resources.ColorManagementDialog_ClcTitle)
        {
        }

        /// <summary>
        /// The CLC profile names of the colour management chosen by the mode.
        /// </summary>
        protected override IEnumerable<string> ProfileNames => ColorManagement.Clc.GetValidProfileNames();
    }

    public class ColorManagementDialogOutputIcc : ColorManagementDialog
    {
        public ColorManagementDialogOutputIcc(Mode mode) : base(mode, Resources.ColorManagementDialog_IccTitle)
        {
        }

        /// <summary>
        /// The output ICC profile names of the colour management chosen by the mode.
        /// </summary>
        protected override IEnumerable<string> ProfileNames => ColorManagement.IccOutput.GetValidProfileNames();
    }
}
