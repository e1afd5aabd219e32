/*
 * Holds the current task tab mode and GUI state, and pushes each change to the form. Setting Mode
 * or State on a form-bound instance calls form methods. Those calls receive a fresh two-argument
 * instance as a snapshot. That constructor writes the fields directly and never touches a form.
 */
namespace Nextimage.Helpers
{
    using IxnoRel.Settings;

    public class PropertyCollection
    {
        private GuiStateType state;
        private readonly NEXTImageForm form;
        private TaskTab.Visible mode = TaskTab.Visible.Scan;

        /// <summary>
        /// Stores both values without calling any form method; this is the constructor used for the
        /// snapshots handed to the form.
        /// </summary>
        public PropertyCollection(TaskTab.Visible mode, GuiStateType state)
        {
            this.state = state;
            this.mode = mode;
        }

        public PropertyCollection(TaskTab.Visible mode, GuiStateType state, NEXTImageForm form)
        {
            this.form = form;
            // Mode is set before State, so the state snapshot built in the State setter already
            // carries the new mode.
            this.Mode = mode;
            this.State = state;
        }

        // This is used to set the mode of the application.
        public TaskTab.Visible Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                this.mode = value;
                // Any mode other than File maps to the Scan state, e.g. Share gives
                // GuiStateType.Scan.
                var state = new PropertyCollection(value, value == TaskTab.Visible.File
                        ? GuiStateType.File
                        : GuiStateType.Scan);
                this.form.SetModeButtons(state);
                this.form.ActionPanelHandler.ActiveTab = mode;
            }
        }

        // This is used to set the state of the application.
        public GuiStateType State
        {
            get
            {
                return this.state;
            }

            set
            {
                // None is ignored, so the stored state and the form stay as they were.
                if (value == GuiStateType.None)
                {
                    return;
                }

                var sm = new PropertyCollection(mode, value);

                // Runs before the field update, so State still returns the previous value during
                // this call.
                form.StateChanged();

                this.state = value;

                this.form.SetViewers(sm);
                this.form.SetButtons(sm);
                this.form.SetCursor(sm);
            }
        }

        public bool IsScanMode
        {
            get
            {
                return this.Mode == TaskTab.Visible.Scan;
            }
        }

        public bool IsCopyMode
        {
            get
            {
                return this.Mode == TaskTab.Visible.Copy;
            }
        }

        public bool IsFileMode
        {
            get
            {
                return this.Mode == TaskTab.Visible.File;
            }
        }

        public bool IsShareMode
        {
            get
            {
                return this.Mode == TaskTab.Visible.Share;
            }
        }
    }
}
