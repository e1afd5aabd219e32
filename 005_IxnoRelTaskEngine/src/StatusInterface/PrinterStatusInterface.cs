/*
 * Turns a printer's status bitmask into three lists of severity-rated messages, for general state,
 * toner and media, and reports the most severe entry of each list and of all three. Update reads
 * the bitmask from the injected property interface, clears the cached picks and rebuilds the
 * lists. The MostSevere getters then compute their picks and cache them on first read. Update has
 * to run before these getters are read, because the lists start empty. Media names are refreshed
 * from the same interface when a status carries no media flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxnoRel.TaskEngine.Interfaces;

namespace IxnoRel.TaskEngine.StatusInterface
{
    public class PrinterStatusInterface
    {
        public PrinterStatusInterface(IPrinterPropertyInterface printerspecs)
        {
            // Only stores the interface; nothing is queried here, so the lists stay empty and
            // MediaNames stays null until Update runs.
            this.printerspecs = printerspecs;
        }

        /// <summary>
        /// Per-category results of the last translation. TranslateStatusBitmask clears and refills
        /// each list, and afterwards each holds at least one entry, because a Ready entry is added
        /// to any list left empty.
        /// </summary>
        private readonly List<StatusBase> tonerStatusList = new List<StatusBase>();
        private readonly List<StatusBase> printerStatusList = new List<StatusBase>();
        private readonly List<StatusBase> mediaStatusList = new List<StatusBase>();

        private readonly IPrinterPropertyInterface printerspecs;

        /// <summary>
        /// Null until a translation finds no media flag, which triggers GetMediaNames.
        /// </summary>
        public List<string> MediaNames
        {
            get;
            private set;
        }

        /// <summary>
        /// Lazily filled caches for the MostSevere getters. Update sets all four back to null so
        /// that the next read recomputes from the fresh lists instead of returning the previous
        /// pick.
        /// </summary>
        private StatusBase mostSevereStatus;
        private StatusBase mostSeverePrinterStatus;
        private StatusBase mostSevereTonerStatus;
        private StatusBase mostSevereMediaStatus;

        /// <summary>
        /// Maps each general printer flag to a severity and a resource text. The same StatusBase
        /// instances are added on every Update, so a caller that changes a returned object also
        /// alters later results.
        /// </summary>
        private readonly Dictionary<PrinterStatusFlag, StatusBase> printerStatusDictionary = new Dictionary<PrinterStatusFlag, StatusBase>()
        {
            { PrinterStatusFlag.PRINTER_STATUS_PAUSED,             new StatusBase() { SeverityLevel = StatusBase.Severity.Info, Description = Properties.Resource.PrinterStatus_Status_Paused} },
            { PrinterStatusFlag.PRINTER_STATUS_ERROR,              new StatusBase() { SeverityLevel = StatusBase.Severity.FatalError, Description = Properties.Resource.PrinterStatus_Status_Error} },
            { PrinterStatusFlag.PRINTER_STATUS_PENDING_DELETION,   new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_PendingDeletion} },
            { PrinterStatusFlag.PRINTER_STATUS_OFFLINE,            new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_Offline} },
            { PrinterStatusFlag.PRINTER_STATUS_IO_ACTIVE,          new StatusBase() { SeverityLevel = StatusBase.Severity.Info, Description = Properties.Resource.PrinterStatus_Status_IoActive} },
            { PrinterStatusFlag.PRINTER_STATUS_BUSY,               new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_Busy} },
            { PrinterStatusFlag.PRINTER_STATUS_PRINTING,           new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_Printing} },
            { PrinterStatusFlag.PRINTER_STATUS_OUTPUT_BIN_FULL,    new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_OutputBinFull} },
            { PrinterStatusFlag.PRINTER_STATUS_NOT_AVAILABLE,      new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_NotAvailable} },
            { PrinterStatusFlag.PRINTER_STATUS_WAITING,            new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_Waiting} },
            { PrinterStatusFlag.PRINTER_STATUS_PROCESSING,         new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_Processing} },
            { PrinterStatusFlag.PRINTER_STATUS_INITIALIZING,       new StatusBase() { SeverityLevel = StatusBase.Severity.FatalError, Description = Properties.Resource.PrinterStatus_Status_Initializing} },
            { PrinterStatusFlag.PRINTER_STATUS_WARMING_UP,         new StatusBase() { SeverityLevel = StatusBase.Severity.Info, Description = Properties.Resource.PrinterStatus_Status_WarmingUp} },
            { PrinterStatusFlag.PRINTER_STATUS_PAGE_PUNT,          new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_PagePunt} },
            { PrinterStatusFlag.PRINTER_STATUS_USER_INTERVENTION,  new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_UserIntervention} },
            { PrinterStatusFlag.PRINTER_STATUS_OUT_OF_MEMORY,      new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_OutOfMemory} },
            { PrinterStatusFlag.PRINTER_STATUS_DOOR_OPEN,          new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_DoorOpen} },
            { PrinterStatusFlag.PRINTER_STATUS_POWER_SAVE,         new StatusBase() { SeverityLevel = StatusBase.Severity.Info, Description = Properties.Resource.PrinterStatus_Status_PowerSave} },
            { PrinterStatusFlag.PRINTER_STATUS_SERVER_UNKNOWN,     new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_ServerUnknown} },
            { PrinterStatusFlag.PRINTER_STATUS_PEN_ERROR,          new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_PenError} },
            { PrinterStatusFlag.PRINTER_STATUS_PEN_CLEANER_ERROR,  new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_PenCleanerError} },
            { PrinterStatusFlag.PRINTER_STATUS_PEN_DESIGN_LIFE,    new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_PensDesignLife} },
        };

        /// <summary>
        /// Besides the two toner flags, this map reuses six connectivity flags and reports them
        /// with the Unknown text, so a printer that is offline also shows an unknown toner state.
        /// </summary>
        private readonly Dictionary<PrinterStatusFlag, StatusBase> tonerStatusDictionary = new Dictionary<PrinterStatusFlag, StatusBase>()
        {
            { PrinterStatusFlag.PRINTER_STATUS_TONER_LOW,       new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_TonerLow} },
            { PrinterStatusFlag.PRINTER_STATUS_NO_TONER,        new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_NoToner} },
            { PrinterStatusFlag.PRINTER_STATUS_OFFLINE,         new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_NOT_AVAILABLE,   new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_INITIALIZING,    new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_USER_INTERVENTION, new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_OUT_OF_MEMORY,   new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_SERVER_UNKNOWN,  new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
        };

        /// <summary>
        /// Holds the four paper flags plus the same six connectivity flags as the toner map, again
        /// with the Unknown text, so one flag such as OFFLINE can land in all three lists at once.
        /// </summary>
        private readonly Dictionary<PrinterStatusFlag, StatusBase> mediaStatusDictionary = new Dictionary<PrinterStatusFlag, StatusBase>()
        {
            { PrinterStatusFlag.PRINTER_STATUS_PAPER_JAM,       new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_PaperJam} },
            { PrinterStatusFlag.PRINTER_STATUS_PAPER_OUT,       new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_PaperOut} },
            { PrinterStatusFlag.PRINTER_STATUS_MANUAL_FEED,     new StatusBase() { SeverityLevel = StatusBase.Severity.Info, Description = Properties.Resource.PrinterStatus_Status_ManualFeed} },
            { PrinterStatusFlag.PRINTER_STATUS_PAPER_PROBLEM,   new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_PaperProblem} },
            { PrinterStatusFlag.PRINTER_STATUS_OFFLINE,         new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_NOT_AVAILABLE,   new StatusBase() { SeverityLevel = StatusBase.Severity.Error, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_INITIALIZING,    new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_USER_INTERVENTION, new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_OUT_OF_MEMORY,   new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
            { PrinterStatusFlag.PRINTER_STATUS_SERVER_UNKNOWN,  new StatusBase() { SeverityLevel = StatusBase.Severity.Warning, Description = Properties.Resource.PrinterStatus_Status_Unknown} },
        };

        /// <summary>
        /// READY is zero, so HasFlag reports it for any input, but it sits in no dictionary and
        /// adds nothing. The pen flags use the top bits 0x20000000 to 0x80000000, which needs the
        /// uint backing type.
        /// </summary>
        [Flags]
        private enum PrinterStatusFlag : uint
        {
            PRINTER_STATUS_READY = 0x00000000,
            PRINTER_STATUS_PAUSED = 0x00000001,
            PRINTER_STATUS_ERROR = 0x00000002,
            PRINTER_STATUS_PENDING_DELETION = 0x00000004,
            PRINTER_STATUS_PAPER_JAM = 0x00000008,
            PRINTER_STATUS_PAPER_OUT = 0x00000010,
            PRINTER_STATUS_MANUAL_FEED = 0x00000020,
            PRINTER_STATUS_PAPER_PROBLEM = 0x00000040,
            PRINTER_STATUS_OFFLINE = 0x00000080,
            PRINTER_STATUS_IO_ACTIVE = 0x00000100,
            PRINTER_STATUS_BUSY = 0x00000200,
            PRINTER_STATUS_PRINTING = 0x00000400,
            PRINTER_STATUS_OUTPUT_BIN_FULL = 0x00000800,
            PRINTER_STATUS_NOT_AVAILABLE = 0x00001000,
            PRINTER_STATUS_WAITING = 0x00002000,
            PRINTER_STATUS_PROCESSING = 0x00004000,
            PRINTER_STATUS_INITIALIZING = 0x00008000,
            PRINTER_STATUS_WARMING_UP = 0x00010000,
            PRINTER_STATUS_TONER_LOW = 0x00020000,
            PRINTER_STATUS_NO_TONER = 0x00040000,
            PRINTER_STATUS_PAGE_PUNT = 0x00080000,
            PRINTER_STATUS_USER_INTERVENTION = 0x00100000,
            PRINTER_STATUS_OUT_OF_MEMORY = 0x00200000,
            PRINTER_STATUS_DOOR_OPEN = 0x00400000,
            PRINTER_STATUS_SERVER_UNKNOWN = 0x00800000,
            PRINTER_STATUS_POWER_SAVE = 0x01000000,
            PRINTER_STATUS_PEN_ERROR = 0x80000000,
            PRINTER_STATUS_PEN_CLEANER_ERROR = 0x40000000,
            PRINTER_STATUS_PEN_DESIGN_LIFE = 0x20000000,
        }

        public void Update()
        {
            // The caches must be reset, or getters read after this call would keep returning picks
            // from the previous bitmask; the lists themselves are cleared inside
            // TranslateStatusBitmask.
            mostSevereStatus = null;
            mostSeverePrinterStatus = null;
            mostSevereTonerStatus = null;
            mostSevereMediaStatus = null;

            // The returned status word is passed on as a uint and reinterpreted as
            // PrinterStatusFlag bits.
            var printerStatus = printerspecs.StatusSimpleGet();

            TranslateStatusBitmask(printerStatus);
        }

        public StatusBase MostSevereStatus
        {
            get
            {
                if (mostSevereStatus == null)
                {
                    // Lower Severity values are more severe, so the smallest SeverityLevel wins,
                    // and ties go to the printer entry, then media, then toner. Example: OFFLINE
                    // alone gives printer Error (1), media Warning (2) and toner Warning (2), so
                    // the printer's Offline entry is returned.
                    if (MostSeverePrinterStatus.SeverityLevel <= MostSevereMediaStatus.SeverityLevel &&
                        MostSeverePrinterStatus.SeverityLevel <= MostSevereTonerStatus.SeverityLevel)
                    {
                        mostSevereStatus = MostSeverePrinterStatus;
                    }
                    else if (MostSevereMediaStatus.SeverityLevel <= MostSevereTonerStatus.SeverityLevel)
                    {
                        mostSevereStatus = MostSevereMediaStatus;
                    }
                    else
                    {
                        mostSevereStatus = MostSevereTonerStatus;
                    }
                }
                return mostSevereStatus;
            }
        }

        public StatusBase MostSeverePrinterStatus
        {
            get
            {
                // OrderBy sorts ascending by SeverityLevel, so the first element is the most
                // severe. OrderBy is stable, so among equal severities the entry added first, from
                // the lowest flag bit, is chosen. An empty list yields null, which is not cached
                // and is recomputed on each read.
                return mostSeverePrinterStatus ?? (mostSeverePrinterStatus = printerStatusList.OrderBy(p => p.SeverityLevel).FirstOrDefault());
            }
        }

        public StatusBase MostSevereTonerStatus
        {
            get
            {
                // Makes the same ascending pick over the toner list. With OFFLINE and TONER_LOW
                // both set, both entries are Warning, and OFFLINE's Unknown entry wins because its
                // bit 0x80 is lower and was added first.
                return mostSevereTonerStatus ?? (mostSevereTonerStatus = tonerStatusList.OrderBy(p => p.SeverityLevel).FirstOrDefault());
            }
        }

        public StatusBase MostSevereMediaStatus
        {
            get
            {
                // Makes the same pick over the media list. The Ready placeholder is present only
                // when no media flag matched, so it never competes with a real media entry.
                return mostSevereMediaStatus ?? (mostSevereMediaStatus = mediaStatusList.OrderBy(p => p.SeverityLevel).FirstOrDefault());
            }
        }

        /// <summary>
        /// These texts are static, so callers can show them without an instance or an Update call.
        /// </summary>
        public static string OfflineText
        {
            get { return Properties.Resource.PrinterStatus_Status_Offline; }
        }

        public static string OnlineText
        {
            get { return Properties.Resource.PrinterStatus_Online; }
        }

        private void GetMediaNames()
        {
            // In the bidirectional case, null or empty localized names are dropped and duplicates
            // removed, keeping first-seen order. Otherwise the localized list is used as given,
            // with an empty list substituted for null.
            if (printerspecs.IsBidirMediaSourcesSupported)
            {
                MediaNames = printerspecs.ValidBidirMediaSourcesMedia.Localized.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();
            }
            else
            {
                MediaNames = printerspecs.ValidMediaNames.Localized ?? new List<string>();
            }
        }
       
        private void TranslateStatusBitmask(uint winStatus)
        {
            // The cast keeps every bit, but bits with no named member are ignored, because the
            // loop visits only defined enum values; 0x02000000, for example, contributes nothing.
            var statusFlags = (PrinterStatusFlag) winStatus;

            // Clearing first is required so that entries from the previous Update do not linger in
            // the lists.
            tonerStatusList.Clear();
            printerStatusList.Clear();
            mediaStatusList.Clear();

            // Enum.GetValues returns members in ascending unsigned order, so each list is filled
            // from the lowest set bit upward, which fixes tie-breaking in the getters. Example:
            // 0x00020080 (OFFLINE and TONER_LOW) puts Offline (Error) in the printer list, Unknown
            // then TonerLow (both Warning) in the toner list, and Unknown (Warning) in the media
            // list.
            foreach (PrinterStatusFlag flag in Enum.GetValues(typeof(PrinterStatusFlag)))
            {
                if (statusFlags.HasFlag(flag))
                {
                    // Each dictionary is checked on its own rather than as else-if, so one flag
                    // can feed several categories.
                    if (printerStatusDictionary.ContainsKey(flag))
                    {
                        printerStatusList.Add(printerStatusDictionary[flag]);
                    }
                    if (tonerStatusDictionary.ContainsKey(flag))
                    {
                        tonerStatusList.Add(tonerStatusDictionary[flag]);
                    }
                    if (mediaStatusDictionary.ContainsKey(flag))
                    {
                        mediaStatusList.Add(mediaStatusDictionary[flag]);
                    }
                }
            }

            // A Ready entry at Info keeps every list non-empty, so each getter returns an entry
            // and MostSevereStatus can read SeverityLevel from all three.
            if (printerStatusList.Count == 0)
            {
                printerStatusList.Add(new StatusBase() {SeverityLevel = StatusBase.Severity.Info, Description = Properties.Resource.PrinterStatus_Status_Ready});
            }
            // Media names are reloaded only on this path, when no media flag is set; while a jam
            // or paper-out is present, MediaNames keeps its previous value.
            if (mediaStatusList.Count == 0)
            {
                mediaStatusList.Add(new StatusBase() { SeverityLevel = StatusBase.Severity.Info, Description = Properties.Resource.PrinterStatus_Status_Ready });

                //this might be updated by the TWAIN driver, but let's get the names to start from
                GetMediaNames();
            }
            if (tonerStatusList.Count == 0)
            {
                tonerStatusList.Add(new StatusBase() { SeverityLevel = StatusBase.Severity.Info, Description = Properties.Resource.PrinterStatus_Status_Ready });
            }
        }
    }
}
