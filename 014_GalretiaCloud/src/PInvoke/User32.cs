/*
 * Imports two user32.dll functions that read which window is in front and bring a window forward.
 */
namespace Galretia.Cloud.PInvoke
{
	using System;
	using System.Runtime.InteropServices;

	internal static class User32
	{
		[DllImport("user32.dll")]
		internal static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);
	}
}
