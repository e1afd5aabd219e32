namespace TELSALIA.Logic.IO.FileSystem.PInvoke
{
    internal static class ManagedShell32
    {
        /// <summary>
        /// Read once and cached for the life of the process; later changes to the shell settings
        /// are not seen.
        /// </summary>
        private static Shell32.SHELLFLAGSTATE? shellState;

        private static Shell32.SHELLFLAGSTATE ShellState
        {
            get
            {
                if (shellState == null)
                {
                    Shell32.SHELLFLAGSTATE state;
                    // The mask of 1 requests only ShowAllObjects, so the other flags are not
                    // filled in.
                    // Outside Windows there is no shell to ask; no flag is set then.
                    if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT)
                        Shell32.SHGetSettings(out state, Shell32.SSF_SHOWALLOBJECTS);
                    else
                        state = 0;
                    shellState = state;
                }
                return shellState.Value;
            }
        }

        internal static bool ShowAllObjects
        {
            get{return ShellState.HasFlag(Shell32.SHELLFLAGSTATE.ShowAllObjects);}
        }
    }
}
