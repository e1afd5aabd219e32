/*
 * Bit flags for GUI state: a source bit (Scan or File), a viewer bit and an action bit; compound
 * states join one of each, the Empty ones without an action.
 */
using System;

namespace Nextimage.Helpers
{
    [Flags]
    public enum GuiStateType
    {
        None = 0,
        Scan = 1,
        File = 2,

        ViewerEmpty = 4,
        ViewerImport = 8,
        ViewerExport = 16,

        ActionImporting = 32,
        ActionEditing = 64,
        ActionAnalyzing = 128,
        ActionExporting = 256,

        /// <summary>
        /// ScanEmpty is 1|4 = 5; ScanImporting is 1|8|32 = 41.
        /// </summary>
        ScanEmpty = Scan | ViewerEmpty,
        ScanImporting = Scan | ViewerImport | ActionImporting,
        ScanAnalyzing = Scan | ViewerImport | ActionAnalyzing,
        ScanEdit = Scan | ViewerImport | ActionEditing,
        ScanExporting = Scan | ViewerExport | ActionExporting,

        FileEmpty = File | ViewerEmpty,
        FileImporting = File | ViewerImport | ActionImporting,
        FileAnalyzing = File | ViewerImport | ActionAnalyzing,
        FileEdit = File | ViewerImport | ActionEditing,
        FileExporting = File | ViewerExport | ActionExporting,
    }
}
