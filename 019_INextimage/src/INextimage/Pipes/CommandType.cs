/*
 * Lists every command the processes exchange, and an options value used with favorite presets. On
 * the pipes a command travels as its name, written with ToString and read back with Enum.Parse.
 * Renaming a member therefore breaks exchange with a process built with the old name, while
 * reordering members does not.
 */
namespace INextimage.Pipes {
    public enum CommandType {
        /// <summary>
        /// First member, so it is the default value of a CommandType and the value
        /// PipePair.ReceiveCommandAsync starts from.
        /// </summary>
        Unknown,
        RemoteGetInfo,
        RemoteSetTask,
        RemoteSetPreset,
        RemoteSetFavoritePreset,
        RemoteSetBatchMode,
        RemoteSetPreviewMode,
        RemoteSetSetMode,
        RemoteScan,
        RemotePrint,
        RemoteCancel,
        RemoteDelete,
        RemoteDeleteSet,
        RemoteRescan,
        RemoteMessageClicked,
        // Copy-app commands sent by the web remote (022).
        GetButtonList,
        ClickButton,
        GetMenuStatus,
        CancelMenu,
        Event,
        GetScanValueByMenuId,
        GetStatusMessage,
        SetInputOutputCLCMode,
        SetInputRoll,
        GetInputAutoMedia,
        SetInputMedia,
        PrintCLCPage,
        ScanCLCPage,
        CancelCLC,
        ApplyCLC,
        SetSoftHandling,
        GetDefaultPrinter,
        IsDefaultPrinterColorful,
        RefreshApplication,
        ShowPreview,
        QueryMaximumCopies,
        SetCopies,
        PrintPreviewCopies,
        LogWarning,
        // The setting pages' choices (the media's: MediaSize) and the choices they send.
        GetPrinterList,
        GetPresetList,
        GetInputSizeList,
        GetResolutionList,
        GetQualityList,
        GetMediaSourceNames,
        SetInputSize,
        SetResolution,
        SetQuality,
        SetPositionAfterScan,
        // Commands the desktop program (021) uses within itself.
        LaunchNextimage,
        PrinterSelect,
        MediaSize,
        PrintedMediaWidth,
        BidirMediaSourceAutoCalculated
    }

    /// <summary>
    /// Pairs an add or remove operation with the name of the preset it applies to.
    /// </summary>
    public struct FavoritePresetOptions {
        public enum OperationType {
            Add,
            Remove
        };

        public OperationType Operation;
        public string Preset;
    }
}
