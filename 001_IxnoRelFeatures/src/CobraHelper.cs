/*
 * Sets up a native activation wizard for one scanner and runs it without blocking the calling
 * thread. ActivateNextimage makes a fixed series of setup calls (wizard target and mode, owner
 * window, code and key formats, scanner-wizard flag) and then has RunWizard start the wizard, so
 * all setup happens before the start.
 */
namespace IxnoRel.Features
{
    using System;
    using System.Threading.Tasks;
    using IxnoRel.Features.PInvoke.ActivationWizard;
    using IxnoRel.TaskEngine.Interfaces;

    public static class CobraHelper
    {
        public static async Task ActivateNextimage(IntPtr parentHandle, IScannerPropertyInterface scanner, bool upgrade)
        {
            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.DEBUG, $@"Enter, SerialNumber: {scanner.ScannerSerial}");

            const string prodName = @"Nextimage 7";
            const bool addProduct = true;
            var       enableScanWiz = false;
            const string initCode = @"23";
            const string initKey = @"22";
            const string upgradeCode = @"25";

            NativeMethods.SetupWizard(scanner.Name2Handle(scanner.ScannerName), addProduct, upgrade, prodName);
            NativeMethods.SetupOwnerEx(parentHandle, IntPtr.Zero, prodName);
            NativeMethods.SetupCodeFormat(initCode, 36, 6);
            // The upgrade flag picks the key format string: upgradeCode when true, initKey
            // otherwise.
            NativeMethods.SetupKeyFormat(upgrade ? upgradeCode : initKey, 20, 4);
            // enableScanWiz is passed by ref, so the native call may write to it. Its value is not
            // read afterwards here.
            NativeMethods.SetupScannerWizard(false, ref enableScanWiz);
            // ConfigureAwait(true) resumes on the captured context, which is the caller's UI
            // context if it had one. The wizard's DialogResult is awaited but thrown away.
            await RunWizard().ConfigureAwait(true);
        }

        private static Task<System.Windows.Forms.DialogResult> RunWizard()
        {
            // StartWizard blocks until the wizard closes, so it runs on a thread-pool thread. Its
            // return code maps 0 to OK, 2 to Cancel and any other value to Abort.
            return Task.Run(() =>
                            {
                                var dlgRes = NativeMethods.StartWizard();
                                switch (dlgRes)
                                {
                                    case 0:
                                        return System.Windows.Forms.DialogResult.OK;

                                    case 2:
                                        return System.Windows.Forms.DialogResult.Cancel;

                                    default:
                                        return System.Windows.Forms.DialogResult.Abort;
                                }
                            });
        }
    }
}
