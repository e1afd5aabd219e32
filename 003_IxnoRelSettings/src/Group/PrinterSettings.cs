/*
 * Keeps the printer part of the settings: the printer preset name, the copy count, three on/off
 * options and six list-valued options whose allowed values come from the printer object in
 * `Setup`. `Initialize` must run after construction, because defaults and every list refresh read
 * `setup.Printer`. Choosing a printer reloads its preset and rebuilds each option list and its
 * default. Changing media name, paper source or bidirectional source rebuilds the quality list,
 * and changing media destination rebuilds the folding style list. On load and save the six
 * list-valued settings are handled apart from the rest, after the printer is updated, so they are
 * read against the lists of the printer now chosen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AMS.Profile;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using TELSALIA.Logic;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper;

namespace IxnoRel.Settings.Group
{
	public class PrinterSettings : WithModeBaseSettings
	{
		/// <summary>
		/// Bundles the printer, scanner and scanner settings objects; `IsValid` is true only when
		/// all three are set.
		/// </summary>
		public struct Setup
		{
			public IPrinterPropertyInterface Printer { get; set; }
			public IScannerPropertyInterface Scanner { get; set; }
			public ScannerSettings ScannerSettings { get; set; }

			public bool IsValid => Printer != null && Scanner != null && ScannerSettings != null;
		}

		public static string SectionName { get; } = "PRINTER";
		internal Setup setup;
		/// <summary>
		/// The six list-valued settings whose allowed values come from the loaded printer; load,
		/// save and history code subtract them from `ParamsWithNullArg` and handle them on their
		/// own.
		/// </summary>
		private List<EnumSetting<string>> SpecialEnumSettings;
		public SimpleSetting<string> Printer;
		public RangeSetting<int> Copies;
		public SimpleSetting<bool> CompensateForMargins;
		public SimpleSetting<bool> ReverseOrder;
		public SimpleSetting<bool> Nesting;
		public EnumSetting<string> MediaName;
		public EnumSetting<string> Quality;
		public EnumSetting<string> PaperSource;
		public EnumSetting<string> BidirMediaSourceName;
		public EnumSetting<string> MediaDestination;
		public EnumSetting<string> FoldingStyle;
		/// <summary>
		/// Name for which `OnPrinterChanged` last ran `UpdatePrinter`, so setting the same name
		/// again does not reload the preset.
		/// </summary>
		private string currentPrinter;

		public string JobName { get; set; }
		/// <summary>
		/// Rebuilt on each access: only the list-valued settings whose current list has at least
		/// one entry.
		/// </summary>
		private List<EnumSetting<string>> ActiveSpecialEnumSettings => SpecialEnumSettings.Where(x => x.ValidEnums != null && x.ValidEnums.Count > 0).ToList();
		public List<string> BidirMediaSourcesMedia { get; internal set; }
		public List<double> BidirMediaSourcesWidth { get; private set; }

		/// <summary>
		/// `setup` is still empty here, so nothing that reads `setup.Printer` may run until
		/// `Initialize`.
		/// </summary>
		public PrinterSettings() : base(SectionName)
		{
			CreateProperties();
			AddPropertyEventHandlers();
		}

		/// <summary>
		/// Order matters: `UpdatePrinter(false)` fills the option lists without loading a preset,
		/// `Reset` applies defaults, then `FilterPrinters` makes sure the printer name is one the
		/// printer object offers. An invalid setup only breaks into the debugger and then carries
		/// on.
		/// </summary>
		public void Initialize(Setup setup)
		{
			this.setup = setup;

			if (!setup.IsValid)
			{
				Debugger.Break();
			}

			UpdatePrinter(false);
			Reset();
			FilterPrinters();
			// Any change in the scanner's settings reruns the printer filtering.
			setup.ScannerSettings.Scanner.ParamChanged += (_, __) => FilterPrinters();
		}

		private void CreateProperties()
		{
			// Each setting is passed to `AddToAllParams` as soon as it is created.
			AddToAllParams(Printer = SimpleSetting<string>.CreateNew(PARAMETER_ID.PRINTER_PRINTER, PARAMETER_ID.PRINTER_PRINTER_IN_PRESET, true));
			AddToAllParams(Copies = RangeSetting<int>.CreateNew(PARAMETER_ID.PRINTER_COPIES, PARAMETER_ID.PRINTER_COPIES_IN_PRESET, true));
			AddToAllParams(MediaName = EnumSetting<string>.CreateNew(PARAMETER_ID.PRINTER_MEDIANAME, PARAMETER_ID.PRINTER_MEDIANAME_IN_PRESET, true));
			AddToAllParams(Quality = EnumSetting<string>.CreateNew(PARAMETER_ID.PRINTER_QUALITY, PARAMETER_ID.PRINTER_QUALITY_IN_PRESET, true));
			AddToAllParams(PaperSource = EnumSetting<string>.CreateNew(PARAMETER_ID.PRINTER_PAPERSOURCE, PARAMETER_ID.PRINTER_PAPERSOURCE_IN_PRESET, true));
			AddToAllParams(BidirMediaSourceName = EnumSetting<string>.CreateNew(PARAMETER_ID.PRINTER_BIDIRMEDIASOURCE, PARAMETER_ID.PRINTER_PAPERSOURCE_IN_PRESET, true));
			AddToAllParams(MediaDestination = EnumSetting<string>.CreateNew(PARAMETER_ID.PRINTER_MEDIADESTINATION, PARAMETER_ID.PRINTER_MEDIADESTINATION_IN_PRESET, true));
			AddToAllParams(FoldingStyle = EnumSetting<string>.CreateNew(PARAMETER_ID.PRINTER_FOLDINGSTYLE, PARAMETER_ID.PRINTER_FOLDINGSTYLE_IN_PRESET, true));
			AddToAllParams(CompensateForMargins = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PRINTER_COMPENSATEFORMARGINS, PARAMETER_ID.PRINTER_COMPENSATEFORMARGINS_IN_PRESET, false));
			AddToAllParams(ReverseOrder = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PRINTER_REVERSEORDER, PARAMETER_ID.PRINTER_REVERSEORDER_IN_PRESET, false));
			AddToAllParams(Nesting = SimpleSetting<bool>.CreateNew(PARAMETER_ID.PRINTER_NESTING, PARAMETER_ID.PRINTER_NESTING_IN_PRESET, false));
			// All eleven settings; the load and save paths remove `SpecialEnumSettings` from this
			// array to get the ones handled generically.
			ParamsWithNullArg = new ISettingPersistance[]
			{
				Printer, Copies,
				CompensateForMargins, ReverseOrder, Nesting,
				MediaName, Quality,
				PaperSource, BidirMediaSourceName,
				MediaDestination, FoldingStyle
			};

			SpecialEnumSettings = new List<EnumSetting<string>>()
			{
				MediaName, Quality,
				PaperSource, BidirMediaSourceName,
				MediaDestination, FoldingStyle
			};
		}

		/// <summary>
		/// Printer and list-valued handlers are attached before the base class attaches its own.
		/// </summary>
		protected override void AddPropertyEventHandlers()
		{
			Printer.ParamChanged += OnPrinterChanged;
			MediaName.ParamChanged += OnMediaNameChanged;
			Quality.ParamChanged += OnQualityChanged;
			PaperSource.ParamChanged += OnPaperSourceChanged;
			BidirMediaSourceName.ParamChanged += BidirMediaSource_ParamChanged;
			MediaDestination.ParamChanged += OnMediaDestinationChanged;
			FoldingStyle.ParamChanged += OnFoldingStyleChanged;
			base.AddPropertyEventHandlers();
		}

		public override void Reset()
		{
			Reset(false);
		}

		public override void UseDefaultSettings()
		{
			Reset(true);
		}

		/// <summary>
		/// `Reset()` keeps the printer as loaded, while `UseDefaultSettings` also reloads the
		/// preset. `UpdatePrinter` works on the printer value from before the reset, and `DoReset`
		/// then sets `Printer` back to its default silently, so `OnPrinterChanged` does not run
		/// here.
		/// </summary>
		private void Reset(bool loadPrinter)
		{
			SetDefaults();
			UpdatePrinter(loadPrinter);
			DoReset();
		}

		private void SetDefaults()
		{
			Printer.SetDefault(setup.Printer.DefaultPrintername());
			CompensateForMargins.SetDefault(true);
			ReverseOrder.SetDefault(false);
			Nesting.SetDefault(false);
		}

		/// <summary>
		/// Every reset uses `Never`, so no change handlers run. A list-valued setting is reset only
		/// when it has no list at all; one with a list already had its default and value fixed by
		/// its update method.
		/// </summary>
		private void DoReset()
		{
			Printer.Reset(ParameterNotifyType.Never);
			Copies.Reset(ParameterNotifyType.Never);
			if (MediaName.ValidEnums == null)
			{
				MediaName.Reset(ParameterNotifyType.Never);
			}
			if (Quality.ValidEnums == null)
			{
				Quality.Reset(ParameterNotifyType.Never);
			}
			if (PaperSource.ValidEnums == null)
			{
				PaperSource.Reset(ParameterNotifyType.Never);
			}
			if (BidirMediaSourceName.ValidEnums == null)
			{
				BidirMediaSourceName.Reset(ParameterNotifyType.Never);
			}
			if (MediaDestination.ValidEnums == null)
			{
				MediaDestination.Reset(ParameterNotifyType.Never);
			}
			if (FoldingStyle.ValidEnums == null)
			{
				FoldingStyle.Reset(ParameterNotifyType.Never);
			}
			CompensateForMargins.Reset(ParameterNotifyType.Never);
			ReverseOrder.Reset(ParameterNotifyType.Never);
			Nesting.Reset(ParameterNotifyType.Never);
		}

		private void FilterPrinters()
		{
			// The printer object takes the scanner's software option and is cleared before its
			// preset list is checked.
			setup.Printer.SoftwareOption = setup.Scanner.SoftwareOption;
			setup.Printer.Clear();
			// A stored printer that is still offered is kept as it is. Otherwise the first
			// preset of the default printer is chosen, then the first preset of any mode, and an empty list
			// clears the printer name.
			if (setup.Printer.PrinterPresets.Contains(Printer.Value))
			{
				return;
			}
			// Example: presets "A" and "B" with only "B" flagged `Default` and a stored value "C"
			// gives "B".
			var p = setup.Printer.PrinterPresets.Where(x => setup.Printer.GetPrinterMode(x).HasFlag(PrinterModeType.Default)).FirstOrDefault();

			if (!string.IsNullOrEmpty(p))
			{
				Printer.Value = p;
				return;
			}

			if (setup.Printer.PrinterPresets.Count == 0)
			{
				Printer.Value = "";
				return;
			}

			// Presets exist but none carries the `Default` flag, so the first one is used.
			Printer.Value = setup.Printer.PrinterPresets.First();
		}

		/// <summary>
		/// Example: application name "App" and text "Scan" give "App - Scan". Empty text gives the
		/// application name, or "" if that is null. An empty application name gives the text alone.
		/// </summary>
		public static string CreateJobName(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return SystemOptions.ApplicationName ?? "";
			}
			if (string.IsNullOrEmpty(SystemOptions.ApplicationName))
			{
				return text;
			}
			return SystemOptions.ApplicationName + " - " + text;
		}

		/// <summary>
		/// Only a real change of name reloads the preset and rebuilds the lists.
		/// </summary>
		private void OnPrinterChanged(object sender, EventArgsSetting a)
		{
			if (currentPrinter == Printer.Value)
			{
				return;
			}
			currentPrinter = Printer.Value;
			UpdatePrinter(true);
		}

		/// <summary>
		/// The localized value is sent to the printer only if the printer reports support for it.
		/// The folding style list is rebuilt either way.
		/// </summary>
		private void OnFoldingStyleChanged(object sender, EventArgsSetting e)
		{
			if (setup.Printer.IsFoldingStyleSupported)
			{
				setup.Printer.FoldingStyle = FoldingStyle.ValueLocalized;
			}

			UpdateFoldingStyle();
		}

		/// <summary>
		/// The destination list is rebuilt, and so is the folding style list.
		/// </summary>
		private void OnMediaDestinationChanged(object sender, EventArgsSetting e)
		{
			if (setup.Printer.IsMediaDestinationSupported)
			{
				setup.Printer.MediaDestination = MediaDestination.ValueLocalized;
			}
			UpdateMediaDestination();
			UpdateFoldingStyle();
		}

		/// <summary>
		/// Each of media name, paper source and bidirectional source sends its value to the printer
		/// and then rebuilds the quality list.
		/// </summary>
		private void OnMediaNameChanged(object sender, EventArgsSetting a)
		{
			if (setup.Printer.IsMediaNameSupported)
			{
				setup.Printer.MediaName = MediaName.ValueLocalized;
			}

			UpdateQuality();
		}

		private void OnPaperSourceChanged(object sender, EventArgsSetting a)
		{
			if (setup.Printer.IsPaperSourceSupported)
			{
				setup.Printer.PaperSource = PaperSource.ValueLocalized;
			}
			UpdateQuality();
		}

		private void BidirMediaSource_ParamChanged(object sender, EventArgsSetting e)
		{
			if (setup.Printer.IsBidirMediaSourcesSupported)
			{
				setup.Printer.BidirMediaSourceName = BidirMediaSourceName.ValueLocalized;
			}
			UpdateQuality();
		}

		/// <summary>
		/// Quality has no dependent lists, so it only sends its value to the printer.
		/// </summary>
		private void OnQualityChanged(object sender, EventArgsSetting a)
		{
			if (setup.Printer.IsQualitySupported)
			{
				setup.Printer.Quality = Quality.ValueLocalized;
			}
		}

		/// <summary>
		/// Does nothing while no printer name is set. Lists are rebuilt in a fixed order: quality,
		/// paper source, bidirectional sources, copies, media names, destination, folding style.
		/// </summary>
		public void UpdatePrinter(bool loadPrinter)
		{
			if (string.IsNullOrEmpty(Printer.Value))
			{
				return;
			}
			if (loadPrinter)
			{
				setup.Printer.LoadPreset(Printer.Value, false);
			}

			UpdateQuality();
			UpdatePaperSource();
			UpdateBidirMediaSources();
			UpdateCopies();
			UpdateMediaNames();
			UpdateMediaDestination();
			UpdateFoldingStyle();
		}

		/// <summary>
		/// History is off while the list and default change, so this correction is not recorded.
		/// With no qualities the default and value become "". Otherwise the default is the first
		/// entry matching "Fast", then "Draft" (case-insensitive), else the first entry. Example:
		/// ["High", "draft", "Normal"] gives "draft". A value still in the list is kept; any other
		/// value falls back to the default.
		/// </summary>
		private void UpdateQuality()
		{
			// Clears the printer's stored quality list before it is read again.
			setup.Printer.ValidQualitiesClear();
			Quality.SetValidEnumsUnfiltered(setup.Printer?.ValidQualities);
			Quality.UseHistory = false;
			if (Quality.ValidEnums == null || Quality.ValidEnums.Count <= 0)
			{
				Quality.SetDefault("");
				Quality.Reset(ParameterNotifyType.IfChanged);
			}
			else
			{
				var s = Quality.ValidEnums.First();
				var list = new[] { "Fast", "Draft" };
				foreach (var match in list)
				{
					if (Quality.ValidEnums.Any(x => x.Equals(match, StringComparison.OrdinalIgnoreCase)))
					{
						s = Quality.ValidEnums.First(x => x.Equals(match, StringComparison.OrdinalIgnoreCase));
						break;
					}
				}
				Quality.SetDefault(s);
				if (!Quality.ValidEnums.Contains(Quality.Value))
				{
					Quality.Reset(ParameterNotifyType.IfChanged);
				}
			}
			Quality.UseHistory = true;
		}

		/// <summary>
		/// Same pattern as quality, but the default is simply the first paper source.
		/// </summary>
		private void UpdatePaperSource()
		{
			PaperSource.SetValidEnumsUnfiltered(setup.Printer?.ValidPaperSources);
			PaperSource.UseHistory = false;
			if (PaperSource.ValidEnums == null || PaperSource.ValidEnums.Count <= 0)
			{
				PaperSource.SetDefault("");
				PaperSource.Reset(ParameterNotifyType.IfChanged);
			}
			else
			{
				PaperSource.SetDefault(PaperSource.ValidEnums[0]);
				if (!PaperSource.ValidEnums.Contains(PaperSource.Value))
				{
					PaperSource.Reset(ParameterNotifyType.IfChanged);
				}
			}
			PaperSource.UseHistory = true;
		}

		/// <summary>
		/// The earlier history flag is restored rather than forced on. Example: with the range
		/// 1..10, a stored 15 becomes 10 and 0 becomes 1.
		/// </summary>
		private void UpdateCopies()
		{
			bool useHistory = Copies.UseHistory;
			Copies.UseHistory = false;
			Copies.SetRange(1, 10, 1);
			Copies.SetDefault(1);
			Copies.Value = Math.Max(Copies.Min, Math.Min(Copies.Max, Copies.Value));
			Copies.UseHistory = useHistory;
		}

		/// <summary>
		/// The default is the printer's own default media name, or the first valid name when that
		/// is empty.
		/// </summary>
		public void UpdateMediaNames()
		{
			MediaName.SetValidEnumsUnfiltered(setup.Printer?.ValidMediaNames);
			MediaName.UseHistory = false;
			if (MediaName.ValidEnums == null || MediaName.ValidEnums.Count <= 0)
			{
				MediaName.SetDefault("");
				MediaName.Reset(ParameterNotifyType.IfChanged);
			}
			else
			{
				var s = setup.Printer.DefaultMediaName;
				if (string.IsNullOrEmpty(s))
				{
					s = MediaName.ValidEnums[0];
				}
				MediaName.SetDefault(s);
				if (!MediaName.ValidEnums.Contains(MediaName.Value))
				{
					MediaName.Reset(ParameterNotifyType.IfChanged);
				}
			}
			MediaName.UseHistory = true;
		}

		/// <summary>
		/// Besides the names, this fills `BidirMediaSourcesMedia` (localized) and
		/// `BidirMediaSourcesWidth` (hardcoded) from the printer. Both become empty lists when
		/// there are no sources.
		/// </summary>
		public void UpdateBidirMediaSources()
		{
			BidirMediaSourceName.SetValidEnumsUnfiltered(setup.Printer?.ValidBidirMediaSourcesName);
			BidirMediaSourceName.UseHistory = false;
			if (BidirMediaSourceName.ValidEnums == null || BidirMediaSourceName.ValidEnums.Count <= 0)
			{
				BidirMediaSourcesMedia = new List<string>();
				BidirMediaSourcesWidth = new List<double>();
				BidirMediaSourceName.SetDefault("");
				BidirMediaSourceName.Reset(ParameterNotifyType.IfChanged);
			}
			else
			{
				BidirMediaSourcesMedia = setup.Printer?.ValidBidirMediaSourcesMedia.Localized;
				BidirMediaSourcesWidth = setup.Printer?.ValidBidirMediaSourcesWidth.Hardcoded;
				BidirMediaSourceName.SetDefault(BidirMediaSourceName.ValidEnums[0]);
				if (!BidirMediaSourceName.ValidEnums.Contains(BidirMediaSourceName.Value))
				{
					BidirMediaSourceName.Reset(ParameterNotifyType.IfChanged);
				}
			}
			BidirMediaSourceName.UseHistory = true;
		}

		/// <summary>
		/// Same pattern as paper source: an empty list gives "", otherwise the first destination is
		/// the default.
		/// </summary>
		private void UpdateMediaDestination()
		{
			MediaDestination.SetValidEnumsUnfiltered(setup.Printer?.ValidMediaDestinations);
			MediaDestination.UseHistory = false;
			if (MediaDestination.ValidEnums == null || MediaDestination.ValidEnums.Count <= 0)
			{
				MediaDestination.SetDefault("");
				MediaDestination.Reset(ParameterNotifyType.IfChanged);
			}
			else
			{
				MediaDestination.SetDefault(MediaDestination.ValidEnums[0]);
				if (!MediaDestination.ValidEnums.Contains(MediaDestination.Value))
				{
					MediaDestination.Reset(ParameterNotifyType.IfChanged);
				}
			}
			MediaDestination.UseHistory = true;
		}

		/// <summary>
		/// Same pattern for folding styles. It runs again whenever the destination changes.
		/// </summary>
		private void UpdateFoldingStyle()
		{
			FoldingStyle.SetValidEnumsUnfiltered(setup.Printer?.ValidFoldingStyles);
			FoldingStyle.UseHistory = false;
			if (FoldingStyle.ValidEnums == null || FoldingStyle.ValidEnums.Count <= 0)
			{
				FoldingStyle.SetDefault("");
				FoldingStyle.Reset(ParameterNotifyType.IfChanged);
			}
			else
			{
				FoldingStyle.SetDefault(FoldingStyle.ValidEnums[0]);
				if (!FoldingStyle.ValidEnums.Contains(FoldingStyle.Value))
				{
					FoldingStyle.Reset(ParameterNotifyType.IfChanged);
				}
			}
			FoldingStyle.UseHistory = true;
		}

		/// <summary>
		/// A preset without this section adds no actions. Generic settings go through
		/// `LoadSettingsToHistory`. Each list-valued setting adds a history action only when the
		/// preset holds a value for it. The result is true on every path.
		/// </summary>
		public bool LoadPresetToHistory(IReadOnlyProfile profile, string presetsection, List<HistoryAction> historyActions)
		{
			if (!profile.GetSectionNames().Contains(presetsection))
			{
				return true;
			}
			var allWithoutSpecial = ParamsWithNullArg.Except(SpecialEnumSettings).ToList();
			LoadSettingsToHistory(profile, presetsection, historyActions, allWithoutSpecial);

			foreach (var item in SpecialEnumSettings)
			{
				var s = item.LoadSetting(profile, presetsection);
				if (s != null)
				{
					item.AddValueToHistory(s, historyActions);
				}
			}
			return true;
		}

		/// <summary>
		/// Flags are only ever set, never cleared. Paper source and bidirectional source share
		/// `MediaSource`, and media name sets `ColorManagement`. The else-if chain stops at the
		/// first stored setting because any one of them sets `PrintOther`. The result is always
		/// true.
		/// </summary>
		public bool CheckPresetGroups(IReadOnlyProfile profile, string presetsection, ref PresetGroups presetGroupes)
		{
			if (Printer.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.Printer = true;
			}
			if (Copies.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.Copies = true;
			}
			if (Quality.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.Quality = true;
			}
			if (PaperSource.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.MediaSource = true;
			}
			if (BidirMediaSourceName.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.MediaSource = true;
			}
			if (MediaName.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.ColorManagement = true;
			}
			if (MediaDestination.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.PrintOther = true;
			}
			else if (FoldingStyle.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.PrintOther = true;
			}
			else if (Nesting.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.PrintOther = true;
			}
			else if (ReverseOrder.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.PrintOther = true;
			}
			if (CompensateForMargins.LoadSetting(profile, presetsection) != null)
			{
				presetGroupes.PrintOther = true;
			}
			return true;
		}

		/// <summary>
		/// Generic settings, including `Printer`, load first. `FilterPrinters` then corrects the
		/// name, and `UpdatePrinter(true)` loads that preset and its lists. Only after that are the
		/// list-valued settings read, and only those whose list is non-empty.
		/// </summary>
		public override void LoadSettings(IReadOnlyProfile profile, bool bNotify)
		{
			var allWithoutSpecial = ParamsWithNullArg.Except(SpecialEnumSettings).ToList();
			LoadSettings(profile, bNotify, allWithoutSpecial);

			FilterPrinters();
			UpdatePrinter(true);

			foreach (var item in ActiveSpecialEnumSettings)
			{
				item.LoadSetting(profile, SectionSettings, bNotify);
			}

			// A name still missing from the presets is reset to its default without notifying.
			if (!setup.Printer.PrinterPresets.Any(p => p.Equals(Printer.Value)))
			{
				Printer.Reset(ParameterNotifyType.Never);
			}
		}

		/// <summary>
		/// List-valued settings with an empty or missing list are not written.
		/// </summary>
		public override void SaveSettings(IProfile profile)
		{
			var allWithoutSpecial = ParamsWithNullArg.Except(SpecialEnumSettings).ToList();
			SaveSettings(profile, allWithoutSpecial);

			foreach (var item in ActiveSpecialEnumSettings)
			{
				item.SaveSetting(profile, SectionSettings);
			}
		}
	}
}
