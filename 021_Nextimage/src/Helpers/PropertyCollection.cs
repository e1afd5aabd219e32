using IxnoRel.Settings;
using Nextimage.Remote.Commands;

namespace Nextimage.Helpers
{
    /// <summary>
    /// Used to store states of application for easier management
    /// </summary>
    public class PropertyCollection
    {
        /// <summary>
        /// Keeps the current mode and state and, when a form is given, pushes every change to it.
        /// </summary>
        private GuiStateType state;
        private readonly NextimageForm form;
        private TaskTab.Visible mode = TaskTab.Visible.Scan;

        /// <summary>
        /// Simple property collection
        /// </summary>
        public PropertyCollection(TaskTab.Visible mode, GuiStateType state)
        {
            // This constructor sets the fields directly and has no form, so its Mode and State
            // setters must not be called.
            this.state = state;
            this.mode = mode;
        }

        /// <summary>
        /// Constructor used to also control application state base on 
        /// state and mode - like forcing file mode to be in edit state
        /// </summary>
        public PropertyCollection(TaskTab.Visible mode, GuiStateType state, NextimageForm form)
        {
            this.form = form;

            // Setting Mode before State means the form already shows the right mode when the
            // state-driven viewers and buttons are set.
            Mode = mode;
            State = state;
        }

        /// <summary>
        /// Gets or Sets current application mode
        /// </summary>
        public TaskTab.Visible Mode
        {
            get => mode;
            set
            {
                mode = value;

                // The snapshot shows File mode in FileEdit and every other mode in ScanEmpty, whatever the
                // current state is.
                var snapshotState = value == TaskTab.Visible.File ? GuiStateType.FileEdit : GuiStateType.ScanEmpty;
                var propertyCollection = new PropertyCollection(value, snapshotState);

                // Set buttons appropriately to selected mode
                form.SetModeButtons(propertyCollection);

                // Change remote command state to change remote controller
                form.Remote.CurrentState = RemoteCommandHelper.GetState(mode);

                form.ActionPanelHandler.ActiveTab = mode;
            }
        }

        /// <summary>
        /// Gets or Sets current application flow state
        /// </summary>
        public GuiStateType State
        {
            get => state;
            set
            {
                // None is ignored and leaves the state unchanged.
                if (value == GuiStateType.None)
                {
                    return;
                }

                var propertyCollection = new PropertyCollection(mode, value);

                // StateChanged runs before the new state is stored, so the form still reads the
                // old state during that call.
                form.StateChanged();

                state = value;

                form.SetViewers(propertyCollection);
                form.SetButtons(propertyCollection);
                form.SetCursor(propertyCollection);
            }
        }

        /// <summary>
        /// Whether current mode is scanning, retrieving
        /// </summary>
        public bool IsScanMode => Mode == TaskTab.Visible.Scan;

        /// <summary>
        /// Whether current mode is copying, printing
        /// </summary>
        public bool IsCopyMode => Mode == TaskTab.Visible.Copy;

        /// <summary>
        /// Whether current mode is file, saving
        /// </summary>
        public bool IsFileMode => Mode == TaskTab.Visible.File;
    }
}
