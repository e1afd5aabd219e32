/*
 * Drives a scan-or-file workflow as a table-driven state machine built on StateMachineToolkit:
 * eleven states (empty, previewing, importing, editing, analysing and exporting on the scan side;
 * the same without previewing on the file side) are linked by eight event IDs. Construction runs a
 * fixed chain: build the states with their entry and exit hooks, wrap the abstract guard and
 * action methods in delegates, then wire the transitions that use both, and finally start in
 * EmptyScan. Derived classes decide every branch by implementing the guards, record pending
 * exports in the two actions, and react to state changes by overriding the virtual entry and exit
 * hooks.
 */
using StateMachineToolkit;

namespace IxnoRel.StateMachine
{
    /// <summary>
    /// Implementation of the state machine
    /// </summary>
    public abstract class StateMachineBase : StateMachineToolkit.StateMachine
    {
        #region Private enumerations

        /// <summary>
        /// State machine events
        /// </summary>
		protected const int ImportID = 0;
        /// <summary>
        /// These IDs are the keys of every state's Transitions table, so each must stay distinct; a
        /// new event needs its own unused number.
        /// </summary>
        protected const int ToFileID = 1;
        protected const int CancelID = 2;
        protected const int DoneID = 3;
        protected const int AnalyseID = 4;
        protected const int ExportID = 5;
        protected const int CloseID = 6;
        protected const int ToScanID = 7;

        #endregion

        #region Private state members
        /// <summary>
        /// One field per state, assigned once in InitializeStates and read by
        /// InitializeTransitions, InitializeHistoryTypes and the final base.Initialize call.
        /// </summary>
        private StateMachineToolkit.State stateEmptyScan;
        private StateMachineToolkit.State stateImportingScan;
        private StateMachineToolkit.State stateEditScan;
        private StateMachineToolkit.State stateAnalysingScan;
        private StateMachineToolkit.State stateExportingScan;
        private StateMachineToolkit.State stateEmptyFile;
        private StateMachineToolkit.State stateImportingFile;
        private StateMachineToolkit.State stateEditFile;
        private StateMachineToolkit.State stateAnalysingFile;
        private StateMachineToolkit.State stateExportingFile;
        private StateMachineToolkit.State statePreviewingScan;

        #endregion

        #region Private handler members

        /// <summary>
        /// Delegate wrappers around the abstract guard methods; they must be assigned before
        /// InitializeTransitions reads them, because a field still null at that point would leave
        /// its transition unguarded.
        /// </summary>
        private GuardHandler guardCanExportScan;
        private GuardHandler guardNeedPreviewScan;
        private GuardHandler guardNeedAnalysisScan;
        private GuardHandler guardNeedExportScan;
        private GuardHandler guardNeedCloseAfterExportScan;
        private GuardHandler guardNeedAnalysisFile;
        private GuardHandler guardNeedExportFile;

        /// <summary>
        /// Delegate wrappers around the abstract remember actions, attached only to the Export
        /// transitions that detour through analysis.
        /// </summary>
        private ActionHandler actionRememberExportScan;
        private ActionHandler actionRememberExportFile;

        #endregion

        #region Protected handler supporters

        /// <summary>
        /// Guards receive the event's argument array unchanged; returning true lets the guarded
        /// transition fire, false lets a later entry for the same event be considered.
        /// </summary>
        protected abstract bool CanExportScan(object[] args);
        protected abstract bool NeedPreviewScan(object[] args);
        protected abstract bool NeedAnalysisScan(object[] args);
        protected abstract bool NeedExportScan(object[] args);
        protected abstract bool NeedCloseAfterExportScan(object[] args);
        protected abstract bool NeedAnalysisFile(object[] args);
        protected abstract bool NeedExportFile(object[] args);

        /// <summary>
        /// Actions run on the Export transitions that go to analysis first, so a derived class can
        /// note that an export is still owed once analysis reports Done.
        /// </summary>
        protected abstract void RememberExportScan(object[] args);
        protected abstract void RememberExportFile(object[] args);

        #endregion

        #region Construction and initialization

        /// <summary>
        /// State machine constructor
        /// </summary>
        public StateMachineBase()
        {
            // The delegates created here target this instance, so they bind to the derived class's
            // overrides of the abstract and virtual methods.
            Initialize();
        }

        /// <summary>
        /// Perform state machine initialization
        /// </summary>
        private void Initialize()
        {
            // State initialization
            InitializeStates();

            // Guard/condition initialization
            InitializeGuards();

            // Action initialization
            InitializeActions();

            // Transition initialization
            InitializeTransitions();

            // Relationship initialization
            InitializeRelationships();

            // HistoryType initialization
            InitializeHistoryTypes();

            // InitialState initialization
            InitializeInitialStates();

            // Must come last: EmptyScan is the starting state and only exists, with its
            // transitions, after the steps above have run.
            base.Initialize(stateEmptyScan);
        }

        /// <summary>
        /// Each state pairs its virtual Entry and Exit method through toolkit delegates; a state
        /// added here also needs a field, hooks, transitions and a history line below.
        /// </summary>
        private void InitializeStates()
        {
            StateMachineToolkit.EntryHandler entryHandler;
            StateMachineToolkit.ExitHandler exitHandler;

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryEmptyScan);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitEmptyScan);
            stateEmptyScan = new StateMachineToolkit.State(8, entryHandler, exitHandler);

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryImportingScan);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitImportingScan);
            stateImportingScan = new StateMachineToolkit.State(8, entryHandler, exitHandler);

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryEditScan);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitEditScan);
            stateEditScan = new StateMachineToolkit.State(8, entryHandler, exitHandler);

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryAnalysingScan);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitAnalysingScan);
            stateAnalysingScan = new StateMachineToolkit.State(8, entryHandler, exitHandler);

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryExportingScan);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitExportingScan);
            stateExportingScan = new StateMachineToolkit.State(8, entryHandler, exitHandler);

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryEmptyFile);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitEmptyFile);
            stateEmptyFile = new StateMachineToolkit.State(8, entryHandler, exitHandler);

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryImportingFile);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitImportingFile);
            stateImportingFile = new StateMachineToolkit.State(8, entryHandler, exitHandler);

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryEditFile);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitEditFile);
            stateEditFile = new StateMachineToolkit.State(8, entryHandler, exitHandler);

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryAnalysingFile);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitAnalysingFile);
            stateAnalysingFile = new StateMachineToolkit.State(8, entryHandler, exitHandler);

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryExportingFile);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitExportingFile);
            stateExportingFile = new StateMachineToolkit.State(8, entryHandler, exitHandler);

            entryHandler = new StateMachineToolkit.EntryHandler(this.EntryPreviewingScan);
            exitHandler = new StateMachineToolkit.ExitHandler(this.ExitPreviewingScan);
            statePreviewingScan = new StateMachineToolkit.State(8, entryHandler, exitHandler);

        }

        private void InitializeGuards()
        {
            guardCanExportScan = new GuardHandler(CanExportScan);
            guardNeedPreviewScan = new GuardHandler(NeedPreviewScan);
            guardNeedAnalysisScan = new GuardHandler(NeedAnalysisScan);
            guardNeedExportScan = new GuardHandler(NeedExportScan);
            guardNeedCloseAfterExportScan = new GuardHandler(NeedCloseAfterExportScan);
            guardNeedAnalysisFile = new GuardHandler(NeedAnalysisFile);
            guardNeedExportFile = new GuardHandler(NeedExportFile);
        }

        private void InitializeActions()
        {
            actionRememberExportScan = new ActionHandler(RememberExportScan);
            actionRememberExportFile = new ActionHandler(RememberExportFile);
        }

        private void InitializeTransitions()
        {
            StateMachineToolkit.Transition transition;

            // Done from AnalysingFile has three entries, added guarded first: repeat analysis
            // while NeedAnalysisFile holds, go on to ExportingFile when NeedExportFile holds,
            // otherwise return to EditFile; keep the unguarded entry last.
            transition = new StateMachineToolkit.Transition(guardNeedAnalysisFile, null, stateAnalysingFile);
            stateAnalysingFile.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(guardNeedExportFile, null, stateExportingFile);
            stateAnalysingFile.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEditFile);
            stateAnalysingFile.Transitions.Add(DoneID, transition);

            // Cancelling analysis always returns to editing, never to export.
            transition = new StateMachineToolkit.Transition(null, null, stateEditFile);
            stateAnalysingFile.Transitions.Add(CancelID, transition);

            // Same three-way Done as the file side: repeat analysis, export, or fall back to
            // EditScan.
            transition = new StateMachineToolkit.Transition(guardNeedAnalysisScan, null, stateAnalysingScan);
            stateAnalysingScan.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(guardNeedExportScan, null, stateExportingScan);
            stateAnalysingScan.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEditScan);
            stateAnalysingScan.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEditScan);
            stateAnalysingScan.Transitions.Add(CancelID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateImportingFile);
            stateEditFile.Transitions.Add(ImportID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateAnalysingFile);
            stateEditFile.Transitions.Add(AnalyseID, transition);

            // Export with analysis pending goes through analysis first. Trace: in EditFile, Export
            // with NeedAnalysisFile true runs RememberExportFile and enters AnalysingFile; when
            // Done arrives and NeedExportFile is true, the machine moves on to ExportingFile.
            transition = new StateMachineToolkit.Transition(guardNeedAnalysisFile, actionRememberExportFile, stateAnalysingFile);
            stateEditFile.Transitions.Add(ExportID, transition);

            // Unguarded fallback for Export: with no analysis needed, EditFile exports directly.
            transition = new StateMachineToolkit.Transition(null, null, stateExportingFile);
            stateEditFile.Transitions.Add(ExportID, transition);

            // ToScanID switches to the scan side and CloseID empties the file side; both leave the
            // current document.
            transition = new StateMachineToolkit.Transition(null, null, stateEmptyScan);
            stateEditFile.Transitions.Add(ToScanID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEmptyFile);
            stateEditFile.Transitions.Add(CloseID, transition);

            // Import from EditScan previews first when NeedPreviewScan holds, otherwise imports
            // directly via the next entry.
            transition = new StateMachineToolkit.Transition(guardNeedPreviewScan, null, statePreviewingScan);
            stateEditScan.Transitions.Add(ImportID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateImportingScan);
            stateEditScan.Transitions.Add(ImportID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateAnalysingScan);
            stateEditScan.Transitions.Add(AnalyseID, transition);

            // Scan counterpart of the file export detour: RememberExportScan runs, analysis
            // happens, and NeedExportScan on Done then leads to ExportingScan.
            transition = new StateMachineToolkit.Transition(guardNeedAnalysisScan, actionRememberExportScan, stateAnalysingScan);
            stateEditScan.Transitions.Add(ExportID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateExportingScan);
            stateEditScan.Transitions.Add(ExportID, transition);

            // Switching to file mode from EditScan lands in EmptyFile, not EditFile.
            transition = new StateMachineToolkit.Transition(null, null, stateEmptyFile);
            stateEditScan.Transitions.Add(ToFileID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEmptyScan);
            stateEditScan.Transitions.Add(CloseID, transition);

            // An empty file side can only import or switch to scan mode.
            transition = new StateMachineToolkit.Transition(null, null, stateImportingFile);
            stateEmptyFile.Transitions.Add(ImportID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEmptyScan);
            stateEmptyFile.Transitions.Add(ToScanID, transition);

            // Import from an empty scan side follows the same preview-or-import choice as from
            // EditScan.
            transition = new StateMachineToolkit.Transition(guardNeedPreviewScan, null, statePreviewingScan);
            stateEmptyScan.Transitions.Add(ImportID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateImportingScan);
            stateEmptyScan.Transitions.Add(ImportID, transition);

            // Export without a loaded scan has no unguarded fallback, so when CanExportScan
            // rejects, no Export transition fires from EmptyScan.
            transition = new StateMachineToolkit.Transition(guardCanExportScan, null, stateExportingScan);
            stateEmptyScan.Transitions.Add(ExportID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEmptyFile);
            stateEmptyScan.Transitions.Add(ToFileID, transition);

            // File export ends in EditFile whether it finished or was cancelled.
            transition = new StateMachineToolkit.Transition(null, null, stateEditFile);
            stateExportingFile.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEditFile);
            stateExportingFile.Transitions.Add(CancelID, transition);

            // Done and Cancel from ExportingScan branch alike: NeedCloseAfterExportScan true
            // empties the scan side, otherwise the scan stays open in EditScan.
            transition = new StateMachineToolkit.Transition(guardNeedCloseAfterExportScan, null, stateEmptyScan);
            stateExportingScan.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEditScan);
            stateExportingScan.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(guardNeedCloseAfterExportScan, null, stateEmptyScan);
            stateExportingScan.Transitions.Add(CancelID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEditScan);
            stateExportingScan.Transitions.Add(CancelID, transition);

            // A cancelled file import returns to the empty file state rather than editing.
            transition = new StateMachineToolkit.Transition(null, null, stateEmptyFile);
            stateImportingFile.Transitions.Add(CancelID, transition);

            // Done from ImportingFile offers analysis or editing only; unlike the scan side there
            // is no direct export entry here.
            transition = new StateMachineToolkit.Transition(guardNeedAnalysisFile, null, stateAnalysingFile);
            stateImportingFile.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEditFile);
            stateImportingFile.Transitions.Add(DoneID, transition);

            // Done from ImportingScan has three entries (analysis, export, edit), so an import can
            // chain straight into an export.
            transition = new StateMachineToolkit.Transition(null, null, stateEmptyScan);
            stateImportingScan.Transitions.Add(CancelID, transition);

            transition = new StateMachineToolkit.Transition(guardNeedAnalysisScan, null, stateAnalysingScan);
            stateImportingScan.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(guardNeedExportScan, null, stateExportingScan);
            stateImportingScan.Transitions.Add(DoneID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateEditScan);
            stateImportingScan.Transitions.Add(DoneID, transition);

            // Previewing ends either back at EmptyScan on Cancel or moving into ImportingScan on
            // Done.
            transition = new StateMachineToolkit.Transition(null, null, stateEmptyScan);
            statePreviewingScan.Transitions.Add(CancelID, transition);

            transition = new StateMachineToolkit.Transition(null, null, stateImportingScan);
            statePreviewingScan.Transitions.Add(DoneID, transition);
        }

        /// <summary>
        /// Nothing is assigned here, so no state is given a parent or child beyond the transitions
        /// above.
        /// </summary>
        private void InitializeRelationships()
        {

        }

        private void InitializeHistoryTypes()
        {
            // Set explicitly for every state; a new state needs its own line here.
            stateAnalysingFile.HistoryType = StateMachineToolkit.HistoryType.None;
            stateAnalysingScan.HistoryType = StateMachineToolkit.HistoryType.None;
            stateEditFile.HistoryType = StateMachineToolkit.HistoryType.None;
            stateEditScan.HistoryType = StateMachineToolkit.HistoryType.None;
            stateEmptyFile.HistoryType = StateMachineToolkit.HistoryType.None;
            stateEmptyScan.HistoryType = StateMachineToolkit.HistoryType.None;
            stateExportingFile.HistoryType = StateMachineToolkit.HistoryType.None;
            stateExportingScan.HistoryType = StateMachineToolkit.HistoryType.None;
            stateImportingFile.HistoryType = StateMachineToolkit.HistoryType.None;
            stateImportingScan.HistoryType = StateMachineToolkit.HistoryType.None;
            statePreviewingScan.HistoryType = StateMachineToolkit.HistoryType.None;
        }

        /// <summary>
        /// No initial substates are assigned here; the starting state is given directly to
        /// base.Initialize.
        /// </summary>
        private void InitializeInitialStates()
        {

        }

        #endregion

        #region Protected entry/exit handlers

        /// <summary>
        /// Empty defaults, so a derived class overrides only the hooks it needs.
        /// </summary>
        protected virtual void EntryEmptyScan() { }
        protected virtual void EntryImportingScan() { }
        protected virtual void EntryEditScan() { }
        protected virtual void EntryAnalysingScan() { }
        protected virtual void EntryExportingScan() { }
        protected virtual void EntryEmptyFile() { }
        protected virtual void EntryImportingFile() { }
        protected virtual void EntryEditFile() { }
        protected virtual void EntryAnalysingFile() { }
        protected virtual void EntryExportingFile() { }
        protected virtual void EntryPreviewingScan() { }

        protected virtual void ExitEmptyScan() { }
        protected virtual void ExitImportingScan() { }
        protected virtual void ExitEditScan() { }
        protected virtual void ExitAnalysingScan() { }
        protected virtual void ExitExportingScan() { }
        protected virtual void ExitEmptyFile() { }
        protected virtual void ExitImportingFile() { }
        protected virtual void ExitEditFile() { }
        protected virtual void ExitAnalysingFile() { }
        protected virtual void ExitExportingFile() { }
        protected virtual void ExitPreviewingScan() { }

        #endregion
    }
}
