using System.Windows.Forms;
using Galretia;
using Galretia.Errors;
using Galretia.Features.Feature;
using Galretia.Features.Feature.Core;
using Galretia.Features.Feature.Exceptions;
using Galretia.Features.Observation;
using Galretia.Features.Reporting;
using Galretia.Features.Settings;
using Galretia.Features.StateMachine;
using Galretia.Log;
using Galretia.SettingsDatabase;
using Galretia.StateMachine;
using Galretia.TaskEngine.Tasks;
using Galretia.Utils;
using Galretia.Utils.AngleConverter.TiltAngleConversion;
using Galretia.SetupPanel.AlignmentManager.Forms;
using TELSALIA.Logic.IO;
using TELSALIA.Logic.OS;

namespace Galretia.SetupPanel
{
    public partial class ScanControl : UserControl
    {
        /// <summary>
        /// Values are set explicitly, zero-based and contiguous, so each tab keeps the same integer
        /// even if members are reordered; code converting between these and integers relies on
        /// that.
        /// </summary>
        enum eAdvancedOptionsTabs { eQualityTab = 0, ePaperHandlingTab = 1, eLiveAlignmentTab = 2, eStitchingTab = 3 };
    }
}
