/*
 * Holds the shared state of the state machine: settings, accounts, scan history, paper series,
 * printer settings and a remote handler. The property initializers build the independent objects
 * first. The engine constructor then builds three objects from them: preferences from the paper
 * series, accounts from the accounting settings, and the printer property interface from the
 * engine and two resource specs.
 */
using IxnoRel.Features.PaperSeries;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.Properties;
using IxnoRel.StateMachine.ScanHistoryManagement;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;
using static IxnoRel.Primitives.LogicPaths;

namespace IxnoRel.StateMachine
{
    public class GalretiaGeneralOperations
    {
        /// <summary>
        /// The initializers have already run when this body starts, so PaperSeries and
        /// AccountingSettings exist before they are read.
        /// </summary>
        internal GalretiaGeneralOperations(ITaskEngine engine) : this()
        {
            PreferenceSettings = new PreferencesSettings(PaperSeries);
            Accounting = new GalretiaAccounts(AccountingSettings);

            PrinterPropertyInterface = new PrinterPropertyInterface(engine, PrinterProfiles, Resource.GalretiaPrinterSpecs_Template, Resource.GalretiaPrinterSpecs_Device);
        }

        /// <summary>
        /// Leaves Accounting, PreferenceSettings and PrinterPropertyInterface null, and Accounting
        /// cannot be set later.
        /// </summary>
        protected GalretiaGeneralOperations()
        {
        }

        public GalretiaAccounts Accounting { get; }

        public TaskResultType LastTaskResult { get; set; }

        public PreferencesSettings PreferenceSettings { get; protected set; }

        public IPrinterPropertyInterface PrinterPropertyInterface { get; protected set; }

        internal StateGroup CurrentStateGroup { get; set; }

        public AccountingSettings AccountingSettings { get; } = new AccountingSettings();

        public AnalysisHelper Analysis { get; } = new AnalysisHelper();

        public CustomOriginalSettings CustomOriginalSettings { get; } = new CustomOriginalSettings();

        public CustomSettings CustomSettings { get; } = new CustomSettings();

        public ScanHistoryManager History { get; } = new ScanHistoryManager();

        /// <summary>
        /// Written as LogicPaths.PaperSeries because, inside this class, a bare PaperSeries means
        /// this property.
        /// </summary>
        public PaperSeries PaperSeries { get; } = new PaperSeries(LogicPaths.PaperSeries);

        public PrinterSettings PrinterSettings { get; } = new PrinterSettings();

        public RemoteHandler RemoteHandler { get; } = new RemoteHandler();
    }
}
