/*
 * Keeps the history of recent scans as files in a work folder plus an XML list of entries, with
 * static state shared by every instance. Initialize must run first: it records the limits, loads
 * and validates the stored list through SetNewWorkFolder, and then calls Update. CreateEntry
 * inserts new entries at index 0, so the list runs from newest to oldest and every pruning step
 * removes from the end. Update measures entries, removes the oldest ones for free disk space and
 * for the entry limit, deletes files in the folder that no entry claims, and writes the list back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using IxnoRel.Features;
using IxnoRel.Primitives;
using Directory = System.IO.Directory;
using Path = System.IO.Path;
using File = System.IO.File;

namespace IxnoRel.StateMachine.ScanHistoryManagement
{
  public class ScanHistoryManager
  {
    #region Public Properties

    /// <summary>
    /// Holds the folder with the "history" suffix already added; Update does nothing while it is
    /// empty.
    /// </summary>
    private static string workFolder = string.Empty;
    private static double minimumFreeSpaceOnDriveGb;

    private static int maximumEntries;
    /// <summary>
    /// Setting this calls Update, so once the manager is initialized, lowering the limit prunes old
    /// entries at once.
    /// </summary>
    public static int MaximumEntries
    {
      get
      {
        return maximumEntries;
      }

      set
      {
        maximumEntries = value;
        Update();
      }
    }

    /// <summary>
    /// Entries removed by CancelLatest whose files still await deletion by CleanupCancelledScans.
    /// The list is created by Initialize.
    /// </summary>
    private static List<ScanEntry> cancelledScans;

    private static ScanHistory scanHistory;
    public static ScanHistory ScanHistory
    {
      get
      {
        return scanHistory;
      }
    }

    public ScanEntry CurrentScanEntry { get; set; }

    public ScanEntry SelectedScanEntry { get; set; }

    private static bool Allowed
    {
      get
      {
        return ProductInformation.AllowHistory() && Initialized;
      }
    }

    public static bool Enabled
    {
      get
      {
        return Allowed && MaximumEntries > 0;
      }
    }

    public static bool Initialized { get; private set; }

    public bool Active { get; set; }

    public bool Saving { get; set; }

    #endregion Public Properties

    #region Private Constants

    private const string SettingsFile = "ScanHistory.xml";

    #endregion Private Constants

    #region public methods

    /// <summary>
    /// Only builds paths; no file is written here. All four names share a prefix made of the local
    /// date, " @" and the UTC seconds since 1970 padded to ten digits (123 would read 0000000123).
    /// Entries whose files are never written are dropped as invalid the next time the folder is
    /// loaded.
    /// </summary>
    public void CreateEntry(string scanFile, string destination, ScanEntry.ScanModeEnum scanmode, bool isMultipage)
    {
      DateTime now = DateTime.Now;
      var unixTimeStamp = checked((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
      string dateTimeAndTimestamp = now.ToString("yyyy-MM-dd @") + unixTimeStamp.ToString("0000000000");

      CurrentScanEntry = new ScanEntry()
      {
        // scanFile is temporary and null for twain scanning
        TargetFile = scanFile ?? "-",
        Destination = destination,
        ScanMode = scanmode,
        CacheFile = Path.Combine(workFolder,
                               string.Format("{0}.cache", dateTimeAndTimestamp)),

        GeneralSettingsFile = Path.Combine(workFolder,
                                         string.Format("{0}.general settings.xml", dateTimeAndTimestamp)),

        ScannerSpecificSettingsFile = Path.Combine(workFolder,
                                                   string.Format("{0}.scanner settings.xml", dateTimeAndTimestamp)),

        IndexedColorFile = Path.Combine(workFolder,
                                      string.Format("{0}.indexed color.xml", dateTimeAndTimestamp)),

        TimeStamp = DateTime.Now,
        IsMultipage = isMultipage,
      };

      ScanHistory.Items.Insert(0, CurrentScanEntry);
    }

    /// <summary>
    /// A negative entry limit is stored as 0, which leaves Enabled false.
    /// </summary>
    public static void Initialize(string workFolderIn, double minimumFreeSpaceOnDriveGbIn, int maximumEntriesIn)
    {
      minimumFreeSpaceOnDriveGb = minimumFreeSpaceOnDriveGbIn;
      maximumEntries = Math.Max(0, maximumEntriesIn);
      SetNewWorkFolder(Path.Combine(workFolderIn, "history"));
      cancelledScans = new List<ScanEntry>();

      Initialized = true;

      Update();
    }

    /// <summary>
    /// Creates the folder if needed. Any failure to read the stored list, such as a missing or
    /// malformed file, yields an empty history instead of an exception.
    /// </summary>
    public static void SetNewWorkFolder(string workFolderIn)
    {
      workFolder = workFolderIn;

      DirectoryInfo directoryInfo = new DirectoryInfo(workFolderIn);
      if (!directoryInfo.Exists)
        directoryInfo.Create();

      try
      {
        scanHistory = GenericXmlSerializer.DeserializeFile<ScanHistory>(Path.Combine(workFolderIn, SettingsFile));

        // remove entries where one or more file is missing
        scanHistory.Items.RemoveAll(
          scanEntry => !scanEntry.Valid()
        );
      }
      catch (Exception)
      {
        scanHistory = new ScanHistory();
      }
    }

    /// <summary>
    /// Pruning runs only when the XML file already exists; on the first call the list is just
    /// written. Orphan cleanup comes last, so files of entries dropped by the two reduce steps are
    /// deleted again as unclaimed files if their first deletion failed.
    /// </summary>
    public static void Update()
    {
      if (!Allowed)
        return;

      if (String.IsNullOrEmpty(workFolder))
        return;

      string ScanhistoryFileName = Path.Combine(workFolder, SettingsFile);

      if (File.Exists(ScanhistoryFileName))
      {
        CalculateSize();
        ReduceUntilMinimumFreeSpaceOnDrive();
        ReduceTotalEntries();
        ClearOrphanFiles();
      }

      try
      {
        GenericXmlSerializer.SerializeToFile<ScanHistory>(ScanHistory, ScanhistoryFileName);
      }
      catch (Exception ex)
      {
        // exception is ok, better to just ignore the latest update
        GalretiaLog.Log.LogException(ex);
      }
    }

    /// <summary>
    /// Moves the entry at index 0 to the cancelled list, recording CurrentScanEntry for it. This
    /// rests on both being the same object, as CreateEntry inserts it there.
    /// </summary>
    public void CancelLatest()
    {
      if (ScanHistory.Items.Count > 0)
      {
        cancelledScans.Add(CurrentScanEntry);
        ScanHistory.Items.RemoveAt(0);
      }
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not skip items. Entries whose deletion failed, and null
    /// entries, stay for a later call.
    /// </summary>
    public void CleanupCancelledScans()
    {
      for (int i = cancelledScans.Count - 1; i >= 0; i--)
      {
        if (cancelledScans[i] != null)
        {
          if (cancelledScans[i].DeleteFiles())
          {
            cancelledScans.RemoveAt(i);
          }
        }
      }
    }

    /// <summary>
    /// Uses the same backward walk over the history: a preview entry leaves the list only if all
    /// its files could be deleted.
    /// </summary>
    public void CleanupPreviewScans()
    {
      for (int i = ScanHistory.Items.Count - 1; i >= 0; i--)
      {
        if (ScanHistory.Items[i].Preview)
        {
          if (ScanHistory.Items[i].DeleteFiles())
          {
            ScanHistory.Items.RemoveAt(i);
          }
        }
      }
    }
    #endregion public methods

    #region private methods

    /// <summary>
    /// Removes the last, oldest entry until Count equals maximumEntries. The entry goes even if its
    /// files could not be deleted.
    /// </summary>
    private static void ReduceTotalEntries()
    {
      while (scanHistory.Items.Count > maximumEntries)
      {
        ScanEntry scanEntry = scanHistory.Items.Last();
        scanEntry.DeleteFiles();
        scanHistory.Items.Remove(scanEntry);
      }
    }

    /// <summary>
    /// bytesToFree is the shortfall against the minimum. With a 2 GB minimum and 1.5 GB free it is
    /// 0.5 × 1024³ bytes. With more than the minimum free it is negative and nothing is removed.
    /// </summary>
    private static void ReduceUntilMinimumFreeSpaceOnDrive()
    {
      DirectoryInfo directoryInfo = new DirectoryInfo(workFolder);
      DriveInfo driveInfo = new DriveInfo(directoryInfo.Root.Name);
      double bytesToFree = (minimumFreeSpaceOnDriveGb * (Math.Pow(1024, 3))) - driveInfo.TotalFreeSpace;

      FreeDiskSpace(bytesToFree);
    }

    /// <summary>
    /// Counts each entry's recorded SizeOnDisk as freed whether or not deletion works. The loop
    /// stops with one entry left, so the newest scan is never removed here.
    /// </summary>
    private static void FreeDiskSpace(double bytesToFree)
    {
      double bytesFreed = 0;

      while (bytesFreed < bytesToFree &&
             scanHistory.Items.Count > 1)
      {
        ScanEntry scanEntry = scanHistory.Items.Last();
        bytesFreed += scanEntry.SizeOnDisk;
        scanEntry.DeleteFiles();
        scanHistory.Items.Remove(scanEntry);
      }
    }

    /// <summary>
    /// Deletes every file at the folder's top level that is neither an entry's path nor the XML
    /// list itself; failed deletions are ignored.
    /// </summary>
    private static void ClearOrphanFiles()
    {
      List<string> registeredFilenameList = new List<string>();

      foreach (ScanEntry scanEntry in scanHistory.Items)
      {
        registeredFilenameList.AddRange(scanEntry.GetFiles());
      }

      string file = Path.Combine(workFolder, SettingsFile);
      registeredFilenameList.Add(file);

      List<string> filesOnDiskList = new List<string>();

      // get all files in folder
      filesOnDiskList.AddRange(Directory.GetFiles(workFolder));

      // delete all files from the difference between the two
      IEnumerable<string> orphanFiles = filesOnDiskList.Except(registeredFilenameList);
      foreach (string orphanFile in orphanFiles)
      {
        try
        {
          FileInfo fileInfo = new FileInfo(orphanFile);
          if (fileInfo.Exists)
            fileInfo.Delete();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// An entry whose files are all missing sums to 0 and is measured again on every Update.
    /// </summary>
    private static void CalculateSize()
    {
      // Will only recalculate those entries that are zero in size,
      // which means it does not recaluclate entries that have already
      // been calculated!
      foreach (ScanEntry entry in scanHistory.Items.FindAll(
        scanEntry => Math.Abs(scanEntry.SizeOnDisk) < 0.1))
      {
        string[] filenameList = entry.GetFiles();

        double size = 0;

        foreach (string filename in filenameList)
        {
          FileInfo fileInfo = new FileInfo(filename);
          if (fileInfo.Exists) size += fileInfo.Length;
        }

        entry.SizeOnDisk = size;
      }
    }

    #endregion private methods
  }
}
