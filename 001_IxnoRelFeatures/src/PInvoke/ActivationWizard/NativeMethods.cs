/*
 * Declares P/Invoke entry points into ActivationWizard.dll. Several setup calls pass configuration
 * values, and StartWizard returns an unsigned result.
 */
using System;
using System.Runtime.InteropServices;

namespace IxnoRel.Features.PInvoke.ActivationWizard {
    static class NativeMethods {
        #region ativationWizard.dll
        private const string dll = "ActivationWizard.dll";

        /// <summary>
        /// Strings marshal as ANSI. With best-fit mapping off and ThrowOnUnmappableChar on, a
        /// character with no ANSI equivalent raises an exception instead of being silently
        /// replaced.
        /// </summary>
        [DllImport(dll, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern void SetupWizard(int hScanner,
            [MarshalAs(UnmanagedType.Bool)] bool bProduct, [MarshalAs(UnmanagedType.Bool)] bool bUpgrade,
            string Identification);

        [DllImport(dll, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern void SetupOwnerEx(System.IntPtr owner, System.IntPtr parent, String appName);
        [DllImport(dll, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern void SetupCodeFormat(String CodeType, int iAClength, int iACblock);
        [DllImport(dll, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern void SetupKeyFormat(String CodeType, int iLKlength, int iLKblock);

        /// <summary>
        /// Uses default marshaling. The ref bool is passed as a 4-byte BOOL by reference, so native
        /// code can write a value back into it.
        /// </summary>
        [DllImport(dll)]
        internal static extern void SetupScannerWizard(    // configure scanner wizard
            [MarshalAs(UnmanagedType.Bool)] bool bWizard, // show wizard if necessary
            [MarshalAs(UnmanagedType.Bool)] ref bool pbEthernetEnabled);  // query only if ethernet is enabled

        [DllImport(dll)]
        internal static extern uint StartWizard();
        #endregion
    }
}
