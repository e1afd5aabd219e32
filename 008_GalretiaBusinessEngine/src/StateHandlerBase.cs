using System;
using System.Globalization;
using System.IO;
using Galretia.BusinessEngine.Properties;
using GalretiaLog;
using Microsoft.Win32;

namespace Galretia.BusinessEngine
{
  /// <summary>
  /// Base for state handlers: entry and exit hooks, plus the shared logic that picks and checks the
  /// final output file.
  /// </summary>
  internal abstract class StateHandlerBase
  {
    protected CommonOperationsVariables CommonOperationsVars;
    protected GalretiaBusinessLogicEvents Events;

    internal StateHandlerBase(CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
    {
      CommonOperationsVars = commonOperationsVars;
      Events = events;
    }

    internal abstract void OnEntering(object sender, EventArgs e);

    internal abstract void OnExiting(object sender, EventArgs e);

    internal abstract void Close();

    /// <summary>
    /// Checks if we can export to the filename set.
    /// </summary>
    /// <param name="operations">The operations we execute.</param>
    /// <param name="bIsBatch">True if we do a batch submit, false if not.</param>
    /// <returns>The filename if it is ok, null if not.</returns>
    protected string SetupFinalFilename(GalretiaOperationsBase operations, bool bIsBatch)
    {
      // Each failed check below raises its own notification and returns null, so callers only test
      // for null.
      string filename;

      // Determine final filename.
      if (SetupFinalFilename_DetermineName(out filename, operations, bIsBatch) == false)
      {
        return null;
      }

      // Check if it exists
      if (GalretiaFileUtility.IsLegalFileName(filename) == false)
      {
        Events.FireNotifyPathIsNotWritable(filename);
        return null;
      }

      // Check if not DVD/CD drive...
      if (GalretiaFileUtility.IsCdDvdDrive(filename))
      {
        Events.FireNotifyPathIsNotWritable(filename);
        return null;
      }

      // Check if root of drive is accessible...
      string root = Path.GetPathRoot(filename);
      if (GalretiaFileUtility.DirectoryExists(root) == false)
      {
        Events.FireNotifyPathIsNotWritable(filename);
        return null;
      }

      // Check if folder exists...
      string path = Path.GetDirectoryName(filename);
      // A missing folder is created only after the user agrees; refusing cancels the whole export.
      if (GalretiaFileUtility.DirectoryExists(path) == false)
      {
        if (Events.FireAskUserIfFolderShouldBeCreatedOrCancel(path))
        {
          try
          {
            Directory.CreateDirectory(path);
          }
          catch (Exception e)
          {
            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, e.Message);
            // The create failure is wrapped as a logic-facility error code so the UI receives a
            // numeric result along with the message.
            uint rc = QuaveBex.GalretiaError.MakeCTXRESULT(
              (ushort)QuaveBex.GalretiaError.GalretiaErrorFacility.Logic,
              (uint)QuaveBex.GalretiaError.ErrorCodesIxnoRel.UnableToCreateFolder,
              QuaveBex.GalretiaError.GalretiaErrorCategory.Error);
            Events.FireNotifyErrorMessage(Galretia.BusinessEngine.Properties.Resource.GalretiaBusinessLogic_UnableToCreateFolder, (int)rc);
            return null;
          }
        }
        else
        {
          return null; // User canceled.
        }
      }

      // Check if we have access to this directory...
      if (GalretiaFileUtility.DirectoryHasReadWriteAccess(path) == false)
      {
        Events.FireNotifyPathIsNotWritable(filename);
        return null;
      }

      // Check read only...
      if (File.Exists(filename))
      {
        FileAttributes fa = File.GetAttributes(filename);
        if ((fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
          // Read only, ask for potential reset attribute...
          if (Events.FireAskUserForOverwritingReadOnlyFile(filename) == false)
          {
            return null; // User canceled or doesn't want to remove attribute.
          }
        }

        // Double check if we can now overwrite (or it wasn't read only in the first place)...
        fa = File.GetAttributes(filename);
        if ((fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
          Events.FireNotifyPathIsNotWritable(filename);
          return null;
        }
      }

      return filename;
    } // SetupFinalFilename

    /// <summary>
    /// Determine filename to use for final image.
    /// </summary>
    /// <param name="filename">The filename to use for final image file.</param>
    /// <param name="operations">The operations we execute.</param>
    /// <param name="bIsBatch">True if we do a batch submit, false if not.</param>
    /// <returns>True if ok, false if user canceled.</returns>
    protected bool SetupFinalFilename_DetermineName(out string filename, GalretiaOperationsBase operations, bool bIsBatch)
    {
      // If not setup, ask for filename...
      string currentPath = "";
      if ((operations.TheDestinationParams.Destination.Value == DESTINATIONS.SAVEFILE)
          && (operations.TheDestinationParams.FileDestination.Value == FILEDESTINATIONS.EMAIL))
      {
        currentPath = Path.GetTempPath();
      }
      else
      {
        currentPath = operations.TheDestinationParams.FilePath.Value;
      }

      // The folder dialog is shown only when no path is set; cancelling it returns an empty name
      // and false.
      if (string.IsNullOrEmpty(currentPath))
      {
        // If already have a filename, don't ask it again
        if (Events.FireAskUserToSelectFolderOrCancel(operations.TheDestinationParams.FilePath.Value, bIsBatch) == false)
        {
          filename = "";
          return false;
        }

        currentPath = operations.TheDestinationParams.FilePath.Value;
      }

      // Determine potential filename...
      filename = ComposeFullFileName(
        currentPath,
        operations.TheDestinationParams.FileName.Value,
        operations.TheDestinationParams.FileFormat.Value,
        operations.TheOutputFileSpecs.Formats,
        operations.TheOutputFileSpecs.Extensions);

      // No clash, so the composed name is used as is.
      if (File.Exists(filename) == false)
      {
        return true; // OK, just setup continue...
      }

      // Check what to do if file exists...
      if ((operations.TheDestinationParams.Destination.Value == DESTINATIONS.SAVEFILE)
          && (operations.TheDestinationParams.FileDestination.Value == FILEDESTINATIONS.EMAIL))
      {
        return true;
      }

      switch (operations.TheDestinationParams.IfFileExists.Value)
      {
        case IFFILEEXISTS.ASK:
          return SetupFinalFilename_Ask(ref filename, operations, bIsBatch);

        case IFFILEEXISTS.OVERWRITE:
          return true;

        case IFFILEEXISTS.RENAME:
          SetupFinalFilename_AutoRename(ref filename, operations);
          return true;

        // An unknown if-exists value is logged and handled as RENAME, so no existing file is
        // overwritten.
        default:
          Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid if file exists value ({0}). Using auto-rename.", operations.TheDestinationParams.IfFileExists.Value));
          SetupFinalFilename_AutoRename(ref filename, operations);
          return true;
      }
    } // SetupFinalFilename_DetermineName()

    /// <summary>
    /// Setup final filename by asking if do not exist yet...
    /// </summary>
    /// <param name="filename">Filename to save image to.</param>
    /// <param name="operations">The operations we execute.</param>
    /// <param name="bIsBatch">True if we do a batch submit, false if not.</param>
    /// <returns>True if ok, false if user cancelled.</returns>
    protected bool SetupFinalFilename_Ask(ref string filename, GalretiaOperationsBase operations, bool bIsBatch)
    {
      // This question should not be in the history
      bool oldHistory = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
      HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;

      // Ask every time...
      if (Events.FireAskUserVerifyOrSetNewFilenameOrCancel(filename, bIsBatch) == false)
      {
        // Users canceled or invalid filename...
        HistoryActionManager.TheHistoryActionManager.HistoryEnabled = oldHistory;
        return false;
      }

      // Update final filename
      switch (operations.TheDestinationParams.IfFileExists.Value)
      {
        case IFFILEEXISTS.ASK:
          // Composed again from the parameters because the dialog may have changed the path, name
          // or format.
          filename = ComposeFullFileName(operations.TheDestinationParams.FilePath.Value,
                                         operations.TheDestinationParams.FileName.Value,
                                         operations.TheDestinationParams.FileFormat.Value,
                                         operations.TheOutputFileSpecs.Formats,
                                         operations.TheOutputFileSpecs.Extensions);
          if (File.Exists(filename))
          {
            if (Events.FireAskUserForOverwritingExistingFile(filename) == false)
            {
              // User does not want to overwrite the existing file, retry.
              operations.TheDestinationParams.IfFileExists.Value = IFFILEEXISTS.ASK;
              HistoryActionManager.TheHistoryActionManager.HistoryEnabled = oldHistory;
              return false;
            }
          }

          break;

        case IFFILEEXISTS.RENAME:
          SetupFinalFilename_AutoRename(ref filename, operations);
          break;

        case IFFILEEXISTS.OVERWRITE:
          break; // Anyway, do not care...

        default:
          Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid if file exists value ({0}). Using auto-rename.", operations.TheDestinationParams.IfFileExists.Value));
          SetupFinalFilename_AutoRename(ref filename, operations);
          break;
      }

      // Whatever the user picked applies to this save only; the setting returns to ASK.
      operations.TheDestinationParams.IfFileExists.Value = IFFILEEXISTS.ASK;
      HistoryActionManager.TheHistoryActionManager.HistoryEnabled = oldHistory;

      return true; // That are the params that should be used
    } // SetupFinalFilename_Ask

    /// <summary>
    /// Setup final filename by autonumbering...
    /// </summary>
    /// <param name="filename">Filename to save image to.</param>
    /// <param name="operations">The operations we execute.</param>
    protected void SetupFinalFilename_AutoRename(ref string filename, GalretiaOperationsBase operations)
    {
      // The counter is pre-incremented, so the first candidate gets suffix 002; "scan.tif" becomes
      // "scan002.tif", then "scan003.tif".
      int i = 1;
      string newFilename = filename;
      // Repeats until a name that does not exist is found; the original name is kept if it is
      // free.
      while (File.Exists(newFilename))
      {
        // Create new filename and start again...
        string tempFilename = ComposeFullFileName(operations.TheDestinationParams.FilePath.Value,
                                       operations.TheDestinationParams.FileName.Value,
                                       operations.TheDestinationParams.FileFormat.Value,
                                       operations.TheOutputFileSpecs.Formats,
                                       operations.TheOutputFileSpecs.Extensions);

        // Determine new filename...
        string name = Path.GetFileNameWithoutExtension(tempFilename);
        string ext = Path.GetExtension(tempFilename);
        // The name is composed again with the suffix so pattern formatting and the extension rule
        // apply to it too.
        newFilename = ComposeFullFileName(operations.TheDestinationParams.FilePath.Value,
                                          name + FormatCounter(++i) + ext,
                                          operations.TheDestinationParams.FileFormat.Value,
                                          operations.TheOutputFileSpecs.Formats,
                                          operations.TheOutputFileSpecs.Extensions);
      }

      filename = newFilename;
    } // SetupFinalFilename_AutoRename

    /// <summary>
    /// Pads the given counter with leading zeros; the caller increases it.
    /// </summary>
    /// <param name="currentCount">The counter to pad.</param>
    /// <returns>The counter led by (3 - string length) number of zero's.</returns>
    protected static string FormatCounter(int currentCount)
    {
      // Should contain (3 - currentCount.ToString().Length) number of zero's
      int length = 3;
      // Left-pads to at least three digits: 7 gives "007", 42 gives "042", and 1234 stays "1234".
      string newCount = currentCount.ToString();
      while (newCount.Length < length)
      {
        newCount = "0" + newCount;
      }

      return newCount;
    }

    /// <summary>
    /// Compose filename from directory name, filename w/o extension (maybe with tildes) and the
    /// image format string. The extension will be the extension that belongs to the image format
    /// (specified with extension in taskengine).
    /// </summary>
    /// <param name="sPath">The directory of the file.</param>
    /// <param name="sFileName">Filename w/o extension (maybe with tildes).</param>
    /// <param name="sFormat">The image format.</param>
    /// <param name="Formats">The list of supported output formats.</param>
    /// <param name="Extensions">The image extensions to use for the supported output formats.</param>
    /// <returns>The composed full filename.</returns>
    private static string ComposeFullFileName(string sPath, string sFileName, string sFormat,
                               System.Collections.ObjectModel.ReadOnlyCollection<string> Formats,
                               System.Collections.ObjectModel.ReadOnlyCollection<string> Extensions)
    {
      using (LogRegion logger = new LogRegion())
      {
        // Add extension
        string sXtension = string.Empty;
        // Trailing separators are trimmed so "C:\out\" plus "scan" gives "C:\out\scan" and not a
        // doubled backslash.
        string filename = sPath.TrimEnd("/\\".ToCharArray()) + "\\" + sFileName;
        // An unknown format adds no extension; the name is used as given.
        int index = Formats.IndexOf(sFormat);
        if (index >= 0)
        {
          sXtension = Extensions[index];
          // Replace or add extension?
          if (filename.EndsWith("." + sXtension, StringComparison.OrdinalIgnoreCase) == false)
          {
            if (sFormat.Equals("TIFF", StringComparison.OrdinalIgnoreCase) == false ||
                filename.EndsWith(".tiff", StringComparison.OrdinalIgnoreCase) == false)
            {
              if (sFormat.Equals("JPEG", StringComparison.OrdinalIgnoreCase) == false ||
                  filename.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase) == false)
              {
                filename = filename + "." + sXtension;
              }
            }
          }
        }

        sPath = sPath.TrimEnd("/\\".ToCharArray());
        string formattedName;
        // Pattern formatting runs on the full path after the extension is added; on error it is
        // logged and formattedName is still returned.
        FilePatternFormat.eFormatStringError error = FilePatternFormat.FormatString(filename, out formattedName);
        if (error != FilePatternFormat.eFormatStringError.NoError)
        {
          GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Error during formatting string ({0})", error));
        }

        return formattedName;
      }
    } // ComposeFullFileName

    /// <summary>
    /// Checks the printer spooler folder for enough disk space.
    /// </summary>
    /// <returns>False if no enough disk space and the user presses cancel, true if enough disk space or the
    /// spool folder can not be determined.</returns>
    protected bool CheckPrinterSpooler()
    {
      // Get spool folder... 
      RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Print\Printers", false);
      if (key != null)
      {
        string spoolFolder = (string)key.GetValue("DefaultSpoolDirectory", "");
        if (string.IsNullOrEmpty(spoolFolder) == false)
        {
          // The user is asked only when free space is below the expected job size; answering to
          // continue lets the job go on.
          if ((GalretiaFileUtility.FreeSpace(spoolFolder) < CommonOperationsVars.ExpectedTotalBytes) && 
            (this.Events.FireAskUserToContinueOrCancelDueToLowDiskSpace() == false))
          {
            // Do not continue...
            CommonOperationsVars._TaskNotStarted = true;
            return false;
          }
        }
      }

      // By starting we might make sure there is sufficient space...
      return true;
    } // CheckPrinterSpooler

    /// <summary>
    /// Cancels the final operation by canceling the state machine.
    /// </summary>
    protected void CancelFinalOperation()
    {
      // The state machine is cancelled first, then the task is marked not started.
      this.CommonOperationsVars.TheStateMachine.Cancel();
      this.CommonOperationsVars._TaskNotStarted = true;  // NotifyFileOpProgress will stop the app then.
    } // CancelFinalOperation

    /// <summary>
    /// Logs and reports the mapped message with its logic-facility code, then cancels the final
    /// operation.
    /// </summary>
    protected void NotifyErrorMessageAndCancelFinalOperation(QuaveBex.GalretiaError.ErrorCodesIxnoRel rc)
    {
      string message = IxnoRelErrors.ErrorCode2Message(rc);
      GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, message);
      uint hr = QuaveBex.GalretiaError.MakeCTXRESULT(
        (ushort)QuaveBex.GalretiaError.GalretiaErrorFacility.Logic, (uint)rc, QuaveBex.GalretiaError.GalretiaErrorCategory.Error);
      Events.FireNotifyErrorMessage(message, (int)hr);
      CancelFinalOperation();
    }
  } // class StateHandlerBase
} // namespace Galretia.BusinessEngine
