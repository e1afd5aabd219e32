/*
 * Declares the printer property contract. It adds typed members on top of the name-keyed base
 * interface. Most settable options come in threes: the value, an Is…Supported flag and a Valid…
 * enumeration of allowed values. The interface also covers presets and profiles, two change events
 * with no payload, and Task-based calls for printer discovery, adding and removing printers,
 * calibration and job or queue handling.
 */
using TELSALIA.Logic.TaskWrapper.Printer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public interface IPrinterPropertyInterface : IBasePropertyInterface
    {
        int Copies { get; set; }
        string DefaultMediaName { get; }
        string FoldingStyle { get; set; }
        /// <summary>
        /// This property has a setter and no getter, so callers can write it through this interface
        /// but cannot read it back.
        /// </summary>
        int IncludedMargins { set; }
        bool IsBidirectionCommunicationSupported { get; }
        bool IsBidirectionCommunicationUp { get; }
        bool IsColorPrinter { get; }
        bool IsCopiesSupported { get; }
        bool IsFoldingStyleSupported { get; }
        bool IsIncludedMarginsSupported { get; }
        bool IsMarginsSupported { get; }
        bool IsMediaDestinationSupported { get; }
        bool IsMediaNameSupported { get; }
        bool IsPaperSourceSupported { get; }
        bool IsQualitySupported { get; }
        /// <summary>
        /// The four margins are read-only here. Their only companion is the IsMarginsSupported
        /// flag.
        /// </summary>
        double MarginBottom { get; }
        double MarginLeft { get; }
        double MarginRight { get; }
        double MarginTop { get; }
        string MediaDestination { get; set; }
        string MediaName { get; set; }
        string MediaNameVal { get; set; }
        bool NoPrinterSelected { get; }
        string PaperSource { get; set; }
        ReadOnlyCollection<string> PredefinedPresets { get; }
        PrinterColorSpaceType PrinterColorSpace { get; set; }
        ReadOnlyCollection<string> PrinterPresets { get; }
        ReadOnlyCollection<string> Printers { get; }
        bool PrintToFile { get; }
        string Quality { get; set; }
        double SelectedMediaWidth { get; }
        SoftwareOptionType SoftwareOption { get; set; }
        /// <summary>
        /// Most valid-value lists use EnumerationResult&lt;string&gt;, the type the base
        /// GetEnumeration&lt;T&gt; also returns. Color spaces instead use a read-only collection of
        /// the enum type.
        /// </summary>
        EnumerationResult<string> ValidFoldingStyles { get; }
        EnumerationResult<string> ValidMediaDestinations { get; }
        EnumerationResult<string> ValidMediaNames { get; }
        EnumerationResult<string> ValidPaperSources { get; }
        ReadOnlyCollection<PrinterColorSpaceType> ValidPrinterColorSpaces { get; }
        EnumerationResult<string> ValidQualities { get; }

        /// <summary>
        /// Both events use plain EventHandler, so subscribers receive no data beyond the sender and
        /// get no details of what changed.
        /// </summary>
        event EventHandler NotifyPrinterProfileListChanged;
        event EventHandler FoundPrintersChanged;

        /// <summary>
        /// The USB flag and the IP address are separate arguments, so the same call serves both
        /// connection kinds.
        /// </summary>
        Task AddPrinter(bool usb, string ipAddress);
        Task CalibratePrinter();
        Task CancelAllPrintJobs();
        Task CancelPrintJob(string jobId);
        Task<bool> CleanupUsbPrinters();
        void Clear();
        string DefaultPrintername();
        bool DeleteCustomPrinterProfile(string sProfileName);
        string FindBestPredefinedPreset(string printerName);
        PrinterModeType GetPrinterMode(string presetOrPrinter);
        Task<PrinterQueueList> GetPrinterQueue();
        Task RemovePrinter(string printer);
        bool IsDeletable(string profileName);
        bool IsHPPrinter();
        void LoadPreset(string presetName, bool allow);
        string MediaNameFromLocalized(string sLocalized);
        string MediaNameToLocalized(string sNonLocalized, string sDefault);
        /// <summary>
        /// This member has an event-handler signature, so an implementation can subscribe it
        /// directly to an EventHandler event as well as call it.
        /// </summary>
        void OnPresetsChanged(object sender, EventArgs e);
        bool PrinterPresetExists(string presetName);
        Task RefreshPrinterList();
        Task<List<NetworkPrinterItem>> DiscoverNetworkPrinters();
        Task<string> GetNetworkPrinterName(string ipAddress);
        void SavePreset(string presetName, string type);
        /// <summary>
        /// Returns a raw uint rather than a typed status.
        /// </summary>
        uint StatusSimpleGet();
        void ValidQualitiesClear();
    }
}
