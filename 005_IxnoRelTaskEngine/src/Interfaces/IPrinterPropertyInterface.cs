/*
 * Extends the string-keyed property contract with typed printer members: printer and preset lists,
 * media, margins, quality, folding and color space settings. Most settings come with an
 * Is...Supported flag or a Valid... enumeration of allowed values. Asynchronous members cover job
 * cancelling, calibration, USB cleanup, queue reading and printer list refresh. Two events signal
 * changes to the printer profile list and to the list of found printers.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using IxnoRel.TaskEngine.Property;
using TELSALIA.Logic.TaskWrapper.Printer;


namespace IxnoRel.TaskEngine.Interfaces {
	public interface IPrinterPropertyInterface : IBasePropertyInterface {
		int Copies { get; set; }
		string DefaultMediaName { get; }
		string FoldingStyle { get; set; }
		/// <summary>
		/// Write-only, with no getter, unlike the other settings in this contract.
		/// </summary>
		int IncludedMargins { set; }
		bool IsBiDirectionalCommunicationSupported { get; }
		bool IsBiDirectionalCommunicationUp { get; }
		bool IsColorPrinter { get; }
		bool IsCollateSupported { get; }
		bool IsFoldingStyleSupported { get; }
		bool IsIncludedMarginsSupported { get; }
		bool IsMarginsSupported { get; }
		bool IsMediaDestinationSupported { get; }
		bool IsMediaNameSupported { get; }
		bool IsPaperSourceSupported { get; }
		bool IsQualitySupported { get; }
		/// <summary>
		/// Margins have only getters here, so they can't be set through these typed members.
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
		EnumerationResult<string> ValidFoldingStyles { get; }
		EnumerationResult<string> ValidMediaDestinations { get; }
		EnumerationResult<string> ValidMediaNames { get; }
		EnumerationResult<string> ValidPaperSources { get; }
		ReadOnlyCollection<PrinterColorSpaceType> ValidPrinterColorSpaces { get; }
		EnumerationResult<string> ValidQualities { get; }
		/// <summary>
		/// Bidirectional media sources come as three enumerations: by name, by media and by width,
		/// with the width typed double.
		/// </summary>
		EnumerationResult<string> ValidBidirMediaSourcesName { get; }
		EnumerationResult<string> ValidBidirMediaSourcesMedia { get; }
		EnumerationResult<double> ValidBidirMediaSourcesWidth { get; }
		bool IsBidirMediaSourcesSupported { get; }
		string BidirMediaSourceName { get; set; }
		event EventHandler NotifyPrinterProfileListChanged;
		event EventHandler FoundPrintersChanged;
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
		bool IsDeletable(string profileName);
		bool IsHPPrinter();
		void LoadPreset(string presetName, bool allow);
		/// <summary>
		/// Converts between localized and non-localized media names; the reverse direction takes an
		/// extra sDefault argument.
		/// </summary>
		string MediaNameFromLocalized(string sLocalized);
		string MediaNameToLocalized(string sNonLocalized, string sDefault);
		/// <summary>
		/// Has the EventHandler signature, so it can be subscribed directly to an event.
		/// </summary>
		void OnPresetsChanged(object sender, EventArgs e);
		bool PrinterPresetExists(string presetName);
		Task RefreshPrinterList();
		void SavePreset(string presetName, string type);
		uint StatusSimpleGet();
		void ValidQualitiesClear();
	}
}
