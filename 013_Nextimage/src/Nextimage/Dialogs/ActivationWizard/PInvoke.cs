/*
 * Declares the entry points of a native activation library, imported by ordinal with the Cdecl
 * convention, along with the callback delegate types and the struct it calls back through. The
 * static constructor adds a DLL search directory before any entry point is loaded.
 * FormActivationWizard uses these entry points for setup, activation state, codes, hardware ID,
 * out-of-box time and error info.
 */
using TELSALIA.GUI.Viewer;
using Nextimage.Properties;
using System.Runtime.InteropServices;
using System.Text;
using VelnoTia;

namespace Nextimage.Dialogs.ActivationWizard
{
  class PInvoke
  {
    /// <summary>
    /// These delegates are marshalled as native function pointers. Any instance passed to native
    /// code must stay referenced on the managed side for as long as native code may call it, or the
    /// garbage collector can reclaim it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void SetMessageEventHandler(StringBuilder message);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void EnableButtonsEventHandler(bool button1, bool button2);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void NextStepEventHandler(int next, int current);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void CloseDialogEventHandler();

    /// <summary>
    /// Callback table passed by reference to the work-thread entry points; field order defines its
    /// native layout.
    /// </summary>
    internal struct SAWCallbacks
    {
      public SetMessageEventHandler setMessageEventHandler;
      public EnableButtonsEventHandler enableButtonsEventHandler;
      public NextStepEventHandler nextStepEventHandler;
    }


    /// <summary>
    /// Relative path of the native library; the search directory set in the static constructor
    /// applies when it is loaded.
    /// </summary>
    internal const string activationWizard = "../WIDESystem/ActivationWizard.dll";

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool SetDllDirectory(string lpPathName);

    /// <summary>
    /// Runs before the first use of any member of this class, so the directory is set before any
    /// import is resolved.
    /// </summary>
    static PInvoke()
    {
      SetDllDirectory(((VelnoTiaProduct)VelnoTiaModule.WideSystem).Path);
    }    

    [DllImport(activationWizard, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#1")]
    internal static extern int IsActivated(int hs);

    /// <summary>
    /// Writes the library's version into version; SetupRetval.OK (zero) means success.
    /// </summary>
    [DllImport(activationWizard, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#2")]
    internal static extern int ManagedSetup(int hs, ref int version);

    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#3")]
    internal static extern int GetOutOffBoxTime();

    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#4")]
    internal static extern void GetCodeTypes(StringBuilder tActivationCode,
            StringBuilder tModelKey,
            StringBuilder tUpgradeKey);

    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#5")]
    internal static extern void GetHWID(StringBuilder HardWareID);

    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#6")]
    internal static extern bool ValidateData(StringBuilder Code,
            string CodeType,
            int RequiredLength,
            int BlockSize,
            ref int CursorPos);

    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#7")]
    internal static extern int ManagedWorkThread5(StringBuilder ActivationCode, ref SAWCallbacks callbacks);


    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#8")]
    internal static extern int ManagedWorkThread9(EnableButtonsEventHandler enableButtonsEventHandler);
                                            

    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#9")]
    internal static extern int ManagedWorkThread8(StringBuilder Serial, ref SAWCallbacks callbacks);

    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#10")]
    internal static extern void ManagedGetErrorInfo(StringBuilder ErrorText,
        StringBuilder ErrorFile);


    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#11")]
    internal static extern int ManagedWorkThread3(StringBuilder ActivationCode, ref SAWCallbacks callbacks);

    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#12")]
    internal static extern int ManagedWorkThread2(StringBuilder UserRegistration, NextStepEventHandler nextStepEventHandler);


    [DllImport(activationWizard
, CallingConvention = CallingConvention.Cdecl, EntryPoint = "#13")]
    internal static extern int ManagedWorkThread1(ref SAWCallbacks callbacks);
  }
}
