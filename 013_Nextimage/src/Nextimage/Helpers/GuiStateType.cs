namespace Nextimage.Helpers
{
    /// <summary>
    /// State of Gui.
    /// </summary>
    [System.Flags]
    public enum GuiStateType
    {
        /// <summary>
        /// None selected.
        /// </summary>
        None = 0,

        /// <summary>
        /// Scan mode.
        /// </summary>
        Scan = 1,

        /// <summary>
        /// File mode.
        /// </summary>
        File = 2,

        /// <summary>
        /// Empty viewer.
        /// </summary>
        ViewerEmpty = 4,

        /// <summary>
        /// Viewer selected for importing.
        /// </summary>
        ViewerImport = 8,

        /// <summary>
        /// Viewer selected for exporting.
        /// </summary>
        ViewerExport = 16,

        /// <summary>
        /// Importing image.
        /// </summary>
        ActionImporting = 32,

        /// <summary>
        /// Editing image.
        /// </summary>
        ActionEditing = 64,

        /// <summary>
        /// Analysis after importing image.
        /// </summary>
        ActionAnalyzing = 128,

        /// <summary>
        /// Exporting image.
        /// </summary>
        ActionExporting = 256,

        /// <summary>
        /// Empty viewer in scan mode.
        /// </summary>
        ScanEmpty = Scan + ViewerEmpty,

        /// <summary>
        /// Import in scan mode.
        /// </summary>
        ScanImporting = Scan + ViewerImport + ActionImporting,

        /// <summary>
        /// Analysis in scan mode.
        /// </summary>
        ScanAnalyzing = Scan + ViewerImport + ActionAnalyzing,

        /// <summary>
        /// Select viewer in scan mode.
        /// </summary>
        ScanEdit = Scan + ViewerImport + ActionEditing,

        /// <summary>
        /// Exporting in scan mode.
        /// </summary>
        ScanExporting = Scan + ViewerExport + ActionExporting,

        /// <summary>
        /// Empty viewer in file mode.
        /// </summary>
        FileEmpty = File + ViewerEmpty,

        /// <summary>
        /// Importing in file mode.
        /// </summary>
        FileImporting = File + ViewerImport + ActionImporting,

        /// <summary>
        /// Analyzing in file mode.
        /// </summary>
        FileAnalyzing = File + ViewerImport + ActionAnalyzing,

        /// <summary>
        /// Viewer as target for editing in file mode.
        /// </summary>
        FileEdit = File + ViewerImport + ActionEditing,

        /// <summary>
        /// Output in file mode.
        /// </summary>
        FileExporting = File + ViewerExport + ActionExporting,
    }
}
