/*
 * Declares the native entry points of an activation wizard library, each bound by ordinal with the
 * cdecl convention, plus the callback delegate types and the struct that carries them to native
 * code. The static constructor points the Win32 DLL search at the WideSystem product path before
 * any entry point is first called, so the relative library path can be resolved. Callers pass
 * StringBuilder buffers to receive native text, and either single delegates or a SAWCallbacks
 * struct for notifications.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace NEXTImage.Dialogs.ActivationWizard
{
    internal class PInvoke
    {
        /// <summary>
        /// Each delegate is marshaled to a native cdecl function pointer. Managed code must keep a
        /// reference to any delegate handed to native code for as long as the native side may call
        /// it, or the garbage collector can collect it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void CloseDialogEventHandler();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SetMessageEventHandler(StringBuilder message);

        /// <summary>
        /// By default each bool here is marshaled as a four-byte Win32 BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void EnableButtonsEventHandler(bool button1, bool button2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void NextStepEventHandler(int next, int current);

        /// <summary>
        /// Sequential layout keeps the declared field order, so these fields must stay in the order
        /// the native struct expects. CloseDialogEventHandler has no slot in this struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct SAWCallbacks
        {
            public SetMessageEventHandler setMessageEventHandler;
            public EnableButtonsEventHandler enableButtonsEventHandler;
            public NextStepEventHandler nextStepEventHandler;
        }

        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "SetDllDirectory", CallingConvention = CallingConvention.Winapi, SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        /// <summary>
        /// The runtime runs this before the first call to any extern method of the class, and that
        /// first call is when the library is loaded.
        /// </summary>
        static PInvoke()
        {
            SetDllDirectory(((VelnoTia.VelnoTiaProduct)VelnoTia.VelnoTiaModule.WideSystem).Path);
        }

        internal const string activationWizard = "../WIDESystem/ActivationWizard.dll";

        [DllImport(activationWizard, EntryPoint = "#1", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IsActivated(int hs);

        [DllImport(activationWizard, EntryPoint = "#2", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ManagedSetup(int hs, ref int version);

        [DllImport(activationWizard, EntryPoint = "#3", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetOutOffBoxTime();

        /// <summary>
        /// Native code writes into StringBuilder arguments through a buffer sized by each builder's
        /// Capacity, so callers must reserve enough room before the call.
        /// </summary>
        [DllImport(activationWizard, EntryPoint = "#4", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void GetCodeTypes(StringBuilder tActivationCode, StringBuilder tModelKey, StringBuilder tUpgradeKey);

        [DllImport(activationWizard, EntryPoint = "#5", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void GetHWID(StringBuilder HardWareID);

        /// <summary>
        /// CursorPos is passed by reference, so native code can both read and update it. The bool
        /// result is marshaled as a four-byte BOOL.
        /// </summary>
        [DllImport(activationWizard, EntryPoint = "#6", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool ValidateData(StringBuilder Code, string CodeType, int RequiredLength, int BlockSize, ref int CursorPos);

        /// <summary>
        /// The struct is passed by reference, as a pointer to its marshaled copy.
        /// </summary>
        [DllImport(activationWizard, EntryPoint = "#7", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ManagedWorkThread5(StringBuilder ActivationCode, ref SAWCallbacks callbacks);

        [DllImport(activationWizard, EntryPoint = "#8", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ManagedWorkThread9(EnableButtonsEventHandler enableButtonsEventHandler);

        [DllImport(activationWizard, EntryPoint = "#9", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ManagedWorkThread8(StringBuilder Serial, ref SAWCallbacks callbacks);

        [DllImport(activationWizard, EntryPoint = "#10", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ManagedGetErrorInfo(StringBuilder ErrorText, StringBuilder ErrorFile);

        [DllImport(activationWizard, EntryPoint = "#11", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ManagedWorkThread3(StringBuilder ActivationCode, ref SAWCallbacks callbacks);

        [DllImport(activationWizard, EntryPoint = "#12", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ManagedWorkThread2(StringBuilder UserRegistration, NextStepEventHandler nextStepEventHandler);

        [DllImport(activationWizard, EntryPoint = "#13", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ManagedWorkThread1(ref SAWCallbacks callbacks);
    }
}
