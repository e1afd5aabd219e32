/*
 * Defines GUI state flags, tool and viewer kinds, and PropertyCollection, which pushes mode and
 * state changes to the main form. Setting Mode or State on a collection bound to a form builds a
 * second, form-less collection as a snapshot and passes it to the form's Set methods. The form
 * reads the new values from that snapshot. The form-less constructor only stores fields and never
 * calls the form.
 */
using System;

using IxnoRel.Settings;
using IxnoRel.StateMachine;

namespace NEXTImage.Helpers
{
    /// <summary>
    /// Single bits name the source (scan or file), the viewer content and the current action. Each
    /// combined value below joins one of each, so a test such as (state &amp; GuiStateType.Scan) !=
    /// 0 works on any of them.
    /// </summary>
    [Flags]
    public enum GuiStateType // Some times used as a bit flag
    {
        None = 0,

        Scan = (1 << 0),
        File = (1 << 1),

        ViewerEmpty = (1 << 2),
        ViewerImport = (1 << 3),
        ViewerExport = (1 << 4),

        ActionImporting = (1 << 5),
        ActionEditing = (1 << 6),
        ActionAnalyzing = (1 << 7),
        ActionExporting = (1 << 8),

        /// <summary>
        /// The bits are distinct, so + gives the same result as |: ScanEmpty is 1 + 4 = 5, and
        /// FileEdit is 2 + 8 + 64 = 74.
        /// </summary>
        ScanEmpty = Scan + ViewerEmpty,
        ScanImporting = Scan + ViewerImport + ActionImporting,
        ScanAnalyzing = Scan + ViewerImport + ActionAnalyzing,
        ScanEdit = Scan + ViewerImport + ActionEditing,
        ScanExporting = Scan + ViewerExport + ActionExporting,

        FileEmpty = File + ViewerEmpty,
        FileImporting = File + ViewerImport + ActionImporting,
        FileAnalyzing = File + ViewerImport + ActionAnalyzing,
        FileEdit = File + ViewerImport + ActionEditing,
        FileExporting = File + ViewerExport + ActionExporting,
    }

    public enum Tool
    {
        None,
        Select,
        Measure,
        PaperFrame,
        ColorPicker
    }

    public class PropertyCollection
    {
        TaskTab.Visible mode = TaskTab.Visible.Scan;
        GuiStateType state;
        NEXTImageForm form;

        public PropertyCollection(TaskTab.Visible mode, GuiStateType state)
        {
            this.state = state;
            this.mode = mode;
        }

        /// <summary>
        /// Goes through the property setters, Mode first and then State, so the form is updated at
        /// once. Passing None as the state updates only the mode and action buttons.
        /// </summary>
        public PropertyCollection(TaskTab.Visible mode, GuiStateType state, NEXTImageForm form)
        {
            this.form = form;
            Mode = mode;
            State = state;
        }

        public TaskTab.Visible Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                // The snapshot carries a base state of File in file mode and Scan in every other
                // mode, including Copy and Share.
                var pc = new PropertyCollection(value, value == TaskTab.Visible.File ? GuiStateType.File : GuiStateType.Scan);
                form.SetModeButtons(pc);
                form.SetActionButtonsVisible(pc);
            }
        }

        public GuiStateType State
        {
            get { return state; }
            set
            {
                if (value == GuiStateType.None) // State not changed, allows us to set Mode independently of State
                    return;

                var pc = new PropertyCollection(mode, value);
                // The form is told of the change before the field is assigned; the Set methods
                // that follow get the new state through the snapshot.
                form.StateChanged();
                state = value;
                form.SetDataManagers(pc);
                form.SetViewers(pc);
                form.SetButtons(pc);
                form.SetCursor(pc);
            }
        }

        public bool IsScanMode { get { return Mode == TaskTab.Visible.Scan; } }
        public bool IsCopyMode { get { return Mode == TaskTab.Visible.Copy; } }
        public bool IsFileMode { get { return Mode == TaskTab.Visible.File; } }
        public bool IsShareMode { get { return Mode == TaskTab.Visible.Share; } }
    }

    public enum ViewerTypes
    {
        ViewerMain,
        ViewerLogo
    }
}
