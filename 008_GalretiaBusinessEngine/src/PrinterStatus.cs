/*
 * Reads a printer's status bitmask through a GalretiaPrinterSpecs instance and turns it into three
 * lists of severity-tagged, localized status entries, one each for the printer, its toner and its
 * media. UpdatePrinterStatus fetches the mask and passes it to TranslateStatusBitmask, which
 * clears and refills the three lists in place. GetGenericStatus and the three GetFirstMostSevere
 * methods read those lists, and they trigger the first fetch themselves when none has run yet.
 * After that first fetch, the lists change only when UpdatePrinterStatus is called again. Each
 * list ends every translation with at least one entry, because a Ready or media-name entry is
 * added when no flag applied to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Galretia.BusinessEngine.Properties;

namespace Galretia.BusinessEngine
{
    /// <summary>
    /// The printer status class retrieves status bitmasks from the printers. It
    /// translates these bitmasks into human readable status information.
    /// </summary>
    public class PrinterStatus
    {
        /// <summary>
        /// Every constant except READY is a single bit of the mask tested in
        /// TranslateStatusBitmask. READY is zero and is never tested; it only serves as the code of
        /// the fallback entries. The bits from 0x2000000 to 0x10000000 have no constant here, so a
        /// mask with only those bits set produces just the fallback entries.
        /// </summary>
        private const uint PRINTER_STATUS_READY             = 0x000;             //or not available
        private const uint PRINTER_STATUS_PAUSED            = 0x001;             
        private const uint PRINTER_STATUS_ERROR             = 0x002;             
        private const uint PRINTER_STATUS_PENDING_DELETION  = 0x004;             
        private const uint PRINTER_STATUS_PAPER_JAM         = 0x008;             
        private const uint PRINTER_STATUS_PAPER_OUT         = 0x010;             
        private const uint PRINTER_STATUS_MANUAL_FEED       = 0x020;             
        private const uint PRINTER_STATUS_PAPER_PROBLEM     = 0x040;             
        private const uint PRINTER_STATUS_OFFLINE           = 0x080;             
        private const uint PRINTER_STATUS_IO_ACTIVE         = 0x100;             
        private const uint PRINTER_STATUS_BUSY              = 0x200;             
        private const uint PRINTER_STATUS_PRINTING          = 0x400;             
        private const uint PRINTER_STATUS_OUTPUT_BIN_FULL   = 0x800;             
        private const uint PRINTER_STATUS_NOT_AVAILABLE     = 0x1000;            
        private const uint PRINTER_STATUS_WAITING           = 0x2000;            
        private const uint PRINTER_STATUS_PROCESSING        = 0x4000;            
        private const uint PRINTER_STATUS_INITIALIZING      = 0x8000;            
        private const uint PRINTER_STATUS_WARMING_UP        = 0x10000;           
        private const uint PRINTER_STATUS_TONER_LOW         = 0x20000;           
        private const uint PRINTER_STATUS_NO_TONER          = 0x40000;           
        private const uint PRINTER_STATUS_PAGE_PUNT         = 0x80000;           
        private const uint PRINTER_STATUS_USER_INTERVENTION = 0x100000;          
        private const uint PRINTER_STATUS_OUT_OF_MEMORY     = 0x200000;          
        private const uint PRINTER_STATUS_DOOR_OPEN         = 0x400000;          
        private const uint PRINTER_STATUS_SERVER_UNKNOWN    = 0x800000;          
        private const uint PRINTER_STATUS_POWER_SAVE        = 0x1000000;
        /// <summary>
        /// The three pen flags occupy the top three bits of the 32-bit mask, declared from the
        /// highest bit down.
        /// </summary>
        private const uint PRINTER_STATUS_PEN_ERROR         = 0x80000000;
        private const uint PRINTER_STATUS_PEN_CLEANER_ERROR = 0x40000000;
        private const uint PRINTER_STATUS_PEN_DESIGN_LIFE   = 0x20000000;

        /// <summary>
        /// This is the single source of the status mask and the media data, assigned once in the
        /// constructor.
        /// </summary>
        private readonly GalretiaPrinterSpecs printerspecs;
        /// <summary>
        /// This starts as an empty read-only list, so MediaNames never returns null before the
        /// first translation. It is replaced only when a translation finds no media problem.
        /// </summary>
        private ReadOnlyCollection<string> mediaNames = new ReadOnlyCollection<string>(new List<string>());
        /// <summary>
        /// List of toner status messages.
        /// </summary>
        List<StatusGeneric> tonerStatus;
        /// <summary>
        /// List of status messages for the printer.
        /// </summary>
        List<StatusGeneric> printerStatus;
        /// <summary>
        /// List of media status messages.
        /// </summary>
        List<StatusGeneric> mediaStatus;
        /// <summary>
        /// Printer status bitmask.
        /// </summary>
        uint winStatus;

        /// <summary>
        /// Get the available media names of the printer.
        /// </summary>
        public ReadOnlyCollection<string> MediaNames
        {
            get { return mediaNames; }
        }
        /// <summary>
        /// Constructor.  Sets the Win printer interface.
        /// </summary>
        /// <param name="printerspecs">Printer interface.</param>
        public PrinterStatus(GalretiaPrinterSpecs printerspecs)
        {
            // The argument must not be null. It is not checked here, so a null value fails only at
            // the first status update.
            this.printerspecs = printerspecs;
        }
        /// <summary>
        /// Update the printer status from the printer.
        /// </summary>
        public void UpdatePrinterStatus()
        {
            // The mask is stored and translated at once, so the lists always describe the last
            // mask that was read.
            winStatus = printerspecs.StatusSimpleGet();
            TranslateStatusBitmask(winStatus);
        }
        /// <summary>
        /// Returns a list of status entries.
        /// </summary>
        /// <returns></returns>
        public List<StatusGeneric> GetGenericStatus()
        {
            // The null test fetches the status only once. Later calls return the same list
            // instance, which TranslateStatusBitmask clears and refills, so a caller holding the
            // list sees its contents change after each UpdatePrinterStatus.
            if (printerStatus == null)
            {
                UpdatePrinterStatus();
            }
            return printerStatus;
        }
        /// <summary>
        /// Returns the status message with the highest severity level.
        /// </summary>
        /// <returns>Status message with highest severity level.</returns>
        public StatusGeneric GetFirstMostSeverePrinterStatus()
        {
            // Enum.GetValues returns the members sorted by underlying value, so the outer loop
            // visits the severity levels in numeric order and the first level with any matching
            // entry wins. The result is therefore the most severe only as far as Severity's
            // numeric order puts the more severe levels first.
            foreach (StatusBase.Severity severityLevel in Enum.GetValues(typeof(StatusBase.Severity)))
            {
                // printerStatus stays null until the first UpdatePrinterStatus or GetGenericStatus
                // call, so GetGenericStatus reads from the printer first when no update has run.
                foreach (StatusGeneric status in GetGenericStatus())
                {
                    // Ties go to the earlier entry in the list, which follows the ascending bit
                    // order of the checks. For example, with the ERROR bit 0x002 and the
                    // INITIALIZING bit 0x8000 both set, both entries are FatalError and the Error
                    // entry is returned.
                    if (status.SeverityLevel == severityLevel)
                    {
                        return status;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the toner status message with the highest severity level.
        /// </summary>
        /// <returns>Status message with highest severity level.</returns>
        public StatusGeneric GetFirstMostSevereTonerStatus()
        {
            // tonerStatus is created together with printerStatus, so GetGenericStatus reads from
            // the printer first when no update has run.
            GetGenericStatus();
            // This is the same level-by-level search as for the printer list. Because translation
            // always leaves at least one toner entry, a bitmask with no toner flag yields the
            // Ready entry.
            foreach (StatusBase.Severity severityLevel in Enum.GetValues(typeof(StatusBase.Severity)))
            {
                foreach (StatusGeneric status in tonerStatus)
                {
                    if (status.SeverityLevel == severityLevel)
                    {
                        return status;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the media status message with the highest severity level.
        /// </summary>
        /// <returns>Status message with highest severity level.</returns>
        public StatusGeneric GetFirstMostSevereMediaStatus()
        {
            // mediaStatus is created together with printerStatus, so the same holds here.
            GetGenericStatus();
            foreach (StatusBase.Severity severityLevel in Enum.GetValues(typeof(StatusBase.Severity)))
            {
                // When a media name fallback was added, the returned entry's text is the printer's
                // media name rather than a status word.
                foreach (StatusGeneric status in mediaStatus)
                {
                    if (status.SeverityLevel == severityLevel)
                    {
                        return status;
                    }
                }
            }
            return null;
        }

        private StatusGeneric FindFirstSeverityEnty(StatusBase.Severity severityLevel)
        {
            return null;
        }
        /// <summary>
        /// Gets the localized string for the Offline status text.
        /// </summary>
        public static string OfflineText
        {
            // This is the same resource string used as the text of the Offline printer entry, so
            // callers can compare an entry's text against it.
            get { return Resource.PrinterStatus_Status_Offline; }
        }
        /// <summary>
        /// Gets the localized string for online status text sub string.
        /// </summary>
        public static string OnlineText
        {
            get { return Resource.PrinterStatus_Online; }
        }
        /// <summary>
        /// Translate the Win printer status bitmask into printer, toner and media
        /// status lists.
        /// </summary>
        /// <param name="winStatus">Win printer status bitmask.</param>
        private void TranslateStatusBitmask(uint winStatus)
        {
            // All three lists are created together on the first translation, so testing
            // printerStatus alone is enough. After that they are reused and only cleared, which
            // keeps references already handed out by GetGenericStatus valid.
            if (printerStatus == null)
            {
                printerStatus = new List<StatusGeneric>();
                tonerStatus = new List<StatusGeneric>();
                mediaStatus = new List<StatusGeneric>();
            }
            tonerStatus.Clear();
            printerStatus.Clear();
            mediaStatus.Clear();

            // Each set bit adds its own entry, and several bits can be set at once. The checks run
            // in ascending bit order, and that order decides ties in the GetFirstMostSevere
            // methods.
            if ((winStatus & PRINTER_STATUS_PAUSED) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Info,
                    Resource.PrinterStatus_Status_Paused,
                    PRINTER_STATUS_PAUSED));
            }
            if ((winStatus & PRINTER_STATUS_ERROR) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.FatalError,
                    Resource.PrinterStatus_Status_Error,
                    PRINTER_STATUS_ERROR));
            }
            if ((winStatus & PRINTER_STATUS_PENDING_DELETION) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_PendingDeletion,
                    PRINTER_STATUS_PENDING_DELETION));
            }
            if ((winStatus & PRINTER_STATUS_PAPER_JAM) != 0)
            {
                // Paper jam, paper out, manual feed and paper problem go to the media list only.
                // Any of them keeps the media list non-empty, which skips the media name refresh
                // at the end.
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_PaperJam,
                    PRINTER_STATUS_PAPER_JAM));
            }
            if ((winStatus & PRINTER_STATUS_PAPER_OUT) != 0)
            {
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_PaperOut,
                    PRINTER_STATUS_PAPER_OUT));
            }
            if ((winStatus & PRINTER_STATUS_MANUAL_FEED) != 0)
            {
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Info,
                    Resource.PrinterStatus_Status_ManualFeed,
                    PRINTER_STATUS_MANUAL_FEED));
            }
            if ((winStatus & PRINTER_STATUS_PAPER_PROBLEM) != 0)
            {
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_PaperProblem,
                    PRINTER_STATUS_PAPER_PROBLEM));
            }
            // Offline is the first flag that touches all three lists: the printer entry states the
            // problem, and the media and toner entries mark their state as unknown. Example: mask
            // 0x080 | 0x20000 gives printer [Offline, Error], media [Unknown, Warning] and toner
            // [Unknown, Warning; TonerLow, Warning].
            if ((winStatus & PRINTER_STATUS_OFFLINE) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_Offline,
                    PRINTER_STATUS_OFFLINE));
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
                tonerStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
            }
            if ((winStatus & PRINTER_STATUS_IO_ACTIVE) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Info,
                    Resource.PrinterStatus_Status_IoActive,
                    PRINTER_STATUS_IO_ACTIVE));
            }
            if ((winStatus & PRINTER_STATUS_BUSY) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_Busy,
                    PRINTER_STATUS_BUSY));
            }
            if ((winStatus & PRINTER_STATUS_PRINTING) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_Printing,
                    PRINTER_STATUS_PRINTING));
            }
            if ((winStatus & PRINTER_STATUS_OUTPUT_BIN_FULL) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_OutputBinFull,
                    PRINTER_STATUS_OUTPUT_BIN_FULL));
            }
            // Unlike the other flags that mark media and toner unknown, not-available adds those
            // entries at Error rather than Warning. Like the others, they carry the offline bit as
            // their code.
            if ((winStatus & PRINTER_STATUS_NOT_AVAILABLE) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_NotAvailable,
                    PRINTER_STATUS_NOT_AVAILABLE));
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
                tonerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
            }
            if ((winStatus & PRINTER_STATUS_WAITING) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_Waiting,
                    PRINTER_STATUS_WAITING));
            }
            if ((winStatus & PRINTER_STATUS_PROCESSING) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_Processing,
                    PRINTER_STATUS_PROCESSING));
            }
            // Initializing is FatalError, the same level as the general error flag. It also marks
            // media and toner unknown at Warning.
            if ((winStatus & PRINTER_STATUS_INITIALIZING) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.FatalError,
                    Resource.PrinterStatus_Status_Initializing,
                    PRINTER_STATUS_INITIALIZING));
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
                tonerStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
            }
            if ((winStatus & PRINTER_STATUS_WARMING_UP) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Info,
                    Resource.PrinterStatus_Status_WarmingUp,
                    PRINTER_STATUS_WARMING_UP));
            }
            // The two toner flags are the only ones that add entries solely to the toner list. If
            // both are set, both entries are added, and GetFirstMostSevereTonerStatus chooses
            // between them by severity.
            if ((winStatus & PRINTER_STATUS_TONER_LOW) != 0)
            {
                tonerStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_TonerLow,
                    PRINTER_STATUS_TONER_LOW));
            }
            if ((winStatus & PRINTER_STATUS_NO_TONER) != 0)
            {
                tonerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_NoToner,
                    PRINTER_STATUS_NO_TONER));
            }
            if ((winStatus & PRINTER_STATUS_PAGE_PUNT) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_PagePunt,
                    PRINTER_STATUS_PAGE_PUNT));
            }
            // User intervention, out of memory and server unknown each add a printer Error and
            // mark media and toner unknown at Warning, the same as offline does.
            if ((winStatus & PRINTER_STATUS_USER_INTERVENTION) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_UserIntervention,
                    PRINTER_STATUS_USER_INTERVENTION));
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
                tonerStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
            }
            if ((winStatus & PRINTER_STATUS_OUT_OF_MEMORY) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_OutOfMemory,
                    PRINTER_STATUS_OUT_OF_MEMORY));
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
                tonerStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
            }
            if ((winStatus & PRINTER_STATUS_DOOR_OPEN) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_DoorOpen,
                    PRINTER_STATUS_DOOR_OPEN));
            }
            if ((winStatus & PRINTER_STATUS_SERVER_UNKNOWN) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_ServerUnknown,
                    PRINTER_STATUS_SERVER_UNKNOWN));
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
                tonerStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_Unknown,
                    PRINTER_STATUS_OFFLINE));
            }
            if ((winStatus & PRINTER_STATUS_POWER_SAVE) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Info,
                    Resource.PrinterStatus_Status_PowerSave,
                    PRINTER_STATUS_POWER_SAVE));
            }

            // The pen flags are checked after all the lower bits, so their entries come last in
            // the printer list.
            if ((winStatus & PRINTER_STATUS_PEN_ERROR) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_PenError,
                    PRINTER_STATUS_PEN_ERROR));
            }
            if ((winStatus & PRINTER_STATUS_PEN_CLEANER_ERROR) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Error,
                    Resource.PrinterStatus_Status_PenCleanerError,
                    PRINTER_STATUS_PEN_CLEANER_ERROR));
            }
            if ((winStatus & PRINTER_STATUS_PEN_DESIGN_LIFE) != 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Warning,
                    Resource.PrinterStatus_Status_PensDesignLife,
                    PRINTER_STATUS_PEN_DESIGN_LIFE));
            }

            // Ready is added only when no flag produced a printer entry. Example: mask 0x20000
            // (toner low only) leaves the printer list empty, so it becomes [Ready, Info], while
            // the toner list holds [TonerLow, Warning].
            if (printerStatus.Count == 0)
            {
                printerStatus.Add(new StatusGeneric(StatusBase.Severity.Info,
                    Resource.PrinterStatus_Status_Ready,
                    PRINTER_STATUS_READY));
            }

            // With no media problem, the entry's text is the printer's current media name instead
            // of a status word. This is also the only place mediaNames is refreshed, so while a
            // media entry such as a paper jam exists, MediaNames keeps the list from the last
            // refresh.
            if (mediaStatus.Count == 0)
            {
                String mediaName = printerspecs.MediaName;
                mediaNames = printerspecs.ValidMediaNamesLocalized;
                Double mediaWidth = GalretiaUnits.Convert(printerspecs.SelectedMediaWidth,
                    GalretiaUnits.CurrentUnits,
                    GalretiaUnits.unitType.inch);
                mediaStatus.Add(new StatusGeneric(StatusBase.Severity.Info, mediaName, PRINTER_STATUS_READY));
            }

            // Ready is the toner fallback. For mask 0, every list ends with exactly one Info
            // entry: printer Ready, the media name, and toner Ready.
            if (tonerStatus.Count == 0)
            {
                tonerStatus.Add(new StatusGeneric(StatusBase.Severity.Info,
                    Resource.PrinterStatus_Status_Ready,
                    PRINTER_STATUS_READY));
            }
        }
        
        private void FireStatusChangedEvent()
        {
        }
    }
}
