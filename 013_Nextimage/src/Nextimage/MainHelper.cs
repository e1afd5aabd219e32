using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IxnoRel.Features;
using Galretia.EmbeddedSetup;
using Nextimage.Features;
using IxnoRel.Settings;
using CtxLog;
using VelnoTia;

namespace Nextimage
{
  public static class MainHelper
  {
    #region Class constants

    //Peek Message removing type
    private const uint PM_REMOVE = 0x0001;
    //Constants for messaging
    private const uint WM_KEYFIRST = 0x0100;
    /// <summary>
    /// Range bounds used with PeekMessage to drop keyboard and mouse input. 0x0100..0x0109 covers
    /// the key messages, and 0x0200..0x020E covers the mouse messages.
    /// </summary>
    private const uint WM_KEYLAST = 0x0109;
    private const uint WM_MOUSEFIRST = 0x0200;
    private const uint WM_MOUSELAST = 0x020E;

    #endregion Class constants

    #region Class structures
    //Structure to store message in message
    [StructLayout(LayoutKind.Sequential)]
    private struct MSG
    {
      #region Structure attributes

      /// <summary>
      /// The fields follow the Win32 MSG layout in order. The struct is only received from
      /// PeekMessage, so the fields are never read.
      /// </summary>
      private IntPtr hwnd;
      private UInt32 message;       // unsigned int
      private IntPtr wParam;
      private IntPtr lParam;
      private Int32 time;
      private Int32 ptX;            // point x;
      private Int32 ptY;            // point y
      #endregion Structure attributes
    }
    #endregion Class structures

    public enum ExitCodeType
    {
      Reset,                // Restart SMA
      PowerOff,             // Power off robot
      RebootNormal,         // Reboot PC in normal mode
      RebootService,        // Reboot PC in service mode
      Standby,              // Go into standby
      ShareMode,          // Restart, but keep in share mode
      DoNothing,          // Exit the application
      RestartProgram,       // Restart SMA
      ChangeLanguage,     // Force language 
    }

    #region Methods
    [DllImport("user32.dll")]
    static extern bool PeekMessage(out MSG Msg, uint hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);

    /// <summary>
    /// Allow print and copy features
    /// </summary>
    public static bool AllowCopyEditionFeatures
    {
      get
      {
        // Lists the editions allowed to use copy and print features. An edition not listed here is
        // logged as an error and treated as not allowed.
        switch (ProductInformation.Edition)
        {
          case ProductInformation.EditionEnum.iCopyScan:        // no break
          case ProductInformation.EditionEnum.iPrintCopy:       // no break
          case ProductInformation.EditionEnum.iPrintCopyScan:   // no break
          case ProductInformation.EditionEnum.iPrintOnly:       // no break
          case ProductInformation.EditionEnum.iPrintCopyAS:     // no break
            return true;

          case ProductInformation.EditionEnum.iPrintScan: // no break
          case ProductInformation.EditionEnum.iScanOnly:  // no break
            return false;

          default:
            Log.WriteLine(Log.Level.Error, string.Format("Invalid product version ({0})", ProductInformation.Edition));
            return false;
        }
      }
    }

    /// <summary>
    /// Allow scan features
    /// </summary>
    public static bool AllowScanEditionFeatures
    {
      get
      {
        switch (ProductInformation.Edition)
        {
          case ProductInformation.EditionEnum.iCopyScan:        // no break
          case ProductInformation.EditionEnum.iPrintCopyScan:   // no break
          case ProductInformation.EditionEnum.iPrintScan:       // no break
          case ProductInformation.EditionEnum.iScanOnly:        // no break
          // iPrintOnly and iPrintCopyAS are in this list as well as in the copy list, so they get
          // both kinds of features.
          case ProductInformation.EditionEnum.iPrintOnly:       // no break
          case ProductInformation.EditionEnum.iPrintCopyAS:
            return true;

          case ProductInformation.EditionEnum.iPrintCopy:
            return false;

          default:
            Log.WriteLine(Log.Level.Error, string.Format("Invalid product version ({0})", ProductInformation.Edition));
            return false;
        }
      }
    }

    /// <summary>
    /// Allow touch features
    /// </summary>
    public static bool AllowTouchEditionFeatures
    {
      get
      {
        switch (ProductInformation.Edition)
        {
          case ProductInformation.EditionEnum.iCopyScan:        // no break
          case ProductInformation.EditionEnum.iPrintCopy:       // no break
          case ProductInformation.EditionEnum.iPrintCopyScan:   // no break
          case ProductInformation.EditionEnum.iPrintOnly:       // no break
          case ProductInformation.EditionEnum.iPrintCopyAS:     // no break
            return true;

          case ProductInformation.EditionEnum.iPrintScan:       // no break
          case ProductInformation.EditionEnum.iScanOnly:        // no break
            return false;

          // Unlike the other two switches, an unlisted edition returns false here without writing
          // to the log.
          default:
            return false;
        }
      }
    }

    /// <summary>
    /// Run Scan Software Updater, which checks and deploy software updates if any is available
    /// </summary>
    public static void RunScannerSoftwareUpdater(SSUActions action)
    {
      // Check for update software utility
      string path = Path.Combine(VelnoTiaModule.WideSystem.Path, "ScannerSoftwareUpdater.exe");
      string arguments = "";
      // A missing updater is a silent no-op, with no log entry.
      if (!File.Exists(path))
      {
        return;
      }
      switch (action)
      {
        case SSUActions.Check:
          arguments = "-CHECK";
          break;
        case SSUActions.Download:
          arguments = "-DOWNLOAD";
          break;
        case SSUActions.Install:
          arguments = "-INSTALL";
          break;
        case SSUActions.Reset:
          arguments = "-RESET";
          break;
        case SSUActions.Stop:
          arguments = "-STOP";
          break;
        case SSUActions.Clear:
          arguments = "-CLEAR";
          break;
      }
      // Passing noWait set to true means the updater runs on its own and this call returns
      // immediately. With hide false the window is shown normally.
      RunProcessAndWait(path, arguments, false, true);
    }

    /// <summary>
    /// Interface to remove all mouse and keybord messages
    /// Used after suspend call, which changes the time base
    /// </summary>
    private static void ClearMessages()
    {
      MSG msgStructure;
      // Each loop removes at most 99 queued messages, so a flooded queue cannot stall the caller
      // here.
      for (int i = 1; (i < 100) && PeekMessage(out msgStructure, 0, WM_KEYFIRST, WM_KEYLAST, PM_REMOVE); i++)
      {
        // read next message
      }
      for (int i = 1; (i < 100) && PeekMessage(out msgStructure, 0, WM_MOUSEFIRST, WM_MOUSELAST, PM_REMOVE); i++)
      {
        // read next message
      }
    }

    public static void RunProcessAndWait(string Path, string Arguments, bool hide = false, bool noWait = false)
    {
      try
      {
        // The flag is set for the whole launch and wait. The finally block clears it even when
        // Start throws.
        PowerManagement.ActivelySuspendTimer = true;
        var p = new Process();
        p.StartInfo.FileName = Path;
        p.StartInfo.Arguments = Arguments;
        p.StartInfo.WindowStyle = hide ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal;
        // CreateNoWindow is the inverse of hide. When hide is true, a window is still created and
        // WindowStyle Hidden applies to it.
        p.StartInfo.CreateNoWindow = !hide;
                p.Start();
                if (!noWait)
                {
                    p.WaitForExit();
                }
            }
            catch (Exception exc)
            {
                ///  Log the exception and continue. This can occur if the file is not found or is permission denied.
                CtxLog.Log.LogException(exc);
                // Start failures are logged with the command line and not rethrown, so callers
                // cannot tell a failed launch from a successful one.
                CtxLog.Log.WriteLine(Log.Level.Warning, "Command: '" + Path + "','" + Arguments + "'");
            }
            finally
            {
                PowerManagement.ActivelySuspendTimer = false;
            }

            // no cursor in embedded edition
            if (EmbeddedOptions.IsEmbeddedEdition && EmbeddedOptions.IsEmbeddedOS)
            {
                // The cursor is hidden again after the child process, since the embedded edition
                // runs without one.
                Cursor.Hide();
            }

            // Clear all messages
            ClearMessages();
        }

    public enum SSUActions
    {
      Check,
      Download,
      Install,
      Reset,
      Stop,
      Clear
    }
    #endregion Methods
  }
}
