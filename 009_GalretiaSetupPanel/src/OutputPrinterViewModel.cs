/*
 * Keeps the printer section of a setup panel in step with printer and destination settings, in
 * both directions. Each menu object raises PropertyChanged with a name such as "Quality.Selected".
 * OnPropertyChanged(object, ...) then writes that choice into PrinterParams or DestinationParams
 * and raises the same name again for the view. In the other direction, InitializeEngine hooks
 * setting, state-machine and profile-list events, and the Update* methods rebuild each menu's
 * entries, selection, visibility and enabling from the settings. FileMode must be set before
 * InitializeEngine and keep its value until disposal, because it picks the file or scan objects
 * that the settings come from and decides which events are hooked and unhooked. A Windows Forms
 * timer polls every three seconds while the printer supports bidirectional communication.
 */
namespace Galretia.SetupPanel
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using System.Windows.Forms;
  using Galretia.Errors;
  using IxnoRel.Primitives;
  using IxnoRel.Settings.Group;
  using IxnoRel.Settings.Item;
  using IxnoRel.StateMachine;
  using IxnoRel.StateMachine.ColorManagement;
  using IxnoRel.TaskEngine;
  using IxnoRel.TaskEngine.ExtensionMethods;
  using IxnoRel.TaskEngine.Interfaces;
  using IxnoRel.TaskEngine.Property;
  using IxnoRel.TaskEngine.StatusInterface;
  using SetupPanel.Properties;

  /// <summary>
  /// Owns the status timer and the event subscriptions made in InitializeEngine, and Dispose(true)
  /// releases both.
  /// </summary>
  public class OutputPrinterViewModel: INotifyPropertyChanged, IDisposable
  {
    /// <summary>
    /// Set once Dispose has run. It also makes AllowPrinterTimer false, so the timer is not started
    /// again.
    /// </summary>
    bool disposed;
    /// <summary>
    /// True after InitializeEngine. DisconnectEngine does nothing while it is false, so disposing
    /// an instance that was never connected touches no engine object.
    /// </summary>
    bool engineInitialized;

    /// <summary>
    /// These four engine objects stay null until InitializeEngine, and most members dereference
    /// them without a check.
    /// </summary>
    internal GalretiaFileOperations fileOperations;
    internal GalretiaScanOperations scanOperations;
    internal GalretiaGeneralOperations generalOperations;
    internal StateMachine stateMachine;

    /// <summary>
    /// Guards printerStatusTimer across UpdatePrinterTimer, the tick handler and Dispose.
    /// </summary>
    readonly object printerTimerLock = new object();
    /// <summary>
    /// Time of the last UpdatePanelEnabling(false), which happens on each printer refresh. The
    /// 30-second wait for bidirectional communication is measured from here.
    /// </summary>
    DateTime printerChangedTimestamp;
    NotifyingStringMenu printerMenu;
    /// <summary>
    /// Created on the first UpdatePrinterTimer call that allows polling, then reused. Being a
    /// Windows Forms timer, it ticks on the UI thread.
    /// </summary>
    Timer printerStatusTimer;

    NotifyingString infoHeader;
    NotifyingString infoStatus;
    NotifyingString infoMedia;
    NotifyingString infoInkLevel;
    NotifyingMenu<int> noOfCopies;
    NotifyingStringMenu qualityMenu;
    NotifyingStringMenu mediaSource;
    NotifyingStringMenu bidirMediaSource;
    NotifyingMenu<ColorManagementType> colorManager;
    NotifyingStringMenu printMediaName;
    NotifyingStringMenu clcColorProfile;
    NotifyingStringMenu iccColorInputFile;
    NotifyingStringMenu iccColorOutputFile;
    NotifyingMenu<IccRenderIntentType> iccColorRenderIntent;
    NotifyingMenu<bool> compensateForMargin;
    NotifyingStringMenu mediaDestination;
    NotifyingStringMenu foldingStyle;
    NotifyingMenu<bool> nesting;
    NotifyingMenu<bool> reverseOrder;

    /// <summary>
    /// Order matters: UpdateColorManagement keeps only the first entry (OFF) through Take(1) when
    /// CLC and ICC are not supported.
    /// </summary>
    public readonly List<Tuple<ColorManagementType, string>> ColorManagementTuples = new List<Tuple<ColorManagementType, string>>
    {
      new Tuple<ColorManagementType, string>(ColorManagementType.OFF,
        Resources.OutputPrinterControl_SelectedColorManagementProfile_None),
      new Tuple<ColorManagementType, string>(ColorManagementType.ICC,
        Resources.OutputPrinterControl_SelectedColorManagementProfile_ICC),
      new Tuple<ColorManagementType, string>(ColorManagementType.CLC,
        Resources.OutputPrinterControl_SelectedColorManagementProfile_CLC)
    };

    /// <summary>
    /// The constructor selects the first entry, so perceptual is the initial render intent.
    /// </summary>
    public readonly List<Tuple<IccRenderIntentType, string>> IccRenderIntentTuples = new List<Tuple<IccRenderIntentType, string>>
    {
      new Tuple<IccRenderIntentType, string>(IccRenderIntentType.PERCEPTUAL,
        Resources.RenderingIntentPerceptual),
      new Tuple<IccRenderIntentType, string>(IccRenderIntentType.SATURATION,
        Resources.RenderingIntentSaturation),
      new Tuple<IccRenderIntentType, string>(IccRenderIntentType.RELATIVE_COLORIMETRIC,
        Resources.RenderingIntentRelativeColorimetric),
      new Tuple<IccRenderIntentType, string>(IccRenderIntentType.ABSOLUTE_COLORIMETRIC,
        Resources.RenderingIntentAbsoluteColorimetric)
    };

    /// <summary>
    /// Each assignment goes through a property setter that hooks the menu's PropertyChanged to
    /// OnPropertyChanged. The string given to each menu is the prefix that OnPropertyChanged
    /// switches on. For example, QualityMenu is built as "Quality", so it reports
    /// "Quality.Selected". If the two names drift apart, that menu's choice is no longer written to
    /// any setting.
    /// </summary>
    public OutputPrinterViewModel()
    {
      PrinterMenu = new NotifyingStringMenu("PrinterMenu");
      InfoHeader = new NotifyingString("InfoHeader");
      InfoStatus = new NotifyingString("InfoStatus");
      InfoMedia = new NotifyingString("InfoMedia");
      InfoInkLevel = new NotifyingString("InfoInkLevel");
      NoOfCopies = new NotifyingMenu<int>("NoOfCopies");
      QualityMenu = new NotifyingStringMenu("Quality");
      MediaSource = new NotifyingStringMenu("MediaSource");
      BidirMediaSource = new NotifyingStringMenu("BidirMediaSource");
      ColorManager = new NotifyingMenu<ColorManagementType>("ColorManager");
      PrintMediaName = new NotifyingStringMenu("PrintMediaName");
      CLCColorProfile = new NotifyingStringMenu("CLCColorProfile");
      ICCColorInputFile = new NotifyingStringMenu("ICCColorInputFile");
      ICCColorOutputFile = new NotifyingStringMenu("ICCColorOutputFile");
      // Only the fixed lists are filled here. The other menus get their entries from the Update*
      // methods after InitializeEngine.
      ICCColorRenderIntent = new NotifyingMenu<IccRenderIntentType>("ICCColorRenderIntent")
      {
        Entries = IccRenderIntentTuples,
        Selected = IccRenderIntentTuples[0].Item2
      };
      // The boolean menus start on their "No" entry until the printer settings are copied in.
      CompensateForMargin = new NotifyingMenu<bool>("CompensateForMargin")
      {
        Entries = new List<Tuple<bool, string>>
          {
            new Tuple<bool, string>(false, Resources.OutputPrinterControl_MarginsNo),
            new Tuple<bool, string>(true, Resources.OutputPrinterControl_MarginsYes)
          },
        Selected = Resources.OutputPrinterControl_MarginsNo
      };
      MediaDestination = new NotifyingStringMenu("MediaDestination");
      FoldingStyle = new NotifyingStringMenu("FoldingStyle");
      Nesting = new NotifyingMenu<bool>("Nesting")
      {
        Entries = new List<Tuple<bool, string>>
          {
            Tuple.Create(false, Resources.OutputPrinterControl_NestingNo),
            Tuple.Create(true, Resources.OutputPrinterControl_NestingYes)
          },
        Selected = Resources.OutputPrinterControl_NestingNo
      };
      ReverseOrder = new NotifyingMenu<bool>("ReverseOrder")
      {
        Entries = new List<Tuple<bool, string>>
          {
            Tuple.Create(false, Resources.OutputPrinterControl_ReverseOrderNo),
            Tuple.Create(true, Resources.OutputPrinterControl_ReverseOrderYes)
          },
        Selected = Resources.OutputPrinterControl_ReverseOrderNo
      };
    }

    /// <summary>
    /// The finalizer passes false, so only the disposed flag is set. The timer and the event
    /// handlers are released only through Dispose().
    /// </summary>
    ~OutputPrinterViewModel()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// A second call returns at once. The timer is disposed under the same lock that
    /// UpdatePrinterTimer and the tick handler take.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposed)
      {
        return;
      }

      if (disposing)
      {
        lock (printerTimerLock)
        {
          printerStatusTimer?.Dispose();
        }

        DisconnectEngine();
      }

      disposed = true;
    }

    /// <summary>
    /// Undoes the subscriptions made in InitializeEngine. FileMode, read at this moment, selects
    /// which set is removed, and AdjustParams and ColorManagement depend on it too. FileMode must
    /// therefore still hold the value it had at InitializeEngine, or some handlers stay attached.
    /// </summary>
    void DisconnectEngine()
    {
      if (!engineInitialized)
        return;
      if (FileMode)
      {
        fileOperations.DestinationSettings.ParamChanged -= OnDestinationParamChanged;
      }
      else
      {
        scanOperations.DestinationSettings.ParamChanged -= OnDestinationParamChanged;
        generalOperations.PreferenceSettings.BatchMode.ParamChanged -= UpdateColorManagement;
        stateMachine.NotifyEntryEditScan -= UpdateColorManagement;
        stateMachine.NotifyExitEditScan -= UpdateColorManagement;
        stateMachine.NotifyEntryEmptyScan -= UpdateColorManagement;
        stateMachine.NotifyExitEmptyScan -= UpdateColorManagement;
      }
      AdjustParams.ScanMode.ParamChanged -= UpdateColorManagement;
      generalOperations.PrinterSettings.ParamChanged -= OnPrinterSettingChanged;
      PrinterSpecs.NotifyPrinterProfileListChanged -= UpdatePrinter;
      PrinterSpecs.FoundPrintersChanged -= UpdatePrinter;
      ColorManagement.NotifyClcProfileListChanged -= UpdateCLCProfile;
      ColorManagement.NotifyOutputIccProfileListChanged -= UpdateICCColorInputFile;
    }

    public bool FileMode { get; set; }

    public IPrinterPropertyInterface PrinterSpecs { get; internal set; }

    public RemoteHandler Remote => generalOperations.RemoteHandler;

    /// <summary>
    /// FileMode chooses between the file and the scan operation objects. Before InitializeEngine
    /// these getters dereference null fields.
    /// </summary>
    public AdjustBaseSettings AdjustParams => FileMode ? fileOperations.AdjustmentSettings : scanOperations.ScannerSettings;

    public DestinationSettings DestinationParams => FileMode ? fileOperations.DestinationSettings : scanOperations.DestinationSettings;

    GalretiaColorManagement ColorManagement => FileMode ? fileOperations.ColorManagement : scanOperations.ColorManagement;

    /// <summary>
    /// Unit context that MakeBiDirMediaSourceName uses to convert widths.
    /// </summary>
    GalretiaUnits UnderlyingUnits => FileMode ? GalretiaUnits.File : GalretiaUnits.ScanEdit;

    public PrinterSettings PrinterParams => generalOperations.PrinterSettings;

    /// <summary>
    /// Raised from the timer every three seconds while polling is allowed and the printer reports
    /// bidirectional support.
    /// </summary>
    public event EventHandler PrinterStatusTimerTickOccured;

    /// <summary>
    /// Polling needs all of the following: a ready engine, runtime rather than the designer, a
    /// destination other than Twain, bidirectional support and an undisposed instance. It is
    /// checked at each start and after each tick, so any condition turning false stops the timer at
    /// the next check.
    /// </summary>
    bool AllowPrinterTimer => BusinessEngine.IsInstanceReady &&
                              !LicenseManager.UsageMode.HasFlag(LicenseUsageMode.Designtime) &&
                              !DestinationParams.Destination.IsTwain() &&
                              PrinterSpecs.IsBiDirectionalCommunicationSupported &&
                              !disposed;

    /// <summary>
    /// Stops the timer and restarts it only if polling is still allowed. It runs after connection
    /// and after each printer refresh, so a printer without bidirectional support leaves the timer
    /// stopped.
    /// </summary>
    void UpdatePrinterTimer()
    {
      lock (printerTimerLock)
      {
        printerStatusTimer?.Stop();

        if (AllowPrinterTimer)
        {
          if (printerStatusTimer == null)
          {
            // 3000 ms between ticks.
            printerStatusTimer = new Timer { Interval = 3000 };
            printerStatusTimer.Tick += OnPrinterStatusTimerTick;
          }
          printerStatusTimer.Start();
        }
      }
    }

    /// <summary>
    /// The timer is stopped while the handlers run, so the next 3-second interval counts from the
    /// end of this tick. The finally block restarts it even if a handler throws, unless polling is
    /// no longer allowed.
    /// </summary>
    void OnPrinterStatusTimerTick(object sender, EventArgs e)
    {
      lock (printerTimerLock)
      {
        printerStatusTimer.Stop();
        try
        {
          // Rechecked on each tick because the selected printer can change between ticks.
          if (PrinterSpecs.IsBiDirectionalCommunicationSupported)
          {
            PrinterStatusTimerTickOccured?.Invoke(this, e);
          }
        }
        finally
        {
          if (AllowPrinterTimer)
          {
            printerStatusTimer.Start();
          }
        }
      }
    }

    /// <summary>
    /// One status refresh, in this order: the bidirectional wait check, which may reveal the
    /// printer menu or raise BidirTimeoutOccured, then the info texts, the media names and the
    /// bidirectional media sources.
    /// </summary>
    public void UpdatePrinterStatus()
    {
      UpdatePanelEnabling(true);
      UpdatePrinterInfo();
      UpdateColorMediaName();
      UpdateBiDirMediaSource();
    }

    /// <summary>
    /// Raised by UpdatePanelEnabling when more than 30 seconds pass after a printer refresh without
    /// bidirectional communication coming up. The printer menu is then shown anyway.
    /// </summary>
    public event EventHandler BidirTimeoutOccured;

    /// <summary>
    /// Returns early before InitializeEngine, when StatusInterface is null. It also returns when
    /// neither the header nor the status text is visible, so a hidden panel triggers no status
    /// Update.
    /// </summary>
    public void UpdatePrinterInfo()
    {
      if (StatusInterface == null)
        return;
      if (!InfoHeader.IsVisible && !InfoStatus.IsVisible)
        return;
      var status = StatusInterface;
      status.Update();

      InfoHeader.Value = status.MostSevereStatus.Description;
      InfoStatus.Value = status.MostSeverePrinterStatus.Description;
      // When the most severe media status compares at or below Warning, the media names are
      // listed, each followed by "|". For example, names A and B give "A|B|". A worse media state
      // shows its description instead.
      InfoMedia.Value = status.MostSevereMediaStatus.SeverityLevel <= StatusBase.Severity.Warning
        ? status.MediaNames.Aggregate(string.Empty, (current, name) => current + name + "|")
        : status.MostSevereMediaStatus.Description;
      InfoInkLevel.Value = status.MostSevereTonerStatus.Description;
    }

    /// <summary>
    /// Must run once, after FileMode is set and before most other members are used. It stores the
    /// engine objects, hooks the events, fills the folding style list, creates StatusInterface from
    /// PrinterSpecs and starts polling if allowed. The other menus are filled later by the Update*
    /// methods, for example on a PRINTER_PRINTER change.
    /// </summary>
    public void InitializeEngine(GalretiaFileOperations fileOps, GalretiaScanOperations scanOps, GalretiaGeneralOperations generalOps, StateMachine state)
    {
      // Set first, so that a later DisconnectEngine removes the subscriptions that follow.
      engineInitialized = true;
      stateMachine = state;
      fileOperations = fileOps;
      scanOperations = scanOps;
      generalOperations = generalOps;
      if (FileMode)
      {
        fileOperations.DestinationSettings.ParamChanged += OnDestinationParamChanged;
      }
      else
      {
        // Scan mode only: batch mode and entering or leaving the edit or empty scan states all
        // feed into whether the color management menu is enabled.
        generalOperations.PreferenceSettings.BatchMode.ParamChanged += UpdateColorManagement;
        scanOperations.DestinationSettings.ParamChanged += OnDestinationParamChanged;
        stateMachine.NotifyEntryEditScan += UpdateColorManagement;
        stateMachine.NotifyExitEditScan += UpdateColorManagement;
        stateMachine.NotifyEntryEmptyScan += UpdateColorManagement;
        stateMachine.NotifyExitEmptyScan += UpdateColorManagement;
      }
      AdjustParams.ScanMode.ParamChanged += UpdateColorManagement;
      generalOperations.PrinterSettings.ParamChanged += OnPrinterSettingChanged;
      FoldingStyle.Entries = PrinterParams.FoldingStyle.ValidEnumStrings;

      // PrinterSpecs is assigned only here. UpdatePrinter, the timer checks and the status
      // interface all read it.
      PrinterSpecs = generalOperations.PrinterPropertyInterface;
      PrinterSpecs.NotifyPrinterProfileListChanged += UpdatePrinter;
      PrinterSpecs.FoundPrintersChanged += UpdatePrinter;

      ColorManagement.NotifyClcProfileListChanged += UpdateCLCProfile;
      ColorManagement.NotifyOutputIccProfileListChanged += UpdateICCColorInputFile;

      StatusInterface = new PrinterStatusInterface(PrinterSpecs);

      // Nesting and reverse order start hidden in file mode. UpdateNesting and UpdateReverseOrder
      // later set their visibility from printer support alone.
      Nesting.IsVisible = !FileMode;
      ReverseOrder.IsVisible = !FileMode;
      UpdatePrinterTimer();
    }

    /// <summary>
    /// Adapter that lets the parameterless UpdateColorManagement serve as a setting or
    /// state-machine event handler.
    /// </summary>
    void UpdateColorManagement(object sender, EventArgsSetting e)
    {
      UpdateColorManagement();
    }

    /// <summary>
    /// CLC and ICC are offered only with a color scan mode and a color printer. In scan mode the
    /// scanner must also be able to scan color. Any null link along the way counts as unsupported.
    /// </summary>
    bool SupportClcAndIcc
    {
      get
      {
        var clcAndInput = FileMode || (scanOperations?.ScannerPropertyInterface.CanColor ?? false);

        return (AdjustParams?.ScanMode.Value.IsColor() ?? false) &&
               clcAndInput &&
               (PrinterSpecs?.IsColorPrinter ?? false);
      }
    }

    /// <summary>
    /// The menu is disabled in batch mode while a scan is running or an imported scan exists. It is
    /// also disabled whenever the scan mode is not color.
    /// </summary>
    public void UpdateColorManagement()
    {
      ColorManager.IsEnabled = !((generalOperations?.PreferenceSettings.BatchMode.Value ?? false) &&
                                 ((scanOperations.ScannerPropertyInterface?.IsScanning ?? false) || (scanOperations?.HaveImportedScan ?? false))) &&
                               (AdjustParams?.ScanMode.Value.IsColor() ?? false);

      // With support, all three modes are offered and the saved destination mode is shown. For
      // example, a grayscale scan mode makes this false, so only the OFF entry remains and OFF is
      // selected, even if the destination held ICC.
      if (SupportClcAndIcc)
      {
        ColorManager.Entries = this.ColorManagementTuples;
        ColorManager.Value = DestinationParams.PrintColorManagementMode.Value;
      }
      else
      {
        ColorManager.Entries = this.ColorManagementTuples.Take(1).ToList();
        ColorManager.Value = ColorManagementType.OFF;
      }
    }

    /// <summary>
    /// Handles PropertyChanged from every menu this class owns. Each case matches a constructor
    /// name plus ".Selected" and writes the user's choice back to PrinterParams or
    /// DestinationParams. At the end the name is raised again in every case, including names with
    /// no case here, such as the info texts.
    /// </summary>
    internal void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        // The printer's color capability feeds SupportClcAndIcc, so the color management menu is
        // rebuilt after the printer setting is written.
        case "PrinterMenu.Selected":
          PrinterParams.Printer.Value = PrinterMenu.Value;
          UpdateColorManagement();
          break;
        case "NoOfCopies.Selected":
          PrinterParams.Copies.Value = NoOfCopies.Value;
          break;
        case "Quality.Selected":
          // An empty selection is skipped here and in several cases below, so clearing a menu's
          // entries does not overwrite the stored setting.
          if (string.IsNullOrEmpty(QualityMenu.Selected))
            break;
          PrinterParams.Quality.ValueLocalized = QualityMenu.Selected;
          break;
        // MediaSource and BidirMediaSource exclude each other. Only the one matching
        // IsBidirMediaSourcesSupported writes a setting, mirroring UpdateMediaSource and
        // UpdateBiDirMediaSource.
        case "MediaSource.Selected":
          if (PrinterSpecs.IsBidirMediaSourcesSupported)
            break;
          PrinterParams.PaperSource.ValueLocalized = MediaSource.Selected;
          break;
        case "BidirMediaSource.Selected":
          if (!PrinterSpecs.IsBidirMediaSourcesSupported)
            break;
          // The displayed entries carry extra media and width text, so the source is identified by
          // its position in the menu, not by its text. An empty selection counts as position 0.
          var newSelected = 0;
          if (!string.IsNullOrEmpty(BidirMediaSource.Selected))
          {
            newSelected = BidirMediaSource.Entries.IndexOf(BidirMediaSource.Selected);
          }
          // The setting receives the plain source name at that position, and the same position
          // picks the entry from BidirMediaSourcesMedia.
          PrinterParams.BidirMediaSourceName.ValueLocalized = PrinterParams.BidirMediaSourceName.ValidEnumStrings[newSelected];
          var mediaName = PrinterParams.BidirMediaSourcesMedia[newSelected];
          // The media is selected only if it is a known print media name. With CLC color
          // management, the CLC profile is also set to the media name and saved to the
          // destination.
          if (PrintMediaName.Entries.Contains(mediaName))
          {
            PrintMediaName.Value = mediaName;
          }
          if (ColorManager.Entries != null && ColorManager.Value == ColorManagementType.CLC)
          {
            CLCColorProfile.Value = mediaName;
            DestinationParams.PrintCLCProfile.Value = CLCColorProfile.Value;
          }
          break;
        case "ColorManager.Selected":
          DestinationParams.PrintColorManagementMode.Value = ColorManager.Value;
          break;
        case "PrintMediaName.Selected":
          if (string.IsNullOrEmpty(PrintMediaName.Selected))
            break;
          PrinterParams.MediaName.ValueLocalized = PrintMediaName.Selected;
          // After the media name is written, UpdateQuality rebuilds the quality menu from
          // PrinterParams.
          UpdateQuality();
          break;
        case "CLCColorProfile.Selected":
          // Reads Value rather than Selected. It is empty when UpdateCLCProfile found no profiles,
          // and then nothing is written.
          if (string.IsNullOrEmpty(CLCColorProfile.Value))
            break;
          DestinationParams.PrintCLCProfile.Value = CLCColorProfile.Value;
          break;
        case "ICCColorInputFile.Selected":
          DestinationParams.PrintIccFileSource.ValueLocalized = ICCColorInputFile.Selected;
          break;
        case "ICCColorOutputFile.Selected":
          // Choosing an ICC output profile also selects a print media of the same name.
          var sel = ICCColorOutputFile.Value;
          if (string.IsNullOrEmpty(sel))
            break;
          DestinationParams.PrintICCProfileDestination.Value = sel;
          PrintMediaName.Value = sel;
          break;
        case "ICCColorRenderIntent.Selected":
          DestinationParams.PrintICCRenderIntent.Value = ICCColorRenderIntent.Value;
          break;
        case "CompensateForMargin.Selected":
          PrinterParams.CompensateForMargins.Value = CompensateForMargin.Value;
          break;
        case "MediaDestination.Selected":
          if (string.IsNullOrEmpty(MediaDestination.Selected))
            break;
          PrinterParams.MediaDestination.ValueLocalized = MediaDestination.Selected;
          break;
        case "FoldingStyle.Selected":
          if (string.IsNullOrEmpty(FoldingStyle.Value))
            break;
          PrinterParams.FoldingStyle.ValueLocalized = FoldingStyle.Value;
          break;
        case "Nesting.Selected":
          PrinterParams.Nesting.Value = Nesting.Value;
          break;
        case "ReverseOrder.Selected":
          PrinterParams.ReverseOrder.Value = ReverseOrder.Value;
          break;
      }

      OnPropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// Copies destination setting changes, made here or elsewhere, back into the color menus. Other
    /// IDs are ignored.
    /// </summary>
    void OnDestinationParamChanged(object sender, EventArgsSetting e)
    {
      switch (e.ID)
      {
        case PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE:
          UpdateColorManagement();
          break;
        case PARAMETER_ID.DEST_PRINTCLCPROFILE:
          UpdateCLCProfile();
          break;
        case PARAMETER_ID.DEST_PRINTICCFILESOURCE:
          UpdateICCColorInputFile();
          break;
        case PARAMETER_ID.DEST_PRINTICCPROFILEDESTINATION:
          UpdateICCColorOutputFile();
          break;
        case PARAMETER_ID.DEST_PRINTICCRENDERINTENT:
          // The render intent has no list to rebuild, so its value is copied directly.
          ICCColorRenderIntent.Value = DestinationParams.PrintICCRenderIntent.Value;
          break;
      }
    }

    /// <summary>
    /// A printer change refreshes every menu. UpdatePrinter comes first because InitializeInfoPanel
    /// reads the printer menu's entry count. The other IDs refresh only their own menu.
    /// </summary>
    void OnPrinterSettingChanged(object sender, EventArgsSetting e)
    {
      switch (e.ID)
      {
        case PARAMETER_ID.PRINTER_PRINTER:
          UpdatePrinter();
          InitializeInfoPanel();
          UpdateNoOfCopies();
          UpdateQuality();
          UpdateMediaSource();
          UpdateBiDirMediaSource();
          UpdateColorManagement();
          UpdateColorMediaName();
          UpdateICCProfile();
          UpdateCLCProfile();
          UpdateMediaDestination();
          UpdateFoldingStyle();
          UpdateNesting();
          UpdateReverseOrder();
          break;
        case PARAMETER_ID.PRINTER_COPIES:
          UpdateNoOfCopies();
          break;
        case PARAMETER_ID.PRINTER_QUALITY:
          UpdateQuality();
          break;
        case PARAMETER_ID.PRINTER_PAPERSOURCE:
          UpdateMediaSource();
          break;
        case PARAMETER_ID.PRINTER_BIDIRMEDIASOURCE:
          UpdateMediaSource();
          break;
        case PARAMETER_ID.PRINTER_MEDIANAME:
          UpdateColorMediaName();
          break;
        // A scan mode change arriving through the printer settings also refreshes color
        // management.
        case PARAMETER_ID.DEST_SCANMODE:
          UpdateColorManagement();
          break;
        case PARAMETER_ID.PRINTER_COMPENSATEFORMARGINS:
          UpdateCompensateForMargin();
          break;
        case PARAMETER_ID.PRINTER_MEDIADESTINATION:
          UpdateMediaDestination();
          break;
        case PARAMETER_ID.PRINTER_FOLDINGSTYLE:
          UpdateFoldingStyle();
          break;
        case PARAMETER_ID.PRINTER_NESTING:
          UpdateNesting();
          break;
        case PARAMETER_ID.PRINTER_REVERSEORDER:
          UpdateReverseOrder();
          break;
      }
    }

    /// <summary>
    /// Shows the info header only when printers are listed and the printer check on PrinterSpecs is
    /// true. All info texts stay empty until the next UpdatePrinterInfo.
    /// </summary>
    void InitializeInfoPanel()
    {
      InfoHeader.IsVisible = PrinterMenu.Entries.Count > 0 && PrinterSpecs.IsHPPrinter();
      InfoHeader.Value = string.Empty;
      InfoStatus.Value = string.Empty;
      InfoMedia.Value = string.Empty;
      InfoInkLevel.Value = string.Empty;
    }

    /// <summary>
    /// With false, called after a printer refresh, the timestamp is reset. The printer menu is then
    /// hidden while bidirectional communication is supported but not yet up. With true, called from
    /// UpdatePrinterStatus, a hidden menu is shown once communication is up, or after 30 seconds
    /// with BidirTimeoutOccured raised. For example, with a refresh at 0 s and the link still down,
    /// a call at 20 s changes nothing, while a call at 31 s raises the event and shows the menu.
    /// </summary>
    void UpdatePanelEnabling(bool enable)
    {
      if (enable)
      {
        if (PrinterMenu.IsVisible)
          return;
        if (PrinterSpecs.IsBiDirectionalCommunicationUp)
        {
          PrinterMenu.IsVisible = true;
          return;
        }
        if ((DateTime.Now - printerChangedTimestamp).TotalSeconds > 30)
        {
          BidirTimeoutOccured?.Invoke(this, null);
          PrinterMenu.IsVisible = true;
        }
      }
      else
      {
        printerChangedTimestamp = DateTime.Now;
        PrinterMenu.IsVisible = !PrinterSpecs.IsBiDirectionalCommunicationSupported || PrinterSpecs.IsBiDirectionalCommunicationUp;
      }
    }

    /// <summary>
    /// Offers Min to Max copies, capped at 10. For example, Min 1 and Max 99 give entries 1 to 10.
    /// A stored value outside the list, such as 25, is not selected, and if Min exceeds 10 the list
    /// is empty.
    /// </summary>
    void UpdateNoOfCopies()
    {
      var min = PrinterParams.Copies.Min;
      var max = PrinterParams.Copies.Max;
      var sel = PrinterParams.Copies.Value;
      var entries = new List<Tuple<int, string>>();
      if (max >= 10)
      {
        max = 10;
      }
      for (var i = min; i <= max; i++)
      {
        entries.Add(new Tuple<int, string>(i, $"{i}"));
      }
      NoOfCopies.Entries = entries;
      if (NoOfCopies.Entries.Find(x => (x.Item1 == sel)) != null)
      {
        NoOfCopies.Value = sel;
      }
    }

    /// <summary>
    /// When the printer does not support quality, the menu is hidden but still filled.
    /// </summary>
    void UpdateQuality()
    {
      QualityMenu.IsVisible = PrinterSpecs.IsQualitySupported;
      QualityMenu.Entries = PrinterParams.Quality.ValidEnumStrings;
      QualityMenu.Selected = PrinterParams.Quality.ValueLocalized;
    }

    /// <summary>
    /// The optional parameters let this serve both as the CLC profile list handler and as a direct
    /// call. The saved profile is kept if it is still valid. Otherwise the first valid profile is
    /// picked. With no profiles, the value is cleared and the menu disabled.
    /// </summary>
    void UpdateCLCProfile(object sender = null, EventArgs e = null)
    {      
      var list = ColorManagement.Clc.GetValidProfileNames().ToList();
      CLCColorProfile.IsEnabled = list.Count > 0;
      CLCColorProfile.Entries = list;
      if (list.Count == 0)
      {
        CLCColorProfile.Value = string.Empty;
      }
      else if (list.Contains(DestinationParams.PrintCLCProfile.Value))
      {
        CLCColorProfile.Value = DestinationParams.PrintCLCProfile.Value;
      }
      else
      {
        CLCColorProfile.Value = list[0];
        // Only this fallback path calls TouchSelected. It is the one case where the shown profile
        // differs from DestinationParams.PrintCLCProfile.
        CLCColorProfile.TouchSelected();
      }
    }

    /// <summary>
    /// Rebuilds the printer list, hot folders excluded, only when something differs: the saved
    /// printer versus the menu selection, the list length, or any name in order. A repeated
    /// notification with the same printers leaves the menu untouched. The bidirectional wait and
    /// the timer are reset in every case.
    /// </summary>
    void UpdatePrinter(object sender = null, EventArgs e = null)
    {
      var current = PrinterParams.Printer.Value;

      var list = PrinterSpecs.PrinterPresets.Where(preset => !PrinterPropertyInterface.IsHotFolder(preset)).ToList();
      var areEqual = string.Compare(current, PrinterMenu.Selected, StringComparison.CurrentCulture) == 0;
      // A menu with no entry list yet passes this length check, and the loop below then compares
      // nothing for it.
      areEqual = areEqual && (PrinterMenu.Entries == null || PrinterMenu.Entries.Count == list.Count);

      if (areEqual)
      {
        for (var i = 0; i < list.Count; i++)
        {
          if (PrinterMenu.Entries != null)
          {
            var l = PrinterMenu.Entries[i];
            var r = list[i];
            areEqual = areEqual && string.Compare(l, r, StringComparison.CurrentCulture) == 0;
          }
        }
      }

      if (!areEqual)
      {
        PrinterMenu.Entries = list;
        // Set to false first, so the following assignment is a change whenever the list is
        // non-empty.
        PrinterMenu.IsEnabled = false;
        PrinterMenu.IsEnabled = PrinterMenu.Entries.Count > 0;
        // If the saved printer is missing from the new list, the setting's default is selected.
        PrinterMenu.Selected = this.printerMenu.Entries.Contains(current) ? current : PrinterParams.Printer.Default;
      }

      UpdatePanelEnabling(false);
      UpdatePrinterTimer();
    }

    void UpdateICCProfile()
    {
      UpdateICCColorInputFile();
      UpdateICCColorOutputFile();
    }

    /// <summary>
    /// Keeps the saved input source if it is listed. Otherwise an empty saved value falls back to
    /// the first valid entry, and any other value to its localized form. The menu is enabled only
    /// when there is more than one choice.
    /// </summary>
    void UpdateICCColorInputFile(object sender = null, EventArgs e = null)
    {
      var current = DestinationParams.PrintIccFileSource.Value;

      ICCColorInputFile.Entries = DestinationParams.PrintIccFileSource.ValidEnumStrings;

      if (!ICCColorInputFile.Entries.Contains(current))
      {
        current = current == string.Empty ? DestinationParams.PrintIccFileSource.ValidEnumStrings[0] : DestinationParams.PrintIccFileSource.ValueLocalized;
      }
      ICCColorInputFile.Selected = current;
      ICCColorInputFile.IsEnabled = ICCColorInputFile.Entries.Count > 1;
    }

    /// <summary>
    /// Callers may pass a preferred profile name; without one, the saved destination profile is
    /// used. An unlisted name falls back to the first profile, or to an empty string when none
    /// exist. OnPropertyChanged does not save an empty string.
    /// </summary>
    public void UpdateICCColorOutputFile(string wanted = null)
    {
      wanted = wanted ?? DestinationParams.PrintICCProfileDestination.Value;

      ICCColorOutputFile.Entries = ColorManagement.IccOutput.GetValidProfileNames().ToList();
      if (!ICCColorOutputFile.Entries.Contains(wanted))
      {
        wanted = ICCColorOutputFile.Entries.Count > 0 ? ICCColorOutputFile.Entries[0] : "";
      }
      ICCColorOutputFile.Selected = wanted;
      ICCColorOutputFile.IsEnabled = ICCColorOutputFile.Entries.Count > 1;
    }

    /// <summary>
    /// Refreshes the media names from the printer first. With no names, the menu is disabled and
    /// shows a single placeholder entry, the same resource text as the OFF color entry. The
    /// placeholder is also selected whenever the saved media name is empty.
    /// </summary>
    void UpdateColorMediaName()
    {
      PrinterParams.UpdateMediaNames();
      var validPrintMedia = PrinterParams.MediaName.ValidEnumStrings.Count > 0;
      PrintMediaName.IsEnabled = validPrintMedia;
      PrintMediaName.Entries = validPrintMedia ? PrinterParams.MediaName.ValidEnumStrings : new List<string> { Resources.OutputPrinterControl_SelectedColorManagementProfile_None };
      var printName = PrinterParams.MediaName.ValueLocalized;
      PrintMediaName.Selected = string.IsNullOrEmpty(printName) ? Resources.OutputPrinterControl_SelectedColorManagementProfile_None : printName;
    }

    /// <summary>
    /// Only the value is copied; the two entries are fixed in the constructor.
    /// </summary>
    void UpdateCompensateForMargin()
    {
      CompensateForMargin.Value = PrinterParams.CompensateForMargins.Value;
    }

    /// <summary>
    /// A null Nesting setting means the printer offers none, so the menu is hidden and disabled.
    /// UpdateReverseOrder applies the same rule.
    /// </summary>
    void UpdateNesting()
    {
      var nestingSupported = PrinterParams.Nesting != null;
      Nesting.IsVisible = nestingSupported;
      Nesting.IsEnabled = nestingSupported;
      if (nestingSupported)
      {
        Nesting.Value = PrinterParams.Nesting.Value;
      }
    }

    void UpdateReverseOrder()
    {
      var reverseOrderSupported = PrinterParams.ReverseOrder != null;
      ReverseOrder.IsVisible = reverseOrderSupported;
      ReverseOrder.IsEnabled = reverseOrderSupported;
      if (reverseOrderSupported)
      {
        ReverseOrder.Value = PrinterParams.ReverseOrder.Value;
      }
    }

    /// <summary>
    /// Updates the print menu option for the media source. Used when the printer supports media sources
    /// rather than bidirectional media sources.
    /// </summary>
    internal void UpdateMediaSource()
    {
      // Hidden and disabled when bidirectional sources are in use. Otherwise the menu is visible
      // with two or more sources but enabled only with three or more, so exactly two sources are
      // shown but cannot be changed.
      if (PrinterSpecs.IsBidirMediaSourcesSupported)
      {
        MediaSource.IsVisible = MediaSource.IsEnabled = false;
        return;
      }

      MediaSource.Entries = PrinterParams.PaperSource.ValidEnumStrings;
      MediaSource.Selected = PrinterParams.PaperSource.ValueLocalized;

      MediaSource.IsEnabled = MediaSource.Entries.Count > 2;
      MediaSource.IsVisible = MediaSource.Entries.Count > 1;
    }

    /// <summary>
    /// Updates the print menu option for the bidirectional media source.
    /// Used when the printer supports bidirectional media sources rather than general media sources.
    /// </summary>
    internal void UpdateBiDirMediaSource()
    {
      // Visibility follows printer support, and the source lists are refreshed from the printer
      // before they are read.
      BidirMediaSource.IsVisible = PrinterSpecs.IsBidirMediaSourcesSupported;
      if (!BidirMediaSource.IsVisible)
      {
        BidirMediaSource.IsEnabled = false;
        return;
      }

      PrinterParams.UpdateBidirMediaSources();

      var bidirMediaSourceEntries = PrinterParams.BidirMediaSourceName.ValidEnumStrings;
      BidirMediaSource.IsEnabled = bidirMediaSourceEntries.Count > 0;
      if (BidirMediaSource.IsEnabled)
      {
        // The media and width lists cover only the last entries of the source list. For example,
        // with 4 sources and 2 media, sources 0 and 1 stay plain, while sources 2 and 3 take media
        // 0 and 1. If there are more media than sources, the method returns and the menu keeps its
        // previous entries.
        var bidirMediaSourcesMedia = PrinterParams.BidirMediaSourcesMedia;
        var bidirMediaSourcesWidth = PrinterParams.BidirMediaSourcesWidth;
        var selected = PrinterParams.BidirMediaSourceName.ValueLocalized;
        var selectedIndex = bidirMediaSourceEntries.IndexOf(selected);
        var numberOfSources = bidirMediaSourceEntries.Count;
        var extraEnabledMediaSources = bidirMediaSourcesMedia.Count;
        var numberOfDisabledSources = numberOfSources - extraEnabledMediaSources;
        if (numberOfDisabledSources < 0)
          return;
        var bidirMediaSourcesPlusMedia = new List<string>();
        for (var index = 0; index < numberOfSources; index++)
        {
          var mediaSourceIndex = index - numberOfDisabledSources;
          var name = bidirMediaSourceEntries[index];
          if (mediaSourceIndex >= 0)
          {
            name = MakeBiDirMediaSourceName(bidirMediaSourceEntries[index], bidirMediaSourcesMedia[mediaSourceIndex],
              bidirMediaSourcesWidth[mediaSourceIndex]);
          }
          bidirMediaSourcesPlusMedia.Add(name);
        }
        BidirMediaSource.Entries = bidirMediaSourcesPlusMedia;
        // A saved source that is not listed selects the first entry.
        BidirMediaSource.Selected = BidirMediaSource.Entries[selectedIndex < 0 ? 0 : selectedIndex];
      }
      else
      {
        // With no sources, the menu holds a single placeholder entry, selected and disabled.
        var unsupported = Resources.OutputPrinterControl_SelectedColorManagementProfile_None;
        BidirMediaSource.Entries = new List<string> { unsupported };
        BidirMediaSource.Selected = unsupported;
      }
    }

    /// <summary>
    /// The width arrives in millimetres and is converted through UnderlyingUnits.ConvertToCurrent.
    /// It is then formatted with the preferred unit's decimal places and its localized label. For
    /// example, with one decimal place and label mm, ("Roll 1", "Bond", 914.4) gives "Roll 1: Bond
    /// (914.4 mm)". With no media or a width not above 1, only the source is returned, or an empty
    /// string if the source is null.
    /// </summary>
    internal string MakeBiDirMediaSourceName(string source, string media, double width)
    {
      var converted = UnderlyingUnits.ConvertToCurrent(width, unitType.mm);
      var number = converted.ToString("F" + UnitDefines.DecimalPlaces(generalOperations.PreferenceSettings.Units.Value));
      var widthText = number + " " + generalOperations.PreferenceSettings.Units.ValueLocalized;
      return string.IsNullOrEmpty(media) || !(width > 1) ? source ?? "" : source + ": " + media + " (" + widthText + ")";
    }

    /// <summary>
    /// Visible when any destination exists, and enabled only with more than one. The folding style
    /// entries are also refreshed here, but not their selection or visibility.
    /// </summary>
    void UpdateMediaDestination()
    {
      MediaDestination.Entries = PrinterParams.MediaDestination.ValidEnumStrings;
      MediaDestination.Selected = PrinterParams.MediaDestination.ValueLocalized;
      FoldingStyle.Entries = PrinterParams.FoldingStyle.ValidEnumStrings;
      MediaDestination.IsVisible = MediaDestination.Entries.Count > 0;
      MediaDestination.IsEnabled = MediaDestination.Entries.Count > 1;
    }

    /// <summary>
    /// Uses the same visibility and enabling rule as the media destination menu.
    /// </summary>
    void UpdateFoldingStyle()
    {
      FoldingStyle.Entries = PrinterParams.FoldingStyle.ValidEnumStrings;
      FoldingStyle.Selected = PrinterParams.FoldingStyle.ValueLocalized;
      FoldingStyle.IsEnabled = FoldingStyle.Entries.Count > 1;
      FoldingStyle.IsVisible = FoldingStyle.Entries.Count > 0;
    }

    /// <summary>
    /// Every menu setter follows this pattern: skip if unchanged, unhook the old menu, store the
    /// new one and hook it. Each menu therefore reaches OnPropertyChanged through one subscription.
    /// </summary>
    public NotifyingStringMenu PrinterMenu
    {
      get => this.printerMenu;
      private set
      {
        if (Equals(value, this.printerMenu)) return;
        if (this.printerMenu != null)
        {
          this.printerMenu.PropertyChanged -= OnPropertyChanged;
        }
        this.printerMenu = value;
        if (this.printerMenu != null)
        {
          this.printerMenu.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    /// <summary>
    /// Null until InitializeEngine, and UpdatePrinterInfo checks for that.
    /// </summary>
    public PrinterStatusInterface StatusInterface { get; private set; }

    /// <summary>
    /// The info texts are hooked as well, but OnPropertyChanged has no case for them and only
    /// passes their changes on to the view.
    /// </summary>
    public NotifyingString InfoHeader
    {
      get => this.infoHeader;
      private set
      {
        if (Equals(value, this.infoHeader)) return;
        if (this.infoHeader != null)
        {
          this.infoHeader.PropertyChanged -= OnPropertyChanged;
        }
        this.infoHeader = value;
        if (this.infoHeader != null)
        {
          this.infoHeader.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingString InfoStatus
    {
      get => this.infoStatus;
      private set
      {
        if (Equals(value, this.infoStatus)) return;
        if (this.infoStatus != null)
        {
          this.infoStatus.PropertyChanged -= OnPropertyChanged;
        }
        this.infoStatus = value;
        if (this.infoStatus != null)
        {
          this.infoStatus.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingString InfoMedia
    {
      get => this.infoMedia;
      private set
      {
        if (Equals(value, this.infoMedia)) return;
        if (this.infoMedia != null)
        {
          this.infoMedia.PropertyChanged -= OnPropertyChanged;
        }
        this.infoMedia = value;
        if (this.infoMedia != null)
        {
          this.infoMedia.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingString InfoInkLevel
    {
      get => this.infoInkLevel;
      private set
      {
        if (Equals(value, this.infoInkLevel)) return;
        if (this.infoInkLevel != null)
        {
          this.infoInkLevel.PropertyChanged -= OnPropertyChanged;
        }
        this.infoInkLevel = value;
        if (this.infoInkLevel != null)
        {
          this.infoInkLevel.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    /// <summary>
    /// This setter and the next three are internal, so the assembly can swap in a new menu. The
    /// replacement is hooked and the old menu unhooked.
    /// </summary>
    public NotifyingMenu<int> NoOfCopies
    {
      get => this.noOfCopies;
      internal set
      {
        if (Equals(value, this.noOfCopies)) return;
        if (this.noOfCopies != null)
        {
          this.noOfCopies.PropertyChanged -= OnPropertyChanged;
        }
        this.noOfCopies = value;
        if (this.noOfCopies != null)
        {
          this.noOfCopies.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingStringMenu QualityMenu
    {
      get => this.qualityMenu;
      internal set
      {
        if (Equals(value, this.qualityMenu)) return;
        if (this.qualityMenu != null)
        {
          this.qualityMenu.PropertyChanged -= OnPropertyChanged;
        }
        this.qualityMenu = value;
        if (this.qualityMenu != null)
        {
          this.qualityMenu.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingStringMenu MediaSource
    {
      get => this.mediaSource;
      internal set
      {
        if (Equals(value, this.mediaSource)) return;
        if (this.mediaSource != null)
        {
          this.mediaSource.PropertyChanged -= OnPropertyChanged;
        }
        this.mediaSource = value;
        if (this.mediaSource != null)
        {
          this.mediaSource.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingStringMenu BidirMediaSource
    {
      get => this.bidirMediaSource;
      internal set
      {
        if (Equals(value, this.bidirMediaSource)) return;
        if (this.bidirMediaSource != null)
        {
          this.bidirMediaSource.PropertyChanged -= OnPropertyChanged;
        }
        this.bidirMediaSource = value;
        if (this.bidirMediaSource != null)
        {
          this.bidirMediaSource.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingMenu<ColorManagementType> ColorManager
    {
      get => this.colorManager;
      private set
      {
        if (value == this.colorManager) return;
        if (this.colorManager != null)
        {
          this.colorManager.PropertyChanged -= OnPropertyChanged;
        }
        this.colorManager = value;
        if (this.colorManager != null)
        {
          this.colorManager.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingStringMenu PrintMediaName
    {
      get => this.printMediaName;
      private set
      {
        if (Equals(value, this.printMediaName)) return;
        if (this.printMediaName != null)
        {
          this.printMediaName.PropertyChanged -= OnPropertyChanged;
        }
        this.printMediaName = value;
        if (this.printMediaName != null)
        {
          this.printMediaName.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingStringMenu CLCColorProfile
    {
      get => this.clcColorProfile;
      private set
      {
        if (Equals(value, this.clcColorProfile)) return;
        if (this.clcColorProfile != null)
        {
          this.clcColorProfile.PropertyChanged -= OnPropertyChanged;
        }
        this.clcColorProfile = value;
        if (this.clcColorProfile != null)
        {
          this.clcColorProfile.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingStringMenu ICCColorInputFile
    {
      get => this.iccColorInputFile;
      private set
      {
        if (Equals(value, this.iccColorInputFile)) return;
        if (this.iccColorInputFile != null)
        {
          this.iccColorInputFile.PropertyChanged -= OnPropertyChanged;
        }
        this.iccColorInputFile = value;
        if (this.iccColorInputFile != null)
        {
          this.iccColorInputFile.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingStringMenu ICCColorOutputFile
    {
      get => this.iccColorOutputFile;
      private set
      {
        if (Equals(value, this.iccColorOutputFile)) return;
        if (this.iccColorOutputFile != null)
        {
          this.iccColorOutputFile.PropertyChanged -= OnPropertyChanged;
        }
        this.iccColorOutputFile = value;
        if (this.iccColorOutputFile != null)
        {
          this.iccColorOutputFile.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingMenu<IccRenderIntentType> ICCColorRenderIntent
    {
      get => this.iccColorRenderIntent;
      private set
      {
        if (Equals(value, this.iccColorRenderIntent)) return;
        if (this.iccColorRenderIntent != null)
        {
          this.iccColorRenderIntent.PropertyChanged -= OnPropertyChanged;
        }
        this.iccColorRenderIntent = value;
        if (this.iccColorRenderIntent != null)
        {
          this.iccColorRenderIntent.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingMenu<bool> CompensateForMargin
    {
      get => this.compensateForMargin;
      private set
      {
        if (Equals(value, this.compensateForMargin)) return;
        if (this.compensateForMargin != null)
        {
          this.compensateForMargin.PropertyChanged -= OnPropertyChanged;
        }
        this.compensateForMargin = value;
        if (this.compensateForMargin != null)
        {
          this.compensateForMargin.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingStringMenu MediaDestination
    {
      get => this.mediaDestination;
      private set
      {
        if (Equals(value, this.mediaDestination)) return;
        if (this.mediaDestination != null)
        {
          this.mediaDestination.PropertyChanged -= OnPropertyChanged;
        }
        this.mediaDestination = value;
        if (this.mediaDestination != null)
        {
          this.mediaDestination.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingStringMenu FoldingStyle
    {
      get => this.foldingStyle;
      private set
      {
        if (Equals(value, this.foldingStyle)) return;
        if (this.foldingStyle != null)
        {
          this.foldingStyle.PropertyChanged -= OnPropertyChanged;
        }
        this.foldingStyle = value;
        if (this.foldingStyle != null)
        {
          this.foldingStyle.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingMenu<bool> Nesting
    {
      get => this.nesting;
      private set
      {
        if (Equals(value, this.nesting)) return;
        if (this.nesting != null)
        {
          this.nesting.PropertyChanged -= OnPropertyChanged;
        }
        this.nesting = value;
        if (this.nesting != null)
        {
          this.nesting.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    public NotifyingMenu<bool> ReverseOrder
    {
      get => this.reverseOrder;
      private set
      {
        if (Equals(value, this.reverseOrder)) return;
        if (this.reverseOrder != null)
        {
          this.reverseOrder.PropertyChanged -= OnPropertyChanged;
        }
        this.reverseOrder = value;
        if (this.reverseOrder != null)
        {
          this.reverseOrder.PropertyChanged += OnPropertyChanged;
        }
      }
    }

    /// <summary>
    /// Raised for each forwarded menu change, with the menu-qualified name such as
    /// "NoOfCopies.Selected".
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    [Annotations.NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
