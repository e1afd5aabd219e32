/*
 * Value snapshot of the control side: active task, whether it imports or exports, mode switches
 * and which buttons are enabled.
 */
using System;

namespace INextimage.Status {
    public struct ControlStatus {
        public enum TaskType {
            Other,
            Scan,
            Copy
        }

        public enum StateType {
            Passive,
            Importing,
            Exporting
        }

        /// <summary>
        /// Default is 0, Selected 1 and Enabled 2, so a button both selected and enabled holds 3.
        /// </summary>
        [Flags]
        public enum ButtonModeType {
            Default,
            Selected,
            Enabled
        }

        public TaskType Task;
        public StateType State;
        public ButtonModeType BatchMode;
        public bool PreviewMode;
        public bool SetMode;
        public bool DeleteSetMode;
        public bool ScanButtonEnabled;
        public bool PrintButtonEnabled;
        public bool CancelButtonEnabled;
    }
}
