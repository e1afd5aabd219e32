/*
 * Static helpers for the image view and the host process. They convert points and rectangles
 * between the unrotated pixel grid of the current data and its rotated, optionally mirrored view,
 * decide which features the product edition or scanner family allows, and launch external
 * programs. The rectangle converters read the current rotation (FixedRotation plus Align), the
 * mirror flag and the data size from MainProvider, so they follow whichever of scan or file mode
 * is active. RunProcessAndWait holds a power-management timer flag while the child starts and
 * afterwards flushes queued keyboard and mouse messages through PeekMessage.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Galretia.EmbeddedSetup;
using IxnoRel.Features;
using IxnoRel.Primitives;
using CtxLog;
using VelnoTia;
using NEXTImage.Helpers;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;

namespace NEXTImage
{
    public static class MainHelper
    {
        public enum ExitCodeType
        {
            Reset           = 0,
            PowerOff        = 1,
            RebootNormal    = 2,
            RebootService   = 3,
            Standby         = 4,
            ShareMode       = 5,
            DoNothing       = 6,
            RestartProgram  = 7,
            ChangeLanguage  = 8,
        }

        /// <summary>
        /// Standard Win32 values: PM_REMOVE takes each peeked message off the queue, and the two
        /// FIRST/LAST pairs bound the keyboard and mouse message ranges that ClearMessages drains.
        /// </summary>
        private const uint PM_REMOVE = 0x0001;
        private const uint WM_KEYFIRST = 0x0100;
        private const uint WM_KEYLAST = 0x0109;
        private const uint WM_MOUSEFIRST = 0x0200;
        private const uint WM_MOUSELAST = 0x020E;

        /// <summary>
        /// Sequential layout matches the Win32 MSG structure so PeekMessage can fill it; its fields
        /// serve only as a receiving buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MSG
        {
            private IntPtr hwnd;
            private uint message;
            private IntPtr wParam;
            private IntPtr lParam;
            private int time;
            private int ptX;
            private int ptY;
        }
        /// <summary>
        /// With hWnd 0, PeekMessage looks at messages for any window of the calling thread and
        /// returns false at once when none in the filter range is queued.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool PeekMessage(out MSG Msg, uint hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);

        #region RotatedViewConversions
        /// <summary>
        /// Uses the current total rotation, FixedRotation plus Align, the current DataSize and no
        /// mirroring.
        /// </summary>
        public static void PixelPointToRotatedPixelPoint(int iX0, int iY0, out int iRotatedX, out int iRotatedY)
        {
            PixelPointToRotatedPixelPoint(MainProvider.ParamsAdjustCurrent.FixedRotation.Value + MainProvider.ParamsAdjustCurrent.Align.Value,
                false,
                MainProvider.DataSize.Width, MainProvider.DataSize.Height,
                iX0, iY0, out iRotatedX, out iRotatedY);
        }

        /// <summary>
        /// Rotates a point about the origin by dAngle degrees, then adds a shift chosen by quadrant
        /// so the result lands in the rotated image's positive coordinates. Example with a 100 x 50
        /// image and point (10, 0): at 90 the rotation gives (0, 10) and the final branch adds the
        /// height to X, giving (50, 10); at -90 it gives (0, -10) plus the width on Y, giving (0,
        /// 90); at 180 it gives (-10, 0) plus (100, 50), giving (90, 50).
        /// </summary>
        public static void PixelPointToRotatedPixelPoint(double dAngle, bool bMirror, int iWidth, int iHeight, int iX0, int iY0, out int iRotatedX, out int iRotatedY)
        {
            // A single correction moves the angle into -180..180, so 270 becomes -90, while an
            // angle beyond 540 in either direction stays outside that range.
            if (dAngle > 180.0f)
                dAngle -= 360.0f;
            else if (dAngle < -180.0f)
                dAngle += 360.0f;

            // Mirroring is applied before rotation, on the unrotated x;
            // RotatedPixelPointToPixelPoint undoes it last.
            if (bMirror) {
                iX0 = iWidth - iX0;
            }

            double dSineValue = (Math.PI * dAngle) / 180.0f;
            double X0 = iX0;
            double Y0 = iY0;

            double X = 0;
            double Y = 0;
            X = (X0 * Math.Cos(dSineValue)) - (Y0 * Math.Sin(dSineValue));
            Y = (X0 * Math.Sin(dSineValue)) + (Y0 * Math.Cos(dSineValue));

            // Exactly -90 falls in the dAngle < 0 branch and exactly 90 in the final one, so each
            // shares a branch with the smaller angles.
            if (dAngle < -90)
            {
                X = X + iWidth * Math.Cos(Math.PI - Math.Abs(dSineValue));
                Y = Y + (iWidth * Math.Sin(Math.PI - Math.Abs(dSineValue)) + iHeight * Math.Cos(Math.PI - Math.Abs(dSineValue)));
            }
            else if (dAngle < 0)
            {
                Y = Y + (0 - iWidth) * Math.Sin(dSineValue);
            }
            else if (dAngle > 90)
            {
                X = X + (iWidth*Math.Cos(Math.PI - Math.Abs(dSineValue)) + iHeight*Math.Sin(Math.PI - Math.Abs(dSineValue)));
                Y = Y + iHeight * Math.Cos(Math.PI - Math.Abs(dSineValue));
            }
            else
            {
                X = X + iHeight * Math.Sin(dSineValue);
            }
            // Convert.ToInt32 rounds to the nearest integer and sends a .5 tie to the even
            // neighbour, which absorbs small floating-point error such as cos(90°) not being
            // exactly zero.
            iRotatedX = Convert.ToInt32(X);
            iRotatedY = Convert.ToInt32(Y);
        }

        /// <summary>
        /// Mirrors a point without rotating it. Only the exact angles 90 and 270 flip it vertically
        /// as height minus y; any other angle, including -90 and 0, flips it horizontally as width
        /// minus x. Without bMirror the point comes back unchanged.
        /// </summary>
        public static void FlipViewImage(double dAngle, bool bMirror, int iWidth, int iHeight, int iX0, int iY0, out int iRotatedX, out int iRotatedY)
        {
            if (dAngle == 270.0 || dAngle == 90.0)
            {
                if (bMirror)
                {
                    iY0 = iHeight - iY0;
                }
            }
            else if (bMirror)
            {
                iX0 = iWidth - iX0;
            }
            iRotatedX = Convert.ToInt32(iX0);
            iRotatedY = Convert.ToInt32(iY0);
        }

        /// <summary>
        /// Inverse of PixelPointToRotatedPixelPoint: it subtracts the same quadrant shift, rotates
        /// by minus the angle and then undoes the mirror. Its branch order differs, but it picks
        /// the same angle ranges. Example: (50, 10) at 90 with a 100 x 50 image loses the height on
        /// X to give (0, 10), and the back rotation yields (10, 0).
        /// </summary>
        public static void RotatedPixelPointToPixelPoint(double dAngle, bool bMirror, int iWidth, int iHeight, int iRotatedX, int iRotatedY, out int iX0, out int iY0)
        {
            if (dAngle > 180.0)
                dAngle -= 360.0;
            else if (dAngle < -180.0)
                dAngle += 360.0;

            double dSineValue = (Math.PI * dAngle) / 180.0;

            double X0 = 0;
            double Y0 = 0;
            double iRotatedXDouble = iRotatedX;
            double iRotatedYDouble = iRotatedY;

            if (dAngle < -90)
            {
                iRotatedXDouble = iRotatedXDouble - iWidth * Math.Cos(Math.PI - Math.Abs(dSineValue));
                iRotatedYDouble = iRotatedYDouble - (iWidth * Math.Sin(Math.PI - Math.Abs(dSineValue)) + iHeight * Math.Cos(Math.PI - Math.Abs(dSineValue)));
            }
            else if (dAngle > 90)
            {
                iRotatedXDouble = iRotatedXDouble - (iWidth*Math.Cos(Math.PI - Math.Abs(dSineValue)) + iHeight*Math.Sin(Math.PI - Math.Abs(dSineValue)));
                iRotatedYDouble = iRotatedYDouble - iHeight*Math.Cos(Math.PI - Math.Abs(dSineValue));
            }
            else if (dAngle < 0)
            {
                iRotatedYDouble = iRotatedYDouble - (0 - iWidth) * Math.Sin(dSineValue);
            }
            else
            {
                iRotatedXDouble = iRotatedXDouble - iHeight * Math.Sin(dSineValue);
            }

            X0 = iRotatedXDouble * Math.Cos(-dSineValue) - iRotatedYDouble * Math.Sin(-dSineValue);
            Y0 = iRotatedXDouble * Math.Sin(-dSineValue) + iRotatedYDouble * Math.Cos(-dSineValue);

            if (bMirror)
            {
                X0 = iWidth - X0;
            }

            iX0 = Convert.ToInt32(X0);
            iY0 = Convert.ToInt32(Y0);
        }

        /// <summary>
        /// Rotates only the rectangle's center, swaps width and height when the fixed rotation lies
        /// off the 0/180 axis, and rebuilds the rectangle around the new center using integer
        /// halves. Mirroring applies only when useMirroring is set and the current settings ask for
        /// it.
        /// </summary>
        public static Rectangle PixelRectToRotatedPixelRect(Rectangle rect, bool useMirroring)
        {
            int X;
            int Y;

            bool mirror = useMirroring && MainProvider.ParamsAdjustCurrent.Mirror.Value;

            // Example with the mirror on at angle 0: Left 10, Width 5 has edges 10 and 15 and a
            // center of 12 after integer division. Raised to 13 and mirrored to W - 13, then
            // reduced by the half width 2, it gives Left W - 15, the mirror of edge 15, where a
            // center of 12 would give W - 14.
            int centerPosX = rect.Left + rect.Width / 2;
            // add 1 when mirrored and the width is odd
            if (mirror && 1 == rect.Width % 2)
                centerPosX++;

            PixelPointToRotatedPixelPoint(MainProvider.ParamsAdjustCurrent.FixedRotation.Value + MainProvider.ParamsAdjustCurrent.Align.Value,
                mirror,
                MainProvider.DataSize.Width, MainProvider.DataSize.Height,
                centerPosX, rect.Top + rect.Height / 2, out X, out Y);

            int temp;
            // The swap tests FixedRotation alone, while the point itself was rotated by
            // FixedRotation plus Align.
            if (IsRotatedToOtherAxis())
            {
                temp = rect.Width;
                rect.Width = rect.Height;
                rect.Height = temp;
            }

            return new Rectangle(X - rect.Width / 2, Y - rect.Height / 2, rect.Width, rect.Height);
        }

        /// <summary>
        /// Based on the current rotation and mirroring angles and a fullsize, a rectangle will be required to 
        /// be inverted if it is rotated. E.g. A rectangle that is located towards the left of the full size 
        /// image with a mirroring rotation of 90/270 will have to be inverted so it is located towards 
        /// the right of the rotated image, as a result of the size of the full size image.
        /// </summary>
        /// <param name="rect">Rectangle to be inverted</param>
        /// <param name="fullSize">Size of the containing image</param>
        /// <returns>Inverted rectangle if mirror is on and the rotation angle isn't 0/180, otherwise no changes</returns>
        public static Rectangle InvertRectangleLocationIfRotatedAndInverted(Rectangle rect, Size fullSize)
        {
            if (MainProvider.ParamsAdjustCurrent.Mirror.Value && IsRotatedToOtherAxis())
            {
                // Example: fullSize 200 x 100 and rect (10, 20, 30, 40) give X = 200 - 40 = 160
                // and Y = 100 - 60 = 40, keeping the size.
                var invertedX = fullSize.Width - (rect.Width + rect.X);
                var invertedY = fullSize.Height - (rect.Height + rect.Y);
                rect = new Rectangle(invertedX, invertedY, rect.Width, rect.Height);
            }
            return rect;
        }

        /// <summary>
        /// The unit context is picked from the File flag of the GUI state. Each frame value is
        /// converted from the current unit to pixels and rounded separately, and then the rectangle
        /// is rotated with mirroring allowed.
        /// </summary>
        public static Rectangle CurrentUnitRectToRotatedPixelRect(double frameLeft, double frameTop, double frameWidth, double frameHeight)
        {
            CtxUnits units                      = (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) ? CtxUnits.File : CtxUnits.ScanEdit);

            Rectangle pixelRect                 = new Rectangle(Convert.ToInt32(units.ConvertFromCurrent(frameLeft, unitType.Pixels)),
                                                                  Convert.ToInt32(units.ConvertFromCurrent(frameTop, unitType.Pixels)),
                                                                  Convert.ToInt32(units.ConvertFromCurrent(frameWidth, unitType.Pixels)),
                                                                  Convert.ToInt32(units.ConvertFromCurrent(frameHeight, unitType.Pixels)));
            return PixelRectToRotatedPixelRect(pixelRect, true);
        }

        /// <summary>
        /// Takes the absolute fixed rotation and is true unless it lies within a small tolerance of
        /// 0, 180 or 360, or is 360 or more: 90, 45 and -270 give true, while 0, 180 and 360 give
        /// false.
        /// </summary>
        public static bool IsRotatedToOtherAxis()
        {
            double angle = Math.Abs(MainProvider.ParamsAdjustCurrent.FixedRotation.Value);
            return (angle > 0.0001 && angle < 179.999) || (angle > 180.0001 && angle < 359.999);
        }

        /// <summary>
        /// Inverse of PixelRectToRotatedPixelRect for a rectangle in rotated coordinates; unlike
        /// it, no odd-width correction is made before the center is converted back.
        /// </summary>
        public static Rectangle RotatedPixelRectToPixelRect(Rectangle rect, bool useMirroring)
        {
            int X;
            int Y;

            RotatedPixelPointToPixelPoint(MainProvider.ParamsAdjustCurrent.FixedRotation.Value + MainProvider.ParamsAdjustCurrent.Align.Value,
                useMirroring && MainProvider.ParamsAdjustCurrent.Mirror.Value,
                MainProvider.DataSize.Width, MainProvider.DataSize.Height,
                rect.Left + rect.Width / 2, rect.Top + rect.Height / 2, out X, out Y);
            
            int temp;
            if (IsRotatedToOtherAxis())
            {
                temp = rect.Width;
                rect.Width = rect.Height;
                rect.Height = temp;
            }

            return new Rectangle(X - rect.Width / 2, Y - rect.Height / 2, rect.Width, rect.Height);
        }
        #endregion

        /// <summary>
        /// True for the seven listed editions and false for three; an edition missing from both
        /// lists is logged as an error and also yields false.
        /// </summary>
        public static bool AllowCopyEditionFeatures
        {
            get
            {
                switch (ProductInformation.Edition)
                {
                    case ProductInformation.EditionEnum.CopyCenter:
                    case ProductInformation.EditionEnum.NextImageLite:
                    case ProductInformation.EditionEnum.ProductionCopyII:
                    case ProductInformation.EditionEnum.OmniMeasure:
                    case ProductInformation.EditionEnum.Toolkit:
                    case ProductInformation.EditionEnum.NextImageAdvancedFileEdition:
                    case ProductInformation.EditionEnum.NextImageCloudFileEdition:
                        return true;

                    case ProductInformation.EditionEnum.ImagEditor:
                    case ProductInformation.EditionEnum.NextImageImagEditorWithMeasurementFeature:
                    case ProductInformation.EditionEnum.SubmissionGuardian:
                        return false;
                }

                CtxLog.Log.WriteLine(Log.Level.ERROR, string.Format("Invalid product version ({0})", ProductInformation.Edition));
                return false;
            }
        }

        /// <summary>
        /// Only SubmissionGuardian is refused explicitly; unlisted editions are logged and refused,
        /// as in AllowCopyEditionFeatures.
        /// </summary>
        public static bool AllowScanEditionFeatures
        {
            get
            {
                switch (ProductInformation.Edition)
                {
                    case ProductInformation.EditionEnum.CopyCenter:
                    case ProductInformation.EditionEnum.NextImageLite:
                    case ProductInformation.EditionEnum.ImagEditor:
                    case ProductInformation.EditionEnum.ProductionCopyII:
                    case ProductInformation.EditionEnum.NextImageImagEditorWithMeasurementFeature:
                    case ProductInformation.EditionEnum.OmniMeasure:
                    case ProductInformation.EditionEnum.Toolkit:
                    case ProductInformation.EditionEnum.NextImageAdvancedFileEdition:
                    case ProductInformation.EditionEnum.NextImageCloudFileEdition:
                        return true;

                    case ProductInformation.EditionEnum.SubmissionGuardian:
                        return false;
                }
                CtxLog.Log.WriteLine(Log.Level.ERROR, string.Format("Invalid product version ({0})", ProductInformation.Edition));
                return false;
            }
        }

        /// <summary>
        /// Depends on the connected scanner family, not the edition: only the two Cloud Linux
        /// families return true.
        /// </summary>
        public static bool AllowCloudFeatures
        {
            get
            {
                switch (BusinessEngine.Instance.ScanOperations.ScannerInterface.ScannerFamily)
                {
                    case ScannerFamilyType.CloudLinuxNE:
                    case ScannerFamilyType.CloudLinuxNF:
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Accepts the same editions as AllowCopyEditionFeatures, but an unlisted edition returns
        /// false without logging.
        /// </summary>
        public static bool AllowTouchEditionFeatures
        {
            get
            {
                switch (IxnoRel.Features.ProductInformation.Edition)
                {
                    case IxnoRel.Features.ProductInformation.EditionEnum.CopyCenter:
                    case IxnoRel.Features.ProductInformation.EditionEnum.NextImageLite:
                    case IxnoRel.Features.ProductInformation.EditionEnum.ProductionCopyII:
                    case IxnoRel.Features.ProductInformation.EditionEnum.OmniMeasure:
                    case IxnoRel.Features.ProductInformation.EditionEnum.Toolkit:
                    case IxnoRel.Features.ProductInformation.EditionEnum.NextImageAdvancedFileEdition:
                    case IxnoRel.Features.ProductInformation.EditionEnum.NextImageCloudFileEdition:
                        return true;

                    case IxnoRel.Features.ProductInformation.EditionEnum.ImagEditor:
                    case IxnoRel.Features.ProductInformation.EditionEnum.NextImageImagEditorWithMeasurementFeature:
                    case IxnoRel.Features.ProductInformation.EditionEnum.SubmissionGuardian:
                        return false;
                }

                return false;
            }
        }

        public enum SSUActions
        {
            Check = 0,
            Download = 1,
            Install = 2,
            Reset = 3,
            Stop = 4,
            Clear = 5,
        }

        /// <summary>
        /// Returns silently when the updater executable is missing from the system path folder.
        /// Otherwise it passes one switch per action and starts the updater without waiting for it
        /// to finish.
        /// </summary>
        public static void RunScannerSoftwareUpdater(SSUActions action)
        {
            string app = Path.Combine(VelnoTiaModule.WideSystem.Path, @"ScannerSoftwareUpdater.exe");
            if (!File.Exists(app))
            {
                return;
            }

            // An action value outside the switch leaves the argument empty.
            string command = "";

            switch (action)
            {
                case SSUActions.Check:
                    command = "-CHECK";
                    break;

                case SSUActions.Download:
                    command = "-DOWNLOAD";
                    break;

                case SSUActions.Install:
                    command = "-INSTALL";
                    break;

                case SSUActions.Reset:
                    command = "-RESET";
                    break;

                case SSUActions.Stop:
                    command = "-STOP";
                    break;

                case SSUActions.Clear:
                    command = "-CLEAR";
                    break;
            }


            RunProcessAndWait(app, command, false, true);
        }

        /// <summary>
        /// Drains queued keyboard messages and then mouse messages for this thread, at most 99 of
        /// each, stopping each loop as soon as PeekMessage finds none, so input that piled up while
        /// another program ran is dropped rather than handled.
        /// </summary>
        private static void ClearMessages()
        {
            const uint all_keys_dom = WM_KEYFIRST;
            const uint all_keys_range = WM_KEYLAST;

            MSG msg;
            for (int i = 1; i < 100; ++i)
            {
                if (!PeekMessage(out msg, 0, all_keys_dom, all_keys_range, PM_REMOVE))
                    break;
            }

            const uint all_mouse_comm = WM_MOUSEFIRST;
            const uint all_mouse_range = WM_MOUSELAST;

            for (int i = 1; i < 100; ++i)
            {
                if (!PeekMessage(out msg, 0, all_mouse_comm, all_mouse_range, PM_REMOVE))
                    break;
            }
        }

        /// <summary>
        /// Sets PowerManagement.ActivelySuspendTimer for the duration of the launch and clears it
        /// in finally, even on failure; with noWait true it is cleared as soon as Start returns. A
        /// failure to start or wait is logged with the command line and swallowed, so callers get
        /// no error. Afterwards the cursor is hidden again on the embedded edition running on the
        /// embedded OS, and queued input is cleared.
        /// </summary>
        public static void RunProcessAndWait(string Path, string Arguments, bool hide = false, bool noWait = false)
        {
            try
            {
                PowerManagement.ActivelySuspendTimer = true;
                Process process = new Process();
                process.StartInfo.FileName = Path;
                process.StartInfo.Arguments = Arguments;
                process.StartInfo.WindowStyle = (hide ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal);
                process.StartInfo.CreateNoWindow = !hide;
                process.Start();
                if (noWait == false)
                    process.WaitForExit();
            }
            catch (Exception e)
            {
                CtxLog.Log.LogException(e);
                CtxLog.Log.WriteLine(CtxLog.Log.Level.DETAIL, "Command: '" + Path + "','" + Arguments + "'");
                // ignore exception
            }
            finally
            {
                PowerManagement.ActivelySuspendTimer = false;
            }

            if (EmbeddedOptions.IsEmbeddedEdition && EmbeddedOptions.IsEmbeddedOS)
            {
                System.Windows.Forms.Cursor.Hide();
            }

            ClearMessages();
        }
    }
}
