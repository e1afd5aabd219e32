/*
 * Turns Win32 ShowWindow command numbers into WinForms calls, and only for forms of this process.
 * The handle is looked up as a Form, and any command it does not name shows the form.
 */
using System;
using System.Windows.Forms;

namespace TELSALIA.Logic.OS
{
    public static class HelperClassesWin
    {
        /// <summary>
        /// Only these numbers are handled by name; SW_SHOW has no case of its own and lands in the
        /// default branch, which does the same.
        /// </summary>
        private const int SW_HIDE = 0, SW_SHOWMINIMIZED = 2, SW_SHOW = 5, SW_MINIMIZE = 6, SW_RESTORE = 9;

        /// <summary>
        /// Shows or hides a form of this program like the Win32 ShowWindow call with the same
        /// command number.
        /// </summary>
        public static void ShowWindow(IntPtr handle, int command)
        {
            var form = Control.FromHandle(handle) as Form;
            // Handles of other processes, or of controls that are not forms, give null, and then
            // nothing happens.
            if (form == null)
                return;
            switch (command)
            {
                case SW_HIDE:
                    form.Hide();
                    break;
                case SW_SHOWMINIMIZED:
                case SW_MINIMIZE:
                    form.WindowState = FormWindowState.Minimized;
                    break;
                // The state goes back to Normal before Show, so a form hidden while minimized
                // comes back at normal size.
                case SW_RESTORE:
                    form.WindowState = FormWindowState.Normal;
                    form.Show();
                    break;
                default:
                    form.Show();
                    break;
            }
        }
    }
}
