/*
 * Installs a mouse hook on the window's thread and turns left-button drags into pixel scrolls on
 * an ITouchScroll target. MouseHandler only tracks messages whose extra-info field is nonzero. A
 * press inside the target's client area starts a drag, vertical moves of 3 pixels or more scroll,
 * and a release ends it. The static ScrollingNow flag is shared by all instances and reports
 * whether a drag move has happened since the last press.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IxroRo.PInvoke.User32;

namespace IxroRo.TouchSupport
{
    public class TouchScrollSupporter : IDisposable
    {
        private readonly IntPtr hHook;
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable while the hook is
        /// installed.
        /// </summary>
        private readonly NativeMethods.HookProc mouseHook;
        private bool activeTouch;
        private int latestTouchYPosition;
        private readonly ITouchScroll touchScroller;

        private const int WhMouse = 7; // Mouse hook
        private const int WmMouseMove = 0x0200;
        private const int WmLeftButtonDown = 0x0201;
        private const int WmLeftButtonUp = 0x0202;

        public static bool ScrollingNow { get; set; }

        public TouchScrollSupporter(IntPtr windowHandle, ITouchScroll touchScroller)
        {
            this.touchScroller = touchScroller;
            // Limits the hook to the thread that owns the window; the process id is discarded.
            var threadId = NativeMethods.GetWindowThreadProcessId(windowHandle, out _);

            mouseHook = MouseHandler;
            hHook = NativeMethods.SetWindowsHookEx(
                WhMouse, mouseHook, IntPtr.Zero, threadId);
        }

        ~TouchScrollSupporter() => Dispose(false);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (hHook != IntPtr.Zero)
                {
                    NativeMethods.UnhookWindowsHookEx(hHook);
                }

                disposed = true;
            }
        }

        private IntPtr MouseHandler(int code, IntPtr wparam, IntPtr lparam)
        {
            var h = NativeMethods.ConvertToMouseHookStruct(lparam);
            // Messages with zero extra info pass through unchanged, except that a left press still
            // clears ScrollingNow.
            if (h.extraInfo.ToInt64() == 0)
            {
                if (wparam.ToInt64() == WmLeftButtonDown)
                {
                    ScrollingNow = false;
                }

                return NativeMethods.CallNextHookEx(hHook, code, wparam, lparam);
            }

            var pos = new System.Drawing.Point(h.point.x, h.point.y);

            switch (wparam.ToInt64())
            {
                case WmMouseMove:
                    if (activeTouch)
                    {
                        ScrollingNow = true;
                        // Moving up from Y 100 to 94 gives 6. Moves under 3 pixels leave the
                        // stored position unchanged, so small moves add up until they reach 3.
                        var diff = latestTouchYPosition - pos.Y;
                        if (!(diff < 3 && diff > -3))
                        {
                            touchScroller.PixelScroll(diff);
                            latestTouchYPosition = pos.Y;
                        }
                    }

                    break;

                case WmLeftButtonDown:
                    var local = touchScroller.PointToClient(pos);
                    // ClientSize minus the local point. With size 200x100 and local (50,120), this
                    // gives (150,-20), so the press is outside.
                    var invLocal = System.Drawing.Point.Subtract(
                        new System.Drawing.Point(touchScroller.ClientSize),
                        new System.Drawing.Size(local));
                    // check active touch
                    activeTouch = local.X >= 0 && local.Y >= 0 && invLocal.X >= 0 && invLocal.Y >= 0;
                    if (activeTouch)
                    {
                        latestTouchYPosition = pos.Y;
                        ScrollingNow = false;
                    }

                    break;

                case WmLeftButtonUp:
                    activeTouch = false;
                    break;
            }

            // Every message is forwarded, so none is swallowed.
            return NativeMethods.CallNextHookEx(hHook, code, wparam, lparam);
        }
    }
}
