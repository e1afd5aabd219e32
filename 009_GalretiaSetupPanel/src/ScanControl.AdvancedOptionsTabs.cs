/*
 * Adds to the ScanControl user control a private enum that names four advanced-option tabs with
 * the fixed integers 0 to 3.
 */
using System.Windows.Forms;
using Galretia;
using Galretia.Errors;
using TELSALIA.Logic.IO;
using TELSALIA.Logic.OS;

namespace Galretia.SetupPanel
{
    public partial class ScanControl : UserControl
    {
        /// <summary>
        /// Each member is set to an explicit integer, so reordering the members does not change
        /// their values.
        /// </summary>
        enum eAdvancedOptionsTabs { eQualityTab = 0, ePaperHandlingTab = 1, eLiveAlignmentTab = 2, eStitchingTab = 3 };
    }
}
