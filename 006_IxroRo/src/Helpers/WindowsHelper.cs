using System;
using System.Windows;
using System.Windows.Interop;

namespace IxroRo.Helpers
{
    /// <summary>
    /// Opens WPF windows from the WinForms program.
    /// </summary>
    public static class WindowsHelper
    {
        /// <summary>
        /// Shows the window modal, owned by the WinForms window with the given handle and centred on it.
        /// </summary>
        public static bool? ShowDialog(Window window, IntPtr ownerHandle)
        {
            if (ownerHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(window).Owner = ownerHandle;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            return window.ShowDialog();
        }
    }
}
